// `demo <Component>`: a camera and a textured quad named Quad carrying the component, its unset inspector fields wired to blank
// placeholders (textures and texts take <name>.png and <name>.txt from the working folder when there, the quad's Quad.png), a
// quad for each material field to paint, a button for each Action_ method, a scroll view for each Action_(int) one, and the
// smallest data the components that need more than placeholders run on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using PRIDALIN;
using static Player.B;

namespace Player
{
    /// <summary>
    /// Builds a one-component scene by reflection, filling fields with placeholder objects laid out
    /// so that each can be seen and pressed.
    /// </summary>
    public static class ComponentDemo
    {
        /// <summary>
        /// The assembly that holds MainScreenUI; only its types are looked up as components, and
        /// Fill and Make only recurse into its types.
        /// </summary>
        static readonly Assembly Game = typeof(MainScreenUI).Assembly;
        /// <summary>
        /// DeclaredOnly lets Fill visit each class's own fields once as it walks up the base types.
        /// </summary>
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static Camera cam;
        static GameObject quad;
        /// <summary>
        /// Placeholder count within one Build, used to lay placeholders out on a grid; Build resets
        /// it.
        /// </summary>
        static int placed;

        // Registers the scene "demo <Component>" after the five and loads it.
        public static void Load(string component)
        {
            // The registered builder runs Build once the scene loads.
            Host.RegisterScene("demo " + component, () => Build(component));
            Host.LoadScene("demo " + component);
        }

        // Builds the demo inside a scene build; returns the component (null if the Game assembly has no such component).
        public static Component Build(string component)
        {
            // Matches the simple name or the full name and accepts only concrete Component types.
            Type t = Game.GetTypes().FirstOrDefault(x => (x.Name == component || x.FullName == component) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
            if (t == null)
            {
                Console.WriteLine("error: no component " + component);
                return null;
            }
            // Resetting the count makes a rebuilt demo place its placeholders from the first grid
            // slot again.
            placed = 0;
            cam = Cam("Main Camera", null, 0, 0, -10, 0, true);
            quad = Quad("Quad", null, 0, 0, 0, 2, 2);
            // The quad's texture is named Quad, so Quad.png from the working folder is loaded when
            // present.
            Art((Texture2D)quad.renderer.sharedMaterial.mainTexture);
            // These components get the 36-vertex grid instead of the quad's 4 vertices, because
            // the indices set in Special go up to 28.
            if (new[] { "EyeVertices", "VerticesLerp", "MeshVerticesIndex", "JellyEffect", "RunTimeJelly", "MeshColorForClothes" }.Contains(t.Name))
                quad.GetComponent<MeshFilter>().sharedMesh = Grid();
            // The ExpressionSystem is made and filled first; when it is itself the demo component,
            // GetComponent below returns this one instead of adding a second.
            if (t.Name == "RendomExpressionns" || t.Name == "ExpressionSystem") Fill(Expressions(quad.AddComponent<ExpressionSystem>()), 0);
            // A component already on the quad, such as one a primitive carries, is reused rather
            // than added twice.
            Component c = quad.GetComponent(t) ?? quad.AddComponent(t);
            // Controls and Special run before Fill because Fill only writes empty fields, so the
            // scroll view and hand-set values survive.
            Controls(t, c);
            Special(c);
            Fill(c, 0);
            return c;
        }

        // A button for each Action_X() and a scroll view for each Action_X(int) the component answers through ProcessInput.
        static void Controls(Type t, Component c)
        {
            // b counts buttons, laid out in a row at y 4, and s counts scroll views, stacked
            // downward from y 2.6.
            int b = 0, s = 0;
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name.StartsWith("Action_")))
            {
                // Drops the 7 characters of "Action_": Action_Play gives a quad named Play, the
                // first at x -6 and the next at -4.7.
                string n = m.Name.Substring(7);
                var ps = m.GetParameters();
                if (ps.Length == 0) Quad(n, null, -6 + 1.3f * b++, 4, -1);
                else if (ps.Length == 1 && ps[0].ParameterType == typeof(int) && !n.EndsWith("_TouchDown"))
                {
                    PRIDALINScrollView v = Scroll(n, null, 0, 2.6f - 1.3f * s++, -1, 3);
                    FieldInfo f = t.GetFields(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.FieldType == typeof(PRIDALINScrollView));
                    // Only the first public scroll view field is set, and only when it is empty.
                    if (f != null && f.GetValue(c) == null) f.SetValue(c, v);
                }
            }
        }

        static Transform Child(Transform parent, string path)
        {
            // Missing path segments become small collider-less quads, offset by the parent's
            // current child count so siblings do not overlap; the last segment is returned.
            foreach (string n in path.Split('/'))
                parent = parent.FindChild(n) ?? Quad(n, parent, 0.1f * parent.childCount, 0.1f, -0.1f, 0.5f, 0.5f, false).transform;
            return parent;
        }

        static void Set(object o, string field, object v)
        {
            // Writes a field by name whatever its access, for fields that Special reaches only by
            // name.
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, v);
        }

        static void Special(Component c)
        {
            Transform q = quad.transform;
            switch (c.GetType().Name)
            {
                // The two expression components are linked to each other in both directions.
                case "ExpressionSystem": quad.AddComponent<RendomExpressionns>().ExpressionSystemScriptObject = (ExpressionSystem)c; break;
                case "RendomExpressionns": ((RendomExpressionns)c).ExpressionSystemScriptObject = quad.GetComponent<ExpressionSystem>(); break;
                // The placeholder button gets a child quad named _AnimationChild just in front of
                // it.
                case "SetMoreBtnDemo": Quad("_AnimationChild", (((SetMoreBtnDemo)c).btn = Placeholder("btn")).transform, 0, 0, -0.05f, 1, 1, false); break;
                case "EyeAnimation": Eye((EyeAnimation)c, quad); break;
                case "FaceLookUp":
                    FaceLookUp fl = (FaceLookUp)c;
                    fl.toLookUp = Child(q, "Face");
                    Child(fl.toLookUp, "Eye/Eye_Left_Front/LeftEyeBack/EyePupil_Left");
                    Child(fl.toLookUp, "Eye/Eye_Right_Front/RightEyeBack/EyePupil_Right");
                    fl.animations = Scenes.Expressions();
                    break;
                case "MegaAnimation": Mega((MegaAnimation)c); break;
                case "CharacterAnimationV2":
                case "CharacterAnimationV3": Character(c); break;
                case "WholeFacialAnimation":
                    WholeFacialAnimation w = (WholeFacialAnimation)c;
                    w.eyesAnimation = Child(q, "Eyes").gameObject.AddComponent<EyesAnimation>();
                    w.eyesAnimation.EyesParent = Child(q, "Eyes");
                    Child(q, "Eyes/EyeBall_Left"); Child(q, "Eyes/EyeBall_Right");
                    w.lipsMaterial = Child(q, "Lips").renderer.sharedMaterial;
                    w.blinkMaterial = quad.renderer.sharedMaterial;
                    w.WholeFace = q;
                    break;
                case "EyesAnimation":
                    ((EyesAnimation)c).EyesParent = q;
                    Child(q, "EyeBall_Left"); Child(q, "EyeBall_Right");
                    break;
                case "FaceAnimationv3":
                    foreach (string p in new[] { "FaceMove/Eyes/Left/EyeWhite", "FaceMove/Eyes/Left/EyePupil", "FaceMove/Eyes/Right/EyeWhite", "FaceMove/Eyes/Right/EyePupil", "FaceMove/Nose", "FaceShapeParent", "Ears/LeftEar", "Ears/RightEar" })
                        Child(q, p);
                    break;
                case "Handler": Child(q, "Child0"); Child(q, "Child1"); break;
                case "ButtonXX":
                    Button((ButtonXX)c, ButtonXX.AnimationMode.Scale);
                    // A second ButtonXX on its own quad at x 3 shows the colour mode next to the
                    // scale mode.
                    Button(Quad("QuadColour", null, 3, 0, 0).AddComponent<ButtonXX>(), ButtonXX.AnimationMode.Colour);
                    break;
                case "EyeVertices":
                    EyeVertices ev = (EyeVertices)c;
                    // A fresh grid has the same vertex positions as the quad's mesh.
                    ev.idealVertices = Grid().vertices;
                    // In the 6-wide grid, 25 and 26 are row 4, columns 1–2; 27 and 28 are row 4,
                    // columns 3–4; 19–20 and 21–22 are the same columns on row 3.
                    ev.l1 = new[] { 25, 26 }; ev.l2 = new[] { 19, 20 }; ev.r1 = new[] { 27, 28 }; ev.r2 = new[] { 21, 22 };
                    ev.doBlink = true;
                    break;
                case "ParticleSystemBurst":
                    quad.AddComponent<ParticleSystem>();
                    Quad("Burst", q, 0, 0, -0.1f, 1, 1, false).renderer.enabled = false;
                    break;
                case "RotateContinuos": ((RotateContinuos)c).Direction = new Vector3(0, 0, 90); break;
                case "RotateAnimationLoop": RotateAnimationLoop ral = (RotateAnimationLoop)c; ral.Angle = new Vector3(0, 0, 90); ral.duration = 1; break;
                case "RotationPingPong": RotationPingPong r = (RotationPingPong)c; r.Speed = 20; r.Max = 30; r.Min = -30; break;
                case "VerticesLerp": ((VerticesLerp)c).idealVertices = Grid().vertices; break;
                case "MeshVerticesIndex":
                    MeshVerticesIndex mv = (MeshVerticesIndex)c;
                    // 24–28 are the whole of row 4, 19–22 are row 3 columns 1–4, and 7–10 are row
                    // 1 columns 1–4.
                    mv.EyeBrowsVertexIndex = new[] { 24, 25, 26, 27, 28 }; mv.EyeLowerVertexIndex = new[] { 19, 20, 21, 22 }; mv.MouthLowerVertexIndex = new[] { 7, 8, 9, 10 };
                    mv.Direction = new Vector2(0, 5);
                    break;
                case "JellyBlock":
                    JellyBlock jb = (JellyBlock)c;
                    jb.spring = 50; jb.damper = 2; jb.maxDistance = 0.2f; jb.minDistance = 0.05f; jb.vertexMass = 0.1f;
                    quad.AddComponent<Rigidbody>();
                    for (int i = 0; i < 4; i++)
                    {
                        // i % 2 - 0.5 and i / 2 - 0.5 put the four vertices on the corners (-0.5,
                        // -0.5), (0.5, -0.5), (-0.5, 0.5) and (0.5, 0.5).
                        GameObject v = Quad("Vertex_" + i, q, i % 2 - 0.5f, i / 2 - 0.5f, -0.1f, 0.1f, 0.1f);
                        v.AddComponent<Rigidbody>(); v.AddComponent<SpringJoint>(); v.AddComponent<JointCollision>();
                    }
                    break;
                case "PRIDALINLocaliztionSetLanguageDemo": ((PRIDALINLocaliztionSetLanguageDemo)c).currentLanguage = PRIDALINLocalizationController.Language.German; break;
            }
        }

        // A 6x6 vertex grid over the unit quad, enough for the vertex-index components.
        static Mesh Grid()
        {
            Mesh m = new Mesh();
            Vector3[] v = new Vector3[36];
            Vector2[] uv = new Vector2[36];
            for (int i = 0; i < 36; i++)
            {
                // Column i % 6 and row i / 6 are each divided by 5 to give UVs from 0 to 1; for i
                // = 13 the UV is (0.2, 0.4) and the vertex is (-0.3, -0.1).
                uv[i] = new Vector2(i % 6 / 5f, i / 6 / 5f);
                v[i] = new Vector3(uv[i].x - 0.5f, uv[i].y - 0.5f, 0);
            }
            List<int> tri = new List<int>();
            for (int y = 0; y < 5; y++)
                for (int x = 0; x < 5; x++)
                {
                    int i = y * 6 + x;
                    // Two triangles per cell, 25 cells in all; cell 0 gives (0, 6, 1) and (1, 6,
                    // 7).
                    tri.AddRange(new[] { i, i + 6, i + 1, i + 1, i + 6, i + 7 });
                }
            m.vertices = v;
            m.uv = uv;
            // All 36 vertex colours start white.
            m.colors = Enumerable.Repeat(Color.white, 36).ToArray();
            m.triangles = tri.ToArray();
            return m;
        }

        static void Eye(EyeAnimation e, GameObject g)
        {
            e.MyMaterial = g.renderer.sharedMaterial;
            e.TextureList = Texs(g.name + "_Blink", 3);
            // EndIndex 2 is the last index of the three blink textures.
            e.EndIndex = 2;
            e.interval = 0.05f;
        }

        // ExpressionSystem's face parts as children of the quad, EyeAnimation on both eye fore-skins, three expressions and the sound manager it plays from.
        static ExpressionSystem Expressions(ExpressionSystem es)
        {
            GameObject snd = Go("PlayAreaSoundManager");
            snd.AddComponent<AudioSource>();
            Scenes.FillClips(snd.AddComponent<PlayAreaSoundManager>());
            FieldInfo[] parts = typeof(ExpressionSystem).GetFields().Where(f => f.FieldType == typeof(Transform)).ToArray();
            for (int i = 0; i < parts.Length; i++)
            {
                // Parts are set ten to a row, 0.1 apart; part 12 sits at (-0.25, 0).
                GameObject p = Quad(parts[i].Name, quad.transform, -0.45f + 0.1f * (i % 10), -0.3f + 0.3f * (i / 10), -0.1f, 0.08f, 0.08f, false);
                parts[i].SetValue(es, p.transform);
                if (parts[i].Name.StartsWith("EyeForeSkin")) Eye(p.AddComponent<EyeAnimation>(), p);
            }
            es.animationLength = 0.5f;
            for (int k = 0; k < 3; k++)
            {
                // The sound IDs are 0, 3 and 6; only expression 1 needs the eye animation.
                Animations_List a = new Animations_List { Animation_Name = "Expression_" + k, soundToPlay = (ExpressionSounds.ID)(k * 3), isEyeAnimationRequired = k == 1, LipsTexture = Tex("Lips_" + k) };
                a.EyeAnimationTexture_L = Texs("EyeClosed_L", 3);
                a.EyeAnimationTexture_R = Texs("EyeClosed_R", 3);
                foreach (FieldInfo f in parts)
                {
                    Transform part = (Transform)f.GetValue(es);
                    // Animations_List must have a TransformX field named like each Transform part
                    // of ExpressionSystem.
                    TransformX x = (TransformX)typeof(Animations_List).GetField(f.Name).GetValue(a);
                    // Expression k raises each part by 0.05 × k, turns it 5 × k degrees and scales
                    // it by 1 + 0.2 × k; expression 0 is the rest pose, and expression 2 gives 0.1
                    // up, 10 degrees and 1.4 times the size.
                    x.PositionX = part.localPosition + new Vector3(0, 0.05f * k, 0);
                    x.RotationX = new Vector3(0, 0, 5 * k);
                    x.ScallingX = part.localScale * (1 + 0.2f * k);
                }
                es.Expressions_List.Add(a);
            }
            return es;
        }

        // Two emotion states over a head with eyes, pupils, lids, nose, ears and mouth, loaded as the editor would have saved them.
        static void Mega(MegaAnimation m)
        {
            Transform head = quad.transform;
            foreach (string s in new[] { "Left", "Right" })
            {
                Child(head, "Eyes/_EyeBallParent/_" + s + "/Pupil_" + s);
                Child(head, "Eyes/_EyeBallParent/_" + s + "/EyeLid_" + s).renderer.sharedMaterial.mainTexture = Tex("0");
                Child(head, "Ears/Ear" + s);
            }
            Child(head, "Nose");
            Child(head, "Mouth");
            m.Character_Boy = new[] { MegaAnimation.EMOTION.NORMAL, MegaAnimation.EMOTION.SOCKED }.Select(e =>
            {
                // The mouth frames are named after the enum value, such as Mouth_NORMAL_0 to
                // Mouth_NORMAL_2.
                CharacterAnimationState st = new CharacterAnimationState { emotionName = e, HeadTransform = head, ArrayOfEmotionsWithFrames = Texs("Mouth_" + e, 3) };
                st.Load();
                return st;
            }).ToArray();
        }

        // A character of four parts, its normal state and five more saved poses, with the eye and mouth frames the poses step through.
        static void Character(Component c)
        {
            Transform ch = quad.transform;
            Renderer[] eyes = { Child(ch, "EyeLeft").renderer, Child(ch, "EyeRight").renderer };
            Renderer mouth = Child(ch, "Mouth").renderer;
            Child(ch, "Nose");
            // The rest pose is saved before any part moves.
            TransformState normal = ch.SaveState();
            List<TransformState> states = new List<TransformState>();
            for (int k = 1; k <= 5; k++)
            {
                // Pose k lifts each direct child by 0.02 × k and sets its turn to 3 × k degrees;
                // pose 5 lifts by 0.1 and turns 15 degrees.
                foreach (Transform p in ch) { p.localPosition += new Vector3(0, 0.02f * k, 0); p.localEulerAngles = new Vector3(0, 0, 3 * k); }
                states.Add(ch.SaveState());
                // Going back to the rest pose after each save keeps the poses from adding up.
                ch.RevertState(normal);
            }
            Set(c, "character", ch);
            Set(c, "EyesLeftRight", eyes);
            Set(c, "Mouth", mouth);
            Set(c, "EyesTexForFrustated_Left", Texs("EyeFrustrated_L", 15));
            Set(c, "EyesTexForFrustated_Right", Texs("EyeFrustrated_R", 15));
            Set(c, "mouthTexByExpression", Texs("MouthExpression", 7));
            Set(c, "smileTextureArray", Texs("Smile", 3));
            Set(c, "NormalState", normal);
            Set(c, "savedStates", states);
        }

        static void Button(ButtonXX b, ButtonXX.AnimationMode mode)
        {
            b.animationMode = mode;
            // The pressed scale is 1.2 times the button's current scale.
            b.targetScale = b.transform.localScale * 1.2f;
            b.activeColor = Color.gray;
            DemoHandler h = b.gameObject.AddComponent<DemoHandler>();
            foreach (MonobehaviourEventCaller.EventMode e in Enum.GetValues(typeof(MonobehaviourEventCaller.EventMode)))
                b.monobehaviourEventCaller.Add(new MonobehaviourEventCaller { eventDelegate = h, currentEventMode = e, MethodToCall = e.ToString() });
        }

        // Fills the unset inspector fields (public or [SerializeField]) with placeholders of their type. A lone Camera field is the
        // demo's camera; several (render-texture cameras) get a camera each.
        static void Fill(object o, int depth)
        {
            // The count is taken on the runtime type; more than one Camera field means each one
            // gets its own camera.
            bool severalCameras = o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Count(f => f.FieldType == typeof(Camera)) > 1;
            // The walk goes up the base classes and stops at the first one outside the game
            // assembly.
            for (Type t = o.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    // Skips readonly, const and [NonSerialized] fields, and private fields without
                    // [SerializeField].
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    object v = f.GetValue(o);
                    Type ft = f.FieldType;
                    if (ft.IsArray && ft.GetArrayRank() == 1)
                    {
                        Type et = ft.GetElementType();
                        Array arr = (Array)v;
                        // A null or empty array is replaced by 3 slots for textures and 1 slot for
                        // anything else; filled slots are kept.
                        if (arr == null || arr.Length == 0) arr = Array.CreateInstance(et, et == typeof(Texture2D) ? 3 : 1);
                        bool any = false;
                        for (int i = 0; i < arr.Length; i++)
                        {
                            if (arr.GetValue(i) != null) continue;
                            object e = Make(et, f.Name + "_" + i, depth);
                            if (e != null) { arr.SetValue(e, i); any = true; }
                        }
                        // A new array whose slots all stayed empty is not stored, so that field
                        // stays null.
                        if (any || v != null) f.SetValue(o, arr);
                    }
                    else if (v == null)
                    {
                        // The extra cameras get depth -1, so they draw before the main camera at
                        // depth 0.
                        object m = severalCameras && ft == typeof(Camera) ? Cam(f.Name, null, 0, 0, -10, -1) : Make(ft, f.Name, depth);
                        if (m != null) f.SetValue(o, m);
                    }
                }
        }

        // A texture shows the image <its name>.png from the working folder when it is there.
        static Texture2D Art(Texture2D t)
        {
            // LoadImage replaces the texture's size and pixels with the image's.
            if (System.IO.File.Exists(t.name + ".png")) t.LoadImage(System.IO.File.ReadAllBytes(t.name + ".png"));
            return t;
        }

        static GameObject Placeholder(string name)
        {
            placed++;
            // Rows hold 11 placeholders, 1.2 apart: placed 1 goes to (-4.8, -4.2) and placed 11 to
            // (-6, -3).
            return Quad(name, null, -6 + 1.2f * (placed % 11), -4.2f + 1.2f * (placed / 11), 0, 0.8f, 0.8f);
        }

        static object Make(Type t, string name, int depth)
        {
            if (t == typeof(GameObject)) return Placeholder(name);
            if (t == typeof(Transform)) return Placeholder(name).transform;
            if (t == typeof(Renderer) || t == typeof(MeshRenderer)) return Placeholder(name).renderer;
            if (t == typeof(Collider)) return Placeholder(name).collider;
            if (t == typeof(MeshFilter)) return Placeholder(name).GetComponent<MeshFilter>();
            // Every Camera field that is not among several gets the one demo camera.
            if (t == typeof(Camera)) return cam;
            if (t == typeof(Texture2D) || t == typeof(Texture)) return Art(Tex(name));
            if (t == typeof(RenderTexture)) return new RenderTexture(64, 64, 0);
            if (t == typeof(Material)) return Placeholder(name).renderer.sharedMaterial;
            if (t == typeof(Shader)) return Shader.Find("Unlit/Texture");
            if (t == typeof(AudioClip)) return Clip(name);
            // The quad's AudioSource is shared by every field that asks for one.
            if (t == typeof(AudioSource)) return quad.GetComponent<AudioSource>() ?? quad.AddComponent<AudioSource>();
            if (t == typeof(TextMesh)) return Text(name, null, 0, -1.5f, -0.5f, name);
            if (t == typeof(TextAsset)) return new TextAsset(System.IO.File.Exists(name + ".txt") ? System.IO.File.ReadAllText(name + ".txt") : "") { name = name };
            if (t == typeof(AnimationCurve)) return Curve();
            if (t == typeof(PRIDALINAnimationCurve)) return PCurve();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            // Game components and serializable classes are made down to depth 1 only, which ends
            // chains of fields that would otherwise nest without end; at depth 2 Make returns null
            // for them.
            if (depth > 1 || t.Assembly != Game) return null;
            if (typeof(MonoBehaviour).IsAssignableFrom(t))
            {
                Component c = Placeholder(name).AddComponent(t);
                Fill(c, depth + 1);
                return c;
            }
            // GetConstructor with no binding flags finds only a public parameterless constructor.
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object o = Activator.CreateInstance(t);
                Fill(o, depth + 1);
                return o;
            }
            return null;
        }
    }

    // The handler a demo ButtonXX calls: prints each event it receives.
    public class DemoHandler : MonoBehaviour
    {
        /// <summary>
        /// print writes to the Unity log, one line for each ButtonXX event.
        /// </summary>
        void TouchDown() { print("ButtonXX TouchDown"); }
        void TouchUp() { print("ButtonXX TouchUp"); }
        void Click() { print("ButtonXX Click"); }
    }
}
