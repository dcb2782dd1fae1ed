/*
 * Runs the main menu screen: on each enable it resets the main camera, drops the title in, starts
 * a looping scissor tween and a five-second pulse of the play button, and applies the stored sound
 * setting. The menu's screens are reached by turning the main camera to a yaw of 0, -45 or 45
 * degrees with Animation2D, and two left/right pairs of transforms slide between up, center and
 * down targets to swap the character panels. Start publishes the component as the static Instance,
 * and the statics isSoundOn and toLoadLevelScreen keep their values across scene loads. Many steps
 * are deferred with Invoke by method name, so renaming any of those methods stops them from
 * running.
 */
using UnityEngine;
using System.Collections;
using PRIDALIN;

/// <summary>
/// Holds the menu clips assigned in the inspector; PlayGameTitle goes through
/// MainScreenUI.Instance, so it only works after MainScreenUI.Start has run.
/// </summary>
[System.Serializable]
public class MainMenuSoundManager
{
	public AudioClip ambienceSound;
	public AudioClip sayGameTitle;
	public AudioClip btnClick;

	public AudioClip vocals_ChooseCharacterOrPhoto;
	public AudioClip cameraTabSound;
	public AudioClip albumTabSound;
	public AudioClip ScissorCutFx;

	public void PlayGameTitle ()
	{
		MainScreenUI.Instance.PlayInSingleChannel (sayGameTitle, 1);
	}

	public void PlayButtonClick ()
	{
		// The click sound is the scissor cut clip, and SoundSetProcess waits on that same clip's
		// length.
		SoundPlayer.Play2DSound (ScissorCutFx);
	}

	public void PlayChooseCharacterVocals ()
	{
		SoundPlayer.Play2DSound (vocals_ChooseCharacterOrPhoto);
	}
}

public class MainScreenUI : MonoBehaviour
{
	public AudioSource commonAudioSource;
	public static bool toLoadLevelScreen;
	public static MainScreenUI Instance;
	public MainMenuSoundManager sndMgr;
	public Camera _camera;
	public Transform[] refTitleFromTo;
	public Transform mainTitle;
	public PRIDALINAnimationCurve GravityFallElasticPivot;

	public Transform PlayBtn;
	public PRIDALINAnimationCurve JellyType;
	bool scaleUp;
	bool idealScaleCaptured;
	Vector3 idealScaleOfPlayBtn;

	public Transform Scissor;
	public PRIDALINAnimationCurve CameraAnimCurve;

	public static bool isSoundOn = true;

	public Texture2D soundOnTex;
	public Texture2D soundOffTex;
	public Material btnMaterial;
	public PRIDALINAnimationCurve menuAnimcurve;

	bool isCustomCharacterUnCollaped;
	public static float idealAspect;
	
	/// <summary>
	/// Stopping first keeps one voice line at a time on the shared source; a null clip only
	/// silences it, which the back and custom character actions rely on.
	/// </summary>
	public void PlayInSingleChannel (AudioClip clip, float volume)
	{
		commonAudioSource.Stop ();
		if (clip) {
			commonAudioSource.clip = clip;
			commonAudioSource.volume = volume;
			commonAudioSource.Play ();
		}
	}
	
	public TextMesh PriceOrPurchasedText;
	public Collider buyBtn;

	void Start ()
	{
		// sndMgr.PlayGameTitle depends on this reference being set.
		Instance = this;

		Debug.Log(System.Environment.GetFolderPath ( System.Environment.SpecialFolder.Personal));
		GoogleAnalytics.instance.Add( new GALevel("MainMenuScreen") );
	}


	void DelayTranslate ()
	{
		PriceOrPurchasedText.text = PRIDALINLocalizationExtended.TranslateIfAvailable( "Purchased" );
		buyBtn.enabled = false;
	}
	
	
	
	void OnEnable ()
	{
		Camera.main.transform.localEulerAngles = Vector3.zero;

		// The flag is cleared here so only one enable consumes it; the camera then starts already
		// turned to the level screen yaw of -45 instead of playing the title voice.
		if (toLoadLevelScreen) {
			Invoke ("ShowFullScreen", 1);
			toLoadLevelScreen = false;

			Camera.main.transform.localEulerAngles = new Vector3 (0, -45, 0);
		} else {
			Invoke ("PlayGameTitle", 1);
		}
		
		
		
		// The scale is captured on the first enable only, so a later enable resets the button to
		// its true size, not to a size left mid-pulse.
		if (!idealScaleCaptured) {
			idealScaleOfPlayBtn = PlayBtn.localScale;
			idealScaleCaptured = true;
		}

		PlayBtn.localScale = idealScaleOfPlayBtn;
		
		scaleUp = true;
		
		mainTitle.localPosition = refTitleFromTo [0].position;
		Animation2D.DoAnimate (mainTitle, refTitleFromTo [1].position, 
			Animation2D.AnimationMode.Anchor2D,false,0.1f, GravityFallElasticPivot, 2f, Vector3.one);

		// The first pulse comes after 5 seconds, then one every 5; OnDisable cancels it so
		// re-enabling does not stack repeats.
		InvokeRepeating ("AnimatePlayBtn", 5, 5);
		
		SetSound ();
		
		Vector3 scissorTargetPos = new Vector3 (1.152645f, 0.5f, -1.592767f);
		// Anchor2D drives localPosition; with loop set, the scissor replays from its start
		// position every second until OnDisable removes its tweens.
		Animation2D.DoAnimate (Scissor, scissorTargetPos, Animation2D.AnimationMode.Anchor2D, true, 0, JellyType, 1, Vector3.one);
		
		audio.clip = sndMgr.ambienceSound;
	}
	
	void PlayGameTitle ()
	{
		PlayInSingleChannel (sndMgr.sayGameTitle, 1);
	}
	
	void OnDisable ()
	{
		CancelInvoke ("AnimatePlayBtn");
		Animation2D.StopAndRemoveAllAnimations (Scissor);
	}
	
	/// <summary>
	/// Each call flips between 1.0001 times the captured scale and the captured scale itself, e.g.
	/// (1,1,1) then (1.0001,1.0001,1.0001) then (1,1,1). The axes value only needs nonzero parts,
	/// so every axis animates.
	/// </summary>
	void AnimatePlayBtn ()
	{
		Vector3 idealScale = idealScaleOfPlayBtn;
		if (scaleUp) {
			idealScale = idealScaleOfPlayBtn * 1.0001f;
		} else {
			idealScale = idealScaleOfPlayBtn;
		}
		
		scaleUp = !scaleUp;
		
		Animation2D.DoAnimate (PlayBtn, idealScale, Animation2D.AnimationMode.Scale2D, false, 0, JellyType, 0.5f, Vector3.one * 1000);
	
	}
	
	void Update ()
	{
		ButtonXExtension.ProcessInput (this,_camera);
	}
	void Action_Btn_Play()
	{
		sndMgr.PlayButtonClick();
		// Transform3D animates local euler angles, turning the camera the short way to -45 over
		// 0.6 seconds.
		Animation2D.DoAnimate(Camera.main.transform, new Vector3(0, -45, 0),Animation2D.AnimationMode.Transform3D, false, 0, CameraAnimCurve, 0.6f, Vector3.one);
		Invoke("PlayCharacterScreenVocals", 1);
		Invoke("ShowFullScreen", 1);
		GoogleAnalytics.instance.Add(new GALevel("LevelScreen(DefaultOrCustom)"));
	}
	void ShowFullScreen()
	{
		print("Full Screen Ad Called");
		PRIDALIN.PRIDALINAdManager.LoadGoogleInterstisialDelay();
	}
	
	
	void PlayCharacterScreenVocals ()
	{
		AndroidHardwareBack.CurrentGameStatus = "CharactorSelection";
		
		PlayInSingleChannel (sndMgr.vocals_ChooseCharacterOrPhoto, 1);
	}
	void SetToSplashScreen()
	{
		AndroidHardwareBack.CurrentGameStatus = "SplashScreen";
	}
	void SetCharactorSelection()
	{
		AndroidHardwareBack.CurrentGameStatus = "CharactorSelection";
	}
	void ShowHomeAlert()
	{
		PRIDALINPromotionV2.Instance.ShowHomeAlert();
	}
	/// <summary>
	/// The home alert is queued for 1.2 seconds in both branches. With the custom panel open, level
	/// 2 slides down and level 1 drops in from the up targets to center, the right element 0.1
	/// seconds after the left; otherwise the camera returns to yaw 0 and the title voice follows.
	/// </summary>
	public void Action_Btn_Back(){
		Invoke("ShowHomeAlert",1.2f);
		sndMgr.PlayButtonClick ();
		PlayInSingleChannel (null, 1);
		
		
		if (isCustomCharacterUnCollaped) {
			GoogleAnalytics.instance.Add( new GALevel("LevelScreen(DefaultOrCustom)") );
			isCustomCharacterUnCollaped = false;
			
			for (int i=0; i < 2; i++) {	
				Animation2D.DoAnimate (Level2_LeftRight [i], Target_Down_LeftRight [i].localPosition, 
					Animation2D.AnimationMode.Anchor2D, false, i * 0.1f, menuAnimcurve, 0.5f, Vector3.one);
				
				Level1_LeftRight [i].localPosition = Target_Up_LeftRight [i].localPosition;
				Animation2D.DoAnimate (Level1_LeftRight [i], Target_Center_LeftRight [i].localPosition, 
					Animation2D.AnimationMode.Anchor2D, false, i * 0.1f, menuAnimcurve, 0.5f, Vector3.one);
			}
			Invoke ("SetCharactorSelection", 1f);
		} else {
			Invoke ("PlayGameTitle", 0.5f);	
			Invoke ("SetToSplashScreen", 1f);
			GoogleAnalytics.instance.Add( new GALevel("MainMenuScreen") );
			Animation2D.DoAnimate (Camera.main.transform, Vector3.zero, 
				Animation2D.AnimationMode.Transform3D, false, 0, CameraAnimCurve, 0.6f, Vector3.one);
		}
	}
	void Action_Btn_Default_Character ()
	{
		PlayButtonClick ();
		// Source is -1 for the default character, 0 for the camera tab and 1 for the album tab.
		FullWizard.Source = -1;
		Invoke ("DelayLoad", 0.5f);
	}
	void DelayLoad()
	{
		LoadingScreen.LoadLevel("MainGameScene");		
	}
	void Action_Btn_Sound()
	{
		StartCoroutine (SoundSetProcess ());
	}

	/// <summary>
	/// Turning sound off plays the click and waits its full length before muting, so it is heard;
	/// turning it on unmutes first, waits one frame, then clicks.
	/// </summary>
	IEnumerator SoundSetProcess ()
	{
		if (isSoundOn) {
			sndMgr.PlayButtonClick ();
			yield return new WaitForSeconds (sndMgr.ScissorCutFx.length);
		}

		isSoundOn = !isSoundOn;
		SetSound ();

		if (isSoundOn) {
			yield return new WaitForSeconds(0);
			sndMgr.PlayButtonClick ();
		}
	}
	
	void PlayButtonClick ()
	{
		sndMgr.PlayButtonClick ();
	}


	void SetSound ()
	{
		Texture2D idealTex = isSoundOn ? soundOnTex : soundOffTex;
		// AudioListener.volume is global, so this mutes or unmutes every sound in the game, not
		// just the menu.
		AudioListener.volume = isSoundOn ? 1 : 0;

		btnMaterial.mainTexture = idealTex;
	}
	
	void SetPhotoSelection ()
	{
		AndroidHardwareBack.CurrentGameStatus = "CharactorSelection";
	}
	
	/// <summary>
	/// Mirrors the custom branch of Action_Btn_Back: level 1 slides down while level 2 is placed at
	/// the up targets and slides to center, and the flag makes the next back press reverse it.
	/// </summary>
	void Action_Btn_Custom_Character ()
	{
		Invoke ("SetPhotoSelection", 1f);
		PlayInSingleChannel (null, 1);
		sndMgr.PlayButtonClick ();
		

		for (int i=0; i < 2; i++) {
			Animation2D.DoAnimate (Level1_LeftRight [i], Target_Down_LeftRight [i].localPosition, 
					Animation2D.AnimationMode.Anchor2D, false, i * 0.1f, menuAnimcurve, 0.5f, Vector3.one);
			
			Level2_LeftRight [i].localPosition = Target_Up_LeftRight [i].localPosition;
			Animation2D.DoAnimate (Level2_LeftRight [i], Target_Center_LeftRight [i].localPosition, 
				Animation2D.AnimationMode.Anchor2D, false, i * 0.1f, menuAnimcurve, 0.5f, Vector3.one);
		}

		isCustomCharacterUnCollaped = true;
		GoogleAnalytics.instance.Add( new GALevel("LevelScreen(CameraOrGallery)") );
	}

	/// <summary>
	/// Index 0 is left and 1 is right; the panel loops read exactly two entries from each array.
	/// </summary>
	public Transform[] Target_Up_LeftRight = new Transform[ 2 ];
	public Transform[] Target_Center_LeftRight = new Transform[ 2 ];
	public Transform[] Target_Down_LeftRight = new Transform[ 2 ];

	public Transform[] Level1_LeftRight = new Transform[ 2 ];
	public Transform[] Level2_LeftRight = new Transform[ 2 ];


	void Action_Btn_Z_Album ()
	{
		FullWizard.Source = 1;
		SoundPlayer.Play2DSound(sndMgr.albumTabSound);
		StartCoroutine (WaitAndLoadLevel ("FaceMaskScene"));
	}
	/// <summary>
	/// Input is turned off for the second the tab sound plays so no further taps register, and
	/// turned back on just before the scene loads.
	/// </summary>
	IEnumerator WaitAndLoadLevel (string lvlName)
	{
		InputX.enabled = false;
		yield return new WaitForSeconds(1f);
		InputX.enabled = true;
		 Application.LoadLevel (lvlName);
	}
	void Action_Btn_Z_Camera ()
	{
		FullWizard.Source = 0;
		SoundPlayer.Play2DSound(sndMgr.cameraTabSound);
		StartCoroutine (WaitAndLoadLevel ("FaceMaskScene"));
	}
	void Action_Btn_More ()
	{
		PlayButtonClick();
	}
	
	void Action_Btn_Shop ()
	{
		PlayButtonClick();
		// The shop is the opposite turn to the level screen: yaw +45 instead of -45.
		Animation2D.DoAnimate (Camera.main.transform, 
			new Vector3 (0, 45, 0), 
			Animation2D.AnimationMode.Transform3D, false, 0, CameraAnimCurve, 0.6f, Vector3.one);
		GoogleAnalytics.instance.Add( new GALevel("ShopScreen") );
	}
	
	void Action_Buy_RemoveAds ()
	{
		PlayButtonClick();
	}
	
	
	void Action_Back_Shop ()
	{
		PlayButtonClick();
		Invoke ("PlayGameTitle", 0.5f);
		Animation2D.DoAnimate (Camera.main.transform, Vector3.zero, 
			Animation2D.AnimationMode.Transform3D, false, 0, CameraAnimCurve, 0.6f, Vector3.one);
		GoogleAnalytics.instance.Add( new GALevel("MainMenuScreen") );
	}
	
	void Action_Btn_RestorePurchase ()
	{
		PlayButtonClick();
	}

}
