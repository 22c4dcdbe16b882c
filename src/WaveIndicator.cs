/*
 * Shows WaveManager's zero-based WaveIndex as a one-based "wave N" label every frame. Indices
 * below zero still read "wave 1".
 */
using UnityEngine;
using UI = UnityEngine.UI;

public class WaveIndicator : MonoBehaviour
{
	public UI.Text _waveText;
	private WaveManager _waveManager;

	private void Start()
	{
		_waveManager = Singleton<WaveManager>.Instance;
	}

	private void Update()
	{
		_waveText.text = "wave " + Mathf.Clamp(_waveManager.WaveIndex + 1, 1, 999999).ToString();
	}
}
