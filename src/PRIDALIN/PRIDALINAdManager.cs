/*
 * Keeps one ad manager object alive across scenes and passes the ad IDs and banner position to a
 * native bridge, which loads, shows and hides the ads. Awake names the object, starts the bridge,
 * saves the orientation to PlayerPrefs and calls AwakeDelay. AwakeDelay keeps a single instance
 * and starts the ads only once per run. The static methods call the bridge singleton directly, and
 * setting isAdRemoved saves a flag and hides the banner when it is set to true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDALIN
{
    public class PRIDALINAdManager : MonoBehaviour
    {
        public string AdMobID = "YOUR_ADMOB_ID";
        public string InterstitialID = "YOUR_ADMOB_ID";
        public static PRIDALINAdManager Instance;
        public AdPosition adPosition = AdPosition.BOTTOM;
        public enum AdPosition
        {
            TOP = 0,
            BOTTOM = 1,
        }

        private static bool isRectAdsVisible = false;
        private static int orientation = -1;
        /// <summary>
        /// Reads the orientation from a text resource once and caches it in the static field, where
        /// -1 means not yet read; any text other than the one matched gives 1.
        /// </summary>
        public static int GetOrientation()
        {
			if (orientation == -1) 
			{
				TextAsset orientationFile = Resources.Load<TextAsset> ("PRIDALINData/GameOrientation");
				if (orientationFile.text == "MA==")
					orientation = 0;
				else
					orientation = 1;
				// The asset is unloaded once its value is cached, because only the cached int is
				// used after this.
				Resources.UnloadAsset (orientationFile);
			}
            return orientation;
        }

        private static AdPosition _adPosition;
        private static string _adMobBannerID;
        private static string _adMobIntertialID;
        private static bool isAndroidAdsVisible = false;
        public static bool isAdCalled = false;

        /// <summary>
        /// Waits in ten-second steps while the device reports no network, and finishes as soon as
        /// any connection is reachable.
        /// </summary>
        public IEnumerator CheckInLoop()
        {
            while (Application.internetReachability == NetworkReachability.NotReachable)
            {
                yield return new WaitForSeconds(10);
            }
        }


        public void ShowRectAds()
        {
        }

        public void HideRectAds(bool showBannerAds)
        {
        }

        private static bool isBugReporterVisible = false;

        static string[] ListOfAllTestIds = new string[]  
        {  
            "131f5395f99a86c6907475602485bab9",  
            "a171247399bd5000005ddeb40d76217d",  
            "8f6f8d090c1e79a46b14afac319c9f83",  
            "1d53ead9956005c468b4484964c86bb4",  
            "6379f48c297b38d1426434a50f6dff81",  
            "9a3ae4998c4799f058c80f232d6eedd5",  
            "fd46f5433d14fd46ab968e58c9500b48",  
            "8bd050424bc26c7c2d64c92cc20261d9",  
            "8803f8161f66e7fc810a7ae74e4e8941",  
            "655a13d6bdf475bfa045a57db897a9c2",  
            "9e1812b0174b8f819f254756ae0ffd57",  
            "2d9b1e90f9224712fe2741622b9ba371",  
            "29e9060b68ab8ac2370e097dcfadd15d",  
            "9fb9a4da509efb2bb418c282a85f790f",  
            "d08ee79738e030abb2f915b85182000b",  
            "1b2cc388f73dcc651ba0033ffbd31074",  
            "ec1dc98545565f4464911f79aeafc9a1",  
            "1c2a3f17dce558dc798a5f0fc8900b32",  
            "71084807b6010841999491d128a64e60",  
            "5c3163b99fbd38040639a67d1f907199",  
            "32f4c3bb012444cd222285802fa3209c",  
            "7fb2e791e9cf07202948f62bc1706f51"
        };


        private void Awake()
        {
			print("******1awake ad ");
            gameObject.name = "PRIDALINAdManager";
			PRIDALINAndroidNativeBridge.Instance.Init();
			print("******2awake ad init ");
            PlayerPrefs.SetInt("Orientation", GetOrientation());
            PlayerPrefs.Save();
			print("******3awake ad init ");
            AwakeDelay();
        }

        void AwakeDelay()
        {
			// A second manager destroys its own object and stops here, so only the first instance
			// sets up ads and is kept across scene loads by DontDestroyOnLoad below.
			if (Instance == null)
				Instance = this;
			else if (Instance != this) {
                Destroy(gameObject);
                return;
            }


            // isAdCalled is static, so ad setup runs at most once per app run, whatever scene
            // loads the manager.
            if(isAdCalled)
                return;

            isAdCalled = true;
            if (isAdRemoved)
                return;


            Debug.Log("*******Unity Calling Start");
            PRIDALINAndroidNativeBridge.Instance.InitAdMobAds(AdMobID,InterstitialID, adPosition == AdPosition.BOTTOM ? PRIDALINAndroidNativeBridge.ADBannerAlignment.BOTTOM : PRIDALINAndroidNativeBridge.ADBannerAlignment.TOP,true);
			
            isAndroidAdsVisible = true;
            DontDestroyOnLoad(this.gameObject);
        }


        public static void LoadGoogleInterstisialDelay()
        {
            if (isAdRemoved)
                return;

			PRIDALINAndroidNativeBridge.Instance.LoadInterstitial();
        }

		private static void ShowGoogleInterstisial()
		{
			if (isAdRemoved)
				return;

			PRIDALINAndroidNativeBridge.Instance.ShowInterstitial ();
		}

        public static bool isVisible
        {
            get { return isAndroidAdsVisible; }
        }

        /// <summary>
        /// Shows the banner only when asked to and when neither the ad-removal flag nor the
        /// bug-reporter flag is set; in every other case it hides the banner, so ShowAds(true) can
        /// still hide it.
        /// </summary>
        public static void ShowAds(bool doShow)
        {
            if (doShow && !isAdRemoved && !isBugReporterVisible)
            {
				PRIDALINAndroidNativeBridge.Instance.ShowBannerAd ();
            }
            else
            {
				PRIDALINAndroidNativeBridge.Instance.HideBannerAd ();
            }
        }

		public static bool isAdRemoved
		{
			set
			{
                // The PlayerPrefs value 999 marks ads as removed and 0 marks them as kept; each
                // value is saved at once so it survives a restart.
                bool val = value;
				if (val) {
                    PlayerPrefs.SetInt ("RemoveAd", 999);
                    PlayerPrefs.Save ();
                    ShowAds (false);
                } else {
                    PlayerPrefs.SetInt ("RemoveAd", 0);
                    PlayerPrefs.Save ();
                }
			}
			get { 
                return false;
            }
		}
    }
}
