/*
 * Plays the Home scene's star economy through the host: the store and its packs, the special
 * offer, the remove-ads button, the daily sign-in and the gift box. Tests check what the simulated
 * ad and purchase services write to the log and the alert list. WithEnv switches ad behaviour for
 * a single load. A paid result must be armed before the click with SimulateNextPurchaseSuccess;
 * otherwise every purchase fails, so the default cases check that nothing is granted.
 */
using System;
using System.Linq;
using EasyMobile;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The Home scene's store, special offer, remove-ads button, daily sign-in and gift box, played through the host.</summary>
public class HomeRewardsTests : GameTest
{
    static string Label(string path) => GameHost.Find(path).GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// Any object GameHost.Find returns counts as shown, and any exception from Find counts as
    /// hidden, so a missing path reads false instead of failing the test.
    /// </summary>
    static bool Shown(string path)
    {
        try { return GameHost.Find(path) != null; }
        catch (Exception) { return false; }
    }
    /// <summary>
    /// Current UTC time in seconds, the clock the offer's login time and the gift's last-taken time
    /// are set against.
    /// </summary>
    static long Now => (long)GameUtils.GetUTCCurrentTimeStamp(false);

    /// <summary>
    /// Sets the variable to "1" only while run executes and clears it in finally, so a failing
    /// assertion inside cannot leak it into later tests.
    /// </summary>
    static void WithEnv(string name, Action run)
    {
        Environment.SetEnvironmentVariable(name, "1");
        try { run(); }
        finally { Environment.SetEnvironmentVariable(name, null); }
    }

    // ---- store (job 3) ----

    [Fact]
    public void StoreOpensFromTheStarBarAndClosesAgain()
    {
        Load("Home");
        Run("wait 1", "click AddStarsButton", "wait 1");
        Assert.True(Shown("Store"));
        // The store records where it was opened from.
        Assert.Equal("home_star", LogModel.Instance.storeOrigin);

        Run("click Store/CloseButton", "wait 2");
        Assert.False(Shown("Store"));
    }

    [Fact]
    public void FreeVideoStarsPayTwentyFiveAndCountTowardTheDailyFive()
    {
        Load("Home", () => PlayerPrefs.SetInt("totalStarNum", 100));
        // Six seconds cover the rewarded video and the reward.
        Run("wait 1", "click CartButton", "wait 1", "click Store/Items/FreeStars/AdsView", "wait 6");

        // 100 + 25, with one of today's five free videos counted in store_star.
        Assert.Equal(125, ApplicationModel.StarNum);
        Assert.Equal(1, PlayerPrefs.GetInt("store_star"));
        Assert.False(Shown("Store"));
        Assert.Equal("125", Label("StarBar/StarNum"));
    }

    [Fact]
    public void FreeVideoStarsStopAfterFiveADay()
    {
        // Five already taken, and store_star_day equal to today's day of year marks them as
        // today's.
        Load("Home", () => { PlayerPrefs.SetInt("store_star", 5); PlayerPrefs.SetInt("store_star_day", DateTime.Now.DayOfYear); });
        Run("wait 1", "click CartButton", "wait 1", "click Store/Items/FreeStars/AdsView", "wait 3");

        // A toast answers the tap instead of a paid-out video, and no stars are granted.
        Assert.Contains("[ADS] toast:", Log.ToString());
        Assert.DoesNotContain("video pos 4", Log.ToString());
        Assert.Equal(0, ApplicationModel.StarNum);
    }

    [Fact]
    public void StarPacksRemoveAdsAndRestoreAnswerUnpaidAndChangeNothing()
    {
        Load("Home");
        Run("wait 1", "click CartButton", "wait 1",
            "click Pack120", "click Pack660", "click Pack3120", "click Pack1440", "click Store/Items/RemoveAds", "click RestoreButton", "wait 1");

        var log = Log.ToString();
        // Three packs report through pay items 1 to 3 as not paid. The 1440 pack, remove-ads and
        // restore fail through the purchasing service.
        foreach (var item in new[] { "1", "2", "3" }) Assert.Contains("[ADS] pay item " + item + ": not paid", log);
        Assert.Contains("[iap] purchase failed 1440star", log);
        Assert.Contains("[iap] purchase failed removead", log);
        Assert.Contains("[iap] restore failed", log);
        Assert.Equal(4, NativeUI.ShownAlerts.Count(a => a.Message == "Purchasing Unavailable")); // 1440star, removead (store and home button), restore
        Assert.Equal(0, ApplicationModel.StarNum);
        Assert.False(WWGMADManager.Instance.AdRemoved);
        // The store stays open after the failures.
        Assert.True(Shown("Store"));
    }

    [Fact]
    public void APaidStarPackGrantsItsStarsAndTheRemoveAdsPackRemovesAds()
    {
        Load("Home");
        Run("wait 1", "click CartButton", "wait 1");
        // Only the next purchase succeeds, so the success is armed again before the second buy.
        InAppPurchasing.SimulateNextPurchaseSuccess();
        Run("click Pack1440", "wait 3");
        Assert.Equal(1440, ApplicationModel.StarNum);
        // A star pack does not remove ads, and removing ads grants no stars.
        Assert.False(WWGMADManager.Instance.AdRemoved);

        Run("click CartButton", "wait 1");
        InAppPurchasing.SimulateNextPurchaseSuccess();
        Run("click Store/Items/RemoveAds", "wait 3");
        Assert.True(WWGMADManager.Instance.AdRemoved);
        Assert.Equal(1440, ApplicationModel.StarNum);
    }

    [Fact]
    public void StoreVideoPopPaysTwentyFiveAfterARewardedVideo()
    {
        Load("Home");
        // Tapping FreeStars opens VideoPop, and its receive button plays the rewarded video.
        Run("wait 2", "click CartButton", "wait 1", "click Store/Items/FreeStars", "wait 1", "click VideoPop/Bg/ReceiveButton", "wait 6");

        Assert.Equal(25, ApplicationModel.StarNum);
        Assert.False(Shown("Store"));
        Assert.Equal("25", Label("StarBar/StarNum"));
    }

    [Fact]
    public void StoreVideoPopClosesTheStoreWhenNoVideoIsReady()
    {
        // With no ad fill the native video view is absent, and FreeStars closes the store without
        // the pop.
        WithEnv("AD_NO_FILL", () =>
        {
            Load("Home");
            Run("wait 2", "click CartButton", "wait 1");
            Assert.False(Shown("AdsView"), "no native video: the pop's opener is left");
            Run("click Store/Items/FreeStars", "wait 3");
        });
        // Checked after WithEnv has cleared the variable; the state left by the load is what is
        // examined.
        Assert.False(Shown("VideoPop"));
        Assert.False(Shown("Store"));
        Assert.Equal(0, ApplicationModel.StarNum);
    }

    // ---- special offer (job 4) ----

    [Fact]
    public void SpecialOfferShowsTheCurrentOfferWithItsCountdownAndBuyingAnswersUnpaid()
    {
        Load("Home");
        Run("wait 1", "click SPOfferButton", "wait 1");

        // A first login shows 600 + 240 stars at its price and discount, with a countdown of 05 or
        // 06 hours.
        Assert.Equal("600", Label("SPOffer/Panel/Stars"));
        Assert.Equal("240", Label("SPOffer/Panel/BonusStars"));
        Assert.Equal("$4.99", Label("SPOffer/Panel/Price"));
        Assert.Equal("40% OFF", Label("SPOffer/Panel/Percent"));
        Assert.Matches(@"^0[56]:[0-5]\d:[0-5]\d$", Label("SPOffer/Panel/Countdown"));

        // The buy tries the 660star product and fails, leaving the offer unpurchased and the panel
        // open.
        Run("click SPOffer/Panel/BuyButton", "wait 1");
        Assert.Contains("[iap] purchase failed 660star", Log.ToString());
        Assert.False(ApplicationModel.currSPOffer.purchased);
        Assert.Equal(0, ApplicationModel.StarNum);
        Assert.True(Shown("SPOffer"));
    }

    [Fact]
    public void SpecialOfferAlternatesInSixHourWindowsFromTheFirstLogin()
    {
        // 21600 s is six hours. A login 6 h 10 min ago puts now 10 min into the second window,
        // which ends at login + 2 × 21600, leaving 5:50.
        int login = (int)Now - 21600 - 600; // the second window: the other offer, 5:50 left
        Load("Home", () => PlayerPrefs.SetInt("loginTime", login));
        Run("wait 1", "click SPOfferButton", "wait 1");

        Assert.Equal("3120star", ApplicationModel.currSPOffer.name);
        Assert.Equal(login + 2 * 21600, ApplicationModel.currSPOffer.ending);
        Assert.Equal("2560", Label("SPOffer/Panel/Stars"));
        Assert.Equal("$19.99", Label("SPOffer/Panel/Price"));
        // 5:49 or 5:50, depending on when the second ticks.
        Assert.Matches(@"^05:(49|50):[0-5]\d$", Label("SPOffer/Panel/Countdown"));
    }

    // ---- home remove-ads button (job 5) ----

    [Fact]
    public void HomeNoAdsButtonBuysUnpaidAndTheAlertSaysSo()
    {
        Load("Home");
        Run("wait 1", "click HomeNoAd", "wait 1");

        Assert.Contains("[iap] purchase removead", Log.ToString());
        // Exactly one alert, so the button triggers a single purchase attempt.
        var alert = Assert.Single(NativeUI.ShownAlerts);
        Assert.Equal("Purchasing Unavailable", alert.Message);
        Assert.False(WWGMADManager.Instance.AdRemoved);
    }

    [Fact]
    public void HomeNoAdsButtonOnlyShowsTheNoticeOnceAdsAreRemoved()
    {
        // ad_removed set to 1 makes the button show its notice and start no purchase.
        Load("Home", () => PlayerPrefs.SetInt("ad_removed", 1));
        Run("wait 1", "click HomeNoAd", "wait 1");

        Assert.True(Shown("HomeNoAd/AdRemovedPop"));
        Assert.DoesNotContain("[iap] purchase", Log.ToString());
    }

    // ---- daily sign-in (job 6) ----

    /// <summary>Home with a sign-in due: the panel opens when a reward ad is ready as the page starts (the second load).</summary>
    void LoadWithSignIn(int daysSince, int streak)
    {
        Load("Home", () =>
        {
            // Dates the last sign-in daysSince days back. Tests use one day to continue the streak
            // and three to break it.
            PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now.AddDays(-daysSince)));
            PlayerPrefs.SetInt("continuousdays", streak);
        });
        // The panel opens only on the second load, once a reward ad is ready.
        Run("wait 2", "scene Home", "wait 1");
        Assert.True(Shown("DailyCheck"));
    }

    [Fact]
    public void SignInDoubleClaimPaysTwiceTodaysStarsAdvancesTheStreakAndFliesThem()
    {
        // Streak 3 with one day since, so today is day 4, worth 20.
        LoadWithSignIn(1, 3);
        Assert.True(Shown("Day4/Today"));
        Assert.Equal("20", Label("Day4/Today/Stars"));

        Run("click DailyCheck/Panel/DoubleButton", "wait 1");
        // The double claim pays 2 × 20, the streak moves to 4, and the saved date becomes today.
        Assert.Equal(40, ApplicationModel.StarNum);
        Assert.Equal(4, PlayerPrefs.GetInt("continuousdays"));
        Assert.Equal(DateTime.Now.Date, JsonConvert.DeserializeObject<DateTime>(PlayerPrefs.GetString("lastdailycheck")).Date);
        Assert.False(Shown("DailyCheck"));
        Assert.True(Shown("RewardStarPanel"));

        Run("wait 3");
        Assert.False(Shown("RewardStarPanel"));
        Assert.Equal("40", Label("StarBar/StarNum"));
    }

    [Fact]
    public void SignInAfterAMissedDayStartsTheStreakAgainAndTheSingleClaimPaysOnce()
    {
        // Three days since breaks the streak, so today is day 1, worth 10.
        LoadWithSignIn(3, 3);
        Assert.True(Shown("Day1/Today"));

        Run("click DailyCheck/Panel/ReceiveButton", "wait 4");
        Assert.Equal(10, ApplicationModel.StarNum);
        Assert.Equal(1, PlayerPrefs.GetInt("continuousdays"));
    }

    [Fact]
    public void SignInVideoClaimPaysFourTimesAfterTheRewardedVideo()
    {
        LoadWithSignIn(1, 1);
        // The receive tap comes after the video reward, while the panel is leaving.
        Run("click DailyCheck/Panel/AdsView/VideoButtonVI", "wait 2.5", "click DailyCheck/Panel/ReceiveButton", "wait 5");

        Assert.Equal(60, ApplicationModel.StarNum); // day 2: 15 x 4, and the claim tapped as the panel leaves pays nothing
        Assert.Equal(2, PlayerPrefs.GetInt("continuousdays"));
    }

    [Fact]
    public void SignInVideoClaimPaysOnceWhenTheVideoIsSkipped()
    {
        // With AD_SKIP the video ends unfinished, so only day 2's plain 15 is paid.
        WithEnv("AD_SKIP", () =>
        {
            LoadWithSignIn(1, 1);
            Run("click DailyCheck/Panel/VideoButton", "wait 8");
        });
        Assert.Equal(15, ApplicationModel.StarNum);
        Assert.Equal(2, PlayerPrefs.GetInt("continuousdays"));
    }

    [Fact]
    public void SignInStarTableRunsSevenDaysAndTheSeventhWrapsTheStreak()
    {
        // Streak 6, so days 1 to 6 show as signed and today is day 7.
        LoadWithSignIn(1, 6);
        var stars = new[] { 10, 15, 15, 20, 20, 25, 50 };
        for (int i = 0; i < 6; i++) Assert.True(Shown("Day" + (i + 1) + "/Signed"));
        // Includes inactive children so that every day's Stars label is found.
        for (int i = 0; i < 7; i++) Assert.Equal("" + stars[i], GameObject.Find("Day" + (i + 1)).GetComponentsInChildren<TextMeshProUGUI>(true)
            .First(t => t.gameObject.name == "Stars").text);
        Assert.True(Shown("Day7/Today"));

        Run("click DailyCheck/Panel/ReceiveButton", "wait 1");
        Assert.Equal(50, ApplicationModel.StarNum);
        // Claiming day 7 pays 50 and wraps the streak to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("continuousdays"));
    }

    // ---- gift box (job 7) ----

    int OpenGiftBox()
    {
        // Opens the gift panel, taps the spawned box clone, and parses the one visible label under
        // Boxes as its star amount.
        Run("click Gift", "wait 1", "click GiftBox(Clone)", "wait 2");
        return int.Parse(GameObject.Find("Boxes").GetComponentsInChildren<TextMeshProUGUI>().Single().text);
    }

    [Fact]
    public void GiftBoxOpensWhenReadyPaysItsStarsAndStartsTheNextWait()
    {
        Load("Home");
        Run("wait 1");
        // A fresh install has a gift ready and three left today.
        Assert.True(Shown("Gift/Box"));
        Assert.Equal("3", Label("Gift/GiftsLeft"));

        int box = OpenGiftBox();
        Assert.Contains(box, new[] { 10, 15, 20 });
        // Closing the panel pays the box, and the star bar updates after the wait.
        Run("click GiftStepOne/Panel/CloseButton", "wait 4");

        Assert.Equal(box, ApplicationModel.StarNum);
        Assert.False(Shown("GiftStepOne"));
        Assert.Equal("" + box, Label("StarBar/StarNum"));
        // currentNum counts gifts taken today.
        Assert.Equal(1, JsonConvert.DeserializeObject<DaliyHomeGift>(PlayerPrefs.GetString("daliyHomeGift")).currentNum);
        Assert.False(Shown("Gift/Box"));
        // The next wait is 30 s, shown as 0:30 or 0:29.
        Assert.Matches("^0:(29|30)$", Label("Gift/Layer/Countdown"));
        Assert.Equal("2", Label("Gift/GiftsLeft"));
    }

    [Fact]
    public void GiftBoxVideoDoublesItsStars()
    {
        Load("Home");
        Run("wait 2");
        int box = OpenGiftBox();
        Run("click GiftStepOne/Panel/AdsView/SeeAdButtonVI", "wait 8");

        Assert.Equal(2 * box, ApplicationModel.StarNum);
    }

    [Theory]
    [InlineData(1, 10, 20, false)]  // second gift, 10 s into its 30 s wait
    [InlineData(3, 5000, 0, false)] // all three taken today: no countdown
    public void GiftBoxWaitsThirtySecondsThenFifteenMinutesForThreeADay(int taken, int secondsAgo, int left, bool opens)
    {
        // Three a day with waits of 0, 30 and 900 s, the gifts already taken, and a last-taken
        // time secondsAgo before now. In case one, 10 s into a 30 s wait leaves 20.
        var gift = new DaliyHomeGift(3, new System.Collections.Generic.List<int> { 0, 30, 900 }, taken, Now - secondsAgo, (long)GameUtils.GetLocalCurrentDateSeconds());
        Load("Home", () => PlayerPrefs.SetString("daliyHomeGift", JsonConvert.SerializeObject(gift)));
        Run("wait 1");
        // Both left and left - 1 are accepted in case the label has already ticked. With none left
        // the label is empty.
        if (!opens) Assert.Contains(Label("Gift/Layer/Countdown"), left == 0 ? new[] { "" } : new[] { GameUtils.TimeFormateStr(left, "MS"), GameUtils.TimeFormateStr(left - 1, "MS") });
        Assert.Equal("" + (3 - taken), Label("Gift/GiftsLeft"));

        Run("click Gift", "wait 1");
        // The panel opens only when a gift is ready, and neither case here is ready.
        Assert.Equal(opens, Shown("GiftStepOne"));
    }
}
