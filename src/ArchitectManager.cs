/*
 * Runs the between-wave build mode on a tile grid with a blocked central rectangle. The player
 * clicks a free tile to open a build panel, or an occupied tile to open an info and sell panel.
 * Update maps the mouse to a tile only in the Select state, and a click stores that tile in
 * _currentPosX/_currentPosY for the button handlers that follow. Building costs come out of
 * GameManager's coins, and build prices rise with the alive counts that BuildBuilding raises and
 * the Killed callbacks lower. _buildingsGrid holds the instance on each tile, and
 * CloseCurrentDialog returns the manager to Select.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArchitectManager : Singleton<ArchitectManager>
{
	/// <summary>
	/// None stands for an empty tile, an out-of-range tile, or a building whose tag matches none of
	/// the known tags.
	/// </summary>
	public enum BuildingType
	{
		None,
		EnergyTower,
		RocketTower,
		Wall,
	}
	
	/// <summary>
	/// Only Select lets Update read the mouse; Build and Edit mean a panel is open, and only
	/// CloseCurrentDialog leaves them.
	/// </summary>
	private enum ArchitectState
	{
		Select,
		Edit,
		Build,
	}
	
	public GameObject _architectUIPanel;
	
	public Camera _mainCamera;
	public GameObject _energyTowerPrefab;
	public GameObject _rocketTowerPrefab;
	public GameObject _wallPrefab;
	public Transform _environmentTransform;
	
	public int _gridSizeX = 10;
	public int _gridSizeY = 10;
	public float _tileSize = 17.0f;
	
	/// <summary>
	/// Size in tiles of the central rectangle where nothing can be built; IsBuildingIndexInRange
	/// rejects it.
	/// </summary>
	public int _gridCenterSizeX = 4;
	public int _gridCenterSizeY = 5;
	
	public RectTransform _hoverCursorTransform;
	
	public GameObject _buildPanel;
	public GameObject _infoPanel;
	
	public GameObject _gridSprite;
	
	public Text _buildingTitleText;
	public Text _buildingLevelText;
	public Text _buildingSellPriceText;
	
	public Text _energyTowerBuildPriceText;
	public Text _rocketTowerBuildPriceText;
	public Text _wallBuildPriceText;

	public GameObject _closeCurrentDialogButton;
	
	public Button _buildWallButton;
	public Button _buildEnergyTowerButton;
	public Button _buildRocketTowerButton;
	
	public Button _continueButton;
	
	private ArchitectState _architectState;
	/// <summary>
	/// Indexed [x, y]; null marks an empty tile.
	/// </summary>
	private GameObject[,] _buildingsGrid;
	private bool _architectModeEnabled;
	
	/// <summary>
	/// The tile from the last click; the build and sell handlers act on it rather than on the
	/// current mouse position.
	/// </summary>
	private int _currentPosX;
	private int _currentPosY;
	
	/// <summary>
	/// These counts set the build prices, so each must match the number of standing buildings of
	/// its type.
	/// </summary>
	private int _aliveWallCount;
	private int _aliveEnergyTowerCount;
	private int _aliveRocketTowerCount;
	
	public bool IsArchitectModeEnabled
	{
		set { _architectModeEnabled = value; }
		get { return _architectModeEnabled; }
	}
	
	void Awake()
	{
		Check.Null(_mainCamera);
		Check.Null(_energyTowerPrefab);
		Check.Null(_rocketTowerPrefab);
		Check.Null(_wallPrefab);
		Check.Null(_environmentTransform);
		
		_architectState = ArchitectState.Select;
		
		_buildingsGrid = new GameObject[_gridSizeX, _gridSizeY];
		
		for(int x = 0; x < _gridSizeX; x++)
		{
			for(int y = 0; y < _gridSizeY; y++)
			{
				_buildingsGrid[x, y] = null;
			}
		}
	}
	
	void Start()
	{
		_hoverCursorTransform.gameObject.SetActive(false);
		_buildPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, 0.0f);
		_infoPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, 0.0f);
		_buildPanel.SetActive(false);
		_infoPanel.SetActive(false);
		
		_continueButton.gameObject.SetActive(false);
		
		// Centres the grid sprite on the screen rectangle.
		Rect rect = PixelPerfectCamera.Instance.ScreenRect;
		_gridSprite.transform.position = new Vector3((rect.min.x + rect.max.x) * 0.5f,  (rect.min.y + rect.max.y) * 0.5f, 0);

		// The manager starts hidden and disabled until OpenArchitectMode is called.
		CloseArchitectMode();
	}
	
	void Update()
	{
		// While a panel is open, mouse hover and clicks are ignored until CloseCurrentDialog sets
		// Select again.
		if(_architectState != ArchitectState.Select)
			return;
		
		Vector3 mouseWorldPos = _mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _mainCamera.nearClipPlane));
	
		// Shifts by half the grid width so that world x 0 falls on the grid centre. Example with
		// 10 tiles of 17: x = 0 gives 85/17 = column 5, and x = -80 gives floor(5/17) = column 0.
		int posX = Mathf.FloorToInt((mouseWorldPos.x + _gridSizeX * _tileSize * 0.5f) / _tileSize);
		int posY = Mathf.FloorToInt((mouseWorldPos.y + _gridSizeY * _tileSize * 0.5f) / _tileSize);
		
		if(IsBuildingIndexInRange(posX, posY))
		{
			// Puts the cursor at the tile's lower-left corner, measured from the grid centre:
			// column 0 gives -85.
			_hoverCursorTransform.anchoredPosition = new Vector2(posX * _tileSize - _gridSizeX * _tileSize * 0.5f, posY * _tileSize - _gridSizeY * _tileSize * 0.5f);
			_hoverCursorTransform.gameObject.SetActive(true);
			
			if(Input.GetMouseButtonDown(0))
			{
				_currentPosX = posX;
				_currentPosY = posY;
				
				BuildingType buildingType = GetBuildingType(posX, posY);
				
				// The close button serves both panels.
				_closeCurrentDialogButton.gameObject.SetActive(true);
				
				if(buildingType == BuildingType.None)
				{
					ShowBuildPanel();
				}
				else
				{
					ShowInfoPanel(buildingType);
				}
			}
		}
		else
		{
			_hoverCursorTransform.gameObject.SetActive(false);
		}
	}
	
	private void ShowBuildPanel()
	{
		_architectState = ArchitectState.Build;
		_buildPanel.SetActive(true);
		
		_energyTowerBuildPriceText.text = EnergyTowerBuildPrice().ToString();
		_rocketTowerBuildPriceText.text = RocketTowerBuildPrice().ToString();
		_wallBuildPriceText.text = WallBuildPrice().ToString();
	}
	
	private void ShowInfoPanel(BuildingType buildingType)
	{
		_architectState = ArchitectState.Edit;
		_infoPanel.SetActive(true);
		
		if(buildingType == BuildingType.Wall)
		{
			_buildingTitleText.text = "Wall";
			_buildingSellPriceText.text = WallSellPrice().ToString();
		}
		
		if(buildingType == BuildingType.EnergyTower)
		{
			_buildingTitleText.text = "Energy Tower";
			_buildingSellPriceText.text = EnergyTowerSellPrice().ToString();
		}
		
		if(buildingType == BuildingType.RocketTower)
		{
			_buildingTitleText.text = "Rocket Tower";
			_buildingSellPriceText.text = RocketTowerSellPrice().ToString();
		}
	}
	
	private bool IsBuildingIndexInRange(int x, int y)
	{
		// Rejects the central block. Example with 10x10 and a 4x5 centre: columns 3..6 and rows
		// (10-5)/2 = 2 to 9-2 = 7, because integer division makes the block 6 rows tall.
		if(x >= (_gridSizeX - _gridCenterSizeX) / 2 && x <= (_gridSizeX - 1 - (_gridSizeX - _gridCenterSizeX) / 2)
		&& y >= (_gridSizeY - _gridCenterSizeY) / 2 && y <= (_gridSizeY - 1 - (_gridSizeY - _gridCenterSizeY) / 2))
		{
			return false;
		}
		
		return (x >= 0 && y >= 0 && x < _gridSizeX && y < _gridSizeY);
	}
	
	private Vector3 BuildingPosFromIndex(int x, int y)
	{
		Rect rect = PixelPerfectCamera.Instance.ScreenRect;
		
		// Centres the grid in the screen rectangle. x is the tile's centre and y is its bottom
		// edge. Example: rect width 320 and grid width 170 give a margin of 75, so column 0 sits
		// at xMin + 83.5.
		return new Vector3(rect.min.x + ((rect.max.x - rect.min.x) - _gridSizeX * _tileSize) * 0.5f + x * _tileSize + _tileSize * 0.5f,
						   rect.min.y + ((rect.max.y - rect.min.y) - _gridSizeY * _tileSize) * 0.5f + y * _tileSize);
	}
	
	private void BuildBuilding(int x, int y, BuildingType type)
	{
		// An out-of-range or occupied tile leaves the grid and counters unchanged.
		if(!IsBuildingIndexInRange(x, y))
			return;
		
		if(_buildingsGrid[x, y] != null)
			return;
		
		GameObject go = null;
		
		if(type == BuildingType.EnergyTower)
		{
			// The count rises before instantiation, so the next displayed price already includes
			// this building.
			_aliveEnergyTowerCount++;
			go = _energyTowerPrefab;
		}
		else if(type == BuildingType.RocketTower)
		{
			_aliveRocketTowerCount++;
			go = _rocketTowerPrefab;
		}
		else if(type == BuildingType.Wall)
		{
			_aliveWallCount++;
			go = _wallPrefab;
		}
		else
		{
			return;
		}

		GameObject newBuilding = (GameObject)Instantiate(go);
		newBuilding.transform.position = BuildingPosFromIndex(x, y);
		newBuilding.transform.parent = _environmentTransform;

		_buildingsGrid[x, y] = newBuilding;
	}
	
	private void DestroyBuilding(int x, int y)
	{
		if(!IsBuildingIndexInRange(x, y))
			return;

		GameObject building = _buildingsGrid[x, y];
		if(building == null)
			return;
		
		_buildingsGrid[x, y] = null;
		
		Destroy(building);
	}
	
	private BuildingType GetBuildingType(int x, int y)
	{
		if(!IsBuildingIndexInRange(x, y))
			return BuildingType.None;
		
		GameObject building = _buildingsGrid[x, y];
		
		if(building)
		{
			// The type is read from the instance's tag, so each prefab must carry the matching
			// tag.
			if(building.tag == "EnergyTower")
				return BuildingType.EnergyTower;
			
			if(building.tag == "RocketTower")
				return BuildingType.RocketTower;
			
			if(building.tag == "Wall")
				return BuildingType.Wall;
		}
		
		return BuildingType.None;
	}

	private int WallBuildPrice()
	{
		// Example: with 2 walls standing, the next wall costs 5 + 2 = 7.
		return 5 + _aliveWallCount * 1;
	}
	
	private int EnergyTowerBuildPrice()
	{
		// Example: with 2 energy towers standing, the next one costs 30 + 6 = 36.
		return 30 + _aliveEnergyTowerCount * 3;
	}
	
	private int RocketTowerBuildPrice()
	{
		return 20 + _aliveRocketTowerCount * 2;
	}
	
	private int WallSellPrice()
	{
		// Sell prices are fixed and do not depend on any count.
		return 2;
	}
	
	private int EnergyTowerSellPrice()
	{
		return 15;
	}
	
	private int RocketTowerSellPrice()
	{
		return 10;
	}

	private void RemoveBuildingAtPos(Vector3 pos)
	{
		// Uses the same offset as Update, but casts instead of flooring. The position must lie
		// inside the grid, or the array access throws.
		int posX = (int)((pos.x + _gridSizeX * _tileSize * 0.5f) / _tileSize);
		int posY = (int)((pos.y + _gridSizeY * _tileSize * 0.5f) / _tileSize);
		_buildingsGrid[posX, posY] = null;
	}
	
	public void BuildWallAtCurrentPos()
	{
		// The price is read twice; the value is the same because nothing changes the count in
		// between.
		if(Singleton<GameManager>.Instance.CoinCount >= WallBuildPrice())
		{
			Singleton<GameManager>.Instance.RemoveCoins(WallBuildPrice());
			BuildBuilding(_currentPosX, _currentPosY, BuildingType.Wall);
			// The dialog closes only after a purchase, so with too few coins the build panel stays
			// open.
			CloseCurrentDialog();
		}
	}
	
	public void BuildEnergyTowerAtCurrentPos()
	{
		if(Singleton<GameManager>.Instance.CoinCount >= EnergyTowerBuildPrice())
		{
			Singleton<GameManager>.Instance.RemoveCoins(EnergyTowerBuildPrice());
			BuildBuilding(_currentPosX, _currentPosY, BuildingType.EnergyTower);
			CloseCurrentDialog();
		}
	}
	
	public void BuildRocketTowerAtCurrentPos()
	{
		if(Singleton<GameManager>.Instance.CoinCount >= RocketTowerBuildPrice())
		{
			Singleton<GameManager>.Instance.RemoveCoins(RocketTowerBuildPrice());
			BuildBuilding(_currentPosX, _currentPosY, BuildingType.RocketTower);
			CloseCurrentDialog();
		}
	}
	
	public void SellSelectedBuilding()
	{
		// The type is read before destruction. An empty tile yields None, adds no coins, and
		// DestroyBuilding then returns early.
		BuildingType buildingType = GetBuildingType(_currentPosX, _currentPosY);
		
		if(buildingType == BuildingType.Wall)
		{
			Singleton<GameManager>.Instance.AddCoins(WallSellPrice());
		}
		
		if(buildingType == BuildingType.EnergyTower)
		{
			Singleton<GameManager>.Instance.AddCoins(EnergyTowerSellPrice());
		}
		
		if(buildingType == BuildingType.RocketTower)
		{
			Singleton<GameManager>.Instance.AddCoins(RocketTowerSellPrice());
		}
		
		DestroyBuilding(_currentPosX, _currentPosY);
		CloseCurrentDialog();
	}
	
	public void CloseCurrentDialog()
	{
		// Does nothing when no panel is open, so CloseArchitectMode can always call it.
		if(_architectState == ArchitectState.Select)
			return;
		
		_buildPanel.SetActive(false);
		_infoPanel.SetActive(false);
		_architectState = ArchitectState.Select;
		_closeCurrentDialogButton.gameObject.SetActive(false);
	}
	
	public void CloseArchitectMode()
	{
		CloseCurrentDialog();
		// Disabling the component stops Update, so no hover or clicks are processed outside build
		// mode.
		enabled = false;
		
		_continueButton.gameObject.SetActive(false);
		
		_architectUIPanel.gameObject.SetActive(false);
		
		_gridSprite.gameObject.SetActive(false);
	}
	
	public void OpenArchitectMode()
	{
		enabled = true;
		
		_continueButton.gameObject.SetActive(true);
		_architectUIPanel.gameObject.SetActive(true);
		
		_gridSprite.gameObject.SetActive(true);
	}
	
	public void WallKilled(Wall wall)
	{
		// Lowers the wall price and frees the destroyed wall's tile, which is found from its world
		// position.
		_aliveWallCount--;
		RemoveBuildingAtPos(wall.gameObject.transform.position);
	}
	
	public void EnergyTowerKilled(EnergyTower energyTower)
	{
		_aliveEnergyTowerCount--;
		RemoveBuildingAtPos(energyTower.gameObject.transform.position);
	}
	
	public void RocketTowerKilled(RocketTower rocketTower)
	{
		_aliveRocketTowerCount--;
		RemoveBuildingAtPos(rocketTower.gameObject.transform.position);
	}
}
