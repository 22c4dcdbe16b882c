/*
 * When health reaches zero, enables the Animator (disabled in Awake), triggers Destruction and
 * ends the game. DestructionAnimationDidFinish destroys the object.
 */
using UnityEngine;

public class Obelisk : MonoBehaviour 
{
	public Health _health;
	public Animator _animator;
	
	void Awake()
	{
		Check.Null(_health);
		Check.Null(_animator);
		
		_health.HealthDidChangeEvent += HandleHealthDidChangeEvent;
		
		_animator.enabled = false;
	}
	
	void HandleHealthDidChangeEvent(float health)
	{
		if(health <= 0.0f)
		{
			_animator.enabled = true;
			
			_animator.SetTrigger("Destruction");

			Singleton<GameManager>.Instance.GameOver();
		}
	}
	
	public void DestructionAnimationDidFinish()
	{
		Destroy(gameObject);
	}
}
