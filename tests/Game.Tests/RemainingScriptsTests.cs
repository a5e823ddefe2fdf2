using System;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static SceneKit;

/// <summary>The scripts no single game holds: achievements at the end of a round, the start-menu prototype, the tools.</summary>
public class RemainingScriptsTests : GameTest
{
    [Fact]
    public void ARoundEndedPastATierGrantsItsAchievement()
    {
        Load("Home", () => PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now)));
        Run("frames 3", "click LapsModes", "click LapsModeSelect/Items/Challenge", "wait 3");
        // The first round's end signs the player in; the second one's grants the tier of its high score (Laps: 200).
        for (int round = 0; round < 2; round++)
        {
            ApplicationModel.Score = 250;
            ApplicationLapsModel.CirCleNum = 1;
            Run("wait 6", "click Resurrection/Bg/CloseButton", "wait 2", "click DoubleStars/Item/CloseButton", "wait 4");
            Assert.DoesNotContain("achievement_laps_expert", Log.ToString());
            if (round == 0) Run("click GameOver/ReplayButton", "wait 3");
        }
        Assert.Contains("[gameservices] achievement unlocked achievement_laps_talent", Log.ToString());
    }
}
