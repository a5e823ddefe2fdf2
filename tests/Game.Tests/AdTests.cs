/*
 * These tests drive the ad manager through a loaded Home scene and advance game time with "wait"
 * commands. The handlers record into one shared list, and the AD_SKIP and AD_NO_FILL environment
 * variables steer the ad network's behaviour. Each test saves and restores the variable it sets,
 * so later tests see the default fill and completion.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>The ad manager over the game's ad code and the networks' stand-ins.</summary>
public class AdTests : GameTest
{
    /// <summary>
    /// The handlers append here in the order they are raised, so the assertions check the order of
    /// events as well as which ones fired.
    /// </summary>
    readonly List<string> events = new List<string>();
    void Complete(int count) => events.Add("complete");
    void Skip() => events.Add("skip");
    void Close(object sender, EventArgs args) => events.Add("close");

    [Theory]
    [InlineData(null, "complete")]
    [InlineData("1", "skip")]
    public void RewardedVideoRaisesCompleteOrSkipThenClose(string skip, string result)
    {
        // A null value removes the variable, so the first case runs with the default behaviour,
        // where the video completes. The second case sets "1", which makes it skip.
        Environment.SetEnvironmentVariable("AD_SKIP", skip);
        try
        {
            Load("Home");
            Run("wait 3");
            var ads = WWGMADManager.Instance;
            Assert.True(ads.IsRewardAdReady("main_reward"));
            WWGMADManager.OnRewardAdComplete += Complete;
            WWGMADManager.OnRewardAdSkip += Skip;
            ads.OnRewardClose += Close;
            ads.ShowRewardVideo("main_reward");
            Run("wait 3");
        }
        finally
        {
            Environment.SetEnvironmentVariable("AD_SKIP", null);
            WWGMADManager.OnRewardAdComplete -= Complete;
            WWGMADManager.OnRewardAdSkip -= Skip;
        }
        // The outcome, "complete" or "skip", must come before "close", with exactly one of each.
        Assert.Equal(new[] { result, "close" }, events);
    }

    [Fact]
    public void RemovedAdsStopInterstitialsAndBannersAlsoForANewManager()
    {
        Load("Home");
        Run("wait 8");
        var ads = WWGMADManager.Instance;
        ads.ShowBanner();
        Run("wait 1");
        Assert.Contains("banner show", Log.ToString());
        ads.HideBanner();
        // The log is cleared so the later "banner show" checks only see output written after the
        // ads were removed.
        Log.GetStringBuilder().Clear();
        Assert.True(ads.IsInterReady("main_inter"));
        ads.RemoveAds();
        ads.OnInterClose += Close;
        ads.ShowInter("main_inter");
        ads.ShowBanner();
        Run("wait 3");
        Assert.Empty(events);
        // After RemoveAds, ShowInter neither fires a close nor uses up the loaded interstitial.
        Assert.True(ads.IsInterReady("main_inter"), "the ready interstitial was not used");
        Assert.DoesNotContain("banner show", Log.ToString());

        // Load reloads PlayerPrefs and resets every static, so the next manager is new. Its
        // AdRemoved being true shows the removal outlives both the old instance and the statics.
        Load("Home");
        Run("wait 8");
        Assert.NotSame(ads, WWGMADManager.Instance);
        ads = WWGMADManager.Instance;
        Assert.True(ads.AdRemoved);
        Assert.True(ads.IsInterReady("main_inter"));
        ads.OnInterClose += Close;
        ads.ShowInter("main_inter");
        ads.ShowBanner();
        Run("wait 3");
        Assert.Empty(events);
        Assert.DoesNotContain("banner show", Log.ToString());
    }

    [Fact]
    public void AReturnFromTheBackgroundShowsTheBreakScreenThenTheInterstitialButTheLaunchDoesNot()
    {
        Load("Home");
        Run("wait 8");
        // Eight seconds after launch there is still no interstitial, because only a return from
        // the background shows one.
        Assert.DoesNotContain("ShowInter main_inter", Log.ToString());
        Run("away");
        // The break screen is already active right after the return. After one more second the
        // interstitial is requested and the screen is gone.
        Assert.True(SceneKit.Named("AdBreak(Clone)").activeInHierarchy);
        Run("wait 1");
        Assert.Contains("ShowInter main_inter", Log.ToString());
        Assert.False(SceneKit.Named("AdBreak(Clone)").activeInHierarchy);
    }

    [Fact]
    public void AFailedLoadIsRetriedByTheLoadScheduler()
    {
        // The old value is kept so the finally block restores it rather than clearing it.
        var noFill = Environment.GetEnvironmentVariable("AD_NO_FILL");
        Environment.SetEnvironmentVariable("AD_NO_FILL", "1");
        try
        {
            Load("Home");
            Run("wait 5");
            Assert.False(WWGMADManager.Instance.IsRewardAdReady("main_reward"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("AD_NO_FILL", noFill);
        }
        // Timeline: the load fails in the first 5 seconds. At 10 seconds the ad is still not
        // ready, and by 20 seconds a retry has filled it. The retry therefore comes more than 5
        // seconds after the no-fill is lifted and no later than 15.
        Run("wait 5");
        Assert.False(WWGMADManager.Instance.IsRewardAdReady("main_reward"), "no new load before the retry time");
        Run("wait 10");
        Assert.True(WWGMADManager.Instance.IsRewardAdReady("main_reward"), "loaded by the retry");
    }
}
