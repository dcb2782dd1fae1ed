/*
 * Opens the paint view over the main camera one second after start, through a delayed call.
 */
using UnityEngine;
using PRIDALIN;

public class ShowPaintView : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Invoke("ActualShow",1);
	}

    void ActualShow()
    {
        PRIDALINPaintViewTest.Instance.ShowPaintView(Camera.main);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
