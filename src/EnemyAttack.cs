/*
 * Base for enemy attacks on a Health target; subclasses call CantAttackAnyMore to raise the event
 * that ends an attack.
 */
using UnityEngine;

public abstract class EnemyAttack : MonoBehaviour
{
  public event System.Action EnemyAttackCantAttackAnyMoreEvent;

  protected void CantAttackAnyMore()
  {
    if (EnemyAttackCantAttackAnyMoreEvent != null)
    {
      EnemyAttackCantAttackAnyMoreEvent();
    }
  }

  public abstract Health Target { get; }

  public abstract void StartAttack(Health target);
  public abstract void StopAttack();
}
