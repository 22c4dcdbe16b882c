/*
 * Base for enemies that hold health and a rigidbody, with a Setup that resets them.
 */
using UnityEngine;

public abstract class EnemyController : MonoBehaviour
{
  public Health _health;
  public Rigidbody2D _rigidbody2D;

  public abstract void Setup();
}
