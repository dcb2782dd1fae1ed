/*
 * A dress-up play screen. The player drags up and down on a cloth region to slide its pattern,
 * taps it to switch to the next pattern, picks hats and goggles from a shelf that animates in and
 * out, and uses a settings group with sound and sharing buttons. Each mouse-down picks the cloth
 * material by hit-testing the screen rects that FindBounds refreshes every 0.1 s while the
 * component is enabled. Many timed steps switch the shared InputX.enabled flag off and on, so
 * input can be blocked and released by overlapping timers. First-run help plays simulated touches
 * through InputX.
 */
using UnityEngine;
using PRIDALIN;
using System.Collections;

public class MainCharacterViewUI : MonoBehaviour
{
	/// <summary>
	/// NONE is set to -1, so HAT is 0 and GOGGLES is 1.
	/// </summary>
	public enum Accessories {NONE = -1, HAT, GOGGLES}
	public enum ClothMode{NONE, LeftSleeve, RightSleeve, UpperCloth, Pant};
	
	public Transform Btn_ClothesChange;
	public AudioClip btnClickSound;
	
	public Camera AssignedCamera;
	public Texture2D MousePointerTexture;
	/// <summary>
	/// Touch points are kept as 0–1 fractions and converted by FromScreenNormalized. MoveTowards
	/// steps by Time.deltaTime, which is one unit per second. The gap to endTouch is about 0.3975,
	/// so the drag reaches the end in about 0.4 s and holds there for the rest of the 2 s loop. It
	/// then returns for 2 s, releases, and makes a short tap.
	/// </summary>
	private IEnumerator ShowShirtDragScale()
	{
		Vector2 startTouch = new Vector2(0.4983962f, 0.4075421f);
		Vector2 endTouch =  new Vector2(0.5015562f, 0.0100000f);
		InputX.simulationEnabled = true;
		yield return new WaitForSeconds(3);
		InputX.SimulateGetMouseButtonDown(0, startTouch.FromScreenNormalized());
		yield return new WaitForSeconds(0.2f);
		float timeStarted = Time.time;
		Vector2 movePosition = startTouch;
		do
		{
			movePosition = Vector2.MoveTowards(movePosition, endTouch, Time.deltaTime);
			InputX.SimulateGetMouseButton(0, movePosition.FromScreenNormalized());
			yield return new WaitForEndOfFrame();
		}while(Time.time - timeStarted < 2);
		
		yield return new WaitForSeconds(0.2f);
		timeStarted = Time.time;
		do
		{
			movePosition = Vector2.MoveTowards(movePosition, startTouch, Time.deltaTime);
			InputX.SimulateGetMouseButton(0, movePosition.FromScreenNormalized());
			yield return new WaitForEndOfFrame();
		}while(Time.time - timeStarted < 2);		

		yield return new WaitForSeconds(0.2f);		
		InputX.SimulateGetMouseButtonUp(0, movePosition.FromScreenNormalized());
		yield return new WaitForSeconds(0.2f);		
		
		InputX.SimulateGetMouseButtonDown(0, startTouch.FromScreenNormalized());
		// Three frames between press and release keep the tap well under the 0.3 s tap window that
		// Update checks.
		yield return new WaitForEndOfFrame();yield return new WaitForEndOfFrame();yield return new WaitForEndOfFrame();
		InputX.SimulateGetMouseButtonUp(0, startTouch.FromScreenNormalized());
		yield return new WaitForSeconds(0.2f);		
		InputX.simulationEnabled = false;
	}
	
	private void SetBtnClickSound()
	{
		ButtonXExtension.SetButtonClickSound(btnClickSound, 1.0f);
	}
	/// <summary>
	/// x is the lower clamp and y is the upper clamp for the pattern offset. Each mouse-down on a
	/// cloth region sets both.
	/// </summary>
	private Vector2 minMax_ClothShift = Vector2.zero;
	/// <summary>
	/// Input is off for 3 s, but other calls can turn it back on sooner. For example, the shelf
	/// opened one second into Start calls EnableInput 0.7 s later.
	/// </summary>
	private IEnumerator InputBugfix()
	{
		InputX.enabled = false;
		yield return new WaitForSeconds(3f);
		InputX.enabled = true;
	}
	/// <summary>
	/// Returning IEnumerator makes Unity run Start as a coroutine. AssignTextures and
	/// Action_Settings are queued, the shelf opens after 1 s, and then the clothes button grows to
	/// 1.2 times its size and shrinks back over two 0.5 s tweens.
	/// </summary>
	private IEnumerator Start()
	{
		InputX.enabled = false;
		StartCoroutine(InputBugfix());
		InputX.Instance.Init();
		UIControls.ScaleFactor = 7;
		_gogglesReference.AddDragListener();
		_hatReference.AddDragListener();
		_gogglesReference.AddScaleAndRotateListener();
		InputX.SetMousePointerTexture2D(MousePointerTexture);
		AndroidHardwareBack.CurrentGameStatus = "MainGame";		
		StartCoroutine(SetSewingSound());
		Invoke("Action_Settings", 0.1f);	
		Invoke("AssignTextures", 0);
		yield return new WaitForSeconds(1);
		Action_Btn_Accessories();
		// The scale is captured before the pulse so that the return tween targets the original
		// size.
		Vector3 preBtnScale = Btn_ClothesChange.localScale;
		Btn_ClothesChange.DoAnimate(preBtnScale * 1.2f, Animation2D.AnimationMode.FROM_CURRENT, false, 0, smoothAnimCurve, 0.5f, Vector3.one);
		yield return new WaitForSeconds(0.5f);
		Btn_ClothesChange.StopAndRemoveAllAnimations();
		Btn_ClothesChange.DoAnimate(preBtnScale, Animation2D.AnimationMode.FROM_CURRENT, false, 0, smoothAnimCurve, 0.5f, Vector3.one);
	}
	/// <summary>
	/// Polls every 0.1 s until the PlayAreaSoundManager instance exists, then preloads the sewing
	/// clip into this object's AudioSource.
	/// </summary>
	private IEnumerator SetSewingSound()
	{
		while(!PlayAreaSoundManager.Instance)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		audio.clip = PlayAreaSoundManager.Instance.SewingSoundFx;
	}
	void AssignTextures()
	{
		// The call is forwarded by name to the first MonoBehaviour on changeClothesView, so that
		// component must have a method called AssignTextures.
		changeClothesView.GetComponent<MonoBehaviour>().Invoke("AssignTextures", 0);
	}
	
	/// <summary>
	/// Blocks input for 0.7 s, then turns off the _Lerp_ON keyword on the given material and turns
	/// input back on.
	/// </summary>
	IEnumerator Disable_Lerp_ON(Material mat)
	{
		InputX.enabled = false;
		yield return new WaitForSeconds(0.7f);
		mat.DisableKeyword("_Lerp_ON");
		InputX.enabled = true;
	}
	/// <summary>
	/// Position from the previous drag frame. Each frame applies only the movement since then.
	/// </summary>
	private Vector2 lastMousePos;
	private float timeWhenClickOnCloth;
	private ClothMode currentClothMode = ClothMode.NONE;
	public ClothTextures upperClothTextures;
	public ClothTextures leftSleevesTextures;
	public ClothTextures rightSleevesTextures;
	public ClothTextures pantTextures;
	public ClothTextures detailUpperClothTextures;
	public ClothTextures detailLeftSleevesTextures;
	public ClothTextures detailRightSleevesTextures;
	public ClothTextures detailPantTextures;
	public Material toChangeOffsetOf;
	/// <summary>
	/// Press position, used to tell a tap from a drag on release.
	/// </summary>
	private Vector2 mousePosWhenMouseDown;
	void Update()
	{
		// While something is being dragged faster than 0.1, each frame has a 1 in 100 chance of an
		// appreciation sound.
		if(TouchDragManager.Instance.isDraggingSomething && TouchDragManager.Instance.SpeedOfLerp > 0.1f)
		{
			if(Random.Range(0,100) == 0)
				PlayInSingleSource(PlayAreaSoundManager.Instance.RandomAppretiationSound);
		}
		ButtonXExtension.ProcessInput(this, AssignedCamera);
		// Release and press are handled as exclusive branches, and the drag block runs after them.
		// A release clears toChangeOffsetOf, so the drag block does nothing on the release frame.
		bool mouseUpThisFrame = InputX.GetMouseButtonUp(0);
		if(mouseUpThisFrame)
		{
			if(audio.isPlaying && audio.clip == PlayAreaSoundManager.Instance.SewingSoundFx)
			{
				audio.Stop();
			}
			// A tap is a release within 0.3 s of the press, on a cloth region, that moved at most
			// 1% of the screen on each axis. On a 1920-wide screen that is 19.2 px.
			if(Time.time - timeWhenClickOnCloth < 0.3f && currentClothMode != ClothMode.NONE && toChangeOffsetOf)
			{				
				Vector2 mousePos = InputX.mousePosition;
				Vector2 relativeOffsetInScreenCells = mousePos - mousePosWhenMouseDown;
				relativeOffsetInScreenCells.x *= UI.inverseScreenWidth;
				relativeOffsetInScreenCells.y *= UI.inverseScreenHeight;
				if(Mathf.Abs(relativeOffsetInScreenCells.x) <= 0.01f && Mathf.Abs(relativeOffsetInScreenCells.y) <= 0.01f)
				{
					Texture2D toApplyLighingDetail = null;
					if(currentClothMode == ClothMode.UpperCloth)
					{
						toApplyLighingDetail = upperClothTextures.GetCurrentTexture();
						// The main texture and the _DetailGlow texture each advance in their own
						// ClothTextures set.
						toChangeOffsetOf.mainTexture = upperClothTextures.GetNextTexture();
						toChangeOffsetOf.SetTexture("_DetailGlow", detailUpperClothTextures.GetNextTexture());
					}
					else if(currentClothMode == ClothMode.LeftSleeve)
					{
						toApplyLighingDetail = leftSleevesTextures.GetCurrentTexture();
						toChangeOffsetOf.mainTexture = leftSleevesTextures.GetNextTexture();
						toChangeOffsetOf.SetTexture("_DetailGlow", detailLeftSleevesTextures.GetNextTexture());
					}
					else if(currentClothMode == ClothMode.RightSleeve)
					{
						toApplyLighingDetail = rightSleevesTextures.GetCurrentTexture();
						toChangeOffsetOf.mainTexture = rightSleevesTextures.GetNextTexture();
						toChangeOffsetOf.SetTexture("_DetailGlow", detailRightSleevesTextures.GetNextTexture());
					}
					else if(currentClothMode == ClothMode.Pant)
					{
						toApplyLighingDetail = pantTextures.GetCurrentTexture();
						toChangeOffsetOf.mainTexture = pantTextures.GetNextTexture();
						toChangeOffsetOf.SetTexture("_DetailGlow", detailPantTextures.GetNextTexture());
					}
					SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.PatternChangeFx);
					// Every cloth-change burst is moved to the tap point with z forced to -6. Stop
					// before Play restarts a burst that is still running.
					for(int i = 0; i < AnyClothsChanged_Effects.Length; ++i)
					{
						Vector3 effectWorldPos = Camera.main.ScreenToWorldPoint(InputX.mousePosition);
						effectWorldPos.z = -6.0f;
						AnyClothsChanged_Effects[i].transform.position = effectWorldPos; 
						AnyClothsChanged_Effects[i].Stop();
						AnyClothsChanged_Effects[i].Play();
					}
					// Range(0,1000) gives 0 to 999, and 250 of those values are multiples of 4, so
					// praise is queued a quarter of the time.
					if(Random.Range(0,1000) % 4 == 0)
					{
						Invoke("PraiseSound", 0.5f);
					}
					// Multiples of 3 from 0 to 99 are 34 values, so this fires 34% of the time.
					if(Random.Range(0,100) % 3 == 0)
					{
						PlayInSingleSource(PlayAreaSoundManager.Instance.RandomAppretiationSound);
					}
				}
			}
			toChangeOffsetOf = null;
		}		
		else if(InputX.GetMouseButtonDown(0))
		{
			// Regions are tested in the order upper cloth, left sleeve, right sleeve, pants. Where
			// rects overlap, the first match wins, and a press outside all of them leaves the mode
			// at NONE and no material to drag.
			currentClothMode = ClothMode.NONE;
			Vector2 mousePosition = InputX.mousePosition;
			if(Rect_UpperCloth_Bnds.Contains(mousePosition))
			{
				// sharedMaterial is the material asset itself, so the offset and texture changes
				// reach every renderer that uses it.
				toChangeOffsetOf = ChangeClothesUI.instance.UpperCloth.renderer.sharedMaterial;
				timeWhenClickOnCloth = Time.time;
				currentClothMode = ClothMode.UpperCloth;
				minMax_ClothShift.x = 0;
				minMax_ClothShift.y = 1.142427f;
				
			}
			else if(Rect_Upper_SleeveLeft_Bnds.Contains(mousePosition))
			{
				toChangeOffsetOf = ChangeClothesUI.instance.LeftSleeve.renderer.sharedMaterial;
				timeWhenClickOnCloth = Time.time;
				currentClothMode = ClothMode.LeftSleeve;
				minMax_ClothShift.x = -1.113424f;
				minMax_ClothShift.y = -0.01898525f;
			}
			else if(Rect_Upper_SleeveRight_Bnds.Contains(mousePosition))
			{
				toChangeOffsetOf = ChangeClothesUI.instance.RightSleeve.renderer.sharedMaterial;
				timeWhenClickOnCloth = Time.time;
				currentClothMode = ClothMode.RightSleeve;	
				minMax_ClothShift.x = -1.113424f;
				minMax_ClothShift.y = -0.01898525f;
			}
			else if(Rect_UpperPants_Bnds.Contains(mousePosition))
			{
				toChangeOffsetOf = ChangeClothesUI.instance.Pant.renderer.sharedMaterial;
				timeWhenClickOnCloth = Time.time;
				currentClothMode = ClothMode.Pant;
				minMax_ClothShift.x = 0;
				minMax_ClothShift.y = 0.6589223f;
			}
			// Both positions are recorded on every press, even one that hits no region.
			lastMousePos = mousePosition;
			mousePosWhenMouseDown = mousePosition;
			
		}
		if(toChangeOffsetOf && InputX.GetMouseButton(0))
		{
			Vector2 mousePosition = InputX.mousePosition;
			Vector2 relativeMousePos = mousePosition - lastMousePos;
			// Only vertical movement counts. It is turned into a fraction of screen height.
			float screenRelativeY = relativeMousePos.y * PRIDALIN.UI.inverseScreenHeight;
			Vector4 shiftTilingY = toChangeOffsetOf.GetVector("_DirectionToMove");
		float old_offsetY = shiftTilingY.y;
		// Example: 54 px of upward movement on a 1080-high screen is 0.05. With deltaTime 0.02 the
		// offset drops by 0.02 × 0.05 × 40 = 0.04, so moving up lowers it. The result is then
		// clamped to the region's range.
		float new_offsetY = shiftTilingY.y - Time.deltaTime * screenRelativeY * 40.0f;
				new_offsetY = Mathf.Clamp(new_offsetY, minMax_ClothShift.x, minMax_ClothShift.y);
			float offsetChange = old_offsetY - new_offsetY;
			// The change is zero when the finger is still or the offset is pinned at a limit. The
			// sewing loop starts on movement, and a sewing loop that stops is followed by one
			// appreciation sound.
			if(offsetChange != 0.0)
			{
				if(!audio.isPlaying)
				{
					audio.clip = PlayAreaSoundManager.Instance.SewingSoundFx;
					audio.Play();
				}
			}
			else
			{
				if(audio.isPlaying && audio.clip == PlayAreaSoundManager.Instance.SewingSoundFx)
				{
					audio.Stop();
					PlayInSingleSource(PlayAreaSoundManager.Instance.RandomAppretiationSound);
				}	
			}
			// Only the y value is kept. The other three components are written as 0.
			toChangeOffsetOf.SetVector("_DirectionToMove", new Vector4(0,new_offsetY,0,0));
			
			lastMousePos = mousePosition;
		}
	}
	/// <summary>
	/// Found by name on first use and cached. Unity's == null is also true for a destroyed object,
	/// so a destroyed reference triggers a new lookup. GameObject.Find returns null when no active
	/// object has the name, and reading .transform then throws.
	/// </summary>
	private Transform __gogglesReference;
	private Transform _gogglesReference
	{ 
		get
		{
			if(__gogglesReference == null)
			{
				__gogglesReference = GameObject.Find("_gogglesReference").transform;
			}
			return __gogglesReference;
		} 
	}
	private Transform __hatReference;
	private Transform _hatReference
	{ 
		get
		{
			if(__hatReference == null)
			{
				__hatReference = GameObject.Find("_hatReference").transform;
			}
			return __hatReference;
		} 
	}
	
	/// <summary>
	/// Reparenting happens only if the eye object exists. In that case the named face mesh must
	/// also exist, or the hat step throws.
	/// </summary>
	void AssignReferencesToRealFace()
	{
		GameObject refTo = GameObject.Find("Eye_Left_Front");
		if(refTo)
		{
			_gogglesReference.parent = refTo.transform; 
			GameObject realFaceMesh = GameObject.Find("Toca_RealFaceAnimationMesh2");
			_hatReference.parent = realFaceMesh.transform;
		}
	}
	public GameObject changeClothesView;
	/// <summary>
	/// The first child of RealFacePosition is stored as RecordOtherFace.OldFace and hidden. Both
	/// accessories are unparented first, so they are no longer children of that object when it is
	/// deactivated. Then scene index 1 loads.
	/// </summary>
	void Action_Btn_MyFace()
	{
		PRIDALIN.SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx);
		GameObject realFacePositionBase = GameObject.Find("RealFacePosition");
		if(realFacePositionBase.transform.childCount > 0)
		{
			RecordOtherFace.OldFace = realFacePositionBase.transform.GetChild(0).gameObject;
			_gogglesReference.parent = null;
			_hatReference.parent = null;
			RecordOtherFace.OldFace.SetActive(false);
		}
		Application.LoadLevel(1);
	}
	
	void ShowChangeClothesView()
	{
		ScreenAnimator.instance.InitAnimation_ChangeClothScreen_Open();
	}
	/// <summary>
	/// All of these sounds share one AudioSource, so each one cuts off whatever is playing,
	/// including the sewing loop.
	/// </summary>
	void PlayInSingleSource(AudioClip clip)
	{
		audio.Stop();
		audio.clip = clip;
		audio.Play();
	}
	IEnumerator PlayInSingleSourceDelay(AudioClip clip)
	{
		yield return new WaitForSeconds(0.1f);
		audio.Stop();
		audio.clip = clip;
		audio.Play();
	}
	/// <summary>
	/// Passing true to HideShelf skips its input lock and EnableInput call. Accessory hiding runs
	/// as a coroutine after the cloth screen starts opening.
	/// </summary>
	void Action_Btn_ClothesChange()
	{
		PlayInSingleSource(PlayAreaSoundManager.Instance.BoxTapSound);
		if(!settingsCollapsed)
		{
			Action_Settings();
		}
		HideShelf(true);
		ShowChangeClothesView();
		StartCoroutine(HideAccessories());
	}
	void SetClothChangeScreen()
	{
		AndroidHardwareBack.CurrentGameStatus = "ClothChangeScreen";
	}
	
	/// <summary>
	/// The current scales are saved for ShowAccessories. The LimitScaling components are turned off
	/// before both items shrink to zero, and stay off until ShowAccessories ends. The goggles start
	/// 0.5 s after the hat.
	/// </summary>
	IEnumerator HideAccessories()
	{
		hatScale = _hatReference.localScale;
		gogglesScale = _gogglesReference.localScale;
		
		hatScaleLimit.enabled = false;
		gogglesScaleLimit.enabled = false;
		
		_hatReference.DoAnimate(Vector3.zero, Animation2D.AnimationMode.FROM_CURRENT, false, 0, smoothAnimCurve, 0.5f, Vector3.one);
		yield return new WaitForSeconds(0.5f);
		_gogglesReference.DoAnimate(Vector3.zero, Animation2D.AnimationMode.FROM_CURRENT, false, 0, smoothAnimCurve, 0.5f, Vector3.one);
	}
	IEnumerator ShowAccessories()
	{
		// Before HideAccessories has ever run, hatScale is still zero, so the first OnEnable
		// returns here and leaves the limits as they are.
		if(hatScale.x == 0)
			yield break;
		
		yield return new WaitForSeconds(1);
		_hatReference.DoAnimate(hatScale, Animation2D.AnimationMode.FROM_CURRENT, false, 0, smoothAnimCurve, 0.5f, Vector3.one);
		yield return new WaitForSeconds(0.5f);
		_gogglesReference.DoAnimate(gogglesScale, Animation2D.AnimationMode.FROM_CURRENT, false, 0, smoothAnimCurve, 0.5f, Vector3.one);
		
		yield return new WaitForSeconds(1);
		
		hatScaleLimit.enabled = true;
		gogglesScaleLimit.enabled = true;
	}
	private Vector3 hatScale;
	private Vector3 gogglesScale;
	public LimitScaling hatScaleLimit;
	public LimitScaling gogglesScaleLimit;
	
	public Transform Upper_SleeveLeft_Bnds;
	public Transform Upper_SleeveRight_Bnds;
	public Transform UpperCloth_Bnds;
	public Transform UpperPants_Bnds;
	
	public Rect Rect_Upper_SleeveLeft_Bnds;
	public Rect Rect_Upper_SleeveRight_Bnds;
	public Rect Rect_UpperCloth_Bnds;
	public Rect Rect_UpperPants_Bnds;
	
	/// <summary>
	/// Blit stretches the single transparent pixel over the whole target, so every pixel becomes
	/// clear.
	/// </summary>
	static void ClearRenderTex(RenderTexture _renderTex) {
		 
		// create tmp texture
		Texture2D _tempTex = new Texture2D(1, 1, TextureFormat.RGBA32 ,false);
		_tempTex.SetPixel(0,0,Color.clear);
		_tempTex.Apply();
		 
		// clear target render texture
		Graphics.Blit(_tempTex, _renderTex);

		// free up memory
		Destroy(_tempTex);
		 
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Renders a copy of _Obj through a temporary orthographic camera into a screen-sized texture
	/// and reads the pixels back.
	/// </summary>
	public static Texture2D TakeScreenShotOfObjectFromCamera(GameObject _Obj, Camera cam, float aspect)
	{
		GameObject newObj = Instantiate(_Obj) as GameObject;
		// The copy is moved along y by a random distance of up to 50000 units either way. A random
		// value of 2 gives (0, -20000, 0).
		newObj.transform.position = Vector3.down * Random.Range(-5f, 5f) * 10000; // placing far away
		// create a camera which will act like a snapshot camera
		var camObj = new GameObject("_cam");
		var newCam = camObj.AddComponent<Camera>();
				
		// An aspect of 0 keeps the new camera's default aspect.
		if(aspect != 0)
			newCam.aspect = aspect;

		newCam.transform.parent = newObj.transform;
		// Only position is copied: the camera sits where cam sits relative to _Obj, expressed in
		// the copy's local space. Its rotation and orthographic size are not taken from cam.
		newCam.transform.localPosition = _Obj.transform.InverseTransformPoint(cam.transform.position);
		
		// render it above all others
		newCam.depth = 100;
		
		// clear only the depth buffer
		newCam.clearFlags = CameraClearFlags.Depth;
		
		// orthographic is simplier for 2d graphics
		newCam.isOrthoGraphic = true;
		
		// let's have texture of the same size as screen
		int width = Screen.width;
		int height = Screen.height;
		
		// real physical render texture
		RenderTexture renderTex = new RenderTexture (width, height, 24);
		
		// clear it from previous stuff
		
		ClearRenderTex(renderTex);
		
		// attach camera output to it
		newCam.targetTexture = renderTex;
		
		// we need result texture to access pixels
		Texture2D screenShotTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
		
		// render out our camera
		newCam.Render();
		
		// remember the active texture
		RenderTexture.active = renderTex;
		
		// read all pixels from that active texture
		screenShotTexture.ReadPixels(new Rect (0, 0, width, height), 0, 0);
		
		// apply them to result texture
		screenShotTexture.Apply();
		
		// unset texture where camera was rendering
		newCam.targetTexture = null;
		
		// memorize that we don't need it anymore
		RenderTexture.active = null;

		// destroy physical render texture
		Destroy(renderTex);
		
		
		// destroy the copied object
		Destroy(newObj);
		
		Resources.UnloadUnusedAssets();
		
		return screenShotTexture; 
	}
	
	/// <summary>
	/// Runs every 0.1 s while enabled, because the cloth regions and hat can move. Update's hit
	/// tests use these rects, and UIControls input is limited to the hat's rect converted to screen
	/// space.
	/// </summary>
	private void FindBounds() 	   
	{
		Rect_Upper_SleeveLeft_Bnds = UI.FindRectFromQuad(Upper_SleeveLeft_Bnds, AssignedCamera);
		Rect_Upper_SleeveRight_Bnds = UI.FindRectFromQuad(Upper_SleeveRight_Bnds, AssignedCamera);
		Rect_UpperCloth_Bnds = UI.FindRectFromQuad(UpperCloth_Bnds, AssignedCamera);
		Rect_UpperPants_Bnds = UI.FindRectFromQuad(UpperPants_Bnds, AssignedCamera);
		
		Rect hatRect = UI.FindRectFromQuad(_hatReference, AssignedCamera);
		hatRect = hatRect.NormalizedToScreen();
		UIControls.InRect = hatRect;
	}
	
	/// <summary>
	/// Deletes every first-run help flag, so each help sequence shows again.
	/// </summary>
	void ResetHelp()
	{
		string[] keysToReset = {
			"showShowShirtDragScale",
			"doShowHatHelp",
			"doShowGogglesHelp",
			"showPatternHelp",
			"showClipArtHelp",
		};
		foreach(string key in keysToReset)
		{
			PlayerPrefs.DeleteKey(key);
		}
		Debug.Log("Help Reset");
	}
	/// <summary>
	/// Reading this has a side effect. The first read returns true and stores 999, and every later
	/// read returns false until ResetHelp deletes the key.
	/// </summary>
	private bool showShowShirtDragScale
	{
		get
		{
			if(PlayerPrefs.GetInt("showShowShirtDragScale") == 0)
			{
				PlayerPrefs.SetInt("showShowShirtDragScale", 999);				
				PlayerPrefs.Save();
				return true;
			}
			return false;
		}
	}
	/// <summary>
	/// On the first enable, Unity runs OnEnable before Start. So the shirt help and ShowAccessories
	/// start before Start turns input off.
	/// </summary>
	void OnEnable()
    {
		InvokeRepeating("FindBounds", 0.1f, 0.1f);
		_hatReference.AddScaleAndRotateListener();
		ResetInStart();
		SetSound();
		if(showShowShirtDragScale)
		{
			StartCoroutine(ShowShirtDragScale());
		}		
		StartCoroutine(ShowAccessories());
	}
	void OnDisable() 
	{
		CancelInvoke("FindBounds");
	}
	
	public Transform ShelfFull;
	public AnimationCurve curveOfCircularDrayY;
	public PRIDALINAnimationCurve shelfAnimCurve;
	public PRIDALINAnimationCurve shelfHideAnimCurve;
	public PRIDALINAnimationCurve smoothAnimCurve;
	public ParticleSystemBurst[] AnyClothsChanged_Effects;
	public ParticleSystemBurst[] HatChanged_Effects;
	public ParticleSystemBurst[] GogglesChanged_Effects;
	
	private void ResetInStart()
	{
		// The shelf starts hidden at zero scale. Start opens it after 1 s.
		ShelfFull.localScale = Vector3.zero;
	}
	
	private float idealScale = 0;
	
	private void FindIdealScale()
	{
		Vector3 scale = ShelfFull.localScale;
		
		if(scale.x != 0 && idealScale != 0)
		{
			
			idealScale = scale.x;
		}
	}
	
	private bool isShelfVisible = false;
	/// <summary>
	/// Toggles the shelf. Hiding goes through HideShelf(false), which locks input for 0.7 s.
	/// Showing locks input until ShowShelf's EnableInput runs.
	/// </summary>
	private void Action_Btn_Accessories()
	{
		PlayInSingleSource(PlayAreaSoundManager.Instance.BoxUnWrapSound);
		if(isShelfVisible)
		{
			HideShelf(false);
			return;
		}
		isShelfVisible = true;
		InputX.enabled = false;
		ShowShelf(); 
	}
	void EnableInput()
	{
		InputX.enabled = true;
		gogglesScrollView.RecalulateBounds();
		hatsScrollView.RecalulateBounds();
	}
	void ShowShelf()
	{
		// The 0.1 s delay plus the 0.6 s tween is 0.7 s, which matches the EnableInput delay.
		ShelfFull.DoAnimate(Vector3.one * 2.949892f, Animation2D.AnimationMode.FROM_CURRENT, false, 0.1f,
                    shelfAnimCurve, 0.6f, Vector3.one);
		Invoke("EnableInput", 0.7f);
	}
	void HideShelf(bool fromBack)
	{
		// current is reset before AnimateDown, so AnimateDown does not schedule AnimateUP.
		isShelfVisible = false;
		current = Accessories.NONE;
		AnimateDown();
		ShelfFull.DoAnimate(Vector3.zero, Animation2D.AnimationMode.FROM_CURRENT, false, 0.1f,
                    shelfHideAnimCurve, 0.6f, Vector3.one);	
		if(!fromBack)
		{
			InputX.enabled = false;
			Invoke("EnableInput", 0.7f);
		}
	}				

	private bool doShowHatHelp
	{
		get
		{
			if(PlayerPrefs.GetInt("doShowHatHelp") == 0)
			{
				PlayerPrefs.SetInt("doShowHatHelp", 999);				
				PlayerPrefs.Save();
				return true;
			}
			return false;
		}
	}
	private bool doShowGogglesHelp
	{
		get
		{
			if(PlayerPrefs.GetInt("doShowGogglesHelp") == 0)
			{
				PlayerPrefs.SetInt("doShowGogglesHelp", 999);			
				PlayerPrefs.Save();
				return true;
			}
			return false;
		}
	}
	private IEnumerator ShowDragHelp(Transform source)
	{
		// The other accessory's collider is turned off while the simulated drag runs, so only the
		// source item can be picked.
		Collider toDisable = (source == _gogglesReference)? _hatReference.collider : _gogglesReference.collider;
		toDisable.enabled = false;
		InputX.simulationEnabled = true;
		yield return new WaitForSeconds(2);
		Vector2 clickPoint = new Vector2(0.5f, 0.049423590f).FromScreenNormalized();
		InputX.SimulateGetMouseButtonDown(0, clickPoint);
		yield return new WaitForSeconds(1);
		InputX.SimulateGetMouseButtonUp(0, clickPoint);
		
		yield return new WaitForSeconds(1);
		
		Vector2 sourceScreenPos = Camera.main.WorldToScreenPoint(source.position);		
		InputX.SimulateGetMouseButtonDown(0, sourceScreenPos);

 	
		float timeStarted = Time.time;
		
		Vector2 startPoint = sourceScreenPos;
		// The target swings 30% of screen width left, then after 1.5 s 30% right, then back after
		// 3 s. On a 1920-wide screen that is 576 px each way.
		Vector2 endPoint = sourceScreenPos + new Vector2(-Screen.width * 0.3f, 0);
		float delay = 0;
		do
		{
			delay = Time.time - timeStarted;
			if(delay > 1.5f && delay < 3f)
			{
				endPoint = sourceScreenPos + new Vector2(Screen.width * 0.3f, 0);
			}
			else if(delay > 3f)
			{
				endPoint = sourceScreenPos;
			}
			// delay × 0.25 runs the curve from 0 to 1 over the 4 s loop. Lerp with deltaTime × 9
			// closes about 15% of the gap per frame at 60 fps.
			endPoint.y = sourceScreenPos.y + curveOfCircularDrayY.Evaluate(delay * 0.25f) * Screen.height * 0.3f;
			startPoint = Vector2.Lerp(startPoint, endPoint, Time.deltaTime * 9);
			InputX.SimulateGetMouseButton(0, startPoint);
			yield return new WaitForEndOfFrame();
		}while(delay < 4);
		
		yield return new WaitForSeconds(0.5f);
		InputX.SimulateGetMouseButtonUp(0, sourceScreenPos);
		
		yield return new WaitForSeconds(0.5f);
		InputX.simulationEnabled = false;
		toDisable.enabled = true;
		
	}
	
	/// <summary>
	/// Tapping the open category makes the scroll parent pulse. Coming from NONE, the hats slide up
	/// and input returns after 0.7 s. Coming from goggles, current is set first, so AnimateDown
	/// queues AnimateUP for the hats 0.7 s later, and input waits 1.5 s.
	/// </summary>
	private void Action_Btn_Hats()
	{
		if(doShowHatHelp)	
		{
			StartCoroutine(ShowDragHelp(_hatReference));
		}
		PlayInSingleSource(PlayAreaSoundManager.Instance.HatsTapSound);
		if(current == Accessories.HAT)
		{
			StartCoroutine(AnimateScrollParent());
			return;
		}
		else
		{
			InputX.enabled = false;
			if(current == Accessories.NONE)
			{
				Invoke("EnableInput", 0.7f);
				current = Accessories.HAT;
				AnimateUP();
			}
			else
			{
				current = Accessories.HAT;
				AnimateDown();
				Invoke("EnableInput", 1.5f);
			}
		}
	}
	private void Action_Btn_Goggles()
	{
		if(doShowGogglesHelp)	
		{
			StartCoroutine(ShowDragHelp(_gogglesReference));
		}
		// Same flow as Action_Btn_Hats, but the tap sound plays after 0.1 s and tapping the open
		// goggles also runs a full scroll animation.
		StartCoroutine(PlayInSingleSourceDelay(PlayAreaSoundManager.Instance.SunGlassesTapSound));
		if(current == Accessories.GOGGLES)
		{
			gogglesScrollView.FullScrollAnimation(0.5f);
			StartCoroutine(AnimateScrollParent());
			return;
		}
		else
		{
			InputX.enabled = false;
			if(current == Accessories.NONE)
			{
				Invoke("EnableInput", 0.7f);
				current = Accessories.GOGGLES;
				AnimateUP();
			}
			else
			{
				current = Accessories.GOGGLES;
				AnimateDown();
				Invoke("EnableInput", 1.5f);
			}
		}
	}
	
	public Transform scrollParent;
	public Transform targetScrollActual;
	public Transform targetScrollHidden;
	public PRIDALINScrollView hatsScrollView;
	public PRIDALINScrollView gogglesScrollView;
	/// <summary>
	/// When an accessory is still selected, AnimateUP runs 0.7 s later so that its scroll view
	/// slides back in.
	/// </summary>
	void AnimateDown()
	{
		scrollParent.DoAnimate(targetScrollHidden.position, Animation2D.AnimationMode.POSITION, false, 0.1f,
                    shelfHideAnimCurve, 0.5f, Vector3.one);
		if(current != Accessories.NONE)
		{
			Invoke("AnimateUP", 0.7f);
		}
	}
	/// <summary>
	/// Only the scroll view for the current accessory stays active. NONE returns before any
	/// movement.
	/// </summary>
	void AnimateUP()
	{
		if(current == Accessories.HAT)
		{
			hatsScrollView.gameObject.SetActive(true);
			gogglesScrollView.gameObject.SetActive(false);
		}
		else if(current == Accessories.GOGGLES)
		{
			hatsScrollView.gameObject.SetActive(false);
			gogglesScrollView.gameObject.SetActive(true);
		}
		else
		{
			return;
		}
		scrollParent.DoAnimate(targetScrollActual.position, Animation2D.AnimationMode.POSITION, false, 0.1f,
                    shelfHideAnimCurve, 0.5f, Vector3.one);
	}
	IEnumerator AnimateScrollParent()
	{
		scrollParent.DoAnimate(Vector3.one * 1.1f, Animation2D.AnimationMode.FROM_CURRENT, false, 0.1f, smoothAnimCurve, 0.2f, Vector3.one);
		yield return new WaitForSeconds(0.25f);
		scrollParent.DoAnimate(Vector3.one * 1.0f, Animation2D.AnimationMode.FROM_CURRENT, false, 0.1f, smoothAnimCurve, 0.2f, Vector3.one);
	}
	/// <summary>
	/// Input is off for about 0.55 s while the transform grows 10% and returns to the scale
	/// captured at entry.
	/// </summary>
	IEnumerator PingPongAnimTransform(Transform t)
	{
		InputX.enabled = false;		
		Vector3 oldScale = t.localScale;
		t.DoAnimate(t.localScale * 1.1f, Animation2D.AnimationMode.FROM_CURRENT, 
			false, 0.1f, smoothAnimCurve, 0.2f, Vector3.one);
		yield return new WaitForSeconds(0.25f);
		t.DoAnimate(oldScale, Animation2D.AnimationMode.FROM_CURRENT, 
			false, 0.1f, smoothAnimCurve, 0.2f, Vector3.one);
		yield return new WaitForSeconds(0.3f);
		InputX.enabled = true;
	}
	void Action_Goggles(int index)
	{
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.GogglesChange);
		for(int i = 0; i < GogglesChanged_Effects.Length; ++i)
		{
			Vector3 gogglesPos = _gogglesReference.position;
			gogglesPos.z = -19.30976f;
			GogglesChanged_Effects[i].transform.position = gogglesPos; 
			GogglesChanged_Effects[i].Stop();
			GogglesChanged_Effects[i].Play();
		}
		Transform cameraToolGoggles = ChangeClothesUI.instance._gogglesReference;
		Material mat = cameraToolGoggles.renderer.sharedMaterial;
		mat.mainTexture = null;
		// The name of the selected item's texture is used as the file name under the Resources
		// folder. Indices 0 and 1 leave the material with no texture, and Resources.Load returns
		// null if no asset has that name.
		string resNameOfSelectedGoggles = gogglesScrollView.LastHittedRenderer.sharedMaterial.mainTexture.name;
		if(index > 1)
		{
			mat.mainTexture = Resources.Load<Texture2D>("Tailor/Accessories/Goggles Main/" + resNameOfSelectedGoggles);
		}
		Resources.UnloadUnusedAssets();
		StartCoroutine(PingPongAnimTransform(cameraToolGoggles));
		if(Random.Range(0,1000) % 4 == 0)
			{
				Invoke("PraiseSound", 0.5f);
			}
			if(Random.Range(0,100) % 3 == 0)
			{
				PlayInSingleSource(PlayAreaSoundManager.Instance.RandomAppretiationSound);
			}
	}
	void PraiseSound()
	{
		AudioClip[] praiseSounds = PlayAreaSoundManager.Instance.PraisingVocalsList;
		// The int Range excludes Length, so any clip can be picked. An empty list throws.
		PlayInSingleSource(praiseSounds[Random.Range(0,praiseSounds.Length)]);
	}
	
	void Action_Hat(int index)
	{
		for(int i = 0; i < HatChanged_Effects.Length; ++i)
		{
			Vector3 hatPos = _hatReference.position;
			hatPos.z = -19.30976f;
			HatChanged_Effects[i].transform.position = hatPos; 
			HatChanged_Effects[i].Stop();
			HatChanged_Effects[i].Play();
		}
		if(Random.Range(0,1000) % 4 == 0)
			{
				Invoke("PraiseSound", 0.5f);
			}
			if(Random.Range(0,100) % 3 == 0)
			{
				PlayInSingleSource(PlayAreaSoundManager.Instance.RandomAppretiationSound);
			}
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.HatChange);
		Transform cameraToolHat = ChangeClothesUI.instance._hatReference;
		Material mat = cameraToolHat.renderer.sharedMaterial;
		mat.mainTexture = null;
		string resNameOfSelectedHat = hatsScrollView.LastHittedRenderer.sharedMaterial.mainTexture.name;
		if(index > 1)
		{
			mat.mainTexture = Resources.Load<Texture2D>("Tailor/Accessories/Cap Main/" + resNameOfSelectedHat);
		}
		Resources.UnloadUnusedAssets();
		StartCoroutine(PingPongAnimTransform(cameraToolHat));
	}
	
	private bool settingsCollapsed = false;
	public Transform SettingsBtn;
	public Transform[] SettingsChilds;
	Vector3[] TargetsSettingsChild;
	Vector3 HiddenSettingsChild;
	public PRIDALINAnimationCurve curveSettingsChilds;
	
	private int settingsCounter = 0;
	private float timeStartedWhenSettingsClickedAfterReset;
	/// <summary>
	/// A hidden reset: 11 taps with the last one within 5 s of the first call ResetHelp. After more
	/// than 5 s the count restarts. The 0.1 s Invoke from Start counts as one tap and collapses the
	/// group, because settingsCollapsed starts false.
	/// </summary>
	void Action_Settings()
	{
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx);
		if(settingsCounter == 0)
			timeStartedWhenSettingsClickedAfterReset = Time.time;
		settingsCounter++;
		if(settingsCounter > 10)
		{
			ResetHelp();
			settingsCounter = 0;
		}
		if(Time.time - timeStartedWhenSettingsClickedAfterReset > 5)
		{
			settingsCounter = 0;
		}
		// The first call records each child's current position as its open target. The hidden
		// point is the settings button's position with the first child's z.
		if(TargetsSettingsChild == null)
		{
			TargetsSettingsChild = new Vector3[SettingsChilds.Length];
			HiddenSettingsChild = SettingsBtn.position;
			for(int i = 0; i < TargetsSettingsChild.Length; ++i)
			{
				TargetsSettingsChild[i] = SettingsChilds[i].position;
			}
			HiddenSettingsChild.z = TargetsSettingsChild[0].z;
		}
		settingsCollapsed = !settingsCollapsed;
		AnimateSettingsGroup();
	}
	void AnimateSettingsGroup()
	{
		for(int i = 0; i < SettingsChilds.Length; ++i)
		{
			if(settingsCollapsed)
			{
				SettingsChilds[i].StopAndRemoveAllAnimations();
				// Each child starts 0.1 s after the previous one: child 2 starts at 0.2 s.
				SettingsChilds[i].DoAnimate(HiddenSettingsChild, Animation2D.AnimationMode.POSITION, 
					false, i * 0.1f, curveSettingsChilds, 0.5f, Vector3.one);
			}
			else
			{
				SettingsChilds[i].StopAndRemoveAllAnimations();
				SettingsChilds[i].DoAnimate(TargetsSettingsChild[i], Animation2D.AnimationMode.POSITION, 
					false, i * 0.1f, curveSettingsChilds, 0.5f, Vector3.one);
			}
		}
	}
	
	void EnaleSettingsChildGroup()
	{
		SettingsChildGroup.SetActive(true);
	}
	void SetSharingScreen()
	{
		AndroidHardwareBack.CurrentGameStatus = "ShareScreenUI";
	}

	void Action_M1_Share()
	{
		PRIDALIN.PRIDALINAdManager.LoadGoogleInterstisialDelay();
		Invoke("SetSharingScreen", 1);
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx);
		if(isShelfVisible)
		{
			HideShelf(false);
		}
		// The settings group is hidden for 2 s, and the back-button status changes after 1 s.
		SettingsChildGroup.SetActive(false);
		Invoke("EnaleSettingsChildGroup", 2);
		
		SharingScreen.Instance.ShowSharingScreen();
	}
	public void Action_M3_LevelScreen()
	{
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx);
		MainScreenUI.toLoadLevelScreen = true;
		LoadingScreen.LoadLevel("MenuScreen");
	}
	public void Action_M4_Home()
	{
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx);
		LoadingScreen.LoadLevel("MenuScreen");
	}		
	private void Action_M2_Sound()
	{
		SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx);
		StartCoroutine(SoundSetProcess());
	}
	
	/// <summary>
	/// When turning sound off, the cut sound plays and the method waits its length before muting.
	/// When turning it on, the sound plays a frame after unmuting.
	/// </summary>
	IEnumerator SoundSetProcess()
	{
		if(MainScreenUI.isSoundOn)
		{
			SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx);
			yield return new WaitForSeconds(PlayAreaSoundManager.Instance.ScissorCutFx.length);
		}
		
		MainScreenUI.isSoundOn = ! MainScreenUI.isSoundOn;
		SetSound();
		
		if(MainScreenUI.isSoundOn)
		{
			yield return new WaitForSeconds(0);
			SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx);
		}
	}
	
	public GameObject SettingsChildGroup;
	public Texture2D soundOnTex;
	public Texture2D soundOffTex;
	public Material btnMaterial;	
	private void SetSound()
	{
		Texture2D soundTexture = MainScreenUI.isSoundOn ? soundOnTex : soundOffTex;
		
		// Sets the global listener volume, so muting silences every AudioSource.
		AudioListener.volume = MainScreenUI.isSoundOn?1:0;
		
		// btnMaterial is a material asset, so every renderer that uses it shows the new icon.
		btnMaterial.mainTexture = soundTexture;
	}
	private Accessories current = Accessories.NONE;
}
