// Rules of the texture helpers, the clothes depth stacks and the phone bridge's picker path.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTextures : GameTest
{
    /// <summary>
    /// Passes when the summed difference over the four channels is below 0.02.
    /// </summary>
    static void Near(Color expected, Color actual) =>
        Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b)
            + Mathf.Abs(expected.a - actual.a) < 0.02f, "expected " + expected + " got " + actual);

    // Landscape caps the width, portrait (else branch) the height; a smaller image keeps its size.
    [Theory]
    [InlineData(192, 108, 54, 54, 30)]
    [InlineData(100, 200, 50, 25, 50)]
    [InlineData(40, 20, 100, 40, 20)]
    public void ResizeTextureCapsTheLongerSideKeepingAspectAndContent(int w, int h, int max, int ew, int eh)
    {
        // Fills the left half red and the right half blue. The checks at a quarter and at three
        // quarters of the width then show the content was scaled rather than cropped.
        var src = new Texture2D(w, h);
        for (int x = 0; x < w; x++)
            for (int y = 0; y < h; y++)
                src.SetPixel(x, y, x < w / 2 ? Color.red : Color.blue);
        // For 192×108 with max 54, the width becomes 54 and the height 108·54/192 = 30.375, shown
        // as 30. For 100×200 with max 50, the height becomes 50 and the width 25. The 40×20 image
        // with max 100 keeps its size.
        var r = FullWizard.ResizeTexture(src, max);
        Assert.Equal((ew, eh), (r.width, r.height));
        Near(Color.red, r.GetPixel(ew / 4, eh / 2));
        Near(Color.blue, r.GetPixel(ew * 3 / 4, eh / 2));
    }

    [Fact]
    public void NormalizedAvgWritesAverageOnApplyAndLeaveUnwrittenTexels()
    {
        var tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
        tex.SetPixels(Enumerable.Repeat(Color.clear, 16).ToArray());
        tex.SetPixel(3, 3, Color.green);
        tex.SetPixel(0, 3, Color.white);
        // The texture is passed by ref. Writes are collected and reach tex only through
        // ApplyChanges.
        var n = new Texture2D_Normalized(ref tex);
        n.SetPixelBilinearAvg(new PixelFloat(0.5f, 0.25f), Color.red);
        n.SetPixelBilinearAvg(new PixelFloat(0.6f, 0.3f), Color.blue);
        n.SetPixelBilinearAvg(new PixelFloat(0.1f, 0.8f), Color.red);
        n.ApplyChanges();
        // Texel (2,1) received both red and blue, so it holds their average (0.5, 0, 0.5, 1).
        // Texel (0,3) was white and now holds only red, so the old colour is not part of the
        // average. Texels that were never written keep green and clear.
        Near(new Color(0.5f, 0, 0.5f, 1), tex.GetPixel(2, 1));
        Near(Color.red, tex.GetPixel(0, 3));
        Near(Color.green, tex.GetPixel(3, 3));
        Near(Color.clear, tex.GetPixel(0, 0));
    }

    static Transform Piece(string name)
    {
        var g = GameObject.CreatePrimitive(PrimitiveType.Quad);
        g.name = name;
        return g.transform;
    }

    [Fact]
    public void NormalPiecesPushOlderOnesBackAndOnlyTheNewestKeepsItsCollider()
    {
        var s = new EachClothesTextures();
        Transform a = Piece("a"), b = Piece("b"), c = Piece("c");
        s.Add(a, false);
        s.Add(b, false);
        s.Add(c, false);
        Host.Step();
        // The newest normal piece is at z 0 and each older one is pushed back by 1. The bool cast
        // checks whether a collider is still present, and only the newest keeps one.
        Assert.Equal(new[] { 2f, 1f, 0f }, new[] { a, b, c }.Select(t => t.position.z));
        Assert.Equal(new[] { false, false, true }, new[] { a, b, c }.Select(t => (bool)t.collider));
    }

    [Fact]
    public void SpecialPiecesSetTheDepthOfNormalOnesAndPushEverythingBack()
    {
        var s = new EachClothesTextures();
        Transform sp1 = Piece("sp1"), a = Piece("a"), b = Piece("b"), sp2 = Piece("sp2");
        s.Add(sp1, true);
        s.Add(a, false);
        s.Add(b, false);
        s.Add(sp2, true);
        Host.Step();
        var z = new[] { sp1, a, b, sp2 }.Select(t => t.position.z).ToArray();
        // The depths are rounded to four places so float sums compare exactly. The newest normal
        // piece b and the special piece sp2 keep their colliders.
        Assert.Equal(new[] { 0.1f, 0.9f, 0.6f, 0f }, z.Select(v => (float)System.Math.Round(v, 4)));
        Assert.Equal(new[] { false, false, true, true }, new[] { sp1, a, b, sp2 }.Select(t => (bool)t.collider));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PickerSendsThePickedFileToTheBridgesListener(bool camera)
    {
        string file = Path.Combine(DataPath, "photo.png");
        // The host's picker returns this path.
        Host.PickerImage = file;
        string received = null;
        var bridge = PRIDALINAndroidNativeBridge.Instance;
        bridge.didImageReceivedFromPicker += p => received = p;
        if (camera)
            bridge.ShowCameraPicker();
        else
            bridge.ShowGalleryPicker();
        // Whether the camera or the gallery is used, after two frames the path must reach
        // didImageReceivedFromPicker unchanged.
        Host.Step(2);
        Assert.Equal(file, received);
    }
}
