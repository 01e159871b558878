using UnityEngine;
using SydaTec;

/// <summary>
/// The game's ad wrapper over the MoPub mediation. One instance lives across scenes; a copy that
/// arrives with a later scene removes itself.
/// </summary>
public class NAD : MonoBehaviour
{
    public static NAD instance;

    /// <summary>
    /// Set when an interstitial is shown. The ad sends the app to the background, and
    /// GameManager.OnApplicationPause then clears it instead of pausing the race.
    /// </summary>
    public bool isBackFromInterstitial;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool IsVideoAvailable()
    {
        return NSDKMoPub.MoPubMediation.isVideoAdAvailable();
    }

    /// <summary>
    /// Shows a rewarded video when one is ready; otherwise asks for one so a later call can show
    /// it.
    /// </summary>
    public void ShowVideo()
    {
        if (IsVideoAvailable())
        {
            NSDKMoPub.MoPubMediation.showMoPubRewardedVideo();
        }
        else
        {
            NSDKMoPub.MoPubMediation.loadMoPubRewardedVideo();
        }
    }

    public void ShowInterstitial()
    {
        if (NSDKMoPub.MoPubMediation.isInterstitialAdAvailable())
        {
            isBackFromInterstitial = true;
            NSDKMoPub.MoPubMediation.showMoPubInterstitial();
        }
        else
        {
            NSDKMoPub.MoPubMediation.loadMoPubInterstitial();
        }
    }

    /// <summary>
    /// The ad shown with the main menu's exit prompt is an interstitial.
    /// </summary>
    public void ShowExitAd()
    {
        ShowInterstitial();
    }
}
