/*
 * Animates an ejected shell as a fake 3D arc: z acts as height and grows with gravity each fixed
 * step, and it is drawn by shifting y. Once z passes 1, the shell stops and hands itself to
 * StayForeverManager with a callback that recycles it.
 */
using UnityEngine;

public class BulletShell : MonoBehaviour
{
  private Transform _transform;

  private Vector3 _position;
  private Vector3 _velocity;


  public float _gravity = 10.0f;
  public float _rotationSpeed = 500.0f;


  private void Awake()
  {
    _transform = transform;
  }

  private void FixedUpdate()
  {
    if (_position.z > 1.0f)
    {
      enabled = false;
      Singleton<StayForeverManager>.Instance.StayForever(new GameObject[] { gameObject }, () => { gameObject.Recycle(); });

      return;
    }

    _velocity.z += _gravity * Time.fixedDeltaTime;
    _position += _velocity * Time.fixedDeltaTime;
  }

  private void LateUpdate()
  {
    Vector3 transformPosition = _transform.position;
    transformPosition.x = _position.x;
    // Half of z is subtracted from y, so a z of -0.4 draws the shell 0.2 higher.
    transformPosition.y = _position.y - _position.z * 0.5f;
    _transform.position = transformPosition;

    _transform.Rotate(Vector3.forward, Time.deltaTime * _rotationSpeed);
  }

  public void Launch(Vector3 velocity)
  {
    enabled = true;
    
    _position = _transform.position;
    _velocity = velocity;
  }
}
