/*
 * Forwards 2D trigger entries to TriggerWasEntered subscribers. It enables the attached collider
 * only while this component is enabled.
 */
using UnityEngine;

public class TriggerHitDetector : MonoBehaviour
{
	public event System.Action<Collider2D> TriggerWasEntered;

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(TriggerWasEntered != null)
		{
			TriggerWasEntered(other);
		}
	}

	private void OnEnable()
	{
		collider2D.enabled = true;
	}

	private void OnDisable()
	{
		collider2D.enabled = false;
	}
}
