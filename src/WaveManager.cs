/*
 * Spawns each wave of pooled enemies at random points just outside the screen. StartWave advances
 * the index, sets the spawn count and starts a coroutine that spawns enemies one at a time.
 * IsWaveOver reports only that spawning has finished; GameManager tracks the enemies still alive.
 */
using UnityEngine;
using System.Collections;

public class WaveManager : Singleton<WaveManager>
{
	public Transform _enemiesContainer;
	public EnemyController _basicEnemyPrefab;
	
	private int _waveIndex;
	public int WaveIndex
	{
		get { return _waveIndex; }
	}
	
	private int _waveEnemyCountToSpawn;
	
	void Awake()
	{
		Check.Null(_enemiesContainer);
		
		// Starts at -1 so that the first StartWave makes it 0.
		_waveIndex = -1;
	}
	
	void Start()
	{
		_basicEnemyPrefab.CreatePool(1);
	}
	
	IEnumerator Spawning()
	{
		while(_waveEnemyCountToSpawn > 0)
		{
			// The count drops before each spawn, so IsWaveOver turns true as soon as the last
			// enemy appears.
			_waveEnemyCountToSpawn--;
			SpawnNextEnemy();
			// The interval is 0.4/(index+1): 0.4 s for wave 0, 0.2 s for wave 1 and 0.1 s for wave
			// 3.
			yield return new WaitForSeconds(0.2f / ((_waveIndex + 1) * 0.5f));
		}
	}
	
	void SpawnNextEnemy()
	{
		Rect rect = PixelPerfectCamera.Instance.ScreenRect;
		
		// Picks a distance along the perimeter, then maps it to the bottom, top, left or right
		// edge, 30 units outside. Example with width 320 and height 180: a distance of 700 lands
		// on the left edge at yMin + 60.
		float randomPerimeterDistance = Random.Range(0.0f, rect.width * 2 + rect.height * 2);
		float offsetOutOfView = 30;
		
		Vector3 pos;
		if(randomPerimeterDistance < rect.width)
		{
			pos = new Vector3(rect.xMin + randomPerimeterDistance, rect.yMin - offsetOutOfView, 0);
		}
		else if(randomPerimeterDistance < rect.width * 2)
		{
			pos = new Vector3(rect.xMin + randomPerimeterDistance - rect.width, rect.yMax + offsetOutOfView, 0);
		}
		else if(randomPerimeterDistance < rect.width * 2 + rect.height)
		{
			pos = new Vector3(rect.xMin - offsetOutOfView, rect.yMin + randomPerimeterDistance - rect.width * 2, 0);
		}
		else
		{
			pos = new Vector3(rect.xMax + offsetOutOfView, rect.yMin + randomPerimeterDistance - rect.width * 2 - rect.height, 0);	
		}
		
		EnemyController newEnemy = _basicEnemyPrefab.Spawn(_enemiesContainer, pos);
		
		newEnemy.Setup();
	}
	
	public void StartWave()
	{
		_waveIndex++;

		// Wave 0 spawns 20 enemies, and each later wave adds 10 more.
		_waveEnemyCountToSpawn = 20 + 10 * _waveIndex;
		
		StartCoroutine(Spawning());
	}
	
	public bool IsWaveOver()
	{
		return (_waveEnemyCountToSpawn == 0);
	}
}
