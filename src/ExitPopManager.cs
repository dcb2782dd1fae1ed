/*
 * Animates an exit-confirmation popup in and out, blocks the start and sound buttons' colliders
 * and InputX while it appears, and sets the shared back-key status to match the popup's state.
 */
using UnityEngine;
using PRIDALIN;

public class ExitPopManager : MonoBehaviour
{

    public static bool shown = false;
    public PRIDALINAnimationCurve PopUpCurve, PopDownCurve;
    public Transform MainPopUp;
    public GameObject TranspernetBG;
    public Transform TargetScale;
    private Vector3 StartPos;
    public GameObject StartButton,SoundButton;
    // Use this for initialization

    void Start()
    {
    }


    void EnableInput()
    {
        InputX.enabled = true;
    }

    #region Off Collider

    void OffTheCollider()
    {
        StartButton.collider.enabled = false;
        SoundButton.collider.enabled = false;
    }

    void OnTheCollider()
    {
        StartButton.collider.enabled = true;
        SoundButton.collider.enabled = true;
    }

    #endregion

    public void PopUpExit()
    {
        // Colliders are turned off so taps behind the popup cannot hit the start or sound buttons.
        OffTheCollider();
        TranspernetBG.SetActive(true);
        MainPopUp.DoAnimate(TargetScale.localScale, Animation2D.AnimationMode.ScaleOnly, false, 0f, PopUpCurve, 0.2f, Vector3.one);
        // Input stays off for 0.25 s, until SetYesNo re-enables it and marks the popup as open.
        Invoke("SetYesNo", 0.25f);
        InputX.enabled = false;
        OffTheCollider();
    }


    void SetYesNo()
    {
        AndroidHardwareBack.CurrentGameStatus = "YesNoConfirm";
        InputX.enabled = false;
        EnableInput();
    }



    public void PopDownExit()
    {
        MainPopUp.DoAnimate(Vector3.zero, Animation2D.AnimationMode.ScaleOnly, false, 0f, PopDownCurve, 0.2f, Vector3.one);
        // 0.22 s later the background hides, the status returns to SplashScreen, and input and
        // colliders come back.
        Invoke("DisableTransBG", 0.22f);
    }

    void DisableTransBG()
    {
        AndroidHardwareBack.CurrentGameStatus = "SplashScreen";
        TranspernetBG.SetActive(false);
        InputX.enabled = true;
        OnTheCollider();
    }

    public void ExitTheGame()
    {
        // Quit does nothing in the editor; the print still logs.
        Application.Quit();
        print("Quit");
    }

	public void BackToGame ()
	{
        Invoke("SetSplashScreen", 0.3f);
		}
    void SetSplashScreen() { AndroidHardwareBack.CurrentGameStatus = "SplashScreen"; }
}
