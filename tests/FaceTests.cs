// A custom face from a photo, carried into the game.
using System.IO;
using System.Linq;
using PRIDALIN;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from the cold-start statics that ColdStartTest's constructor sets, so a static
/// changed by one test cannot carry into the next.
/// </summary>
public class FaceTests : ColdStartTest
{
    // A 1000x500 photo the gallery or camera returns.
    string Photo()
    {
        // The PNG goes into the test's own DataPath, and a new 1000x500 Texture2D gives a picture
        // with a 2:1 shape.
        string file = Path.Combine(DataPath, "photo.png");
        File.WriteAllBytes(file, new Texture2D(1000, 500).EncodeToPNG());
        // The path is returned as a "pick" command, so Play can run it as one of its lines before
        // the button that opens the picker.
        return "pick " + file;
    }

    void FromMenu(string button)
    {
        Menu();
        // Photo() comes first in the list, so the picture is in place before Btn_Play is tapped
        // and the chosen button opens the picker.
        Play(Photo(), "tap Btn_Play", "wait 1", "tap Btn_Custom_Character", "wait 1", "tap " + button, "wait 1.5");
        // The newest "[scene]" line must be FaceMaskScene, so the chosen button is what loaded the
        // face screen.
        Assert.Equal("[scene] FaceMaskScene", Lines("[scene]").Last());
    }

    [Fact]
    public void AlbumPhotoLandsHalfScreenHighOnFaceAndOtherFace()
    {
        FromMenu("Btn_Z_Album");
        Assert.Contains("[phone] gallery", Lines("[phone]"));
        Assert.True(Active("FaceMaskRoot/FullWizard/Gallery") && !Active("FaceMaskRoot/FullWizard/Camera"));
        foreach (string face in new[] { "Face", "OtherFace" })
            Assert.Equal((384, 192), (Tex(face).width, Tex(face).height));
        // OtherFace's scale of 6 by 3 holds the same 2:1 ratio.
        Assert.Equal(new Vector3(6, 3, 1), Host.Find("OtherFace").transform.localScale);
    }

    [Fact]
    public void CameraPhotoIsTurnedAndKeepsItsWidth()
    {
        FromMenu("Btn_Z_Camera");
        Assert.Contains("[phone] camera", Lines("[phone]"));
        Assert.True(Active("FaceMaskRoot/FullWizard/Camera") && !Active("FaceMaskRoot/FullWizard/Gallery"));
        Transform other = Host.Find("OtherFace").transform;
        // The camera photo is turned to 270 degrees about z, and its scale of 3 by 1.5 is half the
        // album's 6 by 3.
        Assert.Equal(270, other.eulerAngles.z, 1);
        Assert.Equal(new Vector3(3, 1.5f, 1), other.localScale);
        // Tapping Camera again must not add a second turn, since 270 plus 270 would read 180.
        Play("tap Camera", "wait 1");
        Assert.Equal(270, other.eulerAngles.z, 1);
    }

    [Fact]
    public void ASecondCameraVisitTurnsThePhotoOnce()
    {
        FromMenu("Btn_Z_Camera");
        Play("key Escape", "wait 2");
        WaitFor("PRIDALINStartAlert");
        // Escape leads home through the menu, and the steps of FromMenu are then replayed in the
        // same app run.
        Play("wait 1", "tap PRIDALINStartAlert_No_Btn", "wait 1.1", "tap Btn_Play", "wait 1", "tap Btn_Custom_Character", "wait 1", "tap Btn_Z_Camera", "wait 1.5");
        // The angle is still 270 rather than 180 on the second visit.
        Assert.Equal(270, Host.Find("OtherFace").transform.eulerAngles.z, 1);
        // Exactly one handler on the picker event shows that the second visit did not subscribe
        // again.
        Assert.Single(PRIDALINAndroidNativeBridge.Instance.didImageReceivedFromPicker.GetInvocationList());
    }

    [Fact]
    public void DraggingOtherFaceMovesItAndTheFaceFollows()
    {
        StartGame("FaceMaskScene");
        Play("wait 0.2", "press OtherFace", "move 0.1 0", "release");
        // The expected x is the start of -0.468 plus one world unit, and Face must match OtherFace
        // to three decimals.
        Assert.Equal(-0.468f + 1, Pos("OtherFace").x, 2);
        Assert.Equal(Pos("OtherFace").x, Pos("Face").x, 3);
    }

    [Fact]
    public void DraggingAMarkerMovesItsFacePart()
    {
        StartGame("FaceMaskScene");
        Play("wait 0.2", "press Nose_Ref", "move 0 0.05", "release", "wait 0.1");
        // The upward move must leave the marker above y 0, and Nose must sit on Nose_Ref to two
        // decimals.
        Assert.True(Pos("Nose_Ref").y > 0);
        Assert.Equal(Pos("Nose_Ref").x, Pos("Nose").x, 2);
        Assert.Equal(Pos("Nose_Ref").y, Pos("Nose").y, 2);
    }

    [Fact]
    public void KeyCMapsThePartsUVsToTheScreenAndStartsTheMaskBuilder()
    {
        StartGame("FaceMaskScene");
        Play("wait 0.2", "key C");
        Assert.True(Host.Find("CreateMaskedFace").GetComponent<CreateMaskedFace>().enabled);
        Transform lips = Host.Find("Lips").transform;
        // Viewport coordinates run from 0 to 1 like UVs, so the average of the lip mesh's UVs must
        // equal the viewport point of the lips' position.
        Vector3 seen = Host.Find("Camera_RealExp").camera.WorldToViewportPoint(lips.position);
        Vector2[] uv = lips.GetComponent<MeshFilter>().mesh.uv;
        Assert.Equal(seen.x, uv.Average(v => v.x), 3);
        Assert.Equal(seen.y, uv.Average(v => v.y), 3);
    }

    [Fact]
    public void GoBackBuildsTheFaceAndCarriesItIntoTheGame()
    {
        StartGame("FaceMaskScene");
        Play(Photo(), "tap Gallery", "wait 0.5", "tap GoBack", "wait 3");
        // After 3 s the BorderSmudge renderer shows the very texture object its component blended,
        // not a copy.
        Assert.Same(Host.Find("BorderSmudge").GetComponent<BorderSmudgeTest>().FinalBlendedTexture, Tex("BorderSmudge"));
        Play("wait 7");
        // Skip(1) drops the FaceMaskScene start line; after 7 s more, the loading screen and then
        // the main game must follow.
        Assert.Equal(new[] { "[scene] LoadingScreen", "[scene] MainGameScene" }, Lines("[scene]").Skip(1));
        Assert.Equal("RealFacePosition", Host.Find("RealFace").transform.parent.name);
        Assert.Equal((1024, 768), (Tex("NewFaceeeee").width, Tex("NewFaceeeee").height));
        Assert.Equal("Eye_Left_Front", Host.Find("_gogglesReference").transform.parent.name);
        Assert.Equal("Eye_Left_Front", Host.Find("Hair_Special").transform.parent.name);
        Assert.Equal("Toca_RealFaceAnimationMesh2", Host.Find("_hatReference").transform.parent.name);
        // Substring(13) strips the 13-character "[audio] play " prefix, so one of the three mood
        // clips must have played.
        Assert.Contains(Lines("[audio] play"), l => new[] { "HAPPY", "SAD", "SURPRISED" }.Contains(l.Substring(13)));
    }
}
