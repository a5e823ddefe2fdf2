/*
 * These tests check the game's saved player state through the static ApplicationModel: the star
 * balance, the daily home gifts and the daily sign-in streak. Each test seeds PlayerPrefs before
 * the scene loads, then checks both the returned values and what was written back.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class ApplicationModelTests : GameTest
{
    [Fact]
    public void StarWalletClampsSavesAndTellsListeners()
    {
        Load("Home", () => PlayerPrefs.SetInt("totalStarNum", 40));
        Assert.Equal(40, ApplicationModel.StarNum);
        var told = new List<int>();
        ApplicationModel.OnStarNumChange += told.Add;

        // 40 - 100 would be -60, which is stored as 0.
        ApplicationModel.StarNum -= 100;
        Assert.Equal(0, ApplicationModel.StarNum);
        // Assigning 200001 yields 3000, yet adding 25 afterwards gives 3025. So the 3000 limit
        // applies to this assignment, not as a plain ceiling.
        ApplicationModel.StarNum = 200001;
        Assert.Equal(3000, ApplicationModel.StarNum);
        ApplicationModel.StarNum += 25;

        // The listener receives the stored value after each change, not the requested one.
        Assert.Equal(new[] { 0, 3000, 3025 }, told);
        Assert.Equal(3025, PlayerPrefs.GetInt("totalStarNum"));
    }

    [Fact]
    public void HomeGiftsAreThreeADayWithGrowingWaits()
    {
        Load("Home");
        ApplicationModel.InitDaliyHomeGift();
        Assert.Equal(0, ApplicationModel.GetHomeGiftWFCnt());
        Assert.Null(ApplicationModel.GetWFCntStr());

        ApplicationModel.ResetGiftCnt();
        // The ranges allow one second to elapse between the reset and the read. The waits are 30
        // seconds after the first gift and 900 after the second.
        Assert.InRange(ApplicationModel.GetHomeGiftWFCnt(), 29, 30);
        Assert.NotEmpty(ApplicationModel.GetWFCntStr());

        ApplicationModel.ResetGiftCnt();
        Assert.InRange(ApplicationModel.GetHomeGiftWFCnt(), 899, 900);

        ApplicationModel.ResetGiftCnt();
        Assert.Equal(0, ApplicationModel.GetHomeGiftWFCnt());
        // After the third gift the string becomes empty rather than null, which distinguishes "all
        // used today" from "none used yet".
        Assert.Equal(string.Empty, ApplicationModel.GetWFCntStr());
        Assert.Equal(3, JsonConvert.DeserializeObject<DaliyHomeGift>(PlayerPrefs.GetString("daliyHomeGift")).currentNum);
    }

    [Fact]
    public void HomeGiftsUsedUpYesterdayAreOfferedAgainToday()
    {
        // Saved state for a fully used day, timestamped 86400 seconds (one day) earlier, so
        // loading it must start a new day.
        var yesterday = new DaliyHomeGift(3, new List<int> { 0, 30, 900 }, 3, 0, (long)GameUtils.GetLocalCurrentDateSeconds() - 86400);
        Load("Home", () => PlayerPrefs.SetString("daliyHomeGift", JsonConvert.SerializeObject(yesterday)));
        ApplicationModel.InitDaliyHomeGift();
        Assert.Null(ApplicationModel.GetWFCntStr());
        Assert.Equal(0, ApplicationModel.DaliyHomeGift.currentNum);
    }

    [Fact]
    public void DailySignInExtendsTheStreakOncePerDay()
    {
        Load("Home", () =>
        {
            // The last check was yesterday with a two-day streak. One check today should make the
            // streak 3 and store today's date.
            PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now.AddDays(-1)));
            PlayerPrefs.SetInt("continuousdays", 2);
        });
        Assert.Equal(1, ApplicationModel.DaySinceLastDailyCheck());

        ApplicationModel.doDailyCheck();
        ApplicationModel.SaveLastDailyCheckDate();

        Assert.Equal(0, ApplicationModel.DaySinceLastDailyCheck());
        Assert.Equal(3, PlayerPrefs.GetInt("continuousdays"));
        Assert.Equal(DateTime.Now.Date, JsonConvert.DeserializeObject<DateTime>(PlayerPrefs.GetString("lastdailycheck")).Date);
    }
}
