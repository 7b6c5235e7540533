// Stand-in for the game's bridge to the phone platform (ExternalManager): sign-in and leaderboards, ads, store, sharing, haptics, device language, rating prompt, quit.
using UnityEngine;
using System.Collections;

/// <summary>
/// Each call prints what the platform is asked. Where the platform answers, it does so as the
/// native side does, by a message to the game's callback delivered on a later frame: one frame
/// later, or a second later for the store.
/// </summary>
public class ExternalManager : MonoBehaviour
{
	/// <summary>How long the store takes to answer a purchase or a restore (engine seconds).</summary>
	private const float storeDelay = 1.0f;

	private bool bannerShown = false;

	// The answer being delivered: a message to Script reaches every component that has the
	// method, GetLanguage here included, which must not ask again.
	private static string replying;

	void Start()
	{
		// The store hands the shop its product list; this one knows no prices.
		Log("store: products requested");
		Send("ShopListener", "Products", "");
	}

	// ---- sign-in, leaderboards, rating prompt, language

	public void LoginGC()
	{
		Log("LoginGC()");
		Answer(0, "Script", "GCLoaded", "");
	}

	public void Leaderboard(int score, string board)
	{
		Log("Leaderboard(score: " + score + ", board: \"" + board + "\")");
	}

	public void Post(string msg)
	{
		Log("Post(\"" + msg + "\")");
	}

	public void GetLanguage()
	{
		if (replying == "GetLanguage")
		{
			return;
		}
		Log("GetLanguage()");
		// On a first launch (7: not chosen yet) the device's language becomes the saved one.
		if (GameData.instance().pd.lanType == 7)
		{
			GameData.instance().pd.lanType = (int)DeviceLanguage();
		}
		Answer(0, "Script", "GetLanguage", null);
	}

	static LanguageData.LanType DeviceLanguage()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.ChineseSimplified: return LanguageData.LanType.Chinese;
			case SystemLanguage.ChineseTraditional: return LanguageData.LanType.ChineseT;
			case SystemLanguage.Japanese: return LanguageData.LanType.Japanese;
			case SystemLanguage.Russian: return LanguageData.LanType.Russian;
			case SystemLanguage.French: return LanguageData.LanType.French;
			case SystemLanguage.Spanish: return LanguageData.LanType.Spaish;
			default: return LanguageData.LanType.English;
		}
	}

	public void HapticFeedback()
	{
		Log("HapticFeedback()");
	}

	// ---- sharing

	/// <summary>
	/// Nothing in the game opens the share dialog; the platform answers a share request by
	/// calling ShowShootting.
	/// </summary>
	public void ShareApp(string msg, string path)
	{
		Log("ShareApp(msg: \"" + msg + "\", path: \"" + path + "\")");
		Answer(0, "Script", "ShowShootting", null);
	}

	public void ShareTwitter(string msg, string path)
	{
		Log("ShareTwitter(msg: \"" + msg + "\", path: \"" + path + "\")");
	}

	public void ShareFacebook(string msg, string path)
	{
		Log("ShareFacebook(msg: \"" + msg + "\", path: \"" + path + "\")");
	}

	public void ShareWeibo(string msg, string path)
	{
		Log("ShareWeibo(msg: \"" + msg + "\", path: \"" + path + "\")");
	}

	// ---- store: it answers unpaid, a moment later

	public void BuyProduct(string product)
	{
		Log("BuyProduct(\"" + product + "\")");
		Answer(storeDelay, "ShopListener", "Transaction", "");
	}

	public void RestoreTransaction()
	{
		Log("RestoreTransaction()");
		Answer(storeDelay, "ShopListener", "Transaction", "");
	}

	public void AndroidQuitGame()
	{
		Log("AndroidQuitGame()");
		Application.Quit();
	}

	// ---- ads

	/// <summary>
	/// A rewarded ad plays (sound muted) and reports success; offline there is none to play, and
	/// it reports failure.
	/// </summary>
	public static void ShowAd()
	{
		Log("ShowAd()");
		ExternalManager bridge = Bridge();
		if (bridge != null)
		{
			bridge.StartCoroutine(bridge.PlayRewardedAd());
		}
	}

	public static void ShowInterstitialAds()
	{
		Log("ShowInterstitialAds()");
	}

	/// <summary>
	/// The banner comes up once; the platform then sets the ad manager's isShowBanner and calls
	/// UpdateBannerUI, which moves the board and the menu's skin button for it.
	/// </summary>
	public static void ShowBanner()
	{
		Log("ShowBanner()");
		ExternalManager bridge = Bridge();
		if (bridge != null && !bridge.bannerShown)
		{
			bridge.bannerShown = true;
			bridge.StartCoroutine(bridge.BannerLoaded());
		}
	}

	IEnumerator PlayRewardedAd()
	{
		yield return null;
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Send("Script", "IncentivizeAdsFailedCallBack", "");
			yield break;
		}
		Send("Script", "AdsMute", null);
		Send("Script", "IncentivizeAdsSuccessCallBack", "");
		Send("Script", "ResumeAdsMute", null);
	}

	IEnumerator BannerLoaded()
	{
		yield return null;
		AdsManager ads = GetComponent<AdsManager>();
		if (ads != null)
		{
			ads.isShowBanner = true;
		}
		Send("Script", "UpdateBannerUI", null);
	}

	// ---- the native side's messages

	void Answer(float delay, string target, string method, string arg)
	{
		StartCoroutine(AnswerLater(delay, target, method, arg));
	}

	IEnumerator AnswerLater(float delay, string target, string method, string arg)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		else
		{
			yield return null;
		}
		Send(target, method, arg);
	}

	static void Send(string target, string method, string arg)
	{
		GameObject go = GameObject.Find(target);
		if (go == null)
		{
			Log("(no object \"" + target + "\" to answer " + method + ")");
			return;
		}
		replying = method;
		try
		{
			if (arg == null)
			{
				Log("-> " + target + "." + method + "()");
				go.SendMessage(method);
			}
			else
			{
				Log("-> " + target + "." + method + "(\"" + arg + "\")");
				go.SendMessage(method, arg);
			}
		}
		finally
		{
			replying = null;
		}
	}

	static ExternalManager Bridge()
	{
		GameObject script = GameObject.Find("Script");
		return script != null ? script.GetComponent<ExternalManager>() : null;
	}

	static void Log(string what)
	{
		Debug.Log("[platform] " + what);
	}
}
