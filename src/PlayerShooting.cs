/*
 * Spawns a disabled clone of each weapon prefab under this object and enables the first one. On
 * each physics step with fire held, it fires that weapon from _startTransform toward the cursor.
 * PlayerDidShootEvent is raised with the direction and the weapon's knockback, but only when Fire
 * reports that a shot went out.
 */
using UnityEngine;

public class PlayerShooting : MonoBehaviour
{
#pragma warning disable 0067 // not used warning

	public CursorController _cursorController;
	public Transform _startTransform;
	public Transform _playerTransform;
	public PlayerController _playerController;
	public Weapon[] _weaponPrefabs;

	private Weapon[] _weapons;
	private Weapon _activeWeapon;

	public event System.Action<Vector2, float> PlayerDidShootEvent;
	public event System.Action PlayerDidStopShootingEvent;

	private void Awake()
	{
		Check.Null(_cursorController);
		Check.Null(_startTransform);
		Check.Null(_playerController);
		Check.Null(_playerTransform);

		// Needs at least one prefab, because _weapons[0] is read below.
		_weapons = new Weapon[_weaponPrefabs.Length];

		// spawn a clone for each weapon prefab and add to weapons array
		for(int i = 0; i < _weaponPrefabs.Length; i++)
		{
			Weapon clone = (Weapon) Object.Instantiate(_weaponPrefabs[i]);
			clone.transform.parent = transform;
			clone.enabled = false;
			_weapons[i] = clone;
		}
		
		// set first weapon to active
		_activeWeapon = _weapons[0];
		_activeWeapon.enabled = true;
	}

	private void FixedUpdate()
	{
		// emit shoot event
		if(Singleton<ControlsManager>.Instance.FireIsActive)
		{
			Vector2 pos = _startTransform.position;
			// The aim is measured from the player's position, not from the muzzle at
			// _startTransform.
			Vector2 direction = _cursorController.Position - (Vector2) _playerTransform.position;

			if(_activeWeapon.Fire(pos, direction) && PlayerDidShootEvent != null)
			{
				PlayerDidShootEvent(direction, _activeWeapon._knockBack);
			}
		}
		else
		{
			// This is raised on every fixed step that fire is not held, not just once when it is
			// released.
			if(PlayerDidStopShootingEvent != null)
			{
				PlayerDidStopShootingEvent();
			}
		}
	}

	public void StopShooting()
	{
		if(PlayerDidStopShootingEvent != null)
		{
			PlayerDidStopShootingEvent();
		}
	}
}
