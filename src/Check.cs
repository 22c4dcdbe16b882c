/*
 * Logs an error for a null or destroyed object but lets execution continue.
 */
using UnityEngine;

public static class Check
{
  public static void Null(Object obj)
  {
    if (obj == null)
    {
      Debug.LogError("Object should not be null.");
    }
  }
}
