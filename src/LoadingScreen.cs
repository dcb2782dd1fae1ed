/*
 * Passes a scene name across a scene change in a static field, then loads it from an intermediate
 * loading scene.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
	private static string levelToLoad = string.Empty;

	public static void LoadLevel(string lvlname)
	{
		levelToLoad = lvlname;
		
		// The loading scene's Start reads levelToLoad, so it must be set before this call.
		Application.LoadLevel("LoadingScreen");
	}
	// Use this for initialization
	void Start () 
	{
		if (levelToLoad == string.Empty)
		{
			levelToLoad = "MainGameScene";
		}
		
		StartCoroutine(LoadLevelActual());
	}
	
	IEnumerator LoadLevelActual()
	{
		
		yield return new WaitForSeconds(1f);

		yield return Application.LoadLevelAsync(levelToLoad);
		
		
	}
}
