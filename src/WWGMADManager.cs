using System;
using UnityEngine;

/// <summary>
/// The game's ad manager. Made once by the first scene and kept across scenes; on Awake it starts
/// the SandwichScheduler (config, ad SDKs and one loader per ad type) and hands the game's calls on
/// to those loaders. Scene keys "main_inter"/"inter" name interstitials, "main_reward"/"reward"
/// rewarded videos. Once ads are removed (kept in PlayerPrefs) no banner, interstitial or native ad
/// is shown; rewarded videos still are.
/// </summary>
public class WWGMADManager : MonoBehaviour
{
    public static WWGMADManager Instance;

    /// <summary>
    /// Raised when a rewarded video has earned its reward, before OnRewardClose.
    /// </summary>
    public static event Action<int> OnRewardAdComplete;
    /// <summary>
    /// Raised when a rewarded video closes without its reward, before OnRewardClose.
    /// </summary>
    public static event Action OnRewardAdSkip;

    public event EventHandler<EventArgs> OnRewardClick;
    public event EventHandler<EventArgs> OnRewardClose;
    public event EventHandler<EventArgs> OnInterClose;
    public event EventHandler<EventArgs> OnInterClick;
    public event EventHandler<EventArgs> OnNativeClick;

    private const string AdRemovedKey = "ad_removed";

    protected SandwichScheduler mScheduler;

    /// <summary>
    /// Only the first instance starts the scheduler; scripts woken after it in the same scene may
    /// already ask whether an ad is ready.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            Debug.Log("WWGMADManager start, ads removed: " + AdRemoved);
            mScheduler = new SandwichScheduler(gameObject);

            mScheduler.RewardLoader.OnAdRewarded += HandleRewarded;
            mScheduler.RewardLoader.OnAdRewardSkiped += HandleRewardSkiped;
            mScheduler.RewardLoader.OnAdClosed += HandleRewardClosed;
            mScheduler.RewardLoader.OnAdLeavingApplication += HandleRewardClick;
            mScheduler.InterLoader.OnAdClosed += HandleInterClosed;
            mScheduler.InterLoader.OnAdLeavingApplication += HandleInterClick;
            mScheduler.NativeLoader.OnAdLeavingApplication += HandleNativeClick;
        }
    }

    public bool AdRemoved
    {
        get { return PlayerPrefs.GetInt(AdRemovedKey, 0) == 1; }
    }

    public void RemoveAds()
    {
        Debug.Log("WWGMADManager RemoveAds");
        PlayerPrefs.SetInt(AdRemovedKey, 1);
    }

    protected bool IsInterScene(string scene)
    {
        return scene == "main_inter" || scene == "inter";
    }

    protected bool IsRewardScene(string scene)
    {
        return scene == "main_reward" || scene == "reward";
    }

    public bool IsInterReady(string scene)
    {
        return IsInterScene(scene) && mScheduler.InterLoader.IsLoaded();
    }

    public void LoadInter(string scene)
    {
        if (IsInterScene(scene))
        {
            mScheduler.InterLoader.Load();
        }
        Debug.Log("WWGMADManager LoadInter " + scene + ", ready: " + IsInterReady(scene));
    }

    public void ShowInter(string scene)
    {
        if (AdRemoved || !IsInterScene(scene))
        {
            Debug.Log("WWGMADManager ShowInter " + scene + ": not shown" + (AdRemoved ? ", ads removed" : ""));
            return;
        }
        AdUnit unit = mScheduler.InterLoader.Show();
        Debug.Log("WWGMADManager ShowInter " + scene + ": " + (unit != null ? unit.ToString() : "not ready"));
    }

    public bool IsRewardAdReady(string scene)
    {
        return IsRewardScene(scene) && mScheduler.RewardLoader.IsLoaded();
    }

    public void LoadReward(string scene)
    {
        if (IsRewardScene(scene))
        {
            mScheduler.RewardLoader.Load();
        }
        Debug.Log("WWGMADManager LoadReward " + scene + ", ready: " + IsRewardAdReady(scene));
    }

    public void ShowRewardVideo(string scene)
    {
        if (!IsRewardScene(scene))
        {
            Debug.Log("WWGMADManager ShowRewardVideo " + scene + ": not shown");
            return;
        }
        AdUnit unit = mScheduler.RewardLoader.Show();
        Debug.Log("WWGMADManager ShowRewardVideo " + scene + ": " + (unit != null ? unit.ToString() : "not ready"));
    }

    /// <summary>
    /// The platform of the ad the scene would show next, or "unknown".
    /// </summary>
    public string Readyplatform(string scene)
    {
        if (IsInterScene(scene))
        {
            return mScheduler.InterLoader.ReadyPlatform;
        }
        if (IsRewardScene(scene))
        {
            return mScheduler.RewardLoader.ReadyPlatform;
        }
        return "unknown";
    }

    public void ShowBanner()
    {
        if (AdRemoved)
        {
            Debug.Log("WWGMADManager ShowBanner: not shown, ads removed");
            return;
        }
        AdUnit unit = mScheduler.BannerLoader.Show();
        Debug.Log("WWGMADManager ShowBanner: " + (unit != null ? unit.ToString() : "none"));
    }

    public void HideBanner()
    {
        Debug.Log("WWGMADManager HideBanner");
        mScheduler.BannerLoader.Hide();
    }

    public bool IsNativeAdReady()
    {
        return mScheduler.NativeLoader.IsLoaded();
    }

    public void ShowNative(GameObject panel)
    {
        if (AdRemoved)
        {
            Debug.Log("WWGMADManager ShowNative: not shown, ads removed");
            return;
        }
        Debug.Log("WWGMADManager ShowNative");
        mScheduler.NativeLoader.Show(panel);
    }

    public void HideNative()
    {
        Debug.Log("WWGMADManager HideNative");
        mScheduler.NativeLoader.Hide();
    }

    protected void HandleRewarded(object sender, EventArgs args)
    {
        Debug.Log("WWGMADManager reward complete");
        if (OnRewardAdComplete != null)
        {
            OnRewardAdComplete(1);
        }
    }

    protected void HandleRewardSkiped(object sender, EventArgs args)
    {
        Debug.Log("WWGMADManager reward skip");
        if (OnRewardAdSkip != null)
        {
            OnRewardAdSkip();
        }
    }

    protected void HandleRewardClosed(object sender, EventArgs args)
    {
        Debug.Log("WWGMADManager reward close");
        if (OnRewardClose != null)
        {
            OnRewardClose(sender, args);
        }
    }

    protected void HandleRewardClick(object sender, EventArgs args)
    {
        Debug.Log("WWGMADManager reward click");
        if (OnRewardClick != null)
        {
            OnRewardClick(sender, args);
        }
    }

    protected void HandleInterClosed(object sender, EventArgs args)
    {
        Debug.Log("WWGMADManager inter close");
        if (OnInterClose != null)
        {
            OnInterClose(sender, args);
        }
    }

    protected void HandleInterClick(object sender, EventArgs args)
    {
        Debug.Log("WWGMADManager inter click");
        if (OnInterClick != null)
        {
            OnInterClick(sender, args);
        }
    }

    protected void HandleNativeClick(object sender, EventArgs args)
    {
        Debug.Log("WWGMADManager native click");
        if (OnNativeClick != null)
        {
            OnNativeClick(sender, args);
        }
    }
}
