/*
 * Copies GameManager's coin count into the text label every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyIndicator : MonoBehaviour
{
	public Text _moneyText;
	
	private GameManager _gameManager;

	void Start()
	{
		_gameManager = Singleton<GameManager>.Instance;
	}
	
	void Update()
	{
		_moneyText.text = _gameManager.CoinCount.ToString();
	}
}
