// The Main scene (build index 2), built in code: the objects, components, prefabs and references the game's scripts look up.
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

namespace Example
{
    /// <summary>
    /// Layout: the world-space canvas holds three screens stacked vertically, which the camera
    /// moves between: the title menu at y 12.2 (canvas 1220), play at y 0 and the settings pages
    /// at y -12.3 (canvas -1230, three pages 650 apart side by side, moved by PageView). Dialogs
    /// sit on the screen they open over and start inactive; the skin panel, opened from the menu
    /// and from play, sits on a canvas on the camera. Root objects are created in the
    /// order their Awake/Start need one another: the camera, sounds and phrases first, the
    /// canvas (whose HelloWorld.Start must run before GameUI.Start shows the menu), and the
    /// "Script" object last.
    /// </summary>
    public static class MainScene
    {
        // the canvas y of each screen
        const float Menu = 1220f;
        /// <summary>
        /// Most screen roots and dialogs take their y from these three values, so they sit on the
        /// screen the camera shows there. A few direct children of the canvas use literal y values
        /// instead, such as BackButton at -600, the footer's dot at -1670 and RestartSheet at
        /// -1900.
        /// </summary>
        const float Play = 0f;
        const float Settings = -1230f;

        /// <summary>
        /// Runs once, in a fixed order, because each step makes what a later one wires in. The
        /// stage and board prefabs wait for BuildScript. The UI record from BuildCanvas feeds
        /// PageView, ShopListener and the Script components. LevelBar is added to that record only
        /// after the canvas is built, just before BuildScript reads it.
        /// </summary>
        public static void Build()
        {
            // The camera starts at y 12.2, the world height of the title menu (canvas 1220 at
            // 1/100 of a world unit per canvas unit), so the first frame shows the menu.
            B.Camera(0, 12.2f);
            BuildAudio();

            // The null is cast so that the call binds to B.Node's Transform overload rather than
            // its GameObject one; the other root objects below are made the same way.
            GameObject lean = B.Node("Leanlocalization", (Transform)null);
            LeanLocalization loc = lean.AddComponent<LeanLocalization>();
            // English is the first entry of Phrases.Languages, and it is the language whose column
            // Phrases.English returns.
            loc.CurrentLanguage = "English";
            // Fill registers every table phrase plus the Flag, TapWord, Voice and Font asset
            // phrases. The B.Loc calls made later in Build name these phrases, such as the voice
            // sound's "Voice" and the language page's "Flag" and "Font".
            Phrases.Fill(loc);

            // Both are made before the canvas but used only at the end, where BuildScript passes
            // them to Prefabs.Script together with the Script object.
            GameObject stage = Prefabs.Stage();
            BoardPrefabs prefabs = Prefabs.Board();

            GameObject canvas = B.Canvas();
            // The returned record holds the references that the components added below need, so it
            // must exist before any of them is wired.
            UI ui = BuildCanvas(canvas);

            // LevelBar is a world object, not part of the canvas, so it is built separately and
            // stored in the record only so that GameUI.LevelBar can be set from it.
            ui.LevelBar = BuildLevelBar();
            BuildWorldDecorations();

            // A world sprite at y -30, far below all three screens (the settings screen is at
            // -12.3); Motion gets the ring sprite as its circle.
            GameObject finger = B.Spr("NiebieFinger", (GameObject)null, 0, -30, 0, "finger").gameObject;
            finger.AddComponent<Motion>().circle = Art.Sprite("ring");
            GameObjectShadow shadow = finger.AddComponent<GameObjectShadow>();
            shadow.position = new Vector3(0.08f, -0.08f, 0.5f);
            shadow.alpha = 0.25f;

            GameObject gestures = B.Node("FingerGestures", (Transform)null);
            gestures.AddComponent<FingerGestures>();
            // PageView needs the settings pages to exist already. Content is the SettingScene that
            // BuildCanvas made, and Count 3 matches its three children: Setting3, Setting and
            // Setting2.
            PageView pv = gestures.AddComponent<PageView>();
            pv.Dot = Art.Sprite("page_dot");
            pv.Circle = Art.Sprite("page_circle");
            pv.Content = ui.SettingScene;
            pv.Count = 3;

            GameObject shop = B.Node("ShopListener", (Transform)null);
            // Loading is set only after BuildCanvas has filled ui.Loading; read any earlier, the
            // field would still be null.
            shop.AddComponent<ShopListener>().Loading = ui.Loading;

            // Made last, as the class summary requires, so every reference it copies from ui and
            // every other root object already exists.
            BuildScript(stage, prefabs, ui);
        }

        /// <summary>
        /// Seven child objects of one root named "Audio", each tagged "Audio" and given a clip of
        /// its own name; only "voice" also gets a localized source.
        /// </summary>
        static void BuildAudio()
        {
            GameObject audio = B.Node("Audio", (Transform)null);
            // Each name is both the object's name and the clip name Art.Clip looks up; for
            // example, "tap" gives a child "tap" with clip "tap".
            foreach (string name in new[] { "tap", "check", "invalid", "pass", "hint", "button_2" })
            {
                Sound(audio, name);
            }
            // A spoken cue whose clip follows the language.
            GameObject voice = Sound(audio, "voice");
            B.Loc<LeanLocalizedAudioSource>(voice, "Voice");
        }

        /// <summary>
        /// Returns the new child so that a caller can add more components to it, as BuildAudio does
        /// for the voice. Setting GameObject.tag throws if "Audio" is not a tag defined in the
        /// project's tag list.
        /// </summary>
        static GameObject Sound(GameObject audio, string name)
        {
            GameObject go = B.Node(name, audio);
            go.tag = "Audio";
            go.AddComponent<AudioSource>().clip = Art.Clip(name);
            return go;
        }

        /// <summary>What the canvas builder hands to the Script object's components.</summary>
        class UI
        {
            /// <summary>
            /// Filled piece by piece: each Build method sets the fields of the objects it makes,
            /// Build sets LevelBar, and BuildScript reads them all. A field read before its builder
            /// has run is still null.
            /// </summary>
            public GameObject SettingScene, Loading, LevelBar;
            public HelloWorld Hello;
            public GameObject Newbie;
            public Text LevelNumber;
            public Button NextBtn, GCBtn, TipBtn, SettingBtn, ShareBtn, SkinBtn;
            public Image InfiniteImg;
            public GameObject ShopScene;
            public Button GetHint15Btn, InfiniteBtn, WatchBtn, CloseShopBtn;
            public GameObject ShareDialog, RestartSheet, HintInstruction, SkinPanel, RemoveAdsDialog, PCTI_Dialog, PromotionDialog, Toast;
            public Image SheetBg;
            public Button RemoveAdsBtn, RenewButton, RateButton;
            // time mode
            public GameObject TimeUI, TimePop, ScoreDialog, ContinueDialog;
            public Text TimeText, TimeLevelText;
            // five-board challenge
            public GameObject ResponderDialog, IntroduceUI, ModeUI, AdvertPop;
            public Text UIText, AdvertTimeText;
        }

        /// <summary>
        /// The builders run in this order. BuildSkins reads Camera.main, so it depends on the
        /// camera Build creates first. The Loading indicator is made after all of them.
        /// </summary>
        static UI BuildCanvas(GameObject canvas)
        {
            UI ui = new UI();
            BuildMenu(canvas, ui);
            BuildPlay(canvas, ui);
            BuildSettings(canvas, ui);
            BuildShop(canvas, ui);
            BuildShare(canvas, ui);
            BuildSkins(canvas, ui);
            BuildPlayDialogs(canvas, ui);
            BuildTimeMode(canvas, ui);
            BuildAdvertMode(canvas, ui);

            // The store's loading indicator (ShopListener.Loading), placed at the camera when shown.
            GameObject loading = B.Img("Loading", canvas, 0, Play, B.Rgba(0, 0, 0, 0.5f), "loading_bg").gameObject;
            // Three dots 40 apart, at x -40, 0 and 40, handed to LoadingDotMotion as dot0 to dot2.
            LoadingDotMotion dots = loading.AddComponent<LoadingDotMotion>();
            dots.dot0 = B.Img("dot0", loading, -40, 0, "loading_dot").gameObject;
            dots.dot1 = B.Img("dot1", loading, 0, 0, "loading_dot").gameObject;
            dots.dot2 = B.Img("dot2", loading, 40, 0, "loading_dot").gameObject;
            ui.Loading = B.Inactive(loading);
            return ui;
        }

        // ------------------------------------------------------------------ title menu
        static void BuildMenu(GameObject canvas, UI ui)
        {
            // The title menu's root, centred at canvas y 1220 (world 12.2, where the camera
            // starts). HelloWorld gets the images and buttons below as its fields.
            GameObject hw = B.Node("HellowWorld", canvas, 0, Menu);
            HelloWorld hello = hw.AddComponent<HelloWorld>();
            hw.AddComponent<IphoneX>();
            ui.Hello = hello;

            // bg and cbg both sit at the menu's centre; HelloWorld keeps each as a separate Image
            // field.
            hello.bg = B.Img("bg", hw, 0, 0, "menu_bg");
            hello.cbg = B.Img("cbg", hw, 0, 0, "menu_cbg");
            B.Img("Line", hw, 0, -150, "menu_line");

            // The title group sits 320 above the menu's centre and holds three title images at one
            // spot, with only en_title left active.
            GameObject title = B.Node("title", hw, 0, 320);
            B.Img("en_title", title, 0, 0, "title_en");
            B.Inactive(B.Img("zh_title", title, 0, 0, "title_zh"));
            B.Inactive(B.Img("zht_title", title, 0, 0, "title_zht"));
            hello.title = title;

            // a leaf on the title that sways to and fro
            B.Img("leaf", title, 210, 60, "leaf").gameObject.AddComponent<SwayMotion>();

            // tap and tapedge are two images at one spot, 350 below the menu's centre. The "Tap"
            // text sits inside tap, and the world TapWord sprite is placed just under them.
            hello.tap = B.Img("tap", hw, 0, -350, "tap_circle");
            B.LocTxt("Text", hello.tap.gameObject, 0, 0, "Tap");
            hello.tapedge = B.Img("tapedge", hw, 0, -350, "tap_edge");

            // Endless is centred at -120, Timed and Challenge sit side by side 400 apart at -300,
            // and Skins is at -480; the last argument of each is the phrase name of its label.
            hello.EndlessBtn = B.Btn("EndlessBtn", hw, 0, -120, "btn_endless", "Endless");
            hello.TimeBtn = B.Btn("TimeBtn", hw, -200, -300, "btn_time", "Timed");
            hello.AdvertBtn = B.Btn("AdvertBtn", hw, 200, -300, "btn_challenge", "Challenge");
            hello.SkinBtn = B.Btn("SkinBtn", hw, 0, -480, "btn_skin", "Skins");

            // the intro's flash, removed by its animation's last event (AnimationDestroy.Destroy), sent here at the clip's end
            B.Img("flash", hw, 0, 0, B.Rgba(1, 1, 1, 0.6f), "flash").gameObject.AddComponent<AnimationDestroy>().Invoke("Destroy", 1f);

            // the back-key toast on the menu
            GameObject toast = B.Node("toast", canvas, 0, Menu - 450);
            B.Img("Image", toast, 0, 0, B.Rgba(0, 0, 0, 0.6f), "toast_bg");
            B.LocTxt("Text", toast, 0, 0, "ExitToast");
            ui.Toast = B.Inactive(toast);
        }

        // ------------------------------------------------------------------ play screen
        static void BuildPlay(GameObject canvas, UI ui)
        {
            // the tutorial overlay (level 0); its bg fades in when the first board is built
            GameObject newbie = B.Node("Newbie", canvas, 0, Play);
            B.Inactive(B.Img("bg", newbie, 0, 0, B.Rgba(0, 0, 0, 0.35f), "newbie_bg"));
            B.LocTxt("tip", newbie, 0, 450, "NewbieTip");
            ui.Newbie = newbie;

            GameObject play = B.Node("PlayScene", canvas, 0, Play);
            // LevelUI sits 530 above play's centre, with the "Level" label at -40 and the number
            // at 60 inside it; the number text starts as "1".
            GameObject levelUI = B.Img("LevelUI", play, 0, 530, "level_ui").gameObject;
            B.LocTxt("LvText", levelUI, -40, 0, "Level");
            ui.LevelNumber = B.Txt("Number", levelUI, 60, 0, "1");

            // the corner buttons; GameUI.Start puts them in place for the device
            ui.TipBtn = B.Btn("TipBtn", play, 270, 530, "btn_hint");
            B.Txt("Text", ui.TipBtn.gameObject, 30, -30, "4");
            ui.InfiniteImg = B.Img("InfiniteICON", ui.TipBtn.gameObject, 30, -30, "infinite");
            // Share and Setting sit at x -270 and -170, and Skin and Tip mirror them at 170 and
            // 270, all on the level row at y 530.
            ui.ShareBtn = B.Btn("ShareBtn", play, -270, 530, "btn_share");
            ui.SettingBtn = B.Btn("SettingBtn", play, -170, 530, "btn_setting");
            ui.SkinBtn = B.Btn("SkinBtn", play, 170, 530, "btn_skin_small");

            // shown when a board is solved
            ui.NextBtn = B.Inactive(B.Btn("NextBtn", play, 0, -666, "btn_next"));
            ui.GCBtn = B.Inactive(B.Btn("GCBtn", play, -200, -666, "btn_leaderboard"));

            // back to the menu (HelloWorld.BackToMenu)
            B.Btn("BackButton", canvas, 270, -600, "btn_back");
        }

        // ------------------------------------------------------------------ settings pages
        static void BuildSettings(GameObject canvas, UI ui)
        {
            // The three pages, 650 apart: Setting3 (languages) is page 0, Setting page 1 (where
            // PageView starts), Setting2 page 2. PageView moves SettingScene's x.
            GameObject scene = B.Node("SettingScene", canvas, -650, Settings);
            ui.SettingScene = scene;

            // page 0: languages (buttons numbered like LanguageData.LanType; 7 = not chosen yet)
            GameObject lan = B.Node("Setting3", scene, 0, 0);
            B.Img("bg", lan, 0, 0, "setting_bg");
            Text lanTitle = B.LocTxt("Title", lan, 0, 520, "Language");
            B.Loc<LeanLocalizedTextFont>(lanTitle.gameObject, "Font");
            B.Loc<LeanLocalizedImage>(B.Img("flag", lan, 220, 520, "flag").gameObject, "Flag");
            // This display order is not Phrases.Languages' column order: LanBtn_0 is 简体中文 while
            // column 0 is English, so a button index and a column index do not match.
            string[] names = { "简体中文", "English", "繁體中文", "日本語", "Русский", "Français", "Español" };
            Color unselected = new Color(0.5411765f, 0.4862745f, 0.627451f, 0.12941177f);
            for (int i = 0; i < names.Length; i++)
            {
                // Buttons step down 110 each from y 380: LanBtn_0 is at 380, LanBtn_3 at 50 and
                // LanBtn_6 at -280. All start with the unselected tint.
                Button b = B.Btn("LanBtn_" + i, lan, 0, 380 - i * 110, "lan_btn");
                b.GetComponent<Image>().color = unselected;
                B.Txt("Text", b.gameObject, 0, 0, names[i]);
            }
            // the "no language chosen yet" state of a first launch: an invisible button
            Button none = B.Btn("LanBtn_7", lan, 0, -900, "lan_btn");
            none.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            // The arrow starts at y 380, level with LanBtn_0; LanguageArrow is added with no
            // references set here.
            B.Img("LanguageArrow", lan, -220, 380, "lan_arrow").gameObject.AddComponent<LanguageArrow>();

            // page 1: the main settings
            GameObject set = B.Node("Setting", scene, 650, 0);
            B.Img("bg", set, 0, 0, "setting_bg");
            B.LocTxt("Title", set, 0, 520, "Settings");
            // Rows step 140 down from 276, and the slot at -4 between RateButton and RemoveAdsBtn
            // is left empty. SoundButton starts with sound_on, one of the two sprites GameUI gets
            // as AudioBtn_1 and AudioBtn_2.
            B.Btn("SoundButton", set, -82, 276, "sound_on", "Sound");
            ui.RateButton = B.Btn("RateButton", set, -82, 136, "btn_rate", "RateUs");
            ui.RemoveAdsBtn = B.Btn("RemoveAdsBtn", set, -82, -144, "btn_removeads", "RemoveAds");
            ui.RenewButton = B.Btn("RenewButton", set, -82, -284, "btn_restore", "Restore");
            B.Btn("RestartButton", set, -82, -424, "btn_restart", "Restart");
            B.Btn("CloseBtn", set, 0, 560, "btn_close");
            // arrows hinting that the pages swipe sideways
            GameObject arrows = B.Node("Arrows", set, 0, -560);
            ArrowMotion am = arrows.AddComponent<ArrowMotion>();
            am.isX = true;
            am.arrow0 = B.Img("arrow0", arrows, -40, 0, "arrow");
            am.arrow1 = B.Img("arrow1", arrows, 0, 0, "arrow");
            am.arrow2 = B.Img("arrow2", arrows, 40, 0, "arrow");

            // page 2: about, with the sound volume slider and its localized label
            GameObject about = B.Node("Setting2", scene, 1300, 0);
            B.Img("bg", about, 0, 0, "setting_bg");
            B.LocTxt("Title", about, 0, 520, "About");
            // The text starts as the English Volume format itself. The "Volume" phrase keeps the
            // same {0:0} placeholder in every language, and LeanLocalizedTextArgs fills it.
            Text volumeText = B.Txt("VolumeText", about, 0, 120, "Volume {0:0}%");
            LeanLocalizedTextArgs args = B.Loc<LeanLocalizedTextArgs>(volumeText.gameObject, "Volume");
            Slider slider = B.Node("Slider", about, 0, 40).AddComponent<Slider>();
            slider.value = 80;
            // The slider's onValueChanged passes each new value to toArg.OnValueChanged; toArg
            // also holds the slider and the localized text that the value goes into.
            LeanSliderToArg toArg = slider.gameObject.AddComponent<LeanSliderToArg>();
            toArg.Slider = slider;
            toArg.LocalizedTextArgs = args;
            slider.onValueChanged.AddListener(toArg.OnValueChanged);
            // Version is a plain text, not localized.
            B.Txt("Version", about, 0, -500, "1.0");

            // the page dots that PageView lays out next to its content
            GameObject footer = B.Node("footerbox", canvas, 0, 0);
            B.Img("Footer0", footer, 0, -1670, "page_circle");

            // restart confirmation: a sheet that slides up from below the settings screen
            ui.SheetBg = B.Inactive(B.Img("SheetBg", canvas, 0, Settings, B.Rgba(0, 0, 0, 0), "sheet_bg"));
            // The sheet starts at -1900, 670 below the settings screen's centre.
            GameObject sheet = B.Node("RestartSheet", canvas, 0, -1900);
            B.Img("bg", sheet, 0, 0, "sheet");
            B.LocTxt("Title", sheet, 0, 80, "RestartAsk");
            // Done is on the right (x 150) and Cancel on the left (x -150).
            B.Btn("DoneBtn", sheet, 150, -40, "btn_done", "Done");
            B.Btn("CloseBtn", sheet, -150, -40, "btn_cancel", "Cancel");
            ui.RestartSheet = B.Inactive(sheet);

            // remove-ads offer and the offline message, over the settings screen
            GameObject ads = B.Node("RemoveAdsDialog", canvas, 0, Settings);
            B.Backdrop("bgbutton", ads);
            B.Img("Image", ads, 0, 0, "dialog");
            B.Img("LINE", ads, 0, 40, "line");
            B.LocTxt("Text", ads, 0, 160, "RemoveAds");
            B.LocTxt("WordText", ads, 0, 90, "RemoveAdsText");
            B.Btn("RemoveAdsBtn", ads, 0, -200, "btn_buy", "RemoveAds");
            B.Inactive(B.Btn("GetBtn", ads, 0, -110, "btn_get", "Done"));
            ui.RemoveAdsDialog = B.Inactive(ads);

            // The offline message is a dialog of its own on the settings screen, laid out like the
            // remove-ads dialog but with only the "NoConnection" text.
            GameObject pcti = B.Node("PCTI_Dialog", canvas, 0, Settings);
            B.Backdrop("bgbutton", pcti);
            B.Img("Image", pcti, 0, 0, "dialog");
            B.Img("LINE", pcti, 0, 40, "line");
            B.LocTxt("PCTIText", pcti, 0, 90, "NoConnection");
            ui.PCTI_Dialog = B.Inactive(pcti);
        }

        // ------------------------------------------------------------------ shop (out of hints)
        static void BuildShop(GameObject canvas, UI ui)
        {
            GameObject shop = B.Node("ShopScene", canvas, 0, Play);
            // The backdrop's Button is kept as CloseShopBtn, so GameUI gets it under that name.
            ui.CloseShopBtn = B.Backdrop("bgbutton", shop);
            B.Img("Image", shop, 0, 0, "dialog");
            B.LocTxt("Title", shop, 0, 150, "ShopTitle");
            B.Img("LINE", shop, 0, 40, "line");
            // The offline text is made with alpha 0, so it is laid out but invisible until its
            // alpha is raised; the share dialog and the skin panel do the same.
            Text offline = B.LocTxt("PCTIText", shop, 0, 90, "NoConnection");
            offline.color = new Color(1, 1, 1, 0);
            // WatchBtn and GetHint15Btn share y -110; GetHint15Btn starts inactive while WatchBtn
            // is active.
            ui.WatchBtn = B.Btn("WatchBtn", shop, 0, -110, "btn_watch", "WatchAd");
            ui.InfiniteBtn = B.Btn("InfiniteBtn", shop, 0, -200, "btn_buy", "BuyHints");
            ui.GetHint15Btn = B.Inactive(B.Btn("GetHint15Btn", shop, 0, -110, "tips5"));
            ui.ShopScene = B.Inactive(shop);
        }

        // ------------------------------------------------------------------ share dialog
        static void BuildShare(GameObject canvas, UI ui)
        {
            GameObject share = B.Node("ShareDialog", canvas, 0, Play);
            // The backdrop and the screenshot are Buttons with interactable turned off, so neither
            // raises onClick. picture's Image is the one ScreenShot gets as ss.
            Button back = B.Btn("Background", share, 0, 0, "backdrop");
            back.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
            back.interactable = false;
            Button picture = B.Btn("picture", share, 0, 0, "screenshot");
            picture.interactable = false;
            B.Img("pictureEdge", share, 0, 0, "picture_edge");
            B.LocTxt("Title", share, 0, 420, "ShareTitle");
            B.Img("LINE", share, 0, 380, "line");
            B.Img("LINE1", share, 0, -160, "line");
            // Three share buttons on one row at y -236: Twitter at -100, Weibo at 0 and Facebook
            // at 100.
            B.Btn("FBButton", share, 100, -236, "btn_facebook");
            B.Btn("TwitterButton", share, -100, -236, "btn_twitter");
            B.Btn("WeiboButton", share, 0, -236, "btn_weibo");
            B.Btn("Button", share, 0, -620, "btn_share_more", "ShareTitle");
            Text offline = B.LocTxt("PCTIText", share, 0, -330, "NoConnection");
            offline.color = new Color(1, 1, 1, 0);
            ScreenShot shot = share.AddComponent<ScreenShot>();
            shot.ss = picture.GetComponent<Image>();
            ui.ShareDialog = B.Inactive(share);
        }

        // ------------------------------------------------------------------ skin picker
        static void BuildSkins(GameObject canvas, UI ui)
        {
            // On the camera, as a screen-space canvas is: seen and touched where the camera is,
            // opened from the menu or from play.
            GameObject screen = B.Node("Canvas", Camera.main.gameObject, 0, 0, 10);
            // Copying the canvas's scale keeps canvas units the same on both canvases, so the
            // collider size of 220 below is 2.2 world units.
            screen.transform.localScale = canvas.transform.localScale;
            GameObject panel = B.Node("SkinPanel", screen);
            B.Img("background", panel, 0, 0, "skin_panel");
            GameObject scroll = B.Node("scroll", panel, 0, 0);
            B.Img("LINE1", scroll, 0, 380, "line");
            B.Img("LINE2", scroll, 0, -380, "line");
            B.LocTxt("Title", scroll, 0, 440, "SkinTitle");
            Text offline = B.LocTxt("PCTIText", scroll, 0, -440, "NoConnection");
            offline.color = new Color(1, 1, 1, 0);
            // Slots 1 to 4 form a 2 by 2 grid: odd i go left (x -130), even i go right (130), and
            // the first two are on top (y 150). For example, i = 3 gives (-130, -150).
            for (int i = 1; i <= 4; i++)
            {
                float x = i % 2 == 1 ? -130 : 130;
                float y = i <= 2 ? 150 : -150;
                B.Img("SkinStyle_" + i + "_bg", scroll, x, y, "skin_slot");
                // touched through Physics2D (Main.Update while not in play): 2.2 world units square
                Image style = B.Img("SkinStyle_" + i, scroll, x, y, "skin_" + i);
                // Only the style image gets a BoxCollider2D, sized in canvas units; the slot
                // background at the same spot gets none.
                style.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(220, 220);
                // The status image sits at (70, -70) on each style, its lower right.
                B.Img("SkinStyle_status", style.gameObject, 70, -70, "skin_status");
            }
            ui.SkinPanel = B.Inactive(panel);
        }

        // ------------------------------------------------------------------ play dialogs
        static void BuildPlayDialogs(GameObject canvas, UI ui)
        {
            // Laid out like the settings' remove-ads dialog with the same button names, but here
            // RemoveAdsBtn carries the "Watch" label and GetBtn carries "GetHints".
            GameObject promo = B.Node("PromotionDialog", canvas, 0, Play);
            B.Backdrop("bgbutton", promo);
            B.Img("Image", promo, 0, 0, "dialog");
            B.Img("LINE", promo, 0, 40, "line");
            B.LocTxt("Text", promo, 0, 160, "HintTitle");
            B.LocTxt("WordText", promo, 0, 90, "PromotionText");
            B.Btn("RemoveAdsBtn", promo, 0, -200, "btn_watch", "Watch");
            B.Inactive(B.Btn("GetBtn", promo, 0, -110, "btn_get", "GetHints"));
            ui.PromotionDialog = B.Inactive(promo);

            GameObject ins = B.Node("HintInstruction", canvas, 0, Play);
            // Unlike the other dialogs, this one's backdrop is an Image rather than a B.Backdrop
            // Button, and its only control is CloseBtn.
            B.Img("bg", ins, 0, 0, B.Rgba(0, 0, 0, 0.5f), "backdrop");
            B.Img("Image", ins, 0, 0, "dialog");
            B.Img("tip", ins, 0, 100, "hint_tip");
            B.LocTxt("Title", ins, 0, 200, "HintTitle");
            B.Img("LINE", ins, 0, 160, "line");
            B.Img("LINE2", ins, 0, -160, "line");
            B.Btn("CloseBtn", ins, 0, -250, "btn_close");
            ui.HintInstruction = B.Inactive(ins);
        }

        // ------------------------------------------------------------------ timed challenge
        static void BuildTimeMode(GameObject canvas, UI ui)
        {
            // The timed mode has its own top row: the timebar on the right at 270, a back Button
            // at -270, and its own LevelUI in the centre with a level text starting at "0".
            GameObject timeUI = B.Node("TimeUI", canvas, 0, Play);
            GameObject bar = B.Img("timebar", timeUI, 270, 530, "timebar").gameObject;
            ui.TimeText = B.Txt("TimeText", bar, 0, 0, "0.0s");
            B.Btn("Button", timeUI, -270, 530, "btn_back");
            GameObject level = B.Img("LevelUI", timeUI, 0, 530, "level_ui").gameObject;
            B.LocTxt("LvText", level, -40, 0, "Level");
            ui.TimeLevelText = B.Txt("LevelText", level, 60, 0, "0");
            // The pop is a child of TimeUI and is handed to TimeMode as its Pop.
            ui.TimePop = Pop(timeUI);
            ui.TimeUI = B.Inactive(timeUI);

            GameObject score = B.Node("ScoreDialog", canvas, 0, Play);
            B.Img("background", score, 0, 0, "score_bg");
            B.Img("LINE", score, 0, 40, "line");
            B.LocTxt("Title", score, 0, 160, "ScoreTitle");
            B.Txt("ScoreText", score, 0, 90, "0");
            // The Menu, Retry and leaderboard buttons sit 150 apart at y -150.
            B.Btn("MenuButton", score, -150, -150, "btn_menu");
            B.Btn("RetryButton", score, 0, -150, "btn_retry");
            B.Btn("GCButton", score, 150, -150, "btn_leaderboard");
            ui.ScoreDialog = B.Inactive(score);

            GameObject cont = B.Node("ContinueDialog", canvas, 0, Play);
            B.Backdrop("bgbutton", cont);
            B.Img("Image", cont, 0, 0, "dialog");
            B.Img("LINE", cont, 0, 40, "line");
            B.LocTxt("WordText", cont, 0, 90, "ContinueText");
            B.Btn("PlayADBtn", cont, 0, -110, "btn_watch", "Watch");
            // CloseBtn sits below the watch button, at -230.
            B.Btn("CloseBtn", cont, 0, -230, "btn_close");
            ui.ContinueDialog = B.Inactive(cont);
        }

        /// <summary>The pop-up of a challenge's time and level: an image and a text, faded in and out.</summary>
        static GameObject Pop(GameObject parent)
        {
            // The pop sits 300 above its parent's centre. Its image and its empty text both start
            // at alpha 0, so nothing shows until they are faded in. TimeUI and ModeUI each get
            // one.
            GameObject pop = B.Node("Pop", parent, 0, 300);
            B.Img("Image", pop, 0, 0, B.Rgba(0, 0, 0, 0), "pop_bg");
            B.Txt("Text", pop, 0, 0, "").color = new Color(1, 1, 1, 0);
            return pop;
        }

        // ------------------------------------------------------------------ five-board challenge
        static void BuildAdvertMode(GameObject canvas, UI ui)
        {
            // The challenge's intro card, with Start at -150 above Back at -300.
            GameObject intro = B.Node("IntroduceUI", canvas, 0, Play);
            B.Img("bg", intro, 0, 0, "dialog");
            B.LocTxt("Title", intro, 0, 200, "Challenge");
            B.LocTxt("Text", intro, 0, 60, "ChallengeIntro");
            B.Btn("StartBtn", intro, 0, -150, "btn_start", "Start");
            B.Btn("BackBtn", intro, 0, -300, "btn_back", "Back");
            ui.IntroduceUI = B.Inactive(intro);

            GameObject mode = B.Node("ModeUI", canvas, 0, Play);
            // ModeUI mirrors TimeUI's row: the "1/5" counter is on the right at 270, the timebar
            // is in the centre, and a back Button sits at -270.
            GameObject counter = B.Img("Image", mode, 270, 530, "counter_bg").gameObject;
            ui.UIText = B.Txt("UIText", counter, 0, 0, "1/5");
            B.Btn("Button", mode, -270, 530, "btn_back");
            GameObject bar = B.Img("timebar", mode, 0, 530, "timebar").gameObject;
            ui.AdvertTimeText = B.Txt("TimeText", bar, 0, 0, "0.0s");
            ui.AdvertPop = Pop(mode);
            ui.ModeUI = B.Inactive(mode);

            GameObject dialog = B.Node("ResponderDialog", canvas, 0, Play);
            B.Backdrop("bgbutton", dialog);
            B.Img("Image", dialog, 0, 0, "dialog");
            B.Img("LINE", dialog, 0, 40, "line");
            // The text's phrase name is the table row "挑战失败" in Phrases, one of the rows the
            // scripts name.
            B.LocTxt("WordText", dialog, 0, 90, "挑战失败");
            B.Btn("MenuButton", dialog, -120, -110, "btn_menu", "Menu");
            B.Btn("RetryButton", dialog, 120, -110, "btn_retry", "Retry");
            B.Btn("GetBtn", dialog, 0, -200, "btn_get", "Done");
            ui.ResponderDialog = B.Inactive(dialog);
        }

        // ------------------------------------------------------------------ world objects
        /// <summary>
        /// The bar of the level transition: the finished level's number at one end and the next
        /// one's at the other, drawn by NumberTool under each end.
        /// </summary>
        static GameObject BuildLevelBar()
        {
            // A root in world space at y 0.8 and z 10, whose two ends are 5.3 apart: "level" at x
            // -2.65 and "next" at 2.65.
            GameObject bar = B.Node("LevelBar", (Transform)null, 0, 0.8f, 10);
            foreach (string end in new[] { "level", "next" })
            {
                GameObject go = B.Node(end, bar, end == "level" ? -2.65f : 2.65f, 0, 0);
                // Each NumberTool works under its own end: parent is the end's transform and
                // position is zero, with the two digit sprite sets levelbar and levelbar_pop.
                NumberTool nt = go.AddComponent<NumberTool>();
                nt.parent = go.transform;
                nt.spr = Art.Digits("levelbar");
                nt.spr2 = Art.Digits("levelbar_pop");
                nt.position = Vector3.zero;
            }
            return bar;
        }

        static void BuildWorldDecorations()
        {
            // the localized "tap" word under the title's tap circle
            SpriteRenderer word = B.Spr("TapWord", (GameObject)null, 0, 8.2f, 0, "tapword");
            B.Loc<LeanLocalizedSpriteRenderer>(word.gameObject, "TapWord");
            // a petal on the title that falls when its animation calls "fall", sent here at the clip's end
            B.Spr("Petal", (GameObject)null, 1.6f, 15.2f, 0, "petal").gameObject.AddComponent<Flower>().Invoke("fall", 1f);
        }

        // ------------------------------------------------------------------ the Script object
        static void BuildScript(GameObject stage, BoardPrefabs prefabs, UI ui)
        {
            GameObject script = B.Node("Script", (Transform)null);
            // Prefabs.Script gets the Script object before any component is added here, together
            // with the stage and board prefabs made at the start of Build.
            Prefabs.Script(script, stage, prefabs);

            // GameUI's fields are copied one by one from the record and from Art sprites; any
            // field not set here keeps its default.
            GameUI g = script.AddComponent<GameUI>();
            g.NextBtn = ui.NextBtn;
            g.GCBtn = ui.GCBtn;
            g.TipBtn = ui.TipBtn;
            g.SettingBtn = ui.SettingBtn;
            g.ShareBtn = ui.ShareBtn;
            g.SkinBtn = ui.SkinBtn;
            g.ShareDiglog = ui.ShareDialog;
            g.ShopScene = ui.ShopScene;
            g.SettingScene = ui.SettingScene;
            g.LevelBar = ui.LevelBar;
            g.penSp = Art.Sprite("pen");
            g.trackSp = Art.Sprite("track");
            g.trackBGSp = Art.Sprite("track_bg");
            g.GetHint15Btn = ui.GetHint15Btn;
            g.Tips5Sp = Art.Sprite("tips5");
            g.TipsInfiniteSp = Art.Sprite("tips_infinite");
            g.InfiniteBtn = ui.InfiniteBtn;
            g.WatchBtn = ui.WatchBtn;
            g.CloseShopBtn = ui.CloseShopBtn;
            g.InfiniteImg = ui.InfiniteImg;
            // AudioBtn_1 is sound_on, the sprite SoundButton starts with; AudioBtn_2 is sound_off.
            g.AudioBtn_1 = Art.Sprite("sound_on");
            g.AudioBtn_2 = Art.Sprite("sound_off");
            g.Newbie = ui.Newbie;
            g.SheetBg = ui.SheetBg;
            g.RestartSheet = ui.RestartSheet;
            g.HintInstruction = ui.HintInstruction;
            g.LevelNumber = ui.LevelNumber;
            g.SkinPanel = ui.SkinPanel;
            g.RemoveAdsDialog = ui.RemoveAdsDialog;
            g.PCTI_Dialog = ui.PCTI_Dialog;
            g.RemoveAdsBtn = ui.RemoveAdsBtn;
            g.RenewButton = ui.RenewButton;
            g.RateButton = ui.RateButton;
            g.RemoveAds_able = Art.Sprite("removeads_able");
            g.RemoveAds_disable = Art.Sprite("removeads_disable");
            g.lockSkin = Art.Sprite("skin_lock");
            g.currentSkin = Art.Sprite("skin_current");
            g.adsnotableSkin = Art.Sprite("skin_noads");
            g.PromotionDialog = ui.PromotionDialog;
            g.toast = ui.Toast;

            // TimeMode and AdvertMode each get only their own mode's objects, from BuildTimeMode
            // and BuildAdvertMode.
            TimeMode tm = script.AddComponent<TimeMode>();
            tm.UI = ui.TimeUI;
            tm.TimeText = ui.TimeText;
            tm.LevelText = ui.TimeLevelText;
            tm.Pop = ui.TimePop;
            tm.ScoreDialog = ui.ScoreDialog;
            tm.ContinueDialog = ui.ContinueDialog;

            AdvertMode am = script.AddComponent<AdvertMode>();
            am.ResponderDialog = ui.ResponderDialog;
            am.IntroduceUI = ui.IntroduceUI;
            am.ModeUI = ui.ModeUI;
            am.UIText = ui.UIText;
            am.TimeText = ui.AdvertTimeText;
            am.Pop = ui.AdvertPop;

            // These components are added with no fields set, except Transfer's url.
            script.AddComponent<AdsManager>();
            script.AddComponent<ExternalManager>();
            Transfer transfer = script.AddComponent<Transfer>();
            transfer.url = "file://" + Repo.RemoteSwitchFile();
            script.AddComponent<ShortDataTool>();
        }
    }
}
