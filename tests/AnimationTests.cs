// The base of the player-demo tests, and the character animation components, each run in its player demo.
using System.IO;
using System.Linq;
using PRIDALIN;
using UnityEngine;
using Xunit;

public abstract class DemoTest : GameTest
{
    /// <summary>
    /// Every test reaches scene objects through this, by a slash-separated path such as Quad/Lips
    /// for a child of the demo's Quad object.
    /// </summary>
    protected static Transform T(string path) => Host.Find(path).transform;

    /// <summary>
    /// Starts the demo named after the component type, so Demo&lt;EyeAnimation&gt;() runs the
    /// EyeAnimation demo. It then returns that component from the object named Quad, where each
    /// demo is expected to put it.
    /// </summary>
    protected static C Demo<C>() where C : Component
    {
        StartDemo(typeof(C).Name);
        return T("Quad").GetComponent<C>();
    }

    /// <summary>
    /// Tests tell which frame or expression is showing by the texture's name. It reads
    /// sharedMaterial so that the check doesn't give the renderer its own material instance.
    /// </summary>
    protected static string Tex(string path) => T(path).renderer.sharedMaterial.mainTexture.name;

    protected static void Near(Vector3 expected, Vector3 actual, float tol = 0.02f) =>
        Assert.True((expected - actual).magnitude < tol, "expected " + expected + " got " + actual);

    protected static void Near(float expected, float actual, float tol = 0.5f) =>
        Assert.True(Mathf.Abs(expected - actual) < tol, "expected " + expected + " got " + actual);

    /// <summary>
    /// Sums the absolute differences of all four channels. An expected red against (0.996, 0, 0, 1)
    /// differs by 0.004 and passes, while any one channel off by 0.01 fails.
    /// </summary>
    protected static void Near(Color expected, Color actual) =>
        Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b)
            + Mathf.Abs(expected.a - actual.a) < 0.01f, "expected " + expected + " got " + actual);

    // Runs the test with the working folder at DataPath, where the tools read and write their files.
    protected void InData(System.Action test)
    {
        string was = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(DataPath);
        // The finally puts the previous folder back even when the test throws, so later tests
        // don't resolve their relative paths against DataPath.
        try { test(); } finally { Directory.SetCurrentDirectory(was); }
    }
}

public class AnimationTests : DemoTest
{
    [Fact]
    public void ExpressionSystemAppliesAnExpressionToThePartsLipsAndEyes()
    {
        var es = Demo<ExpressionSystem>();
        Host.Run(0.6f);
        // The lips texture name carries the expression index as its second underscore-separated
        // field. So Lips_1 gives k = 1, which picks the expected entry of Expressions_List.
        int k = int.Parse(Tex("Quad/Lips").Split('_')[1]);
        var lips = es.Expressions_List[k].Lips;
        Near(lips.PositionX, es.Lips.localPosition);
        Near(lips.ScallingX, es.Lips.localScale);
        // The demo's expression k turns the lips 5k degrees about z, so expression 1 expects 5
        // degrees.
        Near(5 * k, es.Lips.localEulerAngles.z);
        Assert.StartsWith(k == 1 ? "EyeClosed_L_2" : "EyeForeSkin_L_Blink", Tex("Quad/EyeForeSkin_L"));
    }

    [Fact]
    public void ChangeExpressionButtonStepsThroughTheExpressions()
    {
        Demo<ExpressionSystem>();
        Host.Run(0.2f);
        foreach (string lips in new[] { "Lips_0", "Lips_1" })
        {
            Play("tap Button_ChangeExpression", "wait 0.5");
            Assert.Equal(lips, Tex("Quad/Lips"));
        }
    }

    [Fact]
    public void RendomExpressionnsChangesToAnotherExpressionEveryFewSeconds()
    {
        Demo<RendomExpressionns>();
        Host.Step();
        for (int i = 0; i < 3; i++)
        {
            string before = Tex("Quad/Lips");
            Host.Run(3.55f);
            Assert.NotEqual(before, Tex("Quad/Lips"));
        }
    }

    [Fact]
    public void RendomExpressionnsKeepsPlayingALoneExpression()
    {
        StartDemo("RendomExpressionns");
        // Removing two entries from index 1 leaves only the first expression. With no other
        // expression to pick, the lips must still show Lips_0 after four seconds.
        T("Quad").GetComponent<ExpressionSystem>().Expressions_List.RemoveRange(1, 2);
        Host.Run(4);
        Assert.Equal("Lips_0", Tex("Quad/Lips"));
    }

    [Fact]
    public void EyeAnimationBlinksEveryTwoSecondsUntilDisabled()
    {
        var e = Demo<EyeAnimation>();
        Host.Run(0.2f);
        Assert.Equal("Quad_Blink_2", Tex("Quad"));
        // Resetting to frame 0 shows whether the next blink, due within two seconds, runs again
        // and lands on frame 2.
        e.MyMaterial.mainTexture = e.TextureList[0];
        Host.Run(2);
        Assert.Equal("Quad_Blink_2", Tex("Quad"));
        e.enabled = false;
        // Once the component is disabled, the reset frame 0 must stay through 2.2 seconds.
        e.MyMaterial.mainTexture = e.TextureList[0];
        Host.Run(2.2f);
        Assert.Equal("Quad_Blink_0", Tex("Quad"));
    }

    [Fact]
    public void FaceLookUpFollowsThePointerAndAnimatesTheFaceMaterials()
    {
        var f = Demo<FaceLookUp>();
        Host.Step();
        // A pointer at the right edge, mid-height, asks for the largest look to the right, so the
        // offset is expected to be clamped to maxMove along x.
        Host.PointerDown(new Vector2(Screen.width, Screen.height * 0.5f));
        Host.Run(0.5f);
        Near(f.defaultPos + Vector3.right * f.maxMove, f.toLookUp.localPosition);
        // The first animation's left-eye Up value must be written to the material's _UpMax float,
        // to two decimals.
        Assert.Equal(f.animations[0].EyeLeft.Up, f.Rndr_EyeLeft.material.GetFloat("_UpMax"), 2);
        Host.PointerUp();
        Host.Run(1);
        Near(f.defaultPos, f.toLookUp.localPosition);
    }

    [Fact]
    public void MegaAnimationEasesPartsBackAndPlaysMouthFramesOfAnEmotion()
    {
        Demo<MegaAnimation>();
        Host.Step();
        Vector3 rest = T("Quad/Nose").localPosition;
        // Nudging the nose one unit right tests that MegaAnimation eases the part back to the
        // position read at the first step.
        T("Quad/Nose").localPosition += Vector3.right;
        Host.Run(5.1f);
        Near(rest, T("Quad/Nose").localPosition);
        Assert.Matches("^Mouth_(NORMAL|SOCKED)_[12]$", Tex("Quad/Mouth"));
    }

    // Pose k of the demo lifts every part by 0.02k; the normal state (last) leaves them at 0.1.
    static void AssertPose(int r)
    {
        // Pose r expects a nose height of 0.1 + 0.02(r + 1), so pose 0 gives 0.12 and pose 4 gives
        // 0.2. The normal state 5 stays at 0.1, all within 0.002.
        Near(r == 5 ? 0.1f : 0.1f + 0.02f * (r + 1), T("Quad/Nose").localPosition.y, 0.002f);
        Assert.Equal(r == 5 ? "Smile_2" : "MouthExpression_" + r, Tex("Quad/Mouth"));
        // The left eye texture number is 14 for pose 2, 12 for poses 3 and 4, and 0 for every
        // other pose including the normal one.
        Assert.Equal("EyeFrustrated_L_" + (r == 2 ? 14 : r == 3 || r == 4 ? 12 : 0), Tex("Quad/EyeLeft"));
    }

    [Fact]
    public void CharacterAnimationV2PlaysPoseZeroThenARandomSavedPoseOnKeyA()
    {
        Demo<CharacterAnimationV2>();
        Host.Run(0.5f);
        AssertPose(0);
        Play("key A", "wait 0.5");
        float y = T("Quad/Nose").localPosition.y;
        // Inverts the height rule to find the pose picked. Below 0.11 is the normal state 5;
        // otherwise the pose is round((y − 0.1) / 0.02) − 1, so y = 0.16 gives 3 − 1 = 2.
        AssertPose(y < 0.11f ? 5 : Mathf.RoundToInt((y - 0.1f) / 0.02f) - 1);
    }

    // Also the TransformState save/revert of the saved data: the poses are saved states, the last the normal one.
    [Fact]
    public void CharacterAnimationV3KeyAPlaysThePrintedSavedStateUpToTheNormalOne()
    {
        // A fixed seed repeats the same sequence of random picks on every run, so the loop below
        // reaches the normal state within its 40 presses.
        Random.seed = 1;
        Demo<CharacterAnimationV3>();
        Host.Run(0.5f);
        int r = -1;
        for (int i = 0; i < 40 && r != 5; i++)
        {
            Play("key A", "wait 0.4");
            // The component prints the index it chose, and the last output line is taken as this
            // press's index.
            r = int.Parse(Output.Trim().Split('\n').Last());
            AssertPose(r);
        }
        Assert.Equal(5, r);
    }

    [Fact]
    public void WholeFacialAnimationTiltsBlinksMovesLipsAndEyes()
    {
        var w = Demo<WholeFacialAnimation>();
        Host.Run(1);
        // DeltaAngle maps the 0–360 euler z into −180 to 180, so a tilt shown as 358 reads as −2.
        float z = Mathf.DeltaAngle(0, T("Quad").eulerAngles.z);
        Assert.True(z != 0 && Mathf.Abs(z) <= 3, "tilt " + z);
        Assert.Equal("BlinkTextures_0", Tex("Quad"));
        Assert.Matches("^LipsAnimationTex_[134567]_", Tex("Quad/Lips"));
        Host.Run(3.5f);
        EyesLoc ideal = w.eyesAnimation.IdealEyesLocation, target = w.eyesAnimation.TargetEyesLocation;
        float moved = (target.Left - ideal.Left).magnitude;
        Assert.True(moved > 0 && moved <= 0.5f, "eye target moved " + moved);
        Near(target.Left, T("Quad/Eyes/EyeBall_Left").position, 0.05f);
    }

    [Fact]
    public void EyesAnimationEyesFollowThePointerWithinTheirRadius()
    {
        Demo<EyesAnimation>();
        Host.Step();
        Vector3 eye = T("Quad/EyeBall_Right").position;
        Host.PointerDown(new Vector2(Screen.width, Screen.height * 0.5f));
        Host.Run(1);
        Near(eye + new Vector3(0.5f, 0, 0), T("Quad/EyeBall_Right").position, 0.05f);
    }

    [Fact]
    public void FaceAnimationv3AfterAssignAllDefaultsFollowsAHeldPointerAndReturns()
    {
        Demo<FaceAnimationv3>();
        // Runs the component's Assign All Defaults menu item before any input, so the drag below
        // works on those defaults.
        Play("menu Quad FaceAnimationv3 Assign All Defaults", "wait 0.1");
        Vector3 ear = T("Quad/Ears/LeftEar").localPosition;
        Play("press Quad", "move 0.3 0.3", "wait 2");
        Vector3 face = T("Quad/FaceMove").localPosition;
        Assert.True(face.x > 0.02f && face.y > 0.02f, "face " + face);
        Near(1.1f, T("Quad/FaceShapeParent").localScale.y, 0.02f);
        Assert.True(T("Quad/Ears/LeftEar").localPosition.y < ear.y - 0.02f);
        Play("release", "wait 2");
        Near(Vector3.zero, T("Quad/FaceMove").localPosition);
    }

    [Fact]
    public void EyeVerticesClosesTheLidVerticesAndOpensThemAgain()
    {
        var e = Demo<EyeVertices>();
        Host.Run(1);
        Vector3[] v = e.meshInstantiated.vertices, ideal = e.idealVertices;
        // After one second both lid vertices 25 and 19 sit at the same point, a third of the way
        // from 19's ideal position toward 25's: (ideal25 + 2·ideal19) / 3.
        Near((ideal[25] + ideal[19] * 2) / 3, v[25]);
        Near((ideal[25] + ideal[19] * 2) / 3, v[19]);
        e.doBlink = false;
        Host.Run(1);
        Near(ideal[25], e.meshInstantiated.vertices[25]);
    }

    [Fact]
    public void MeshVerticesIndexMovesBrowsAndLowerLidsOppositeInPingPong()
    {
        var m = Demo<MeshVerticesIndex>();
        m.EyeBrowsVertexIndex = new[] { 30, 31 };
        m.EyeLowerVertexIndex = new[] { 6 };
        // Rest positions come from the shared mesh, since .mesh, read after the run, returns the
        // instance that carries the moved vertices.
        Vector3[] rest = T("Quad").GetComponent<MeshFilter>().sharedMesh.vertices;
        Host.Run(0.3f);
        // Recomputes the offset as max · PingPong(time · Speed, 1). With Speed 1 at 0.3 seconds,
        // that is 0.3 · max.
        float d = m.max * Mathf.PingPong(Time.time * m.Speed, 1);
        Vector3[] v = T("Quad").GetComponent<MeshFilter>().mesh.vertices;
        Near(rest[31] + Vector3.down * d, v[31]);
        Near(rest[6] + Vector3.up * d, v[6]);
    }

    [Fact]
    public void VerticesLerpMovesTheMouthVerticesAlongItsDirection()
    {
        var l = Demo<VerticesLerp>();
        Host.Step();
        // Steps up to 1200 frames until vertex 23 leaves its ideal position, because the test
        // doesn't fix when the move starts.
        for (int i = 0; i < 1200 && l.meshInstantiated.vertices[23] == l.idealVertices[23]; i++)
            Host.Step();
        Vector3 d = l.meshInstantiated.vertices[23] - l.idealVertices[23];
        Assert.True(d.y != 0 && d.x == 0 && d.magnitude <= 2.2f, "moved " + d);
        Assert.Equal(l.idealVertices[0], l.meshInstantiated.vertices[0]);
    }

    [Fact]
    public void JellyEffectTintsVerticesAndWobblesTowardNewPositions()
    {
        Demo<JellyEffect>();
        Host.Step();
        // Every vertex colour has zero green and blue and full alpha, so only the red channel
        // varies.
        Assert.All(T("Quad").GetComponent<MeshFilter>().mesh.colors, c => Assert.True(c.g == 0 && c.b == 0 && c.a == 1));
        Host.Run(4.5f);
        Vector3 p = T("Quad").position;
        Assert.NotEqual(Vector3.zero, p);
        Vector4 m = T("Quad").renderer.material.GetVector("_MyPos");
        Near(p, new Vector3(m.x, m.y, m.z), 0.001f);
    }

    [Fact]
    public void RunTimeJellyMeshFollowsTheBodiesAtItsVertices()
    {
        Demo<RunTimeJelly>();
        Host.Step();
        var bodies = Object.FindObjectsOfType<Rigidbody>();
        Assert.Equal(36, bodies.Length);
        // Picks the body nearest the mesh corner at local (−0.5, −0.5), the one vertex 0 follows.
        // Moving it down one unit must move vertex 0 to (−0.5, −1, 0) after a step.
        var body = bodies.OrderBy(b => (b.transform.position - T("Quad").TransformPoint(new Vector3(-0.5f, -0.5f, 0))).sqrMagnitude).First();
        body.transform.position += Vector3.down;
        Host.Step();
        Near(new Vector3(-0.5f, -1, 0), T("Quad").GetComponent<MeshFilter>().mesh.vertices[0]);
    }

    [Fact]
    public void JellyBlockSetsItsSpringJointsAndJointCollisionsIgnoreIt()
    {
        var j = Demo<JellyBlock>();
        // Spring and mass are set before the first step, so the block's setup copies them onto the
        // child's joint and body.
        j.spring = 7;
        j.vertexMass = 0.3f;
        var vertex = GameObject.CreatePrimitive(PrimitiveType.Cube);
        vertex.transform.parent = j.transform;
        vertex.AddComponent<Rigidbody>();
        var joint = vertex.AddComponent<SpringJoint>();
        var jc = vertex.AddComponent<JointCollision>();
        j.gameObject.AddComponent<Rigidbody>();
        Host.Step();
        Assert.Equal((7f, 0.3f, true), (joint.spring, vertex.rigidbody.mass, vertex.rigidbody.freezeRotation));
        Assert.Same(j.rigidbody, joint.connectedBody);
        Assert.Same(j.collider, jc.otherCollider);
    }

    [Fact]
    public void RotateCarTurnsAboutUpAtItsSpeed()
    {
        Demo<RotateCar>();
        Host.Run(1);
        Near(100, T("Quad").eulerAngles.y, 2);
    }

    [Fact]
    public void RotateContinuosTurnsByItsDirectionPerSecond()
    {
        Demo<RotateContinuos>();
        Host.Run(1);
        Near(90, T("Quad").eulerAngles.z, 2);
    }

    [Fact]
    public void RotationPingPongSwingsBetweenMinAndMax()
    {
        var r = Demo<RotationPingPong>();
        (r.Speed, r.Max, r.Min) = (10, 40, 5);
        // With Speed 10, Max 40 and Min 5, the angle is Min + PingPong(time · 10, 35). At 3.2
        // seconds PingPong(32, 35) = 32, so about 37 degrees.
        Host.Run(3.2f);
        Near(5 + Mathf.PingPong(Time.time * 10, 35), T("Quad").localEulerAngles.y, 0.5f);
    }

    [Fact]
    public void ProhibitWorldEulersTurnsTheObjectBackUpright()
    {
        Demo<ProhibitWorldEulers>();
        Host.Step();
        T("Quad").eulerAngles = new Vector3(0, 0, 40);
        Host.Run(1.5f);
        Near(0, Mathf.DeltaAngle(0, T("Quad").eulerAngles.z), 1);
        T("Quad").eulerAngles = new Vector3(0, 0, -2);
        // From −2 degrees, a single step must turn it partway, strictly between −2 and 0, neither
        // snapping upright nor overshooting.
        Host.Step();
        float z = Mathf.DeltaAngle(0, T("Quad").eulerAngles.z);
        Assert.True(z > -2 && z < 0, "z " + z);
    }

    [Fact]
    public void ShareScreenButtonRotateTurnsOnlyWithoutTouches()
    {
        Demo<ShareScreenButtonRotate>();
        Host.Run(1);
        Near(4, T("Quad").eulerAngles.z, 0.2f);
        Host.SetTouches(new Vector2(100, 100));
        Host.Run(1);
        Near(4, T("Quad").eulerAngles.z, 0.2f);
    }

    [Fact]
    public void RotateAnimTurnsOnlyZToTen()
    {
        Demo<RotateAnim>();
        Host.Run(2.2f);
        Near(new Vector3(0, 0, 10), T("Quad").localEulerAngles, 0.1f);
    }

    [Fact]
    public void RotateAnimationLoopKeepsTurningByItsAngle()
    {
        var r = Demo<RotateAnimationLoop>();
        (r.Angle, r.duration) = (new Vector3(0, 0, 60), 1);
        // At 60 degrees per 1-second duration, 2.5 seconds give 150 degrees.
        Host.Run(2.5f);
        Near(150, T("Quad").localEulerAngles.z, 5);
    }

    [Fact]
    public void ScaleAnimationPingPongsAScaleThenRestoresIt()
    {
        var s = Demo<ScaleAnimation>();
        Host.Step();
        // The component starts disabled. It is on only while a ping-pong runs and is off again
        // once it ends.
        Assert.False(s.enabled);
        ScaleAnimation.Instance.PingPongScale(s.transform, new Vector3(2, 2, 1), 0.5f, 1);
        Host.Run(0.25f);
        // A quarter second in, the scale is 1.25 times the given one, (2.5, 2.5, 1.25); once done
        // it is exactly the scale passed in.
        Near(new Vector3(2.5f, 2.5f, 1.25f), s.transform.localScale, 0.1f);
        Host.Run(1);
        Assert.Equal(new Vector3(2, 2, 1), s.transform.localScale);
        Assert.False(s.enabled);
    }

    [Fact]
    public void LimitScalingClampsTheScaleAfterTwoSeconds()
    {
        Demo<LimitScaling>();
        Host.Run(2.1f);
        T("Quad").localScale = new Vector3(20, 20, 1);
        Host.Step();
        // A large scale is pinned to (6, 6, 3) and a small one raised to (0.4, 0.4, 0.2). In both
        // cases z ends at half of x, whatever z was set to.
        Assert.Equal(new Vector3(6, 6, 3), T("Quad").localScale);
        T("Quad").localScale = new Vector3(0.1f, 0.1f, 1);
        Host.Step();
        Near(new Vector3(0.4f, 0.4f, 0.2f), T("Quad").localScale, 0.001f);
    }

    // The demo quad carries the particle system and the Burst child a designer adds.
    [Fact]
    public void ParticleSystemBurstPlaysAndFlashesItsBurst()
    {
        var p = Demo<ParticleSystemBurst>();
        var burst = T("Quad/Burst").gameObject;
        // The short wait lets the demo start before the Play menu item runs. The Burst renderer
        // then shows at 0.1 seconds and is hidden again by 0.25.
        Play("wait 0.02", "menu Quad ParticleSystemBurst Play");
        Assert.True(p.particleSystem.isPlaying);
        Host.Run(0.1f);
        Assert.True(burst.renderer.enabled);
        Host.Run(0.15f);
        Assert.False(burst.renderer.enabled);
    }

    // The Burst child is optional: without it Stop still stops the particles.
    [Fact]
    public void ParticleSystemBurstWithoutABurstChildStops()
    {
        var p = Demo<ParticleSystemBurst>();
        // DestroyImmediate removes the child at once, before Play and Stop run.
        Object.DestroyImmediate(T("Quad/Burst").gameObject);
        Play("wait 0.02", "menu Quad ParticleSystemBurst Play", "menu Quad ParticleSystemBurst Stop");
        Assert.False(p.particleSystem.isPlaying);
    }

    [Fact]
    public void OtherFaceReBoundBringsAnInvisibleFaceBackWithInputOff()
    {
        Demo<OtherFaceReBound>();
        Host.Step();
        // Moving the face far off to x = 100 puts it out of view. Input stays off while it is
        // brought back, and is on again once it rests at a fixed local position.
        T("Quad").position = new Vector3(100, 0, 0);
        Host.Run(1.5f);
        Assert.False(InputX.enabled);
        Host.Run(1);
        Near(new Vector3(-0.467628f, -0.02324915f, -3.624195f), T("Quad").localPosition);
        Assert.True(InputX.enabled);
    }

    [Fact]
    public void AnimationDemoPulsesTheScaleAndShiftsWithIt()
    {
        // With LocalPosToScale (0, 0.5, 0), the local y must track half of the scale's y while the
        // pulse grows x past 2.05.
        Demo<AnimationDemo>().LocalPosToScale = new Vector3(0, 0.5f, 0);
        Host.Run(1);
        Transform q = T("Quad");
        Assert.True(q.localScale.x > 2.05f, "scale " + q.localScale);
        Near(0.5f * q.localScale.y, q.localPosition.y, 0.001f);
    }
}
