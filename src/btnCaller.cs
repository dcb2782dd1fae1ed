/*
 * Hands the camera to ProcessInput every frame, flips InputX.enabled every 5 seconds, and logs
 * button and scroll-view clicks.
 */
using UnityEngine;
using PRIDALIN;


public class btnCaller : MonoBehaviour {

	public Camera cam;
	public AnimationCurve curve;
	public PRIDALINScrollView scrollView;
	public Renderer Quad;

	void Awake(){

		Animation2D.CacheAnimation2D (10);	//	10 Max Allow

	}

	void	Start(){
		
		// The first flip comes at 5 s and then one every 5 s, so input changes state at 5, 10, 15
		// s and so on.
		InvokeRepeating("ToggleInputX", 5f, 5f);
	}


	void	ToggleInputX(){
		InputX.enabled = !InputX.enabled;
	}


	void	Stop(){

	}

	void	Update(){

		this.ProcessInput (cam);

	}

	#region Button Callbacks

	void Action_Button_addclipart(){

	}

	void Action_Button_Test(){
		
		print ("Test Clicked at : " + Time.time);

	}

	#endregion

	#region PRIDALINScrollView Callbacks

	void Action_PowerSelection(int index){
		
		print ("Clicked On : " + index);

		// Needs scrollView to hold a last-hit renderer with a material.
		print (scrollView.LastHittedRenderer.sharedMaterial.mainTexture);
	}

	void Action_PowerSelection_TouchDown(int index){

		print ("Mouse Down On : " + index);
	}

	void	OnDrawGizmos(){
	}

	#endregion
}
