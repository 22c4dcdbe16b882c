/*
 * Holds a health value that starts full and drops on damage without going below zero. It raises an
 * event with the new value only when the value changes.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
  public event System.Action<float> HealthDidChangeEvent;

  private float _health;
  public float _maxHealth = 20.0f;

  public float HealthAmount { get { return _health; } }
  public float MaxHealthAmount { get { return _maxHealth; } }

  private void Awake()
  {
    _health = _maxHealth;
  }

  public void Reset()
  {
    // Raises no event.
    _health = _maxHealth;
  }

  public void TakeDamage(float damage)
  {
    var lastHealth = _health;
    _health -= damage;

    if (_health < 0)
    {
      _health = 0;
    }

    if (_health != lastHealth && HealthDidChangeEvent != null)
    {
      HealthDidChangeEvent(_health);
    }
  }
}
