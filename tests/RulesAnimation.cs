// Rules of Animation2D and the curve correction that the character and UI animations rest on.
using System.Linq;
using PRIDALIN;
using UnityEngine;
using Xunit;
using Mode = PRIDALIN.Animation2D.AnimationMode;

public class RulesAnimation : GameTest
{
    /// <summary>
    /// World position of each parent. Parents are neither rotated nor scaled, so a child's world
    /// position equals P plus its local position.
    /// </summary>
    static readonly Vector3 P = new Vector3(5, 0, 0);

    /// <summary>
    /// The child sits under a parent at P, so world and local values differ, and the test can tell
    /// which of the two a mode moved.
    /// </summary>
    static Transform Child(string name, Vector3 local)
    {
        var parent = new GameObject(name + "Parent").transform;
        parent.position = P;
        var t = new GameObject(name).transform;
        t.parent = parent;
        t.localPosition = local;
        return t;
    }

    /// <summary>
    /// Passes when the distance between the vectors is below tol.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tol = 0.02f) =>
        Assert.True((expected - actual).magnitude < tol, "expected " + expected + " got " + actual);

    // Each mode group drives one property: 0 world position, 1 local position, 2 local eulers, 3 local scale.
    [Theory]
    [InlineData(Mode.Default, 0)]
    [InlineData(Mode.MoveAndScale, 0)]
    [InlineData(Mode.MoveLocal, 1)]
    [InlineData(Mode.EaseOut, 1)]
    [InlineData(Mode.Rotate, 2)]
    [InlineData(Mode.RotateBy1, 2)]
    [InlineData(Mode.Scale, 3)]
    [InlineData(Mode.DelayedScaleFromZero, 3)]
    public void ModeDrivesItsOwnProperty(Mode mode, int property)
    {
        var t = Child("T", Vector3.zero);
        var target = new Vector3(1, 2, 30);
        // The duration is 0.5 seconds and the run is 1 second, so only the final values are
        // checked.
        t.DoAnimate(target, mode, false, 0, new PRIDALINAnimationCurve(), 0.5f);
        Host.Run(1);
        // Expected values per property. World-position modes put the world position at the target
        // and the local position at target minus P. Local-position modes put the local position at
        // the target and the world position at target plus P. The other properties keep their
        // defaults, for example Rotate gives eulers (1, 2, 30), world P, local zero and scale one.
        Vector3[] expected =
        {
            property == 0 ? target : property == 1 ? target + P : P,
            property == 0 ? target - P : property == 1 ? target : Vector3.zero,
            property == 2 ? target : Vector3.zero,
            property == 3 ? target : Vector3.one,
        };
        Vector3[] now = { t.position, t.localPosition, t.localEulerAngles, t.localScale };
        for (int i = 0; i < 4; i++)
            Near(expected[i], now[i]);
    }

    [Fact]
    public void AxesMaskLeavesUnmaskedAxesAndPositionXYKeepsZ()
    {
        var upDown = Child("UpDown", new Vector3(3, 0, 7));
        var xy = Child("XY", new Vector3(0, 0, 7));
        // Only the y axis is masked in, so (3,0,7) becomes (3,4,7). PositionXY keeps z at 7 even
        // with a full mask and a target z of 9.
        upDown.DoAnimate(new Vector3(9, 4, 9), Mode.UPDOWN, false, 0, null, 0.5f, new Vector3(0, 1, 0));
        xy.DoAnimate(new Vector3(2, 3, 9), Mode.PositionXY, false, 0, null, 0.5f, Vector3.one);
        Host.Run(1);
        Near(new Vector3(3, 4, 7), upDown.localPosition);
        Near(new Vector3(2, 3, 7), xy.localPosition);
    }

    [Fact]
    public void DelayHoldsThenStartsFromTheValueAtThatMoment()
    {
        var t = new GameObject("T").transform;
        // There is a 0.5 second delay and a 1 second duration. At 0.25 seconds nothing has moved.
        // The position is set to 4 during the delay. At 1.0 seconds the animation is halfway from
        // 4 to 10, which is 7, so the start value is read when the delay ends.
        t.DoAnimate(new Vector3(10, 0, 0), Mode.Default, false, 0.5f, null, 1);
        Host.Run(0.25f);
        Near(Vector3.zero, t.position);
        t.position = new Vector3(4, 0, 0);
        Host.Run(0.75f);
        Near(new Vector3(7, 0, 0), t.position);
        // At 1.6 seconds in total the animation has ended exactly at the target.
        Host.Run(0.6f);
        Near(new Vector3(10, 0, 0), t.position);
    }

    [Fact]
    public void LoopReplaysFromTheFirstStartValue()
    {
        var t = new GameObject("T").transform;
        // The loop lasts 1 second. At 1.5 seconds and again at 2.5 seconds the position is
        // halfway, at 5, so each cycle replays from 0 rather than continuing from 10.
        t.DoAnimate(new Vector3(10, 0, 0), Mode.LocalPosition, true, 0, null, 1);
        Host.Run(1.5f);
        Near(new Vector3(5, 0, 0), t.localPosition, 0.2f);
        Host.Run(1);
        Near(new Vector3(5, 0, 0), t.localPosition, 0.2f);
    }

    [Fact]
    public void StopRemovesEveryAnimationOfThatTransformOnly()
    {
        Animation2D.CacheAnimation2D(1);
        var a = new GameObject("A").transform;
        var b = new GameObject("B").transform;
        a.DoAnimate(new Vector3(10, 0, 0), Mode.Default, false, 0, null, 1);
        a.DoAnimate(new Vector3(3, 3, 3), Mode.Scale, false, 0, null, 1);
        b.DoAnimate(new Vector3(10, 0, 0), Mode.Default, false, 0, null, 1);
        Host.Run(0.5f);
        // Halfway through, the position has gone from 0 to 5 and the scale from 1 to 3 has reached
        // 2.
        Near(new Vector3(5, 0, 0), a.position);
        Near(new Vector3(2, 2, 2), a.localScale);
        // After the stop, both of a's animations stay frozen at their halfway values, while b
        // finishes at 10.
        a.StopAndRemoveAllAnimations();
        Host.Run(1);
        Near(new Vector3(5, 0, 0), a.position);
        Near(new Vector3(2, 2, 2), a.localScale);
        Near(new Vector3(10, 0, 0), b.position);
    }

    static AnimationCurve Sample() =>
        new AnimationCurve(new Keyframe(1, 0, 0, 2), new Keyframe(2, 0.8f, 0.2f, 0.2f), new Keyframe(3, 1, 0, 0));

    // The correction maps key times onto 0..1 keeping the shape, and DoAnimate reads it with progress 0..1.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CorrectionRescalesKeyTimesKeepingTheShape(bool extensionName)
    {
        var original = Sample();
        var c = new PRIDALINAnimationCurve(Sample());
        // Both correction names are run and must give the same result.
        if (extensionName)
            c.CorrectThePRIDALINCurve();
        else
            c.CorrectBrivaZoCurve();
        // The key times 1, 2 and 3 become (t − 1) / 2, that is 0, 0.5 and 1. So c at s matches the
        // original at 1 + 2s, for example s = 0.5 reads the original at time 2, which is 0.8.
        Assert.Equal(new[] { 0f, 0.5f, 1f }, c.curve.keys.Select(k => k.time));
        for (float s = 0; s <= 1; s += 0.125f)
            Assert.Equal(original.Evaluate(1 + 2 * s), c.Evaluate(s), 4);

        var t = new GameObject("T").transform;
        // The duration is 2 seconds, so after 1 second the progress is 0.5. The curve gives 0.8
        // there, so x is about 8 of 10.
        t.DoAnimate(new Vector3(10, 0, 0), Mode.Default, false, 0, c, 2);
        Host.Run(1);
        Near(new Vector3(8, 0, 0), t.position, 0.1f);
    }
}
