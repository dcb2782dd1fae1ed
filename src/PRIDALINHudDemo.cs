/*
 * Cycles the processing HUD on Invoke timers. It shows at 2 s and hides with success at 5 s, then
 * shows again at 10 s and hides with an error at 15 s.
 */
using UnityEngine;
using PRIDALIN;

public class PRIDALINHudDemo : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        Invoke("ShowProcessing", 2);
        Invoke("ShowEndWithSuccess", 5);

        Invoke("ShowProcessing", 10);
        Invoke("ShowEndWithError", 15);
    }

    void ShowProcessing()
    {
        PRIDALINHud.Instance.ShowProcessingHud("Processing..");
    }

    void ShowEndWithError()
    {
        PRIDALINHud.Instance.HideProcessingWithError("Failed..");
    }
    
    void ShowEndWithSuccess()
    {
        PRIDALINHud.Instance.HideProcessingWithSuccess("Success..");
    }
}
