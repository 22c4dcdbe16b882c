/*
 * Sizes a UI bar each frame to the share of maximum energy held.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyIndicator : MonoBehaviour
{
  public RawImage _barImage;
  public float _maxValue = 244;

  private EnergyManager _energyManager;

  private void Start()
  {
    _energyManager = Singleton<EnergyManager>.Instance;
    Check.Null(_barImage);
    Check.Null(_energyManager);
  }

  private void Update()
  {
    RefreshBar(_energyManager.GetEnergy());
  }

  private void RefreshBar(float energy)
  {
    // Energy of 50 out of 100 with the default 244 gives 122; the lower clamp keeps one unit
    // showing.
    _barImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Clamp(_maxValue * (energy / _energyManager._maxEnergy), 1, _maxValue));
  }
}
