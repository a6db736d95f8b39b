/*
 * Waits a set delay, unloads unused assets, then loads the destination scene in the normal way or
 * asynchronously. The static fields are set before this scene loads, and Start reads them.
 */
using UnityEngine;
using System.Collections;

public class TransitionScene : MonoBehaviour {
	public static string destination;
	public static float delay = 1.0f;
	public static bool async = false;
	
	void Start()
	{
		StartCoroutine(Go(destination, delay, async));
	}
	
	IEnumerator Go(string scene, float d, bool asy)
	{
		yield return new WaitForSeconds(d);
		var ao = Resources.UnloadUnusedAssets();
		yield return ao;
		if (!asy)
		{
			SceneManager.GoToScene(scene);
		}
		else 
		{
			var ao1 = Application.LoadLevelAsync(scene);
			yield return ao1;
		}
	}
}
