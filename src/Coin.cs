/*
 * Plays the appear animation on Setup. Switches to the pickup animation when a player-layer
 * collider touches the coin or when its lifetime runs out, and PickupAnimationFinished then
 * recycles it.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour
{
  public Animator _animator;
  public LayerMask _playerLayerMask;
  public float _lifeTime = 5;

  private void Awake()
  {
    Check.Null(_animator);
  }

  private void OnTriggerEnter2D(Collider2D other)
  {
    // Layer 8 maps to bit 256 of the mask.
    if (((1 << other.gameObject.layer) & _playerLayerMask.value) != 0)
    {
      _animator.SetBool("PickedUp", true);
    }
  }

  public void Setup()
  {
    StopAllCoroutines();

    _animator.Play("CoinAppear");
    _animator.SetBool("PickedUp", false);

    StartCoroutine(FinishAfterTime(_lifeTime));
  }

  public void PickupAnimationFinished()
  {
    StopAllCoroutines();

    gameObject.Recycle();
  }

  private IEnumerator FinishAfterTime(float timeInterval)
  {
    yield return new WaitForSeconds(timeInterval);
    _animator.SetBool("PickedUp", true);
  }
}
