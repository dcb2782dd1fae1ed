/*
 * At start, switches to quality level 7 with expensive changes applied, unless isLowDevice reports
 * true.
 */
using UnityEngine;

public class SetQualitySettings : MonoBehaviour {

	// Use this for initialization
	void Start () {
	if(!isLowDevice())
	{
		print("Switching to High");
		QualitySettings.SetQualityLevel(7,true);
	}
	}
	
	bool isLowDevice()
	{
		return false;
	}
}
