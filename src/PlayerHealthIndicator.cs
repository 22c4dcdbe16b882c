/*
 * Keeps a UI bar's width proportional to the player's health. It draws the bar once in Start and
 * again on each health-change event.
 */
using UnityEngine;
using UI = UnityEngine.UI;

public class PlayerHealthIndicator : MonoBehaviour
{
	public Health _playerHealth;
	public UI.RawImage _barImage;
	public float _maxValue = 244f;

	private void Start()
	{
		Check.Null(_playerHealth);
		Check.Null(_barImage);
		RefreshHealthBar(_playerHealth.HealthAmount);

		_playerHealth.HealthDidChangeEvent += HandleHealthDidChangeEvent;
	}

	private void HandleHealthDidChangeEvent(float health)
	{
		RefreshHealthBar(health);
	}

	private void RefreshHealthBar(float health)
	{
		// The width is clamped to between 1 and _maxValue. For example, 5 of 10 health gives 122,
		// and zero or negative health gives 1.
		_barImage.rectTransform.SetSizeWithCurrentAnchors(
			RectTransform.Axis.Horizontal,
			Mathf.Clamp(_maxValue * (health / _playerHealth.MaxHealthAmount), 1f, _maxValue));
	}
}
