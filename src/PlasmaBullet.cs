/*
 * Pooled projectile moved only by rigidbody velocity. Fire points it along its direction and sets
 * its speed. It is recycled when it leaves the screen, hits any collider, or is told it hit an
 * enemy. Hit debris comes from one shared particle system in PSEffectsManager, which is moved for
 * each hit.
 */
using UnityEngine;

public class PlasmaBullet : Bullet
{
	public float _damage = 1f;

	private Transform _transform;
	private Rect _screenRect;
	private Rigidbody2D _rigidBody2D;

	public override float Damage { get { return _damage; }}
	
	/* EXECUTION */

	private void Awake()
	{
		// get cached references
		_transform = transform;
		
		// initialize screen rect with 10px padding
		_screenRect = Singleton<PixelPerfectCamera>.Instance.ScreenRect;
		// The rect is taken once in Awake and widened by 10 on each side.
		_screenRect.min -= new Vector2(10f, 10f);
		_screenRect.max += new Vector2(10f, 10f);

		// get rigidbody reference
		_rigidBody2D = GetComponent<Rigidbody2D>();
	}

	private void FixedUpdate()
	{
		// get pos, update and recycle if outside screen
		Vector3 pos = _transform.position;
		
		if(!_screenRect.Contains(pos))
		{
			gameObject.Recycle();
		}

		_transform.position = pos;
	}
	
	private void OnCollisionEnter2D(Collision2D coll)
	{
		// get contact info
		ContactPoint2D contactPoint = coll.contacts[0];
		SpawnHitParticles(contactPoint.point, contactPoint.normal);

		// destroy bullet
		gameObject.Recycle();
	}

	/* INTERFACE */

	public override void Fire(Vector3 pos, Vector3 direction, float speed)
	{
		// update rotation
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		// For example, direction (0,1) gives 90°, so the bullet's local x axis points up.
		transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

		// update pos and velocity
		_transform.position = pos;
		// Normalizing keeps the speed exact even though the caller's spread changes the
		// direction's length.
		_rigidBody2D.velocity = direction.normalized * speed;
	}

	/* PUBLIC METHODS */

	public override void DidHitEnemy(Transform enemyTransform)
	{
		// cache positions
		Vector3 enemyPos = enemyTransform.position;
		Vector3 bulletPos = _transform.position;

		// spawn particles
		SpawnHitParticles(enemyPos, bulletPos - enemyPos);

		gameObject.Recycle();
	}

	/* PRIVATE METHODS */

	private void SpawnHitParticles(Vector3 pos, Vector3 normal)
	{
		Singleton<PSEffectsManager>.Instance._shotHitDebrisPS.transform.position = pos;
		// LookAt aims the system's forward axis along the normal before 5 particles are emitted.
		Singleton<PSEffectsManager>.Instance._shotHitDebrisPS.transform.LookAt(pos + normal);
		Singleton<PSEffectsManager>.Instance._shotHitDebrisPS.Emit(5);
	}
}
