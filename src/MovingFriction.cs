/*
 * Damps a rigidbody by scaling its velocity by a fixed factor each physics step; at 0.9, ten steps
 * leave about 35 percent.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class MovingFriction : MonoBehaviour
{
  public float _friction = 0.9f;
  private Rigidbody2D _rigidBody2D;

  private void Awake()
  {
    _rigidBody2D = GetComponent<Rigidbody2D>();
  }

  private void FixedUpdate()
  {
    Vector2 newVelocity = _rigidBody2D.velocity;

    newVelocity *= _friction;

    _rigidBody2D.velocity = newVelocity;
  }
}
