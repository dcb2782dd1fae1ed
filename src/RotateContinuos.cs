/*
 * Spins the object by Direction degrees per second and, two frames after start, sets the loading
 * text through the localization lookup.
 */
using UnityEngine;
using System.Collections;
using PRIDALIN;

public class RotateContinuos : MonoBehaviour
{
	public Vector3 Direction;
	public TextMesh loading;
	public SystemLanguage systemLanguageInEditor = SystemLanguage.English;
	IEnumerator Start ()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		loading.text = PRIDALINLocalizationExtended.TranslateIfAvailable("Loading");
	}
	
	void Update ()
	{
		transform.Rotate (Direction * Time.deltaTime);
	}
}
