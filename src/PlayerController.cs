/*
 * Reports player death to GameManager and switches shooting and movement on or off together.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public Health _health;
	public PlayerShooting _playerShooting;
	public PlayerMovement _playerMovement;
	
	void Awake()
	{
		Check.Null(_health);
		Check.Null(_playerShooting);
		Check.Null(_playerMovement);
	
		_health.HealthDidChangeEvent += HandleHealthDidChangeEvent;
	}
	
	void HandleHealthDidChangeEvent(float health)
	{
		if(health <= 0)
		{	
			Singleton<GameManager>.Instance.GameOver();
		}
	}
	
	public void EnablePlayerControl(bool enable)
	{
		_playerShooting.enabled = enable;
		// Stopping runs whether enabling or disabling, so any shot or movement in progress ends at
		// every toggle.
		_playerShooting.StopShooting();
		_playerMovement.enabled = enable;
		_playerMovement.StopMovement();
	}
}
