/*
 * Colour helpers that convert to hue, saturation and value, replace one component and convert
 * back. Hue is in degrees, and the rebuilt colour has alpha 1.
 */
using UnityEngine;

public static class ExtensionMethods
{
  public static Color SaturatedColor(this Color color, float saturation)
  {
    float h, s, v;
    RGBToHSV(color, out h, out s, out v);
    s = saturation;
    return HSVToRGB(h, s, v);
  }

  public static Color ColorWithValue(this Color color, float value)
  {
    float h, s, v;
    RGBToHSV(color, out h, out s, out v);
    v = value;
    return HSVToRGB(h, s, v);
  }


  public static void RGBToHSV(Color c, out float h, out float s, out float v)
  {
    float r = c.r, g = c.g, b = c.b, min = Mathf.Min(Mathf.Min(r, g), b), max = Mathf.Max(Mathf.Max(r, g), b), delta;
    v = max;
    delta = max - min;

    // S
    if(max != 0)
    {
      s = delta / max;
    }
    else
    {
      // Black has no hue or saturation, so all three are zero.
      v = 0;
      s = 0;
      h = 0;
      return;
    }

    // H
    if(delta == 0)
    {
      // Greys, white among them, have no hue either, so it is zero.
      h = 0;
    }
    else if(r == max)
    {
      // Hue depends on which channel is largest: orange (1, 0.5, 0) gives 0.5, which times 60 is
      // 30 degrees.
      h = (g - b) / delta;
    }
    else if(g == max)
    {
      h = 2 + (b - r) / delta;
    }
    else
    {
      h = 4 + (r - g) / delta;
    }
    h = h * 60;
    if(h < 0)
    {
      h = h + 360;
    }
  }


  public static Color HSVToRGB(float h, float s, float v)
  {
    // Hue is wrapped into 0 to 360 first, so 400 becomes 40.
    while(h < 0)
      h += 360;
    while(h >= 360)
      h -= 360;

    // hi is the sixty-degree sector and f the position inside it; green at 120 degrees with full
    // saturation and value gives sector 2, f of 0, and the colour (0, 1, 0).
    float hi = h / 60f, f = hi - Mathf.FloorToInt(hi), p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));


    switch(Mathf.FloorToInt(hi))
    {
      case 0: // r
        return new Color(v, t, p);
      case 1: // l
        return new Color(q, v, p);
      case 2: // g
        return new Color(p, v, t);
      case 3: // lb
        return new Color(p, q, v);
      case 4: // b
        return new Color(t, p, v);
      case 5: // lr
        return new Color(v, p, q);
      case 6: // r
        return new Color(v, t, p);

      case -1:
        return new Color(v, p, q);
    }
    // this shouldn't happen - just return gray.
    return new Color(v, v, v);
  }

}
