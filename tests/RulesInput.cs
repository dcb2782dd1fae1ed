// Rules of the input the game rests on: InputX, ProcessInput's buttons, the scroll view, drag and pinch.
using System;
using System.Collections.Generic;
using PRIDALIN;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs ProcessInput with the test camera every frame. Each Action_ method records its call, so
/// tests can compare the list and order of calls. A and B match the quads named A and B. S is the
/// scroll view and receives an element index. E is the scroll elements' own action and must never
/// appear.
/// </summary>
public class RulesInputRecorder : MonoBehaviour
{
    public Camera cam;
    public readonly List<string> calls = new List<string>();
    void Update() { this.ProcessInput(cam); }
    void Action_A() { calls.Add("A"); }
    void Action_B() { calls.Add("B"); }
    void Action_E() { calls.Add("E"); }
    void Action_S_TouchDown(int i) { calls.Add("down" + i); }
    void Action_S(int i) { calls.Add("tap" + i); }
}

public class RulesInput : GameTest
{
    Camera cam;
    RulesInputRecorder rec;

    /// <summary>
    /// Registers a scene with a main camera at z −10 and the recorder, adds the test's own objects,
    /// loads the scene and steps once. The camera and colliders therefore exist before any input is
    /// sent.
    /// </summary>
    void Scene(Action build)
    {
        Host.RegisterScene("T", () =>
        {
            var c = new GameObject("Camera") { tag = "MainCamera" };
            c.transform.position = new Vector3(0, 0, -10);
            cam = c.AddComponent<Camera>();
            rec = new GameObject("Rec").AddComponent<RulesInputRecorder>();
            rec.cam = cam;
            build();
        });
        Host.LoadScene("T");
        Host.Step();
    }

    static Transform Quad(string name, float x, float y, float z = 0, Transform parent = null)
    {
        // A quad primitive comes with a collider, which is what makes it hittable by the pointer.
        var t = GameObject.CreatePrimitive(PrimitiveType.Quad).transform;
        t.name = name;
        t.parent = parent;
        t.position = new Vector3(x, y, z);
        return t;
    }

    Vector2 Px(Vector3 world) => cam.WorldToScreenPoint(world);

    /// <summary>
    /// Press, move and release each get their own frame, so every phase is seen by an Update.
    /// </summary>
    static void Press(Vector2 down, Vector2 up)
    {
        Host.PointerDown(down);
        Host.Step();
        Host.PointerMove(up);
        Host.Step();
        Host.PointerUp();
        Host.Step();
    }

    static void Near(float expected, float actual, float tol = 0.5f) =>
        Assert.True(Mathf.Abs(expected - actual) < tol, "expected " + expected + " got " + actual);

    // Only a press and a release over the same collider fire its action.
    [Fact]
    public void PressAndReleaseOnTheSameObjectOnly()
    {
        Transform a = null, b = null;
        Scene(() => { a = Quad("A", -2, 0); b = Quad("B", 2, 0); });
        // The point (5,5) is near the screen corner, where no quad lies.
        Vector2 pa = Px(a.position), pb = Px(b.position), empty = new Vector2(5, 5);
        // A 3 pixel move that stays on A still fires A. A to B, empty to B and B to empty fire
        // nothing. B to B fires B, giving A then B.
        Press(pa, pa + new Vector2(3, 3));
        Press(pa, pb);
        Press(empty, pb);
        Press(pb, empty);
        Press(pb, pb);
        Assert.Equal(new[] { "A", "B" }, rec.calls);
    }

    // Disabled, InputX reads no button, key or touch; simulation replaces the real pointer.
    [Fact]
    public void DisabledReadsNothingAndSimulationReplacesThePointer()
    {
        Transform a = null, b = null;
        Scene(() => { a = Quad("A", -2, 0); b = Quad("B", 2, 0); });
        Vector2 pa = Px(a.position), pb = Px(b.position);
        // While input is disabled, the pointer press, the Escape key and the two touches must all
        // read as absent.
        InputX.enabled = false;
        Host.PointerDown(pa);
        Host.KeyDown(KeyCode.Escape);
        Host.SetTouches(pa, pb);
        Host.Step();
        Assert.False(InputX.GetMouseButtonDown(0) || InputX.GetMouseButton(0) || InputX.GetKeyDown(KeyCode.Escape));
        Assert.Empty(InputX.touches);
        Host.PointerUp();
        Host.SetTouches();
        // Release and clear, then two steps, so nothing from the disabled part carries over.
        Host.Step(2);
        InputX.enabled = true;
        InputX.simulationEnabled = true;
        Host.PointerDown(pa);
        // The real press is at pa and the simulated press at pb. The reported position must be pb.
        InputX.SimulateGetMouseButtonDown(0, pb);
        Host.Step();
        Assert.Equal(pb, InputX.mousePosition);
        Host.PointerUp();
        Host.Step();
        // The real release does not end the press while simulation is on. Only the simulated
        // release at pb ends it, firing B and never A.
        Assert.True(InputX.GetMouseButton(0));
        InputX.SimulateGetMouseButtonUp(0, pb);
        Host.Step();
        InputX.simulationEnabled = false;
        Assert.Equal(new[] { "B" }, rec.calls);
    }

    PRIDALINScrollView ScrollScene(out Transform[] e)
    {
        // Thirteen quads at x = −12, −10 … 12 under S, so element 6 sits at x 0 in front of the
        // camera.
        var items = new Transform[13];
        PRIDALINScrollView s = null;
        Scene(() =>
        {
            s = new GameObject("S").AddComponent<PRIDALINScrollView>();
            for (int i = 0; i < items.Length; i++)
                items[i] = Quad("E", -12 + 2 * i, 0, 0, s.transform);
        });
        e = items;
        return s;
    }

    // Touch-down on element i reports i; a tap also reports i, never the element's own action.
    // A drag past the threshold moves the content with the pointer and reports no tap.
    [Fact]
    public void ScrollViewTouchDownTapAndScroll()
    {
        ScrollScene(out Transform[] e);
        Vector2 p7 = Px(e[7].position);
        // A 6 pixel move stays under the drag threshold. It gives down7 then tap7, and no E.
        Press(p7, p7 + new Vector2(6, 0));
        Assert.Equal(new[] { "down7", "tap7" }, rec.calls);
        rec.calls.Clear();
        Vector2 p9 = Px(e[9].position);
        // A 150 pixel drag reports only the touch-down, and element 9 follows the pointer to
        // within half a pixel.
        Press(p9, p9 - new Vector2(150, 0));
        Assert.Equal(new[] { "down9" }, rec.calls);
        Near(p9.x - 150, Px(e[9].position).x);
    }

    // Scrolling stops where the first element's near edge or the last one's far edge meets the view's edge.
    [Fact]
    public void ScrollStopsAtTheBounds()
    {
        ScrollScene(out Transform[] e);
        Vector2 p = Px(e[6].position);
        // A 3000 pixel drag left is clamped so the last element's right edge stops at the screen's
        // right edge. The drag right at 592 stops with the first element's left edge at 0.
        Press(p, p - new Vector2(3000, 0));
        Near(Screen.width, Px(e[12].renderer.bounds.max).x);
        p = Px(e[6].position);
        Press(p, p + new Vector2(3000, 0));
        Near(0, Px(e[0].renderer.bounds.min).x);
    }

    // A pressed drag listener (or its child) follows the pointer at its own depth until release;
    // other objects stay.
    [Fact]
    public void DraggedListenerFollowsThePointerAtItsDepth()
    {
        Transform d = null, child = null, other = null;
        Scene(() =>
        {
            // D is at z 5 and its smaller child C at 4.9 sits in front of it. Pressing the child
            // starts dragging D.
            d = Quad("D", 0, 0, 5);
            child = Quad("C", 0, 0, 4.9f, d);
            child.localScale = new Vector3(0.3f, 0.3f, 1);
            other = Quad("O", 3, 0, 0);
            d.AddDragListener();
        });
        Vector2 start = Px(child.position), to = start + new Vector2(-200, 120);
        Host.PointerDown(start);
        Host.Step();
        Host.PointerMove(to);
        Host.Run(1);
        // D keeps its depth of 5 and ends within one pixel of the pointer.
        Assert.Equal(5, d.position.z, 3);
        Near(to.x, Px(d.position).x, 1);
        Near(to.y, Px(d.position).y, 1);
        Host.PointerUp();
        Host.Step();
        Vector3 left = d.position;
        Vector2 po = Px(other.position);
        // O has no drag listener. Dragging it moves neither O nor the released D.
        Press(po, po + new Vector2(100, 0));
        Assert.Equal(left, d.position);
        Assert.Equal(new Vector3(3, 0, 0), other.position);
    }

    // Two touches starting inside InRect scale the current listener by their spread and turn it by their angle.
    [Fact]
    public void PinchScalesAndTurnsTheCurrentListenerInsideInRect()
    {
        Transform old = null, cur = null;
        Scene(() =>
        {
            old = Quad("Old", -3, 0);
            cur = Quad("Cur", 3, 0);
            old.AddScaleAndRotateListener();
            cur.AddScaleAndRotateListener();
        });
        // m lies at 75% of the width, in the right half of the screen, near the quad added last.
        Vector2 m = new Vector2(Screen.width * 0.75f, Screen.height * 0.5f);
        Pinch(m, 100, 0);
        // Each touch's offset grows by an eighth of the screen width and the line turns by 30
        // degrees. The last-added listener, cur, must reach scale 1.25 and 30 degrees, while old
        // stays unchanged.
        Pinch(m, 100 + Screen.width * 0.125f, 30);
        Near(1.25f, cur.localScale.x, 0.01f);
        Near(1.25f, cur.localScale.y, 0.01f);
        Near(30, cur.localEulerAngles.z, 0.1f);
        Assert.Equal(Vector3.one, old.localScale);
        Host.SetTouches();
        Host.Step(2);
        // With InRect on the left half, touches at 75% width start outside it, so this pinch must
        // change nothing. InRect is then reset so later tests get the full screen.
        UIControls.InRect = new Rect(0, 0, 0.5f, 1);
        Pinch(m, 100, 0);
        Pinch(m, 300, 60);
        UIControls.InRect = new Rect(0, 0, 1, 1);
        Near(1.25f, cur.localScale.x, 0.01f);
        Near(30, cur.localEulerAngles.z, 0.1f);
    }

    // A pinch whose touches begin right after another's end measures afresh.
    [Fact]
    public void APinchRightAfterAnotherStartsAfresh()
    {
        Transform cur = null;
        Scene(() => { cur = Quad("Cur", 3, 0); cur.AddScaleAndRotateListener(); });
        Vector2 m = new Vector2(Screen.width * 0.75f, Screen.height * 0.5f);
        // Two pinches with one empty frame between them. Each adds 0.25 to the scale and 30
        // degrees, giving 1.5 and 60, which shows the second pinch is measured from its own start.
        for (int i = 0; i < 2; i++)
        {
            Pinch(m, 100, 0);
            Pinch(m, 100 + Screen.width * 0.125f, 30);
            Host.SetTouches();
            Host.Step();
        }
        Near(1.5f, cur.localScale.x, 0.01f);
        Near(60, cur.localEulerAngles.z, 0.1f);
    }

    /// <summary>
    /// Places two touches symmetric about mid, each half away along the given angle, and steps one
    /// frame.
    /// </summary>
    static void Pinch(Vector2 mid, float half, float degrees)
    {
        float r = degrees * Mathf.Deg2Rad;
        var d = new Vector2(MathF.Cos(r), MathF.Sin(r)) * half;
        Host.SetTouches(mid - d, mid + d);
        Host.Step();
    }
}
