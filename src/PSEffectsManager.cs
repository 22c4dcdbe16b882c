/*
 * Holds the shot-hit debris particle system and checks on Awake that it is assigned.
 */
using UnityEngine;

public class PSEffectsManager : Singleton<PSEffectsManager>
{
	public ParticleSystem _shotHitDebrisPS;
	
	void Awake()
	{
		Check.Null(_shotHitDebrisPS);
	}
}
