/*
 * Routes ad requests to ExternalManager, skipping banners, interstitials and unasked ads when the
 * player data's AD value is 0. ShowIncentivizeAds stores the reward and cancel delegates, and the
 * success and failure callback methods later run whichever ones were stored last.
 */
using UnityEngine;
using UnityEngine.Rendering;

using UnityEngine.UI;

public class AdsManager : MonoBehaviour
{
    public delegate void OnCallBack();
    /// <summary>
    /// Set by every ShowIncentivizeAds call, so only the latest request's delegates can fire.
    /// </summary>
    public OnCallBack rewardFun = null;
    public OnCallBack cancelFun = null;

    public bool isShowBanner = false;
    public void InitializeAds()
    {
        // Needs a Transfer component on this same GameObject; its LoadJSON runs as a coroutine.
        StartCoroutine(GetComponent<Transfer>().LoadJSON());
    }

    public void ShowBannerAds()
    {
        // With ads removed (AD 0) no banner, no interstitial and no unasked ad is shown.
        if (GameData.instance().pd.AD == 0) return;
        ExternalManager.ShowBanner();
    }
    public void HideBannerAds()
    {
    }
    public void DestroyBanner()
    {
    }
    /// <summary>
    /// Interstitial  
    /// </summary>
    public void FetchInterstitialAds()
    {

    }
    public void ShowInterstitialAds()
    {
        if (GameData.instance().pd.AD == 0) return;
        ExternalManager.ShowInterstitialAds();
    }

    public bool IsReadyIncentivizeAds()
    {


        // Always reports ready, so callers never wait or fall back.
        return true;
    }
    public void FetchIncentivizeAds()
    {

    }
    #region IncentivizeAds

    // Called when the rewarded ad is complete 
    public void IncentivizeAdsSuccessCallBack(string arg)
    {
        UnityEngine.Debug.Log("robinUnity播放广告成功");
        // The string argument is ignored; with no stored delegate the result is only logged.
        if (rewardFun != null)
        {
            rewardFun();
            UnityEngine.Debug.Log("robinreward播放成功");
        }
        else
        {
            UnityEngine.Debug.Log("robinreward为空");
        }
    }

    public void IncentivizeAdsFailedCallBack(string arg)
    {
        
        UnityEngine.Debug.Log("robinUnity播放广告失败");
        if (cancelFun != null)
        {
            cancelFun();
            UnityEngine.Debug.Log("robincancelFun播放失败");
        }
        else
        UnityEngine.Debug.Log("robincancelFun为空");

    }
    #endregion
    public void ShowIncentivizeAds(OnCallBack rewardFun = null, OnCallBack cancelFun = null)
    {
        // Stored before the AD check, so even an early return replaces the earlier delegates: for
        // example, no reward and AD 0 stores a new cancel delegate but shows nothing.
        this.rewardFun = rewardFun;
        this.cancelFun = cancelFun;
        // An ad asked for in return for a reward still plays with ads removed.
        if (rewardFun == null && GameData.instance().pd.AD == 0) return;
        UnityEngine.Debug.Log("robin播放广告");
        ExternalManager.ShowAd();

    }
}
