/*
 * Each frame passes input through the assigned camera; button 1 captures the main camera's view,
 * shows it on the second child and shares it.
 */
using UnityEngine;
using PRIDALIN;

public class Handler : MonoBehaviour 
{
	public Camera cam;
	
	// Use this for initialization
	void Start () 
	{
		AISFBShare.Instance.Init(this);
	}
	
	// Update is called once per frame
	void Update () 
	{
		this.ProcessInput(cam);
	}
	
	void Action_BTN(int index) {
		print("BTN "+index);
	}//END CALLBACK
	 
	
	void Action_BTN_1() {
		print("BTN 1");
		Texture2D img = PRIDALIN.AISIOSSocial.TakeScreenShot(Camera.main);
		// Index 1 is the second child, which must exist and have a renderer.
		transform.GetChild(1).renderer.material.mainTexture = img;
		AISFBShare.Instance.Share("A demo image i want to share",  "This caption", img);
	}
	
	
	void OnInitComplete () {
		print("Is Fb LoggedIn : " + AISFBShare.Instance.isLoggedIn);
	}
}
