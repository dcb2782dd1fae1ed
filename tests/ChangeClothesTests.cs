// The change-clothes screen, its cloth buttons, decal scroll views, photo decal and its own buttons.
using System.Linq;
using PRIDALIN;
using UnityEngine;
using Xunit;

public class ChangeClothesTests : MainGameTest
{
    /// <summary>
    /// Shortcut to the screen's shared instance, which holds the last camera, object, cloth index
    /// and scrolled items these tests inspect.
    /// </summary>
    static ChangeClothesUI UI => ChangeClothesUI.instance;

    [Fact]
    public void ScreenAnimatorOpensTheScreenAndHidesTheCharacterView()
    {
        MainGame();
        Vector3 bg = T("BGGroup").localPosition;
        Play("tap Btn_ClothesChange", "wait 0.1");
        Assert.True(Go("ChangeClothScreen").activeSelf);
        // At 0.1 seconds the background has slid 20 to the left, to two decimals.
        Assert.Equal(bg.x - 20, T("BGGroup").localPosition.x, 2);
        Play("wait 4.1");
        Near(bg, T("BGGroup").localPosition);
        Assert.False(Go("CharacterView").activeSelf);
        Assert.True(InputX.enabled);
        // The clothes are moved under the main camera, 2 units in front of it, and the hat
        // reference is shrunk to zero.
        Assert.Same(Camera.main.transform, T("ClothesOnly").parent);
        Near(new Vector3(0, 0, 2), T("ClothesOnly").localPosition);
        Near(Vector3.zero, T("_hatReference").localScale);
    }

    [Fact]
    public void SleevesShirtAndPantsButtonsShowOnlyThatCloth()
    {
        ChangeClothes();
        Near(new Vector3(0.9f, 1.6f, 1), T("LeftSleeve").localScale);
        Near(Vector3.zero, T("UpperCloth").localScale);
        // Each cloth button brings its cloth to full scale and zeroes the others, and that cloth's
        // camera becomes the last camera.
        Play("tap Btn_UpperCloth", "wait 0.6");
        Near(new Vector3(2, 1.8f, 1), T("UpperCloth").localScale);
        Near(Vector3.zero, T("RightSleeve").localScale);
        Assert.Same(Go("Camera_UpperCloth").camera, UI.lastCamera);
        Play("tap Btn_Pants", "wait 0.6");
        Near(new Vector3(1.8f, 1.6f, 1), T("Pant").localScale);
        Near(Vector3.zero, T("UpperCloth").localScale);
        // The pants button also sets the current cloth index and plays its sound.
        Assert.Equal(LastScrolled.ClothIndex.Pants, UI.currClothIndex);
        Assert.Contains("[audio] play Pants", Output);
    }

    [Fact]
    public void PatternDecalFollowsThePointerAndReleaseStampsItOnTheSleeveStack()
    {
        ChangeClothes();
        Play("tap Btn_Pattern_L", "wait 1", "press Patterns_2", "move 0.1 0.3", "wait 0.5");
        Transform decal = UI.lastObject;
        Assert.Same(Tex("Patterns_2"), decal.renderer.sharedMaterial.mainTexture);
        Vector3 pointer = Camera.main.ScreenToWorldPoint(Host.PointerPosition);
        // While dragged, the decal stays within 0.3 world units of the pointer.
        Assert.True(Vector2.Distance(pointer, decal.position) < 0.3f, "decal at " + decal.position + ", pointer at " + pointer);
        Play("release");
        // Release stamps the decal as the only entry of the sleeve stack and as the last item of
        // the first scrolled list.
        Assert.Equal(new[] { decal }, AssignRenderTextures.instance.sleeveTextures.list);
        Assert.Same(decal, UI.lastScrolledItems[0].LastItem);
        Assert.True(decal.position.x > 99, "not moved before the sleeve camera: " + decal.position);
        // A stamped decal is fully opaque again, with _Alpha 1.
        Assert.Equal(1, decal.renderer.sharedMaterial.GetFloat("_Alpha"));
    }

    [Fact]
    public void ColorJoinsTheClothStackAndButtonsAndClipArtsItsSpecialStack()
    {
        ChangeClothes();
        Play("tap Btn_Pants", "tap Btn_Color_C", "wait 1", "press Color_1", "release", "tap ScrollClose", "wait 0.7",
            "tap Btn_Buttons_R", "wait 1", "press Buttons_1", "release", "tap ScrollClose", "wait 0.7",
            "tap Btn_ClipArts_R", "wait 1", "press ClipArts_1", "release");
        EachClothesTextures pant = AssignRenderTextures.instance.pantTextures;
        // The colour goes into the cloth's own list, while Buttons and ClipArts go into the
        // special list in that order.
        Assert.Equal("Color_1", pant.list.Single().renderer.sharedMaterial.mainTexture.name);
        Assert.Equal(new[] { "Buttons_1", "ClipArts_1" }, pant.specialList.Select(t => t.renderer.sharedMaterial.mainTexture.name));
        // The button piece has no collider; the clip art keeps one.
        Assert.Null(pant.specialList[0].collider);
        Assert.NotNull(pant.specialList[1].collider);
    }

    [Fact]
    public void MoveLastOnePicksTheLastStampedPieceUpAgain()
    {
        ChangeClothes();
        Play("tap Btn_Pattern_L", "wait 1", "press Patterns_2", "release", "press MoveLastOne");
        Transform last = UI.lastScrolledItems[0].LastItem;
        Assert.Same(last, UI.lastObject);
        // Pressing MoveLastOne picks the last stamped piece up as the dragged object, at half
        // alpha until release.
        Assert.Equal(0.5f, last.renderer.sharedMaterial.GetFloat("_Alpha"));
        Play("release");
        Assert.Null(UI.lastObject);
        Assert.Equal(1, last.renderer.sharedMaterial.GetFloat("_Alpha"));
    }

    [Fact]
    public void CameraPhotoBecomesAResizedDecalThatStampsOnTheCloth()
    {
        ChangeClothes();
        Play("pick " + Photo(400, 300), "tap Btn_Camera_R", "wait 0.1");
        Assert.Contains("[phone] camera", Output);
        Transform photo = UI.lastObject;
        Texture tex = photo.renderer.sharedMaterial.mainTexture;
        // The 400 × 300 photo texture is resized to 192 × 144, 0.48 of each side. The decal keeps
        // the 4:3 ratio in its scale.
        Assert.Equal(new[] { 192, 144 }, new[] { tex.width, tex.height });
        Assert.Equal(4f / 3, photo.localScale.x / photo.localScale.y, 2);
        Play("click 0.5 0.5");
        Assert.Contains(photo, AssignRenderTextures.instance.sleeveTextures.list);
    }

    [Fact]
    public void SettingsButtonUnfoldsItsChildrenAndFoldsThem()
    {
        ChangeClothes();
        Play("tap Btn_Settings", "wait 0.7");
        // Unfolding moves each child button onto the position of its _Target object.
        foreach (string n in new[] { "Btn_2_Sound", "Btn_3_LevelScreen", "Btn_4_Home" })
            Near(T(n + "_Target").localPosition, T(n).localPosition);
        Play("tap Btn_Settings", "wait 0.7");
        Near(T("CollapsedTarget").localPosition, T("Btn_4_Home").localPosition);
    }

    [Fact]
    public void SoundButtonMutes()
    {
        ChangeClothes();
        Play("tap Btn_Settings", "wait 0.7", "tap Btn_2_Sound", "wait 1.1");
        // Muting clears the sound flag, sets the listener volume to 0 and swaps the button texture
        // to SoundOff.
        Assert.False(MainScreenUI.isSoundOn);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("SoundOff", Tex("Btn_2_Sound").name);
    }

    [Fact]
    public void BackReturnsToTheCharacterViewReadyToOpenAgain()
    {
        ChangeClothes();
        Vector3 hat = new Vector3(1.8f, 1, 1);
        Play("tap Btn_Back", "wait 3.3");
        // Back shows the character view again and returns the clothes under the character at (0,
        // −0.5, −20). It also puts the background at z −10 and restores the hat's world scale to
        // (1.8, 1, 1).
        Assert.True(Go("CharacterView").activeSelf);
        Assert.False(Go("ChangeClothScreen").activeSelf);
        Assert.Same(T("Character"), T("ClothesOnly").parent);
        Near(new Vector3(0, -0.5f, -20), T("ClothesOnly").position);
        Near(Vector3.zero, T("BGGroup").localPosition + new Vector3(0, 0, 10));
        Near(hat, T("_hatReference").lossyScale);
    }

    [Fact]
    public void HomeGoesThroughLoadingToTheMenu()
    {
        ChangeClothes();
        Play("tap Btn_Settings", "wait 0.7", "tap Btn_4_Home", "wait 1.5");
        // The first three scene lines must be the game, the loading screen and the menu, in that
        // order.
        Assert.Equal(new[] { "[scene] MainGameScene", "[scene] LoadingScreen", "[scene] MenuScreen" }, Lines("[scene]").Take(3));
    }

    [Fact]
    public void LevelScreenAsksTheMenuForItsLevelScreen()
    {
        ChangeClothes();
        Play("tap Btn_Settings", "wait 0.7", "tap Btn_3_LevelScreen");
        // Only the flag for the menu is set here; the scene reached is the loading screen.
        Assert.True(MainScreenUI.toLoadLevelScreen);
        Assert.Equal("[scene] LoadingScreen", Scene);
    }
}
