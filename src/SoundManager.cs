/*
 * Plays a random clip through the shared AudioSource, with gunshots at volume scale 0.7. The
 * integer Random.Range excludes its upper bound, so every index can be chosen, and an empty array
 * throws.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
	public AudioSource _audioSource;
	
	public AudioClip[] _gunShotSounds;
	public AudioClip[] _enemyScreamSounds;
	
	public void PlayGunShot()
	{
		_audioSource.PlayOneShot(_gunShotSounds[Random.Range(0, _gunShotSounds.Length)], 0.7f);
	}
	
	public void PlayEnemyScream()
	{
		_audioSource.PlayOneShot(_enemyScreamSounds[Random.Range(0, _enemyScreamSounds.Length)]);
	}
}
