/*
 * Moves its object to the mouse's world position every frame and exposes that position, keeping
 * the z depth it had at Awake.
 */
using UnityEngine;

public class CursorController : MonoBehaviour
{
  private ControlsManager _controlsManager;

  private Transform _transform;
  private Vector2 _position;
  private float _zPos;

  public Vector2 Position { get { return _position; } }

  private void Awake()
  {
    _transform = transform;
    // Fetched in Awake, so ControlsManager must exist before the cursor.
    _controlsManager = Singleton<ControlsManager>.Instance;
    Check.Null(_controlsManager);

    _zPos = _transform.position.z;
  }

  private void Update()
  {
    _position = _controlsManager.MouseWorldPos;

    _transform.position = new Vector3(_position.x, _position.y, _zPos);
  }
}
