/*
 * Base for weapons. Fire returns true only when a shot went out, and _knockBack is the recoil that
 * PlayerShooting passes on.
 */
using UnityEngine;

public abstract class Weapon : MonoBehaviour
{
	public abstract bool Fire(Vector3 pos, Vector3 direction);
	public float _energyForOneShot = 1f;
	public float _knockBack = 1f;
}
