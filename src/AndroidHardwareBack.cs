/*
 * Maps the Android back key, read as Escape, to a back action chosen by a shared static status
 * string. Start seeds the status from the loaded scene name; other code, such as the exit popup,
 * writes it too. Each handled press clears the status, so repeated presses do nothing until it is
 * set again.
 */
using UnityEngine;
using PRIDALIN;

public class AndroidHardwareBack : MonoBehaviour
{
    public static string CurrentGameStatus;
    public string Temp;
    public MainScreenUI MSUI;
    public MainCharacterViewUI MCVUI;
    public SharingScreen ShareScr;
    public FullWizard FW;
    public ExitPopManager EPM;
    // Use this for initialization

    void Start()
    {
        // Scenes other than these three leave the previous status unchanged.
        if (Application.loadedLevelName == "MenuScreen")
        {
            CurrentGameStatus = "SplashScreen";
        }
        else
        if (Application.loadedLevelName == "MainGameScene")
        {
            CurrentGameStatus = "MainGame";
        }
        else
        if (Application.loadedLevelName == "FaceMaskScene")
        {
            CurrentGameStatus = "FaceMask";
        }

    }
	
	// Update is called once per frame
	void Update ()
	{

	    // Unity does not show static fields in the Inspector, so this copy makes the status
	    // visible.
	    Temp = CurrentGameStatus;
	    if (InputX.GetKeyUp(KeyCode.Escape) && InputX.enabled)
	    {
            if (CurrentGameStatus == "SplashScreen")
	        {
                EPM.PopUpExit();
                // The exit popup later sets YesNoConfirm, which no branch matches, so back is
                // ignored while the popup is open.
                CurrentGameStatus = string.Empty;
            }
	        else if(CurrentGameStatus == "CharactorSelection")
	        {
	            MSUI.Action_Btn_Back();
                CurrentGameStatus = string.Empty;
	        }
	        else if (CurrentGameStatus == "MainGame")
	        {
	            MCVUI.Action_M4_Home();
                CurrentGameStatus = string.Empty;
	        }
            else if (CurrentGameStatus == "ShareScreenUI")
	        {
	            ShareScr.Action_BackSharing();
                CurrentGameStatus = string.Empty;
	        }
            else if (CurrentGameStatus == "FaceMask")
	        {
	            FW.Action_Home();
                CurrentGameStatus = string.Empty;
	        }
            else if (CurrentGameStatus == "PhotoSelection")
	        {
	            MSUI.Action_Btn_Back();
                CurrentGameStatus = string.Empty;
	        }
            else if (CurrentGameStatus == "ClothChangeScreen")
	        {
	        }

	    }
	}
}
