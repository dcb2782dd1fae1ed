using UnityEngine;
using PRIDALIN;

public class TestButtonX : MonoBehaviour {

     public Camera uiCamera;
     
	
	// Use this for initialization
	void Start () {
     
	}
	
	// Update is called once per frame
	void Update () {
	     
	    this.ProcessInput( uiCamera );
	}
    
	void Action_TestBtn()
    {
	    print("Action_TestBtn");
    }
}
