/*
 * Runs a timed challenge of five levels. StartChallenge sets a 50-second clock and has Main build
 * the first board. Each AddLevel call adds seconds until the fifth completion wins, while Update
 * counts the clock down toward a loss. Both endings open ShowDialog, which picks its buttons from
 * isWinTheChallenge and unlocks the background button only after its fade. HideDialog reverses the
 * animation and deactivates the dialog when the fade ends, and isStartChallenge gates the
 * countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class AdvertMode : MonoBehaviour {
	public GameObject ResponderDialog;
	public GameObject IntroduceUI;
	public GameObject ModeUI;
	public Text UIText;
	public Text TimeText;
	public GameObject Pop;
	/// <summary>
	/// Zero-based count of levels cleared; StartChallenge resets it to 0 and AddLevel raises it.
	/// </summary>
	public int level;
	/// <summary>
	/// Seconds left on the clock; Update lowers it each frame and OnApplicationPause lowers it
	/// after a pause.
	/// </summary>
	float time;
    int MaxLevel = 5;
    /// <summary>
    /// Set before ShowDialog and read again by HideDialog to choose which buttons to animate.
    /// </summary>
    bool isWinTheChallenge;
    public bool isStartChallenge;
    public void StartChallenge() {
        IntroduceUI.SetActive(false);
        ModeUI.SetActive(true);
        // Layout offsets for iPad and iPhone X; other devices keep the scene's positions.
        if(GameData.instance().isiPad())
        {
            ModeUI.transform.FindChild("Image").transform.localPosition=new Vector3(380, 524, 0);
            ModeUI.transform.FindChild("Button").transform.localPosition = new Vector3(-380, 524, 0);
        }
        else if (GameData.instance().isiPhoneX())
        {
            ModeUI.transform.FindChild("Image").transform.localPosition = new Vector3(200, 480, 0);
            ModeUI.transform.FindChild("Button").transform.localPosition = new Vector3(-200, 480, 0);
            ModeUI.transform.FindChild("timebar").transform.localPosition = new Vector3(0, 480, 0);
        }
        level = 0;
        // Shows the level being played, one-based, so level 0 displays as 1/5.
        UIText.text = (level + 1) + "/" + MaxLevel;
        time = 50;
        isStartChallenge = true;
        popTimeAndLevel(50);
        GetComponent<Main>().CleanBoard();
        GetComponent<Main>().BuildAdvertModeLevel(false);
    }
    public void StopChallenge() {
        isStartChallenge = false;
    }
    public void AddLevel() {
        level++;
        // The display is capped at 5/5: at level 5, Mathf.Min(4, 5) + 1 gives 5, not 6.
        UIText.text = (Mathf.Min(4, level) + 1) + "/" + MaxLevel;
        // Levels 1 and 2 add 25 seconds, level 3 adds 35, level 4 adds nothing, and level 5 wins.
        // For example, three quick clears from the start give 50 + 25 + 25 + 35 = 135s, minus time
        // played.
        if (level < 3)
        {
            time += 25;
            popTimeAndLevel(25);
        }
        else if (level >= 3 && level < 4)
        {
            time += 35;
            popTimeAndLevel(35);
        }
        else if (level == MaxLevel)
        {
            isWinTheChallenge = true;
            isStartChallenge = false;
            // Clears the player's AD flag and saves it before the win dialog opens.
            GameData.instance().pd.AD = 0;
            GameData.instance().savePlayerData();
            ShowDialog();
            GetComponent<Main>().isGameStart = false;
        }
    }
    /// <summary>
    /// The parameter is the bonus to show and hides the clock field. After level rises to 1 with
    /// 25, the pop reads "+25s , Level 2/5". The image fades to quarter alpha and the text to full
    /// over 0.25s, and after 3s both fade out over 1s.
    /// </summary>
    void popTimeAndLevel(float time) {
            Pop.GetComponentInChildren<Text>().text = "+"+time+"s , Level "+(level+1)+"/"+MaxLevel;
            Pop.GetComponentInChildren<Image>().DOFade(0.25f, 0.25f);
            Pop.GetComponentInChildren<Text>().DOFade(1, 0.25f);
            Pop.GetComponentInChildren<Image>().DOFade(0, 1).SetDelay(3f);
            Pop.GetComponentInChildren<Text>().DOFade(0, 1).SetDelay(3f);
        }
    float p_time;
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Records real time at the pause so the gap can be charged on resume.
            p_time = Time.realtimeSinceStartup;
        }
        else if (isStartChallenge)
        {
            // Background time counts against the clock. For example, 12s away with 30s left leaves
            // 18s, and Update ends the challenge on the next frame if this reaches zero or below.
            float offset = Time.realtimeSinceStartup-p_time;
            time -= offset;
        }
    }
    public void Update()
    {
        if (isStartChallenge)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                isWinTheChallenge = false;
                isStartChallenge = false;
				// Clamped so the display never shows a negative value after an overshooting frame.
				time = 0;
                ShowDialog();
                GetComponent<Main>().isGameStart = false;
                GetComponent<AdsManager>().ShowIncentivizeAds(null, null);
            }
        }
        // Refreshed every frame, even when stopped, with one decimal: 7.34 shows as "7.3s".
        TimeText.text = time.ToString("f1") + "s";
    }

    public void ShowIntroduce()
    {
        ModeUI.SetActive(false);
        IntroduceUI.SetActive(true);
        // The introduction is shown at 90% scale.
        IntroduceUI.gameObject.transform.localScale=new Vector3(0.9f,0.9f,1.0f);
        GetComponent<Main>().CleanBoard();
    }
    public void HideIntroduce()
    {
        IntroduceUI.SetActive(false);
        ModeUI.SetActive(false);
    }
    public void ShowDialog()
    {
        ResponderDialog.gameObject.SetActive(true);
		GameObject MenuBtn=ResponderDialog.transform.FindChild("MenuButton").gameObject;
        GameObject RetryBtn=ResponderDialog.transform.FindChild("RetryButton").gameObject;
        GameObject GetBtn=ResponderDialog.transform.FindChild("GetBtn").gameObject;
        GameObject BgButton=ResponderDialog.transform.FindChild("bgbutton").gameObject;
        GetBtn.SetActive(false);
        MenuBtn.SetActive(false);
        RetryBtn.SetActive(false);
        Color outColor=BgButton.GetComponent<Image>().color;
        outColor.a=0.5f;
        // Clicks are ignored while the background fades to half alpha over 1s; closeDialogAdable
        // re-enables the button when the fade completes.
        BgButton.GetComponent<Button>().enabled=false;
        BgButton.GetComponent<Image>().DOColor(outColor,1.0f).OnComplete(closeDialogAdable);
        ResponderDialog.transform.FindChild("WordText").GetComponent<Text>().DOFade(1,0.5f);
        ResponderDialog.transform.FindChild("LINE").transform.localScale =new Vector3(0,1,0);
        ResponderDialog.transform.FindChild("LINE").DOScale(Vector3.one,0.5f).SetEase(Ease.OutBack).SetDelay(0.3f);
        ResponderDialog.transform.FindChild("Image").transform.localScale=Vector3.zero;
        // On iPad the image grows to a taller 1 x 1.4 shape, elsewhere to normal scale; either way
        // it spins to 90 degrees.
        if(GameData.instance().isiPad())
        {
            ResponderDialog.transform.FindChild("Image").DOScale(new Vector3(1.0f,1.4f,0.0f), 0.5f).SetEase(Ease.OutBack);
        }
        else
        {
            ResponderDialog.transform.FindChild("Image").DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        }
        
        ResponderDialog.transform.FindChild("Image").DORotate(new Vector3(0,0,90), 0.5f).SetEase(Ease.OutBack);
        if (isWinTheChallenge)
        {
            // Setting PhraseName refreshes the text through the localization component at once.
            ResponderDialog.transform.FindChild("WordText").GetComponent<Lean.Localization.LeanLocalizedText>().PhraseName= "挑战成功";
            GetBtn.SetActive(true);
			GetBtn.transform.localScale=Vector3.zero;
            // The get button rises to y -110 while growing from zero, after a 0.2s delay.
            GetBtn.transform.DOLocalMoveY(-110,0.35f).SetEase(Ease.OutBack).SetDelay(0.2f);
			GetBtn.transform.DOScale(Vector3.one,0.35f).SetEase(Ease.OutBack).SetDelay(0.2f);
        }
        else
        {
            ResponderDialog.transform.FindChild("WordText").GetComponent<Lean.Localization.LeanLocalizedText>().PhraseName = "挑战失败";
            MenuBtn.SetActive(true);
            RetryBtn.SetActive(true);
			MenuBtn.transform.localScale=Vector3.zero;
			MenuBtn.transform.DOScale(Vector3.one,0.35f).SetEase(Ease.OutBack).SetDelay(0.2f);
			RetryBtn.transform.localScale=Vector3.zero;
			RetryBtn.transform.DOScale(Vector3.one,0.35f).SetEase(Ease.OutBack).SetDelay(0.2f);
        }
    }

    private void closeDialogAdable()
    {
        GameObject BgButton=ResponderDialog.transform.FindChild("bgbutton").gameObject;
        BgButton.GetComponent<Button>().enabled=true;
    }
    /// <summary>
    /// The dialog is deactivated only in HideResponderDialog, after the background's 0.5s delay and 0.5s
    /// fade, so the shorter tweens finish while it is visible. The button takes no clicks during
    /// the fade.
    /// </summary>
    public void HideDialog()
    {
		GameObject MenuBtn=ResponderDialog.transform.FindChild("MenuButton").gameObject;
        GameObject RetryBtn=ResponderDialog.transform.FindChild("RetryButton").gameObject;
        GameObject GetBtn=ResponderDialog.transform.FindChild("GetBtn").gameObject;
        GameObject BgButton=ResponderDialog.transform.FindChild("bgbutton").gameObject;
        ResponderDialog.transform.FindChild("WordText").GetComponent<Text>().DOFade(0,0.5f);
        ResponderDialog.transform.FindChild("LINE").DOScale(new Vector3(0,1,0),0.35f).SetEase(Ease.InBack);
        Color outColor=BgButton.GetComponent<Image>().color;
        outColor.a=0;
        BgButton.GetComponent<Image>().DOColor(outColor,0.5f).OnComplete(HideResponderDialog).SetDelay(0.5f);
        BgButton.GetComponent<Button>().enabled=false;
        ResponderDialog.transform.FindChild("Image").transform.DOScale(Vector3.zero,0.35f).SetEase(Ease.InBack).SetDelay(0.2f);
        ResponderDialog.transform.FindChild("Image").transform.DORotate(new Vector3(0,0,0), 0.35f).SetEase(Ease.InBack).SetDelay(0.2f);
        if (isWinTheChallenge)
        {
            GetBtn.transform.DOScale(Vector3.zero,0.5f).SetEase(Ease.InBack);
        }
        else
        {
            RetryBtn.transform.DOScale(Vector3.zero,0.5f).SetEase(Ease.InBack);
			MenuBtn.transform.DOScale(Vector3.zero,0.5f).SetEase(Ease.InBack);
        }    
    }
    void HideResponderDialog()
    {
        ResponderDialog.gameObject.SetActive(false);
    }
    /// <summary>
    /// Closes the dialog and returns to the introduction; play resumes only through StartChallenge.
    /// </summary>
    public void Retry()
    {
        HideDialog();
        ShowIntroduce();
        GetComponent<Main>().CleanBoard();
    }
}
