// Start-up, the menu, the back key and exit popup, the download popup at start.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PRIDALIN;
using PromoService;
using UnityEngine;
using Xunit;

// Each test is a cold app start: the statics a fresh run begins with (they outlive Host.Reset, like Unity statics across
// loads), except that the download popup counts as seen.
public abstract class ColdStartTest : GameTest
{
    /// <summary>
    /// Private statics of the promotion class are reset by reflection; if any of these fields is
    /// renamed, GetField returns null and the constructor throws for every test derived from here.
    /// </summary>
    protected ColdStartTest()
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
        // frameTexture is set to null, Loaded and can__ShowMore to false, and MoreBtnTextures is
        // cleared in place rather than replaced.
        foreach (string f in new[] { "Loaded", "can__ShowMore", "frameTexture" })
            typeof(PRIDALINPromotionV2).GetField(f, statics).SetValue(null, f == "frameTexture" ? null : (object)false);
        ((List<Texture2D>)typeof(PRIDALINPromotionV2).GetField("MoreBtnTextures", statics).GetValue(null)).Clear();
        PRIDALINAdManager.isAdCalled = false;
        MainScreenUI.isSoundOn = true;
        MainScreenUI.toLoadLevelScreen = false;
        FullWizard.Source = -1;
        AndroidHardwareBack.CurrentGameStatus = null;
        // The download popup counts as seen, and Menu can switch it back.
        DownloadPopUpAtStart_New.shown = true;
    }

    protected static bool Active(string name)
    {
        GameObject g = Host.Find(name);
        // The result is false both when no object has the name and when the object or a parent is
        // inactive.
        return g != null && g.activeInHierarchy;
    }

    // Waits, as a user waits for the network, until done (at most 10 s of game time).
    protected static void Until(Func<bool> done)
    {
        // At most 40 waits of 0.25 s, 10 s of game time; the final assert checks done once more,
        // so a timeout fails the test.
        for (int i = 0; i < 40 && !done(); i++) Play("wait 0.25");
        Assert.True(done());
    }

    // Waits for the object to show once the menu is loaded.
    protected static void WaitFor(string name)
    {
        // It waits 0.7 s for the menu before polling starts.
        Play("wait 0.7");
        Until(() => Active(name));
    }

    // Start-up to the menu with the home alert closed by its No button; data: another promotion stand-in to fetch from.
    protected static void Menu(bool downloadPopupSeen = true, PromoServer data = null)
    {
        // The flag is set before StartGame, so the scene starts with it.
        DownloadPopUpAtStart_New.shown = downloadPopupSeen;
        StartGame();
        // This is called after StartGame, whose own promo.PointHosts runs first, so a given server
        // replaces the default.
        data?.PointHosts();
        WaitFor("PRIDALINStartAlert");
        // The alert is tapped after 1 s and given 1.1 s to close.
        Play("wait 1", "tap PRIDALINStartAlert_No_Btn", "wait 1.1");
        Assert.False(Active("PRIDALINStartAlert"));
    }

    /// <summary>
    /// This is the world y angle, the camera's turn between the title, character and shop screens.
    /// </summary>
    protected static float Turn(string name) => Host.Find(name).transform.eulerAngles.y;
    protected static Vector3 Pos(string name) => Host.Find(name).transform.position;
    protected static Texture Tex(string name) => Host.Find(name).renderer.sharedMaterial.mainTexture;
}

public class StartUpTests : ColdStartTest
{
    [Fact]
    public void StartUpFetchesThePromotionsInitsTheAdsAndOpensTheMenu()
    {
        StartGame();
        WaitFor("PRIDALINStartAlert");
        Assert.Contains("[promo] POST /PromoService.asmx", Lines("[promo]"));
        // The first two ad lines must be the init with both ids, then a smart banner at the lower
        // centre.
        Assert.Equal(new[] { "[ads] init banner YOUR_ADMOB_ID interstitial YOUR_ADMOB_ID", "[ads] create banner LowerCenter SMART_BANNER" }, Lines("[ads]").Take(2));
        // There must be exactly these two scene lines: the promotion scene, then the menu.
        Assert.Equal(new[] { "[scene] PRIDALIN_PromotionUpdated", "[scene] MenuScreen" }, Lines("[scene]"));
        // The fetched promotion data holds six elements.
        Assert.Equal(6, PRIDALINPromotionV2.Instance.ListOfPromotionElements.Count);
    }

    [Fact]
    public void PromotionManagerSetsTheMoreButtonShowsTheBannerAndTheHomeAlert()
    {
        StartGame();
        WaitFor("PRIDALINStartAlert");
        // It polls until the animation child's texture is 1 pixel wide and a renderer under
        // Btn_More uses the Frame material.
        Until(() => Tex("_AnimationChild").width == 1 && Host.Find("Btn_More").GetComponentsInChildren<Renderer>().Any(r => r.sharedMaterial.name == "Frame"));
        Assert.Contains("[ads] show banner", Lines("[ads]"));
        Assert.Equal("Puzzle Friends", Host.Find("PRIDALINStartAlert_Title_Text").GetComponent<TextMesh>().text);
        Assert.Equal("MoreBtn", Host.Find("_AnimationChild").renderer.sharedMaterial.name);
    }
}

public class MenuTests : ColdStartTest
{
    [Fact]
    public void PlayTurnsTheCameraToTheCharactersAndSaysTheVocal()
    {
        Menu();
        Play("tap Btn_Play", "wait 1.2");
        // Play turns the camera to 315 degrees and plays the character vocal.
        Assert.Equal(315, Turn("Main Camera"), 1);
        Assert.Contains("[audio] play ChooseCharacterOrPhoto", Lines("[audio]"));
    }

    [Fact]
    public void DefaultCharacterLoadsTheGameThroughTheLoadingScreen()
    {
        Menu();
        Play("tap Btn_Play", "wait 1", "tap Btn_Default_Character", "wait 2.5");
        // Skip(1) drops the promotion start line.
        Assert.Equal(new[] { "[scene] MenuScreen", "[scene] LoadingScreen", "[scene] MainGameScene" }, Lines("[scene]").Skip(1));
    }

    [Fact]
    public void ShopTurnsToTheShopAndBackShopTurnsBack()
    {
        Menu();
        Play("tap Btn_Shop", "wait 1");
        // Shop turns the camera to 45 degrees, and back returns it to 0.
        Assert.Equal(45, Turn("Main Camera"), 1);
        Play("tap Back_Shop", "wait 1");
        Assert.Equal(0, Turn("Main Camera"), 1);
    }

    [Fact]
    public void SoundButtonMutesEverySoundUntilTurnedOnAgain()
    {
        Menu();
        Play("tap Btn_Sound", "wait 0.5");
        Assert.Equal("SoundOff", Tex("Btn_Sound").name);
        // The lines are counted before tapping Play, and the count must not grow while muted.
        int heard = Lines("[audio]").Length;
        Play("tap Btn_Play", "wait 1.5");
        Assert.Equal(heard, Lines("[audio]").Length);
        Play("tap Btn_Sound", "wait 0.5");
        Assert.Equal("SoundOn", Tex("Btn_Sound").name);
        // The unmute click itself plays ScissorCut.
        Assert.Equal("[audio] play ScissorCut", Lines("[audio]").Last());
    }

    [Fact]
    public void BackTurnsToTheTitleAndShowsTheHomeAlertAgain()
    {
        Menu();
        Play("tap Btn_Play", "wait 1", "tap Btn_Back", "wait 1.5");
        Assert.Equal(0, Turn("Main Camera"), 1);
        // The camera is back at 0 degrees and the home alert shows again.
        Assert.True(Active("PRIDALINStartAlert"));
    }

    [Fact]
    public void MenuScreensAreReportedToAnalytics()
    {
        Menu();
        Play("tap Btn_Shop", "wait 1", "tap Back_Shop", "wait 1", "tap Btn_Play", "wait 1", "tap Btn_Custom_Character");
        // Substring(18) drops the 18-character "[analytics] level " prefix, and each screen change
        // is reported once, in order.
        Assert.Equal(new[] { "MainMenuScreen", "ShopScreen", "MainMenuScreen", "LevelScreen(DefaultOrCustom)", "LevelScreen(CameraOrGallery)" },
            Lines("[analytics] level").Select(l => l.Substring(18)));
    }
}

public class BackKeyTests : ColdStartTest
{
    [Fact]
    public void EscapeOnTheMenuOpensTheExitPopupAndYesQuits()
    {
        Menu();
        Play("key Escape", "wait 0.5");
        Assert.True(Active("ExitTransparentBG"));
        // The open popup has scale one; No sets it to zero and re-enables Btn_Play's collider.
        Assert.Equal(Vector3.one, Host.Find("MainPopUp").transform.localScale);
        Play("tap YesToExitPopUp");
        // Yes must print exactly one quit line.
        Assert.Equal(new[] { "[quit]" }, Lines("[quit]"));
    }

    [Fact]
    public void NoClosesTheExitPopup()
    {
        Menu();
        Play("key Escape", "wait 0.5", "tap NoToExitPopUp", "wait 0.5");
        Assert.False(Active("ExitTransparentBG"));
        Assert.Equal(Vector3.zero, Host.Find("MainPopUp").transform.localScale);
        Assert.True(Host.Find("Btn_Play").collider.enabled);
        Assert.False(Host.QuitRequested);
    }

    [Fact]
    public void EscapeWhileTheExitPopupIsOpenClosesIt()
    {
        Menu();
        Play("key Escape", "wait 0.5", "key Escape", "wait 0.5");
        Assert.False(Active("ExitTransparentBG"));
        // A second Escape closes the popup rather than quitting.
        Assert.False(Host.QuitRequested);
    }

    [Fact]
    public void EscapeOnTheCharacterScreenTurnsBackToTheTitle()
    {
        Menu();
        Play("tap Btn_Play", "wait 1.2", "key Escape", "wait 1");
        // On the character screen, Escape turns the camera from 315 back to 0.
        Assert.Equal(0, Turn("Main Camera"), 1);
    }

    /// <summary>
    /// settle gives each scene time to start: 0.5 s for the face screen, 4 s for the main game.
    /// </summary>
    [Theory]
    [InlineData("FaceMaskScene", 0.5f)]
    [InlineData("MainGameScene", 4f)]
    public void EscapeInTheFaceAndGameScreensGoesHomeWhereTheMenuAnswers(string scene, float settle)
    {
        StartGame(scene);
        // FormattableString.Invariant writes 0.5 with a point whatever the machine's culture.
        Play(FormattableString.Invariant($"wait {settle}"), "key Escape", "wait 2");
        // Skip(1) drops the starting scene, and the next two must be LoadingScreen and MenuScreen.
        Assert.Equal(new[] { "[scene] LoadingScreen", "[scene] MenuScreen" }, Lines("[scene]").Skip(1).Take(2));
        WaitFor("PRIDALINStartAlert");
        Play("wait 1", "tap PRIDALINStartAlert_No_Btn", "wait 1.1", "tap Btn_Play", "wait 1.2");
        // The menu reached this way still answers: Play turns the camera to 315.
        Assert.Equal(315, Turn("Main Camera"), 1);
    }
}

public class DownloadPopupTests : ColdStartTest
{
    static void ShowPopup()
    {
        // Menu runs with the popup not yet seen, then the test waits for the popup to show.
        Menu(downloadPopupSeen: false);
        WaitFor("MoreGamePopup");
        Play("wait 0.6");
        Assert.Equal("Puzzle Friends", Host.Find("GameName").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void YesOpensThePromotedGameInTheStoreAndCloses()
    {
        ShowPopup();
        Play("tap YesToPopUp", "wait 1.1");
        // Yes opens exactly one store link, and the popup object is gone.
        Assert.Equal(new[] { "[url] market://details?id=com.example.puzzlefriends" }, Lines("[url]"));
        Assert.Null(Host.Find("DownloadPopUpAtStart"));
    }

    [Fact]
    public void NoClosesThePopup()
    {
        ShowPopup();
        Play("tap NoToPopUp", "wait 1.1");
        // No opens no link.
        Assert.Empty(Lines("[url]"));
        Assert.Null(Host.Find("DownloadPopUpAtStart"));
    }
}
