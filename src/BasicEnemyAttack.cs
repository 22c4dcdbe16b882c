/*
 * Deals fixed damage at a fixed interval to one Health target, after a short delay, for as long as
 * the target exists and stays in range. When the loop ends, it raises the base class's
 * can't-attack event.
 */
using UnityEngine;
using System.Collections;

public class BasicEnemyAttack : EnemyAttack
{
  public Transform _enemyTransform;

  public float _damagePerHit = 1.0f;
  public float _attackTimeInterval = .5f;
  public float _startAttackDelay = 0.1f;
  public float _maxDistance = 20.0f;
  private Health _target;


  public override Health Target { get { return _target; } }

  private void Awake()
  {
    Check.Null(_enemyTransform);
  }

  public override void StartAttack(Health target)
  {
    _target = target;
    
    // Restarting cancels any earlier attack loop, so only one target is hit at a time.
    StopAllCoroutines();
    StartCoroutine(AttackCoroutine(target));
  }

  public override void StopAttack()
  {
    StopAllCoroutines();
  }

  private IEnumerator AttackCoroutine(Health target)
  {
    bool isTooFar = false;

    yield return new WaitForSeconds(_startAttackDelay);

    while (target != null && !isTooFar)
    {
      if (target != null)
      {
        // Squared distances avoid a square root; with the default of 20, the limit is 400.
        if ((_target.transform.position - _enemyTransform.position).sqrMagnitude < _maxDistance * _maxDistance)
        {
          target.TakeDamage(_damagePerHit);
        }
        else
        {
          isTooFar = true;
        }
      }

      yield return new WaitForSeconds(_attackTimeInterval);
    }

    CantAttackAnyMore();
  }
}
