// The player's input commands: each line a user types (or pipes in) becomes pointer, touch, key, picker or memory input for the host loop.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Maps each command word to Host input calls, stepping the host loop between a down and its up
    /// so that each state lasts at least one frame.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// The number of frames a move or a pinch is spread over; in a move, each frame covers a
        /// tenth of the distance.
        /// </summary>
        const int MoveFrames = 10;

        // Runs one command line; returns false once the run should end (quit, or Application.Quit).
        public static bool Run(string line)
        {
            // A null separator splits on any whitespace, and RemoveEmptyEntries collapses runs of
            // it, so "tap   Quad" gives ["tap", "Quad"]; a null line counts as empty.
            string[] a = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # do nothing but still report whether the host
            // asked to quit.
            if (a.Length == 0 || a[0].StartsWith("#")) return !Host.QuitRequested;
            // Do returns false only for quit. A missing argument (IndexOutOfRangeException), a bad
            // number (FormatException) or an unknown key name (ArgumentException from Enum.Parse)
            // is printed and the run goes on; any other exception passes through.
            try { if (!Do(a)) return false; }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) { Console.WriteLine("error: " + line.Trim() + ": " + e.Message); }
            return !Host.QuitRequested;
        }

        static bool Do(string[] a)
        {
            // Command words match in any case; arguments keep their case.
            switch (a[0].ToLowerInvariant())
            {
                case "wait": Host.Run(F(a[1])); break;
                // The release is sent only when the press found the object, so a missing object
                // causes no stray pointer-up.
                case "tap": if (Press(a[1])) Release(); break;
                case "press": Press(a[1]); break;
                case "release": Release(); break;
                // Move takes fractions of the screen and is relative to the current pointer: "move
                // 0.5 0" on an 800-pixel-wide screen moves 400 pixels right.
                case "move": Move(new Vector2(F(a[1]) * Screen.width, F(a[2]) * Screen.height)); break;
                case "click":
                    // Unlike tap, click goes to absolute screen fractions, not to a named object.
                    Host.PointerDown(new Vector2(F(a[1]) * Screen.width, F(a[2]) * Screen.height));
                    Host.Step();
                    Release();
                    break;
                // The angle is optional and defaults to no turn.
                case "pinch": Pinch(F(a[1]), a.Length > 2 ? F(a[2]) : 0); break;
                case "key":
                    // The key name is matched ignoring case.
                    KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
                    Host.KeyDown(k);
                    // Stepping after the down and after the up holds the key for one frame.
                    Host.Step();
                    Host.KeyUp(k);
                    Host.Step();
                    break;
                // The words after pick are joined again, so the path may contain spaces; a
                // relative path is resolved against the working folder.
                case "pick": Host.PickerImage = Path.GetFullPath(string.Join(" ", a.Skip(1))); break;
                case "lowmemory": Host.RaiseMemoryWarning(); Host.Step(); break;
                case "link":
                    if (Host.ClickLink(string.Join(" ", a.Skip(1)))) Host.Step();
                    else Console.WriteLine("error: no web view is open");
                    break;
                // Arguments: object name, component name, then the remaining words as the menu
                // item, which may contain spaces.
                case "menu": Menu(a[1], a[2], string.Join(" ", a.Skip(3))); break;
                case "show": Show(string.Join(" ", a.Skip(1))); break;
                case "quit": return false;
                default: Console.WriteLine("error: unknown command " + a[0]); break;
            }
            return true;
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same on every system locale.
        /// </summary>
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        // The screen point of an active object, seen through a camera whose ray through that point hits it.
        public static bool ScreenPoint(string name, out Vector2 point)
        {
            point = Vector2.zero;
            GameObject g = GameObject.Find(name);
            if (g == null)
            {
                Console.WriteLine("error: no active object " + name);
                return false;
            }
            Collider col = g.collider;
            // Aims at the renderer's bounds centre when there is a renderer, otherwise at the
            // transform's pivot.
            Vector3 target = g.renderer != null ? g.renderer.bounds.center : g.transform.position;
            bool seen = false;
            // Cameras are tried in the reverse of the allCameras order.
            foreach (Camera c in Camera.allCameras.Reverse())
            {
                // Cameras that render into a texture are skipped, because their pixels are not on
                // the screen.
                if (c.targetTexture != null) continue;
                Vector3 s = c.WorldToScreenPoint(target);
                // A z of zero or less puts the point behind the camera; a point outside pixelRect
                // lies outside that camera's viewport.
                if (s.z <= 0 || !c.pixelRect.Contains(new Vector2(s.x, s.y))) continue;
                RaycastHit hit;
                bool hits = Physics.Raycast(c.ScreenPointToRay(s), out hit, 10000f);
                // An object with a collider counts only when the ray's first hit belongs to it, so
                // an object covered by another is not pressed; an object without a collider takes
                // the point from the first camera that sees it.
                if (col != null ? hits && Hits(hit.collider.transform, g) : !seen)
                {
                    point = new Vector2(s.x, s.y);
                    if (col != null) return true;
                }
                seen = true;
            }
            // Without a collider, being on some camera's screen is enough.
            if (seen && col == null) return true;
            Console.WriteLine("error: " + name + " is not under the pointer of any camera");
            return false;
        }

        static bool Hits(Transform t, GameObject g)
        {
            // A hit also counts when the hit collider's object has the same name as g, not only
            // when it is g or one of g's children.
            if (t.name == g.name) return true;
            for (; t != null; t = t.parent) if (t == g.transform) return true;
            return false;
        }

        static bool Press(string name)
        {
            Vector2 p;
            if (!ScreenPoint(name, out p)) return false;
            Host.PointerDown(p);
            Host.Step();
            return true;
        }

        static void Release()
        {
            Host.PointerUp();
            Host.Step();
        }

        static void Move(Vector2 delta)
        {
            Vector2 from = Host.PointerPosition;
            for (int i = 1; i <= MoveFrames; i++)
            {
                // Frame i reaches the fraction i/10 of the way, so the last frame lands exactly on
                // from + delta.
                Host.PointerMove(from + delta * ((float)i / MoveFrames));
                Host.Step();
            }
        }

        // Two touches around the pointer, 0.1 screen height from it, that scale their spread and turn over several frames.
        static void Pinch(float scale, float degrees)
        {
            Vector2 c = Host.PointerPosition;
            // A pointer at (0, 0) is treated as unset and the pinch centres on the screen instead.
            if (c == Vector2.zero) c = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            float r0 = Screen.height * 0.1f;
            // The loop runs 11 frames, from t = 0 to t = 1, so the first frame lays down both
            // touches at the starting spread.
            for (int i = 0; i <= MoveFrames; i++)
            {
                float t = (float)i / MoveFrames;
                // The radius moves linearly from r0 to r0 × scale and the angle from 0 to the
                // given degrees; for scale 2, halfway through r is 1.5 × r0.
                float r = r0 * (1 + (scale - 1) * t), ang = degrees * t * Mathf.Deg2Rad;
                Vector2 d = new Vector2((float)Math.Cos(ang), (float)Math.Sin(ang)) * r;
                // The two touches sit opposite each other through the centre, 2r apart.
                Host.SetTouches(c - d, c + d);
                Host.Step();
            }
            // Setting no touches ends the gesture on the following step.
            Host.SetTouches();
            Host.Step();
        }

        // Runs a [ContextMenu] method by its menu name (or, failing that, a parameterless method of that name) on the object's component.
        static void Menu(string name, string component, string item)
        {
            GameObject g = Host.Find(name);
            Component c = g != null ? g.GetComponent(component) : null;
            if (c == null)
            {
                Console.WriteLine("error: no component " + component + " on " + name);
                return;
            }
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // The attribute is matched by its type name, and its first constructor argument is the
            // menu text; failing that, the first parameterless method with the item's name is
            // used.
            MethodInfo m = c.GetType().GetMethods(all).FirstOrDefault(x => x.GetCustomAttributesData().Any(d => d.AttributeType.Name == "ContextMenu"
                && d.ConstructorArguments.Count > 0 && (string)d.ConstructorArguments[0].Value == item))
                ?? c.GetType().GetMethods(all).FirstOrDefault(x => x.Name == item && x.GetParameters().Length == 0);
            if (m == null)
            {
                Console.WriteLine("error: no menu " + item + " on " + component);
                return;
            }
            // An exception thrown inside the invoked method is printed to the error stream and
            // does not end the run.
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        /// <summary>
        /// Formats to at most three decimals with the invariant culture, so output does not change
        /// with the system locale.
        /// </summary>
        static string V(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", v.x, v.y, v.z);

        // Prints the object's state lines: active state, position, local scale, euler angles, main texture, material colour,
        // camera size or field of view and target texture, mesh vertices, spring joint, rigidbody mass, and text.
        public static void Show(string name)
        {
            GameObject g = Host.Find(name);
            if (g == null)
            {
                Console.WriteLine("error: no object " + name);
                return;
            }
            Transform t = g.transform;
            Console.WriteLine(name + " active: " + g.activeInHierarchy + " (self " + g.activeSelf + ")");
            Console.WriteLine(name + " position: " + V(t.position));
            Console.WriteLine(name + " scale: " + V(t.localScale));
            Console.WriteLine(name + " euler: " + V(t.eulerAngles));
            // The texture line appears only for objects with a renderer; "none" means the material
            // has no texture, and an empty texture name prints as (unnamed).
            Texture tex = g.renderer != null && g.renderer.sharedMaterial != null ? g.renderer.sharedMaterial.mainTexture : null;
            if (tex != null) Console.WriteLine(name + " texture: " + (tex.name == "" ? "(unnamed)" : tex.name) + " " + tex.width + "x" + tex.height);
            else if (g.renderer != null) Console.WriteLine(name + " texture: none");
            if (g.renderer != null && g.renderer.sharedMaterial != null)
            {
                Color c = g.renderer.sharedMaterial.color;
                Console.WriteLine(name + " colour: " + string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", c.r, c.g, c.b, c.a));
            }
            Camera cam = g.camera;
            if (cam != null)
            {
                // Both values are passed but the chosen format string prints only one: the size
                // for an orthographic camera, the field of view otherwise.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, cam.orthographic ? "{0} orthographic size: {1:0.###}" : "{0} field of view: {2:0.###}", name, cam.orthographicSize, cam.fieldOfView));
                if (cam.targetTexture != null) Console.WriteLine(name + " target texture: " + cam.targetTexture.width + "x" + cam.targetTexture.height);
            }
            MeshFilter mf = g.GetComponent<MeshFilter>();
            // Lists every vertex of the shared mesh in local space, in the same three-decimal
            // format.
            if (mf != null && mf.sharedMesh != null) Console.WriteLine(name + " vertices: " + string.Join(" ", mf.sharedMesh.vertices.Select(V)));
            SpringJoint sj = g.GetComponent<SpringJoint>();
            if (sj != null) Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} spring: {1:0.###} damper {2:0.###} distance {3:0.###}..{4:0.###}", name, sj.spring, sj.damper, sj.minDistance, sj.maxDistance));
            if (g.rigidbody != null) Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} mass: {1:0.###}", name, g.rigidbody.mass));
            TextMesh tm = g.GetComponent<TextMesh>();
            if (tm != null) Console.WriteLine(name + " text: " + tm.text);
            GUIText gt = g.guiText;
            if (gt != null) Console.WriteLine(name + " GUIText: " + gt.text + " (enabled " + gt.enabled + ")");
        }
    }
}
