/*
 * Shows a pop-up of promotion entries: a crossfading banner on top and a scrollable grid of game
 * icons, two per row. Show copies the qualifying entries from PRIDALINPromotionV2, builds or
 * reuses the rows, fills their slots and works out the scroll limits, then starts the banner loop
 * and the opening animation. Update turns vertical mouse drags into a scroll target that resists
 * being pulled past its limits and snaps back on release. LateUpdate hides rows that have scrolled
 * above a cutoff. The canInteract flag blocks clicks and Close while the open and close animations
 * run, and PRIDALINPromotionElement builds each entry from a dictionary and downloads its images
 * in the background.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIDALIN;

namespace PRIDALIN {
public class PRIDALINMorePopUp : MonoBehaviour
{	
	#region Variables

	public delegate void OnPRIDALINPopUpScreenClosed();
	/// <summary>
	/// Invoked by CloseActual once the closing slide has finished and the pop-up is hidden.
	/// </summary>
	public OnPRIDALINPopUpScreenClosed onPRIDALINPopUpScreenClosed;
	private Camera ThisCamera;
	private Transform ContentParent;
	private Transform CommonParent;
	/// <summary>
	/// Passed to PRIDALINStartAlert.SetText for every icon title that PopupIconElements.Set fills.
	/// </summary>
	public float MaxMessageSize;
	/// <summary>
	/// Mouse positions are multiplied by these inverses so drag distances are fractions of the
	/// screen. They hold -1 until Init runs.
	/// </summary>
	private float ScreenWidthInverse=-1;
	private float ScreenHeightInverse=-1;
	private Vector2 StartMousePos;
	private Vector3 TargetOfScroll;
	private float ScrollSpeed=10;
	/// <summary>
	/// The code uses maxScroll as the lower bound of TargetOfScroll.y and minScroll as the upper
	/// bound. Show recomputes minScroll from the number of rows.
	/// </summary>
	public float minScroll=50f;
	public float maxScroll=1.848677f;
	private bool ValidateScroll=false;

	public List<PRIDALINPromotionElement> BannerElements=new List<PRIDALINPromotionElement>();
	public List<PRIDALINPromotionElement> ItemElements=new List<PRIDALINPromotionElement>();
	/// <summary>
	/// Vertical gap between rows. Row i is placed at the template's position plus Step*i, so row 2
	/// sits 2.859848 below the template.
	/// </summary>
	private float Step=-1.429924f;
	/// <summary>
	/// Holds two slots per row in row order: slots 0 and 1 belong to row 0, slots 2 and 3 to row 1.
	/// </summary>
	private PopupIconElements[] popIconElements;
	private List<GameObject> HorizontalElementsCreated=new List<GameObject>();
	public static PRIDALINMorePopUp Instance;
	public TextMesh Message, PopUpTitle;
	private GameObject HorizontalElementsPrefab;
	/// <summary>
	/// Index of the banner currently shown. It wraps modulo BannerElements.Count.
	/// </summary>
	private int BannerCounter;
	private Material MorePopup_UpperBanner;
	private bool canInteract;
	#endregion

	#region CUSTOM METHODS

	void OnDrawGizmos(){
	}

	/// <summary>
	/// Hiding the pop-up first turns off promotion interaction on PRIDALINPromotionV2, then
	/// deactivates the object.
	/// </summary>
	void SetActive(bool active)
	{
		if(!active){
			PRIDALINPromotionV2.Instance.DisablePromotionInteraction();
		}
		gameObject.SetActive(active);
	}

	void Init()
    {
		ScreenWidthInverse=1f/(Screen.width);
		ScreenHeightInverse=1f/(Screen.height);
		ThisCamera=transform.FindChild("Camera_PRIDALINMore").camera;
    	CommonParent = transform.FindChild("CommonParent");
		ContentParent=CommonParent.FindChild("ContentParent");
		// The scroll target starts at the content's current position, so the Lerp in Update does
		// not move the content until a drag happens.
		TargetOfScroll=ContentParent.localPosition;
    }

	/// <summary>
	/// A row whose position in CommonParent space is above y 3.240229 is deactivated and
	/// reactivated once it drops back below. SetActive is called only when the state actually
	/// changes.
	/// </summary>
	void LateUpdate(){
		for (int k = 0; k < HorizontalElementsCreated.Count; k++) {
			Transform rowTransform = HorizontalElementsCreated[k].transform;
			if(CommonParent.InverseTransformPoint(rowTransform.position).y > 3.240229f){
				if(HorizontalElementsCreated[k].activeInHierarchy){
					HorizontalElementsCreated[k].SetActive(false);
				}
			}else{
				if(!HorizontalElementsCreated[k].activeInHierarchy){
					HorizontalElementsCreated[k].SetActive(true);
				}
			}
		}	}

	void Update()
    {

		// Release sets ValidateScroll, and it stays set until the next held frame, so the
		// snap-back keeps applying after the drag ends.
		if(Input.GetMouseButtonUp(0)){
			ValidateScroll=true;
		}else
		if(Input.GetMouseButtonDown(0)){
			StartMousePos=Input.mousePosition;
			StartMousePos.x*=ScreenWidthInverse;
			StartMousePos.y*=ScreenHeightInverse;
		}
		
		if(Input.GetMouseButton(0)){
			ValidateScroll=false;
			Vector2 newMouse=Input.mousePosition;
			newMouse.x*=ScreenWidthInverse;
			newMouse.y*=ScreenHeightInverse;

			float deltaY=newMouse.y-StartMousePos.y;
			// The start point is reset every frame, so deltaY is the movement since the previous
			// frame rather than since the press.
			StartMousePos=newMouse;

			// Inside the limits a drag moves the target one to one. Past a limit the movement is
			// scaled by 1/(1+3*overshoot). Example: with the target at 1.0 and maxScroll at
			// 1.848677, range is 1/(1+2.546) ≈ 0.28.
			float range=1f;
			if(TargetOfScroll.y < maxScroll){
				range=1/(1+Mathf.Abs(TargetOfScroll.y-maxScroll)*3);
			}else if(TargetOfScroll.y > minScroll){
				range=1/(1+Mathf.Abs(TargetOfScroll.y-minScroll)*3);
			}
			TargetOfScroll.y+=deltaY*ScrollSpeed*range;
		}

		if(ValidateScroll){
			if(TargetOfScroll.y < maxScroll){
				TargetOfScroll.y=maxScroll;
			}else
			if(TargetOfScroll.y > minScroll){
				TargetOfScroll.y=minScroll;
			}
		}

		// Each frame the content covers a deltaTime*10 share of the remaining distance, which at
		// 60 fps is about a sixth.
		ContentParent.localPosition = Vector3.Lerp(ContentParent.localPosition, TargetOfScroll, Time.deltaTime*10);
		
    }

	/// <summary>
	/// Rebuilds only when more rows are needed than exist. Otherwise the old rows and the larger
	/// popIconElements array stay, and Show hides the surplus slots with Set(null).
	/// </summary>
	void CreateScroll(int number){
		if(HorizontalElementsCreated.Count>=number){
			return;
		}

		popIconElements=null;
		System.GC.Collect();
		popIconElements=new PopupIconElements[number*2];

		for (int i = 0; i < HorizontalElementsCreated.Count; i++) {
			Destroy(HorizontalElementsCreated[i]);
		}
		HorizontalElementsCreated.Clear();

		if(!HorizontalElementsPrefab){
			// The template row is looked up only once. It is deactivated after cloning so it never
			// shows, and each clone is activated explicitly.
			HorizontalElementsPrefab=transform.FindChild("CommonParent").FindChild("ContentParent").FindChild("HorizontalElements").gameObject;
		}
		int popIconElementsCounter=0;
		for (int i = 0; i < number; i++) {
			GameObject GameInstance=(GameObject)Instantiate(HorizontalElementsPrefab);
			GameInstance.transform.parent=HorizontalElementsPrefab.transform.parent;
			GameInstance.name=HorizontalElementsPrefab.name+"_"+i;
			GameInstance.transform.localPosition=HorizontalElementsPrefab.transform.localPosition+Vector3.up*Step*i;
			GameInstance.SetActive(true);
			HorizontalElementsCreated.Add(GameInstance);

			for (int j = 0; j < 2; j++) {
				// Each row's two slots come from its children Content_1 and Content_2.
				Transform t= GameInstance.transform.FindChild("Content_"+(j+1));
				popIconElements[popIconElementsCounter]=new PopupIconElements(t);
				popIconElementsCounter++;
			}
		}
		HorizontalElementsPrefab.SetActive(false);
		Resources.UnloadUnusedAssets();
	}

    void Start()
    {
        // Keeps a single instance: a later duplicate destroys itself before it sets anything up.
        // The survivor persists across scene loads and starts hidden.
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

		PopUpTitle.text=" Enjoy Northwind Studio's Games";
		DontDestroyOnLoad(gameObject);
        Init();
		SetActive(false);
    }

	/// <summary>
	/// A shader fade goes from the texture in _From to the one in _Target as _Factor ramps from 0
	/// to 1 over one second. On the very first pass both textures are the same banner, so nothing
	/// fades. Each banner is then held for 4 seconds. The loop ends once the object is inactive or
	/// BannerElements is empty.
	/// </summary>
	IEnumerator AnimateBannerElements(){
		if(!MorePopup_UpperBanner){
			MorePopup_UpperBanner=transform.FindChild("CommonParent").FindChild("MorePop_Action_UpperBanner").renderer.sharedMaterial;
		}
		while(gameObject.activeInHierarchy && BannerElements.Count>0){
			MorePopup_UpperBanner.SetFloat("_Factor",0);
			// The shared material keeps _From between openings, so a later opening fades from the
			// last banner shown.
			if(MorePopup_UpperBanner.GetTexture("_From") == null){
				MorePopup_UpperBanner.SetTexture("_From",BannerElements[BannerCounter].Banner_Texture);
				MorePopup_UpperBanner.SetTexture("_Target",BannerElements[BannerCounter].Banner_Texture);
			}else{
				Texture2D LastTexture=(Texture2D)MorePopup_UpperBanner.GetTexture("_Target");
				MorePopup_UpperBanner.SetTexture("_From",LastTexture);
				MorePopup_UpperBanner.SetTexture("_Target",BannerElements[BannerCounter].Banner_Texture);
				float timeStarted = Time.time;
				float diff=0;
				while((diff=Time.time-timeStarted)<1){
					MorePopup_UpperBanner.SetFloat("_Factor",diff);
					yield return new WaitForEndOfFrame();
				}
			}
			yield return new WaitForSeconds(4);
			BannerCounter++;
			// With 3 banners the index runs 0, 1, 2, 0.
			BannerCounter=BannerCounter%BannerElements.Count;
		}
	}

	void ShowInWebView(PRIDALINPromotionElement element){
		PRIDALINPromotionV2.Instance.ShowInWebView_Pub(element.Url+PRIDALINPromotionV2.Instance.WebViewLinkAppend);
		System.GC.Collect();
	}

	/// <summary>
	/// Does anything only while PRIDALINPromotionV2.IsPromotionalInputDisabled is true. It returns
	/// false when that flag is off or when no banner or item qualifies. Entries whose textures have
	/// not finished downloading are skipped.
	/// </summary>
	public bool Show(){
		if(PRIDALINPromotionV2.Instance.IsPromotionalInputDisabled){
			BannerElements.Clear();
			ItemElements.Clear();
			for (int i = 0; i < PRIDALINPromotionV2.Instance.ListOfPromotionElements.Count; i++) {
				PRIDALINPromotionElement element=PRIDALINPromotionV2.Instance.ListOfPromotionElements[i];
				if(element.IsBanner && element.Banner_Texture){
					BannerElements.Add(element);
				}
				if(element.AdsType=="3" && element.ImageLogo_Texture){
					if(element.IsHTMLView){
						// A type "3" entry marked as an HTML view makes Show return true at once,
						// without opening the pop-up.
						return true;
					}
					ItemElements.Add(element);
				}
			}
			
			if(BannerElements.Count>0 || ItemElements.Count>0){
				PRIDALINPromotionV2.Instance.EnablePromotionalInteraction(ThisCamera);
				SetActive(true);
				StartCoroutine(AnimateBannerElements());
				
				int pairs=ItemElements.Count;
				
				// Rounds up to whole rows: 7 items give 3+1 = 4 rows.
				pairs=pairs/2+pairs%2;
				CreateScroll(pairs);
				// Slots beyond the item count are hidden. For example, 7 items in 8 slots leave
				// the last slot off.
				for (int j = 0; popIconElements != null && j < popIconElements.Length; j++) {
					if(j<ItemElements.Count){
						popIconElements[j].Set(ItemElements[j]);
					}else{
						popIconElements[j].Set(null);
					}
				}
				
				// Five rows or fewer leave no scroll range. Each extra row adds -Step: with 7 rows
				// the upper bound becomes 1.848677+2*1.429924 = 4.708525.
				if(pairs-5>0){
					minScroll=maxScroll+(pairs-5)*-1*Step;
				}else{
					minScroll=maxScroll;
				}
				
				// Ads are hidden while the pop-up is open. CloseActual shows them again.
				PRIDALINAdManager.ShowAds(false);
				StartCoroutine(AnimateToOpen());
				
				return true;
				
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Slides CommonParent in from below. Each row starts at the template position pushed forward
	/// 0.5*i and animates to its laid-out position, with a last argument of 0.5+0.1*i. Clicks are
	/// enabled only after 2 seconds.
	/// </summary>
	IEnumerator AnimateToOpen(){
		this.canInteract=false;
		PRIDALINSmoothAnimation.Instance.Animate(CommonParent, new Vector3(0,-10.9739f,0.8257318f), new Vector3(0,-0.1203156f,0.8257318f), 10, 0);
		for (int i = 0; i < HorizontalElementsCreated.Count; i++) {
			PRIDALINSmoothAnimation.Instance.Animate(HorizontalElementsCreated[i].transform,HorizontalElementsPrefab.transform.localPosition+Vector3.forward*i*0.5f, HorizontalElementsCreated[i].transform.localPosition, 10, 0.5f+0.1f*i);
		}		yield return new WaitForSeconds(2);
		this.canInteract=true;
	}

    public void Close()
    {
		// Ignored while an animation runs. The scroll is reset to its lower bound at once, before
		// the slide-out starts.
		if(canInteract){
			TargetOfScroll.y=maxScroll;
			ContentParent.localPosition=TargetOfScroll;
			StartCoroutine(CloseActual());
		}
    }

	/// <summary>
	/// Blocks interaction, slides the panel down, and after one second re-enables interaction,
	/// hides the pop-up, raises the closed callback and restores ads.
	/// </summary>
	IEnumerator CloseActual(){
		this.canInteract=false;
		PRIDALINSmoothAnimation.Instance.Animate(CommonParent, new Vector3(0,-0.1203156f,0.8257318f), new Vector3(0,-10.9739f,0.8257318f), 10, 0);
		yield return new WaitForSeconds(1);
		this.canInteract=true;
		if(canInteract){
			SetActive(false);
		}
		
		if (onPRIDALINPopUpScreenClosed != null)
			onPRIDALINPopUpScreenClosed();
		PRIDALINAdManager.ShowAds(true);
	}

   /// <summary>
   /// clickedOn is the name of the clicked object. Icon slots carry their store URL after a '$'
   /// (see PopupIconElements.Set). If a name has no '$', the split fails, the exception is
   /// swallowed and nothing opens.
   /// </summary>
   public void ProcessInteraction(string clickedOn)
    {
		if(!this.canInteract){
			return;
		}
		

		if(clickedOn =="MorePop_Action_UpperBanner"){
			string urlToOpen=PRIDALINPromotionV2.Instance.ProcessLink(BannerElements[BannerCounter].StoreURL);
			Application.OpenURL(urlToOpen);
		}else if(clickedOn.Contains("MorePop_Action_IconElements")){
			try{
				string urlBefore=clickedOn.Split('$')[1];
				string urlToOpen=	PRIDALINPromotionV2.Instance.	ProcessLink(urlBefore);  
				Application.OpenURL(urlToOpen);
			}catch{}
		}
    }

	#endregion
}

/// <summary>
/// Holds the parts of one icon slot. The parameterless constructor exists for serialization.
/// </summary>
[Serializable]
public class PopupIconElements
{
	public Transform Button;
	public Renderer GameIcon;
	public TextMesh GameTitle;
	public Transform mainTransform;
	public PopupIconElements(){
	}

	public PopupIconElements(Transform t){
		mainTransform=t;
		Button=t.FindChild("GameDownload");
		GameIcon=t.FindChild("GameIcon").renderer;
		GameTitle=t.FindChild("GameTitle").GetComponent<TextMesh>();
	}

	/// <summary>
	/// A null entry hides the slot. Otherwise the store URL is written into the object's name so
	/// ProcessInteraction can read it back. Each call creates a new material for the logo.
	/// </summary>
	public void Set(PRIDALINPromotionElement element){
		if(element==null){
			mainTransform.gameObject.SetActive(false);
			return;
		}
		mainTransform.gameObject.SetActive(true);
		mainTransform.name="MorePop_Action_IconElements$"+element.StoreURL;
		GameTitle.text=element.GameName;
		PRIDALINStartAlert.Instance.SetText(GameTitle, 	PRIDALINMorePopUp.Instance.MaxMessageSize);

		Material m=new Material(Shader.Find("Unlit/Transparent"));
		m.mainTexture=element.ImageLogo_Texture;
		m.name=Button.name;
		GameIcon.sharedMaterial=m;
	}

}
}

[Serializable]
public class PRIDALINPromotionElement{
	
	public string PackageID;
	public string DisplayType;
	public string AdsType;
	public string Url;
	public string ButtonColor;
	public string ButtonTextColor;
	public string ButtonText;
	public string HeaderColor;
	public string HeaderTextColor;
	public string BackgroundColor;
	public string BackgroundTextColor;
	public string BackgroundMessage;
	public string GameName;
	public string PackageName;
	public string ImageURL;
	public string ImageLogoURL;
	public string BannerImageURL;
	public Texture2D Image_Texture;
	public Texture2D ImageLogo_Texture;
	public Texture2D Banner_Texture;
	public bool IsBanner;
	public bool IsHTMLView;
	public string StoreURL;
	public bool IsStoreORLink;
	public float RefreshSecond;

	/// <summary>
	/// Keys are read in order. A missing required key throws, and the outer catch leaves every
	/// later field at its default, with no downloads started. PackageID, IsStoreORLink,
	/// RefreshSecond and PackageName are individually optional. Images are fetched only for
	/// non-HTML entries: the banner if IsBanner, ImageURL for type "2", and the logo for type "3",
	/// each only when its URL is longer than 5 characters.
	/// </summary>
	public PRIDALINPromotionElement(Dictionary<string,object> DicEnvelop){
		try{
			try{
				PackageID=SafeString(DicEnvelop["PackageID"]);
			}catch{}
			DisplayType=SafeString(DicEnvelop["DisplayType"]);
			AdsType=SafeString(DicEnvelop["AdsType"]);
			Url=SafeString(DicEnvelop["Url"]);
			ButtonColor=SafeString(DicEnvelop["ButtonColor"]);
			ButtonTextColor=SafeString(DicEnvelop["ButtonTextColor"]);
			ButtonText=SafeString(DicEnvelop["ButtonText"]);
			HeaderColor=SafeString(DicEnvelop["HeaderColor"]);
			HeaderTextColor=SafeString(DicEnvelop["HeaderTextColor"]);
			BackgroundColor=SafeString(DicEnvelop["BackgroundColor"]);
			BackgroundTextColor=SafeString(DicEnvelop["BackgroundTextColor"]);
			BackgroundMessage=SafeString(DicEnvelop["BackgroundMessage"]);
			GameName=SafeString(DicEnvelop["GameName"]);
			StoreURL=SafeString(DicEnvelop["StoreURL"]);
			try{
				// Matches only the exact lowercase "true", while IsBanner and IsHTMLView lowercase
				// their value first.
				IsStoreORLink=DicEnvelop["IsStoreORLink"].ToString()=="true";
			}catch{}
			try{
				RefreshSecond=float.Parse(DicEnvelop["RefreshSecond"].ToString());
			}catch{}
			try{
				PackageName=SafeString(DicEnvelop["PackageName"]);
			}catch{}
			ImageURL=SafeString(DicEnvelop["ImageURL"]);
			ImageLogoURL=SafeString(DicEnvelop["ImageLogoURL"]);
			BannerImageURL=SafeString(DicEnvelop["BannerImageURL"]);
			IsBanner=SafeString(DicEnvelop["IsBanner"]).ToLower()=="true";
			IsHTMLView=SafeString(DicEnvelop["IsHTMLView"]).ToLower()=="true";
			if(!IsHTMLView){
				if(IsBanner && BannerImageURL!=null && BannerImageURL.Length>5){
					AssignTexture(BannerImageURL,3);
				}
				if(AdsType=="2" && ImageURL!=null && ImageURL.Length>5){
					AssignTexture(ImageURL,1);
				}
				if(AdsType=="3" && ImageLogoURL!=null && ImageLogoURL.Length>5){
					AssignTexture(ImageLogoURL,2);
				}
			}
		}catch{
		}
	}

	private string SafeString(object data){
		if(data==null){
			return null;
		}
		return data.ToString();
	}

	/// <summary>
	/// toTex selects the target: 1 is Image_Texture, 2 is ImageLogo_Texture, 3 is Banner_Texture.
	/// The field stays null until a successful response longer than 10 bytes arrives. The
	/// downloaded size is counted even for shorter responses, and the WWW object is disposed in
	/// every case.
	/// </summary>
	private void AssignTexture(string URL, int toTex){
		PRIDALINHttpClient client=new PRIDALINHttpClient(URL);
		client.GetResponse(delegate(WWW www, bool success) {
			if(success){
				PRIDALINPromotionV2.Instance.AddDownloadedSize(www.bytes.Length);
				if(www.bytes.Length>10){
					if(toTex==1){
						Image_Texture=new Texture2D(1,1,TextureFormat.ARGB32,false);
						www.LoadImageIntoTexture(Image_Texture);
					}else if(toTex==2){
						ImageLogo_Texture=new Texture2D(1,1,TextureFormat.ARGB32,false);
						www.LoadImageIntoTexture(ImageLogo_Texture);
					}else if(toTex==3){
						Banner_Texture=new Texture2D(1,1,TextureFormat.ARGB32,false);
						www.LoadImageIntoTexture(Banner_Texture);
					}
				}
			}
			www.Dispose();
		});
	}
}

public class IOSPush : UnityEngine.MonoBehaviour
{
}
