/*
 * Runs a timed challenge in which each level gives a countdown of 20 + 3.5 × level seconds. Update
 * counts the time down. At zero it offers a rewarded-ad continue dialog if the continue is still
 * unused and the network is reachable; otherwise it shows the score dialog. StartChallenge resets
 * state and has Main build a board, and AddLevel advances the level and flashes a pop-up. Relive
 * restores the timer after a successful ad and clears isWatchAD, so a second continue is not
 * offered in the same run. Dialogs are animated in and out with DOTween, and completion callbacks
 * deactivate them.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;

public class TimeMode : MonoBehaviour {

	/// <summary>
	/// Level reached in the current run; it is 0 between runs and becomes 1 on start.
	/// </summary>
	public int level;
	/// <summary>
	/// Seconds left on the countdown; Update also shows it on TimeText every frame.
	/// </summary>
	public float time;
	public GameObject UI;
	public bool isStartChallenge;
	public Text TimeText;
	public Text LevelText;
	public GameObject Pop;

	public GameObject ScoreDialog;
	public GameObject ContinueDialog;

	/// <summary>
	/// Real time recorded when the app pauses, so the time spent away can be subtracted on resume.
	/// </summary>
	private float p_time;
	/// <summary>
	/// True while this run's single continue is still available; Relive clears it and
	/// StartChallenge restores it.
	/// </summary>
	private bool isWatchAD = true;

	public void ShowTimeUI(){
		UI.SetActive (true);

		// The iPad and iPhone X layouts move the bar and button to fixed local positions; other
		// devices keep the scene layout.
		if (GameData.instance ().isiPad ()) {
			UI.transform.FindChild ("timebar").transform.localPosition = new Vector3 (380f,524f,0f);
			UI.transform.FindChild ("Button").transform.localPosition = new Vector3 (-380f,524f,0f);
		} else if (GameData.instance ().isiPhoneX ()) {
			UI.transform.FindChild ("timebar").transform.localPosition = new Vector3 (200f,480f,0f);
			UI.transform.FindChild ("Button").transform.localPosition = new Vector3 (-200f,480f,0f);
			UI.transform.FindChild ("LevelUI").transform.localPosition = new Vector3 (0f,480f,0f);
		} 
	}

	public void HideTimeUI(){
		UI.SetActive (false);
	}
		
	public void StartChallenge(){

		ShowTimeUI ();

		// Level must be 0 before AddLevel runs, so the first level is 1 with 20 + 3.5 = 23.5
		// seconds.
		isWatchAD = true;
		level = 0;
		isStartChallenge = true;
		AddLevel ();
		GetComponent<Main> ().CleanBoard ();
		GetComponent<Main> ().BuildTimeModeLevel (false);

	}

	/// <summary>
	/// Clears the run without opening any dialog; Update then keeps showing "0.0s".
	/// </summary>
	public void StopChallenge(){
		level = 0;
		time = 0;
		isStartChallenge = false;
	}

	public void AddLevel(){
		level++;
		// The timer is replaced, not extended, so leftover seconds are dropped; for example, level
		// 2 gives 20 + 2 × 3.5 = 27 seconds.
		GetComponent<TimeMode> ().time = 20f + level * 3.5f;
		popTimeAndLevel (time);
	}

	private void popTimeAndLevel(float time){
		// The raw float goes into the text, for example "23.5s , Level 1". The image fades to 0.25
		// alpha and the text to full alpha; after 3 seconds both fade out over 1 second.
		Pop.GetComponentInChildren<Text> ().text = time + "s" + " , Level " + level;
		Pop.GetComponentInChildren<Image> ().DOFade (0.25f, 0.25f);
		Pop.GetComponentInChildren<Text> ().DOFade (1f, 0.25f);
		Pop.GetComponentInChildren<Image> ().DOFade (0,1f).SetDelay(3f);
		Pop.GetComponentInChildren<Text> ().DOFade (0,1f).SetDelay(3f);
	}

	/// <summary>
	/// On pause the real time is recorded. On resume during a challenge the time spent away is
	/// subtracted, so time in the background still counts against the clock.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		
		if (pauseStatus) {
			p_time = Time.realtimeSinceStartup;
		} else if (isStartChallenge) {
			// For example, 12 seconds left and a 5-second pause leave 7. A longer pause can make
			// time negative, and Update then ends the run on its next frame.
			float t = Time.realtimeSinceStartup - p_time;
			time -= t;
		}
	}
		
	public void Update(){

		if (isStartChallenge) {
			time -= Time.deltaTime;
			// The flag is cleared and time clamped to 0 first, so this branch runs only once per
			// countdown.
			if (time <= 0) {
				isStartChallenge = false;
				time = 0;
				// The continue is offered only if it is unused in this run and some network is
				// reachable.
				if (isWatchAD && Application.internetReachability != NetworkReachability.NotReachable) {
					ShowContinueDialog ();
				} else {
					ShowScore ();
				}
				GetComponent<Main> ().isGameStart = false;
			}
		}

		// The labels refresh every frame even when no challenge is running; for example, 7.26
		// shows as "7.3s".
		TimeText.text = time.ToString ("f1") + "s";
		LevelText.text = level.ToString ();
	}

	/// <summary>
	/// The buttons are hidden during setup, then reactivated at scale zero and grown in after 0.2
	/// seconds. The backdrop button stays disabled until its 1-second fade to half alpha completes
	/// and closeContinueAdable runs.
	/// </summary>
	public void ShowContinueDialog(){
		ContinueDialog.gameObject.SetActive (true);

		GameObject close_btn = ContinueDialog.transform.FindChild ("CloseBtn").gameObject;
		GameObject watchad_btn = ContinueDialog.transform.FindChild ("PlayADBtn").gameObject;
		GameObject black_panel = ContinueDialog.transform.FindChild ("bgbutton").gameObject;

		close_btn.SetActive(false);
		watchad_btn.SetActive (false);

		Color alpha_color = black_panel.GetComponent<Image> ().color;
		alpha_color.a = 0.5f;
		black_panel.GetComponent<Button> ().enabled = false;


		black_panel.GetComponent<Image> ().DOColor (alpha_color, 1).OnComplete (closeContinueAdable);
		ContinueDialog.transform.FindChild ("WordText").GetComponent<Text> ().DOFade (1f, 0.5f);

		// LINE starts with zero width and then widens to full size.
		ContinueDialog.transform.FindChild ("LINE").transform.localScale = new Vector3 (0, 1, 0);
		ContinueDialog.transform.FindChild ("LINE").DOScale (Vector3.one, 0.5f).SetEase (Ease.OutBack).SetDelay(0.3f);

		ContinueDialog.transform.FindChild ("Image").transform.localScale = Vector3.zero;

		// On iPad the image is stretched to 1.4 times its height.
		if (GameData.instance ().isiPad ()) {
			ContinueDialog.transform.FindChild ("Image").DOScale (new Vector3 (1, 1.4f, 0), 0.5f).SetEase (Ease.OutBack);
		} else {
			ContinueDialog.transform.FindChild ("Image").DOScale (Vector3.one, 0.5f).SetEase (Ease.OutBack);
		}
		ContinueDialog.transform.FindChild ("Image").DORotate (new Vector3 (0, 0, 90), 0.5f).SetEase (Ease.OutBack);

		watchad_btn.SetActive (true);
		close_btn.SetActive (true);

		close_btn.transform.localScale = Vector3.zero;
		close_btn.transform.DOScale (Vector3.one, 0.35f).SetDelay (0.2f).SetEase (Ease.OutBack);

		watchad_btn.transform.localScale = Vector3.zero;
		watchad_btn.transform.DOScale (Vector3.one, 0.35f).SetDelay (0.2f).SetEase (Ease.OutBack);
	
	}

	/// <summary>
	/// Re-enables backdrop clicks once the backdrop has finished fading in.
	/// </summary>
	void closeContinueAdable(){
		GameObject black_panel = ContinueDialog.transform.FindChild ("bgbutton").gameObject;
		black_panel.GetComponent<Button> ().enabled = true;
	}

	/// <summary>
	/// Reverses the show animations. The backdrop waits 0.5 seconds, fades to transparent over 0.5
	/// seconds, and then HideContinue deactivates the dialog. Backdrop clicks stay disabled during
	/// the fade.
	/// </summary>
	public void HideContinueDialog(){

		GameObject close_btn = ContinueDialog.transform.FindChild ("CloseBtn").gameObject;
		GameObject watchad_btn = ContinueDialog.transform.FindChild ("PlayADBtn").gameObject;
		GameObject black_panel = ContinueDialog.transform.FindChild ("bgbutton").gameObject;

		ContinueDialog.transform.FindChild ("WordText").GetComponent<Text> ().DOFade (0, 0.5f);
		ContinueDialog.transform.FindChild ("LINE").DOScale (new Vector3 (0, 1f, 0), 0.35f).SetEase (Ease.InBack);

		Color alpha_color = black_panel.GetComponent<Image> ().color;
		alpha_color.a = 0;
		black_panel.GetComponent<Image> ().DOColor (alpha_color, 0.5f).OnComplete (HideContinue).SetDelay(0.5f);
		black_panel.GetComponent<Button> ().enabled = false;

		ContinueDialog.transform.FindChild ("Image").DOScale (Vector3.zero, 0.35f).SetEase (Ease.InBack).SetDelay(0.2f);
		ContinueDialog.transform.FindChild ("Image").DORotate (new Vector3 (0, 0, 0), 0.35f).SetEase (Ease.InBack).SetDelay(0.2f);

		watchad_btn.gameObject.transform.DOScale (Vector3.zero, 0.5f).SetEase (Ease.InBack);
		close_btn.gameObject.transform.DOScale (Vector3.zero, 0.5f).SetEase(Ease.InBack);

	}

	void HideContinue(){
		ContinueDialog.gameObject.SetActive (false);
	}

	/// <summary>
	/// Closes the continue dialog and opens the score dialog at once, so both animations run at the
	/// same time.
	/// </summary>
	public void ShowFinalScore(){
		HideContinueDialog ();
		ShowScore ();
	}

	// score
	void ShowScore(){

		// Each button is set active, reset to scale zero and grown in after 0.2 seconds, matching
		// the continue dialog's timing.
		ScoreDialog.gameObject.SetActive (true);

		GameObject homeBtn = ScoreDialog.transform.FindChild ("MenuButton").gameObject;
		GameObject retryBtn = ScoreDialog.transform.FindChild ("RetryButton").gameObject;
		GameObject gcBtn = ScoreDialog.transform.FindChild ("GCButton").gameObject;



		ScoreDialog.transform.FindChild ("background").transform.localScale = Vector3.zero;
		if (GameData.instance ().isiPad ()) {
			ScoreDialog.transform.FindChild ("background").DOScale (new Vector3 (1.5f, 0.9f, 0), 0.5f).SetEase (Ease.OutBack);
		} else {
			ScoreDialog.transform.FindChild ("background").DOScale (new Vector3 (1.5f, 0.9f, 0), 0.5f).SetEase (Ease.OutBack);
		}
		ScoreDialog.transform.FindChild ("background").DORotate (new Vector3 (0, 0, 90), 0.5f).SetEase (Ease.OutBack);

		ScoreDialog.transform.FindChild ("LINE").transform.localScale = new Vector3 (0, 1, 0);
		ScoreDialog.transform.FindChild ("LINE").DOScale (Vector3.one, 0.5f).SetEase (Ease.OutBack).SetDelay(0.3f);


		retryBtn.SetActive (true);
		homeBtn.SetActive (true);
		gcBtn.SetActive (true);

		retryBtn.transform.localScale = Vector3.zero;	
		retryBtn.transform.DOScale (Vector3.one,0.35f).SetDelay (0.2f).SetEase (Ease.OutBack);

		homeBtn.transform.localScale = Vector3.zero;
		homeBtn.transform.DOScale (Vector3.one,0.35f).SetDelay (0.2f).SetEase (Ease.OutBack);

		gcBtn.transform.localScale = Vector3.zero;
		gcBtn.transform.DOScale (Vector3.one,0.35f).SetDelay (0.2f).SetEase (Ease.OutBack);

		// The GC button can be pressed only when GameUI reports isGCLoaded.
		if (GetComponent<GameUI> ().isGCLoaded) {
			gcBtn.GetComponent<Button> ().interactable = true;
		} else {
			gcBtn.GetComponent<Button> ().interactable = false;
		}

		// The score is the level reached, not a time. It is sent to the "summation_timing"
		// leaderboard through ExternalManager every time this dialog opens.
		ScoreDialog.transform.FindChild ("ScoreText").GetComponent<Text> ().text = level.ToString ();
		GetComponent<ExternalManager> ().Leaderboard (level,"summation_timing");


	}

	/// <summary>
	/// Shrinks every element. HideScoreAble deactivates the dialog when the background's rotation
	/// finishes, about 0.7 seconds in.
	/// </summary>
	public void HideScore(){

		GameObject homeBtn = ScoreDialog.transform.FindChild ("MenuButton").gameObject;
		GameObject retryBtn = ScoreDialog.transform.FindChild ("RetryButton").gameObject;
		GameObject gcBtn = ScoreDialog.transform.FindChild ("GCButton").gameObject;

		if (GameData.instance ().isiPad ()) {
			ScoreDialog.transform.FindChild ("background").DOScale (Vector3.zero, 0.5f).SetEase (Ease.InBack).SetDelay (0.2f);
		} else {
			ScoreDialog.transform.FindChild ("background").DOScale (Vector3.zero, 0.5f).SetEase (Ease.InBack).SetDelay (0.2f);
		}

		ScoreDialog.transform.FindChild ("background").DORotate (Vector3.zero, 0.5f).SetEase (Ease.InBack).OnComplete (HideScoreAble).SetDelay (0.2f);

		ScoreDialog.transform.FindChild ("LINE").DOScale (new Vector3 (0, 1f, 0), 0.35f).SetEase (Ease.InBack);

		homeBtn.gameObject.transform.DOScale (Vector3.zero, 0.5f).SetEase (Ease.InBack);
		retryBtn.gameObject.transform.DOScale (Vector3.zero, 0.5f).SetEase (Ease.InBack);
		gcBtn.gameObject.transform.DOScale (Vector3.zero, 0.5f).SetEase (Ease.InBack);

	}
	private void HideScoreAble(){
		ScoreDialog.gameObject.SetActive (false);
	}

	/// <summary>
	/// Cleans the board through the Main on the object named "Script"; StartChallenge then cleans
	/// it again through this object's Main.
	/// </summary>
	public void Retry(){
		GameObject.Find ("Script").GetComponent<Main> ().CleanBoard ();
		StartChallenge ();
	}

	/// <summary>
	/// Relive is the success callback and WatchADFail the failure callback; the failure callback is
	/// empty, so nothing here closes the continue dialog.
	/// </summary>
	public void WatchAD(){
		GetComponent<AdsManager> ().ShowIncentivizeAds (Relive,WatchADFail);
	}

	/// <summary>
	/// Resumes the same level with a full timer, marks the continue as used and closes the continue
	/// dialog; for example, level 3 restarts at 20 + 3 × 3.5 = 30.5 seconds.
	/// </summary>
	public void Relive(){
		GetComponent<Main> ().isGameStart = true;
		isWatchAD = false;
		isStartChallenge = true;
		GetComponent<TimeMode> ().time = 20f + level * 3.5f;
		popTimeAndLevel (time);
		HideContinueDialog ();
	}

	void WatchADFail(){

	}

}
