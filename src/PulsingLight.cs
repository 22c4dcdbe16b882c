/*
 * Swings the attached light's colour back and forth between _color0 and _color1 over time.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class PulsingLight : MonoBehaviour
{
	private Light _light;

	public float _speed = 1f;
	public Color _color0 = Color.white;
	public Color _color1 = Color.black;

	private void Awake()
	{
		_light = GetComponent<Light>();
		Check.Null(_light);
	}

	private void Update()
	{
		// The sine is mapped from -1..1 to 0..1, so the blend starts at 0.5. A full cycle takes
		// 2π/_speed seconds, about 6.28 at speed 1.
		_light.color = Color.Lerp(_color0, _color1, Mathf.Sin(Time.timeSinceLevelLoad * _speed) * 0.5f + 0.5f);
	}
}
