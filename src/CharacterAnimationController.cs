/*
 * Drives the player Animator each frame from the aim angle, movement and cursor side. Shooting and
 * death state arrive through events subscribed in Awake.
 */
using UnityEngine;

public class CharacterAnimationController : MonoBehaviour
{
	public PlayerMovement _playerMovement;
	public CursorController _cursorController;
	public Transform _playerTransform;
	public Animator _animator;
	public Transform _characterTransform;
	public PlayerShooting _playerShooting;
	public SpriteRenderer _gunFireSpriteRenderer;
	public Health _health;
	public WhiteSpriteFlash _whiteSpriteFlash;
	
	private int _aimingParamID;
	private int _movingParamID;
	private int _shootingParamID;
	private int _deadParamID;

	private bool _shooting;

	void Awake()
	{
		Check.Null(_playerMovement);
		Check.Null(_animator);
		Check.Null(_cursorController);
		Check.Null(_playerTransform);
		Check.Null(_characterTransform);
		Check.Null(_playerShooting);
		Check.Null(_gunFireSpriteRenderer);
		Check.Null(_health);
		Check.Null(_whiteSpriteFlash);
		
		// Parameter names are hashed once here, so Update does no string lookups.
		_aimingParamID = Animator.StringToHash("Aiming");
		_movingParamID = Animator.StringToHash("Moving");
		_shootingParamID = Animator.StringToHash("Shooting");
		_deadParamID = Animator.StringToHash("Dead");
		
		_playerShooting.PlayerDidShootEvent += HandlePlayerDidShootEvent;
		_playerShooting.PlayerDidStopShootingEvent += HandlePlayerDidStopShootingEvent;
		
		_health.HealthDidChangeEvent += HandleHealthDidChangeEvent;
	}

	void Update()
	{
		Vector2 playerPos = _playerTransform.position;
		// The angle from straight up ranges 0..180 and maps to an aiming value of 1 (up) to 0
		// (down). A cursor level to the right gives 90, which maps to 0.5.
		float aimAngle = Vector2.Angle(Vector2.up, _cursorController.Position - playerPos);
		
		_animator.SetFloat(_aimingParamID, 1.0f - aimAngle / 180.0f);
		_animator.SetBool(_movingParamID, _playerMovement.PlayerIsMoving);
		
		// Mirrors the character horizontally whenever the cursor is left of the player.
		_characterTransform.localScale = _cursorController.Position.x < playerPos.x
			? new Vector3(-1.0f, 1.0f, 1.0f)
			: Vector3.one;
		
		// Random.Range(0, 15) returns 0..14, so while shooting the muzzle flash shows in about 3
		// of every 15 frames.
		_gunFireSpriteRenderer.color = (_shooting && Random.Range(0, 15) < 3) ? Color.white : Color.clear;
	}
	
	void HandlePlayerDidShootEvent(Vector2 direction, float knockback)
	{
		_animator.SetBool(_shootingParamID, true);
		
		_shooting = true;
	}
	
	void HandlePlayerDidStopShootingEvent()
	{
		_animator.SetBool(_shootingParamID, false);
		
		_shooting = false;
	}
	
	void HandleHealthDidChangeEvent(float health)
	{
		// Flashes on every health change event; only a value at or below zero sets Dead.
		_whiteSpriteFlash.Flash(0.1f);
	
		if(health <= 0.0f)
		{
			_animator.SetBool(_deadParamID, true);
		}
	}
}
