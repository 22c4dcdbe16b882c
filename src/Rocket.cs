/*
 * Flies a pooled rocket from its position to _targetPos and then explodes it. The sprite moves on
 * a lofted, spinning arc while the root moves in a straight line. On landing it requests an
 * explosion from RocketManager, circle-casts for enemies, and gives each one falloff damage and an
 * outward push. It recycles itself one second later. _targetPos and the position must be set
 * before Launch.
 */
using System.Collections;
using UnityEngine;

public class Rocket : MonoBehaviour
{
#pragma warning disable 0649 // never assigned to
	public float _explosionStrength = 2000f;
	public float _maxDamage = 5f;
	public float _explosionRadius = 100f;
	public float _rocketSpeed = 0.2f;
	public float _rocketStartY = 50f;
	public Transform _spriteTransform;
	public SpriteRenderer _spriteRenderer;
	public Vector3 _targetPos;
	public LayerMask _enemyLayerMask;

	/// <summary>
	/// CircleCastNonAlloc fills at most this buffer's 40 slots, so any further hits are dropped.
	/// </summary>
	private RaycastHit2D[] _raycastHits;
	private Vector3 _startPos;
	private Transform _transform;
	
	private void Awake()
	{
		Check.Null(_spriteRenderer);
		Check.Null(_spriteTransform);

		_transform = transform;
		_raycastHits = new RaycastHit2D[40];
	}

	public void Launch()
	{
		_spriteRenderer.color = Color.white;

		// Cancels an earlier flight and its pending recycle when a pooled rocket is relaunched.
		StopAllCoroutines();
		_startPos = transform.position;
		UpdateSpriteTransform(0f);
		StartCoroutine(Flight());
	}

	public IEnumerator Flight()
	{
		float progress = 0f;

		while(progress < 1f)
		{
			UpdateSpriteTransform(progress);
			// The flight lasts about 1/_rocketSpeed seconds, which is 5 s at the default.
			progress += Time.deltaTime * _rocketSpeed;
			yield return 0;
		}

		// The loop can end short of 1, so this snaps the rocket exactly onto the target.
		UpdateSpriteTransform(1f);
		_spriteRenderer.color = Color.clear;
		Singleton<RocketManager>.Instance.SpawnExplosion(_targetPos);

		// apply damage to enemies
		Vector2 thisPos = _transform.position;
		// A zero direction and zero distance make this an overlap test around the landing point.
		int hitCount = Physics2D.CircleCastNonAlloc(
			new Vector2(transform.position.x, transform.position.y), // projection point
			_explosionRadius, // radius
			Vector2.zero, // direction
			_raycastHits, // out
			0f, // raycast distance
			_enemyLayerMask.value); // layer mask

		for(int i = 0; i < hitCount; i++)
		{
			// Every collider in _enemyLayerMask must carry an EnemyController.
			EnemyController enemyController = _raycastHits[i].collider.GetComponent<EnemyController>();
			Vector2 enemyPos = enemyController.transform.position;

			// calculate damage
			float targetMag = (thisPos - enemyPos).magnitude;
			// Example with radius 100 and max damage 5: an enemy 40 away gets factor 0.6, so 3
			// damage. At or beyond the edge it gets 0.
			float magFactor = 1f - targetMag / _explosionRadius;
			float damage = _maxDamage * Mathf.Clamp01(magFactor);

			// apply damage and force
			enemyController._health.TakeDamage(damage);
			// Dividing by distance plus 0.5 gives a near-unit direction and avoids dividing by
			// zero at the centre. The push is about damage × strength, for example 3 × 2000 =
			// 6000.
			enemyController._rigidbody2D.AddForce(
				(enemyPos - thisPos) / (targetMag + 0.5f) * damage * _explosionStrength
				);
		}

		yield return new WaitForSeconds(1f);
		gameObject.Recycle();
	}

	private void UpdateSpriteTransform(float param)
	{
		transform.position = Vector3.Lerp(_startPos, _targetPos, param);
		// The angle sweeps from 45° to 180°, so at _rocketStartY 50 the height starts near 35.4,
		// peaks at 50 a third of the way through, and ends at 0. The sprite makes one full turn.
		_spriteTransform.localPosition = new Vector3(0f, Mathf.Sin((param * 135f + 45f) * Mathf.Deg2Rad) * _rocketStartY, 0f);
		_spriteTransform.localEulerAngles = new Vector3(0f, 0f, param * 360f);
	}
}
