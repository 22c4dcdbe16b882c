/*
 * Weapon that fires pooled plasma bullets at a capped rate and ejects a pooled shell for each
 * shot. Both pools hold 20 items and are created in Awake.
 */
using UnityEngine;

public class PlasmaRifle : Weapon
{
	public Bullet _bulletPrefab;
	public BulletShell _bulletShellPrefab;
	public float _shotsPerSecond = 5f;
	public float _bulletSpeed = 100f;
	public float _randomness = 0.2f;
	public float _bulletShellLaunchPosOffset = 6f;

	private float _timeSinceLastShot;

	private void Awake()
	{
		Check.Null(_bulletPrefab);
		_bulletPrefab.CreatePool(20);
		_bulletShellPrefab.CreatePool(20);
	}

	private void FixedUpdate()
	{
		// Advanced in fixed steps, matching PlayerShooting, which calls Fire from FixedUpdate.
		_timeSinceLastShot += Time.fixedDeltaTime;
	}

	public override bool Fire(Vector3 pos, Vector3 direction)
	{
		// At 5 shots per second the interval is 0.2 s. The timer starts at 0, so the first shot
		// also waits that long.
		if(_timeSinceLastShot < 1f / _shotsPerSecond)
		{
			return false;
		}

		Singleton<SoundManager>.Instance.PlayGunShot();

		Vector3 dir = direction.normalized;

		// fire bullet
		Bullet bulletClone = _bulletPrefab.Spawn(pos);
		// A random offset of up to 0.2 on the unit direction spreads shots by up to about 11.5°.
		bulletClone.Fire(
			pos,
			dir + (Vector3) Random.insideUnitCircle * _randomness,
			_bulletSpeed
			);

		// spawn bullet shell
		BulletShell bulletShell = _bulletShellPrefab.Spawn(pos - dir * _bulletShellLaunchPosOffset);
		// The shell is spawned 6 units behind the muzzle and thrown backward. Each axis gets its
		// own random factor, and the third component is between -400 and -300.
		bulletShell.Launch(new Vector3(
			-dir.x * Random.Range(100f, 150f),
			-dir.y * Random.Range(100f, 150f),
			Random.Range(-400f, -300f)));

		_timeSinceLastShot = 0f;
		return true;
	}
}
