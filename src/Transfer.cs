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
        if (string.IsNullOrEmpty(url))
        {
            Debug.Log("dev:remote switch has no url, keeping ad_on " + js.ad_on + " rate " + js.rate);
            yield break;
        }
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            RemoteSwitch loaded = null;
            try
            {
                loaded = JsonMapper.ToObject<RemoteSwitch>(www.text);
            }
            catch (System.Exception e)
            {
                Debug.Log("dev:remote switch unreadable: " + e.Message);
            }
            if (loaded != null)
            {
                // A missing or zero rate keeps the working one, so the modulo never divides by 0.
                if (loaded.rate <= 0)
                {
                    loaded.rate = js.rate;
                }
                js = loaded;
            }
            Debug.Log("dev:remote switch loaded ad_on " + js.ad_on + " rate " + js.rate);
        }
        else
        {
            Debug.Log("dev:remote switch not loaded (" + www.error + "), keeping ad_on " + js.ad_on + " rate " + js.rate);
        }
    }
}
