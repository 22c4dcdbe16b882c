/*
 * Puts the given objects on the "StayForever" layer until the end of the frame, then restores
 * their original layers and invokes the callback. The saved layers are kept in an array parallel
 * to the objects.
 */
using UnityEngine;
using System.Collections;

public class StayForeverManager : Singleton<StayForeverManager> {
	public LayerMask _layer;
	
	public void StayForever(GameObject[] gameObjects, System.Action finishedMethod)
	{		
		int[] layers = new int[gameObjects.Length];
		
		for(int i = 0; i < gameObjects.Length; i++)
		{
			layers[i] = gameObjects[i].layer;
			gameObjects[i].layer = LayerMask.NameToLayer("StayForever");
		}
		
		StartCoroutine(StayForeverCoroutine(gameObjects, layers, finishedMethod));
	}
	
	private IEnumerator StayForeverCoroutine(GameObject[] gameObjects, int[] originalLayers, System.Action finishedMethod)
	{
		// Waits until the current frame has finished rendering before restoring the layers.
		yield return new WaitForEndOfFrame();
		
		for(int i = 0; i < gameObjects.Length; i++)
		{
			gameObjects[i].layer = originalLayers[i];
		}
		
		finishedMethod();
	}
}
