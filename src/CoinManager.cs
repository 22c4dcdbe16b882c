/*
 * Pools 50 coins on Awake and spawns each under this object at the given position, calling Setup
 * on it.
 */
using UnityEngine;

public class CoinManager : Singleton<CoinManager>
{
	public Coin _coinPrefab;
	
	void Awake()
	{
		Check.Null(_coinPrefab);
		
		_coinPrefab.CreatePool(50);
	}
	
	public void SpawnAtPos(Vector2 pos)
	{
		Coin newCoin = _coinPrefab.Spawn(transform, pos);
	
		newCoin.Setup();
	}
}
