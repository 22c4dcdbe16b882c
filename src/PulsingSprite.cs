/*
 * Cycles the sprite renderer's tint between _color0 and _color1 with a sine wave.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class PulsingSprite : MonoBehaviour
{
	private SpriteRenderer _spriteRenderer;

	public float _speed = 1f;
	public Color _color0 = Color.white;
	public Color _color1 = Color.black;

	private void Awake()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();
		Check.Null(_spriteRenderer);
	}

	private void Update()
	{
		// The time counts from level load, so each level starts at the halfway blend. A full cycle
		// lasts 2π/_speed seconds.
		_spriteRenderer.color = Color.Lerp(_color0, _color1, Mathf.Sin(Time.timeSinceLevelLoad * _speed) * 0.5f + 0.5f);
	}
}
