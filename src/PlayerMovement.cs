/*
 * Turns directional input into the player's velocity on each physics step. It reads the
 * rigidbody's current velocity and adds acceleration for each held direction. It then damps the
 * result with one of two friction factors and caps it at _maxSpeed before writing it back. It also
 * listens to PlayerShooting's shoot event and pushes the body opposite the shot as recoil.
 * StopMovement zeroes the velocity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerMovement : MonoBehaviour
{
	public PlayerShooting _playerShooting;

	private bool _playerIsMoving;

	private Rigidbody2D _rigidBody2D;
	private ControlsManager _controlsManager;

	public float _acceleration = 1000f;
	public float _movingFriction = 0.9f;
	public float _idleFriction = 0.4f;
	public float _maxSpeed = 10f;

	/* RETURN PROPERTIES */

	public bool PlayerIsMoving { get { return _playerIsMoving; }}

	/* EXECUTION */

	private void Start()
	{
		Check.Null(_playerShooting);
		// subscribe to shoot event
		_playerShooting.PlayerDidShootEvent += HandlePlayerDidShootEvent;

		// get references
		_rigidBody2D = GetComponent<Rigidbody2D>();
		_controlsManager = Singleton<ControlsManager>.Instance;

		// assert we have references
		Check.Null(_controlsManager);
		Check.Null(_rigidBody2D);
	}

	private void FixedUpdate()
	{
		// get current velocity
		Vector2 impulse = _rigidBody2D.velocity;

		// increment based on controls
		int numberOfMoves = 0; // used to update _playerIsMoving

		// Opposite keys cancel on the axis but still count as moves, so holding left and right
		// uses _movingFriction, not _idleFriction.
		if(_controlsManager.LeftIsActive) // left
		{
			impulse.x -= _acceleration * Time.fixedDeltaTime;
			numberOfMoves++;
		}

		if(_controlsManager.RightIsActive) // right
		{
			impulse.x += _acceleration * Time.fixedDeltaTime;
			numberOfMoves++;
		}

		if(_controlsManager.UpIsActive) // up
		{
			impulse.y += _acceleration * Time.fixedDeltaTime;
			numberOfMoves++;
		}

		if(_controlsManager.DownIsActive) // down
		{
			impulse.y -= _acceleration * Time.fixedDeltaTime;
			numberOfMoves++;
		}

		// Friction is a plain multiplier on every fixed step, not scaled by time. With no input,
		// speed falls to 40% each step.
		_playerIsMoving = (numberOfMoves > 0);

		// apply friction, depends on isMoving
		if(numberOfMoves == 0)
		{
			impulse *= _idleFriction;
		}
		else
		{
			impulse *= _movingFriction;
		}

		// set to max speed
		if(impulse.sqrMagnitude > _maxSpeed * _maxSpeed)
		{
			impulse = impulse.normalized * _maxSpeed;
		}

		// update velocity
		_rigidBody2D.velocity = impulse;
	}

	/* LISTEN TO SHOOT EVENT */

	private void HandlePlayerDidShootEvent(Vector2 direction, float knockback)
	{
		// The force takes effect in the physics step, so the next FixedUpdate reads it as velocity
		// and damps and caps it like any other velocity.
		_rigidBody2D.AddForce(-direction.normalized * knockback);
	}

	/* PUBLIC METHODS */

	public void StopMovement()
	{
		_rigidBody2D.velocity = Vector2.zero;
		_playerIsMoving = false;
	}
}
