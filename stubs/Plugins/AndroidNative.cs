// Stand-in for the Android native ads plug-in (AdMob controller, banner, notifications, share intent, FLE events): prints each action.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE
{
    public delegate void EventHandlerFunction();

    public class EventDispatcher : MonoBehaviour
    {
        Dictionary<string, EventHandlerFunction> listeners = new Dictionary<string, EventHandlerFunction>();

        public void addEventListener(string eventName, EventHandlerFunction handler)
        {
            EventHandlerFunction h;
            listeners.TryGetValue(eventName, out h);
            listeners[eventName] = h + handler;
        }

        public void dispatch(string eventName)
        {
            EventHandlerFunction h;
            if (listeners.TryGetValue(eventName, out h) && h != null)
                h();
        }
    }
}

public class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
    static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<T>();
            }
            return _instance;
        }
    }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    public void Init(string bannerID, string interstitialID)
    {
        System.Console.WriteLine("[ads] init banner " + bannerID + " interstitial " + interstitialID);
    }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        System.Console.WriteLine("[ads] create banner " + anchor + " " + size);
        GoogleMobileAdBanner banner = new GoogleMobileAdBanner();
        // No ad is requested here: the banner always counts as loaded one frame later, unlike the
        // real SDK, whose load goes over the network and can fail.
        StartCoroutine(BannerLoaded(banner));
        return banner;
    }

    // The banner reports loaded a frame after it is made, showing itself first when ShowOnLoad is set.
    IEnumerator BannerLoaded(GoogleMobileAdBanner banner)
    {
        yield return null;
        if (banner.ShowOnLoad)
            banner.Show();
        dispatch("on_banner_ad_loaded");
    }

    public void ShowInterstitialAd()
    {
        System.Console.WriteLine("[ads] show interstitial");
        // Opened and closed fire on two frames in a row with no ad shown, whereas in the real
        // plug-in closed comes only when the user dismisses the ad.
        StartCoroutine(DispatchLater("on_interstitial_ad_opened", "on_interstitial_ad_closed"));
    }

    internal IEnumerator DispatchLater(params string[] events)
    {
        foreach (string e in events)
        {
            yield return null;
            dispatch(e);
        }
    }
}

public class GoogleMobileAdBanner
{
    public bool ShowOnLoad;

    public void Show()
    {
        System.Console.WriteLine("[ads] show banner");
    }

    public void Hide()
    {
        System.Console.WriteLine("[ads] hide banner");
    }
}

public static class AndroidNative
{
    public static void LoadInterstitialAd()
    {
        System.Console.WriteLine("[ads] load interstitial");
        AndroidAdMobController c = AndroidAdMobController.instance;
        c.StartCoroutine(c.DispatchLater("on_interstitial_ad_loaded"));
    }

    public static void ShowInterstitialAd()
    {
        AndroidAdMobController.instance.ShowInterstitialAd();
    }
}

public class AndroidNotificationManager
{
    public static readonly AndroidNotificationManager instance = new AndroidNotificationManager();

    public void CancelAllLocalNotifications()
    {
        System.Console.WriteLine("[notification] cancel all");
    }

    public void ScheduleLocalNotification(string title, string message, int seconds)
    {
        // Nothing is scheduled with the system here; the call only prints, where the real plug-in
        // posts a notification to appear later.
        System.Console.WriteLine("[notification] in " + seconds + "s: " + title + ": " + message);
    }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
    {
        System.Console.WriteLine("[share] " + message + (texture ? " (image " + texture.width + "x" + texture.height + ")" : ""));
    }
}
