/*
 * Fetches promotion entries from a web service at startup and sorts each one by display type and
 * ads type into a frame image, rotating "more" button textures, the start alert, the image popup
 * or the more popup. Awake keeps one persistent instance and adds the animation and interaction
 * components; Start runs the button animation loop, the web service request and a delayed level
 * load. Parsed elements go into ListOfPromotionElements, and Loaded turns true once a response
 * parses, which ShowDisplayType1Alert polls for. Enabling promotional interaction turns InputX off
 * and activates the raycast interaction component; disabling reverses both and fires the matching
 * callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIDALIN;
using System;
using System.Text;
using ANMiniJSON;

public class PRIDALINPromotionV2 : MonoBehaviour
{
	#region 1. VariableFields
	public enum StoreID {IOS = 1,GooglePlay = 2,Amazon = 3,Chinese = 4,Korean = 5};
	
	/// <summary>
	/// Stays null until a frame image downloads; ShowFrameIfUCan needs both this and FrameObj.
	/// </summary>
	private static Texture2D frameTexture;
	public List<PRIDALINPromotionElement> ListOfPromotionElements = new List<PRIDALINPromotionElement>();
	/// <summary>
	/// Filled by AddToMoreBtn; its count decides canShowMoreBtn and is the modulus in
	/// AnimateMoreBtn.
	/// </summary>
	private static List<Texture2D> MoreBtnTextures = new List<Texture2D>();
	/// <summary>
	/// Index into MoreBtnTextures of the texture currently on the button; wraps around in
	/// AnimateMoreBtn.
	/// </summary>
	int indexOfMoreImage = 0;
	private string webServiceURL = "https://promo-service.example/PromoService.asmx";
	private static GameObject MoreBtn;
	private static GameObject FrameObj;
	private static Renderer MoreRenderer;
	/// <summary>
	/// Running byte total of web service responses, added through AddDownloadedSize.
	/// </summary>
	public float TotalDownloaded=0;
	public static PRIDALINPromotionV2 Instance;
	/// <summary>
	/// Set only after the web service response parses without a top-level error;
	/// ShowDisplayType1Alert waits on it.
	/// </summary>
	private static bool Loaded = false;
	/// <summary>
	/// Turns true once an element with AdsType "3" arrives; until then the more button stays hidden
	/// even if textures exist.
	/// </summary>
	private static bool can__ShowMore = false;
	private bool canShowHomeAlert = true;
	private bool toShowPopupRepeat = false;
	public delegate void OnPRIDALINPromotionInteractionEnabled();
	public delegate void OnPRIDALINPromotionInteractionDisabled();
	public OnPRIDALINPromotionInteractionEnabled onPRIDALINPromotionInteractionEnabled;
	public OnPRIDALINPromotionInteractionDisabled onPRIDALINPromotionInteractionDisabled;
	/// <summary>
	/// Starts true, so the interaction component added in Awake begins disabled until
	/// EnablePromotionalInteraction runs.
	/// </summary>
	private bool isPromotionalInputDisabled = true;
	private PRIDALINPromotionv2Interaction pridalinPromotionInteraction;
	private static bool lastInputStatus;
	/// <summary>
	/// Empty marker object that exists only while promotional interaction is enabled.
	/// </summary>
	private GameObject PRIDALINPromotionFlag;
	[HideInInspector]
	public AudioClip BtnClickSound;
	#endregion
	
	#region 2. Full View
	private void ShowWebViewLinK(string link)
	{
		PRIDALINAndroidNativeBridge.Instance.ShowInWebView(link);
	}
	
	private void HideWebView()
	{
		PRIDALINAndroidNativeBridge.Instance.DestroyWebView();
	}
	
	public void ShowInWebView_Pub (string link)
	{
		ShowWebViewLinK (link);
	}
	
	
	/// <summary>
	/// Turns InputX off while a web page is showing.
	/// </summary>
	private void PageLoaded()
	{
		InputX.enabled = false;
	}
	
	/// <summary>
	/// Handles a link from the web view: "IsCancel=1" turns InputX back on, and whatever follows
	/// "RedirectURL=" is taken as a product ID. Unless the link mentions "Popup", the web view is
	/// closed and input restored before the market details page for that ID opens.
	/// </summary>
	private void LinkClicked(string link)
	{
		string redirectURL = "RedirectURL=";
		if(link.Contains("IsCancel=1"))
		{
			InputX.enabled = true;
		}
		if(link.Contains(redirectURL))
		{
			// IndexOf gives the start of the marker and adding its 12 characters points past the
			// "=", so ".../x?RedirectURL=com.a.b" yields "com.a.b".
			int indexOfRedirectURL = link.IndexOf(redirectURL) + redirectURL.Length;
			string prodID = link.Substring(indexOfRedirectURL);
			print("Prod :" + prodID);
			
			if(!link.Contains("Popup")){
				HideWebView ();	
				InputX.enabled = true;
			}
			
			Application.OpenURL("market://details?id=" + prodID);
		}
	}
	
	#endregion
	
	
	#region 3. WebView Link Passing Params to AdsVert to Track
	/// <summary>
	/// Builds the query added to web view links, for example "?DeviceType=0&amp;PkgName=&lt;bundle
	/// ID&gt;&amp;StoreID=2".
	/// </summary>
	public string WebViewLinkAppend
	{
		get{
			StringBuilder sb = new StringBuilder();
			sb.Append("?");
			sb.Append("DeviceType=" + 0);
			sb.Append("&PkgName=" + PRIDALINContants.bundleID);
			sb.Append("&StoreID=" + GetStoreID());
			return sb.ToString();
		}
	}

	#endregion
	
	#region 4. Action on this ads Btn
	/// <summary>
	/// The image popup wins if its element has DisplayType "2", then the start alert if its element
	/// does; otherwise the more popup is shown.
	/// </summary>
	public void MoreAction()
	{
		if(PRIDALINImagePopUp.Instance.currentElement.DisplayType == "2")
		{
			PRIDALINImagePopUp.Instance.Show();
			return;
		}
		
		if(PRIDALINStartAlert.Instance.AssignedElement.DisplayType == "2")
		{
			PRIDALINStartAlert.Instance.Show();
			return;
		}

		bool isShowingMore = PRIDALINMorePopUp.Instance.Show();
		print ("Action_MoreBtn" + isShowingMore);
	}
	#endregion
	
	#region 4.5 Store Related Code
	#region EditMeWhileAuthoring
	public enum AppType
	{
		Free = 0,
		Core = 1,
		Cross = 2,
		Plus = 3,
		NewsBox = 4,
		Stories = 5
	}
	
	/// <summary>
	/// True once at least one more-button texture has downloaded.
	/// </summary>
	private static bool canShowMoreBtn
	{
		get{return MoreBtnTextures.Count > 0;}
	}
	
	/// <summary>
	/// Returns 2 (GooglePlay); the value goes to the web service request and into web view links.
	/// </summary>
	public int GetStoreID ()
	{
		return (int)StoreID.GooglePlay;
	}
	#endregion
	
	public string GetIOSVersion ()
	{
		return "N/A";
	}
	
	/// <summary>
	/// Hides the more button, waits delay seconds if positive, then posts an XML request with the
	/// bundle ID, device type, store ID and saved device token. Each entry of the JSON array
	/// response is routed by DisplayType ("-1" frame, "0" more button) and separately by AdsType
	/// ("2" image popup, "1" start alert, "3" more button allowed), then appended to
	/// ListOfPromotionElements. A failing entry is skipped alone; a response that fails to parse
	/// sets err and leaves Loaded false.
	/// </summary>
	IEnumerator AccessWebService (int delay)
	{
		
		if(MoreBtn)
			MoreBtn.SetActive(false);
		
		if(delay > 0)
			yield return new WaitForSeconds(delay);
		
		PRIDALINRequestBuilder request = new PRIDALINRequestBuilder (
			PRIDALINRequestBuilder.Format.XML, "GetAllPackageDetailByPackageIDAndInsertToken");
		
		
		request.AddData("PackageID", PRIDALINContants.bundleID);
		
		int platform = 0;
		if (Application.platform == RuntimePlatform.Android)
			platform = 0;
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
			platform = 1;
		else if(Application.platform == RuntimePlatform.WP8Player)
			platform = 2;
		platform = 0;
		request.AddData("DeviceType", platform.ToString());
		
		int storeId = 1;
		#region EditMeWhileAuthoring
		storeId = GetStoreID();
		#endregion
		request.AddData("StoreID", storeId.ToString());
		// A single space is sent when OnAndroidDeviceTokenRegistered has not saved a token yet.
		string deviceToken=" ";
		if(PlayerPrefs.HasKey("DeviceToken"))
		{
			deviceToken= PlayerPrefs.GetString("DeviceToken");
		}
		request.AddData("DeviceToken", deviceToken);
		PRIDALINHttpClient client = new PRIDALINHttpClient(webServiceURL);
		
		client.SendData(request.EncodeToBytes());
		client.GetResponse((WWW www, bool success)=>{
			bool err = false;
			if(success)
			{
				AddDownloadedSize(www.bytes.Length);
				try{
					List<object> allData = (List<object>)Json.Deserialize(www.text);
					for (int i = 0;i<allData.Count ;i++)
					{
						Dictionary<string, object> item = (Dictionary<string, object>)allData[i];
						try{
							
							PRIDALINPromotionElement thiselement = new PRIDALINPromotionElement (item);
							// The DisplayType and AdsType checks are independent, so one element
							// can feed a graphic and also be assigned to a popup.
							if(thiselement.DisplayType == "-1")
							{
								AddToFrame (thiselement);
							}
							else if (thiselement.DisplayType == "0")
							{
								AddToMoreBtn (thiselement);
							}
							if(thiselement.AdsType == "2")
							{
								// A later element with the same AdsType replaces this assignment,
								// so the last one in the response wins.
								PRIDALINImagePopUp.Instance.currentElement = thiselement;
							}
							else if(thiselement.AdsType == "1")
							{
								PRIDALINStartAlert.Instance.AssignedElement = thiselement;
							}
							else if(thiselement.AdsType == "3")
							{
								can__ShowMore = true;
								ShowMoreIfUCan ();
							}
							
							ListOfPromotionElements.Add(thiselement);
							
						}catch(Exception)
						{
						}
					}
				}catch
				{
					err = true;
				}
			}
			else
			{
				err = true;
			}
			// The response is disposed and references dropped before a forced collection, whether
			// or not parsing succeeded.
			www.Dispose ();
			www = null;
			client = null;
			System.GC.Collect ();
			if(err)
			{
				
			}else
			{
				Loaded = true;
			}
		});
		
	}
	
	/// <summary>
	/// Stops any running wait first, so repeated calls do not stack; nothing starts when the
	/// network is unreachable.
	/// </summary>
	public void ShowHomeAlert()
	{
		StopCoroutine("ShowDisplayType1Alert");
		if(Application.internetReachability != NetworkReachability.NotReachable)
		StartCoroutine("ShowDisplayType1Alert");
	}
	
	/// <summary>
	/// Polls every 2 seconds until Loaded, then shows the popup for the first element with
	/// DisplayType "1" according to its AdsType and stops; if no element matches, nothing is shown.
	/// </summary>
	IEnumerator ShowDisplayType1Alert()
	{
		while(!Loaded)
		{
			yield return new WaitForSeconds(2);
		}
		for(int i=0;i<ListOfPromotionElements.Count;i++)
		{
			PRIDALINPromotionElement element = ListOfPromotionElements[i];
			if(element.DisplayType == "1")
			{
				if(element.AdsType == "1")
				{
					PRIDALINStartAlert.Instance.Show ();
				}
				else if(element.AdsType == "2")
				{
					PRIDALINImagePopUp.Instance.Show ();
				}
				else if(element.AdsType == "3")
				{
					PRIDALINMorePopUp.Instance.Show();
				}
				break;
			}
		}
	}
	#endregion //4. Store Related Code
	
	#region 5. Graphics
	/// <summary>
	/// Downloads the element's image; responses of 10 bytes or fewer are ignored. ShowFrameIfUCan
	/// runs either way, so the frame appears if a button was already registered.
	/// </summary>
	void AddToFrame (PRIDALINPromotionElement element)
	{
		PRIDALINHttpClient client = new PRIDALINHttpClient(element.Url);
		client.GetResponse((WWW www, bool success)=>{
			if(success && www.bytes.Length > 10){
				// A 1x1 placeholder; LoadImageIntoTexture resizes it to the downloaded image.
				frameTexture = new Texture2D(1,1, TextureFormat.ARGB32, false);
				www.LoadImageIntoTexture(frameTexture);
			}
			ShowFrameIfUCan ();
			www.Dispose ();
		});
	}

	/// <summary>
	/// Same download rule as AddToFrame, but each image is appended, so several DisplayType "0"
	/// elements give the button several textures to cycle.
	/// </summary>
	void AddToMoreBtn (PRIDALINPromotionElement element)
	{
		PRIDALINHttpClient client = new PRIDALINHttpClient(element.Url);
		client.GetResponse((WWW www, bool success)=>{
			if(success && www.bytes.Length > 10){
				Texture2D tex = new Texture2D(1,1, TextureFormat.ARGB32, false);
				www.LoadImageIntoTexture(tex);
				MoreBtnTextures.Add(tex);
			}
			www.Dispose ();
			ShowMoreIfUCan ();
		});
	}

	/// <summary>
	/// Runs for the object's lifetime, advancing every 3 seconds while the button is active; with 3
	/// textures the index goes 0, 1, 2, 0.
	/// </summary>
	IEnumerator AnimateMoreBtn ()
	{
		while(true)
		{
			if(MoreBtn && MoreBtn.activeInHierarchy && canShowMoreBtn)
			{
				indexOfMoreImage++;
				indexOfMoreImage = indexOfMoreImage % MoreBtnTextures.Count;
				MoreRenderer.sharedMaterial.mainTexture = MoreBtnTextures[indexOfMoreImage];
			}
			yield return new WaitForSeconds(3);
		}
	}
	
	/// <summary>
	/// Only the first call registers a button; later calls are ignored. It adds a quad at local z =
	/// 1 under the button as the frame, gives the button's "_AnimationChild" and the frame their
	/// own materials, hides the frame, then tries to show both in case downloads already finished.
	/// </summary>
	public static void SetMoreBtn (GameObject btn)
	{
		if(MoreBtn == null)
		{
			MoreBtn = btn;
			GameObject frame = GameObject.CreatePrimitive(PrimitiveType.Quad);
			// Without its collider the quad cannot be hit by Physics.Raycast.
			Destroy(frame.collider);
			frame.transform.parent = MoreBtn.transform;
			frame.transform.localPosition = new Vector3(0,0,1);
			FrameObj = frame;
			
			Material moreBtnMaterial = new Material(Shader.Find("PRIDALINPromotion/UnlitColorTransparent"));
			moreBtnMaterial.name = "MoreBtn";
			MoreRenderer = MoreBtn.transform.FindChild("_AnimationChild").renderer;
			MoreRenderer.sharedMaterial = moreBtnMaterial;
			Resources.UnloadUnusedAssets();

			Material frameMaterial = new Material(Shader.Find("PRIDALINPromotion/UnlitColorTransparent"));
			frameMaterial.name = "Frame";
			FrameObj.renderer.sharedMaterial = frameMaterial;
			Resources.UnloadUnusedAssets();
			FrameObj.SetActive(false);

			
			ShowMoreIfUCan ();
			ShowFrameIfUCan ();
		}
	}
	
	/// <summary>
	/// Needs all three: a downloaded texture, a registered button and an AdsType "3" element; shows
	/// the first texture.
	/// </summary>
	private static void ShowMoreIfUCan ()
	{
		if(canShowMoreBtn && MoreBtn && can__ShowMore)
		{
			MoreBtn.SetActive(true);
			MoreRenderer.sharedMaterial.mainTexture = MoreBtnTextures[0];
		}
	}
	
	/// <summary>
	/// Called from both SetMoreBtn and AddToFrame, so whichever finishes last makes the frame
	/// visible.
	/// </summary>
	private static void ShowFrameIfUCan ()
	{
		if(FrameObj && frameTexture)
		{
			FrameObj.renderer.sharedMaterial.mainTexture = frameTexture;
			FrameObj.SetActive(true);
		}
	}
	#endregion
	
	#region 6. Download Size
	public void AddDownloadedSize(float size)
	{
		TotalDownloaded += size; 
	}
	#endregion
	
	#region 7. A. Awake & Start
	/// <summary>
	/// Keeps the first instance across scene loads and destroys later copies before they add any
	/// components.
	/// </summary>
	void Awake()
	{
 		if (Instance == null)
		{
			Instance = this;
		}
		else if (Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
		
		gameObject.AddComponent<PRIDALINSmoothAnimation>();
		gameObject.name = "PRIDALINPromotion";
		if (pridalinPromotionInteraction == null) {
			pridalinPromotionInteraction = this.gameObject.AddComponent<PRIDALINPromotionv2Interaction>();
			PRIDALINPromotionv2Interaction.Instance = pridalinPromotionInteraction;
			// Disabled at first because isPromotionalInputDisabled starts true.
			pridalinPromotionInteraction.enabled = !isPromotionalInputDisabled;
		}
	}

	void Start ()
	{
		StartCoroutine("AnimateMoreBtn");
		// A delay of 0 sends the request without waiting.
		StartCoroutine("AccessWebService", 0);
		StartCoroutine("DelayLoad");
	}
	
	/// <summary>
	/// Waits 0.6 seconds, then loads scene index 1 asynchronously; this object survives through
	/// DontDestroyOnLoad.
	/// </summary>
	IEnumerator DelayLoad()
	{
		yield return new WaitForSeconds(0.6f);
		yield return Application.LoadLevelAsync(1);
	}
	#endregion
	
	#region 7. B. Process Alert TokenID For AndroidGPush

	/// <summary>
	/// Stores the push token so the next AccessWebService request sends it.
	/// </summary>
	void OnAndroidDeviceTokenRegistered(string tokenString)
	{
		print ("Unity : OnAndroidDeviceTokenRegistered");
		PlayerPrefs.SetString("DeviceToken",tokenString);
       	PlayerPrefs.Save();
	}
	#endregion
	public void EnableHomeAlert ()
	{
	}
	
	public bool CanShowHomeAlert
	{
		get{return canShowHomeAlert;}
	}
	
	public void ConsumeHomeAlert ()
	{
		toShowPopupRepeat = false;
	}
	
	#region enable disable promotional interaction
	public bool IsPromotionalInputDisabled
	{
		get{return isPromotionalInputDisabled;}
	}
	
	/// <summary>
	/// Does nothing if already enabled. Otherwise points the interaction component's raycasts at
	/// the given camera, enables it, turns InputX off, fires the enabled callback and recreates the
	/// flag object.
	/// </summary>
	public void EnablePromotionalInteraction(Camera AssignedCamera)
	{
		if(isPromotionalInputDisabled)
		{
			isPromotionalInputDisabled = false;
			if(pridalinPromotionInteraction == null)
			{
				pridalinPromotionInteraction = this.gameObject.AddComponent<PRIDALINPromotionv2Interaction>();
			}
			pridalinPromotionInteraction.assignedCamera = AssignedCamera;
			pridalinPromotionInteraction.enabled = !isPromotionalInputDisabled;
			
			InputX.enabled = false;
			if(onPRIDALINPromotionInteractionEnabled != null)
			{
				onPRIDALINPromotionInteractionEnabled();
			}
			
			if(PRIDALINPromotionFlag)
			{
				Destroy (PRIDALINPromotionFlag);
			}
			PRIDALINPromotionFlag = new GameObject("PRIDALINPromotionFlag");
		}
	}
	
	/// <summary>
	/// Mirror of EnablePromotionalInteraction: disables the component, turns InputX on, fires the
	/// disabled callback and destroys the flag; does nothing if already disabled.
	/// </summary>
	public void DisablePromotionInteraction()
	{
		if(!isPromotionalInputDisabled)
		{
			if(pridalinPromotionInteraction == null)
			{
				pridalinPromotionInteraction = this.gameObject.AddComponent<PRIDALINPromotionv2Interaction>();
			}
			isPromotionalInputDisabled = true;
			pridalinPromotionInteraction.enabled = !isPromotionalInputDisabled;
			InputX.enabled = true;
			if(onPRIDALINPromotionInteractionDisabled != null)
			{
				onPRIDALINPromotionInteractionDisabled();
			}
			
			if(PRIDALINPromotionFlag)
			{
				Destroy (PRIDALINPromotionFlag);
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Returns its argument unchanged; PRIDALINStartAlert.Action passes the store URL through it.
	/// </summary>
	public string ProcessLink (string packageID)
	{
		return packageID;
	}
}
