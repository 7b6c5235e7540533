using UnityEngine;
using System.Collections;
using LitJson;

/// <summary>
/// The remote switch: ad_on "ON" lets the game show adverts, and an interstitial comes every
/// rate levels. The field values are the ones used until (or unless) the file is loaded.
/// </summary>
[System.Serializable]
public class RemoteSwitch
{
    public string ad_on = "ON";
    // GameUI.ShowNextBtn takes the level modulo rate, so it must never be 0.
    public int rate = 5;
}

public class Transfer : MonoBehaviour
{
    // Address of the remote switch file, e.g. file:///.../remote.json
    public string url;
    public RemoteSwitch js = new RemoteSwitch();

    /// <summary>
    /// Started by AdsManager.InitializeAds. On an error the working values stay.
    /// </summary>
    public IEnumerator LoadJSON()
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            js = JsonMapper.ToObject<RemoteSwitch>(www.text);
            Debug.Log("dev:remote switch loaded ad_on " + js.ad_on + " rate " + js.rate);
        }
        else
        {
            Debug.Log("dev:remote switch not loaded (" + www.error + "), keeping ad_on " + js.ad_on + " rate " + js.rate);
        }
    }
}
