/*
 * Wraps raw input: WASD for direction, the held left mouse button for firing, and the mouse
 * position converted to world space through the main camera. Start hides the system cursor.
 */
using UnityEngine;

public class ControlsManager : Singleton<ControlsManager>
{
	public Camera _mainCamera;
	
	public bool LeftIsActive
	{
		get { return Input.GetKey(KeyCode.A); }
	}
	
	public bool RightIsActive
	{
		get { return Input.GetKey(KeyCode.D); }
	}
	
	public bool DownIsActive
	{
		get { return Input.GetKey(KeyCode.S); }
	}
	
	public bool UpIsActive
	{
		get { return Input.GetKey(KeyCode.W); }
	}
	
	public Vector2 MouseWorldPos
	{
		get {
			Vector3 mousePosition = Input.mousePosition;
			return _mainCamera.ScreenToWorldPoint(mousePosition);
		}
	}
	
	public bool FireIsActive
	{
		get { return Input.GetMouseButton(0); }
	}
	
	void Awake()
	{
		Check.Null(_mainCamera);
	}
	
	void Start()
	{
		Screen.showCursor = false;
	}
}
