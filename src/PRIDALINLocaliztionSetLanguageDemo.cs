/*
 * Lets the language be changed from the Inspector while running. Update compares currentLanguage
 * with the hidden lastLanguage and pushes each change to the localization controller once.
 */
using UnityEngine;
using PRIDALIN;

public class PRIDALINLocaliztionSetLanguageDemo : MonoBehaviour {
	
	public PRIDALINLocalizationController.Language currentLanguage;
	
	[HideInInspector]
	public PRIDALINLocalizationController.Language lastLanguage;

	// Use this for initialization
	void Start () {

        string text = "Hello World";
        string translation = text.TranslateIfAvailable();
	}


    
	
	
	void Set(){}
	
	// Update is called once per frame
	void Update () {
	
		// lastLanguage starts at the enum default, so the first Update applies any different
		// selection. Equal values never trigger a set.
		if(lastLanguage != currentLanguage)
		{
			PRIDALINLocalizationController.Instance.CurrentLanguage = currentLanguage;
			lastLanguage = currentLanguage;
		}
	}
}
