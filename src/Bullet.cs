/*
 * Contract for projectiles: a damage value, Fire to place and launch one, and DidHitEnemy for when
 * it strikes an enemy. A Rigidbody2D is required.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public abstract class Bullet : MonoBehaviour
{
	public abstract float Damage { get; }
	public abstract void Fire(Vector3 pos, Vector3 direction, float speed);
	public abstract void DidHitEnemy(Transform enemyTransform);
}
