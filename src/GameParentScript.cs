/*
 * Base class for game screens that show ads; it tracks ad listener registration and banner state.
 * AddRewardListener resets rewardComplete and subscribes the virtual reward handlers.
 * RewardAdComplete and RewardAdSkiped set that flag, so a subclass overriding RewardAdClose can
 * branch on it once the ad closes. The interstitial handlers unsubscribe themselves on close or
 * click, so each AddInterAdListener call covers one ad. bannerIsShow mirrors the banner, so
 * ShowBanner and HideBanner are only called when the state changes.
 */
using DG.Tweening;
using UnityEngine;

public abstract class GameParentScript : MonoBehaviour
{
    /// <summary>
    /// Hidden from the inspector; subclasses use it to block input during tweens and ads.
    /// </summary>
    [HideInInspector]
    public bool clickable = true;

    [SerializeField]
    private GameObject adBreak;

    protected bool rewardComplete;

    protected bool bannerIsShow;

    public void AddRewardListener()
    {
        // Both this method and AddInterAdListener set this flag and stamp preAdShowTime just
        // before an ad is shown.
        ApplicationModel.InAppIngoreFocus = true;
        // Cleared so a result left over from an earlier ad cannot carry into this one.
        rewardComplete = false;
        DebugUtils.DebugLog("reward statisticsController AddRewardListener");
        WWGMADManager.OnRewardAdComplete += RewardAdComplete;
        WWGMADManager.OnRewardAdSkip += RewardAdSkiped;
        WWGMADManager.Instance.OnRewardClick += RewardAdClick;
        WWGMADManager.Instance.OnRewardClose += RewardAdClose;
        ApplicationModel.preAdShowTime = GameUtils.GetUTCCurrentSecondsTimeStamp();
    }

    public void RemoveRewardListener()
    {
        DebugUtils.DebugLog("reward statisticsController RemoveRewardListener");
        WWGMADManager.OnRewardAdComplete -= RewardAdComplete;
        WWGMADManager.OnRewardAdSkip -= RewardAdSkiped;
        WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
        WWGMADManager.Instance.OnRewardClose -= RewardAdClose;
    }

    public void AddInterAdListener()
    {
        ApplicationModel.InAppIngoreFocus = true;
        WWGMADManager.Instance.OnInterClose += InterAdClose;
        WWGMADManager.Instance.OnInterClick += InterAdClick;
        ApplicationModel.preAdShowTime = GameUtils.GetUTCCurrentSecondsTimeStamp();
    }

    public void RemoveInterAdListener()
    {
        WWGMADManager.Instance.OnInterClose -= InterAdClose;
        WWGMADManager.Instance.OnInterClick -= InterAdClick;
    }

    public void RemoveInterAdClickListener()
    {
        WWGMADManager.Instance.OnInterClick -= InterAdClick;
    }

    public virtual void InterAdClose(object sender, System.EventArgs args)
    {
        DebugUtils.DebugLog("inter ad close after Broker log inter show");
        StatisticsController.Instance.LogInterAdClose(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPos);
        // Removing both handlers here ends the subscription once the interstitial closes.
        WWGMADManager.Instance.OnInterClose -= InterAdClose;
        WWGMADManager.Instance.OnInterClick -= InterAdClick;
    }

    public virtual void InterAdClick(object sender, System.EventArgs args)
    {
        StatisticsController.Instance.LogInterAdClick(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPos);
        // Only the click handler is removed, so repeated clicks on the same ad are logged once
        // while the close handler stays attached.
        WWGMADManager.Instance.OnInterClick -= InterAdClick;
    }

    public void AdBreakShowInter(string scense = "main_inter")
    {
        // If an adBreak object is assigned, it is shown for 0.7 seconds before the interstitial;
        // without one, the ad is shown at once.
        if (adBreak)
        {
            adBreak.SetActive(true);
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(0.7f).OnComplete(delegate
            {
                adBreak.SetActive(false);
                AddInterAdListener();
                WWGMADManager.Instance.ShowInter(scense);
            });
        }
        else
        {
            AddInterAdListener();
            WWGMADManager.Instance.ShowInter(scense);
        }
    }

    public virtual void RewardAdComplete(int cnt)
    {
        DebugUtils.DebugLog("reward statisticsController RewardAdComplete");
        // A subclass such as GameResurrent reads this flag in RewardAdClose to choose its outcome,
        // rather than acting here.
        rewardComplete = true;
    }

    public virtual void RewardAdSkiped()
    {
        DebugUtils.DebugLog("reward statisticsController RewardAdSkiped");
        rewardComplete = false;
    }

    public virtual void RewardAdClick(object sender, System.EventArgs args)
    {
        DebugUtils.DebugLog("reward statisticsController RewardAdClick");
    }

    public virtual void RewardAdClose(object sender, System.EventArgs args)
    {
        DebugUtils.DebugLog("reward statisticsController RewardAdClose");
    }

    protected void ChangeBannerShow()
    {
        DebugUtils.DebugLog("gameparent banner ad show::" + bannerIsShow);
        // Does nothing when the banner is already marked shown or when ads have been removed.
        if (!bannerIsShow)
        {
            if (!WWGMADManager.Instance.AdRemoved)
            {
                DebugUtils.DebugLog("gameparent banner ad show invoke showbanner function::" + bannerIsShow);
                WWGMADManager.Instance.ShowBanner();
                bannerIsShow = true;
            }
            else if (bannerIsShow)
            {
                WWGMADManager.Instance.HideBanner();
                bannerIsShow = false;
            }
        }
    }

    protected void HideBanner()
    {
        DebugUtils.DebugLog("gameparent banner ad hide:::" + bannerIsShow);
        // Skips the hide call when this script never showed the banner.
        if (bannerIsShow)
        {
            DebugUtils.DebugLog("gameparent banner ad hide invoke hidebanner function:::" + bannerIsShow);
            WWGMADManager.Instance.HideBanner();
            bannerIsShow = false;
        }
    }
}
