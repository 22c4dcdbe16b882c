/*
 * Runs the wave loop and holds the coin balance. Start schedules the first wave. When the last
 * alive enemy dies after WaveManager has finished spawning, it opens architect mode after delays,
 * or finishes the game on the last wave. CloseArchitectModeAndStartNewWave gives control back and
 * schedules the next wave. A visible game over panel blocks both outcomes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameManager : Singleton<GameManager>
{
	public Transform _playerTransform;
	public PlayerController _playerControl;
	
	public GameObject _gameOverPanel;
	public GameObject _gameFinishedPanel;
	
	public int _waveCount = 10;
	
	public GameObject _infoPanel;
	public Text _infoText;

	private int _aliveEnemyCount;
	private Coroutine _hideInfoPanelCoroutine;
	
	private int _coinCount;
	public int CoinCount
	{
		get { return _coinCount; }
	}

	void Awake()
	{
		Check.Null(_playerTransform);
		Check.Null(_playerControl);
		
		_aliveEnemyCount = 0;
	}
	
	void Start()
	{
		StartCoroutine(StartNewWaveAfterDelay(2.0f));
	}
	
	void StartArchitectMode()
	{
		_playerControl.EnablePlayerControl(false);
		Singleton<ArchitectManager>.Instance.OpenArchitectMode();
	}
	
	void StartNewWave()
	{
		Singleton<WaveManager>.Instance.StartWave();
	}

	IEnumerator HideInfoPanelCoroutine()
	{
		yield return new WaitForSeconds(2.0f);
		_infoPanel.SetActive(false);
	}
	
	void ShowInfoPanel(string text)
	{
		_infoText.text = text;
		_infoPanel.SetActive(true);
		// Restarts the hide timer, so a new message stays up for the full 2 seconds.
		if(_hideInfoPanelCoroutine != null)
			StopCoroutine(_hideInfoPanelCoroutine);
		_hideInfoPanelCoroutine = StartCoroutine(HideInfoPanelCoroutine());
	}
	
	public void EnemySpawned()
	{
		_aliveEnemyCount++;
	}
	
	public void EnemyKilled()
	{
		AddCoins(1);
		_aliveEnemyCount--;
		
		// All three must hold: no enemies alive, spawning finished, and no game over.
		if(_aliveEnemyCount == 0 && Singleton<WaveManager>.Instance.IsWaveOver() && !_gameOverPanel.activeInHierarchy)
		{
			// WaveIndex is zero-based. With 10 waves, indices 0..8 lead to architect mode and
			// index 9 ends the game.
			if(Singleton<WaveManager>.Instance.WaveIndex + 1 < _waveCount)
			{
				StartCoroutine(StartArchitectModeAfterDelay(2.0f));
			}
			else
			{
				GameFinished();
			}
		}
	}
	
	public void CloseArchitectModeAndStartNewWave()
	{
		_playerControl.EnablePlayerControl(true);
		Singleton<ArchitectManager>.Instance.CloseArchitectMode();
		
		StartCoroutine(StartNewWaveAfterDelay(2.0f));
	}
	
	IEnumerator StartNewWaveAfterDelay(float delay)
	{
		// StartWave has not yet incremented the index, so +2 names the coming wave: the initial -1
		// shows "Wave 1".
		ShowInfoPanel("Wave " + (Singleton<WaveManager>.Instance.WaveIndex + 2));
			
		yield return new WaitForSeconds(delay);
		StartNewWave();
	}
	
	IEnumerator StartArchitectModeAfterDelay(float delay)
	{	
		yield return new WaitForSeconds(0.5f);
		// Here the index is the wave just finished, so +1 gives its one-based number.
		ShowInfoPanel("Wave " + (Singleton<WaveManager>.Instance.WaveIndex + 1) + " Completed");
		
		yield return new WaitForSeconds(delay);
		StartArchitectMode();
	}
	
	public void AddCoins(int count)
	{
		_coinCount += count;
	}
	
	public void RemoveCoins(int count)
	{
		_coinCount -= count;
		// The balance is clamped at zero.
		if(_coinCount < 0)
			_coinCount = 0;
	}
	
	public void GameOver()
	{
		_gameOverPanel.SetActive(true);
		_playerControl.EnablePlayerControl(false);
	}
	
	public void RestartGame()
	{	
		Application.LoadLevel(0);
	}
	
	public void GameFinished()
	{
		if(!_gameOverPanel.activeInHierarchy)
		{
			_gameFinishedPanel.SetActive(true);
		}
	}
}
