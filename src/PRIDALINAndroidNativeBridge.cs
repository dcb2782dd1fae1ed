/*
 * Connects Unity to Android features. A lazily created, hidden singleton that survives scene loads
 * holds an AndroidJavaClass for direct static Java calls. It wraps the AdMob controller, the
 * notification manager and the social share gate. Ad methods depend on InitAdMobAds, which
 * registers the plugin listeners and sets a static flag that the guarded ad calls check. Plugin
 * events land on private handlers, which forward to public delegate fields only when a subscriber
 * is set. Picker, web view and APK install calls go straight to the Java class created in
 * StartCall.
 */
using System;
using System.IO;
using UnionAssets.FLE;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIDALIN;

public class PRIDALINAndroidNativeBridge:MonoBehaviour {

    public void Init()
    {
        float height = PRIDALIN.UI.screenHeight;
        float width = PRIDALIN.UI.screenWidth;
    }
    
	static PRIDALINAndroidNativeBridge instance;
   
    AndroidJavaClass androidClass;
    
    /// <summary>
    /// On first access this creates the bridge on a hidden GameObject. SendMessage calls the
    /// private StartCall synchronously, so androidClass is set before Instance returns.
    /// </summary>
    public static PRIDALINAndroidNativeBridge Instance {
        get {
            if (instance == null) {
                GameObject go = new GameObject ("PRIDALINAndroidNativeBridge");
                go.hideFlags = HideFlags.HideInHierarchy;

                instance = go.AddComponent<PRIDALINAndroidNativeBridge> ();
                instance.SendMessage ("StartCall");
            }
            return instance;
        }
    }
    
	/// <summary>
	/// DontDestroyOnLoad keeps the static instance pointing at a live object across scene loads.
	/// </summary>
	private void StartCall()
	{
		androidClass = new AndroidJavaClass("com.pridalin.PRIDALINAndroidNativeBridge");
		DontDestroyOnLoad(gameObject);
	}
    /// <summary>
    /// TEST notifications
    /// </summary>
    static bool notificationShown;
    
	/// <summary>
	/// The static flag means only the first call in a session schedules anything. Later calls do
	/// nothing, even with different text.
	/// </summary>
	public void SetGameNotification(string title, string message)
    {
        if (!notificationShown)
		{
		    notificationShown = true;
		    SetNotificationOnTime( title, message, DateTime.Now.AddMinutes(1));
        }
	}
    
	private void SetNotificationOnTime(string title, string message, DateTime onTime)
    {
        // Clears all pending local notifications first, so repeated scheduling does not stack
        // duplicates.
        AndroidNotificationManager.instance.CancelAllLocalNotifications();
		
		if(Debug.isDebugBuild)
		AndroidNotificationManager.instance.ScheduleLocalNotification(title, message,10);
		
        // Each delay is i*24*60*60, the seconds in i days: i = 1 gives 86400 and i = 49 gives
        // 4233600. The loop stops before 50, so 49 are scheduled.
        for (int i = 1; i < 50; i++)
		AndroidNotificationManager.instance.ScheduleLocalNotification(title, message, i * 24*60*60);
	}
    
    /*
     * AdMob INTIALIZATION 
     */
     
	static bool adsInitDone;
	
	/// <summary>
	/// Logs an error and returns true when InitAdMobAds has not run. Each guarded method returns
	/// early on true.
	/// </summary>
	bool AdMobInitError()
	{
		if(!adsInitDone)
		{
			Debug.LogError("Call PRIDALINAndroidNativeBridge.Instance.InitAdMobAds first before using Admob Functions");
			return true;
		}
		return false;
	}
	
    /// <summary>
    /// InitAds maps BOTTOM to TextAnchor.LowerCenter and TOP to UpperCenter.
    /// </summary>
    public enum ADBannerAlignment
    {
        TOP,BOTTOM
    }
    
	public void InitAdMobAds(string bannerID, string interstitialID, ADBannerAlignment adbannerAlignment, bool showBannerAdOnLoad)
    {
        this.InitAds(bannerID, interstitialID, adbannerAlignment,showBannerAdOnLoad);
        // Set only after InitAds returns, so if InitAds throws, the guarded methods keep refusing.
        adsInitDone = true;
	}
	
	public void RequestBanner()
	{
		if(AdMobInitError())
			return;
	}
	
	public void SetTestIds(string[] testIds)
    {		
	   
	}
	
	public void ShowBannerAd()
	{
		if(AdMobInitError())
			return;
			
		// adBannerPlugin is created in InitAds, so the guard also keeps this call from running
		// before the banner exists.
		adBannerPlugin.Show();
	}
	
	public void HideBannerAd()
	{
		if(AdMobInitError())
			return;
			
		adBannerPlugin.Hide();
	}
    
	GoogleMobileAdBanner adBannerPlugin;
	GoogleMobileAdBanner adRectPlugin;
	
	static bool rectAdsSizeFetched = false;
	
	//get incase you want raw
	public static float rectAdsWidth = 300;
	public static float rectAdsHeight = 250;
    
	public static float ScreenDensity = 1f;
	
	public void ShowRectAds()
	{
	}
	
	public bool isRectAdsVisible
	{
		get
		{
			return false;
		}
	}
	
	public void HideRectAds(bool showBannerAds)
	{
	}
    
	public delegate void OnGotScreenSize(float width,float height);

	public void GetAndroidScreenSize(OnGotScreenSize onGotScreenSize)
	{
		StartCoroutine(WaitAndSendScreenSize(onGotScreenSize));
	}
	
	/// <summary>
	/// StartCoroutine runs this body up to yield break immediately, so the callback fires before
	/// GetAndroidScreenSize returns. The rect-ad size is reset to 0×0 and marked unfetched, and the
	/// callback receives UI.screenWidth and UI.screenHeight.
	/// </summary>
	IEnumerator WaitAndSendScreenSize(OnGotScreenSize onGotScreenSize)
	{
		print("*****WaitAndSendScreenSize(OnGotScreenSize onGotScreenSize)");
		
		rectAdsWidth = 0;
		rectAdsHeight = 0;
		
		rectAdsSizeFetched = false;

        print("*-*-*-*-rectAdsSize : " + rectAdsWidth + "," + rectAdsHeight + ":: rectAdsSizeFetched : " + rectAdsSizeFetched + " :: isRectAdsVisible : " + isRectAdsVisible );

		onGotScreenSize(UI.screenWidth, UI.screenHeight);
		yield break;
    }
    
	#region install external apk

	public void InstallApk(byte[] data)
	{
		// Passes the raw bytes to the Java InstallApk. androidClass exists only once StartCall has
		// run through Instance.
		androidClass.CallStatic("InstallApk",new object[]{data});
	}
    #endregion
    #region Addmob Intestisials
	/// <summary>
	/// Static readiness flag: set true after an interstitial loads and false once one opens.
	/// </summary>
	static bool IsInterstisialsAdReady;
	
	void OnInterstisialsLoaded()
	{
        // Shows the ad as soon as it loads, before setting the ready flag and raising
        // eventOnInterstitialAdLoaded.
        AndroidAdMobController.instance.ShowInterstitialAd();
        IsInterstisialsAdReady = true;
        
        OnInterstitialAdLoaded();
    }
    
	void OnInterstisialsOpen()
	{
        IsInterstisialsAdReady = false;
        OnInterstitialAdOpened();
    }
    
	public bool interstialAdAvailableToLoad
    {
        get { return IsInterstisialsAdReady; }
    }
    
	static bool lastInputXEnabled = true;
	
    /// <summary>
    /// These are public delegate fields rather than events, so assigning with = replaces any
    /// existing subscribers.
    /// </summary>
    public delegate void EventOnBannerAdLoaded();
    public EventOnBannerAdLoaded eventOnBannerAdLoaded;

    public delegate void EventOnBannerAdClosed();
    public EventOnBannerAdClosed eventOnBannerAdClosed;

    public delegate void EventOnBannerAdFailedToLoad();
    public EventOnBannerAdFailedToLoad eventOnBannerAdFailedToLoad;

    public delegate void EventOnBannerAdOpened();
    public EventOnBannerAdOpened eventOnBannerAdOpened;
	
	/// <summary>
	/// Each forwarding handler returns early when no subscriber is set, so plugin events with no
	/// listener are ignored.
	/// </summary>
	void OnBannerAdLoaded()
    {
        print("Ad Loaded");
        if (eventOnBannerAdLoaded == null) return;

        eventOnBannerAdLoaded();
    }

    void OnBannerAdClosed()
    {
        if (eventOnBannerAdClosed == null) return;

        eventOnBannerAdClosed();
    }

   
	void OnBannerAdFailedToLoad()
	{
        if (eventOnBannerAdFailedToLoad == null) return;

        eventOnBannerAdFailedToLoad();
    }

    void OnBannerAdOpened()
    {
        if (eventOnBannerAdOpened == null) return;

        eventOnBannerAdOpened();
    }
	
	#region Interstial ad events delegates

    public delegate void EventOnInterstitialAdClosed();
    public EventOnInterstitialAdClosed eventOnInterstitialAdClosed;

    public delegate void EventOnInterstitialAdFailedToLoad();
    public EventOnInterstitialAdFailedToLoad eventOnInterstitialAdFailedToLoad;

    public delegate void EventOnInterstitialAdLoaded();
    public EventOnInterstitialAdLoaded eventOnInterstitialAdLoaded;

    public delegate void EventOnInterstitialAdOpened();
    public EventOnInterstitialAdOpened eventOnInterstitialAdOpened;
    #endregion
    
    void OnInterstitialAdClosed()
    {
        if (eventOnInterstitialAdClosed != null)
            eventOnInterstitialAdClosed();
    }

    void OnInterstitialAdFailedToLoad()
    {
        if (eventOnInterstitialAdFailedToLoad == null) return;

        eventOnInterstitialAdFailedToLoad();
    }

    void OnInterstitialAdLoaded()
    {
        if (eventOnInterstitialAdLoaded == null) return;

        eventOnInterstitialAdLoaded();
    }
    
    void OnInterstitialAdOpened()
    {
        if (eventOnInterstitialAdOpened == null) return;

        eventOnInterstitialAdOpened();
    }
	
	/// <summary>
	/// The order is: Init with both IDs, create the banner, then register four interstitial and
	/// four banner listeners. The interstitial loaded and opened events go to the handlers that
	/// update IsInterstisialsAdReady; the rest go to the forwarding methods.
	/// </summary>
	void InitAds(string bannerID, string intertisialID,ADBannerAlignment adbannerAlignment,bool showBannerAdOnLoad)
    {
        AndroidAdMobController.instance.Init(bannerID,intertisialID);
        
		// Creates a SMART_BANNER anchored by the alignment. ShowOnLoad decides whether it appears
		// as soon as it loads.
		adBannerPlugin = AndroidAdMobController.instance.CreateAdBanner(adbannerAlignment == ADBannerAlignment.BOTTOM?TextAnchor.LowerCenter:TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
		adBannerPlugin.ShowOnLoad = showBannerAdOnLoad;
		
		AndroidAdMobController.instance.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
		AndroidAdMobController.instance.addEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
		AndroidAdMobController.instance.addEventListener("on_interstitial_ad_closed", OnInterstitialAdClosed);
		AndroidAdMobController.instance.addEventListener("on_interstitial_ad_failed_loading", OnInterstitialAdFailedToLoad);
		
		AndroidAdMobController.instance.addEventListener("on_banner_ad_loaded", OnBannerAdLoaded);
        AndroidAdMobController.instance.addEventListener("on_banner_ad_closed", OnBannerAdClosed);
        AndroidAdMobController.instance.addEventListener("on_banner_ad_failed_loading", OnBannerAdFailedToLoad);
        AndroidAdMobController.instance.addEventListener("on_banner_ad_opened", OnBannerAdOpened);
    }
    
	public void LoadInterstitial()
	{
	    if(AdMobInitError())
			return;
			
		// Uses AndroidNative rather than the controller set up in InitAds, but still requires
		// InitAdMobAds first.
		AndroidNative.LoadInterstitialAd();
	}
	
	public void ShowInterstitial()
	{
	    if(AdMobInitError())
			return;
			
		AndroidNative.ShowInterstitialAd();
	}
    #endregion

    public void checkMyIntOnJava(string message)
    {
        // Only the exact message "READY" triggers the Java getMyInt call. The text is written only
        // when a GUIText is attached.
        if (message == "READY")
        {
            string myIntText = androidClass.CallStatic<int>("getMyInt").ToString();

            if (guiText)
                guiText.text = "My Int: " + myIntText;
        }
    }



    public void TakeScreenShotToShare()
    {
        string path = "/mnt/sdcard/img.png";
        // On mobile, Unity saves a relative file name under persistentDataPath, which is where
        // ShareIntentImage reads img.png. The capture finishes at the end of the frame, so sharing
        // must happen later.
        Application.CaptureScreenshot("img.png");
    }

    /// <summary>
    /// LoadImage resizes the 1×1 texture to the file's size. After sharing, the texture is
    /// destroyed and unused assets and garbage are collected to free memory. ReadAllBytes throws if
    /// no screenshot exists yet.
    /// </summary>
    public void ShareIntentImage(string messageToShow)
    {
        string path = Application.persistentDataPath + "/img.png";
        Texture2D screenshot = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        byte[] bytes = File.ReadAllBytes(path);
        screenshot.LoadImage(bytes);
        AndroidSocialGate.StartShareIntent(messageToShow, messageToShow, screenshot, string.Empty);

        bytes = null;
        Destroy(screenshot);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public delegate void DidImageReceivedFromPicker(string path);

    public DidImageReceivedFromPicker didImageReceivedFromPicker;

    void ImageReceivedFromPicker(string path)
    {
        if (didImageReceivedFromPicker == null) return;

        didImageReceivedFromPicker(path);
    }

    public void ShowGalleryPicker()
    {
		androidClass.CallStatic("ShowGallery");
    }

    public void ShowCameraPicker()
    {
        androidClass.CallStatic("ShowCamera");
    }


    public void ShowInWebView(string url)
    {
        androidClass.CallStatic("ShowWebView", url);
    }
    public void DestroyWebView()
    {
        androidClass.CallStatic("DestroyWebView");
    }
}
