/*
 * Pools 50 rockets, and spawns and launches them toward a target. Explosions reuse two shared
 * particle systems that are moved to the spot and emit 20 and 3 particles.
 */
using UnityEngine;

public class RocketManager : Singleton<RocketManager>
{
	public Rocket _rocketPrefab;
	public ParticleSystem _rocketExplosionPS0;
	public ParticleSystem _rocketExplosionPS1;
	
	void Awake()
	{
		Check.Null(_rocketPrefab);
		Check.Null(_rocketExplosionPS0);
		Check.Null(_rocketExplosionPS1);
		
		_rocketPrefab.CreatePool(50);
	}
	
	public void SpawnRocket(Vector3 pos, Vector3 targetPos)
	{
		Rocket rocket = _rocketPrefab.Spawn(transform, pos);
		rocket.Launch();
		rocket._targetPos = targetPos;
	}
	
	public void SpawnExplosion(Vector2 pos)
	{
		_rocketExplosionPS0.transform.position = pos;
		_rocketExplosionPS0.Emit(20);
		
		_rocketExplosionPS1.transform.position = pos;
		_rocketExplosionPS1.Emit(3);
	}
}
