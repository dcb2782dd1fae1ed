// The framework demos, each run in its player demo.
using System.Linq;
using PRIDALIN;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs one component in its player demo through Demo&lt;T&gt;() and checks what the demo
/// does over game time.
/// </summary>
public class FrameworkDemoTests : DemoTest
{
    [Fact]
    public void AnimationAndCacheDemoMovesTheSecondObjectOnlyAfterItsDelay()
    {
        Demo<AnimationAndCacheDemo>();
        // The position is captured before any time passes, so the last assert can show that the
        // first object never moved.
        Vector3 first = T("objectToAnimate1").position;
        Host.Run(1);
        // After 1 s the second object has not reached (0, 10, 0); after 3.1 s in all it must be
        // near it.
        Assert.NotEqual(new Vector3(0, 10, 0), T("objectToAnimate2").position);
        Host.Run(2.1f);
        Near(new Vector3(0, 10, 0), T("objectToAnimate2").position);
        Assert.Equal(first, T("objectToAnimate1").position);
    }

    [Fact]
    public void AnimationDemoSmallMovesAndScalesTheQuadSavesAValueAndStopsInput()
    {
        var d = Demo<animationDemo>();
        Vector3 from = d.quad.position, to = d.target.position;
        Host.Run(1);
        // The demo must print the value as a line of its own, and Trim drops a trailing '\r' or
        // spaces.
        Assert.Contains("10", Output.Split('\n').Select(l => l.Trim()));
        // After 1 s the quad is within 0.1 of the midpoint between its start and its target.
        Near((from + to) / 2, d.quad.position, 0.1f);
        Near(5, T("Quad").position.z, 0.1f);
        // The demo leaves the framework's static input switch off.
        Assert.False(InputX.enabled);
    }

    [Fact]
    public void ButtonXXScaleButtonCallsPressReleaseAndClickHandlers()
    {
        Demo<ButtonXX>();
        Play("press Quad", "wait 0.3");
        // While the press is held, only TouchDown has printed; TouchUp and Click must wait for the
        // release.
        Assert.Equal(new[] { "ButtonXX TouchDown" }, Output.Split('\n').Where(l => l.StartsWith("ButtonXX")).Select(l => l.Trim()));
        // While pressed, the scale grows by a factor of 1.2 on each axis: (2, 2, 1) becomes (2.4,
        // 2.4, 1.2).
        Near(new Vector3(2.4f, 2.4f, 1.2f), T("Quad").localScale, 0.01f);
        Play("release", "wait 0.3");
        Assert.Contains("ButtonXX TouchUp", Output);
        Assert.Contains("ButtonXX Click", Output);
        Near(new Vector3(2, 2, 1), T("Quad").localScale, 0.01f);
    }

    [Fact]
    public void ButtonXXColourButtonTintsWhilePressed()
    {
        Demo<ButtonXX>();
        Play("press QuadColour", "wait 1");
        // The colour is gray after 1 s of pressing and white again 1.5 s after the release.
        Near(Color.gray, T("QuadColour").renderer.material.color);
        Play("release", "wait 1.5");
        Near(Color.white, T("QuadColour").renderer.material.color);
    }

    [Fact]
    public void BtnCallerAnswersButtonAndScrollViewAndTogglesInput()
    {
        Demo<btnCaller>();
        Play("tap Button_Test", "tap PowerSelection_1");
        Assert.Contains("Test Clicked at : ", Output);
        Assert.Contains("Mouse Down On : 1", Output);
        Assert.Contains("Clicked On : 1", Output);
        // The scroll view item reports its texture, whose ToString gives the name followed by the
        // type in brackets.
        Assert.Contains("PowerSelection_1 (UnityEngine.Texture2D)", Output);
        Host.Run(5);
        // Five seconds later the demo has turned the framework's input off.
        Assert.False(InputX.enabled);
    }

    [Fact]
    public void TestButtonXCallsItsActionOnTap()
    {
        Demo<TestButtonX>();
        Play("tap TestBtn");
        Assert.Contains("Action_TestBtn", Output);
    }

    [Fact]
    public void HandlerButtonShowsTheScreenshotAndSharesIt()
    {
        Demo<Handler>();
        // The shared texture from before the taps is kept, so the assert can show the screenshot
        // is a new object.
        Texture before = T("Quad/Child1").renderer.sharedMaterial.mainTexture;
        Play("tap /BTN_1", "tap BTN_2");
        Assert.Contains("Is Fb LoggedIn : False", Output);
        Assert.Contains("BTN 2", Output);
        // Exactly one post line with this text and caption, so the share runs once for the two
        // taps.
        Assert.Single(Lines("[facebook] post \"A demo image i want to share\" caption \"This caption\""));
        Texture shot = T("Quad/Child1").renderer.material.mainTexture;
        Assert.NotSame(before, shot);
        // The new texture has the screen's size, as a screenshot does.
        Assert.Equal((Screen.width, Screen.height), (shot.width, shot.height));
    }

    [Fact]
    public void TestUiControlPinchScalesAndTurnsTheQuad()
    {
        Demo<TestUiControl>();
        Play("wait 0.1", "pinch 2 45");
        // A pinch of 2 must push the scale x past 2.1 and turn the quad to within 5 degrees of 45.
        Assert.True(T("Quad").localScale.x > 2.1f, "scale " + T("Quad").localScale);
        Near(45, T("Quad").localEulerAngles.z, 5);
    }

    [Fact]
    public void DragDemoObjectFollowsThePointerInsideTheDragRect()
    {
        Demo<DragDemo>();
        Host.Step();
        // One step runs before the press, and the pointer lands at 75% of the width and 95% of the
        // height.
        Host.PointerDown(new Vector2(Screen.width * 0.75f, Screen.height * 0.95f));
        Host.Run(1);
        // The z of the projected point is reused in the expected vector, so only x and y are
        // compared.
        Vector3 s = Camera.main.WorldToScreenPoint(T("toAddDrgOnto").position);
        // The object follows x to 75% but stops at 70% of the height, below the pointer.
        Near(new Vector3(Screen.width * 0.75f, Screen.height * 0.7f, s.z), s, 1);
    }

    [Fact]
    public void ColorPickerDemoTakesTheColourUnderThePointerOnceEnabled()
    {
        Demo<ColorPickerDemo>();
        Material m = T("Quad").renderer.sharedMaterial;
        // A red material tints every sampled pixel, so the picked colour must be red times the
        // texture's pixel.
        m.color = Color.red;
        Play("press Quad", "wait 1");
        // A press within the first second leaves the target white, because picking is not yet on.
        Assert.Equal(Color.white, T("ColorToBeAppliedHere").renderer.sharedMaterial.color);
        Play("release", "wait 1.1", "press Quad", "wait 0.1");
        // The expected colour is red times the bilinear sample at the texture's centre, (0.5,
        // 0.5).
        Color expected = Color.red * ((Texture2D)m.mainTexture).GetPixelBilinear(0.5f, 0.5f);
        Near(expected, T("ColorToBeAppliedHere").renderer.sharedMaterial.color);
    }

    [Fact]
    public void FramesAnimationsDemoStartsThenPausesTheFrames()
    {
        Demo<FramesAnimationsDemo>();
        Host.Run(2.16f);
        // At 2.16 s the frame animation shows textureArray_1.
        Assert.Equal("textureArray_1", Tex("frameAnim"));
        Host.Run(8);
        string paused = Tex("frameAnim");
        Host.Run(1);
        // One more second leaves the same frame, so the animation has paused.
        Assert.Equal(paused, Tex("frameAnim"));
    }

    [Fact]
    public void OrthoZoomDemoZoomsOnTheObjectAndBack()
    {
        Demo<OrthoZoomDemo>();
        // Moving the quad first makes the zoom aim at (2, 1).
        T("Quad").position = new Vector3(2, 1, 0);
        Host.Run(7.1f);
        // After 7.1 s the size is 3 and the camera sits over the quad at z -10; 4 s later the size
        // is back to 5 and the camera is at the origin.
        Assert.Equal(3, Camera.main.orthographicSize, 3);
        Near(new Vector3(2, 1, -10), Camera.main.transform.position, 0.001f);
        Host.Run(4);
        Assert.Equal(5, Camera.main.orthographicSize, 3);
        Near(new Vector3(0, 0, -10), Camera.main.transform.position, 0.001f);
    }

    [Fact]
    public void PRIDALINHudDemoShowsProcessingThenSuccessThenHides()
    {
        Demo<PRIDALINHudDemo>();
        Host.Run(2.1f);
        GUIText hud = Host.Find("PRIDALINHud").GetComponent<GUIText>();
        Assert.True(hud.enabled);
        // At 2.1 s the hud reads "Processing..", at 5.1 s it reads "Success..", and by 6.7 s it is
        // hidden.
        Assert.Equal("Processing..", hud.text);
        Host.Run(3);
        Assert.Equal("Success..", hud.text);
        Host.Run(1.6f);
        Assert.False(hud.enabled);
    }

    [Fact]
    public void SoundPlayerDemoPlays2DAnd3DSounds()
    {
        Demo<SoundPlayerDemo>();
        Host.Step();
        // A single step produces two plays of sampleSound, one for the 2D sound and one for the 3D
        // sound.
        Assert.Equal(2, Lines("[audio] play sampleSound").Length);
    }

    [Fact]
    public void ShowPaintViewOpensACanvasThatThePointerPaints()
    {
        Demo<ShowPaintView>();
        Host.Run(1.1f);
        var canvas = (Texture2D)T("PaintView").renderer.material.mainTexture;
        // After 1.1 s the canvas is still white.
        Assert.Equal(Color.white, canvas.GetPixel(100, 100));
        Host.PointerDown(new Vector2(200, 200));
        Host.Step();
        Host.PointerMove(new Vector2(400, 200));
        Host.Step();
        Host.PointerUp();
        Host.Step();
        // The stroke from (200, 200) to (400, 200) must mark texture pixel (150, 100) black and
        // leave (150, 120), twenty rows higher, white.
        Assert.Equal(Color.black, canvas.GetPixel(150, 100));
        Assert.Equal(Color.white, canvas.GetPixel(150, 120));
    }

    [Fact]
    public void WaxingPluginImplementationGivesHairACopyAndCreamAClearMask()
    {
        var w = Demo<WaxingPluginImplementation>();
        // The pixel is changed and Apply is called before the demo runs, so an equal copy must
        // contain the red pixel too.
        w.DefaultHairTexture.SetPixel(3, 4, Color.red);
        w.DefaultHairTexture.Apply();
        Host.Run(0.2f);
        var hair = (Texture2D)w.HairMaterial.mainTexture;
        // The hair material must hold a distinct texture object whose pixels match the default's.
        Assert.NotSame(w.DefaultHairTexture, hair);
        Assert.Equal(w.DefaultHairTexture.GetPixels(), hair.GetPixels());
        var mask = (Texture2D)w.CreamMaterial.GetTexture("_MaskTexture");
        Assert.Equal(hair.width, mask.width);
        // The cream's mask matches the hair's width, and every pixel is Color.clear.
        Assert.All(mask.GetPixels(), c => Assert.Equal(Color.clear, c));
    }

    [Fact]
    public void DeeeeemmmmmmmooooSetsTheSoundOfButtonClicks()
    {
        Demo<Deeeeemmmmmmmoooo>();
        Host.Step();
        // The TestButtonX demo loads after the Deeeeemmmmmmmoooo demo has run one step, and its
        // button's tap must play "clips" exactly once.
        StartDemo("TestButtonX");
        Play("tap TestBtn");
        ButtonXExtension.SetButtonClickSound(null, 1);
        Assert.Single(Lines("[audio] play clips"));
    }

    class PlayService : MonoBehaviour
    {
        public bool asked;
        void ConnectToPlaySertivce() { asked = true; }
    }

    [Fact]
    public void JSUseExampleButtonAsksForThePlayService()
    {
        Demo<JSUseExample>();
        var service = T("Quad").gameObject.AddComponent<PlayService>();
        // A click in the middle of the screen must not reach the service.
        Play("click 0.5 0.5");
        Assert.False(service.asked);
        // The button sits 110 pixels from the left and 105 from the top; clicks take fractions
        // from the bottom left, so y is 1 minus 105/height, and invariant culture keeps the
        // decimal point in the command.
        Play(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", 110f / Screen.width, 1 - 105f / Screen.height));
        Assert.True(service.asked);
    }
}
