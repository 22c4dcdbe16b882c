/*
 * Steers a rigidbody toward a target by adding a fixed acceleration along the direction to it each
 * physics step, capping speed at a per-enemy limit. Without a target, velocity is left alone.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class EnemyFollowMovement : EnemyMovement
{
  public float _acceleration = 1000;
  public float _maxSpeed = 10;

  public float _randomMaxSpeed = 5;

  private Transform _targetTransform;
  private Transform _transform;
  private Rigidbody2D _rigidBody2D;
  private float _speed;

  public override Transform TargetTransform
  {
    get
    {
      return _targetTransform;
    }
    set
    {
      _targetTransform = value;
    }
  }

  private void Start()
  {
    // Chosen once; the defaults give a limit between 5 and 15.
    _speed = _maxSpeed + Random.Range(-_randomMaxSpeed, _randomMaxSpeed);
    _transform = GetComponent<Transform>();
    _rigidBody2D = GetComponent<Rigidbody2D>();
  }

  private void FixedUpdate()
  {
    if (_targetTransform == null)
    {
      return;
    }

    Vector2 newVelocity = _rigidBody2D.velocity;
    Vector2 dirNormalized = (_targetTransform.position - _transform.position).normalized;

    // The defaults with a 0.02 second step add 20 units per step.
    newVelocity += dirNormalized * _acceleration * Time.fixedDeltaTime;

    if (newVelocity.sqrMagnitude > _speed * _speed)
    {
      newVelocity = newVelocity.normalized * _speed;
    }

    _rigidBody2D.velocity = newVelocity;
  }
}
