// The main game's accessories, clothes, settings, sound, home, level screen, My Face and memory warning.
using System.IO;
using System.Linq;
using PRIDALIN;
using UnityEngine;
using Xunit;

// Base of the main game, change-clothes and sharing tests: framework statics as a fresh run has them, help animations already seen.
public abstract class MainGameTest : GameTest
{
    /// <summary>
    /// This runs after GameTest's constructor, so the host is already reset and the data path set
    /// before these statics get their fresh-start values.
    /// </summary>
    protected MainGameTest()
    {
        MainScreenUI.isSoundOn = true;
        MainScreenUI.toLoadLevelScreen = false;
        FullWizard.Source = -1;
        PRIDALINAdManager.isAdCalled = false;
        // The value 999 marks each help animation as seen; a test that wants one sets its key back
        // before loading the scene.
        foreach (string k in new[] { "showShowShirtDragScale", "doShowHatHelp", "doShowGogglesHelp", "showPatternHelp", "showClipArtHelp" })
            PlayerPrefs.SetInt(k, 999);
        // The prefs are saved before any scene loads.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// It loads MainGameScene directly, skipping the menu, then runs 2 s of game time unless told
    /// otherwise.
    /// </summary>
    protected static void MainGame(float seconds = 2)
    {
        StartGame("MainGameScene");
        Host.Run(seconds);
    }

    protected static void ChangeClothes()
    {
        MainGame();
        // The 4.2 s wait lets the change-clothes screen finish opening before the test acts.
        Play("tap Btn_ClothesChange", "wait 4.2");
    }

    protected static GameObject Go(string name) => Host.Find(name);
    protected static Transform T(string name) => Host.Find(name).transform;
    /// <summary>
    /// sharedMaterial is read, so looking at the texture does not create a per-renderer material
    /// copy.
    /// </summary>
    protected static Texture Tex(string name) => Host.Find(name).renderer.sharedMaterial.mainTexture;

    /// <summary>
    /// It writes a blank w by h PNG (8 by 6 by default) into the test's data folder and returns the
    /// bare path; each call overwrites the same file.
    /// </summary>
    protected string Photo(int w = 8, int h = 6)
    {
        string path = Path.Combine(DataPath, "photo.png");
        File.WriteAllBytes(path, new Texture2D(w, h).EncodeToPNG());
        return path;
    }

    /// <summary>
    /// It passes only when the straight-line distance is under tol, 0.01 by default, and the
    /// message shows both vectors.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual, float tol = 0.01f) =>
        Assert.True((expected - actual).magnitude < tol, "expected " + expected + " got " + actual);

    /// <summary>
    /// This is the newest "[scene]" line; Last throws if no scene has loaded.
    /// </summary>
    protected string Scene => Lines("[scene]").Last();

    public override void Dispose()
    {
        // The statics are put back before base.Dispose resets the host and restores the console.
        MainScreenUI.isSoundOn = true;
        MainScreenUI.toLoadLevelScreen = false;
        base.Dispose();
    }
}

/// <summary>
/// These tests cover the shelf, the hats and the goggles.
/// </summary>
public class AccessoryTests : MainGameTest
{
    [Fact]
    public void ShelfOpensAtStartAndTheAccessoriesButtonClosesIt()
    {
        MainGame();
        // At start the shelf is open at a uniform scale of 2.949892, and the accessories button
        // shrinks it to zero.
        Near(Vector3.one * 2.949892f, T("ShelfFull").localScale);
        Assert.Contains("[audio] play BoxUnWrapSound", Output);
        Play("tap Btn_Accessories", "wait 1");
        Near(Vector3.zero, T("ShelfFull").localScale);
    }

    [Fact]
    public void HatAndGogglesScrollViewsPutTheirResourceTextureOnTheAccessory()
    {
        MainGame();
        Play("tap Btn_Hats", "wait 1", "tap Hat_3");
        Assert.False(Go("Goggles").activeSelf);
        // Resources.Load returns the loaded asset, so Same proves the hat shows that resource
        // texture itself.
        Assert.Same(Resources.Load<Texture2D>("Tailor/Accessories/Cap Main/Hat_3"), Tex("_hatReference"));
        Assert.True(Go("Celebration_HatChangeBurst").particleSystem.isPlaying);
        // The 0.6 s wait comes before the goggles view opens.
        Play("wait 0.6", "tap Btn_Goggles", "wait 1.6", "tap Goggles_2");
        Assert.Same(Resources.Load<Texture2D>("Tailor/Accessories/Goggles Main/Goggles_2"), Tex("_gogglesReference"));
        Assert.True(Go("Celebration_GogglesChangeBurst").particleSystem.isPlaying);
        Assert.Contains("[audio] play HatChange", Output);
        Assert.Contains("[audio] play GogglesChange", Output);
    }

    [Fact]
    public void HatAndGogglesFollowADrag()
    {
        MainGame();
        Vector3 hat = T("_hatReference").position, goggles = T("_gogglesReference").position;
        Play("press _hatReference", "move 0.1 0", "release", "press _gogglesReference", "move -0.1 0", "release");
        // The hat dragged right and the goggles dragged left must each move more than half a unit.
        Assert.True(T("_hatReference").position.x - hat.x > 0.5f);
        Assert.True(goggles.x - T("_gogglesReference").position.x > 0.5f);
    }

    // The first hat help taps the hat in the shelf's middle, then drags the hat left, right and back.
    [Fact]
    public void TheFirstHatHelpPicksAHatAndDragsItLeftRightAndBack()
    {
        // This undoes the constructor's 999 for this one key before the scene loads, so only the
        // hat help runs.
        PlayerPrefs.SetInt("doShowHatHelp", 0);
        MainGame();
        Vector3 hat = T("_hatReference").position;
        Play("tap Btn_Hats", "wait 3.5");
        // By 3.5 s the help has picked the middle hat, Hat_2.
        Assert.Equal("Hat_2", Tex("_hatReference").name);
        Play("wait 1.5");
        // At 5 s the hat is more than 3 units left of its start, at 7 s more than 3 units right,
        // and at 9 s back within 0.1.
        Assert.True(T("_hatReference").position.x < hat.x - 3);
        Play("wait 2");
        Assert.True(T("_hatReference").position.x > hat.x + 3);
        Play("wait 2");
        Near(hat, T("_hatReference").position, 0.1f);
    }

    // The pinch acts on the last scale listener, which MainCharacterViewUI.Start makes the goggles.
    [Fact]
    public void PinchTurnsAndScalesWithinLimitScaling()
    {
        MainGame(3);
        Transform goggles = T("_gogglesReference");
        // The scale before the pinch is the base that maxScaleFactor multiplies.
        Vector3 ideal = goggles.localScale;
        Play("press _hatReference", "pinch 5 30", "release");
        // The goggles must stop at ideal times maxScaleFactor and turn to 30 degrees, whole
        // degrees compared.
        Near(ideal * goggles.GetComponent<LimitScaling>().maxScaleFactor, goggles.localScale);
        Assert.Equal(30, goggles.localEulerAngles.z, 0);
    }

    [Fact]
    public void AccessoriesRepositionPutsHatAndGogglesOnTheFace()
    {
        // Only 0.05 s runs, so the repositioning is checked just after start.
        MainGame(0.05f);
        AccessoriesReposition ar = Go("AccessoriesReposition").GetComponent<AccessoriesReposition>();
        Transform hat = T("_hatReference"), goggles = T("_gogglesReference");
        Assert.Same(ar.HatParentRef, hat.parent);
        Assert.Same(ar.GogglesRef, goggles.parent);
        Near(ar.HatData.Position, hat.position);
        // lossyScale is the world scale, and it is the one compared with the stored data.
        Near(ar.GogglesData.Scale, goggles.lossyScale);
        Near(Vector3.one * 2, T("Celebration_HatChangeBurst").localScale);
    }
}

public class ClothesTests : MainGameTest
{
    [Fact]
    public void TapOnAClothCyclesItsTextures()
    {
        MainGame();
        Material m = Go("UpperCloth").renderer.sharedMaterial;
        Play("tap UpperCloth");
        // One tap moves to _1 and two more return to _0, so the cycle has three textures: 0, 1, 2.
        Assert.Equal("UpperCloth_1", m.mainTexture.name);
        Assert.Equal("UpperClothDetail_1", m.GetTexture("_DetailGlow").name);
        Assert.Contains("[audio] play PatternChangeFx", Output);
        Assert.True(Go("Celebration_ClothChangeBurst").particleSystem.isPlaying);
        Play("tap UpperCloth", "tap UpperCloth");
        Assert.Equal("UpperCloth_0", m.mainTexture.name);
    }

    [Fact]
    public void VerticalDragShiftsThePatternWithSewingSoundAndTheBoundsFollow()
    {
        // Running 3.5 s first lets the pants finish their start before the drag.
        MainGame(3.5f);
        Material m = Go("Pant").renderer.sharedMaterial;
        float height = T("Pant_Bnds").localScale.y;
        Play("press Pant", "move 0 -0.2");
        // The sewing sound is checked before the release, so it must play during the drag.
        Assert.Contains("[audio] play SewingSoundFx", Output);
        Play("release");
        float shift = m.GetVector("_DirectionToMove").y;
        // The shift lands between 0.05 and 0.6589223, and the texture name stays "Pant", so a drag
        // does not cycle textures.
        Assert.InRange(shift, 0.05f, 0.6589223f);
        Assert.Equal("Pant", m.mainTexture.name);
        // The bounds grow by the shift times cos 15.57°, about 0.963; a shift of 0.3 adds about
        // 0.289.
        Assert.Equal(height + shift * Mathf.Cos(15.57f * Mathf.Deg2Rad), T("Pant_Bnds").localScale.y, 3);
    }
}

public class MainSettingsTests : MainGameTest
{
    [Fact]
    public void SettingsButtonUnfoldsAndFoldsItsChildren()
    {
        MainGame();
        // When folded, the share button sits on the Settings button at z -65; when open, it is at
        // (5.6, 2.7, -65).
        Vector3 folded = T("Settings").position, open = new Vector3(5.6f, 2.7f, -65);
        folded.z = -65;
        Near(folded, T("M1_Share").position);
        Play("tap Settings", "wait 1");
        Near(open, T("M1_Share").position);
        Play("tap Settings", "wait 1");
        Near(folded, T("M1_Share").position);
    }

    [Fact]
    public void SoundButtonMutesAndUnmutes()
    {
        MainGame();
        Play("tap Settings", "wait 1", "tap M2_Sound", "wait 1.1");
        Assert.False(MainScreenUI.isSoundOn);
        // Muting sets the static flag to false and the listener volume to 0.
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("SoundOff", Tex("M2_Sound").name);
        // The audio lines are counted before a cloth tap to show the tap adds none while muted.
        int heard = Lines("[audio]").Length;
        Play("tap UpperCloth");
        Assert.Equal(heard, Lines("[audio]").Length);
        Play("tap M2_Sound");
        Assert.Equal("SoundOn", Tex("M2_Sound").name);
        // The click that unmutes plays the scissor sound as the newest audio line.
        Assert.Equal("[audio] play ScissorCutFx", Lines("[audio]").Last());
    }

    [Fact]
    public void HomeGoesThroughLoadingToTheMenu()
    {
        MainGame();
        Play("tap Settings", "wait 1", "tap M4_Home", "wait 1.5");
        // Take(3) ignores any scene lines after the menu.
        Assert.Equal(new[] { "[scene] MainGameScene", "[scene] LoadingScreen", "[scene] MenuScreen" }, Lines("[scene]").Take(3));
    }

    [Fact]
    public void LevelScreenOpensTheMenuTurnedToItsLevelScreen()
    {
        StartGame();
        // The game goes from the promotion start to the menu, then straight into the game without
        // the menu's buttons.
        Host.Run(2);
        Assert.Equal("[scene] MenuScreen", Scene);
        Host.LoadScene("MainGameScene");
        Host.Run(2);
        Play("tap Settings", "wait 1", "tap M3_LevelScreen", "wait 2.5");
        Assert.Equal("[scene] MenuScreen", Scene);
        // The flag is back to false once the menu has run, and the camera faces 315 degrees.
        Assert.False(MainScreenUI.toLoadLevelScreen);
        Assert.Equal(315, Camera.main.transform.localEulerAngles.y, 1);
        // The trip also calls the full-screen ad.
        Assert.Contains("Full Screen Ad Called", Output);
    }

    [Fact]
    public void MyFaceSetsTheOldFaceAsideAndLoadsScene1()
    {
        MainGame();
        // The face is captured before the tap, so Same proves that very object was kept as
        // OldFace.
        GameObject face = Go("NewFaceAnimation_newnewnew");
        Play("tap Btn_MyFace");
        Assert.Same(face, RecordOtherFace.OldFace);
        // Index 1 is the scene loaded after MainGameScene, which is index 0.
        Assert.Equal("[scene] " + Player.Scenes.Names[1], Lines("[scene]")[1]);
    }

    [Fact]
    public void MemoryWarningDemotesAllButTheLastThreePhotos()
    {
        ChangeClothes();
        string photo = Photo();
        // Each round picks the photo, opens the gallery and clicks the screen's middle.
        for (int i = 0; i < 4; i++)
            Play("pick " + photo, "tap Btn_Gallery_R", "wait 0.1", "click 0.5 0.5");
        var stack = AssignRenderTextures.instance.sleeveTextures.list;
        Assert.Equal(4, stack.Count);
        Play("lowmemory");
        // After four photos and a memory warning, the first entry loses its renderer and the last
        // three keep theirs.
        Assert.Equal(new[] { false, true, true, true }, stack.Select(t => t.renderer != null));
        Play("pick " + photo, "tap Btn_Gallery_R", "wait 0.1", "click 0.5 0.5", "lowmemory");
        // After a fifth photo and a second warning, the first two have none and the last three
        // keep theirs.
        Assert.Equal(new[] { false, false, true, true, true }, stack.Select(t => t.renderer != null));
    }

    // The photo and memory-warning handlers go with the scene that added them.
    [Fact]
    public void AfterAReloadAGalleryPhotoMakesOneDecal()
    {
        MainGame();
        Host.LoadScene("MainGameScene");
        Host.Run(2);
        Play("tap Btn_ClothesChange", "wait 4.2", "pick " + Photo(), "tap Btn_Gallery_R", "wait 0.1", "click 0.5 0.5", "lowmemory");
        // One photo after the reload must give one list entry and one "Quad" mesh, not one per
        // load.
        Assert.Single(AssignRenderTextures.instance.sleeveTextures.list);
        Assert.Single(Object.FindObjectsOfType<MeshFilter>(), m => m.name == "Quad");
    }
}
