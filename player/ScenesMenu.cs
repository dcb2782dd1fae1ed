// The five scenes, built in code as a designer would have laid them out: the promotion scene, the menu and the loading screen.
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using PRIDALIN;
using static Player.B;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// RegisterAll registers these names by index in this same order. Each scene's position
        /// here therefore matches its registration order, and Names[0] is the promotion scene.
        /// </summary>
        public static readonly string[] Names = { "PRIDALIN_PromotionUpdated", "MenuScreen", "LoadingScreen", "MainGameScene", "FaceMaskScene" };

        // Registers the five scenes in build order.
        public static void RegisterAll()
        {
            // Each name is paired with the method that builds that scene's objects when the scene
            // is loaded.
            Host.RegisterScene(Names[0], Promotion);
            Host.RegisterScene(Names[1], Menu);
            Host.RegisterScene(Names[2], Loading);
            Host.RegisterScene(Names[3], MainGame);
            Host.RegisterScene(Names[4], FaceMask);
        }

        /// <summary>
        /// Builds five separate roots. The promotion manager objects and the ad manager sit at the
        /// origin. The start alert, image pop-up and more pop-up sit at x 1000, 2000 and 3000, so
        /// they do not overlap. The language menu sits at the origin. Each root after the first
        /// object gets its own camera.
        /// </summary>
        static void Promotion()
        {
            Cam("Main Camera", null, 0, 0, -10, 0, true);
            GameObject promo = Go("PRIDALINPromotion");
            promo.AddComponent<PRIDALINPromotionV2>();
            promo.AddComponent<TestPRIDALINPromotionv2>();
            Go("PRIDALINAdManager").AddComponent<PRIDALINAdManager>();

            GameObject root = Go("PRIDALINStartAlert", null, 1000, 0, 0);
            PRIDALINStartAlert a = root.AddComponent<PRIDALINStartAlert>();
            a.ThisCamera = Cam("Camera", root.transform, 0, 0, -10, 50);
            // The chained assignment stores CommonParent on the alert and in cp in one step. cp is
            // reused for the later pop-ups.
            Transform cp = a.CommonParent = Go("CommonParent", root.transform, 0, 10, -1.651632f).transform;
            a.Title = Text("PRIDALINStartAlert_Title_Text", cp, 0, 2.2f, -0.2f);
            a.Message = Text("PRIDALINStartAlert_Message", cp, 0, 0.6f, -0.2f);
            a.TitleRenderer = Quad("PRIDALINStartAlert_UpperPanel", cp, 0, 2.2f, -0.1f, 7, 1, false).renderer;
            a.MainBGRenderer = Quad("PRIDALINStartAlert_BG", cp, 0, 0, 0, 7, 5.5f, false).renderer;
            Transform btns = Go("Btns", cp, 0, -1.6f, -0.1f).transform;
            GameObject no = Quad("PRIDALINStartAlert_No_Btn", btns, -1.7f, 0, 0, 2.4f, 0.9f);
            // ButtonRenderer comes from the No button only; the Yes button's renderer is not
            // stored.
            a.ButtonRenderer = no.renderer;
            a.No = Label(no.transform);
            a.Yes = Label(Quad("PRIDALINStartAlert_Yes_Btn", btns, 1.7f, 0, 0, 2.4f, 0.9f).transform);
            a.MaxMessageSize = 6;
            // The scene holds the serialized field as an empty element (strings empty), not null.
            a.AssignedElement = (PRIDALINPromotionElement)RuntimeHelpers.GetUninitializedObject(typeof(PRIDALINPromotionElement));
            foreach (FieldInfo f in typeof(PRIDALINPromotionElement).GetFields().Where(f => f.FieldType == typeof(string)))
                f.SetValue(a.AssignedElement, "");

            root = Go("PRIDALINImagePopUp", null, 2000, 0, 0);
            root.AddComponent<PRIDALINImagePopUp>();
            Cam("Camera", root.transform, 0, 0, -10, 51);
            cp = Go("CommonParent", root.transform).transform;
            Quad("PRIDALINImagePopup_ImageBG", cp, 0, 0, 0, 8, 6);
            Quad("PRIDALINImagePopup_CloseButton", cp, 3.6f, 2.6f, -0.5f, 0.8f, 0.8f);

            root = Go("PRIDALINMorePopUp", null, 3000, 0, 0);
            PRIDALINMorePopUp m = root.AddComponent<PRIDALINMorePopUp>();
            m.MaxMessageSize = 2.5f;
            Cam("Camera_PRIDALINMore", root.transform, 0, 0, -10, 52);
            cp = Go("CommonParent", root.transform, 0, -10.9739f, 0.8257318f).transform;
            Quad("MorePop_BG", cp, 0, 0, 0.5f, 11, 9.5f, false);
            m.PopUpTitle = Text("PopUpTitle", cp, 0, 4.4f, -0.2f);
            m.Message = Text("Message", cp, 0, -4.4f, -0.2f);
            Quad("MorePop_Action_UpperBanner", cp, 0, 3.4f, -0.1f, 8, 1.2f);
            Quad("MorePop_CloseButton", cp, 4.8f, 4.4f, -0.3f, 0.8f, 0.8f);
            Transform row = Go("HorizontalElements", Go("ContentParent", cp, 0, 1.848677f, 0).transform).transform;
            // j = 1 places Content_1 at x -2.2 and j = 2 places Content_2 at x 2.2. Each gets an
            // icon, a download mark and a title.
            for (int j = 1; j <= 2; j++)
            {
                Transform c = Quad("Content_" + j, row, j == 1 ? -2.2f : 2.2f, 0, 0, 4, 1.3f).transform;
                Quad("GameIcon", c, -0.35f, 0, -0.1f, 0.2f, 0.8f, false);
                Quad("GameDownload", c, 0.35f, -0.2f, -0.1f, 0.2f, 0.4f, false);
                Text("GameTitle", c, 0, 0.25f, -0.1f);
            }

            root = Go("PRIDALINMultiLanguageMenu");
            PRIDALINMultiLanguageMenu lm = root.AddComponent<PRIDALINMultiLanguageMenu>();
            lm.animCurve = PCurve();
            Cam("MultiLanguageMenuCamera", root.transform, 0, 0, -10, 53);
            Quad("BG", root.transform, 0, 0, 1, 14, 10, false);
            Transform content = Go("Content", root.transform).transform;
            Transform lb = Go("Btns", content).transform;
            Quad("_Frame", lb, 0, 0, 0.1f, 1.2f, 1.2f, false);
            string[] langs = { "English", "German", "French", "Spanish", "Portuguese", "Russian", "Italian", "Dutch", "Turkish", "Indonesian", "Chinese" };
            // Lays the eleven languages out four per row: x = -3.6 + (i % 4) * 2.4 and y = 2.4 -
            // (i / 4) * 2.2 with integer division. For example, Russian (i = 5) lands at (-1.2,
            // 0.2) and Chinese (i = 10) at (1.2, -2.0), giving rows of 4, 4 and 3.
            lm.LanguageBtns = langs.Select((l, i) => Quad("Language_L_" + l, lb, -3.6f + (i % 4) * 2.4f, 2.4f - (i / 4) * 2.2f, 0, 1.6f, 1.6f).transform).ToArray();
            // Both close buttons carry the same name and differ only in position and in which
            // field holds them, so a lookup by name cannot tell them apart.
            lm.LandscapeClose = Quad("Language_CloseBtn", content, 3.6f, 4.2f, -0.1f, 0.8f, 0.8f);
            lm.PortraitClose = Quad("Language_CloseBtn", content, 3.2f, 4.4f, -0.1f, 0.8f, 0.8f);
        }

        // A button's label: a TextMesh with its own collider in front of the button, as the alert renames labels to button names.
        static TextMesh Label(Transform button)
        {
            // The collider sits on the label itself, so touches on the text are caught by the
            // label's object.
            TextMesh t = Text("Label_Text", button, 0, 0, -0.1f);
            t.gameObject.AddComponent<BoxCollider>();
            return t;
        }

        static void Menu()
        {
            // Unlike the other scenes' main cameras, this one sits at z 0 and passes an extra
            // false.
            Camera cam = Cam("Main Camera", null, 0, 0, 0, 0, true, false);

            GameObject ui = Go("MenuScreenUI");
            ui.AddComponent<AudioSource>();
            MainScreenUI ms = ui.AddComponent<MainScreenUI>();
            ms.commonAudioSource = Go("CommonAudio", ui.transform).AddComponent<AudioSource>();
            // The sound manager is a plain object set through an initializer, not a component. Its
            // clips are created here with their second argument, for example 30 for Ambience.
            ms.sndMgr = new MainMenuSoundManager
            {
                ambienceSound = Clip("Ambience", 30), sayGameTitle = Clip("SayGameTitle", 2), btnClick = Clip("BtnClick", 0.2f),
                vocals_ChooseCharacterOrPhoto = Clip("ChooseCharacterOrPhoto", 2), cameraTabSound = Clip("CameraTab", 0.5f),
                albumTabSound = Clip("AlbumTab", 0.5f), ScissorCutFx = Clip("ScissorCut", 0.3f)
            };
            ms._camera = cam;
            ms.GravityFallElasticPivot = PCurve();
            ms.JellyType = PCurve();
            ms.CameraAnimCurve = PCurve();
            ms.menuAnimcurve = PCurve();
            ms.soundOnTex = Tex("SoundOn");
            ms.soundOffTex = Tex("SoundOff");

            // The title starts at TitleTo's position (y 3). TitleFrom sits 5 units higher at y 8.
            GameObject title = Quad("Title", null, 0, 3, 10, 6, 2, false);
            SetLocalizedTitleImage st = title.AddComponent<SetLocalizedTitleImage>();
            st.English = Tex("Title_English"); st.Arabic = Tex("Title_Arabic"); st.Chinese = Tex("Title_Chinese"); st.Spanish = Tex("Title_Spanish");
            st.Japanese = Tex("Title_Japanese"); st.French = Tex("Title_French"); st.Russian = Tex("Title_Russian");
            ms.mainTitle = title.transform;
            ms.refTitleFromTo = new[] { Go("TitleFrom", null, 0, 8, 10).transform, Go("TitleTo", null, 0, 3, 10).transform };

            Transform splash = Go("Splash", null, 0, 0, 10).transform;
            GameObject play = Quad("Btn_Play", splash, 0, -0.6f, 0, 3, 1.5f);
            ms.PlayBtn = play.transform;
            GameObject sound = Quad("Btn_Sound", splash, -5, -3.5f, 0);
            ms.btnMaterial = sound.renderer.sharedMaterial;
            Quad("Btn_Shop", splash, 5, -3.5f, 0);
            GameObject more = Quad("Btn_More", splash, 5, 3.5f, 0);
            // The More button gets a child animation quad and OnMoreClick. It is then deactivated
            // and handed to PromotionManager near the end.
            Quad("_AnimationChild", more.transform, 0, 0, -0.05f, 1, 1, false);
            more.AddComponent<OnMoreClick>();
            more.SetActive(false);
            ms.Scissor = Quad("Scissor", splash, 1.152645f, 0.5f, -1.592767f, 0.6f, 0.6f, false).transform;

            Transform exitRoot = Go("ExitPopUp", splash, 0, 0, -3).transform;
            ExitPopManager epm = exitRoot.gameObject.AddComponent<ExitPopManager>();
            epm.PopUpCurve = PCurve();
            epm.PopDownCurve = PCurve();
            epm.TranspernetBG = Quad("ExitTransparentBG", exitRoot, 0, 0, 0.5f, 20, 12);
            epm.TranspernetBG.SetActive(false);
            epm.MainPopUp = Go("MainPopUp", exitRoot).transform;
            // MainPopUp starts at zero scale, so it is invisible until scaled up. TargetScale is a
            // separate transform at default scale.
            epm.MainPopUp.localScale = Vector3.zero;
            epm.TargetScale = Go("TargetScale", exitRoot).transform;
            epm.StartButton = play;
            epm.SoundButton = sound;
            Quad("ExitPopUpBG", epm.MainPopUp, 0, 0, 0, 6, 4, false);
            foreach (string n in new[] { "YesToExitPopUp", "NoToExitPopUp" })
            {
                // The name's first letter picks the side: Yes at x -1.3 and No at 1.3.
                ExitPopUpSelecton s = Quad(n, epm.MainPopUp, n[0] == 'Y' ? -1.3f : 1.3f, -0.8f, -0.1f, 1.8f, 0.9f).AddComponent<ExitPopUpSelecton>();
                s.EPM = epm;
                s.DefaultColor = Color.white;
                s.TouchedColor = Color.gray;
            }

            GameObject dl = Go("DownloadPopUpAtStart", splash, 0, 0, -4);
            DownloadPopUpAtStart_New dp = dl.AddComponent<DownloadPopUpAtStart_New>();
            dp.PopUpCurve = PCurve();
            dp.PopDownCurve = PCurve();
            dp.TranspernetBG = Quad("DownloadTransparentBG", dl.transform, 0, 0, 0.5f, 20, 12);
            dp.TranspernetBG.SetActive(false);
            dp.TargetPosition = Go("TargetPosition", dl.transform).transform;
            // The more-games pop-up starts 12 units below its parent; TargetPosition is a separate
            // child at the parent's origin.
            dp.MoreGamePopup = Go("MoreGamePopup", dl.transform, 0, -12, 0);
            Transform pop = dp.MoreGamePopup.transform;
            Quad("MoreGamePopupBG", pop, 0, 0, 0, 6, 4, false);
            dp.GameNameParent = Go("GameNameParent", pop, 0, 1, -0.1f).transform;
            dp.myGameName = Text("GameName", dp.GameNameParent, 0, 0, 0);
            foreach (string n in new[] { "YesToPopUp", "NoToPopUp" })
            {
                // Both selections point back at the same pop-up object and manager.
                PopupSelection s = Quad(n, pop, n[0] == 'Y' ? -1.3f : 1.3f, -1, -0.1f, 1.8f, 0.9f).AddComponent<PopupSelection>();
                s.PopUpPerent = dp.MoreGamePopup;
                s.PopupObject = dp;
                s.DefaultColor = Color.white;
                s.TouchedColor = Color.gray;
            }

            // The numbers 7.0710678 put this group 10 units from the origin at 45 degrees, since
            // 7.0710678² × 2 ≈ 100. The -45 degree turn faces it toward the centre. Shop mirrors
            // it at +x with +45 degrees.
            Transform sel = Go("CharacterSelection", null, -7.0710678f, 0, 7.0710678f).transform;
            sel.localEulerAngles = new Vector3(0, -45, 0);
            ms.Level1_LeftRight = new[] { Quad("Btn_Default_Character", sel, -2.5f, 0, 0, 3, 3).transform, Quad("Btn_Custom_Character", sel, 2.5f, 0, 0, 3, 3).transform };
            // Level 2 buttons start at y 8, matching the Target_Up markers, while Level 1 sits at
            // y 0.
            ms.Level2_LeftRight = new[] { Quad("Btn_Z_Album", sel, -2.5f, 8, 0, 3, 3).transform, Quad("Btn_Z_Camera", sel, 2.5f, 8, 0, 3, 3).transform };
            ms.Target_Up_LeftRight = new[] { Go("Target_Up_Left", sel, -2.5f, 8).transform, Go("Target_Up_Right", sel, 2.5f, 8).transform };
            ms.Target_Center_LeftRight = new[] { Go("Target_Center_Left", sel, -2.5f).transform, Go("Target_Center_Right", sel, 2.5f).transform };
            ms.Target_Down_LeftRight = new[] { Go("Target_Down_Left", sel, -2.5f, -8).transform, Go("Target_Down_Right", sel, 2.5f, -8).transform };
            Quad("Btn_Back", sel, -5, 3.5f, 0);

            Transform shop = Go("Shop", null, 7.0710678f, 0, 7.0710678f).transform;
            shop.localEulerAngles = new Vector3(0, 45, 0);
            Quad("Back_Shop", shop, -5, 3.5f, 0);
            GameObject buy = Quad("Buy_RemoveAds", shop, 0, 0.5f, 0, 3, 1.5f);
            // Only the collider of the buy quad is stored, not the object.
            ms.buyBtn = buy.collider;
            // The text starts as "$0.99"; its field name shows it holds either a price or a
            // purchased state.
            ms.PriceOrPurchasedText = Text("PriceOrPurchasedText", shop, 0, -0.7f, -0.1f, "$0.99");
            Quad("Btn_RestorePurchase", shop, 0, -2.5f, 0, 3, 1);

            // The menu's back handler gets the main screen and the exit pop-up, the two objects it
            // can act on here.
            AndroidHardwareBack back = Go("AndroidHardwareBack").AddComponent<AndroidHardwareBack>();
            back.MSUI = ms;
            back.EPM = epm;
            Go("PromotionManager").AddComponent<PromotionManager>().PRIDALINMoreButton = more;
            Go("TrackTimeElapsedOfPlay").AddComponent<TrackTimeElapsedOfPlay>();
        }

        static void Loading()
        {
            Cam("Main Camera", null, 0, 0, -10, 0, true);
            Go("LoadingScreen").AddComponent<LoadingScreen>();
            RotateContinuos r = Quad("LoadingSpinner", null, 0, 0.5f, 0, 1.5f, 1.5f, false).AddComponent<RotateContinuos>();
            // The spinner's Direction holds -180 on z only; the loading text is created here and
            // assigned to the spinner.
            r.Direction = new Vector3(0, 0, -180);
            r.loading = Text("LoadingText", null, 0, -1.2f, 0, "Loading");
        }
    }
}
