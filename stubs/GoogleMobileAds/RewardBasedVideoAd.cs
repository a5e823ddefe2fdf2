// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.RewardBasedVideoAd): one shared rewarded video; loads after a short delay; a show opens, starts, rewards, then closes.
using System;
using UnityEngine;
using GoogleMobileAds;

// Events that only a user's click would raise are offered but never raised here.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;

        /// <summary>The one shared rewarded video (a fresh engine gets a fresh one).</summary>
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        static RewardBasedVideoAd()
        {
            AdmobTimer.Reset += () => instance = null;
        }

        string adUnitId;
        bool loaded;
        int request;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            int mine = ++this.request;
            AdmobTimer.Log("rewarded load " + adUnitId);
            Engine.After(AdmobTimer.LoadDelay, () =>
            {
                if (mine != this.request) return;
                if (AdmobTimer.NoFill)
                {
                    loaded = false;
                    AdmobTimer.Log("rewarded failed to load " + adUnitId + ": No fill");
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                    return;
                }
                loaded = true;
                this.adUnitId = adUnitId;
                AdmobTimer.Log("rewarded loaded " + adUnitId);
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() => loaded;

        /// <summary>
        /// No video plays here. Opening, start, reward and close follow at 0.1, 0.2, 1.0 and 1.2 s
        /// of engine time with no player action, and the reward is left out when AD_SKIP is 1.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                AdmobTimer.Log("rewarded not ready");
                return;
            }
            loaded = false;
            string unit = adUnitId;
            AdmobTimer.Log("rewarded show " + unit);
            Engine.After(0.1f, () =>
            {
                AdmobTimer.Log("rewarded opened " + unit);
                OnAdOpening?.Invoke(this, EventArgs.Empty);
            });
            Engine.After(0.2f, () =>
            {
                AdmobTimer.Log("rewarded started " + unit);
                OnAdStarted?.Invoke(this, EventArgs.Empty);
            });
            if (!AdmobTimer.Skip) Engine.After(1.0f, () =>
            {
                // The reward is fixed here, while the real SDK reports the type and amount set for
                // the ad unit.
                var reward = new Reward { Type = "reward", Amount = 1 };
                AdmobTimer.Log("rewarded reward " + reward.Amount + " " + reward.Type + " " + unit);
                OnAdRewarded?.Invoke(this, reward);
            });
            Engine.After(1.2f, () =>
            {
                AdmobTimer.Log("rewarded closed " + unit);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
