// The promotions (alert, image popup, More popup and button, web-view links) and the languages.
using System;
using System.IO;
using System.Linq;
using PRIDALIN;
using PromoService;
using UnityEngine;
using Xunit;

public class PromotionTests : ColdStartTest
{
    /// <summary>
    /// Server started by OpenImagePopup and stopped in Dispose; tests that never call
    /// OpenImagePopup leave it null, which is why Dispose uses the null-conditional call.
    /// </summary>
    PromoServer other;

    // The menu served with the image promotion shown by the More button (display type 2), its popup opened.
    void OpenImagePopup()
    {
        // Writes a copy of the bundled promotions.json into DataPath with one change: the entry
        // with display type 3 and ads type 2 becomes display type 2, so the More button shows the
        // image promotion. Replace needs an exact text match, spacing included; if the bundled
        // file is laid out differently, nothing is changed and the Active check below fails.
        string file = Path.Combine(DataPath, "promotions.json");
        File.WriteAllText(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PromoService", "promotions.json"))
            .Replace("\"DisplayType\": \"3\", \"AdsType\": \"2\"", "\"DisplayType\": \"2\", \"AdsType\": \"2\""));
        // The server is built on the rewritten file and handed to Menu as its data. It is kept in
        // the field so that Dispose can stop it.
        other = PromoServer.Start(file);
        Menu(data: other);
        // The 0.2 second wait lets the popup appear before it is checked.
        Play("tap Btn_More", "wait 0.2");
        Assert.True(Active("PRIDALINImagePopUp"));
    }

    public override void Dispose()
    {
        // The base class is disposed before the extra server is stopped.
        base.Dispose();
        other?.Dispose();
    }

    static void OpenMore()
    {
        Menu();
        // The More popup is checked after 2.1 seconds of play, a longer wait than the image popup
        // gets.
        Play("tap Btn_More", "wait 2.1");
        Assert.True(Active("PRIDALINMorePopUp"));
    }

    [Fact]
    public void StartAlertYesOpensThePromotedGameAndCloses()
    {
        StartGame();
        WaitFor("PRIDALINStartAlert");
        // Checking for exactly one [url] line shows that the Yes tap opened the store once and
        // opened nothing else.
        Play("wait 1", "tap PRIDALINStartAlert_Yes_Btn", "wait 1.1");
        Assert.Equal(new[] { "[url] market://details?id=com.example.puzzlefriends" }, Lines("[url]"));
        Assert.False(Active("PRIDALINStartAlert"));
        // Input must be enabled again once the alert has closed, or the game would stay blocked.
        Assert.True(InputX.enabled);
    }

    [Fact]
    public void ImagePopupShowsTheImageAndItsTapOpensTheGame()
    {
        OpenImagePopup();
        // After loading, the image background's material must carry the served texture; its width
        // is used as the check.
        Assert.Equal(1, Host.Find("PRIDALINImagePopup_ImageBG").renderer.material.mainTexture.width);
        Play("tap PRIDALINImagePopup_ImageBG");
        Assert.Equal(new[] { "[url] market://details?id=com.example.colorcars" }, Lines("[url]"));
        Assert.False(Active("PRIDALINImagePopUp"));
    }

    [Fact]
    public void ImagePopupCloseButtonClosesIt()
    {
        OpenImagePopup();
        Play("tap PRIDALINImagePopup_CloseButton");
        Assert.False(Active("PRIDALINImagePopUp"));
        // Closing the popup must open no URL at all.
        Assert.Empty(Lines("[url]"));
        Assert.True(InputX.enabled);
    }

    [Fact]
    public void MoreButtonOpensTheMorePopupWhoseGameOpensInTheStore()
    {
        OpenMore();
        Assert.Contains("[ads] hide banner", Lines("[ads]"));
        // Single throws unless exactly one icon element is in the More list, so the test also pins
        // that count.
        Transform game = Host.Find("PRIDALINMorePopUp").GetComponentsInChildren<Transform>().Single(t => t.name.StartsWith("MorePop_Action_IconElements$"));
        // The title may be wrapped over several lines, so newlines are turned into spaces before
        // the compare.
        Assert.Equal("Pet Salon", game.FindChild("GameTitle").GetComponent<TextMesh>().text.Replace('\n', ' '));
        // The icon's world centre is turned into viewport coordinates through the More popup's own
        // camera, and the click goes there. Invariant formatting writes a dot as the decimal
        // separator on any culture, so the click command parses.
        Vector3 p = Host.Find("Camera_PRIDALINMore").camera.WorldToViewportPoint(game.renderer.bounds.center);
        Play(FormattableString.Invariant($"click {p.x} {p.y}"));
        Assert.Equal(new[] { "[url] market://details?id=com.example.petsalon" }, Lines("[url]"));
    }

    [Fact]
    public void MorePopupBannerOpensItsGame()
    {
        OpenMore();
        Play("tap MorePop_Action_UpperBanner");
        Assert.Equal(new[] { "[url] market://details?id=com.example.bakeshop" }, Lines("[url]"));
    }

    [Fact]
    public void DraggingTheMoreListScrollsItAndItSpringsBackIntoRange()
    {
        OpenMore();
        float top = Pos("ContentParent").y;
        // While the press is still held, dragging from the banner must raise the content by more
        // than 0.3 units.
        Play("press MorePop_Action_UpperBanner", "move 0 0.2");
        Assert.True(Pos("ContentParent").y > top + 0.3f);
        // After release and one second, the content must spring back to its starting y, to two
        // decimal places.
        Play("release", "wait 1");
        Assert.Equal(top, Pos("ContentParent").y, 2);
    }

    [Fact]
    public void MorePopupCloseButtonHidesItAndBringsTheBannerBack()
    {
        OpenMore();
        Play("tap MorePop_CloseButton", "wait 1.1");
        Assert.False(Active("PRIDALINMorePopUp"));
        // The last ads line must be the show command, undoing the hide checked in the store-click
        // test.
        Assert.Equal("[ads] show banner", Lines("[ads]").Last());
        Assert.True(InputX.enabled);
    }

    [Fact]
    public void KeyPOpensTheMorePopup()
    {
        Menu();
        // Key P must open the same popup as the button.
        Play("key P", "wait 0.5");
        Assert.True(Active("PRIDALINMorePopUp"));
    }

    [Fact]
    public void SetMoreBtnDemoMakesItsButtonTheMoreButton()
    {
        StartDemo("SetMoreBtnDemo");
        // One short step lets the demo set up the button before it is inspected.
        Play("wait 0.1");
        Transform btn = Host.Find("btn").transform;
        Assert.Equal("MoreBtn", btn.FindChild("_AnimationChild").renderer.sharedMaterial.name);
        // The true flag includes inactive renderers, so the Frame material may sit on a hidden
        // child.
        Assert.Contains(btn.GetComponentsInChildren<Renderer>(true), r => r.sharedMaterial.name == "Frame");
    }

    [Fact]
    public void WebViewLinkWithARedirectClosesTheWebViewAndOpensTheStore()
    {
        StartGame();
        Play("wait 0.1");
        // The link's RedirectURL query value is a package id. Clicking it must close the web view
        // and open the store page built from that id.
        Host.Find("PRIDALINPromotion").SendMessage("LinkClicked", "http://promo.example/pages/alert.html?RedirectURL=com.example.puzzlefriends");
        Assert.Equal("[phone] webview closed", Lines("[phone]").Last());
        Assert.Equal(new[] { "[url] market://details?id=com.example.puzzlefriends" }, Lines("[url]"));
    }
}

public class LanguageTests : ColdStartTest
{
    [Fact]
    public void LanguageMenuShowsPicksAndSavesALanguageAndCloses()
    {
        Menu();
        // Opens the language menu with a scripted menu command and gives it 1.5 seconds to appear.
        Play("menu PRIDALINMultiLanguageMenu PRIDALINMultiLanguageMenu Show", "wait 1.5");
        Assert.True(Active("PRIDALINMultiLanguageMenu"));
        Play("tap Language_L_French$2", "wait 0.1");
        Assert.Equal(PRIDALINLocalizationController.Language.French, PRIDALINLocalizationController.GetSelectedLanguage);
        // The selection frame must move onto the tapped French entry.
        Assert.Equal(Pos("Language_L_French$2"), Pos("_Frame"));
        Play("tap Language_CloseBtn", "wait 1.5");
        Assert.False(Active("PRIDALINMultiLanguageMenu"));
        Assert.True(InputX.enabled);
    }

    [Fact]
    public void LoadingTextShowsTheChosenLanguageWhileTheSpinnerTurns()
    {
        // French is chosen before the game starts, so the loading screen reads it from its first
        // frame.
        PRIDALINLocalizationController.SetSelectedLanguage(PRIDALINLocalizationController.Language.French);
        StartGame("LoadingScreen");
        Play("wait 0.5");
        Assert.Equal("Chargement", Host.Find("LoadingText").GetComponent<TextMesh>().text);
        // After half a second the spinner's z angle must lie between 260 and 280 degrees, which
        // shows it is turning while the text is shown.
        Assert.InRange(Host.Find("LoadingSpinner").transform.eulerAngles.z, 260, 280);
    }

    [Fact]
    public void TitleImageFollowsThePhonesLanguage()
    {
        // This variable supplies the phone's language. The finally block clears it, so later tests
        // do not inherit Russian.
        Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "Russian");
        try
        {
            StartGame();
            Play("wait 1");
            Assert.Equal("Title_Russian", Tex("Title").name);
        }
        finally { Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null); }
    }

    [Fact]
    public void SetLanguageDemoSetsTheLanguageChosenInTheInspector()
    {
        StartDemo("PRIDALINLocaliztionSetLanguageDemo");
        // The inspector field is set after the demo starts but before the step at 185 runs, and
        // the demo must apply it then.
        Host.Find("Quad").GetComponent<PRIDALINLocaliztionSetLanguageDemo>().currentLanguage = PRIDALINLocalizationController.Language.German;
        Play("wait 0.1");
        Assert.Equal(PRIDALINLocalizationController.Language.German, PRIDALINLocalizationController.GetSelectedLanguage);
    }
}
