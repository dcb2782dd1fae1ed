// Rules of the text and saved-state helpers: translation, SOAP request/result, Unicoder, TransformState.
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using PRIDALIN;
using UnityEngine;
using Xunit;

public class RulesData : GameTest
{
    [Theory]
    [InlineData("Loading", "Chargement")]
    [InlineData("Not a table text", "Not a table text")]
    public void TranslateIfAvailableGivesTheChosenLanguagesTextOrTheTextItself(string text, string expected)
    {
        PRIDALINLocalizationController.SetSelectedLanguage(PRIDALINLocalizationController.Language.French);
        // A text found in the table comes back in French, and any other text comes back unchanged.
        Assert.Equal(expected, text.TranslateIfAvailable());
    }

    [Fact]
    public void RequestBuilderWrapsTheDataInTheMethodsSoapEnvelope()
    {
        var b = new PRIDALINRequestBuilder(PRIDALINRequestBuilder.Format.XML, "GetPromotions");
        b.AddData("appId", "com.kids.tailor");
        b.AddData("lang", "en");
        // The & and < characters must be escaped in the bytes, or XDocument.Parse would fail.
        // Value returns them unescaped.
        b.AddData("name", "Zoë & <Co>");
        var doc = XDocument.Parse(Encoding.UTF8.GetString(b.EncodeToBytes()));
        XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/", tempuri = "http://tempuri.org/";
        // Body is in the SOAP envelope namespace and the method element is in the tempuri
        // namespace. The fields must come out in the order they were added.
        var call = doc.Root.Element(soap + "Body").Element(tempuri + "GetPromotions");
        Assert.Equal(new[] { "appId=com.kids.tailor", "lang=en", "name=Zoë & <Co>" }, call.Elements().Select(e => e.Name.LocalName + "=" + e.Value));
    }

    [Theory]
    [InlineData("GetPromotionsResult", "[{\"Name\":\"A\"}]")]
    [InlineData("Missing", "")]
    public void GetXMLResultReadsTheTextBetweenTheResultTags(string tag, string expected)
    {
        const string response = "<soap:Envelope><soap:Body><GetPromotionsResponse xmlns=\"http://tempuri.org/\">"
            + "<GetPromotionsResult>[{\"Name\":\"A\"}]</GetPromotionsResult></GetPromotionsResponse></soap:Body></soap:Envelope>";
        // The result is the text between <tag> and </tag>. A tag that is not in the response gives
        // an empty string.
        Assert.Equal(expected, PRIDALINRequestBuilder.GetXMLResult(response, tag));
    }

    // "&#" + four digits + ";" ending its piece becomes that character; one followed by text, or
    // not numeric, stays as written.
    [Theory]
    [InlineData("a&#0066;&#2853;", "aB\u0B25")]
    [InlineData("a&#0066;c", "a&#0066;c")]
    [InlineData("a&#12x4;", "a&#12x4;")]
    public void UnicoderTurnsFourDigitEntitiesIntoCharacters(string text, string expected)
    {
        var u = new GameObject("Unicoder").AddComponent<Unicoder>();
        // CorrectString is private and is called through reflection, so renaming it breaks this
        // test.
        var correct = typeof(Unicoder).GetMethod("CorrectString", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Equal(expected, (string)correct.Invoke(u, new object[] { text }));
    }

    /// <summary>
    /// Builds a rig with an arm (given position, 40 degrees about z, scale 2) and an inactive leg
    /// at Vector3.up.
    /// </summary>
    static Transform Rig(Vector3 armPos)
    {
        var rig = new GameObject("Rig").transform;
        var arm = new GameObject("Arm").transform;
        arm.parent = rig;
        arm.localPosition = armPos;
        arm.localEulerAngles = new Vector3(0, 0, 40);
        arm.localScale = Vector3.one * 2;
        var leg = new GameObject("Leg");
        leg.transform.parent = rig;
        leg.transform.localPosition = Vector3.up;
        leg.SetActive(false);
        return rig;
    }

    static void AssertArm(Transform arm, Vector3 pos)
    {
        // The position must match within 1e-3, and the z angle to two decimal places.
        Assert.True((arm.localPosition - pos).magnitude < 1e-3f);
        Assert.Equal(40, arm.localEulerAngles.z, 2);
        Assert.Equal(Vector3.one * 2, arm.localScale);
    }

    [Fact]
    public void RevertStateRestoresTheSavedTransformsByReferenceAndHidesOthers()
    {
        var rig = Rig(new Vector3(1, 2, 3));
        // The snapshot is taken before anything below changes the rig.
        var state = rig.SaveState();
        var arm = rig.Find("Arm");
        var leg = rig.Find("Leg");
        arm.localPosition = Vector3.one * 9;
        arm.localEulerAngles = new Vector3(0, 0, 90);
        arm.localScale = Vector3.one * 5;
        leg.localPosition = Vector3.zero;
        var extra = new GameObject("Extra").transform;
        extra.parent = rig;
        var twin = Rig(new Vector3(1, 2, 3));

        // On rig, the arm gets back its position, angle and scale, and the inactive leg goes back
        // to up. Extra is not in the state, so its scale becomes zero. The twin's transforms are
        // different objects, so nothing in it matches, and its arm's scale also becomes zero.
        rig.RevertState(state);
        twin.RevertState(state);

        AssertArm(arm, new Vector3(1, 2, 3));
        Assert.Equal(Vector3.up, leg.localPosition);
        Assert.Equal(Vector3.zero, extra.localScale);
        Assert.Equal(Vector3.zero, twin.Find("Arm").localScale);
    }

    [Fact]
    public void RevertStateForceAppliesTheSavedValuesByNameToAnotherHierarchy()
    {
        var state = Rig(new Vector3(1, 2, 3)).SaveState();
        var twin = Rig(new Vector3(7, 7, 7));
        var arm = twin.Find("Arm");
        arm.localScale = Vector3.one;
        var tail = new GameObject("Tail").transform;
        tail.parent = twin;

        // Matching is by name, so twin's Arm takes the saved values, position (1,2,3), 40 degrees
        // and scale 2, from another hierarchy. Tail has no saved entry, so its scale becomes zero.
        twin.RevertStateForce(state);

        AssertArm(arm, new Vector3(1, 2, 3));
        Assert.Equal(Vector3.zero, tail.localScale);
    }
}
