/*
 * Registers with the energy supply while enabled. Once its health reaches zero, it stops
 * colliding, plays its destruction animation and then destroys itself. Destroying the object runs
 * OnDisable, which deregisters the tower and reports the loss to ArchitectManager.
 */
using UnityEngine;

public class EnergyTower : MonoBehaviour
{
  public Health _health;
  public Animator _animator;
  public Collider2D _collider2D;

  private void Awake()
  {
    Check.Null(_health);
    Check.Null(_animator);
    Check.Null(_collider2D);

    _health.HealthDidChangeEvent += HandleHealthDidChangeEvent;
  }

  private void OnEnable()
  {
    Singleton<EnergyManager>.Instance.AddEnergyTower();
  }

  private void OnDisable()
  {
    // Each manager call is skipped when no instance exists.
    if (Singleton<EnergyManager>.Instance != null)
    {
      Singleton<EnergyManager>.Instance.RemoveEnergyTower();
    }

    if (Singleton<ArchitectManager>.Instance != null)
    {
      Singleton<ArchitectManager>.Instance.EnergyTowerKilled(this);
    }
  }

  private void HandleHealthDidChangeEvent(float health)
  {
    if (health <= 0)
    {
      _collider2D.enabled = false;

      _animator.SetTrigger("Destruction");
    }
  }

  public void DestructionAnimationDidFinish()
  {
    Destroy(gameObject);
  }
}
