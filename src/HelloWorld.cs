/*
 * Plays the title-screen intro and switches between the menu and three play modes. Start zeroes
 * every intro element and grows them on a timed chain of Invoke calls, and a click after the tap
 * prompt appears starts endless mode. ShowMenu skips the intro by cancelling pending invokes,
 * snapping elements to full size and showing the four mode buttons. Each Goto method acts only
 * while the Main component on the "Script" object reports PlayMode.None, sets the new mode and
 * moves the camera down. BackToMenu moves the camera back, resets the mode to None and cleans the
 * board half a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HelloWorld : MonoBehaviour {

	public Image bg, cbg;
	public GameObject title;
	public Image tap, tapedge;
	public Button EndlessBtn, AdvertBtn, TimeBtn, SkinBtn;
	private bool isTap;  
	private bool isMenu;
	private Vector3 skinBtnPos;
    // Use this for initialization
    void Start () 
	{ 
		// Zero scale makes every later DOScale grow these elements from nothing.
		bg.transform.localScale = Vector3.zero;
		tap.transform.localScale = Vector3.zero;
		tapedge.transform.localScale = Vector3.zero;
		cbg.transform.localScale = Vector3.zero;
		title.transform.localScale = Vector3.zero;
		// Title grows over 1s after a 2s delay, and OutBack overshoots slightly before settling.
		title.transform.DOScale(new Vector3(1f,1f,0f),1f).SetDelay(2).SetEase (Ease.OutBack);

		ShowCircle ();
		transform.FindChild ("Line").gameObject.SetActive (false);
		// Timeline: bg grows over 0–2s, ActiveCircle runs at 2.5s, tapcircle at 3.5s (enabling
		// taps), and the edge pulse starts at 4.5s.
		Invoke ("ActiveCircle", 2.5f);
		EndlessBtn.gameObject.SetActive (false);
		AdvertBtn.gameObject.SetActive (false);
		TimeBtn.gameObject.SetActive (false);
		SkinBtn.gameObject.SetActive (false);
		// Saved before ShowMenu ever moves the button, so each ShowMenu call starts from this
		// position.
		skinBtnPos = SkinBtn.transform.localPosition;

		// Setting None here lets the guard in the Goto methods pass.
		GameObject.Find ("Script").GetComponent<Main> ().mode = Main.PlayMode.None;
	}

	/// <summary>
	/// Exactly one of the three title children ends up active, and any language other than the two
	/// Chinese types shows the English title.
	/// </summary>
	public void LocalizeTitle()
	{
		if (GameData.instance ().lanData.type == LanguageData.LanType.Chinese) {
			title.transform.FindChild ("en_title").gameObject.SetActive (false);
			title.transform.FindChild ("zht_title").gameObject.SetActive (false);
			title.transform.FindChild ("zh_title").gameObject.SetActive (true);
		}
		else if (GameData.instance ().lanData.type == LanguageData.LanType.ChineseT) {
			title.transform.FindChild ("en_title").gameObject.SetActive (false);
			title.transform.FindChild ("zh_title").gameObject.SetActive (false);
			title.transform.FindChild ("zht_title").gameObject.SetActive (true);
		}
		else {
			title.transform.FindChild ("zht_title").gameObject.SetActive (false);
			title.transform.FindChild ("zh_title").gameObject.SetActive (false);
			title.transform.FindChild ("en_title").gameObject.SetActive (true);
		}
	}


    private void Update()
    {
		if (Input.GetMouseButtonDown (0)) {
			// isTap is true only between tapcircle and ShowMenu, and is cleared here so further
			// clicks do nothing.
			if (isTap) {
				GoToEndlessMode ();
				isTap = false;
			}
		}
    }

	void ShowCircle()
	{
		bg.transform.DOScale(new Vector3(1f,1f,0f),2f);
	}

	void ActiveCircle(){
		cbg.transform.DOScale(new Vector3(1f,1f,0f),1f);
		transform.FindChild ("Line").gameObject.SetActive (true);
		transform.FindChild ("Line").DOScale (new Vector3 (1, 1f, 0), 1f).SetEase (Ease.InBack);
		// Once ShowMenu has set isMenu, the tap prompt is never scheduled.
		if (!isMenu) {
			Invoke ("tapcircle", 1f);
		}

	}

	void tapcircle(){
		tap.transform.DOScale (new Vector3 (1f, 1f, 0), 1f);
		Invoke ("tapEdgeLoop", 1f);
		if (!isMenu) {
			isTap = true;
		}
	}

	/// <summary>
	/// Each pass resets the edge to 0.7 scale and opaque white, then grows it to 1.2 while fading
	/// to 0 over 2s; OnComplete re-enters, so the pulse repeats until isTap is false.
	/// </summary>
	void tapEdgeLoop()
	{
		if (isTap) {
			tapedge.transform.localScale = new Vector3(0.7f,0.7f,0f);
			tapedge.GetComponent<Image> ().color = Color.white;
			tapedge.transform.DOScale (new Vector3(1.2f,1.2f,0f), 2f);
			tapedge.GetComponent<Image> ().DOFade (0, 2f).OnComplete(tapEdgeLoop);
		}
	}
	public void ShowMenu()
	{
		isTap = false;
		isMenu = true;
		// With no arguments this cancels every pending Invoke on this component, halting the intro
		// chain.
		CancelInvoke ();
		bg.transform.localScale = new Vector3(1f,1f,0f);
		cbg.transform.localScale = new Vector3(1f,1f,0f);
		transform.FindChild ("Line").gameObject.SetActive (false);
		title.transform.localScale = new Vector3(1f,1f,0f);
		tap.gameObject.SetActive (false);
		AdvertBtn.gameObject.SetActive (true);
		EndlessBtn.gameObject.SetActive (true);
		TimeBtn.gameObject.SetActive (true);
		SkinBtn.gameObject.SetActive (true);
		SkinBtn.transform.localPosition = skinBtnPos;

		// On iPhone X the saved position is replaced, so after the 40-unit lift the button sits at
		// (-220, -435).
		if (GameData.instance ().isiPhoneX ()) {
			Debug.Log ("alex 在iphonex 里面");
			SkinBtn.transform.localPosition = new Vector3 (-220, -475, 0);
		}
		// The 40-unit lift is taken from the button's starting place (or the iPhone X one), so
		// repeated ShowMenu calls leave the button where it is.
		SkinBtn.transform.localPosition = SkinBtn.transform.localPosition + new Vector3(0,40.0f,0);

		// On iPad a fixed position overrides both the saved position and the lift.
		if (GameData.instance().isiPad()) {
			SkinBtn.transform.localPosition = new Vector3 (-380, -387, 0);
		}

	    LocalizeTitle ();
		// Resetting to None lets any mode button start a mode again.
		GameObject.Find ("Script").GetComponent<Main> ().mode = Main.PlayMode.None;
	}

	public void GoToEndlessMode()
	{
		// Guard means a second press while a mode is running does nothing until the mode is reset
		// to None.
		if (GameObject.Find("Script").GetComponent<Main>().mode == Main.PlayMode.None)
		{
			GameObject.Find ("Audio/button_2").GetComponent<AudioSource> ().Play ();
			// Camera drops to y 0, the play area; BackToMenu returns it to y 12.2.
			iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", new Vector3(0,0,-10),"time", 1f,"easetype",iTween.EaseType.easeInBack));
			GameObject.Find("Script").GetComponent<Main>().mode = Main.PlayMode.Endless;
			GameObject.Find("Script").GetComponent<Main>().CleanBoard();
			GameObject.Find("Script").GetComponent<Main>().GoOnPlayerData();
			GameObject.Find("Script").GetComponent<GameUI>().ShowPlayerUI();
			GameObject.Find("Script").GetComponent<AdvertMode>().HideIntroduce();
			GameObject.Find("Script").GetComponent<TimeMode>().HideTimeUI();
		}
	}

    public void GotoChallengeAdvertMode()
    {
        {
            if (GameObject.Find("Script").GetComponent<Main>().mode == Main.PlayMode.None)
            {
				GameObject.Find ("Audio/button_2").GetComponent<AudioSource> ().Play ();
                iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", new Vector3(0, 0, -10), "time", 1f, "ease", Ease.InBack));
                GameObject.Find("Script").GetComponent<Main>().mode = Main.PlayMode.Advert;
                GameObject.Find("Script").GetComponent<AdvertMode>().ShowIntroduce();
                GameObject.Find("Script").GetComponent<GameUI>().HidePlayerUI();
                GameObject.Find("Script").GetComponent<TimeMode>().HideTimeUI();
            }
        }
    }

	public void GotoTimeMode()
	{
		{
			if (GameObject.Find("Script").GetComponent<Main>().mode == Main.PlayMode.None)
			{
				GameObject.Find ("Audio/button_2").GetComponent<AudioSource> ().Play ();
				iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", new Vector3(0, 0, -10), "time", 1f, "ease", Ease.InBack));
				GameObject.Find("Script").GetComponent<Main>().mode = Main.PlayMode.Time;
				GameObject.Find("Script").GetComponent<Main>().CleanBoard();
				GameObject.Find("Script").GetComponent<GameUI>().HidePlayerUI();
				GameObject.Find("Script").GetComponent<AdvertMode>().HideIntroduce();
				GameObject.Find("Script").GetComponent<TimeMode>().StartChallenge();
			}
		}
	}

    public void BackToMenu()
    {
        // Ignored while the settings panel is open.
        if (!GameObject.Find("Script").GetComponent<GameUI>().isShowSetting)
        {
			GameObject.Find ("Script").GetComponent<Main> ().isGameStart = false;
            iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", new Vector3(0, 12.2f, -10)));
            // Checked before the mode is reset below, otherwise endless progress would never be
            // saved.
            if (GameObject.Find("Script").GetComponent<Main>().mode == Main.PlayMode.Endless)
            {
                GameData.instance().savePlayerData();
            }

            GameObject.Find("Script").GetComponent<Main>().mode = Main.PlayMode.None;
            // With level 0 the camera still returns but the menu buttons are not shown.
            if (GameData.instance().pd.level > 0)
            {
                ShowMenu();
            }
            // Scheduled after ShowMenu because its CancelInvoke would otherwise cancel this call.
            Invoke("ClearBoard", 0.5f);
        }
    }

    void ClearBoard()
    {
		GameObject.Find("Script").GetComponent<Main>().CleanBoard();
    }

    public void ExitAdvertMode()
    {
		// The ad runs only when ad_on is exactly "ON"; the challenge stops either way.
		if (GameObject.Find ("Script").GetComponent<Transfer> ().js.ad_on == "ON") 
		{
		GameObject.Find ("Script").GetComponent<AdsManager> ().ShowIncentivizeAds (null, null);
		}
		GameObject.Find("Script").GetComponent<AdvertMode>().StopChallenge();
    }

	public void ExitTimeMode()
	{
		// Same ad rule as ExitAdvertMode, followed by stopping the timed challenge.
		if (GameObject.Find ("Script").GetComponent<Transfer> ().js.ad_on == "ON") 
		{
		GameObject.Find ("Script").GetComponent<AdsManager> ().ShowIncentivizeAds (null, null);
		}
		GameObject.Find("Script").GetComponent<TimeMode>().StopChallenge();
	}
}
