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

    [Fact]
    public void TheStartMenuLeadsThroughAModesLevelPagesToThatLevelInColorDoku()
    {
        Load("Home");
        Run("spawn StartGame");
        Assert.True(Named("PlayPage").activeSelf);
        Run("click PlayButton");
        Assert.False(Named("PlayPage").activeSelf);
        Assert.Equal(5, Named("SelectModelPage").transform.childCount);
        string FirstLabel() => Named("SelectLevelPage").transform.GetChild(0).GetComponentInChildren<UnityEngine.UI.Text>().text;
        Run("click ReturnButton", "click PlayButton"); // the mode list is set again
        Run("click SelectModelPage/Mode(Clone)"); // simple: six groups of 50 levels, 20 a page
        Assert.Single(Log.ToString().Split('\n'), l => l.StartsWith("_curBtnModel is Simple"));
        Assert.Equal("1", FirstLabel());
        for (int page = 1; page < 16; page++) Run("click RightArrow");
        Assert.Equal("281", FirstLabel());
        Run("click LeftArrow");
        Assert.Equal("261", FirstLabel());
        Run("click ReturnButton");
        Assert.True(Named("SelectModelPage").activeSelf);
        Assert.False(Named("SelectLevelPage").activeSelf);
        Named("SelectModelPage").transform.GetChild(3).GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); // master: 200 levels
        Run("click RightArrow");
        Assert.Equal("21", FirstLabel()); // another mode starts again from its first page
        Run("click LeftArrow");
        // Levels are ordered by their number in the group: the seventh button is a master group's level 2,
        // whatever the pooled button showed before.
        Named("SelectLevelPage").transform.GetChild(6).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Run("wait 1");
        Assert.Equal("ColorDoku", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(Named("GamePanel").activeSelf);
        Assert.Equal(2, ColorDokuApplicationModel.Currlevel.levelId);
        Assert.StartsWith("master", ColorDokuApplicationModel.CurrGroup.category);
    }

    [Fact]
    public void TheFollowerEasesTowardsThePointer()
    {
        Load("Home");
        Run("spawn FollowMouse", "move 1 2", "wait 2");
        var p = Named("FollowMouse").transform.position;
        Assert.Equal(1f, p.x, 1);
        Assert.Equal(2f, p.y, 1);
    }

    [Fact]
    public void TheCapsuleCastShowsItsVolumeWhileItsKeyIsHeld()
    {
        Load("Home");
        Run("spawn DebugShowCapsuleCast", "hold P", "frames 2");
        Assert.True(Named("Cube").GetComponent<Renderer>().enabled);
        Run("release P", "frames 1");
        Assert.False(Named("Cube").GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void HsvConversionsRoundTripTheColours()
    {
        foreach (var c in new[] { Color.red, Color.green, Color.blue, new Color(0.2f, 0.6f, 0.4f) })
        {
            var hsv = UnityEngine.UI.Extensions.ColorPicker.HSVUtil.ConvertRgbToHsv(c);
            var back = UnityEngine.UI.Extensions.ColorPicker.HSVUtil.ConvertHsvToRgb(hsv.H, hsv.S, hsv.V, 1);
            Assert.Equal(c.r, back.r, 1);
            Assert.Equal(c.g, back.g, 1);
            Assert.Equal(c.b, back.b, 1);
        }
        Assert.Equal(120, UnityEngine.UI.Extensions.ColorPicker.HSVUtil.ConvertRgbToHsv(Color.green).H, 0);
    }
}
