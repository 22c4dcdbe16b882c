/*
 * Scales its object to the orthographic camera's view, so a one-unit quad fills it.
 */
using UnityEngine;

public class FullscreenQuad : MonoBehaviour
{
  public Camera _camera;

  private void Start()
  {
    transform.localScale = new Vector3(_camera.orthographicSize * _camera.aspect * 2.0f, _camera.orthographicSize * 2.0f, 1.0f);
  }
}
