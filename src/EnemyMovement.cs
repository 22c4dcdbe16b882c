/*
 * Base for enemy movement, exposing only the transform it heads toward.
 */
using UnityEngine;

public abstract class EnemyMovement : MonoBehaviour
{
  public abstract Transform TargetTransform { set; get; }
}
