/*
 * Disables its collider and plays its destruction animation when health reaches zero, then
 * destroys itself once told the animation has finished. Being disabled reports the wall to
 * ArchitectManager.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
  public Health _health;
  public Animator _animator;
  public Collider2D _collider2D;

  private void Awake()
  {
    Check.Null(_health);
    Check.Null(_collider2D);
    Check.Null(_animator);

    _health.HealthDidChangeEvent += HandleHealthDidChangeEvent;
  }

  private void OnDisable()
  {
    if (Singleton<ArchitectManager>.Instance != null)
    {
      Singleton<ArchitectManager>.Instance.WallKilled(this);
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
