using UnityEngine;
using PRIDALIN;

public class OrthoZoomDemo : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("DoZoom",5);
	}

    void DoZoom()
    {
        PRIDALINZoomExtended.DoZoom(Camera.main, 3, base.transform.position, 2);
        Invoke("DoZoomBack", 4);
    }
    
	void DoZoomBack()
    {
        PRIDALINZoomExtended.DoZoom(Camera.main, 5, Vector3.zero, 2);
    }

    // Update is called once per frame
    void Update () {

	}
}
