/*
 * Runs the share screen. ShowSharingScreen turns off InputX; 1.5 s later it takes a screenshot
 * through assignedCamera, and after another 0.2 s it activates the panel and slides the buttons in
 * from scrambled offsets. Action_BackSharing slides the buttons out in reverse order. Two seconds
 * later it restores input, hides the panel, frees the screenshot and sets the hardware-back
 * status. Update passes this component and the camera to ButtonXExtension.ProcessInput. Each
 * Action_ handler plays the scissor sound, hands the text or image to a sharing call, and logs an
 * analytics event.
 */
using UnityEngine;
using System.Collections;
using PRIDALIN;

public class SharingScreen : MonoBehaviour
{
	public Camera assignedCamera;
	public GameObject characterViewScreen;
	public PRIDALINAnimationCurve animCurve;
	public static SharingScreen Instance;
	public Transform[] AllBtns;
	/// <summary>
	/// Parallel to AllBtns: the resting positions, and start positions placed a random whole 10 to
	/// 19 units higher.
	/// </summary>
	Vector3[] IdealPosition;
	Vector3[] ScrambledPosition;
	/// <summary>
	/// Latest screenshot; it is destroyed before each new capture and on hide so its memory is
	/// released.
	/// </summary>
	Texture2D texToShare;

	public GameObject LogOutBtn;
	string subject = "Halloween Kids Tailor";
	string link = "www.amazon.com/gp/mas/dl/android?p=com.eltetix.HalloweenKidsTailor";
	string txtShare = "Halloween Kids Tailor!!! Create beautiful and creative clothes. Get it for free";

	void Start ()
	{
		Instance = this;
		
		IdealPosition = new Vector3[ AllBtns.Length ];
		ScrambledPosition = new Vector3[ AllBtns.Length ];
		
		for (int i=0; i < IdealPosition.Length; i++) {
			IdealPosition [i] = AllBtns [i].localPosition;
			ScrambledPosition [i] = IdealPosition [i] + Vector3.up * Random.Range (10, 20);
			AllBtns [i].localPosition = ScrambledPosition [i];
		}
		
		// The object must start active for Start to run and cache the positions; after that it
		// hides itself.
		gameObject.SetActive (false);

		AISFBShare.Instance.Init(this);
	}
	public void ShowSharingScreen ()
	{
		// A destroyed or unset texture tests false, so the first call skips this cleanup.
		if(texToShare)
		{
			Destroy(texToShare);
			Resources.UnloadUnusedAssets();
		}
		
		InputX.enabled = false;
		Invoke ("TakeScreenShot", 1.5f);
	}
	
	void TakeScreenShot ()
	{
		// The panel is still inactive here, so the capture does not include the share buttons.
		texToShare = UI.TakeScreenShot (assignedCamera);
		
	PRIDALINAndroidNativeBridge.Instance.TakeScreenShotToShare();
		Invoke ("ShowSharingScreenAction", 0.2f);
	}
	void ShowSharingScreenAction ()
	{
		InputX.enabled = false;
		characterViewScreen.SetActive (true);
		gameObject.SetActive (true);
		
		for (int i=0; i < IdealPosition.Length; i++) {
			// Stopping running animations first lets a show interrupt a hide in progress, and the
			// reverse, without both moving the same button.
			Animation2D.StopAndRemoveAllAnimations(AllBtns[i]);
			// The i*0.2 argument staggers the buttons: indices 0, 1 and 2 get 0, 0.2 and 0.4.
			Animation2D.DoAnimate (AllBtns [i], IdealPosition [i], Animation2D.AnimationMode.Anchor2D, false, i * 0.2f, animCurve, 0.5f, Vector3.one);
		}
		
		
		Invoke ("EnableInput", 2f);
		
		// The character view is switched on above and switched off again two seconds later.
		StartCoroutine (ShowMainCharacterViewScreen(false));
	}
	
	
	public void Action_BackSharing ()
	{
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1);
		characterViewScreen.SetActive (true);
		
		for (int i=0; i < IdealPosition.Length; i++) {
			Animation2D.StopAndRemoveAllAnimations(AllBtns[i]);
			// Delays run in reverse, so the last button leaves first: with three buttons, index 2
			// gets 0 and index 0 gets 0.4.
			Animation2D.DoAnimate (AllBtns [i], ScrambledPosition [i], Animation2D.AnimationMode.Anchor2D, false, (IdealPosition.Length - i - 1) * 0.2f, animCurve, 0.5f, Vector3.one);
		}
		
		
		// These three run together two seconds later, once the exit animations have had time to
		// play.
		Invoke ("EnableInput", 2f);
		Invoke ("HideSelf", 2f);
		Invoke ("SetPlayAreaState", 2f);
	}
	void SetPlayAreaState()
	{
		AndroidHardwareBack.CurrentGameStatus = "MainGame";
	}
	void HideSelf ()
	{
		if(texToShare)
		{
			Destroy(texToShare);
			Resources.UnloadUnusedAssets();
		}
		// Deactivating also stops Update, so ButtonXExtension stops getting input for this screen.
		gameObject.SetActive (false);
	}
	
	void EnableInput ()
	{
		InputX.enabled = true;
	}
	
	/// <summary>
	/// Callers here pass false, so this hides the character view after the delay.
	/// </summary>
	IEnumerator ShowMainCharacterViewScreen (bool show)
	{
		yield return new WaitForSeconds(2);
		characterViewScreen.SetActive (show);
		
	}

	// Update is called once per frame
	void Update ()
	{
		ButtonXExtension.ProcessInput (this, assignedCamera);
	}
	
	void Action_Facebook ()
	{
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1);
		// The message is translated if a translation exists, and the link is appended
		// untranslated.
		AISFBShare.Instance.Share( PRIDALINLocalizationExtended.TranslateIfAvailable(txtShare) + link , subject, texToShare);
		
		GoogleAnalytics.instance.Add( new GAEvent("Sharing", "Action_Facebook") );
	}
	void Action_Mail ()
	{
		print(PRIDALINLocalizationExtended.TranslateIfAvailable(txtShare));
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1);
		// Here the subject is translated too, while the Facebook path sends it as is.
		AISIOSSocial.SendEmail(PRIDALINLocalizationExtended.TranslateIfAvailable(subject) ,PRIDALINLocalizationExtended.TranslateIfAvailable(txtShare) + link, texToShare);
		
		GoogleAnalytics.instance.Add( new GAEvent("Sharing", "Action_Mail") );
	}
	void Action_Save ()
	{
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1);
		AISIOSSocial.SaveToPhotoAlbum (texToShare);
		
		GoogleAnalytics.instance.Add( new GAEvent("Sharing", "Action_Save") );
	}
	void Action_Twitter ()
	{
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1);
		print("txtShare+link : " + link.Length);
		PRIDALINAndroidNativeBridge.Instance.ShareIntentImage (link);
		
		GoogleAnalytics.instance.Add( new GAEvent("Sharing", "Action_Twitter") );
	}
	
	
	void Action_LogOut()
	{
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1);
		AISFBShare.Instance.CallFBLogout();
		// Hidden right away, without waiting for any logout result.
		LogOutBtn.SetActive(false);
	}
	
	void OnInitComplete()
	{
		// The logout button shows only while AISFBShare reports a login.
		LogOutBtn.SetActive(AISFBShare.Instance.isLoggedIn);
	}
	void LoginCallback()
	{
		LogOutBtn.SetActive(AISFBShare.Instance.isLoggedIn);
	}
}
