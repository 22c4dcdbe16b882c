/*
 * Holds a boolean grid and also runs in edit mode. CheckGridSize reallocates the grid when the
 * size fields change. Get and Set index the grid directly with no bounds check.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapManager : MonoBehaviour
{
	private bool[,] _gridData;
	
	public int _gridSizeX = 10;
	public int _gridSizeY = 10;
	public float _tileSize = 10.0f;
	
	void Awake()
	{
		Debug.Log("awake map manager");
		_gridData = new bool[_gridSizeX, _gridSizeY];
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	public void CheckGridSize()
	{
		if(_gridData.GetLength(0) != _gridSizeX || _gridData.GetLength(1) != _gridSizeY)
		{			
			bool[,] newGridData = new bool[_gridSizeX, _gridSizeY];
			
			// Copies only the overlap. Example: going from 10x10 to 8x12 copies 8x10 cells, and
			// the new cells start false.
			int minX = System.Math.Min(_gridSizeX, _gridData.GetLength(0));
			int minY = System.Math.Min(_gridSizeY, _gridData.GetLength(1));
			
			for(int y = 0; y < minY; y++)
			{
				for(int x = 0; x < minX; x++)
				{
					newGridData[x, y] = _gridData[x, y];
				}
			}
			
			_gridData = newGridData;
		}
	}
	
	public bool GetGridData(int x, int y)
	{
		return _gridData[x, y];
	}
		
	public void SetGridData(int x, int y, bool value)
	{
		_gridData[x, y] = value;
	}
}
