/*
 * Turns mouse clicks seen through assignedCamera into popup actions: a press records the name of
 * the object hit by a 100-unit raycast, and a release over the same object runs that object's
 * handler. Escape sends Close to the camera's root object, at most once every 2 seconds. Button
 * sounds play only when PRIDALINExtraBtns.isBtnSoundOn is set and a click clip is assigned.
 */
using UnityEngine;
using PRIDALIN;

public class PRIDALINPromotionv2Interaction : MonoBehaviour
{
	public static PRIDALINPromotionv2Interaction Instance;
	string LastHittedObjName;
	
	public Camera assignedCamera;
	
	void Start ()
	{
	}
	
	#region 1. PlayBtnSound as Needed
	public void PlayBtnSound()
	{
		if(PRIDALINExtraBtns.isBtnSoundOn && PRIDALINPromotionV2.Instance.BtnClickSound)
		{
			AudioSource.PlayClipAtPoint(PRIDALINPromotionV2.Instance.BtnClickSound, Vector3.zero);
		}
	}
	#endregion
	
	
	#region 2. Update To Trap Hit
	
	private float lastTimeEscapeClicked = 0;
	
	void Update ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			if(assignedCamera)
			{
				Ray ray = assignedCamera.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				bool isHit = Physics.Raycast(ray,out hit,100);
				// Requiring the pressed name means a drag that ends on a different object does
				// nothing.
				if(isHit && LastHittedObjName == hit.transform.name)
				{
					if(LastHittedObjName == "PRIDALINStartAlert_No_Btn")
					{
						PlayBtnSound();
						PRIDALINStartAlert.Instance.Close ();
					}else if(LastHittedObjName == "PRIDALINStartAlert_Yes_Btn")
					{	
						PlayBtnSound();
						PRIDALINStartAlert.Instance.Action();
					}else if(LastHittedObjName == "PRIDALINImagePopup_CloseButton")
					{
						PRIDALINImagePopUp.Instance.Close();
					}else if(LastHittedObjName == "PRIDALINImagePopup_ImageBG")
					{
						PlayBtnSound();
						PRIDALINImagePopUp.Instance.Action();
					}else if(LastHittedObjName == "MorePop_CloseButton")
					{
						PlayBtnSound();
						PRIDALINMorePopUp.Instance.Close ();
					}else if(LastHittedObjName.Contains("MorePop_Action"))
					{
						PlayBtnSound();
						// The whole hit name is passed on so the popup can tell which action
						// object was pressed.
						PRIDALINMorePopUp.Instance.ProcessInteraction (LastHittedObjName);
					}else if(LastHittedObjName.Contains("Language_"))
					{
						PlayBtnSound();
						PRIDALINMultiLanguageMenu.Instance.ProcessInput(hit.transform);
					}
				}
				// Cleared after every release, hit or not, so each click starts fresh.
				LastHittedObjName = string.Empty;
			}
		}
		else if(Input.GetMouseButtonDown(0))
		{
			if(assignedCamera)
			{
				Ray ray = assignedCamera.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				bool isHit = Physics.Raycast(ray,out hit,100);
				if(isHit)
				{
					LastHittedObjName = hit.transform.name;
				}
			}
		}
		#region Esc Button
		if(Input.GetKeyUp(KeyCode.Escape) && assignedCamera)
		{
			// Escape at 1.0 s and again at 2.5 s: the second press is ignored because only 1.5 s
			// passed.
			if(Time.time - lastTimeEscapeClicked > 2)
			{
				lastTimeEscapeClicked = Time.time;
				assignedCamera.transform.root.SendMessage("Close", SendMessageOptions.DontRequireReceiver);
			}
		}
		#endregion
	}
	#endregion
}
