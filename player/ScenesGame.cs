// The main game scene and the photo-face scene, built in code as a designer would have laid them out.
using System.Linq;
using UnityEngine;
using PRIDALIN;
using static Player.B;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Wraps Texs(name, 3) in a ClothTextures, so each set gets three textures under one base
        /// name. MainGame calls this eight times: once for each garment and once for each garment's
        /// detail set.
        /// </summary>
        static ClothTextures Cloth(string name)
        {
            return new ClothTextures { tex = Texs(name, 3) };
        }

        /// <summary>
        /// Builds one garment piece as two siblings at the same x and y under parent. One is a
        /// visible quad whose shared material gets the Tailor/Cloth shader, a zero _DirectionToMove
        /// and a _DetailGlow texture named name + "_Detail". The other is a hidden "_Bnds" quad
        /// 0.05 nearer in z, returned through bounds. The visible renderer is the return value.
        /// </summary>
        static Renderer ClothPart(string name, Transform parent, float x, float y, float sx, float sy, out Transform bounds)
        {
            GameObject g = Quad(name, parent, x, y, 0, sx, sy);
            // Properties set on sharedMaterial change the material object this renderer shares, so
            // any other renderer holding the same material also gets the Tailor/Cloth shader and
            // these values.
            Material m = g.renderer.sharedMaterial;
            m.shader = Shader.Find("Tailor/Cloth");
            m.SetVector("_DirectionToMove", Vector4.zero);
            m.SetTexture("_DetailGlow", Tex(name + "_Detail"));
            GameObject b = Quad(name + "_Bnds", parent, x, y, -0.05f, sx, sy, false);
            // The bounds quad keeps its transform for position and size but draws nothing, because
            // its renderer is off.
            b.renderer.enabled = false;
            bounds = b.transform;
            return g.renderer;
        }

        /// <summary>
        /// Pairs a bounds transform with a renderer. MainGame must pass the matching pair from one
        /// ClothPart call, such as bUpper with upper, because nothing here checks that they belong
        /// together.
        /// </summary>
        static ClothParameters ClothParams(Transform bounds, Renderer r)
        {
            return new ClothParameters { transform = bounds, renderer = r };
        }

        /// <summary>
        /// Builds the main game scene in dependency order: cameras, character, effects, character
        /// view, change-clothes screen, screen animator, sharing screen, then single-purpose
        /// managers. Each component is created only after the objects its fields point to, and the
        /// local variables carry those references between sections.
        /// </summary>
        static void MainGame()
        {
            Camera cam = Cam("Main Camera", null, 0, 0, -100, 0, true);
            // The order sleeve, upper cloth, pant matters. ChangeClothesUI receives this array as
            // is, and AssignRenderTextures later reads it by index 0, 1 and 2.
            Camera[] rtCams = { Cam("Camera_Sleeve", null, 100, 0, -100, -1), Cam("Camera_UpperCloth", null, 200, 0, -100, -1), Cam("Camera_Pant", null, 300, 0, -100, -1) };

            // The character: clothes, face, hat and goggles. The first-run helps press the upper cloth at (0.5, 0.41) of the screen
            // and tap the middle item of the shelf's scroll view at (0.5, 0.05).
            Transform character = Go("Character", null, 0, -0.5f, -20).transform;
            // Groups the four garment pieces. The sleeves sit mirrored at x -1.5 and 1.5, and the
            // pant sits 1.7 below the upper cloth.
            Transform clothes = Go("ClothesOnly", character).transform;
            Transform bUpper, bLeft, bRight, bPant;
            Renderer upper = ClothPart("UpperCloth", clothes, 0, 0, 2, 1.8f, out bUpper);
            Renderer left = ClothPart("LeftSleeve", clothes, -1.5f, 0.2f, 0.9f, 1.6f, out bLeft);
            Renderer right = ClothPart("RightSleeve", clothes, 1.5f, 0.2f, 0.9f, 1.6f, out bRight);
            Renderer pant = ClothPart("Pant", clothes, 0, -1.7f, 1.8f, 1.6f, out bPant);
            Transform realFace = Go("RealFacePosition", character, 0, 2, -0.5f).transform;
            // Scaling by 0.16 shrinks everything placed under this transform. That includes the 10
            // by 10 default face quad and the hat and goggles parents nested in it.
            realFace.localScale = Vector3.one * 0.16f;
            GameObject defFace = Quad("NewFaceAnimation_newnewnew", realFace, 0, 0, 0, 10, 10, false);
            // These parents hang off the default face, so they follow its position and scale. The
            // _hatReference and _gogglesReference quads below hang directly off the character
            // instead.
            Transform hatParent = Go("HatParent", defFace.transform, 0, 0.7f, -0.1f).transform;
            Transform gogglesParent = Go("GogglesParent", defFace.transform, 0, 0.1f, -0.1f).transform;
            GameObject hat = Quad("_hatReference", character, 0, 3.2f, -1, 1.8f, 1);
            GameObject goggles = Quad("_gogglesReference", character, 0, 2.1f, -1.2f, 1.4f, 0.5f);
            Quad("Hair_Special", character, 0, 2.9f, -0.6f, 0.4f, 0.4f, false);

            Transform fx = Go("Effects").transform;
            // Each burst is later handed over as a one-element array to the matching
            // MainCharacterViewUI effect field.
            ParticleSystemBurst clothFx = Burst("Celebration_ClothChangeBurst", fx);
            ParticleSystemBurst hatFx = Burst("Celebration_HatChangeBurst", fx);
            ParticleSystemBurst gogglesFx = Burst("Celebration_GogglesChangeBurst", fx);

            // The character view: its buttons, settings group, shelf and accessory scroll views.
            GameObject view = Go("CharacterView");
            view.AddComponent<AudioSource>();
            MainCharacterViewUI mv = view.AddComponent<MainCharacterViewUI>();
            mv.AssignedCamera = cam;
            mv.btnClickSound = Clip("BtnClick", 0.2f);
            mv.MousePointerTexture = Tex("MousePointer");
            // Btn_ClothesChange and Btn_Accessories mirror each other at x 5.6 and -5.6. Only the
            // clothes-change button is stored on the view.
            mv.Btn_ClothesChange = Quad("Btn_ClothesChange", view.transform, 5.6f, -1.5f, -70, 1.2f, 1.2f).transform;
            Quad("Btn_Accessories", view.transform, -5.6f, -1.5f, -70, 1.2f, 1.2f);
            Quad("Btn_MyFace", view.transform, -5.6f, 4, -70);
            mv.SettingsBtn = Quad("Settings", view.transform, 5.6f, 4, -70).transform;
            mv.SettingsChildGroup = Go("SettingsChildGroup", view.transform);
            Transform sg = mv.SettingsChildGroup.transform;
            // The order is Share, Sound, LevelScreen, Home, so index 1 is the sound button, and
            // the next line depends on that.
            mv.SettingsChilds = new[] { Quad("M1_Share", sg, 5.6f, 2.7f, -65), Quad("M2_Sound", sg, 5.6f, 1.4f, -65), Quad("M3_LevelScreen", sg, 4.3f, 4, -65), Quad("M4_Home", sg, 3, 4, -65) }.Select(g => g.transform).ToArray();
            // The sound button's shared material is kept with the SoundOn and SoundOff textures
            // below. Reordering SettingsChilds would hand over another button's material.
            mv.btnMaterial = mv.SettingsChilds[1].renderer.sharedMaterial;
            mv.soundOnTex = Tex("SoundOn");
            mv.soundOffTex = Tex("SoundOff");
            mv.curveSettingsChilds = PCurve();
            mv.ShelfFull = Go("ShelfFull", view.transform, 0, -4.3f, -60).transform;
            Quad("ShelfBG", mv.ShelfFull, 0, 0, 0.1f, 4.4f, 0.5f, false);
            Quad("Btn_Hats", mv.ShelfFull, -1.6f, 0, 0, 0.3f, 0.3f);
            Quad("Btn_Goggles", mv.ShelfFull, 1.6f, 0, 0, 0.3f, 0.3f);
            // The shown scroll target sits at y -4.5 and the hidden one at y -8. ScrollParent
            // starts at the hidden height.
            mv.targetScrollActual = Go("TargetScrollActual", view.transform, 0, -4.5f, -62).transform;
            mv.targetScrollHidden = Go("TargetScrollHidden", view.transform, 0, -8, -62).transform;
            mv.scrollParent = Go("ScrollParent", view.transform, 0, -8, -62).transform;
            // The hat and goggles scroll views share one parent and identical arguments, so they
            // start at the same place.
            mv.hatsScrollView = Scroll("Hat", mv.scrollParent, 0.54f, 0, 0, 6, 0.9f);
            mv.gogglesScrollView = Scroll("Goggles", mv.scrollParent, 0.54f, 0, 0, 6, 0.9f);
            // Keys at times 0, 0.5 and 1 hold 0, 0.5 and 0, so the curve starts and ends at zero
            // with its top key in the middle.
            mv.curveOfCircularDrayY = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.5f), new Keyframe(1, 0));
            mv.shelfAnimCurve = PCurve();
            mv.shelfHideAnimCurve = PCurve();
            mv.smoothAnimCurve = PCurve();
            mv.upperClothTextures = Cloth("UpperCloth"); mv.leftSleevesTextures = Cloth("LeftSleeve");
            mv.rightSleevesTextures = Cloth("RightSleeve"); mv.pantTextures = Cloth("Pant");
            mv.detailUpperClothTextures = Cloth("UpperClothDetail"); mv.detailLeftSleevesTextures = Cloth("LeftSleeveDetail");
            mv.detailRightSleevesTextures = Cloth("RightSleeveDetail"); mv.detailPantTextures = Cloth("PantDetail");
            // These are the same bounds transforms that ScaleBoundsReference receives at the end
            // with their renderers, so both components act on the same objects.
            mv.Upper_SleeveLeft_Bnds = bLeft; mv.Upper_SleeveRight_Bnds = bRight; mv.UpperCloth_Bnds = bUpper; mv.UpperPants_Bnds = bPant;
            // The hat and goggles quads each get their own LimitScaling, which the view keeps a
            // reference to.
            mv.hatScaleLimit = hat.AddComponent<LimitScaling>();
            mv.gogglesScaleLimit = goggles.AddComponent<LimitScaling>();
            mv.AnyClothsChanged_Effects = new[] { clothFx };
            mv.HatChanged_Effects = new[] { hatFx };
            mv.GogglesChanged_Effects = new[] { gogglesFx };

            // The change-clothes screen: ChangeClothesUI is its first behaviour and it is active at load.
            GameObject change = Go("ChangeClothScreen");
            ChangeClothesUI cc = change.AddComponent<ChangeClothesUI>();
            change.AddComponent<AudioSource>();
            mv.changeClothesView = change;
            Transform ct = change.transform;
            cc.AssignedCamera = cam;
            cc.CharacterViewCamera = cam;
            cc.MainCharacterUI = view;
            cc.Characters = new[] { character };
            cc.rendTexCameras = rtCams;
            // Makes three entries with ClothItemIndex cast from 0, 1 and 2. Each of those
            // ClothIndex values gets one entry, in that order.
            cc.lastScrolledItems = Enumerable.Range(0, 3).Select(i => new LastScrolled { ClothItemIndex = (LastScrolled.ClothIndex)i }).ToArray();
            cc.Unlit_Alpha = Shader.Find("Unlit/Alpha");
            cc.Unlit_Transparent = Shader.Find("Unlit/Transparent");
            Transform bgGroup = Go("BGGroup", ct, 0, 0, -10).transform;
            Quad("ChangeClothBG", bgGroup, 0, 0, 0, 14, 10, false);
            cc.MoveLastOne_Ref = Quad("MoveLastOne", ct, -3.5f, 1.5f, -75, 1.2f, 1.2f, false).transform;
            Transform btnScrollParent = Go("BtnScrollParent", ct, 0, 3.8f, -130).transform;
            // BtnScroll and the hidden BtnScrollRect below share the z offset 34.6328 under
            // BtnScrollParent. The rect quad's renderer is turned off, and only its transform is
            // stored as a reference.
            cc.btnScrollTransform = Go("BtnScroll", btnScrollParent, 0, 0, 34.6328f).transform;
            Quad("Btn_Sleeves", cc.btnScrollTransform, -2, 0, 0, 1.6f, 1);
            Quad("Btn_UpperCloth", cc.btnScrollTransform, 0, 0, 0, 1.6f, 1);
            Quad("Btn_Pants", cc.btnScrollTransform, 2, 0, 0, 1.6f, 1);
            GameObject rectRef = Quad("BtnScrollRect", btnScrollParent, 0, 0, 34.6328f, 7, 1.2f, false);
            rectRef.renderer.enabled = false;
            cc.btnScrollRect_Ref = rectRef.transform;
            cc.maxX = 0;
            GameObject backBtn = Quad("Btn_Back", ct, -5.8f, 4.2f, -90);
            Transform settings = Go("SettingsGroup", ct, 5.8f, 4.2f, -90).transform;
            Quad("Btn_Settings", settings, 0, 0, 0);
            cc.collapsedTarget = Go("CollapsedTarget", settings, 0, 0, 0.5f).transform;
            string[] sNames = { "Btn_2_Sound", "Btn_3_LevelScreen", "Btn_4_Home" };
            // sNames drives both the buttons and their targets, so the two arrays line up by
            // index. Targets step down by 1.2 each: Btn_2_Sound at -1.2, Btn_3_LevelScreen at
            // -2.4, Btn_4_Home at -3.6.
            cc.settingsBtnChilds = sNames.Select(n => Quad(n, settings, 0, 0, 0.5f).transform).ToArray();
            cc.settingsBtnChildsTarget = sNames.Select((n, i) => Go(n + "_Target", settings, 0, -1.2f * (i + 1), 0.5f).transform).ToArray();
            cc.settingsCollapsedCurve = PCurve();
            // Index 0 is Btn_2_Sound, so this is the sound button's shared material, paired with
            // the sound textures below.
            cc.btnMaterial = cc.settingsBtnChilds[0].renderer.sharedMaterial;
            cc.soundOnTex = Tex("SoundOn");
            cc.soundOffTex = Tex("SoundOff");
            GameObject camBtn = Quad("Btn_Camera_R", ct, 5.8f, -1, -90);
            GameObject galBtn = Quad("Btn_Gallery_R", ct, 5.8f, -2.2f, -90);
            // The centre and left markers share y -4.2, with the left one 14 units off to the
            // side. _LowerScrollCenter's y of -8 matches PatternScrollView's starting height.
            cc._LowerBtnCenter = Go("_LowerBtnCenter", ct, 0, -4.2f, -90).transform;
            cc._LowerBtnLeft = Go("_LowerBtnLeft", ct, -14, -4.2f, -90).transform;
            cc._LowerScrollCenter = Go("_LowerScrollCenter", ct, 0, -8, -90).transform;
            cc.LowerGroup = Go("LowerGroup", ct, 0, -4.2f, -90).transform;
            // x is -3 + 2i, giving -3, -1, 1 and 3 for Pattern, Color, Buttons and ClipArts. The
            // array goes to ScreenAnimator.LowerBtns.
            Transform[] lower = new[] { "Btn_Pattern_L", "Btn_Color_C", "Btn_Buttons_R", "Btn_ClipArts_R" }.Select((n, i) => Quad(n, cc.LowerGroup, -3 + 2 * i, 0, 0).transform).ToArray();
            cc.PatternScrollView = Go("PatternScrollView", ct, 0, -8, -90).transform;
            // All four scroll views share one parent and identical arguments, so they overlap at
            // the same spot.
            cc._patternScrollView = Scroll("Patterns", cc.PatternScrollView, 0, 0, 0, 6);
            cc._colorScrollView = Scroll("Color", cc.PatternScrollView, 0, 0, 0, 6);
            cc._btnsScrollView = Scroll("Buttons", cc.PatternScrollView, 0, 0, 0, 6);
            cc._clipartsScrollView = Scroll("ClipArts", cc.PatternScrollView, 0, 0, 0, 6);
            Quad("ScrollClose", cc.PatternScrollView, -5.8f, 0, 0, 0.8f, 0.8f);
            cc.dragPathCurve = Curve();
            cc.dragPathCurveY = Curve();

            ScreenAnimator sa = Go("ScreenAnimator").AddComponent<ScreenAnimator>();
            sa.CharacterViewScreen = view;
            sa.ChangeClothScreen = change;
            sa.BGGroup = bgGroup;
            sa.LowerBtns = lower;
            // The right-hand upper group includes MoveLastOne_Ref from the change-clothes screen,
            // alongside settings, camera and gallery.
            sa.UpperBtnsRight = new[] { settings, camBtn.transform, galBtn.transform, cc.MoveLastOne_Ref };
            sa.UpperBtnsLeft = new[] { backBtn.transform };
            sa.curve = PCurve();

            // The sharing screen.
            GameObject share = Go("SharingScreen");
            SharingScreen ss = share.AddComponent<SharingScreen>();
            ss.assignedCamera = cam;
            ss.characterViewScreen = view;
            ss.animCurve = PCurve();
            // AllBtns holds Facebook, Mail, Save, Twitter and BackSharing in that order. LogOut is
            // kept apart as a GameObject.
            ss.AllBtns = new[] { Quad("Facebook", share.transform, -3, 0, -95), Quad("Mail", share.transform, -1, 0, -95), Quad("Save", share.transform, 1, 0, -95),
                Quad("Twitter", share.transform, 3, 0, -95), Quad("BackSharing", share.transform, -5.8f, 4.2f, -95) }.Select(g => g.transform).ToArray();
            ss.LogOutBtn = Quad("LogOut", share.transform, -3, -1.3f, -95, 1, 0.5f);

            GameObject sndObj = Go("PlayAreaSoundManager");
            sndObj.AddComponent<AudioSource>();
            PlayAreaSoundManager snd = sndObj.AddComponent<PlayAreaSoundManager>();
            // Runs after AddComponent, so the reflected fields are filled on the live component
            // instance.
            FillClips(snd);

            // This scene's hardware-back handler knows the character view and sharing screen.
            // FaceMask and Menu build their own handlers with other fields set.
            AndroidHardwareBack back = Go("AndroidHardwareBack").AddComponent<AndroidHardwareBack>();
            back.MCVUI = mv;
            back.ShareScr = ss;

            ScaleBoundsReference sb = Go("ScaleBoundsReference").AddComponent<ScaleBoundsReference>();
            // Each entry pairs a ClothPart's bounds with that same part's visible renderer.
            sb.upperCloth = ClothParams(bUpper, upper);
            sb.lowerPant = ClothParams(bPant, pant);
            sb.leftSleeve = ClothParams(bLeft, left);
            sb.rightSleeve = ClothParams(bRight, right);

            AssignRenderTextures art = Go("AssignRenderTextures").AddComponent<AssignRenderTextures>();
            // Indexes follow rtCams' order: 0 sleeve, 1 upper cloth, 2 pant.
            art.cam_Sleeve = rtCams[0];
            art.cam_UpperCloth = rtCams[1];
            art.cam_Pant = rtCams[2];
            art.CommonCamera = cam.transform;

            AccessoriesReposition ar = Go("AccessoriesReposition").AddComponent<AccessoriesReposition>();
            // These positions and scales are fixed values. They are not read from the hat or
            // goggles quads, so moving those quads leaves this data unchanged.
            ar.HatData = new WorldPositionScale { Position = new Vector3(0, 2.4f, -21.2f), Scale = new Vector3(1.8f, 1, 1) };
            ar.GogglesData = new WorldPositionScale { Position = new Vector3(0, 1.6f, -21.4f), Scale = new Vector3(1.4f, 0.5f, 1) };
            ar.HatParentRef = hatParent;
            ar.GogglesRef = gogglesParent;
        }

        // Every clip of the play area's sound manager: a placeholder named like its field.
        public static void FillClips(PlayAreaSoundManager snd)
        {
            // Type.GetFields() returns only public fields, so only public AudioClip fields are
            // filled. Each field gets Clip named after itself, with 2 passed for SewingSoundFx and
            // 1 for every other field. Non-clip fields are skipped and set below.
            foreach (var f in typeof(PlayAreaSoundManager).GetFields())
                if (f.FieldType == typeof(AudioClip)) f.SetValue(snd, Clip(f.Name, f.Name == "SewingSoundFx" ? 2 : 1));
            snd.PraisingVocalsList = Clips("Praise", 2);
            snd.SmallAppretiationVocalsList = Clips("Appretiation", 2);
            // Enum.GetNames returns names in order of their underlying values, so sound[i] holds
            // the clip named after the i-th ID in value order.
            snd.expressionSound = new ExpressionSounds { sound = System.Enum.GetNames(typeof(ExpressionSounds.ID)).Select(n => Clip(n)).ToArray() };
        }

        static void FaceMask()
        {
            // This one camera is shared by RecordOtherFace, CreateMaskedFace and FullWizard.
            Camera cam = Cam("Camera_RealExp", null, 0, 0, -10, 0, true);
            Transform root = Go("FaceMaskRoot").transform;

            // The face carried into the main game: RecordOtherFace with the photo, the face parts and the mask.
            GameObject realFace = Go("RealFace", root);
            GameObject record = Go("RecordOtherFace", realFace.transform);
            RecordOtherFace rof = record.AddComponent<RecordOtherFace>();
            Quad("OtherFace", record.transform, -0.467628f, -0.02324915f, -3.624195f, 3, 3).AddComponent<OtherFaceReBound>();
            GameObject face = Quad("Face", realFace.transform, 0, 0, 0, 3, 3, false);
            Transform parts = Go("FaceParts", realFace.transform, 0, 0, -5).transform;
            Transform eye = Go("Eye", parts).transform;
            Renderer[] eyes = new Renderer[2];
            // i = 0 builds the left eye at x -0.6 and i = 1 the right eye at x 0.6. The pupil's
            // -0.01 offset cancels EyeBack's +0.01, putting the pupil back at the front quad's
            // depth. eyes[0] ends up left and eyes[1] right for FaceLookUp.
            for (int i = 0; i < 2; i++)
            {
                string side = i == 0 ? "Left" : "Right";
                GameObject front = Quad("Eye_" + side + "_Front", eye, i == 0 ? -0.6f : 0.6f, 0.4f, 0, 0.5f, 0.3f, false);
                Quad("EyePupil_" + side, Go(side + "EyeBack", front.transform, 0, 0, 0.01f).transform, 0, 0, -0.01f, 0.4f, 0.6f, false);
                eyes[i] = front.renderer;
            }
            GameObject lips = Quad("Lips", parts, 0, -0.8f, 0, 0.8f, 0.3f, false);
            GameObject nose = Quad("Nose", parts, 0, -0.2f, 0, 0.3f, 0.3f, false);
            // This mesh quad exists only as an object under FaceParts; its renderer is switched
            // off.
            Quad("Toca_RealFaceAnimationMesh2", parts, 0, 0, 0.2f, 3, 3, false).renderer.enabled = false;
            // The mask at z 1 and the hollow mask at z 1.1 get separate renderers because
            // CreateMaskedFace takes each one.
            GameObject mask = Quad("FaceMask", realFace.transform, 0, 0, 1, 3, 3, false);
            GameObject hollow = Quad("FaceMaskHollow", realFace.transform, 0, 0, 1.1f, 3, 3, false);
            FaceLookUp look = realFace.AddComponent<FaceLookUp>();
            look.Rndr_EyeLeft = eyes[0];
            look.Rndr_EyeRight = eyes[1];
            look.Rndr_Mouth = lips.renderer;
            look.Rndr_Nose = nose.renderer;
            look.toLookUp = parts;
            look.animations = Expressions();

            foreach (var n in new[] { "Eye_Ref_Left", "Eye_Ref_Right", "Face_Ref", "Nose_Ref" })
            {
                // Marker positions copy the face parts: the eyes at (±0.6, 0.4), Face_Ref at the
                // lips' (0, -0.8), and Nose_Ref at the nose's (0, -0.2). Any name not matched
                // earlier falls through to the nose position.
                Vector3 p = n == "Eye_Ref_Left" ? new Vector3(-0.6f, 0.4f) : n == "Eye_Ref_Right" ? new Vector3(0.6f, 0.4f) : n == "Face_Ref" ? new Vector3(0, -0.8f) : new Vector3(0, -0.2f);
                Quad(n, root, p.x, p.y, -6, 0.35f, 0.35f);
            }

            // The mask builders, switched on by RecordOtherFace.
            GameObject smudgeObj = Quad("BorderSmudge", root, 0, 0, 5, 3, 3, false);
            BorderSmudgeTest smudge = smudgeObj.AddComponent<BorderSmudgeTest>();
            // HollowFace passes x -1, so it stays fully clear. Border is 32 by 32 with one opaque
            // texel at (16, 28).
            smudge.HollowFace = Filled("HollowFace", 32, 32, -1, -1);
            smudge.Border = Filled("Border", 32, 32, 16, 28);
            smudge.FaceBlendMaterial = Mat("FaceBlend");
            smudge.BlurMat = Mat("Blur");
            smudgeObj.SetActive(false);
            GameObject cmfObj = Go("CreateMaskedFace", root);
            CreateMaskedFace cmf = cmfObj.AddComponent<CreateMaskedFace>();
            // Starts disabled, while RecordOtherFace holds it as scriptToActivte and
            // CreateMaskedFace holds rof back. The two reference each other.
            cmf.enabled = false;
            cmf.mainTexRenderer = face.renderer;
            cmf.maskedRenderer = mask.renderer;
            cmf.maskedRendererHollow = hollow.renderer;
            cmf.mat = Mat("MaskCut");
            cmf.textureAspectMat = Mat("TextureAspect");
            cmf.cameraAssigned = cam;
            cmf.borderSmudge = smudge;
            cmf.recordOtherFace = rof;
            cmf.skinColor = new Color(1, 0.8f, 0.7f, 1);
            rof.cam = cam;
            rof.scriptToActivte = cmf;
            rof.Face = face.renderer;
            rof.blurMat = Mat("FaceBlur");

            // The wizard and its buttons.
            GameObject wiz = Go("FullWizard", root);
            FullWizard fw = wiz.AddComponent<FullWizard>();
            fw.cam = cam;
            fw.SoundButton = Clip("ButtonSound", 0.2f);
            fw.GalleryBtn = Quad("Gallery", wiz.transform, 5.8f, 4.2f, -9);
            fw.CameraBtn = Quad("Camera", wiz.transform, 4.6f, 4.2f, -9);
            Quad("Home", wiz.transform, -5.8f, 4.2f, -9);
            Quad("LevelScreen", wiz.transform, -4.6f, 4.2f, -9);
            Quad("GoBack", wiz.transform, 5.8f, -4.2f, -9);
            fw.BG_Front = Quad("BG_Front", wiz.transform, 0, 0, -8, 14, 10, false);
            // BG_Front starts inactive, while FullWizard keeps the reference.
            fw.BG_Front.SetActive(false);
            // The back handler in this scene gets only the wizard; it has no view or sharing
            // screen.
            Go("AndroidHardwareBack").AddComponent<AndroidHardwareBack>().FW = fw;
        }

        // A texture clear everywhere but one opaque texel at (x, y) (none when x is negative).
        static Texture2D Filled(string name, int w, int h, int x, int y)
        {
            Texture2D t = Tex(name, w, h);
            // Fills all w * h texels with white at alpha 0; for 32 by 32 that is 1024 entries,
            // matching what SetPixels needs for the whole texture.
            t.SetPixels(Enumerable.Repeat(new Color(1, 1, 1, 0), w * h).ToArray());
            // Only x is tested, so a negative x skips the texel whatever y is.
            if (x >= 0) t.SetPixel(x, y, Color.white);
            // Apply uploads the pixel edits. Without it, SetPixels and SetPixel changes stay on
            // the CPU side.
            t.Apply();
            return t;
        }

        // Three small expression presets for FaceLookUp.
        public static AnimationParameters[] Expressions()
        {
            // Happy uses 0.5, Sad -0.5 and Surprised 1, each with the matching ExpressionSounds
            // ID.
            return new[] { Expr("Happy", ExpressionSounds.ID.HAPPY, 0.5f), Expr("Sad", ExpressionSounds.ID.SAD, -0.5f), Expr("Surprised", ExpressionSounds.ID.SURPRISED, 1f) };
        }

        static AnimationParameters Expr(string name, ExpressionSounds.ID id, float v)
        {
            // The eyes get Up v and Down -v. The nose gets only Horizontal at half of v. The mouth
            // gets v for all three. For Sad (v = -0.5): eyes Up -0.5 and Down 0.5, nose Horizontal
            // -0.25, mouth -0.5 each. value is always an empty int array.
            return new AnimationParameters
            {
                Name = name, soundToPlay = id, value = new int[0],
                EyeLeft = new Max_UpDownHorizontal { Up = v, Down = -v }, EyeRight = new Max_UpDownHorizontal { Up = v, Down = -v },
                Nose = new Max_UpDownHorizontal { Horizontal = v * 0.5f }, Mouth = new Max_UpDownHorizontal { Up = v, Down = v, Horizontal = v }
            };
        }
    }
}
