/*
 * Drives one button of the exit confirmation popup: while pressed it grows and takes TouchedColor.
 * On release it calls EPM.ExitTheGame unless the object is named "NoToExitPopUp", then clears the
 * status and closes the popup. Escape does the same closing while the status is "YesNoConfirm".
 */
using UnityEngine;

public class ExitPopUpSelecton : MonoBehaviour {



	public Color DefaultColor,TouchedColor;

	public Vector3 TouchedScale,DefaultScale;

	string ObjectName = string.Empty;

	public ExitPopManager EPM; 

	void Start(){
		ObjectName = gameObject.name;
		DefaultScale = transform.localScale;
		// ScaleFactor is read only here, so later changes have no effect; a (1,1,1) default with
		// 1.25 gives (1.25,1.25,1.25).
		TouchedScale = DefaultScale*ScaleFactor;
	}

	void Update(){
		if(PRIDALIN.InputX.GetKeyUp(KeyCode.Escape) && AndroidHardwareBack.CurrentGameStatus == "YesNoConfirm") {
			EPM.PopDownExit();
			AndroidHardwareBack.CurrentGameStatus = string.Empty;
		}
	}


public	float ScaleFactor = 1.25f;


	void OnMouseDown(){
		transform.localScale = TouchedScale;
		gameObject.renderer.material.color = TouchedColor;
		
		
	}

   void OnMouseUp(){
		transform.localScale = DefaultScale;
		gameObject.renderer.material.color = DefaultColor;
	}

	void OnMouseUpAsButton(){
		if(ObjectName == "NoToExitPopUp"){
		}
		else{
			EPM.ExitTheGame();
		}
		AndroidHardwareBack.CurrentGameStatus = string.Empty; 
		EPM.PopDownExit();
	}




	
}
