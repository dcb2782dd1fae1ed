// The texture and data tools (run in their player demos, files in the working folder) and saved data.
#pragma warning disable SYSLIB0011
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using PRIDALIN;
using UnityEngine;
using Xunit;

public class DataToolTests : DemoTest
{
    /// <summary>
    /// LoadImage replaces the 2 × 2 placeholder with the file's own size and pixels.
    /// </summary>
    static Texture2D Png(string file)
    {
        var t = new Texture2D(2, 2);
        t.LoadImage(File.ReadAllBytes(file));
        return t;
    }

    [Fact]
    public void ColorCodeParseTurnsTheTabSeparatedFileIntoUsableColorCodes() => InData(() =>
    {
        // The middle line x has no values and must be dropped. The other two lines keep only their
        // three numbers.
        File.WriteAllText("Color Code.txt", "Red\t255\t0\t0\nx\nSky\t0\t128\t255\n");
        Demo<ColorCodeParse>();
        Host.Step();
        Assert.Equal("255,0,0\n0,128,255\n", File.ReadAllText("UsableColorCodes.txt"));
        Assert.Contains("Sky\t0\t128\t255,0", Output);
    });

    [Fact]
    public void CreateAllBrushesPrintsTheColoursAsCodeAndMakesTheBrushesFolder() => InData(() =>
    {
        File.WriteAllText("colorCodes.txt", "255,0,0\n0,51,255\n");
        Demo<CreateAllBrushes>();
        Host.Step();
        // Each channel is divided by 255, so 51 gives 0.2, and each colour prints as one line of
        // code.
        Assert.Contains("new Color(1f,0f,0f,1f),\nnew Color(0f,0.2f,1f,1f),\n", Output);
        Assert.True(Directory.Exists("Brushes"));
    });

    [Fact]
    public void CreateColorThumbsWritesAOnePixelPngPerColour() => InData(() =>
    {
        File.WriteAllText("clrData.txt", "255,0,0\n0,255,0");
        Demo<CreateColorThumbs>();
        Host.Step();
        Near(Color.red, Png("ColorTextures/Color_00.png").GetPixel(0, 0));
        Near(Color.green, Png("ColorTextures/Color_01.png").GetPixel(0, 0));
    });

    [Fact]
    public void DetectBorderPixelsMarksTheHolesBorderAndWritesBorderPng() => InData(() =>
    {
        Demo<DetectBorderPixels>();
        var tex = (Texture2D)T("Quad").renderer.sharedMaterial.mainTexture;
        // The 16 × 16 texture (x = i % 16, y = i / 16) is blue, with a clear square where x and y
        // both run from 4 to 11.
        tex.SetPixels(Enumerable.Range(0, 256).Select(i => i % 16 is > 3 and < 12 && i / 16 is > 3 and < 12 ? Color.clear : Color.blue).ToArray());
        tex.Apply();
        Host.Run(0.5f);
        Texture2D border = Png("Border.png");
        // Border.png marks red the pixels next to the hole, such as (3, 5) left of it and (8, 12)
        // above it. It leaves the hole's inside and the far corner clear, and the source texture
        // is marked too, at (12, 8).
        Near(Color.red, border.GetPixel(3, 5));
        Near(Color.red, border.GetPixel(8, 12));
        Near(Color.clear, border.GetPixel(8, 8));
        Near(Color.clear, border.GetPixel(0, 0));
        Near(Color.red, tex.GetPixel(12, 8));
    });

    [Fact]
    public void FaceEyeReplacesTheTextureWithItsEdgeMap()
    {
        Demo<FaceEye>();
        var tex = (Texture2D)T("Quad").renderer.sharedMaterial.mainTexture;
        // Black for x below 8 and white from 8, so the only edge lies between columns 7 and 8.
        tex.SetPixels(Enumerable.Range(0, 256).Select(i => i % 16 < 8 ? Color.black : Color.white).ToArray());
        tex.Apply();
        Host.Run(0.2f);
        var edges = (Texture2D)T("Quad").renderer.material.mainTexture;
        // The edge map is a new texture on the material instance. It is white on both sides of the
        // edge and black on the flat columns 2 and 13.
        Assert.NotSame(tex, edges);
        Near(Color.white, edges.GetPixel(7, 5));
        Near(Color.white, edges.GetPixel(8, 5));
        Near(Color.black, edges.GetPixel(2, 5));
        Near(Color.black, edges.GetPixel(13, 5));
    }

    [Fact]
    public void ModiyRendewrTextureShowsADrawnRenderTextureOnQuad()
    {
        Demo<ModiyRendewrTexture>();
        Host.Step();
        var rt = Assert.IsType<RenderTexture>(T("Quad").renderer.material.mainTexture);
        Assert.Equal((500, 500), (rt.width, rt.height));
        Assert.Equal("Unlit/Transparent", T("Quad").renderer.sharedMaterial.shader.name);
    }

    [Fact]
    public void TextureInceptionSkipsThisPhoneLeavingTexturesAsTheyAre()
    {
        Demo<TextureInception>();
        Texture before = T("Quad").renderer.sharedMaterial.mainTexture;
        Host.Step();
        Assert.Contains("Skipping this phone", Output);
        Assert.DoesNotContain("Compression Starts", Output);
        Assert.Same(before, T("Quad").renderer.sharedMaterial.mainTexture);
    }

    [Fact]
    public void MeshColorForClothesShadesVerticesRedByHeight()
    {
        Demo<MeshColorForClothes>();
        Host.Step();
        Mesh m = T("Quad").GetComponent<MeshFilter>().mesh;
        // Each vertex's red is 0.5 minus its y, to 4 decimals, so the quad's bottom at −0.5 gives
        // 1 and its top gives 0.
        Assert.All(m.vertices.Zip(m.colors), p => Assert.Equal(0.5f - p.First.y, p.Second.r, 4));
    }

    [Fact]
    public void ShaderMaterialsTexturesGivesEachClothItsCamerasDecoration()
    {
        var s = Demo<ShaderMaterialsTextures>();
        Host.Step();
        // Each cloth material's _Decoration is its own render texture, sized to the screen. Both
        // sleeve materials share the sleeve one, which the sleeve camera renders into.
        Assert.Same(s.Upper_Decorative_RT, s.Upper_ClothMat.GetTexture("_Decoration"));
        Assert.Same(s.Lower_Decorative_RT, s.Lower_ClothMat.GetTexture("_Decoration"));
        Assert.Same(s.Sleeve_Decorative_RT, s.Sleeve_ClothMat[0].GetTexture("_Decoration"));
        Assert.Same(s.Sleeve_Decorative_RT, s.Sleeve_ClothMat[1].GetTexture("_Decoration"));
        Assert.Same(s.Sleeve_Decorative_RT, s.Sleeve_Camera.targetTexture);
        Assert.Equal((Screen.width, Screen.height), (s.Upper_Decorative_RT.width, s.Upper_Decorative_RT.height));
    }

    // The rule tests check CorrectString's cases; this is the component's own start.
    [Fact]
    public void UnicoderPrintsItsSampleWithTheEntitiesDecoded()
    {
        Demo<Unicoder>();
        Host.Step();
        Assert.Contains("helloworld \u0B25\u0B26\u0B25\u0B23&# Game", Output);
    }

    [Fact]
    public void WWWCheckPrintsTheDocIdsOfTheCards() => InData(() =>
    {
        const string card = "<div class=\"card no-rationale square-cover apps small\" data-docid=\"{0}\"><a></a></div>";
        // Two matching cards surround a div that has a docid but not the card classes, so only two
        // ids may be printed.
        File.WriteAllText("text.txt", string.Format(card, "com.a.one") + "<div data-docid=\"no.card\"></div>" + string.Format(card, "com.b.two"));
        Demo<WWWCheck>();
        Host.Step();
        Assert.Equal(new[] { " ID: com.a.one", " ID: com.b.two" }, Output.Split('\n').Where(l => l.Contains("ID:")).Select(l => l.TrimEnd()));
    });

    [Fact]
    public void AnimationParametersRoundTripsAndRefusesAForeignType() => InData(() =>
    {
        var p = Player.Scenes.Expressions()[1];
        string s = p.ToStringSerialized();
        Assert.Equal(s, File.ReadAllText("Serialized_Str.txt"));
        var back = AnimationParameters.FromString(s);
        Assert.Equal((p.Name, p.soundToPlay, p.Mouth.Horizontal, p.EyeLeft.Down), (back.Name, back.soundToPlay, back.Mouth.Horizontal, back.EyeLeft.Down));
        var ms = new MemoryStream();
        // A well-formed BinaryFormatter payload of another type, base64-encoded, must be refused
        // with a SerializationException.
        new BinaryFormatter().Serialize(ms, new ArrayList { "x" });
        Assert.Throws<SerializationException>(() => AnimationParameters.FromString(Convert.ToBase64String(ms.ToArray())));
    });

    [Fact]
    public void WorldPositionScaleProtoBufRoundTripsATransform()
    {
        Transform q = new GameObject("Q").transform;
        // The parent's scale (2, 3, 4) becomes the child's lossy scale. The round trip must keep
        // that non-uniform world scale as well as the position.
        q.parent = new GameObject("P") { transform = { localScale = new Vector3(2, 3, 4) } }.transform;
        q.position = new Vector3(1.5f, -2, 3);
        var ms = new MemoryStream();
        ProtoBuf.Serializer.Serialize(ms, WorldPositionScale_ProtoBuf.FromWorldPositionScale(new WorldPositionScale(q)));
        ms.Position = 0;
        var back = ProtoBuf.Serializer.Deserialize<WorldPositionScale_ProtoBuf>(ms).worldPositionScale;
        Assert.Equal((q.position, q.lossyScale), (back.Position, back.Scale));
    }

    [Fact]
    public void ThreadSafeStoreCreatesEachKeysValueOnce()
    {
        // Reaches the store type bundled in the assembly by reflection, and builds it with string
        // keys and a creator that counts its calls.
        Type t = typeof(AnimationParameters).Assembly.GetType("Newtonsoft.Json.Utilities.ThreadSafeStore`2").MakeGenericType(typeof(string), typeof(object));
        int made = 0;
        Func<string, object> creator = k => { System.Threading.Interlocked.Increment(ref made); return new object(); };
        object store = Activator.CreateInstance(t, creator);
        Func<string, object> get = k => t.GetMethod("Get").Invoke(store, new object[] { k });
        // Eight parallel lookups alternate between keys a and b, with results kept in index order.
        var values = Enumerable.Range(0, 8).AsParallel().AsOrdered().Select(i => get(i % 2 == 0 ? "a" : "b")).ToArray();
        // Every lookup of one key returned the same object, and the two keys got different
        // objects.
        Assert.Single(values.Where((v, i) => i % 2 == 0).Distinct());
        Assert.Single(values.Where((v, i) => i % 2 == 1).Distinct());
        Assert.NotSame(values[0], values[1]);
        // A later lookup of a must come from the store without calling the creator again.
        int before = made;
        Assert.Same(values[0], get("a"));
        Assert.Equal(before, made);
    }

    [Fact]
    public void RequestBuilderRequestGoesThroughHttpClientAndTheResultIsReadBack()
    {
        // Binding port 0 lets the system pick a free port, which is then released for the HTTP
        // listener to take.
        var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        using var http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        // The handler replies with the request's content type inside a Type element, followed by
        // the request body.
        http.GetContextAsync().ContinueWith(c =>
        {
            var ctx = c.Result;
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            byte[] reply = System.Text.Encoding.UTF8.GetBytes("<Type>" + ctx.Request.ContentType + "</Type>" + body);
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        });
        string hosts = Environment.GetEnvironmentVariable("STANDIN_HOSTS");
        // Points the service host at the local listener's port; the old value is set back before
        // the asserts run.
        Environment.SetEnvironmentVariable("STANDIN_HOSTS", "soap.example=127.0.0.1:" + port);
        var b = new PRIDALINRequestBuilder(PRIDALINRequestBuilder.Format.XML, "GetPromotions");
        b.AddData("appId", "com.kids.tailor");
        var client = new PRIDALINHttpClient("https://soap.example/PromoService.asmx");
        client.SendData(b.EncodeToBytes());
        string text = null;
        client.GetResponse((www, ok) => text = ok ? www.text : "failed");
        // Steps up to 100 frames until the response callback has set text.
        for (int i = 0; i < 100 && text == null; i++) Host.Step();
        Environment.SetEnvironmentVariable("STANDIN_HOSTS", hosts);
        // The request went out as text/xml, and the appId value added to the builder reached the
        // body.
        Assert.Equal("text/xml", PRIDALINRequestBuilder.GetXMLResult(text, "Type"));
        Assert.Equal("com.kids.tailor", PRIDALINRequestBuilder.GetXMLResult(text, "appId"));
    }

    [Fact]
    public void TrackTimeElapsedOfPlaySendsItsTimerOnASceneChange()
    {
        Demo<TrackTimeElapsedOfPlay>();
        Host.Run(1);
        // Changing scene after one second of play makes the tracker send its timer.
        StartDemo("ShowAll");
        Host.Step();
        // Exactly one analytics line must appear, naming the PlayArea PlayingTime timer with a
        // millisecond time the pattern accepts.
        Assert.Matches(@"^\[analytics\] timer PlayArea PlayingTime time (9[5-9]|10)[0-9]ms$", Assert.Single(Lines("[analytics]")));
        Host.Run(2.1f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<TrackTimeElapsedOfPlay>());
    }

    [Fact]
    public void ScreenShotAndUploadKeepsOneHelperWithPixelRects()
    {
        // Clearing the static flag makes this demo do its first-time setup. It is cleared again at
        // the end so other tests start from the same state.
        ScreenShotAndUpload.inited = false;
        var s = Demo<ScreenShotAndUpload>();
        Host.Step();
        // The rects are stored in pixels, each spanning the first fifth of the height: recording
        // on the left half, upload on the right half.
        Assert.Equal(new Rect(0, 0, Screen.width * 0.5f, Screen.height * 0.2f), s.NormalizedRecord);
        Assert.Equal(new Rect(Screen.width * 0.5f, 0, Screen.width * 0.5f, Screen.height * 0.2f), s.NormalizedUpload);
        StartDemo("ScreenShotAndUpload");
        Host.Step();
        // Starting the demo again leaves only the first instance.
        Assert.Same(s, Assert.Single(UnityEngine.Object.FindObjectsOfType<ScreenShotAndUpload>()));
        ScreenShotAndUpload.inited = false;
    }

    [Fact]
    public void SetQualitySettingsSwitchesToHigh()
    {
        Demo<SetQualitySettings>();
        Host.Step();
        Assert.Contains("Switching to High", Output);
    }

    [Fact]
    public void ShowAllUnhidesItsChildren()
    {
        Demo<ShowAll>();
        // A child hidden with HideAndDontSave must have its flags reset to None after one step.
        var child = new GameObject("Hidden") { hideFlags = HideFlags.HideAndDontSave };
        child.transform.parent = T("Quad");
        Host.Step();
        Assert.Equal(HideFlags.None, child.hideFlags);
    }
}
