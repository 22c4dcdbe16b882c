/*
 * Keeps the orthographic main camera at one world unit per screen pixel. ScreenRect is the world
 * rectangle the screen shows; it is right whenever it is read, even before this object's Awake.
 */
using UnityEngine;

public class PixelPerfectCamera : Singleton<PixelPerfectCamera>
{
	public Camera _camera;

	public Rect ScreenRect
	{
		get
		{
			UpdateCamera();

			Vector3 center = _camera.transform.position;
			float halfHeight = _camera.orthographicSize;
			float halfWidth = halfHeight * _camera.aspect;
			return new Rect(center.x - halfWidth, center.y - halfHeight, halfWidth * 2.0f, halfHeight * 2.0f);
		}
	}

	void Awake()
	{
		Check.Null(_camera);

		UpdateCamera();
	}

	void Update()
	{
		UpdateCamera();
	}

	void UpdateCamera()
	{
		_camera.orthographic = true;
		_camera.orthographicSize = Screen.height * 0.5f;
	}
}
