/*
 * Base for the level's managers. Instance is the level's one T, looked up when first asked for and
 * kept while it lives, so after a restart it is the new level's T; it is null where the level has
 * none.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}
			return _instance;
		}
	}
}
