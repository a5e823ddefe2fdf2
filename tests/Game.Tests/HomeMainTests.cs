/*
 * Exercises the Home page through the test host. Each test seeds PlayerPrefs in Load's callback,
 * drives the page with frames, waits, clicks and direct method calls by object path, and then
 * checks labels, visibility, saved prefs, the log and the active scene. The page reads prefs as it
 * starts, so a test that needs a fresh read reloads with "scene Home". The daily sign-in panel
 * opens once a day has passed, so most tests mark today as signed in to keep it out of the way.
 */
using System;
using DarkTonic.MasterAudio;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using static SceneKit;

/// <summary>The Home page (HomeMain.cs): start screen, game buttons, grade, settings, services, exit.</summary>
public class HomeMainTests : GameTest
{
    static string Label(string path) => GameHost.Find(path).GetComponent<TextMeshProUGUI>().text;
    static bool Shown(string name) => Named(name).activeInHierarchy;
    /// <summary>
    /// Stores the current DateTime as JSON, the same form these tests read back with JsonConvert.
    /// It is meant for use inside Load's callback.
    /// </summary>
    static void SignedInToday() => PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now));

    // ---- start ----

    [Fact]
    public void StartShowsTheStarBalanceAndEachGamesBestScores()
    {
        Load("Home", () =>
        {
            PlayerPrefs.SetInt("totalStarNum", 120);
            PlayerPrefs.SetInt("lapEndLessHighScore", 321);
            PlayerPrefs.SetInt("ringEndLessHighScore", 45);
            PlayerPrefs.SetInt("DualHighScore", 900);
            PlayerPrefs.SetInt("cubesRotateHighScore", 77);
            // Grade 5 means the challenge page shows scores instead of locks.
            PlayerPrefs.SetInt("currentGrade", 5);
            SignedInToday();
        });
        Run("frames 3");
        Assert.Equal("120", Label("StarBar/StarNum"));
        Assert.Equal("321", Label("EndlessPage/Laps/Best"));
        Assert.Equal("45", Label("EndlessPage/Loops/Best"));
        Assert.Equal("900", Label("EndlessPage/DualMatch/Best"));
        Assert.Equal("77", Label("ChallengePage/Cubes/Score/Best"));
    }

    [Fact]
    public void SignInPanelOpensWhenADayHasPassedAndARewardAdWasReady()
    {
        Load("Home");
        Run("frames 3");
        // On the first load no reward ad is ready when the page wakes, so the panel stays closed
        // even with no sign-in saved.
        Assert.False(Shown("DailyCheck"), "no reward ad loaded yet when the page woke");
        // After two seconds an ad is ready, and reloading Home opens the panel without the unlock
        // popup.
        Run("wait 2", "scene Home", "frames 3");
        Assert.True(Shown("DailyCheck"));
        Assert.False(Shown("UnlockMode"));
    }

    // ---- rule: challenge modes are locked below grade 5 ----

    [Theory]
    [InlineData(4, true)]
    [InlineData(5, false)]
    public void ChallengeModesAreLockedBelowGradeFive(int grade, bool locked)
    {
        Load("Home", () => { PlayerPrefs.SetInt("currentGrade", grade); SignedInToday(); });
        Run("frames 3");
        foreach (var game in new[] { "Laps", "Loops", "Cubes" })
        {
            // The Lock child is active at grade 4 but not at 5, and the Score child shows the
            // opposite.
            Assert.Equal(locked, Named("ChallengePage").transform.Find(game + "/Lock").gameObject.activeSelf);
            Assert.Equal(!locked, Named("ChallengePage").transform.Find(game + "/Score").gameObject.activeSelf);
        }
        // DescBg shows only while the challenges are locked.
        Assert.Equal(locked, Shown("DescBg"));
    }

    [Fact]
    public void ALockedChallengeButtonStartsNothing()
    {
        Load("Home");
        // With no grade saved the challenges are locked, so the click changes neither the scene
        // nor any play counter.
        Run("frames 3", "click ChallengePage/Laps", "wait 1");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.False(PlayerPrefs.HasKey("lapsPlayTime"));
        Assert.False(PlayerPrefs.HasKey("lastPlayGame"));
    }

    // ---- pick a game ----

    [Fact]
    public void GameButtonRecordsThePlayLoadsItsSceneAndMarksItLastPlayed()
    {
        Load("Home");
        Run("frames 3", "click EndlessPage/ColorPops", "wait 1");
        Assert.Equal("ColorPops", SceneManager.GetActiveScene().name);
        // A click counts one play, stores "pops" as last played, and adds it to the JSON list of
        // played types.
        Assert.Equal(1, PlayerPrefs.GetInt("popsPlayTime"));
        Assert.Equal("pops", PlayerPrefs.GetString("lastPlayGame"));
        Assert.Contains("\"pops\"", PlayerPrefs.GetString("userPlayGameTypeList"));

        // Reloading Home moves the LastPlayed marker to the clicked game.
        Run("scene Home", "frames 3");
        Assert.True(GameHost.Find("EndlessPage/ColorPops/LastPlayed").activeInHierarchy);
        Assert.False(Named("EndlessPage").transform.Find("Laps/LastPlayed").gameObject.activeSelf);
    }

    [Fact]
    public void TheFirstEndlessLapsEverLoadsTheTutorial()
    {
        Load("Home");
        Run("frames 3", "click EndlessPage/Laps", "wait 1");
        // With no laps plays before, the tutorial scene loads, with endless mode already set.
        Assert.Equal("LapsTutorial", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("lapsPlayTime"));
        Assert.Equal(LapsFinalData.ModelEndlessName, ApplicationLapsModel.CurrentModel);
        // Now that one play is counted, the same button loads Laps itself.
        Run("scene Home", "frames 3", "click EndlessPage/Laps", "wait 1");
        Assert.Equal("Laps", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ModePanelSetsTheModeAndLoadsTheSceneAfterAnInterstitialWhenTheGateAllowsOne()
    {
        // One prior play each, so the laps button skips its tutorial.
        Load("Home", () => { PlayerPrefs.SetInt("lapsPlayTime", 1); PlayerPrefs.SetInt("cubesPlayTime", 1); });
        // Five seconds let the interstitial load before the mode is picked.
        Run("wait 5", "click LapsModes", "wait 1", "click LapsModeSelect/Items/Endless", "wait 3");
        Assert.Contains("[admob] interstitial closed", Log.ToString());
        Assert.Equal("Laps", SceneManager.GetActiveScene().name);
        Assert.Equal(2, PlayerPrefs.GetInt("lapsPlayTime"));
        Assert.Equal(LapsFinalData.ModelEndlessName, ApplicationLapsModel.CurrentModel);

        Run("scene Home", "frames 3", "click CubesModes", "wait 1", "click CubesModeSelect/Items/Challenge", "wait 3");
        // Two mode picks give two closed interstitials in the log.
        Assert.Equal(2, Log.ToString().Split("[admob] interstitial closed").Length - 1); // the challenge counts its play too
        Assert.Equal("Cubes", SceneManager.GetActiveScene().name);
        Assert.Equal("cubes", PlayerPrefs.GetString("lastPlayGame"));
        Assert.Equal(CubeFinalData.ModelRotateName, ApplicationCubesModel.CurrentModel);
    }

    // ---- grade ----

    [Fact]
    public void GradeRisePaysItsStarsAndAtGradeFiveUnlocksTheChallengesWithThePopup()
    {
        Load("Home", () =>
        {
            PlayerPrefs.SetInt("currentGrade", 4);
            PlayerPrefs.SetInt("currentGradePlayTime", 2);
            PlayerPrefs.SetInt("totalStarNum", 100);
            SignedInToday();
        });
        // Calls GradeGiftChangeEnable on the Grade object directly.
        Run("frames 3", "call Grade GradeGiftChangeEnable", "wait 4"); // what the game-over screen does when the plays are reached
        // The rise from grade 4 to 5 pays 10 stars (110 - 100) and resets the plays toward the
        // next grade.
        Assert.Equal(110, PlayerPrefs.GetInt("totalStarNum"));
        Assert.Equal("110", Label("StarBar/StarNum"));
        Assert.Equal(5, PlayerPrefs.GetInt("currentGrade"));
        Assert.Equal(0, PlayerPrefs.GetInt("currentGradePlayTime"));
        Assert.Equal("5", Label("GradeLogo/GradeText"));
        Assert.False(Named("ChallengePage").transform.Find("Laps/Lock").gameObject.activeSelf);

        // The unlock popup shows on the next Home load, not immediately.
        Run("scene Home", "frames 3", "wait 1");
        Assert.True(Shown("UnlockMode"));
        Run("click KnowBtn", "wait 2");
        Assert.False(Shown("UnlockMode"));
        // Dismissing it saves unlockGradePop and scrolls Modes to its third page, all the way
        // right.
        Assert.Equal("true", PlayerPrefs.GetString("unlockGradePop"));
        Assert.Equal(2, Named("Modes").GetComponent<HorizontalScrollSnap>().CurrentPage);
        Assert.Equal(1f, Named("Modes").GetComponent<ScrollRect>().horizontalNormalizedPosition);
    }

    // ---- rule: the grade table ----

    [Fact]
    public void TheGradeBarOffersTheNextGradesStarsFromTheTable()
    {
        Load("Home", () => { PlayerPrefs.SetInt("currentGrade", 9); SignedInToday(); });
        Run("frames 3");
        // At grade 9 the bar offers 15 stars for the next grade.
        Assert.Equal(15, Named("Grade").GetComponent<GradeController>().addStarNum);
    }

    // ---- settings ----

    [Fact]
    public void SoundSwitchSavesTheSettingAndSilencesTheButtons()
    {
        Load("Home");
        Run("frames 3", "click SettingBtn", "click SoundBtn");
        // Switching sound off stores 1 in musicOpen, the inverse of openMusic.
        Assert.False(ApplicationModel.openMusic);
        Assert.Equal(1, PlayerPrefs.GetInt("musicOpen"));
        Assert.True(Shown("SoundOff"));
        // The sound count so far. The rating click and reopening settings must add none while
        // muted.
        var played = MasterAudio.PlayedSounds.Count;
        Run("click RateBtn", "click Setting/CloseBtn", "click SettingBtn");
        Assert.Equal(played, MasterAudio.PlayedSounds.Count);
        Assert.Contains("[storereview] rating requested", Log.ToString());

        Run("click SoundBtn");
        Assert.True(ApplicationModel.openMusic);
        Assert.Equal(0, PlayerPrefs.GetInt("musicOpen"));
        // Switching back on stores 0 and plays the button sound again.
        Assert.Equal("button", MasterAudio.LastPlayedSound);
    }

    // ---- achievements ----

    [Fact]
    public void AchievementsSignInFirstThenOpenTheAchievementsUI()
    {
        Load("Home");
        Run("frames 3");
        // The button is hidden, so the handler is called directly.
        Assert.False(Shown("AchievementBtn"), "the page hides its achievement button");
        Run("call HomePage OnAchievementBtnClick", "wait 1");
        var log = Log.ToString();
        Assert.True(EasyMobile.GameServices.IsInitialized());
        // Sign-in must be logged before the achievements UI is shown.
        Assert.True(log.IndexOf("[gameservices] signed in") < log.IndexOf("[gameservices] show achievements"));
        Assert.Contains("home page user login success", log);
    }

    // ---- exit ----

    [Fact]
    public void EscapeAsksTheNativeExitDialogAndQuits()
    {
        Load("Home");
        Run("frames 3", "key Escape", "frames 2");
        // Escape leads to the native exit call and the host's quit flag.
        Assert.True(Host.Quit);
        Assert.Contains("exitGameUnity", Log.ToString());
    }
}
