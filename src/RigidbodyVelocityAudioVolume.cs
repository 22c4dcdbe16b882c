/*
 * Sets the audio volume every frame to the rigidbody's speed divided by _maxSpeed, clamped to
 * 0..1. For example, a speed of 5 gives 0.5 and a speed of 15 gives 1.
 */
using UnityEngine;

public class RigidbodyVelocityAudioVolume : MonoBehaviour
{
	public Rigidbody2D _rigidbody2D;
	public AudioSource _audioSource;
	public float _maxSpeed = 10f;

	private void Awake()
	{
		// assert references
		Check.Null(_rigidbody2D);
		Check.Null(_audioSource);
	}

	private void Update()
	{
		_audioSource.volume = Mathf.Clamp01(_rigidbody2D.velocity.magnitude / _maxSpeed);
	}
}
