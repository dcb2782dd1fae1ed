/*
 * Keeps one helper alive across scene loads, stores the platform name, and in Start converts the
 * record and upload rectangles from screen fractions to pixels.
 */
using UnityEngine;
using System.Collections.Generic;


public class ScreenShotAndUpload : MonoBehaviour
{
	[HideInInspector] public Rect NormalizedRecord = new Rect (0, 0, .5f, .2f);
	[HideInInspector] public Rect NormalizedUpload = new Rect (.5f, 0, .5f, .2f);
	[HideInInspector] public bool AutoRecord;
	[HideInInspector] public float RecordDelay = 1f;

	string platform;
	public string gameid;
	string URL = "http://203.0.113.13:82/screenshot/test.php";
	List<string> imageNameList = new List<string>();

   public static bool inited = false; 
	void Start ()
	{
      if (inited)
            Destroy(gameObject);

      inited = true;
       DontDestroyOnLoad (gameObject);

		platform = Application.platform.ToString ();
		
		// Scaling happens in place, so these fields hold pixels after Start; on a 1920x1080 screen
		// the record width .5 becomes 960.
		NormalizedRecord.x *= Screen.width;NormalizedRecord.width *= Screen.width;
		NormalizedRecord.y *= Screen.height;NormalizedRecord.height *= Screen.height;
		NormalizedUpload.x *= Screen.width;NormalizedUpload.width *= Screen.width;
		NormalizedUpload.y *= Screen.height;NormalizedUpload.height *= Screen.height;
		
	}
	
	void OnDrawGizmos ()
	{
		name = "ScreenShotAndUpload";
		// Unity strips EditorOnly objects from builds, so clearing the tag keeps this helper in
		// them.
		if (tag == "EditorOnly")
			tag = "Untagged";
	}
}
