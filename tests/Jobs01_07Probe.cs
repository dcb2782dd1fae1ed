using System.IO;
using UnityEngine;
using PRIDALIN;
using Xunit;

public class Jobs01_07Probe : GameTest
{
    void Cold() { foreach (var t in new[] { typeof(PRIDALINPromotionV2), typeof(PRIDALINAdManager), typeof(PRIDALINAndroidNativeBridge), typeof(DownloadPopUpAtStart_New), typeof(MainScreenUI), typeof(FullWizard) }) t.TypeInitializer?.Invoke(null, null); }
    void Menu() { Cold(); PRIDALIN.InputX.enabled = true; PRIDALIN.InputX.simulationEnabled = false; DownloadPopUpAtStart_New.shown = true; StartGame(); Play("wait 2", "tap PRIDALINStartAlert_No_Btn", "wait 1.1"); }
    [Fact]
    public void F()
    {
        Cold(); PRIDALIN.InputX.enabled = true; PRIDALIN.InputX.simulationEnabled = false;
        StartGame("MainGameScene"); Play("wait 1", "key Escape", "wait 3");
        File.WriteAllText("/tmp/tm/f.txt", Output + "\nInputX " + InputX.enabled);
    }
    [Fact]
    public void G()
    {
        Menu();
        Play("tap Btn_More", "wait 2.5", "show MorePop_CloseButton", "show HorizontalElements_0", "show Content_1","show Content_2", "show ContentParent", "press MorePop_Action_UpperBanner", "move 0 0.2", "show ContentParent", "release", "wait 1", "show ContentParent", "tap MorePop_Action_UpperBanner", "tap MorePop_Action_IconElements$market://details?id=com.example.petsalon", "tap MorePop_CloseButton", "wait 1.5", "show PRIDALINMorePopUp");
        File.WriteAllText("/tmp/tm/g.txt", Output);
    }
    [Fact]
    public void H()
    {
        Menu();
        Play("menu PRIDALINMultiLanguageMenu PRIDALINMultiLanguageMenu Show", "wait 1.5", "show PRIDALINMultiLanguageMenu", "show _Frame", "show Language_L_French$2", "tap Language_L_French$2", "wait 0.2", "show _Frame", "tap Language_CloseBtn", "wait 1.5", "show PRIDALINMultiLanguageMenu");
        File.WriteAllText("/tmp/tm/h.txt", Output + "\nlang " + PRIDALINLocalizationController.GetSelectedLanguage + " InputX " + InputX.enabled);
    }
}
