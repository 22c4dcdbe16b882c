/*
 * Fires rockets at enemies inside a radius and pays shared energy for each shot. A coroutine waits
 * one recharge period, then polls each frame until there is enough energy and a circle cast finds
 * an enemy; it fires one rocket and repeats. At zero health, firing stops and the destruction
 * animation plays. Disabling the tower reports it to ArchitectManager.
 */
using UnityEngine;
using System.Collections;

public class RocketTower : MonoBehaviour
{
  public Health _health;
  public Animator _animator;
  public LayerMask _enemyLayerMask;
  private RaycastHit2D[] _raycastHits;

  public float _rechargeSpeed = 1;
  public float _energyDrain = 1;
  public float _targetRadius = 50;


  private void Awake()
  {
    Check.Null(_health);
    Check.Null(_animator);
    
    _health.HealthDidChangeEvent += HandleHealthDidChangeEvent;
    // A fixed buffer reused by every cast; hits beyond ten are dropped.
    _raycastHits = new RaycastHit2D[10];
  }

  private void Start()
  {
    StartCoroutine(FireCoroutine());
  }

  private void OnDisable()
  {
    if (Singleton<ArchitectManager>.Instance != null)
    {
      Singleton<ArchitectManager>.Instance.RocketTowerKilled(this);
    }
  }
  
  private IEnumerator FireCoroutine()
  {
    while (true)
    {
      // A recharge speed of 2 gives a 0.5 second wait.
      yield return new WaitForSeconds(1.0f / _rechargeSpeed);

      // The energy test runs first, so no cast happens while energy is short.
      while (Singleton<EnergyManager>.Instance.GetEnergy() < _energyDrain || !TryToFireRocket())
      {
        yield return new WaitForEndOfFrame();
      }
    }
  }

  private void HandleHealthDidChangeEvent(float health)
  {
    if (health <= 0)
    {
      StopAllCoroutines();
      enabled = false;
      _animator.SetTrigger("Destruction");
    }
  }

  private bool TryToFireRocket()
  {
    int nrOfHits = Physics2D.CircleCastNonAlloc(new Vector2(transform.position.x, transform.position.y), _targetRadius, Vector2.zero, _raycastHits, 0.0f, _enemyLayerMask.value);

    if (nrOfHits > 0)
    {
      Singleton<RocketManager>.Instance.SpawnRocket(transform.position, _raycastHits[0].collider.gameObject.transform.position);
      Singleton<EnergyManager>.Instance.DrainEnergy(_energyDrain);

      return true;
    }

    return false;
  }

  public void DestructionAnimationDidFinish()
  {
    Destroy(gameObject);
  }
}
