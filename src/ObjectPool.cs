/*
 * Pools of inactive copies of a prefab. Spawn takes a copy from its prefab's pool (making one more
 * when none is left), places and activates it; Recycle deactivates a spawned object and gives it
 * back to its pool, and destroys an object that no pool spawned.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ObjectPoolExtensions
{
	private static Dictionary<Object, List<GameObject>> _pooledObjects = new Dictionary<Object, List<GameObject>>();
	private static Dictionary<GameObject, Object> _spawnedObjects = new Dictionary<GameObject, Object>();

	public static void CreatePool<T>(this T prefab, int count) where T : Component
	{
		List<GameObject> pool = GetPool(prefab);
		for(int i = 0; i < count; i++)
		{
			pool.Add(NewCopy(prefab));
		}
	}

	public static T Spawn<T>(this T prefab, Transform parent, Vector3 position) where T : Component
	{
		List<GameObject> pool = GetPool(prefab);
		// Copies from a level that was torn down are gone.
		pool.RemoveAll(obj => obj == null);

		GameObject spawned;
		if(pool.Count > 0)
		{
			spawned = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
		}
		else
		{
			spawned = NewCopy(prefab);
		}

		spawned.transform.parent = parent;
		spawned.transform.position = position;
		_spawnedObjects[spawned] = prefab;
		spawned.SetActive(true);

		return spawned.GetComponent<T>();
	}

	public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
	{
		return Spawn(prefab, null, position);
	}

	public static void Recycle(this GameObject obj)
	{
		Object prefab;
		if(_spawnedObjects.TryGetValue(obj, out prefab))
		{
			_spawnedObjects.Remove(obj);
			obj.SetActive(false);
			GetPool(prefab).Add(obj);
		}
		else
		{
			Object.Destroy(obj);
		}
	}

	static List<GameObject> GetPool(Object prefab)
	{
		List<GameObject> pool;
		if(!_pooledObjects.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			_pooledObjects[prefab] = pool;
		}
		return pool;
	}

	static GameObject NewCopy(Component prefab)
	{
		GameObject copy = ((Component)Object.Instantiate(prefab)).gameObject;
		copy.SetActive(false);
		return copy;
	}
}
