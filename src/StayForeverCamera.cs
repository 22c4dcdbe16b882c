/*
 * Clears the camera to a solid colour for its first frames. On the third Update it switches to
 * depth-only clearing and disables itself, so earlier frames stay in the colour buffer.
 */
using UnityEngine;

public class StayForeverCamera : MonoBehaviour
{
	public Material _material;
	public Texture _floorTexture;
	private int _numberOfRenderedFrames;

	private void Start()
	{
		Check.Null(_material);
		Check.Null(_floorTexture);

		camera.clearFlags = CameraClearFlags.SolidColor;
	}

	private void Update()
	{
		_numberOfRenderedFrames++;

		if(_numberOfRenderedFrames > 2)
		{
			camera.clearFlags = CameraClearFlags.Depth;
			enabled = false;
		}
	}
}
