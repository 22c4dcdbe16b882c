/*
 * An inspector-set array of game objects, which BasicEnemyController passes to StayForeverManager.
 */
using UnityEngine;

public class ObjectList : MonoBehaviour
{
  public GameObject[] _objects;
}
