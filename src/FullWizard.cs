/*
 * Runs the photo-face screen. At start it shows either the camera button or the gallery button,
 * depending on the static Source, then subscribes to the native picker event and opens the picker
 * straight away. A picked file is loaded, decoded again, shrunk by ResizeTexture to half the
 * screen height and handed to SetTextures, which puts it on both the Face object and the OtherFace
 * object. Update then lets a single touch lock onto OtherFace by raycast and drag it. The action
 * methods play the button sound before their delayed scene calls.
 */
using UnityEngine;

public class FullWizard : MonoBehaviour {
	
	
	Transform OtherFace;
	/// <summary>
	/// 0 selects the camera picker and camera button; any other value, including the default -1,
	/// selects the gallery.
	/// </summary>
	public static int Source = -1;
	public GameObject GalleryBtn,CameraBtn;
	public AudioClip SoundButton;
	public GameObject BG_Front;
	
	/// <summary>
	/// Keeps the aspect ratio while capping the longer side at maxSize, and never enlarges; a
	/// square image takes the else branch. Example: 1920x1080 with maxSize 540 gives w 540 and h
	/// round(540*1080/1920) = 304. Each output pixel is sampled bilinearly at i/w, j/h, into a new
	/// ARGB32 texture without mipmaps.
	/// </summary>
	public static Texture2D ResizeTexture(Texture2D tex,int maxSize)
	{
		int w=tex.width,h=tex.height;
		
		if(tex.width>tex.height)
		{
			w=(maxSize<w?maxSize:w);
			h=Mathf.RoundToInt((float)w * tex.height / tex.width);
		}
		else
		{	h=(maxSize<h?maxSize:h);
			w=Mathf.RoundToInt((float)h * tex.width / tex.height);
		}
		
		Texture2D newTex=new Texture2D(w,h,TextureFormat.ARGB32,false);
		for(int i=0;i<w;i++)
		for(int j=0;j<h;j++)
		{
			newTex.SetPixel(i,j,tex.GetPixelBilinear((float)i/w,(float)j/h));
		}
		newTex.Apply();
		
		return newTex;
	}
	
	
	void OnDestroy()
	{
		PRIDALINAndroidNativeBridge.Instance.didImageReceivedFromPicker -= didImageReceivedFromPicker;
	}
	
	/// <summary>
	/// The texture read from the file URL is encoded to PNG and loaded into a fresh ARGB32 texture.
	/// That copy is shrunk to half the screen height and destroyed once ResizeTexture has made its
	/// own copy.
	/// </summary>
	void didImageReceivedFromPicker(string path)
	{
  		WWW www = new WWW("file://"+path);
		while(!www.isDone)
			{}
		
		var rawData = www.texture.EncodeToPNG();
		Texture2D decoded = new Texture2D(1,1,TextureFormat.ARGB32,false);
        decoded.LoadImage(rawData);
        decoded.Apply();
		Texture2D resized = ResizeTexture(decoded,(int)(Screen.height*0.5f));
		
		Destroy(decoded);
		
        SetTextures(resized);
        www.Dispose();
		Resources.UnloadUnusedAssets();
        
    }
	
	
	void OnAlertDismissed(object sender, System.EventArgs e) {
		LoadingScreen.LoadLevel("MenuScreen");
    }

    void OnMediaCancelled(object sender, System.EventArgs e) {
		print("Image pick cancelled.");
    }

	public Camera cam;
	bool isOtherFaceLocked;
	Vector2 lastMousePos;
	
	// Use this for initialization
	void Start () {
		if(GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.Add(new GALevel("RealFaceMaskScreen"));
		}
		
		PRIDALINAndroidNativeBridge.Instance.didImageReceivedFromPicker += didImageReceivedFromPicker;
		
		// Shows only the button that matches the picker ImagePicker will open.
		if(Source==0)
		{
			CameraBtn.SetActive(true);
			GalleryBtn.SetActive(false);
		}
		else
		{
			CameraBtn.SetActive(false);
			GalleryBtn.SetActive(true);
		}
		
		PRIDALIN.UIControls.SetCamera(cam);
		PRIDALIN.UIControls.InRect = new Rect(0,0,1,1);
		
		// Update compares raycast hits against this transform, so it must be found before the
		// first frame.
		OtherFace = GameObject.Find("OtherFace").transform;
		
		ImagePicker();
		
	}
	
	public void Action_Home()
	{
		PRIDALIN.SoundPlayer.Play2DSound(SoundButton,1);
		PRIDALIN.TouchDragManager.Instance.RemoveAllDragListeners();
		Invoke("DelayLoadLevel",0.5f);
	}
	
	void Action_LevelScreen()
	{
		PRIDALIN.TouchDragManager.Instance.RemoveAllDragListeners();
		PRIDALIN.SoundPlayer.Play2DSound(SoundButton,1);
		// Static flag set before the same 0.5 s delayed MenuScreen load that Action_Home uses.
		MainScreenUI.toLoadLevelScreen = true;
		Invoke("DelayLoadLevel",0.5f);
	}
	
	void DelayLoadLevel()
	{
		LoadingScreen.LoadLevel("MenuScreen");
	}
	
	/// <summary>
	/// Action_Camera and Action_Gallery both call ImagePicker, which chooses by Source rather than
	/// by which button was pressed.
	/// </summary>
	void Action_Camera()
	{
		PRIDALIN.SoundPlayer.Play2DSound(SoundButton,1);
		ImagePicker();
	}
	
	void Action_Gallery()
	{
		PRIDALIN.SoundPlayer.Play2DSound(SoundButton,1);
		ImagePicker();
	}
	
	void ImagePicker()
	{
		if(Source==0)
		{
			PRIDALINAndroidNativeBridge.Instance.ShowCameraPicker();	
		}
		else
		{
			PRIDALINAndroidNativeBridge.Instance.ShowGalleryPicker();	
		}
	}
	
	public void Action_GoBack()
	{
		PRIDALIN.SoundPlayer.Play2DSound(SoundButton,1);
		
		BG_Front.SetActive(true);
		// ActualGoBack runs 0.5 s after BG_Front is shown and sends MakeTrue to the object named
		// RecordOtherFace.
		Invoke("ActualGoBack",0.5f);
	}
	
	void ActualGoBack()
	{
		GameObject.Find("RecordOtherFace").SendMessage("MakeTrue");
	}
	
	void Update () {
		
		bool mouseUp = PRIDALIN.InputX.GetMouseButtonUp (0);
		
		// When touch data is missing or more than one finger is down, the whole frame is skipped,
		// including button input processing.
		if(PRIDALIN.InputX.touches == null || PRIDALIN.InputX.touches.Length > 1)
			return;
				
		// Release is checked first, so the lock ends on mouse-up; a press locks only when the ray,
		// up to 100 units long, hits OtherFace itself.
		if(mouseUp)
		{
			isOtherFaceLocked = false;
		}
		else if(!isOtherFaceLocked && PRIDALIN.InputX.GetMouseButtonDown(0))
		{
		
			RaycastHit hitt;
			if (Physics.Raycast(cam.ScreenPointToRay(PRIDALIN.InputX.mousePosition), out hitt, 100)) 
			{
				if(hitt.transform == OtherFace)
				{
					
					lastMousePos = PRIDALIN.InputX.mousePosition;
					isOtherFaceLocked = true;
				}
			}
		}
		else if(isOtherFaceLocked && PRIDALIN.InputX.GetMouseButton (0))
		{
			Vector2 pos = PRIDALIN.InputX.mousePosition;
			// Pixel movement since the last frame is scaled by PRIDALIN.UI's inverse screen sizes and
			// by speed 10, then added to world x and y. Moving lastMousePos forward makes each
			// frame apply only its own delta.
			Vector2 offset = pos - lastMousePos;
			
			offset.x *= PRIDALIN.UI.inverseScreenWidth;
			offset.y *= PRIDALIN.UI.inverseScreenHeight;
			Vector3 newPos = OtherFace.position; 
			float speed = 10;
				newPos.x += offset.x*speed;
			newPos.y += offset.y*speed;
				OtherFace.position = newPos;
				lastMousePos = pos;
			}
			
			PRIDALIN.ButtonXExtension.ProcessInput(this,cam);
		
	}
	
	
	
   public static  void SetTextures(Texture2D tex)
	{
		GameObject.Find("Face").renderer.material.mainTexture = tex;
		
		GameObject OtherFaceCube = GameObject.Find("OtherFace");
		// Each call resets OtherFace to this fixed local position before rescaling.
		OtherFaceCube.transform.localPosition = new Vector3(-0.467628f,-0.02324915f,-3.624195f);
		// Camera photos are set to a -90 degree turn about z, and height is derived from width:
		// 540x304 with scale.x 1 gives scale.y 1/1.776, about 0.56. Gallery images keep scale.y and set
		// scale.x = scale.y*aspect, for example 1*1.776, about 1.78.
		if(Source==0)
		{
			OtherFaceCube.transform.localEulerAngles = Vector3.forward*-90;
			OtherFaceCube.renderer.material.mainTexture = tex;
			
			Vector3 scale = OtherFaceCube.transform.localScale;
			scale.y = scale.x/((float)tex.width/tex.height);
			OtherFaceCube.transform.localScale = scale;
		}
		else
		{
			OtherFaceCube.renderer.material.mainTexture = tex;
			
			Vector3 scale = OtherFaceCube.transform.localScale;
			scale.x = scale.y*((float)tex.width/tex.height);
			OtherFaceCube.transform.localScale = scale;
		}
		
		Resources.UnloadUnusedAssets();
	}
}
