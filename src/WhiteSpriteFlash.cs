/*
 * Shows a sprite all white for a while: its renderer gets the white material, then its own
 * material back once the time is up. A new flash restarts the time.
 */
using UnityEngine;

public class WhiteSpriteFlash : MonoBehaviour
{
	public SpriteRenderer _spriteRenderer;
	public Material _whiteMaterial;

	private Material _ownMaterial;
	private float _flashTimeLeft;

	void Awake()
	{
		Check.Null(_spriteRenderer);
		Check.Null(_whiteMaterial);

		_ownMaterial = _spriteRenderer.material;
	}

	void Update()
	{
		if(_flashTimeLeft <= 0.0f)
			return;

		_flashTimeLeft -= Time.deltaTime;
		if(_flashTimeLeft <= 0.0f)
		{
			_spriteRenderer.material = _ownMaterial;
		}
	}

	public void Flash(float seconds)
	{
		_spriteRenderer.material = _whiteMaterial;
		_flashTimeLeft = seconds;
	}
}
