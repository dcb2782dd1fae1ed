// The sharing screen, and the ads and phone bridge.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIDALIN;
using UnityEngine;
using Xunit;

public class SharingTests : MainGameTest
{
    /// <summary>
    /// Shared setup that opens the sharing screen through Settings and waits 3.8 seconds, the same
    /// total the first test reaches with 1.4 plus 2.4, so the screenshot exists and the screen is
    /// shown before each test's own taps.
    /// </summary>
    static void Sharing()
    {
        MainGame();
        Play("tap Settings", "wait 1", "tap M1_Share", "wait 3.8");
    }

    [Fact]
    public void ShareTakesAScreenshotAndShowsTheSharingScreen()
    {
        MainGame();
        Play("tap Settings", "wait 1", "tap M1_Share", "wait 1.4");
        // At 1.4 seconds the screen is still hidden, so this checks that it appears only after the
        // delay.
        Assert.False(Go("SharingScreen").activeSelf);
        Play("wait 2.4");
        Assert.True(File.Exists(Path.Combine(DataPath, "img.png")));
        Assert.True(Go("SharingScreen").activeSelf);
        Assert.False(Go("CharacterView").activeSelf);
        // The Facebook button ends at -95 once the screen's slide-in has finished; the back test
        // expects it moved up to y of at least 10.
        Near(new Vector3(-3, 0, -95), T("Facebook").localPosition);
        // The hardware back handler's state must switch with the screen so Android back closes
        // sharing rather than the game.
        Assert.Equal("ShareScreenUI", AndroidHardwareBack.CurrentGameStatus);
    }

    [Fact]
    public void FacebookPostsTheScreenshotAndLogOutLogsOut()
    {
        Sharing();
        Play("tap Facebook");
        // Only the first two lines are compared because the post line follows and is matched by
        // pattern below.
        Assert.Equal(new[] { "[facebook] init", "[facebook] login" }, Lines("[facebook]").Take(2));
        // The post carries a 1024x768 image here, while the Mail and Save tests compare their
        // files against Screen.width and Screen.height.
        Assert.Matches("^\\[facebook\\] post \"Halloween Kids Tailor!!!.*HalloweenKidsTailor\" caption \"Halloween Kids Tailor\" image 1024x768$", Lines("[facebook]")[2]);
        Assert.Contains("[analytics] event Sharing Action_Facebook", Output);
        Assert.True(Go("LogOut").activeSelf);
        Play("tap LogOut");
        Assert.Equal("[facebook] logout", Lines("[facebook]").Last());
        Assert.False(Go("LogOut").activeSelf);
    }

    [Fact]
    public void MailOpensAMailtoLink()
    {
        Sharing();
        Play("tap Mail");
        string url = Lines("[url]").Single();
        Assert.StartsWith("[url] mailto:?subject=Halloween%20Kids%20Tailor&body=Halloween%20Kids%20Tailor", url);
        // 12 is the length of "&attachment=", so the substring is the escaped file path, which is
        // unescaped before reading.
        string image = System.Uri.UnescapeDataString(url.Substring(url.IndexOf("&attachment=") + 12));
        Texture2D sent = new Texture2D(1, 1);
        sent.LoadImage(File.ReadAllBytes(image));
        Assert.Equal((Screen.width, Screen.height), (sent.width, sent.height));
    }

    [Fact]
    public void SaveWritesTheScreenshotToThePhotoAlbum()
    {
        Sharing();
        Play("tap Save");
        Texture2D saved = new Texture2D(1, 1);
        // Single() also asserts that exactly one PNG was written to the DCIM folder.
        saved.LoadImage(File.ReadAllBytes(Directory.GetFiles(Path.Combine(DataPath, "DCIM"), "*.png").Single()));
        Assert.Equal(new[] { Screen.width, Screen.height }, new[] { saved.width, saved.height });
    }

    // Also the bridge's screenshot share: the bridge's screenshot goes out through the share intent.
    [Fact]
    public void ShareIntentSendsTheLinkWithTheScreenshot()
    {
        Sharing();
        Play("tap Twitter");
        // Twitter goes through the generic share intent, so the expected line is the store link
        // plus the screenshot size.
        Assert.Equal(new[] { "[share] www.amazon.com/gp/mas/dl/android?p=com.eltetix.HalloweenKidsTailor (image 1024x768)" }, Lines("[share]"));
    }

    [Fact]
    public void BackHidesTheSharingScreen()
    {
        Sharing();
        // 2.1 seconds lets the hide animation finish before positions and visibility are checked.
        Play("tap BackSharing", "wait 2.1");
        Assert.False(Go("SharingScreen").activeSelf);
        Assert.True(Go("CharacterView").activeSelf);
        Assert.True(T("Facebook").localPosition.y >= 10);
        Assert.Equal("MainGame", AndroidHardwareBack.CurrentGameStatus);
    }
}

public class AdsBridgeTests : MainGameTest
{
    /// <summary>
    /// Every test reaches the same bridge instance, so event handlers added in one test stay
    /// attached to that instance.
    /// </summary>
    static PRIDALINAndroidNativeBridge Bridge => PRIDALINAndroidNativeBridge.Instance;

    /// <summary>
    /// TOP is expected to appear as UpperCenter in the create-banner log line.
    /// </summary>
    static void InitAds() =>
        Bridge.InitAdMobAds("banner-id", "interstitial-id", PRIDALINAndroidNativeBridge.ADBannerAlignment.TOP, true);

    [Fact]
    public void BannerShowsOnLoadHidesAndReportsItsEvents()
    {
        InitAds();
        int loaded = 0;
        Bridge.eventOnBannerAdLoaded += () => loaded++;
        // The loaded event fires on a host step, not inside init, so one step is needed before
        // counting.
        Host.Step();
        PRIDALINAdManager.ShowAds(false);
        PRIDALINAdManager.ShowAds(true);
        Assert.Equal(new[] { "[ads] init banner banner-id interstitial interstitial-id", "[ads] create banner UpperCenter SMART_BANNER",
            "[ads] show banner", "[ads] hide banner", "[ads] show banner" }, Lines("[ads]"));
        // Showing again after hiding does not raise a second load event.
        Assert.Equal(1, loaded);
    }

    [Fact]
    public void InterstitialLoadsThenShowsWithItsEvents()
    {
        InitAds();
        List<string> events = new List<string>();
        Bridge.eventOnInterstitialAdLoaded += () => events.Add("loaded");
        Bridge.eventOnInterstitialAdOpened += () => events.Add("opened");
        Bridge.eventOnInterstitialAdClosed += () => events.Add("closed");
        PRIDALINAdManager.LoadGoogleInterstisialDelay();
        // Four steps cover load, open and close, each raised on its own step.
        Host.Step(4);
        Assert.Equal(new[] { "loaded", "opened", "closed" }, events);
        // Skip(2) drops the init and create-banner lines, and banner re-shows are filtered out
        // since they can interleave with the interstitial.
        Assert.Equal(new[] { "[ads] load interstitial", "[ads] show interstitial" }, Lines("[ads]").Skip(2).Where(l => l != "[ads] show banner"));
        // After the show, the flag is false, so another load is not asked for.
        Assert.False(Bridge.interstialAdAvailableToLoad);
    }

    [Fact]
    public void GameNotificationIsScheduledDailyOncePerRun()
    {
        Bridge.SetGameNotification("Tailor", "Come back");
        Bridge.SetGameNotification("Tailor", "Again");
        string[] lines = Lines("[notification]");
        // One cancel line plus 49 daily entries; the second call adds nothing, so its text never
        // appears.
        Assert.Equal(50, lines.Length);
        Assert.Equal("[notification] cancel all", lines[0]);
        Assert.Equal("[notification] in 86400s: Tailor: Come back", lines[1]);
        // 4233600 seconds is 49 times 86400, the last of the daily notifications.
        Assert.Equal("[notification] in 4233600s: Tailor: Come back", lines[49]);
    }

    [Fact]
    public void ScreenSizeCallbackGetsTheScreenSize()
    {
        float w = 0, h = 0;
        Bridge.GetAndroidScreenSize((x, y) => { w = x; h = y; });
        // The callback runs on the next step, so w and h are read only after it.
        Host.Step();
        Assert.Equal(new float[] { Screen.width, Screen.height }, new[] { w, h });
    }

    [Fact]
    public void WebViewOpensAndCloses()
    {
        Bridge.ShowInWebView("http://promo.example/game");
        Bridge.DestroyWebView();
        Assert.Equal(new[] { "[phone] webview http://promo.example/game", "[phone] webview closed" }, Lines("[phone]"));
    }

    [Fact]
    public void ApkInstallHandsTheBytesToThePhone()
    {
        byte[] apk = { 1, 2, 3 };
        Bridge.InstallApk(apk);
        string file = Path.Combine(DataPath, "install.apk");
        // The bytes are first written to install.apk under DataPath, and only that path is passed
        // on.
        Assert.Equal("[phone] install " + file, Lines("[phone]").Single());
        Assert.Equal(apk, File.ReadAllBytes(file));
    }
}
