/*
 * Runs the game's interface around play: the level-0 tutorial, the corner buttons, the hint shop,
 * settings, skin, share, restart, remove-ads and promotion dialogs, and the animated level bar
 * between levels. Most panels pair a Show method with a Hide method. The Show method activates the
 * panel, pauses play through Main.isGameStart and tweens children in with DOTween or iTween; the
 * Hide method's last tween callback deactivates it. Player data lives in GameData.instance().pd
 * and is saved on focus loss, quit and key changes. isShow flags mark open overlays so the Android
 * back key closes the topmost first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Lean.Localization;

/// <summary>
/// Every GetComponent call here reads from this same GameObject, so Main, ExternalManager,
/// AdsManager, Transfer and AdvertMode must sit beside this component. Other scene objects are
/// looked up by hierarchy path or name with GameObject.Find, so renaming a canvas node breaks the
/// matching call at run time.
/// </summary>
public class GameUI : MonoBehaviour
{
    public Button NextBtn;
    public Button GCBtn;
    public Button TipBtn;
    public Button SettingBtn;
    public Button ShareBtn;
    public Button SkinBtn;

    public GameObject ShareDiglog;
    public GameObject ShopScene;
    public GameObject SettingScene;
    public GameObject LevelBar;

    public Sprite penSp;
    public Sprite trackSp;
    public Sprite trackBGSp;

    /// <summary>
    /// Tutorial target positions: ShowFinger uses pos[0] and NewbieChoose uses pos[1], each plus a
    /// per-device offset, so the list needs at least two entries.
    /// </summary>
    public List<Vector2> pos = new List<Vector2>();
    /// <summary>
    /// Only newbieGO[0] is read: it is the tap NewbieChoose reacts to, and its third ancestor
    /// becomes the finger's parent in ShowFinger.
    /// </summary>
    public List<GameObject> newbieGO = new List<GameObject>();

    public Button GetHint15Btn;

    public Sprite Tips5Sp;
    public Sprite TipsInfiniteSp;

    public Button InfiniteBtn;
    public Button WatchBtn;
    public Button CloseShopBtn;
    public Image InfiniteImg;

    public Sprite AudioBtn_1;
    public Sprite AudioBtn_2;

    public GameObject Newbie;
    public Image SheetBg;
    public GameObject RestartSheet;
    public GameObject HintInstruction;

    public Text LevelNumber;

    public GameObject SkinPanel;

    public GameObject RemoveAdsDialog;

    public GameObject PCTI_Dialog;

    public Button RemoveAdsBtn;
    public Button RenewButton;
    public Button RateButton;

    public Sprite RemoveAds_able;
    public Sprite RemoveAds_disable;

    public Sprite lockSkin;
    public Sprite currentSkin;

    public Sprite adsnotableSkin;

    public GameObject PromotionDialog;

    public GameObject toast;

    /// <summary>
    /// Set by GCLoaded; ShowNextBtn brings in GCBtn only once this is true and pd.level is above 2.
    /// </summary>
    public bool isGCLoaded;

    /// <summary>
    /// The language button last tinted as selected, so ChoooseLanguage can give it back its neutral
    /// tint when another language is picked.
    /// </summary>
    GameObject previousBtn;

    /// <summary>
    /// Gate for HideTipsInstruction; its hide animation runs only while this is true.
    /// </summary>
    bool isHintInstruction;
    /// <summary>
    /// The isShow flags mark which overlay is open; Update checks them in a fixed order on the
    /// Android back key, so the first flag that is set decides what closes.
    /// </summary>
    public bool isShowSetting;
    bool isShowHints;

    /// <summary>
    /// Skin index waiting on a rewarded advert; WatchADForSkin stores it and GetADForSkinReward
    /// reads it back, because the reward callback takes no arguments.
    /// </summary>
    int skinid;

    bool isShowShooting;
    /// <summary>
    /// Texture of the latest screenshot, read by ShowShootting to build the share preview.
    /// </summary>
    Texture2D shoottingTexture;

    bool isShowPCTI;
    bool isShowRestart;
    bool isShowSkin;
    /// <summary>
    /// Background image of the highlighted skin entry; the next ChooseSkin call resets it to scale
    /// one and white.
    /// </summary>
    GameObject previousC;
    bool isShowRemoveAds;

    /// <summary>
    /// Mute value saved by AdsMute and written back by ResumeAdsMute.
    /// </summary>
    int isAdsMute;

    void OnApplicationFocus(bool focusStatus)
    {
        // Losing focus is treated like a possible end of the session, so player data is written
        // then as well as on quit.
        if (!focusStatus)
        {
            GameData.instance().savePlayerData();
        }
    }

    void OnApplicationQuit()
    {
        GameData.instance().savePlayerData();
    }

    // Use this for initialization
    void Awake()
    {
        // Caps rendering at 60 frames per second.
        Application.targetFrameRate = 60;

        // Saved data is loaded before anything else here, and Start reads pd right after.
        GameData.instance().loadData();
        // Game service login and advert setup run only when some network is reachable; with none,
        // this Awake starts neither.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GetComponent<ExternalManager>().LoginGC();
            GetComponent<AdsManager>().InitializeAds();
        }


        // The language request runs online or offline.
        GetComponent<ExternalManager>().GetLanguage();


        // The level bar and the three settings buttons start hidden; showLevel and
        // UpdateRemoveAdsStatus bring some of them back.
        LevelBar.gameObject.SetActive(false);

        RemoveAdsBtn.gameObject.SetActive(false);
        RenewButton.gameObject.SetActive(false);
        RateButton.gameObject.SetActive(false);
        // Default place of the restart button in the first settings page; UpdateRemoveAdsStatus
        // moves it to y -284 or -424 depending on pd.AD.
        GameObject.Find("Canvas/SettingScene/Setting/RestartButton").transform.localPosition = new Vector3(-82, -4, 0);
    }

    public void GCLoaded(string s)
    {
        // The string argument is ignored; only the flag is set.
        isGCLoaded = true;
    }

    public void GetLanguage()
    {
        // The saved language is applied first, so the translations fetched below come from it.
        ChoooseLanguage(GameData.instance().pd.lanType);
        // The title object may be absent; it is relocalised only when found.
        if (GameObject.Find("Canvas/HellowWorld"))
        {
            GameObject.Find("Canvas/HellowWorld").GetComponent<HelloWorld>().LocalizeTitle();
        }
        // Joins five translated texts with '$' in the fixed key order RateTitle, Rate, RateCancel,
        // RateRemind, RateText, e.g. "A$B$C$D$E", and hands the single string to
        // ExternalManager.Post.
        string st = LeanLocalization.GetTranslationText("RateTitle")
            + "$" + LeanLocalization.GetTranslationText("Rate")
            + "$" + LeanLocalization.GetTranslationText("RateCancel")
            + "$" + LeanLocalization.GetTranslationText("RateRemind")
            + "$" + LeanLocalization.GetTranslationText("RateText");
        GetComponent<ExternalManager>().Post(st);
    }

    public void ChoooseLanguage(int type)
    {
        // The index is stored both as an int in player data and as the LanType enum; the same int
        // also names the button LanBtn_<type>, so enum values and button names must line up.
        GameData.instance().pd.lanType = type;
        GameData.instance().lanData.type = (LanguageData.LanType)GameData.instance().pd.lanType;

        string lan_Name = string.Empty;
        // Maps the enum to the language name passed to LeanLocalization; these names must match
        // the languages set up on the Leanlocalization object.
        switch (GameData.instance().lanData.type)
        {
            case LanguageData.LanType.Chinese:
                lan_Name = "Chinese";
                break;

            case LanguageData.LanType.English:
                lan_Name = "English";
                break;

            case LanguageData.LanType.ChineseT:
                lan_Name = "Chinese(T)";
                break;

            case LanguageData.LanType.Spaish:
                lan_Name = "Spanish";
                break;

            case LanguageData.LanType.Japanese:
                lan_Name = "Japanese";
                break;

            case LanguageData.LanType.Russian:
                lan_Name = "Russian";
                break;

            case LanguageData.LanType.French:
                lan_Name = "French";
                break;
        }
        GameObject.Find("Leanlocalization").GetComponent<LeanLocalization>().SetCurrentLanguage(lan_Name);

        // Saved at once so the choice survives a restart.
        GameData.instance().saveFileData();

        // A LanBtn_ button must exist under Setting3 for every type passed in, since the tweens
        // below use it directly.
        GameObject BTN = GameObject.Find("Canvas/SettingScene/Setting3/LanBtn_" + type);
        Color Selected = new Color();
        Selected.r = 0.654902f;
        Selected.g = 0.38039216f;
        Selected.b = 0.87058824f;
        Selected.a = 0.3137255f;
        // The chosen button is tinted over 0.3 s and pulses: it scales to 1.1 in 0.15 s, then a
        // second tween delayed 0.15 s brings it back to 1, so the pulse lasts 0.3 s.
        BTN.GetComponent<Image>().DOColor(Selected, 0.3f).SetEase(Ease.OutCirc);
        BTN.transform.DOScale(new Vector3(1.1f, 1.1f, 0), 0.15f);
        BTN.transform.DOScale(new Vector3(1, 1, 0), 0.15f).SetDelay(0.15f);

        // The old button is untinted only when it differs, so picking the same language twice
        // keeps it selected.
        if (previousBtn != null && previousBtn != BTN)
        {
            Color Unselect = new Color();
            Unselect.r = 0.5411765f;
            Unselect.g = 0.4862745f;
            Unselect.b = 0.627451f;
            Unselect.a = 0.12941177f;
            previousBtn.GetComponent<Image>().DOColor(Unselect, 0.3f).SetEase(Ease.OutCirc);
        }
        previousBtn = BTN;
    }

        
    // Use this for initialization
    void Start()
    {
        // pd.level counts from zero; at level 0 the tutorial overlay shows and the four corner
        // buttons stay hidden until ShowPlayGUI reveals them on later levels.
        if (GameData.instance().pd.level == 0)
        {
            Newbie.gameObject.SetActive(true);
            TipBtn.gameObject.SetActive(false);
            ShareBtn.gameObject.SetActive(false);
            SettingBtn.gameObject.SetActive(false);
            SkinBtn.gameObject.SetActive(false);
            // Both branches park the camera at y 12.2 and hold play; it resumes later through
            // ShowNewbie, ShowPlayGUI or flows started from the menu.
            Camera.main.transform.position = new Vector3(0, 12.2f, -10);
            GetComponent<Main>().isGameStart = false;
        }
        else
        {
            // Past the tutorial the overlay is destroyed rather than hidden.
            Destroy(GameObject.Find("Canvas/Newbie"));
            if (GameData.instance().pd.level > 2)
            {
                // The finger is kept up to level 2, where ShowPlayGUI reuses it to point at the
                // hint button.
                Destroy(GameObject.Find("NiebieFinger"));
            }
            Camera.main.transform.position = new Vector3(0, 12.2f, -10);
            GetComponent<Main>().isGameStart = false;
            GameObject HW = GameObject.Find("Canvas/HellowWorld");
            HW.GetComponent<HelloWorld>().ShowMenu();
        }

        // Three layouts, chosen by GameData.isiPad(), then GameData.isiPhoneX(), then a default.
        if (GameData.instance().isiPad())
        {
            ShareBtn.transform.localPosition = new Vector3(-375, 530, 0);
            TipBtn.transform.localPosition = new Vector3(375, 530, 0);
            SettingBtn.transform.localPosition = new Vector3(375, -530, 0);
            SkinBtn.transform.localPosition = new Vector3(-375, -530, 0);

            GameObject.Find("Canvas/BackButton").gameObject.transform.localPosition = new Vector3(375, -642, 0);

            GameObject.Find("Canvas/SettingScene/Setting").gameObject.transform.localPosition = new Vector3(888, 0, 0);
            GameObject.Find("Canvas/SettingScene/Setting2").gameObject.transform.localPosition = new Vector3(1776, 0, 0);

            GameObject.Find("Canvas/SettingScene/Setting2/bg").gameObject.transform.localScale = new Vector3(1.4f, 1, 1);
            GameObject.Find("Canvas/SettingScene/Setting/bg").gameObject.transform.localScale = new Vector3(1.4f, 1, 1);
            GameObject.Find("Canvas/SettingScene/Setting3/bg").gameObject.transform.localScale = new Vector3(1.4f, 1, 1);
        }
        else if (GameData.instance().isiPhoneX())
        {
            ShareBtn.transform.localPosition = new Vector3(-230, 490, 0);
            TipBtn.transform.localPosition = new Vector3(230, 490, 0);
            SettingBtn.transform.localPosition = new Vector3(150,  -490, 0);
            SkinBtn.transform.localPosition = new Vector3(-150,  -490, 0);

            GameObject.Find("Canvas/BackButton").gameObject.transform.localPosition = new Vector3(220, -672, 0);
        }
        else
        {
            ShareBtn.transform.localPosition = new Vector3(-270, 530, 0);
            TipBtn.transform.localPosition = new Vector3(270, 530, 0);
            SettingBtn.transform.localPosition = new Vector3(270, -530, 0);
            SkinBtn.transform.localPosition = new Vector3(-270, -530, 0);
        }

        // This block overrides the SkinBtn and SettingBtn positions set above, moving both into
        // the top row; on the default layout SettingBtn ends at (-170, 530) instead of (270,
        // -530).
        if (GameData.instance().isiPad())
        {
            SkinBtn.transform.localPosition = new Vector3(270, 530, 0);
            SettingBtn.transform.localPosition = new Vector3(-270, 530, 0);

        }
        else if (GameData.instance().isiPhoneX())
        {
            SkinBtn.transform.localPosition = new Vector3(150, 490, 0);
            SettingBtn.transform.localPosition = new Vector3(-150,  490, 0);
            // On the isiPhoneX layout the level label drops a further 40 units from wherever it
            // sits in the scene.
            GameObject.Find("Canvas/PlayScene/LevelUI").transform.localPosition = GameObject.Find("Canvas/PlayScene/LevelUI").transform.localPosition - new Vector3(0, 40, 0);
        }
        else
        {
            SkinBtn.transform.localPosition = new Vector3(170, 530, 0);
            SettingBtn.transform.localPosition = new Vector3(-170, 530, 0);
        }
        // The label shows pd.level plus one: index 4 reads "5".
        LevelNumber.text = (GameData.instance().pd.level+1).ToString();
        // hideLevel deactivates the bar again, as Awake already did.
        hideLevel();
    }

    public void ShowPlayerUI()
    {
        // Nothing is shown at level 0, where the tutorial owns the screen.
        if (GameData.instance().pd.level > 0)
        {
            ShareBtn.gameObject.SetActive(true);
            TipBtn.gameObject.SetActive(true);
            SettingBtn.gameObject.SetActive(true);
            SkinBtn.gameObject.SetActive(true);
            // FindChild is used because GameObject.Find does not return inactive objects, and
            // LevelUI may be inactive here.
            GameObject.Find("Canvas/PlayScene").transform.FindChild("LevelUI").gameObject.SetActive(true);
        }
    }

    public void HidePlayerUI()
    {
        ShareBtn.gameObject.SetActive(false);
        TipBtn.gameObject.SetActive(false);
        SettingBtn.gameObject.SetActive(false);
        SkinBtn.gameObject.SetActive(false);
        GameObject.Find("Canvas/PlayScene").transform.FindChild("LevelUI").gameObject.SetActive(false);
    }

    public void ShowNewbie()
    {
        // Starts play for the tutorial and fades the level label out in 0.1 s so it stays hidden
        // during it.
        GetComponent<Main>().isGameStart = true;
        newbie1();

        LevelNumber.GetComponent<Text>().DOFade(0, 0.1f);
        GameObject.Find("Canvas/PlayScene/LevelUI/LvText").GetComponent<Text>().DOFade(0, 0.1f);
        GameObject.Find("Canvas/PlayScene/LevelUI").GetComponent<Image>().DOFade(0, 0.1f);
    }

    void newbie1()
    {
        // The background is set to a colour with every channel zero, alpha included, then tweened
        // back to its authored colour over 1 s, which fades it in.
        Image right = Newbie.gameObject.transform.FindChild("bg").gameObject.GetComponent<Image>();
        right.gameObject.SetActive(true);
        Color color = right.color;
        Color alpha = new Color();
        alpha.a = 0.0f;

        right.color = alpha;
        right.DOColor(color, 1.0f);

        ShowFinger();
    }

    void ShowFinger()
    {
        // The finger is moved under the third ancestor of the first tutorial object, then placed
        // at pos[0] plus an x offset of -8.9, -6.3 or -8.1 by device and 0.6 in y.
        GameObject finger = GameObject.Find("NiebieFinger").gameObject;
        finger.transform.parent = newbieGO[0].transform.parent.parent.parent;

        if (GameData.instance().isiPad())
        {
            finger.GetComponent<Motion>().SetStartPos(pos[0] + new Vector2(-8.9f, 0.6f));
        }
        else if (GameData.instance().isiPhoneX())
        {
            finger.GetComponent<Motion>().SetStartPos(pos[0] + new Vector2(-6.3f, 0.6f));
        }
        else
        {
            finger.GetComponent<Motion>().SetStartPos(pos[0] + new Vector2(-8.1f, 0.6f));
        }


        // FadeFrom starts the finger at alpha 0 and returns it to its current alpha after a 1 s
        // delay.
        iTween.FadeFrom(finger, iTween.Hash("alpha", 0.0f, "delay", 1f));
    }

    public void NewbieChoose(GameObject go)
    {
        // Only a tap on the first tutorial object moves the finger on to pos[1]; every other
        // object is ignored.
        if (go == newbieGO[0])
        {
            GameObject finger = GameObject.Find("NiebieFinger").gameObject;
            if (GameData.instance().isiPad())
            {
                finger.GetComponent<Motion>().SetNewPos(pos[1] + new Vector2(-8.9f, 0.6f));
            }
            else if (GameData.instance().isiPhoneX())
            {
                finger.GetComponent<Motion>().SetStartPos(pos[1] + new Vector2(-6.17f, 0.4f));
            }
            else
            {
                finger.GetComponent<Motion>().SetNewPos(pos[1] + new Vector2(-8.1f, 0.6f));
            }

        }
    }

    void NewbieDestroy()
    {
        Newbie.gameObject.SetActive(false);
    }
    void HideNewbieFinger()
    {
        GameObject finger = GameObject.Find("NiebieFinger").gameObject;
        // Stop ends any iTween on the finger, including the looping bob from ShowFingerOnHint,
        // before the fade starts.
        iTween.Stop(finger);
        iTween.FadeTo(finger, iTween.Hash("alpha", 0.0f));
    }
    void ShowFingerOnHint()
    {
        GameObject finger = GameObject.Find("NiebieFinger").gameObject;
        // Placed 0.2 above the hint button, then moved down 0.2 and back in a ping-pong loop, so
        // it bobs between the two heights.
        finger.transform.position = TipBtn.transform.position + new Vector3(0, 0.2f, 0);
        iTween.FadeTo(finger, iTween.Hash("alpha", 1.0f));
        iTween.MoveAdd(finger, iTween.Hash("amount", new Vector3(0, -0.2f, 0), "looptype", iTween.LoopType.pingPong));
    }
    void HideFingerOnHint()
    {
        GameObject finger = GameObject.Find("NiebieFinger");
        // The finger may already be gone; the check makes a later call do nothing.
        if (finger)
        {
            iTween.FadeTo(finger, iTween.Hash("alpha", 0.0f));
            finger.GetComponent<Motion>().DestorySelf();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<Main>().isGameStart)
        {
            // Refreshes the hint counter each frame during play. 999 is read as unlimited: the
            // count text is cleared and the infinity image shown instead.
            if (GameData.instance().pd.tips != 999)
            {
                InfiniteImg.gameObject.SetActive(false);
                TipBtn.transform.FindChild("Text").GetComponent<Text>().text = GameData.instance().pd.tips.ToString();
            }
            else
            {
                
                InfiniteImg.gameObject.SetActive(true);
                TipBtn.transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
            }
        }

        // On Android the back key closes the first open overlay in this order: restart sheet,
        // settings, hint shop, PCTI dialog, remove-ads dialog, share dialog, skin panel. With none
        // open, Main.mode decides.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (isShowRestart)
                {
                    HideRestartSheet();
                }
                else if (isShowSetting)
                {
                    HideSetting();
                }
                else if (isShowHints)
                {
                    CloseShop();
                }
                else if (isShowPCTI)
                {
                    HidePCTI();
                }
                else if (isShowRemoveAds)
                {
                    CloseRemoveAdsDialog();
                }
                else if (isShowShooting)
                {
                    HideShootting();
                }
                else if (isShowSkin)
                {
                    HideSkin();
                }
                else if (GetComponent<Main>().mode == Main.PlayMode.Endless)
                {
                    GameObject.Find("Canvas/HellowWorld").GetComponent<HelloWorld>().BackToMenu();
                }
                else if (GetComponent<Main>().mode == Main.PlayMode.Advert)
                {
                    // In advert mode the menu is shown and, if a challenge had started, that mode
                    // is exited as well.
                    GameObject.Find("Canvas/HellowWorld").GetComponent<HelloWorld>().BackToMenu();

                    if (GetComponent<AdvertMode>().isStartChallenge)
                    {
                        GameObject.Find("Canvas/HellowWorld").GetComponent<HelloWorld>().ExitAdvertMode();
                    }
                }
                else if (GetComponent<Main>().mode == Main.PlayMode.None)
                {
                    // On the menu (mode None) the first press shows the toast and a second press
                    // while it is still active quits; the toast stays active about 1 s (0.75 s
                    // delay plus 0.25 s fade).
                    if (toast.activeSelf)
                    {
                        GetComponent<ExternalManager>().AndroidQuitGame();
                    }
                    else
                    {
                        showToast();
                    }

                }
            }
        }
    }

    void showToast()
    {
        toast.gameObject.SetActive(true);

        // Text and image alphas are reset to 1 because the previous toast left both faded to 0.
        Color color = toast.GetComponentInChildren<Text>().color;
        color.a = 1.0f;
        toast.GetComponentInChildren<Text>().color = color;

        color = toast.GetComponentInChildren<Image>().color;
        color.a = 1.0f;
        toast.GetComponentInChildren<Image>().color = color;

        toast.GetComponentInChildren<Text>().DOFade(0, 0.25f).SetDelay(0.75f);
        // Only the image tween's completion deactivates the toast; both tweens share the same
        // timing.
        toast.GetComponentInChildren<Image>().DOFade(0, 0.25f).SetDelay(0.75f).OnComplete(ToastDisable);
    }

    void ToastDisable()
    {
        toast.gameObject.SetActive(false);
    }
    //---------------------------------------------------------------------
    //  Setting Panel
    public void ShowSetting()
    {
        // Settings open only during play in Endless mode; elsewhere the call does nothing.
        if (GetComponent<Main>().isGameStart && GetComponent<Main>().mode == Main.PlayMode.Endless)
        {
            isShowSetting = true;
            GetComponent<Main>().isGameStart = false;
            // The settings screen lies below the play area: the camera moves to y -12.3 over 1 s,
            // and PageView is pointed at SettingScene with horizontal paging so its pages can be
            // swiped.
            iTween.MoveTo(Camera.main.gameObject, iTween.Hash("y", -12.3f, "time", 1.0f));
            GameObject.Find("FingerGestures").GetComponent<PageView>().isAble = true;
            GameObject.Find("FingerGestures").GetComponent<PageView>().Content = GameObject.Find("Canvas/SettingScene");
            GameObject.Find("FingerGestures").GetComponent<PageView>().isPage = true;
            GameObject.Find("FingerGestures").GetComponent<PageView>().isXAxis = true;
        }
    }
    public void HideSetting()
    {
        // Unlike ShowSetting there is no guard: it always resumes play and moves the camera back
        // to y 0.
        isShowSetting = false;
        GetComponent<Main>().isGameStart = true;
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("y", 0.0f, "time", 1.0f));
        GameObject.Find("FingerGestures").GetComponent<PageView>().isAble = false;
    }

    //---------------------------------------------------------------------
    // Instruction Panel
    public void HideTipsInstruction()
    {
        if (isHintInstruction)
        {
            GetComponent<Main>().isGameStart = true;
            isHintInstruction = false;
            HintInstruction.transform.FindChild("bg").GetComponent<Image>().DOFade(0.0f, 0.5f);

            HintInstruction.transform.FindChild("tip").GetComponent<Image>().DOFade(0.0f, 0.5f);
            HintInstruction.transform.FindChild("tip").DOLocalMoveY(0, 0.5f);

            HintInstruction.transform.FindChild("CloseBtn").localScale = Vector3.zero;
            // HideIns, which deactivates the panel, hangs on the close button's 0.5 s tween, the
            // same length as the other tweens here.
            HintInstruction.transform.FindChild("CloseBtn").DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(HideIns);

            HintInstruction.transform.FindChild("LINE").transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
            HintInstruction.transform.FindChild("LINE2").transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBack);

            HintInstruction.transform.FindChild("Title").DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBounce);
            HintInstruction.transform.FindChild("Image").DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
            HintInstruction.transform.FindChild("Image").DORotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.InBack);



        }
    }
    void HideIns()
    {
        HintInstruction.gameObject.SetActive(false);
    }

    //---------------------------------------------------------------------
    //Normal Func

    public void ShowTips()
    {
        // Hints work only during play. With hints left, Main.Showtips reports whether a hint was
        // shown, and only then is one spent; the value 999 is never decremented.
        if (GetComponent<Main>().isGameStart)
        {
            if (GameData.instance().pd.tips > 0)
            {
                if (GetComponent<Main>().Showtips())
                {
                    if (GameData.instance().pd.tips != 999)
                    {
                        GameData.instance().pd.tips--;
                    }

                    // At level 2 the guiding finger is removed after the first hint used.
                    if (GameData.instance().pd.level == 2 && GameObject.Find("NiebieFinger"))
                    {
                        HideFingerOnHint();
                    }
                }
                else
                {
                    // When no hint could be shown, the button is put back at this device's layout
                    // position, its iTweens stopped and a 0.5 s shake played; the reset keeps an
                    // interrupted shake from leaving it offset.
                    if (GameData.instance().isiPad())
                    {
                        TipBtn.transform.localPosition = new Vector3(375, 530, 0);
                    }
                    else if (GameData.instance().isiPhoneX())
                    {
                        TipBtn.transform.localPosition = new Vector3(230, 490, 0);
                    }
                    else
                    {
                        TipBtn.transform.localPosition = new Vector3(270, 530, 0);
                    }

                    iTween.Stop(TipBtn.gameObject);
                    iTween.ShakePosition(TipBtn.gameObject, iTween.Hash("amount", new Vector3(0.07f, 0.07f, 0), "time", 0.5f));
                }
            }
            else
            {
                // Out of hints: the shop opens and play pauses until CloseShop.
                isShowHints = true;
                GetComponent<Main>().isGameStart = false;
                ShopScene.gameObject.SetActive(true);

                // Only the watch button is shown; InfiniteBtn is deactivated, yet its tweens below
                // still run on it.
                InfiniteBtn.gameObject.SetActive(false);
                GetHint15Btn.gameObject.SetActive(false);

                WatchBtn.gameObject.transform.localPosition = new Vector3(0, -110, 0);
                WatchBtn.gameObject.SetActive(true);

                WatchBtn.transform.localScale = Vector3.zero;
                InfiniteBtn.transform.localScale = Vector3.zero;

                WatchBtn.transform.DOLocalMoveY(-110, 0.35f).SetEase(Ease.OutBack).SetDelay(0.2f);
                InfiniteBtn.transform.DOLocalMoveY(-110, 0.35f).SetEase(Ease.OutBack).SetDelay(0.35f);
                WatchBtn.transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).SetDelay(0.2f);
                InfiniteBtn.transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).SetDelay(0.35f);

                Color color = CloseShopBtn.GetComponent<Image>().color;
                color.a = 0.5f;
                // The backdrop button stays disabled until its 1 s fade to half alpha ends and
                // closeshopable enables it, so the shop cannot be dismissed mid-animation.
                CloseShopBtn.GetComponent<Button>().enabled = false;
                CloseShopBtn.GetComponent<Image>().DOColor(color, 1.0f).OnComplete(closeshopable);

                ShopScene.transform.FindChild("Title").transform.localScale = Vector3.zero;
                ShopScene.transform.FindChild("Title").DOScale(Vector3.one, 1.0f).SetEase(Ease.OutBack);

                ShopScene.transform.FindChild("LINE").transform.localScale = new Vector3(0.0f, 1, 0);
                ShopScene.transform.FindChild("LINE").DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.3f);

                ShopScene.transform.FindChild("Image").transform.localScale = Vector3.zero;
                // The isiPad layout stretches the image to 1.4 in y.
                if (GameData.instance().isiPad())
                {
                    ShopScene.transform.FindChild("Image").DOScale(new Vector3(1, 1.4f, 0), 0.5f).SetEase(Ease.OutBack);
                }
                else
                {
                    ShopScene.transform.FindChild("Image").DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
                }

                ShopScene.transform.FindChild("Image").DORotate(new Vector3(0, 0, 90), 0.5f).SetEase(Ease.OutBack);

                // Text colour for disabled buttons: white at alpha 0.25.
                Color DC = new Color();
                DC.r = DC.g = DC.b = 1.0f;
                DC.a = 0.25f;
                // Offline, both purchase buttons are disabled and greyed and the PCTIText label
                // fades in.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    WatchBtn.GetComponent<Button>().interactable = false;
                    WatchBtn.GetComponentInChildren<Text>().color = DC;
                    InfiniteBtn.GetComponent<Button>().interactable = false;
                    InfiniteBtn.GetComponentInChildren<Text>(true).color = DC;
                    ShopScene.transform.FindChild("PCTIText").GetComponent<Text>().DOFade(1, 0.35f);

                }
                else
                {
                    ShopScene.transform.FindChild("PCTIText").GetComponent<Text>().DOFade(0, 0.35f);
                    // The unlimited-hint purchase is enabled only when the store listener holds a
                    // product table; its label then takes the SM_HINTS entry.
                    Dictionary<string, string> products = GameObject.Find("ShopListener").GetComponent<ShopListener>().productsDict;
                    if (products != null)
                    {
                        InfiniteBtn.GetComponent<Button>().interactable = true;
                        InfiniteBtn.GetComponentInChildren<Text>(true).color = Color.white;
                        string text = string.Empty;
                        products.TryGetValue("SM_HINTS", out text);
                        if (text != string.Empty)
                        {
                            ShopScene.transform.FindChild("InfiniteBtn/Text").GetComponent<Text>().text = text;
                        }
                    }
                    else
                    {
                        InfiniteBtn.GetComponent<Button>().interactable = false;
                        InfiniteBtn.GetComponentInChildren<Text>(true).color = DC;
                    }
                    // The watch button reflects whether a rewarded advert is ready when the shop
                    // opens; it is not rechecked afterwards.
                    if (GetComponent<AdsManager>().IsReadyIncentivizeAds())
                    {
                        WatchBtn.GetComponent<Button>().interactable = true;
                        WatchBtn.GetComponentInChildren<Text>().color = Color.white;
                    }
                    else
                    {
                        WatchBtn.GetComponent<Button>().interactable = false;
                        WatchBtn.GetComponentInChildren<Text>().color = DC;
                    }
                }
            }
        }
    }
    public void CloseShop()
    {
        isShowHints = false;
        
        // Play resumes at once while the shop animates out.
        GetComponent<Main>().isGameStart = true;
        ShopScene.transform.FindChild("PCTIText").GetComponent<Text>().DOFade(0, 0.5f);
        WatchBtn.transform.DOLocalMoveY(-200, 0.35f).SetEase(Ease.InBack).SetDelay(0.15f);
        InfiniteBtn.transform.DOLocalMoveY(-200, 0.35f).SetEase(Ease.InBack);
        WatchBtn.transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack).SetDelay(0.15f);
        InfiniteBtn.transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack);
        ShopScene.transform.FindChild("Title").DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack);
        ShopScene.transform.FindChild("LINE").DOScale(new Vector3(0, 1, 0), 0.35f).SetEase(Ease.InBack);
        Color color = CloseShopBtn.GetComponent<Image>().color;
        color.a = 0.0f;
        // The backdrop fades over 0.5 s after a 0.5 s delay, and HideShopBG deactivates the shop
        // when it ends, about 1 s after the call; the button is disabled so a second tap cannot
        // restart the close.
        CloseShopBtn.GetComponent<Image>().DOColor(color, 0.5f).OnComplete(HideShopBG).SetDelay(0.5f);
        CloseShopBtn.GetComponent<Button>().enabled = false;
        ShopScene.transform.FindChild("Image").DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack).SetDelay(0.2f);
        ShopScene.transform.FindChild("Image").DORotate(new Vector3(0, 0, 0), 0.35f).SetEase(Ease.InBack).SetDelay(0.2f);

        // GetHint15Btn appears only after a reward or purchase; it is shrunk only if visible.
        if (GetHint15Btn.gameObject.activeSelf)
        {
            GetHint15Btn.gameObject.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
        }
    }

    void HideShopBG()
    {
        ShopScene.gameObject.SetActive(false);
    }
    void closeshopable()
    {
        CloseShopBtn.GetComponent<Button>().enabled = true;
    }
    //---------------------------------------------------------------------
    // NextLevel
    void NextBtnActiveFalse()
    {
        NextBtn.gameObject.SetActive(false);
        GCBtn.gameObject.SetActive(false);
    }

    public void NextLevel()
    {
        // Both buttons are disabled first so a second tap during the slide cannot advance twice.
        // They slide to y -666, where ShowNextBtn starts them, and are deactivated when the GC
        // button's tween ends.
        NextBtn.GetComponent<Button>().enabled = false;
        GCBtn.GetComponent<Button>().enabled = false;
        NextBtn.transform.DOLocalMove(new Vector3(0, -666, 0), 0.5f);
        GCBtn.transform.DOLocalMove(new Vector3(-200, -666, 0), 0.5f).SetDelay(0.1f).OnComplete(NextBtnActiveFalse);
        // Finishing the tutorial level fades its overlay and hides it 0.5 s later. CancelInvoke
        // clears every pending Invoke on this component, and it runs before showLevel is
        // scheduled, so that call survives.
        if (GameData.instance().pd.level == 0)
        {
            Image right = Newbie.gameObject.transform.FindChild("bg").gameObject.GetComponent<Image>();
            right.gameObject.SetActive(true);
            right.DOFade(0.0f, 0.5f);
            CancelInvoke();
            Invoke("NewbieDestroy", 0.5f);
        }
        GetComponent<Main>().ShowFlower();

        // The level bar sequence starts 2.8 s later, after Main.ShowFlower.
        Invoke("showLevel", 2.8f);
    }

    void showLevel()
    {
        // Main.NextLevel runs first, so levelnumber below reads pd.level as it stands after that
        // call.
        GetComponent<Main>().NextLevel();
        LevelBar.gameObject.SetActive(true);
        LevelBar.transform.position = new Vector3(0, 0.8f, 10);

        levelnumber();

        // A pen sprite appears, tinted with a colour from EqualVisual0 picked by the int
        // Random.Range(0, 7), i.e. index 0 to 6. It grows from zero at x -2.65 and, after 1 s,
        // runs to x 2.65; pentrack is called when the growth ends.
        GameObject pen = new GameObject();
        pen.name = "pen";
        pen.AddComponent<SpriteRenderer>().sprite = penSp;
        pen.GetComponent<SpriteRenderer>().color = GameObject.Find("EqualVisual0").GetComponent<EqualVisual>().Color[Random.Range(0, 7)];
        pen.transform.position = new Vector3(-2.65f, 0.8f, 10);
        pen.transform.localScale = Vector3.zero;
        iTween.ScaleTo(pen, iTween.Hash("scale", Vector3.one, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "pentrack", "oncompletetarget", gameObject));


        iTween.MoveTo(pen, iTween.Hash("x", 2.65f, "easetype", iTween.EaseType.easeInExpo, "delay", 1.0f));

    }
    void pentrack()
    {
        // Track colour is the camera background scaled by 0.9 in each channel at full alpha, e.g.
        // (0.5, 0.6, 0.7) gives (0.45, 0.54, 0.63).
        Color color = new Color();
        color.r = Camera.main.backgroundColor.r * 0.9f;
        color.g = Camera.main.backgroundColor.g * 0.9f;
        color.b = Camera.main.backgroundColor.b * 0.9f;
        color.a = 1;

        // start_pen marks the starting point at z 11, one unit behind the pen at z 10.
        GameObject start_pen = new GameObject();
        start_pen.name = "start_pen";
        start_pen.AddComponent<SpriteRenderer>().sprite = penSp;
        start_pen.GetComponent<SpriteRenderer>().color = color;
        start_pen.transform.position = new Vector3(-2.65f, 0.8f, 11);


        GameObject track = new GameObject();
        track.name = "track";
        track.AddComponent<SpriteRenderer>().sprite = trackSp;
        track.GetComponent<SpriteRenderer>().color = color;
        track.transform.position = new Vector3(-2.65f, 0.8f, 11);
        // The track grows to x scale 106 in 0.97 s with the same expo-in easing as the pen's run,
        // so it follows the pen; trackbackground is called when it ends.
        iTween.ScaleTo(track, iTween.Hash("x", 106f, "time", 0.97f, "easetype", iTween.EaseType.easeInExpo, "oncomplete", "trackbackground", "oncompletetarget", gameObject));
    }
    void trackbackground()
    {
        Color color = new Color();
        color.r = Camera.main.backgroundColor.r * 0.9f;
        color.g = Camera.main.backgroundColor.g * 0.9f;
        color.b = Camera.main.backgroundColor.b * 0.9f;
        color.a = 1;

        // The start marker and growing track are swapped for one full-length sprite centred at x
        // -0.22, which fades out over 0.5 s and is then destroyed by destroyTrack.
        Destroy(GameObject.Find("start_pen"));
        Destroy(GameObject.Find("track"));
        GameObject trackbackground = new GameObject();
        trackbackground.name = "trackbackground";
        trackbackground.AddComponent<SpriteRenderer>().sprite = trackBGSp;
        trackbackground.GetComponent<SpriteRenderer>().color = color;
        trackbackground.transform.position = new Vector3(-0.22f, 0.8f, 11);

        iTween.FadeTo(trackbackground, iTween.Hash("alpha", 0f, "time", 0.5f, "oncomplete", "destroyTrack", "oncompletetarget", gameObject));

        // The bar and pen slide 10 units left over 1.9 s after 0.2 s, and the pen is destroyed
        // when its slide ends; these lookups by name expect exactly one object called pen.
        iTween.MoveAdd(LevelBar, iTween.Hash("islocal", true, "x", -10f, "time", 1.9f, "delay", 0.2f, "easetype", iTween.EaseType.easeInCirc));
        iTween.MoveAdd(GameObject.Find("pen"), iTween.Hash("x", -10f, "time", 1.9f, "delay", 0.2f, "easetype", iTween.EaseType.easeInCirc,
            "oncomplete", "destroyPen", "oncompletetarget", gameObject));

        GetComponent<ExternalManager>().HapticFeedback();

        // The next level is built while the bar is still sliding away.
        BuildNextLevel();
    }
    void destroyPen()
    {
        Destroy(GameObject.Find("pen"));
    }
    void destroyTrack()
    {
        Destroy(GameObject.Find("trackbackground"));
    }
    void levelnumber()
    {
        // Both numbers take the camera background colour.
        Color color = Camera.main.backgroundColor;
        LevelBar.transform.FindChild("level").GetComponent<NumberTool>().setDynamicNumber(GameData.instance().pd.level);
        LevelBar.transform.FindChild("next").GetComponent<NumberTool>().setDynamicNumber(GameData.instance().pd.level + 1);
        LevelBar.transform.FindChild("next").GetComponent<NumberTool>().setColorOfNumber(color);
        LevelBar.transform.FindChild("level").GetComponent<NumberTool>().setColorOfNumber(color);
    }
    void hideLevel()
    {
        LevelBar.gameObject.SetActive(false);
    }

    void BuildNextLevel()
    {
        // The play GUI is revealed 1 s after Main.Middle is called.
        Invoke("ShowPlayGUI", 1.0f);
        GetComponent<Main>().Middle();

    }
    void ShowPlayGUI()
    {
        // Buttons return in stages by level: share, settings and skin once pd.level is above 2,
        // the hint button above 1, the level label above 0.
        if (GameData.instance().pd.level > 2)
        {
            ShareBtn.gameObject.SetActive(true);
            SettingBtn.gameObject.SetActive(true);
            SkinBtn.gameObject.SetActive(true);

            ShareBtn.GetComponent<Image>().DOFade(1.0f, 1.0f);
            SettingBtn.GetComponent<Image>().DOFade(1.0f, 1.0f);
            SkinBtn.GetComponent<Image>().DOFade(1.0f, 1.0f);
        }
        if (GameData.instance().pd.level > 1)
        {
            TipBtn.gameObject.SetActive(true);
            if (TipBtn.transform.FindChild("Text"))
            {
                TipBtn.transform.FindChild("Text").GetComponent<Text>().DOFade(1.0f, 1.0f);
            }
            if (TipBtn.transform.FindChild("InfiniteICON"))
            {
                TipBtn.transform.FindChild("InfiniteICON").GetComponent<Image>().DOFade(1.0f, 1.0f);
            }
            TipBtn.GetComponent<Image>().DOFade(1.0f, 1.0f);
        }
        if (GameData.instance().pd.level > 0)
        {
            LevelNumber.text = (GameData.instance().pd.level + 1).ToString();
            LevelNumber.GetComponent<Text>().DOFade(1, 1);
            GameObject.Find("Canvas/PlayScene/LevelUI").GetComponent<Image>().DOFade(1, 1);
            GameObject.Find("Canvas/PlayScene/LevelUI/LvText").GetComponent<Text>().DOFade(1, 1);
        }

        // At level 2, while firstHint is 1, the finger points at the hint button; ShowNextBtn
        // clears firstHint when that level ends.
        if (GameData.instance().pd.level == 2 && GameData.instance().pd.firstHint == 1)
        {

            ShowFingerOnHint();
        }
        // Play resumes only after the staged reveal has been started.
        GetComponent<Main>().isGameStart = true;
    }

    public void ShowNextBtn()
    {
        // The slide-in runs only if the button is not already active, so repeated calls do not
        // restart it. It moves from y -666 to -456, raised 60 when a banner shows: -396.
        if (!NextBtn.gameObject.activeSelf)
        {
            float banneroffset = 0;
            if (GetComponent<AdsManager>().isShowBanner)
            {
                banneroffset = 60.0f;
            }
            NextBtn.gameObject.SetActive(true);
            NextBtn.GetComponent<Button>().enabled = true;
            NextBtn.transform.localPosition = new Vector3(0, -666, 0);
            NextBtn.transform.DOLocalMove(new Vector3(0, -456 + banneroffset, 0), 0.5f);
            // Once pd.level is above 2 and GCLoaded has been called, a banner advert is requested
            // and GCBtn slides in at x -200 after 0.1 s. The banner offset was read before this
            // request, so it reflects the banner state on entry.
            if (GameData.instance().pd.level > 2 && isGCLoaded)
            {
                GetComponent<AdsManager>().ShowBannerAds();
                GCBtn.gameObject.SetActive(true);
                GCBtn.GetComponent<Button>().enabled = true;
                GCBtn.transform.localPosition = new Vector3(-200, -666, 0);
                GCBtn.transform.DOLocalMove(new Vector3(-200, -456 + banneroffset, 0), 0.5f).SetDelay(0.1f);
            }
        }

        // The level is over: play stops and the HUD fades out over 1 s.
        GetComponent<Main>().isGameStart = false;

        TipBtn.GetComponent<Image>().DOFade(0.0f, 1.0f);
        if (TipBtn.transform.FindChild("Text"))
        {
            TipBtn.transform.FindChild("Text").GetComponent<Text>().DOFade(0.0f, 1.0f);
        }
        if (TipBtn.transform.FindChild("InfiniteICON"))
        {
            TipBtn.transform.FindChild("InfiniteICON").GetComponent<Image>().DOFade(0.0f, 1.0f);
        }
        ShareBtn.GetComponent<Image>().DOFade(0.0f, 1.0f);
        SettingBtn.GetComponent<Image>().DOFade(0.0f, 1.0f);
        SkinBtn.GetComponent<Image>().DOFade(0.0f, 1.0f);
        GameObject.Find("Canvas/PlayScene/LevelUI/LvText").GetComponent<Text>().DOFade(0, 1);
        GameObject.Find("Canvas/PlayScene/LevelUI").GetComponent<Image>().DOFade(0, 1);
        LevelNumber.GetComponent<Text>().DOFade(0, 1);
        // The tutorial finger goes at level 0; at level 2 the hint finger goes and firstHint is
        // cleared and saved, so the pointer is not shown again.
        if (GameData.instance().pd.level == 0)
        {
            HideNewbieFinger();
        }

        if (GameData.instance().pd.level == 2)
        {
            HideFingerOnHint();
            GameData.instance().pd.firstHint = 0;
            GameData.instance().savePlayerData();
        }

        Debug.Log("dev:当前关卡" + (GameData.instance().pd.level + 1));
        Debug.Log("dev:当前关卡" + GetComponent<Transfer>().js.rate);
        // Interstitials follow the displayed number: with js.rate 5, levels shown as 5, 10, 15
        // trigger one 1 s later. Otherwise, online, every eighth displayed level (8, 16, ...)
        // opens the promotion dialog; a level matching both gets only the interstitial.
        if ((GameData.instance().pd.level + 1) % GetComponent<Transfer>().js.rate == 0)
        {
            Invoke("ShowInterstitialAds", 1.0f);
        }
        else if ((GameData.instance().pd.level + 1) %  8  == 0 && Application.internetReachability != NetworkReachability.NotReachable )
        {
            ShowPromotionDialog();
        }
    }
    void ShowInterstitialAds()
    {
        // A switch read from the Transfer on the object named Script: adverts show only when ad_on
        // is exactly "ON".
        if (GameObject.Find("Script").GetComponent<Transfer>().js.ad_on == "ON")
        {
            GetComponent<AdsManager>().ShowInterstitialAds();
        }
    }
    //---------------------------------------------------------------------
    // Watch AD

    public void WatchADForSkin(int id)
    {
        skinid = id;
        GetComponent<AdsManager>().ShowIncentivizeAds(GetADForSkinReward, WatchADForSkinFail);
    }

    void GetADForSkinReward()
    {
        // The reward applies the skin, marks it unlocked with 0 in skinlock, then highlights it;
        // the panel counts from 1, hence skinid + 1.
        GameObject.Find("EV_Stage").GetComponent<StageSet>().ChangeSkin(skinid);
        GameData.instance().pd.skinlock[skinid] = 0;
        ChooseSkin(skinid + 1);
        HideSkin();
        GameObject.Find("Audio/button_2").GetComponent<AudioSource>().Play();
        GameData.instance().savePlayerData();
    }
    void WatchADForSkinFail()
    {
    }


    public void WatchAD()
    {
        // The shop's close button is disabled while the advert runs; both outcomes re-enable it
        // through CloseBtnb.
        CloseShopBtn.GetComponent<Button>().enabled = false;
        GetComponent<AdsManager>().ShowIncentivizeAds(GetADReward, WatchADFail);
    }

    void GetADReward()
    {
        // Adds 3 hints and swaps the purchase buttons for GetHint15Btn with the Tips5Sp sprite.
        GameData.instance().pd.tips = GameData.instance().pd.tips + 3;
        GetHint15Btn.gameObject.SetActive(true);
        GetHint15Btn.gameObject.transform.localScale = Vector3.zero;
        GetHint15Btn.gameObject.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        GetHint15Btn.GetComponent<Image>().sprite = Tips5Sp;
        InfiniteBtn.gameObject.SetActive(false);
        WatchBtn.gameObject.SetActive(false);
        StartCoroutine(CloseBtnb());
    }

    void WatchADFail()
    {
        StartCoroutine(CloseBtnb());
    }

    IEnumerator CloseBtnb()
    {
        // Waits one frame, so the button is re-enabled in the frame after the callback rather than
        // inside it.
        yield return 0;
        CloseShopBtn.GetComponent<Button>().enabled = true;
    }


    public void PurchaseHint15Complete()
    {
        // Shows the same result button as the advert reward, with the unlimited sprite; the hint
        // count is not changed here.
        GetHint15Btn.gameObject.SetActive(true);
        GetHint15Btn.gameObject.transform.localScale = Vector3.zero;
        GetHint15Btn.gameObject.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        GetHint15Btn.GetComponent<Image>().sprite = TipsInfiniteSp;
        InfiniteBtn.gameObject.SetActive(false);
        WatchBtn.gameObject.SetActive(false);
    }

    public void ShoottingScreen()
    {
        Debug.Log("dev :截图");
        // The capture runs in a coroutine because ReadPixels has to wait until the frame has
        // finished rendering.
        StartCoroutine(Shootting());
    }

    void ShowShootting()
    {
        // Needs shoottingTexture from CaptureScreenshot, matching the current screen size, since
        // the preview sprite covers the full screen rect.
        isShowShooting = true;
        GameObject fb = ShareDiglog.gameObject.transform.FindChild("FBButton").gameObject;
        GameObject twitter = ShareDiglog.gameObject.transform.FindChild("TwitterButton").gameObject;
        GameObject weibo = ShareDiglog.gameObject.transform.FindChild("WeiboButton").gameObject;

        // For languages other than the two Chinese ones, WeiboButton is moved to local (0, 0,
        // -100) and FBButton and TwitterButton sit side by side at y -236; for Chinese it is the
        // reverse, with WeiboButton alone at x 0.
        if (GameData.instance().lanData.type != LanguageData.LanType.Chinese && GameData.instance().lanData.type != LanguageData.LanType.ChineseT)
        {
            weibo.transform.localPosition = new Vector3(0, 0, -100);

            fb = ShareDiglog.gameObject.transform.FindChild("FBButton").gameObject;
            twitter = ShareDiglog.gameObject.transform.FindChild("TwitterButton").gameObject;
            fb.transform.localPosition = new Vector3(100, -236, 0);
            twitter.transform.localPosition = new Vector3(-100, -236, 0);
        }
        else
        {
            fb = ShareDiglog.gameObject.transform.FindChild("FBButton").gameObject;
            twitter = ShareDiglog.gameObject.transform.FindChild("TwitterButton").gameObject;
            fb.transform.localPosition = new Vector3(0, 0, -100);
            twitter.transform.localPosition = new Vector3(0, 0, -100);
            weibo = ShareDiglog.gameObject.transform.FindChild("WeiboButton").gameObject;
            weibo.transform.localPosition = new Vector3(0, -236, 0);
        }


        Sprite presprite = Sprite.Create(shoottingTexture, new Rect(0, 0, Screen.width, Screen.height), new Vector2(0.5f, 0.5f));
        GameObject picture = ShareDiglog.gameObject.transform.FindChild("picture").gameObject;
        GameObject pictureEdge = ShareDiglog.gameObject.transform.FindChild("pictureEdge").gameObject;
        GameObject weiboButton = ShareDiglog.gameObject.transform.FindChild("Button").gameObject;

        // On the isiPad layout the picture starts 1.33 wide and shrinks to 0.375 by 0.3; elsewhere
        // it starts at 1 and shrinks evenly to 0.3. In both cases it moves up to y 113.
        if (GameData.instance().isiPad())
        {
            picture.transform.localScale = new Vector3(1.33f, 1, 1);
            pictureEdge.transform.localScale = new Vector3(1.33f, 1, 1);
        }
        else
        {
            picture.transform.localScale = new Vector3(1, 1, 1);
            pictureEdge.transform.localScale = new Vector3(1, 1, 1);
        }

        picture.GetComponent<Image>().sprite = presprite;
        picture.transform.position = Vector3.zero;
        pictureEdge.transform.position = Vector3.zero;

        if (GameData.instance().isiPad())
        {
            picture.transform.DOScale(new Vector3(0.375f, 0.3f, 1.0f), 0.5f).SetEase(Ease.InBack);
            pictureEdge.transform.DOScale(new Vector3(0.37f, 0.3f, 1.0f), 0.5f).SetEase(Ease.InBack);
        }
        else
        {
            picture.transform.DOScale(0.3f, 0.5f).SetEase(Ease.InBack);
            pictureEdge.transform.DOScale(0.3f, 0.5f).SetEase(Ease.InBack);
        }
        picture.transform.DOLocalMoveY(113, 0.5f).SetEase(Ease.InBack);
        pictureEdge.transform.DOLocalMoveY(113, 0.5f).SetEase(Ease.InBack);

        fb.transform.localScale = Vector3.zero;
        twitter.transform.localScale = Vector3.zero;
        weibo.transform.localScale = Vector3.zero;

        // The share buttons pop in staggered at 0.5, 0.6 and 0.7 s.
        twitter.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.5f);
        fb.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.6f);
        weibo.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.7f);

        weiboButton.transform.localPosition = new Vector3(0, -620, 0);
        weiboButton.transform.DOLocalMoveY(-432, 1.0f).SetEase(Ease.OutCubic).SetDelay(0.5f);
        ShareDiglog.gameObject.SetActive(true);

        ShareDiglog.gameObject.transform.FindChild("LINE").transform.localScale = new Vector3(0.0f, 1, 0);
        ShareDiglog.gameObject.transform.FindChild("LINE1").transform.localScale = new Vector3(0.0f, 1, 0);
        ShareDiglog.gameObject.transform.FindChild("LINE").transform.DOScale(Vector3.one, 1.0f).SetEase(Ease.OutBack).SetDelay(0.5f);
        // The Background and picture buttons, which dismiss the dialog, become clickable only when
        // LINE1's 1 s tween ends, 1.5 s after opening.
        ShareDiglog.gameObject.transform.FindChild("LINE1").transform.DOScale(Vector3.one, 1.0f).SetEase(Ease.OutBack).SetDelay(0.5f).OnComplete(AbleCloseShare);
        ShareDiglog.gameObject.transform.FindChild("Title").transform.localScale = Vector3.zero;
        ShareDiglog.gameObject.transform.FindChild("Title").DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.35f);


        // Offline, all three share buttons are disabled and PCTIText is faded in.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShareDiglog.transform.FindChild("PCTIText").GetComponent<Text>().DOFade(1, 1.0f).SetDelay(0.25f);
            fb.GetComponent<Button>().interactable = false;
            weibo.GetComponent<Button>().interactable = false;
            twitter.GetComponent<Button>().interactable = false;
        }
        else
        {
            fb.GetComponent<Button>().interactable = true;
            weibo.GetComponent<Button>().interactable = true;
            twitter.GetComponent<Button>().interactable = true;
        }
    }
    void AbleCloseShare()
    {
        ShareDiglog.transform.FindChild("Background").GetComponent<Button>().interactable = true;
        ShareDiglog.transform.FindChild("picture").GetComponent<Button>().interactable = true;
    }
    IEnumerator Shootting()
    {
        yield return new WaitForEndOfFrame();
        CaptureScreenshot(new Rect(0, 0, Screen.width, Screen.height));

    }

    public void HideShootting()
    {
        // Closing reverses the opening: the dismiss buttons are disabled at once, the picture
        // returns to full size at y 0 over 0.75 s, and HideS then deactivates the dialog and
        // resumes play.
        isShowShooting = false;
        GameObject picture = ShareDiglog.gameObject.transform.FindChild("picture").gameObject;
        GameObject pictureEdge = ShareDiglog.gameObject.transform.FindChild("pictureEdge").gameObject;

        GameObject fb = ShareDiglog.gameObject.transform.FindChild("FBButton").gameObject;
        GameObject twitter = ShareDiglog.gameObject.transform.FindChild("TwitterButton").gameObject;
        GameObject weibo = ShareDiglog.gameObject.transform.FindChild("WeiboButton").gameObject;
        GameObject weiboButton = ShareDiglog.gameObject.transform.FindChild("Button").gameObject;

        if (GameData.instance().isiPad())
        {
            picture.transform.DOScale(new Vector3(1.33f, 1.0f, 1.0f), 0.75f).SetEase(Ease.InBack);
            pictureEdge.transform.DOScale(new Vector3(1.33f, 1.0f, 1.0f), 0.75f).SetEase(Ease.InBack);
        }
        else
        {
            picture.transform.DOScale(1.0f, 0.75f).SetEase(Ease.InBack);
            pictureEdge.transform.DOScale(1.0f, 0.75f).SetEase(Ease.InBack);
        }

        picture.transform.DOLocalMoveY(0, 0.75f).SetEase(Ease.InBack);
        pictureEdge.transform.DOLocalMoveY(0, 0.75f).SetEase(Ease.InBack).OnComplete(HideS);



        twitter.transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack).SetDelay(0.3f);
        fb.transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack).SetDelay(0.15f);
        weibo.transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack);
        weiboButton.transform.DOLocalMoveY(-620, 0.5f).SetEase(Ease.InBack);

        ShareDiglog.transform.FindChild("Background").GetComponent<Button>().interactable = false;
        ShareDiglog.transform.FindChild("picture").GetComponent<Button>().interactable = false;
        ShareDiglog.gameObject.transform.FindChild("LINE").transform.DOScale(new Vector3(0.0f, 1, 0), 0.5f).SetEase(Ease.InBack);
        ShareDiglog.gameObject.transform.FindChild("LINE1").transform.DOScale(new Vector3(0.0f, 1, 0), 0.5f).SetEase(Ease.InBack);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShareDiglog.transform.FindChild("PCTIText").GetComponent<Text>().DOFade(0, 0.35f);
        }
    }

    void HideS()
    {
        ShareDiglog.gameObject.SetActive(false);
        GetComponent<Main>().isGameStart = true;
    }

    void CaptureScreenshot(Rect rect)
    {
        Debug.Log("dev :截图");
        // An RGB24 texture of the rect's size; ReadPixels copies from the screen and Apply uploads
        // the pixels before EncodeToPNG. The PNG overwrites the same screenshot.png on every
        // capture.
        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(rect.x, rect.y, rect.width, rect.height), 0, 0);
        tex.Apply();

        byte[] bytes = tex.EncodeToPNG();
        string path = Application.persistentDataPath + "/screenshot.png";
        System.IO.File.WriteAllBytes(path, bytes);
        // The texture is kept so ShowShootting can build a preview sprite from it; its size must
        // equal the screen size used there. The previous capture's texture is destroyed.
        Destroy(shoottingTexture);
        shoottingTexture = tex;

        Debug.Log("dev :截图2");

        // Right after capture, the translated share text with a link and the file path go to
        // ExternalManager.ShareApp.
        GetComponent<ExternalManager>().ShareApp(LeanLocalization.GetTranslationText("ShareText") + "https://www.taptap.com/app/49039", path);
        Debug.Log("dev :截图3");
    }
    public void ShareMsgToSocial(string platform)
    {
        // Reuses the file from the last capture; no new screenshot is taken here.
        string path = Application.persistentDataPath + "/screenshot.png";
        string msg = string.Empty;

        msg = LeanLocalization.GetTranslationText("ShareText") + " https://play.google.com/store/apps/details?id=com.elrivik.summation";

        // Platform names are matched exactly and case-sensitively; any other string goes to the
        // generic ShareApp.
        switch (platform)
        {
            case "Twitter":
                GetComponent<ExternalManager>().ShareTwitter(msg, path);
                break;

            case "Facebook":
                GetComponent<ExternalManager>().ShareFacebook(msg, path);
                break;

            case "Weibo":
                GetComponent<ExternalManager>().ShareWeibo(msg, path);
                break;

            default:
                GetComponent<ExternalManager>().ShareApp(msg, path);
                break;
        }
    }

    //---------------------------------------------------------------------
    // Mute Func
    public void MusicONOFF()
    {
        // Any value other than 1 becomes 1, so after a toggle mute is always 0 or 1.
        if (GameData.instance().pd.mute == 1)
        {
            GameData.instance().pd.mute = 0;
        }
        else
        {
            GameData.instance().pd.mute = 1;
        }
        // Saved before refreshing so the choice persists.
        GameData.instance().saveFileData();
        UpdateMusicUI();
    }

    public void UpdateMusicUI()
    {
        // Applies the setting to audio, then shows AudioBtn_2 while muted and AudioBtn_1
        // otherwise.
        GameData.instance().UpdateMusicAndSound();
        if (GameData.instance().pd.mute == 1)
        {
            GameObject.Find("SettingScene/Setting/SoundButton").GetComponent<Image>().sprite = AudioBtn_2;
        }
        else
        {
            GameObject.Find("SettingScene/Setting/SoundButton").GetComponent<Image>().sprite = AudioBtn_1;
        }
    }

    //Restore Function
    public void RestoreTransaction()
    {
        // Page swiping is turned off here; clsePCTI turns it back on when the PCTI dialog closes.
        GameObject.Find("FingerGestures").GetComponent<PageView>().isAble = false;
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GameObject.Find("ShopListener").GetComponent<ShopListener>().RestoreTransaction();
        }
        else
        {
            ShowPCTI();
        }
    }
    public void HidePCTI()
    {
        // The backdrop is disabled at once and fades out over 0.5 s after a 0.5 s delay; clsePCTI
        // then deactivates the dialog.
        GameObject PCTI_byutton = PCTI_Dialog.transform.FindChild("bgbutton").gameObject;
        Color color = PCTI_byutton.GetComponent<Image>().color;
        color.a = 0.0f;
        PCTI_byutton.GetComponent<Button>().enabled = false;
        PCTI_byutton.GetComponent<Image>().DOColor(color, 0.5f).OnComplete(clsePCTI).SetDelay(0.5f);

        PCTI_Dialog.transform.FindChild("PCTIText").GetComponent<Text>().DOFade(0, 0.5f);
        PCTI_Dialog.transform.FindChild("LINE").transform.DOScale(new Vector3(0.0f, 1, 0), 0.35f).SetEase(Ease.InBack);
        PCTI_Dialog.transform.FindChild("Image").transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack).SetDelay(0.2f);
        PCTI_Dialog.transform.FindChild("Image").transform.DORotate(new Vector3(0, 0, 0), 0.35f).SetEase(Ease.InBack).SetDelay(0.2f);
    }
    void ShowPCTI()
    {
        // isShowPCTI is set here and cleared by closePCTIAble when the 1 s backdrop fade-in ends,
        // so the back key reaches HidePCTI only during that second.
        isShowPCTI = true;
        PCTI_Dialog.SetActive(true);
        GameObject PCTI_byutton = PCTI_Dialog.transform.FindChild("bgbutton").gameObject;
        Color color = PCTI_byutton.GetComponent<Image>().color;
        color.a = 0.5f;
        // The backdrop is disabled until the fade-in ends, the same rule as the shop and the ads
        // dialogs.
        PCTI_byutton.GetComponent<Button>().enabled = false;
        PCTI_byutton.GetComponent<Image>().DOColor(color, 1.0f).OnComplete(closePCTIAble);

        PCTI_Dialog.transform.FindChild("PCTIText").GetComponent<Text>().DOFade(1, 0.35f);
        PCTI_Dialog.transform.FindChild("LINE").transform.localScale = new Vector3(0.0f, 1, 0);
        PCTI_Dialog.transform.FindChild("LINE").transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.3f);

        PCTI_Dialog.transform.FindChild("Image").transform.localScale = Vector3.zero;
        if (GameData.instance().isiPad())
        {
            PCTI_Dialog.transform.FindChild("Image").DOScale(new Vector3(1, 1.4f, 0), 0.5f).SetEase(Ease.OutBack);
        }
        else
        {
            PCTI_Dialog.transform.FindChild("Image").DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        }

        PCTI_Dialog.transform.FindChild("Image").DORotate(new Vector3(0, 0, 90), 0.5f).SetEase(Ease.OutBack);
    }


    void clsePCTI()
    {
        PCTI_Dialog.SetActive(false);
        GameObject.Find("FingerGestures").GetComponent<PageView>().isAble = true;
    }

    public void RemoveAds()
    {
        GameObject.Find("FingerGestures").GetComponent<PageView>().isAble = false;
        // Offline this opens the same PCTI dialog as RestoreTransaction.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            BuyRemoveAds();
        }
        else
        {
            ShowPCTI();
        }
    }


    void closePCTIAble()
    {
        isShowPCTI = false;
        GameObject PCTI_byutton = PCTI_Dialog.transform.FindChild("bgbutton").gameObject;
        PCTI_byutton.GetComponent<Button>().enabled = true;
    }

    //Retart game sheet
    public void ShowRestartSheet()
    {
        // Page swiping stops, the backdrop fades to black at 0.7 alpha and the sheet slides to y
        // -1555. HideRestartSheet slides it to -1900, and hideRS, after the backdrop's 0.5 s fade,
        // deactivates both and restores swiping.
        isShowRestart = true;
        GameObject.Find("FingerGestures").GetComponent<PageView>().isAble = false;
        RestartSheet.gameObject.SetActive(true);
        SheetBg.gameObject.SetActive(true);
        Color color = new Color();
        color.a = 0.7f;
        color.r = 0;
        color.g = 0;
        color.b = 0;
        SheetBg.DOColor(color, 0.5f);
        RestartSheet.transform.DOLocalMoveY(-1555, 0.5f).SetEase(Ease.OutBack);

        RestartSheet.transform.FindChild("DoneBtn").localScale = Vector3.zero;
        RestartSheet.transform.FindChild("CloseBtn").localScale = Vector3.zero;

        RestartSheet.transform.FindChild("DoneBtn").DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.3f);
        RestartSheet.transform.FindChild("CloseBtn").DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.2f);
    }
    public void HideRestartSheet()
    {
        isShowRestart = false;
        Color color = new Color();
        color.a = 0.0f;
        SheetBg.DOColor(color, 0.5f).OnComplete(hideRS);
        RestartSheet.transform.DOLocalMoveY(-1900, 0.5f).SetEase(Ease.InBack);
    }

    void hideRS()
    {
        GameObject.Find("FingerGestures").GetComponent<PageView>().isAble = true;
        RestartSheet.gameObject.SetActive(false);
        SheetBg.gameObject.SetActive(false);
    }

    //Skin Panel
    public void ShowSkin()
    {
        isShowSkin = true;
        // The saved skinID counts from 0 while the entries are SkinStyle_1 to SkinStyle_4, hence
        // the +1.
        ChooseSkin(GameData.instance().pd.skinID + 1);
        SkinPanel.gameObject.SetActive(true);
        GetComponent<Main>().isGameStart = false;
        // PageView switches to free vertical scrolling of the scroll child, unlike the horizontal
        // paging used for settings.
        GameObject.Find("FingerGestures").GetComponent<PageView>().Content = SkinPanel.transform.FindChild("scroll").gameObject;
        GameObject.Find("FingerGestures").GetComponent<PageView>().isPage = false;
        GameObject.Find("FingerGestures").GetComponent<PageView>().isXAxis = false;
        GameObject.Find("FingerGestures").GetComponent<PageView>().isAble = true;
        SkinPanel.transform.FindChild("background").transform.localScale = Vector3.zero;
        if (GameData.instance().isiPad())
        {
            SkinPanel.transform.FindChild("background").DOScale(new Vector3(1.5f,0.9f,0), 0.5f).SetEase(Ease.OutBack);
        }
        else
        {
            SkinPanel.transform.FindChild("background").DOScale(new Vector3(1.5f, 0.9f, 0), 0.5f).SetEase(Ease.OutBack);
        }
        SkinPanel.transform.FindChild("background").DORotate(new Vector3(0, 0, 90), 0.5f).SetEase(Ease.OutBack);
        SkinPanel.transform.FindChild("scroll").transform.localPosition = Vector3.zero;
        SkinPanel.transform.FindChild("scroll/LINE1").transform.localScale = new Vector3(0, 1, 0);
        SkinPanel.transform.FindChild("scroll/LINE2").transform.localScale = new Vector3(0, 1, 0);

        SkinPanel.transform.FindChild("scroll/LINE1").transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.25f);
        SkinPanel.transform.FindChild("scroll/LINE2").transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.25f);

        SkinPanel.transform.FindChild("scroll/Title").transform.localScale = Vector3.zero;
        SkinPanel.transform.FindChild("scroll/Title").transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.35f);

        // Four entries, each with its background, pop in with delay 0.1·i + 0.1: 0.2, 0.3, 0.4 and
        // 0.5 s.
        for (int i = 1; i < 5; i++)
        {
            SkinPanel.transform.FindChild("scroll/SkinStyle_" + i).transform.localScale = Vector3.zero;
            SkinPanel.transform.FindChild("scroll/SkinStyle_" + i).transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.1f * i + 0.1f);
            SkinPanel.transform.FindChild("scroll/SkinStyle_" + i + "_bg").transform.localScale = Vector3.zero;
            SkinPanel.transform.FindChild("scroll/SkinStyle_" + i + "_bg").transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.1f * i + 0.1f);
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            SkinPanel.transform.FindChild("scroll/PCTIText").GetComponent<Text>().DOFade(1, 1.0f).SetDelay(0.25f);
        }
    }


    public void HideSkin()
    {
        // Entries shrink with delay 0.1·i. AbleCloseSkin runs when the background's rotation ends
        // (0.2 s delay plus 0.5 s), deactivating the panel and resuming play.
        isShowSkin = false;
        if (GameData.instance().isiPad())
        {
            SkinPanel.transform.FindChild("background").DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetDelay(0.2f);
        }
        else
        {
            SkinPanel.transform.FindChild("background").DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetDelay(0.2f);
        }
        SkinPanel.transform.FindChild("background").DORotate(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetDelay(0.2f).OnComplete(AbleCloseSkin);
        SkinPanel.transform.FindChild("scroll/LINE1").transform.DOScale(new Vector3(0, 1, 0), 0.25f).SetEase(Ease.InBack);
        SkinPanel.transform.FindChild("scroll/LINE2").transform.DOScale(new Vector3(0, 1, 0), 0.25f).SetEase(Ease.InBack);

        SkinPanel.transform.FindChild("scroll/Title").transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.InBack);

        for (int i = 1; i < 5; i++)
        {
            SkinPanel.transform.FindChild("scroll/SkinStyle_" + i).transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).SetDelay(0.1f * i);
            SkinPanel.transform.FindChild("scroll/SkinStyle_" + i + "_bg").transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).SetDelay(0.1f * i);
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            SkinPanel.transform.FindChild("scroll/PCTIText").GetComponent<Text>().DOFade(0, 0.35f);
        }
    }

    void UpdateSkin()
    {

    }

    public void ChooseSkin(int i)
    {
        // i is the 1-based entry index while skinlock is read at j - 1. The old highlight is reset
        // before the new background is scaled to 1.02 and tinted with red 0, green 0.9, blue 0.8.
        if (previousC != null)
        {
            previousC.transform.localScale = Vector3.one;
            previousC.GetComponent<Image>().color = Color.white;
        }
        SkinPanel.transform.FindChild("scroll/SkinStyle_" + i + "_bg").localScale = new Vector3(1.02f, 1.02f, 0);

        Color color = new Color();
        color.g = 0.9f;
        color.b = 0.8f;
        color.a = 1.0f;

        SkinPanel.transform.FindChild("scroll/SkinStyle_" + i + "_bg").GetComponent<Image>().color = color;

        previousC = SkinPanel.transform.FindChild("scroll/SkinStyle_" + i + "_bg").gameObject;

        // Status icon per entry: a locked one shows adsnotableSkin when no rewarded advert is
        // ready and lockSkin when one is. An unlocked one shows currentSkin only if it is the
        // chosen entry, otherwise its icon is hidden.
        for (int j = 1; j < 5; j++)
        {
            if (GameData.instance().pd.skinlock[j - 1] == 1)
            {
                if (!GetComponent<AdsManager>().IsReadyIncentivizeAds())
                {
                    SkinPanel.transform.FindChild("scroll/SkinStyle_" + j + "/SkinStyle_status").GetComponent<Image>().enabled = true;
                    SkinPanel.transform.FindChild("scroll/SkinStyle_" + j + "/SkinStyle_status").GetComponent<Image>().sprite = adsnotableSkin;
                }
                else
                {
                    SkinPanel.transform.FindChild("scroll/SkinStyle_" + j + "/SkinStyle_status").GetComponent<Image>().enabled = true;
                    SkinPanel.transform.FindChild("scroll/SkinStyle_" + j + "/SkinStyle_status").GetComponent<Image>().sprite = lockSkin;
                }

            }
            else
            {
                if (i == j)
                {
                    SkinPanel.transform.FindChild("scroll/SkinStyle_" + j + "/SkinStyle_status").GetComponent<Image>().enabled = true;
                    SkinPanel.transform.FindChild("scroll/SkinStyle_" + j + "/SkinStyle_status").GetComponent<Image>().sprite = currentSkin;
                }
                else
                {
                    SkinPanel.transform.FindChild("scroll/SkinStyle_" + j + "/SkinStyle_status").GetComponent<Image>().enabled = false;
                }
            }


        }
    }


    void AbleCloseSkin()
    {
        SkinPanel.gameObject.SetActive(false);
        GetComponent<Main>().isGameStart = true;
    }

    //---------------------------------------------------------------------
    //Remove Ads
    public void ShowRemoveAdsDialog()
    {
        // pd.AD of 0 is the value for which UpdateRemoveAdsStatus hides the settings remove-ads
        // button; the dialog does not open then.
        if (GameData.instance().pd.AD == 0)
        {
            return;
        }

        isShowRemoveAds = true;
        RemoveAdsDialog.gameObject.SetActive(true);

        // Locals named RemoveAdsBtn here and in the dialog methods below hide the field of the
        // same name and refer to the dialog's own child.
        GameObject RemoveAdsBtn = RemoveAdsDialog.transform.FindChild("RemoveAdsBtn").gameObject;
        GameObject GetBtn = RemoveAdsDialog.transform.FindChild("GetBtn").gameObject;
        GameObject RemoveAdsCloseBtn = RemoveAdsDialog.transform.FindChild("bgbutton").gameObject;

        RemoveAdsBtn.SetActive(true);
        GetBtn.SetActive(false);
        RemoveAdsBtn.transform.localScale = Vector3.zero;
        GetBtn.transform.localScale = Vector3.zero;
        RemoveAdsBtn.transform.DOLocalMoveY(-110, 0.35f).SetEase(Ease.OutBack).SetDelay(0.2f);
        RemoveAdsBtn.transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).SetDelay(0.2f);

        Color color = RemoveAdsCloseBtn.GetComponent<Image>().color;
        color.a = 0.5f;
        // The backdrop is disabled until its 1 s fade to half alpha ends and closeRemoveAdable
        // enables it.
        RemoveAdsCloseBtn.GetComponent<Button>().enabled = false;
        RemoveAdsCloseBtn.GetComponent<Image>().DOColor(color, 1.0f).OnComplete(closeRemoveAdable);

        RemoveAdsDialog.transform.FindChild("Text").GetComponent<Text>().DOFade(1, 0.5f);
        RemoveAdsDialog.transform.FindChild("WordText").GetComponent<Text>().DOFade(1, 0.5f);

        RemoveAdsDialog.transform.FindChild("LINE").transform.localScale = new Vector3(0.0f, 1, 0);
        RemoveAdsDialog.transform.FindChild("LINE").transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.3f);

        RemoveAdsDialog.transform.FindChild("Image").transform.localScale = Vector3.zero;
        if (GameData.instance().isiPad())
        {
            RemoveAdsDialog.transform.FindChild("Image").DOScale(new Vector3(1, 1.4f, 0), 0.5f).SetEase(Ease.OutBack);
        }
        else
        {
            RemoveAdsDialog.transform.FindChild("Image").DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        }

        RemoveAdsDialog.transform.FindChild("Image").DORotate(new Vector3(0, 0, 90), 0.5f).SetEase(Ease.OutBack);

        // The buy button's label takes the SM_REMOVEADS product entry.
        Dictionary<string, string> products = GameObject.Find("ShopListener").GetComponent<ShopListener>().productsDict;
        string text = string.Empty;
        products.TryGetValue("SM_REMOVEADS", out text);
        if (text != string.Empty)
        {
            RemoveAdsDialog.transform.FindChild("RemoveAdsBtn/Text").GetComponent<Text>().text = text;
        }
    }
    void closeRemoveAdable()
    {
        GameObject RemoveAdsCloseBtn = RemoveAdsDialog.transform.FindChild("bgbutton").gameObject;
        RemoveAdsCloseBtn.GetComponent<Button>().enabled = true;
    }

    public void CloseRemoveAdsDialog()
    {
        isShowRemoveAds = false;
        GameObject RemoveAdsBtn = RemoveAdsDialog.transform.FindChild("RemoveAdsBtn").gameObject;
        GameObject GetBtn = RemoveAdsDialog.transform.FindChild("GetBtn").gameObject;
        GameObject RemoveAdsCloseBtn = RemoveAdsDialog.transform.FindChild("bgbutton").gameObject;

        RemoveAdsBtn.transform.DOLocalMoveY(-200, 0.35f).SetEase(Ease.InBack).SetDelay(0.15f);
        RemoveAdsBtn.transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack).SetDelay(0.15f);
        RemoveAdsDialog.transform.FindChild("Text").GetComponent<Text>().DOFade(0, 0.5f);
        RemoveAdsDialog.transform.FindChild("WordText").GetComponent<Text>().DOFade(0, 0.5f);
        RemoveAdsDialog.transform.FindChild("LINE").transform.DOScale(new Vector3(0.0f, 1, 0), 0.35f).SetEase(Ease.InBack);
        Color color = RemoveAdsCloseBtn.GetComponent<Image>().color;
        color.a = 0.0f;
        // HideRemoveAds deactivates the dialog when the backdrop's delayed fade ends, about 1 s
        // after the call.
        RemoveAdsCloseBtn.GetComponent<Image>().DOColor(color, 0.5f).OnComplete(HideRemoveAds).SetDelay(0.5f);
        RemoveAdsCloseBtn.GetComponent<Button>().enabled = false;
        RemoveAdsDialog.transform.FindChild("Image").transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack).SetDelay(0.2f);
        RemoveAdsDialog.transform.FindChild("Image").transform.DORotate(new Vector3(0, 0, 0), 0.35f).SetEase(Ease.InBack).SetDelay(0.2f);
        if (GetBtn.gameObject.activeSelf)
        {
            GetBtn.gameObject.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
        }
    }
    void HideRemoveAds()
    {
        RemoveAdsDialog.gameObject.SetActive(false);
    }

    public void BuyRemoveAds()
    {
        // Buys the store listener's product at index 0.
        GameObject.Find("ShopListener").GetComponent<ShopListener>().BuyProducts(0);
    }

    public void PurchaseRemoveAdComplete()
    {
        // If the dialog is open, its buy button is swapped for GetBtn. The settings layout is
        // refreshed either way from pd.AD, which this method does not change.
        if (RemoveAdsDialog.gameObject.activeSelf)
        {
            GameObject RemoveAdsBtn = RemoveAdsDialog.transform.FindChild("RemoveAdsBtn").gameObject;
            GameObject GetBtn = RemoveAdsDialog.transform.FindChild("GetBtn").gameObject;
            GetBtn.gameObject.SetActive(true);
            GetBtn.gameObject.transform.localScale = Vector3.zero;
            GetBtn.gameObject.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
            RemoveAdsBtn.gameObject.SetActive(false);

        }
        UpdateRemoveAdsStatus();

    }

    void UpdateRemoveAdsStatus()
    {
        // With the remove-ads button shown, RenewButton and RestartButton sit 140 lower (-284 and
        // -424) than without it (-144 and -284).
        if (GameData.instance().pd.AD == 1)
        {
            RemoveAdsBtn.gameObject.SetActive(true);
            RenewButton.transform.localPosition = new Vector3(-82, -284, 0);
            GameObject.Find("Canvas/SettingScene/Setting/RestartButton").transform.localPosition = new Vector3(-82, -424, 0);
        }
        else
        {
            RemoveAdsBtn.gameObject.SetActive(false);
            RenewButton.transform.localPosition = new Vector3(-82, -144, 0);
            GameObject.Find("Canvas/SettingScene/Setting/RestartButton").transform.localPosition = new Vector3(-82, -284, 0);
        }
    }

    // Banner UI
    public void UpdateBannerUI()
    {
        if (GetComponent<AdsManager>().isShowBanner)
        {
            // With a banner showing, the stage drops to y 0.4 and the menu's skin button rises 50;
            // each call adds another 50 to that button.
            GameObject.Find("EV_Stage").transform.position = new Vector3(0, 0.4f, 1);
            Button button = GameObject.Find("Canvas/HellowWorld").GetComponent<HelloWorld>().SkinBtn;
            button.transform.localPosition = new Vector3(button.transform.localPosition.x, button.transform.localPosition.y + 50, button.transform.localPosition.z);

        }
    }
    // Video Ads Mute
    public void AdsMute()
    {
        // AdsMute and ResumeAdsMute must be paired: a second AdsMute before resuming would save
        // the forced value 1 and lose the earlier setting.
        isAdsMute = GameData.instance().pd.mute;
        GameData.instance().pd.mute = 1;
        GameData.instance().UpdateMusicAndSound();
    }

    public void ResumeAdsMute()
    {
        GameData.instance().pd.mute = isAdsMute;
        GameData.instance().UpdateMusicAndSound();
    }

    public void ShowPromotionDialog()
    {

        // Sets no isShow flag, so the back-key chain in Update has no branch for this dialog.
        PromotionDialog.gameObject.SetActive(true);

        GameObject RemoveAdsBtn = PromotionDialog.transform.FindChild("RemoveAdsBtn").gameObject;
        GameObject GetBtn = PromotionDialog.transform.FindChild("GetBtn").gameObject;
        GameObject RemoveAdsCloseBtn = PromotionDialog.transform.FindChild("bgbutton").gameObject;

        RemoveAdsBtn.SetActive(true);
        GetBtn.SetActive(false);
        RemoveAdsBtn.transform.localScale = Vector3.zero;
        GetBtn.transform.localScale = Vector3.zero;
        RemoveAdsBtn.transform.DOLocalMoveY(-110, 0.35f).SetEase(Ease.OutBack).SetDelay(0.2f);
        RemoveAdsBtn.transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).SetDelay(0.2f);

        Color color = RemoveAdsCloseBtn.GetComponent<Image>().color;
        color.a = 0.5f;
        RemoveAdsCloseBtn.GetComponent<Button>().enabled = false;
        // The backdrop is disabled until its 1 s fade ends and closePromotionAdable enables it.
        RemoveAdsCloseBtn.GetComponent<Image>().DOColor(color, 1.0f).OnComplete(closePromotionAdable);

        PromotionDialog.transform.FindChild("WordText").GetComponent<Text>().DOFade(1, 0.5f);

        PromotionDialog.transform.FindChild("LINE").transform.localScale = new Vector3(0.0f, 1, 0);
        PromotionDialog.transform.FindChild("LINE").transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.3f);

        PromotionDialog.transform.FindChild("Image").transform.localScale = Vector3.zero;
        if (GameData.instance().isiPad())
        {
            PromotionDialog.transform.FindChild("Image").DOScale(new Vector3(1, 1.4f, 0), 0.5f).SetEase(Ease.OutBack);
        }
        else
        {
            PromotionDialog.transform.FindChild("Image").DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        }

        PromotionDialog.transform.FindChild("Image").DORotate(new Vector3(0, 0, 90), 0.5f).SetEase(Ease.OutBack);
    }
    void closePromotionAdable()
    {
        GameObject RemoveAdsCloseBtn = PromotionDialog.transform.FindChild("bgbutton").gameObject;
        RemoveAdsCloseBtn.GetComponent<Button>().enabled = true;
    }

    public void HidePromotionDialog()
    {

        GameObject RemoveAdsBtn = PromotionDialog.transform.FindChild("RemoveAdsBtn").gameObject;
        GameObject GetBtn = PromotionDialog.transform.FindChild("GetBtn").gameObject;
        GameObject RemoveAdsCloseBtn = PromotionDialog.transform.FindChild("bgbutton").gameObject;

        RemoveAdsBtn.transform.DOLocalMoveY(-200, 0.35f).SetEase(Ease.InBack).SetDelay(0.15f);
        RemoveAdsBtn.transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack).SetDelay(0.15f);
        PromotionDialog.transform.FindChild("WordText").GetComponent<Text>().DOFade(0, 0.5f);
        PromotionDialog.transform.FindChild("LINE").transform.DOScale(new Vector3(0.0f, 1, 0), 0.35f).SetEase(Ease.InBack);
        Color color = RemoveAdsCloseBtn.GetComponent<Image>().color;
        color.a = 0.0f;
        // HidePromotion deactivates the dialog when the backdrop's fade ends, 0.5 s delay plus 0.5
        // s.
        RemoveAdsCloseBtn.GetComponent<Image>().DOColor(color, 0.5f).OnComplete(HidePromotion).SetDelay(0.5f);
        RemoveAdsCloseBtn.GetComponent<Button>().enabled = false;
        PromotionDialog.transform.FindChild("Image").transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack).SetDelay(0.2f);
        PromotionDialog.transform.FindChild("Image").transform.DORotate(new Vector3(0, 0, 0), 0.35f).SetEase(Ease.InBack).SetDelay(0.2f);
        if (GetBtn.gameObject.activeSelf)
        {
            GetBtn.gameObject.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
        }
    }
    void HidePromotion()
    {
        PromotionDialog.gameObject.SetActive(false);
    }
    public void PromotionWatchAD()
    {
        GameObject RemoveAdsCloseBtn = PromotionDialog.transform.FindChild("bgbutton").gameObject;
        // The backdrop is disabled while the advert runs; either outcome re-enables it one frame
        // later through CloseBtnPromotionAble.
        RemoveAdsCloseBtn.GetComponent<Button>().enabled = false;
        GetComponent<AdsManager>().ShowIncentivizeAds(GetPromotionADReward, PromotionWatchADFail);
    }

    private void GetPromotionADReward()
    {
        // The promotion advert gives 5 hints, more than the shop's 3; an unlimited count of 999 is
        // kept as it is.
        if (GameData.instance().pd.tips != 999)
        {
            GameData.instance().pd.tips = GameData.instance().pd.tips + 5;
        }
        // After the reward, GetBtn pops in after 0.2 s and the RemoveAdsBtn child shrinks away
        // over 0.25 s.
        GameObject GetBtn = PromotionDialog.transform.FindChild("GetBtn").gameObject;
        GetBtn.gameObject.SetActive(true);
        GetBtn.gameObject.transform.localScale = Vector3.zero;
        GetBtn.gameObject.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.2f);

        GameObject RemoveAdsBtn = PromotionDialog.transform.FindChild("RemoveAdsBtn").gameObject;

        RemoveAdsBtn.gameObject.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.InBack);

        StartCoroutine(CloseBtnPromotionAble());
    }

    private void PromotionWatchADFail()
    {
        StartCoroutine(CloseBtnPromotionAble());
    }

    IEnumerator CloseBtnPromotionAble()
    {
        // Waits one frame before re-enabling the backdrop, as CloseBtnb does for the shop.
        yield return 0;
        GameObject RemoveAdsCloseBtn = PromotionDialog.transform.FindChild("bgbutton").gameObject;
        RemoveAdsCloseBtn.GetComponent<Button>().enabled = true;
    }
}
