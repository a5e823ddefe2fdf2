/*
 * Drives a DualMatch round end to end through the test host. Each test loads Home, taps the
 * DualMatch tile, and then uses reflection on the game manager's private fields to repaint the 6×6
 * board or force the step count. It then drags paths with pointer commands. Assertions read
 * TextMeshPro labels, PlayerPrefs and ApplicationModel, so the tests depend on scene object names
 * and on calling StartDualMatch before Paint, Drag or SetSteps. Every helper reads the manager
 * singleton at the moment it runs, so it always acts on the round currently loaded.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static SceneKit;

/// <summary>The DualMatch scene (DualMatch.cs) with the shared in-game panels.</summary>
public class DualMatchTests : GameTest
{
    static DualMatchGameManager Play => DualMatchGameManager.Instance;
    /// <summary>
    /// Private grid indexed [row, column], with row 0 at the top. It is cast straight from
    /// reflection, so a retyped field fails here.
    /// </summary>
    static DualMatchBallController[,] Map => (DualMatchBallController[,])Field("map");
    /// <summary>
    /// Reads a private instance field of the manager by name. A misspelled name makes GetField
    /// return null, and the GetValue call on it throws.
    /// </summary>
    static object Field(string name) => typeof(DualMatchGameManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Play);
    static string Label(string path) => GameHost.Find(path).GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// Uses activeInHierarchy, so an object counts as hidden when any parent is inactive.
    /// </summary>
    static bool Shown(string name) => Named(name).activeInHierarchy;
    /// <summary>
    /// GetComponentsInChildren without includeInactive skips inactive balls, so balls merged away
    /// and not yet refilled are not counted.
    /// </summary>
    static int ActiveBalls => Named("Board").GetComponentsInChildren<DualMatchBallController>().Length;

    /// <summary>Starts a round from Home's DualMatch tile, as a player would; the tutorial is done unless asked for.</summary>
    void StartDualMatch(bool tutorial = false, int stars = 0)
    {
        Load("Home", () =>
        {
            // Seeds the prefs Home reads. A sign-in dated today gives the daily panel no reason to
            // open, and the wallet is set to the requested stars.
            PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now));
            PlayerPrefs.SetInt("totalStarNum", stars);
            // Left unset when a tutorial is wanted, so the round opens on the learning panel. The
            // value is the string "true", which the tutorial test reads back.
            if (!tutorial) PlayerPrefs.SetString("DualGameTutorFinished", "true");
        });
        // Three frames let Home start before the tile is clicked, and the three-second wait covers
        // the scene change.
        Run("frames 3", "click EndlessPage/DualMatch", "wait 3");
    }

    /// <summary>
    /// Paints the board (rows from the top; G, B, R, Y the four colours) with the given numbers (digits; 1 where
    /// none or '.'). The base pattern (G B / R Y in 2×2 tiles) has no two same-colour neighbours.
    /// </summary>
    void Paint(string[] rows = null, string[] nums = null)
    {
        // The manager's own sprite array, indexed 0..3 in the same G, B, R, Y order that IndexOf
        // over "GBRY" yields.
        var sprites = (Sprite[])Field("normalSprites");
        for (int r = 0; r < 6; r++)
            for (int c = 0; c < 6; c++)
            {
                // When rows is null the whole board uses the base pattern. A row shorter than six
                // characters throws here, unlike a short nums row.
                var ch = rows?[r][c] ?? '.';
                // For '.', r % 2 * 2 + c % 2 gives 0 and 1 on even rows and 2 and 3 on odd rows.
                // For example, (3,4) gives 1*2+0 = 2, which is R. A letter outside GBRY gives -1,
                // and sprites[-1] throws.
                int colour = ch == '.' ? r % 2 * 2 + c % 2 : "GBRY".IndexOf(ch);
                // Columns past the end of a short or empty nums row, and '.', get 1. A digit maps
                // through d - '0', so '4' becomes 4.
                int num = nums == null || c >= nums[r].Length || nums[r][c] == '.' ? 1 : nums[r][c] - '0';
                // setBall also receives the row and column, so each ball's own coordinates match
                // its map slot after painting.
                Map[r, c].setBall(num, r, c, sprites[colour]);
            }
    }

    /// <summary>Drags over the cells (row, column) and lets go, then waits for the merge and the refill.</summary>
    void Drag(params (int r, int c)[] cells)
    {
        // Positions are captured before any input, because a merge and refill can replace the
        // controllers held in Map.
        var points = cells.Select(rc => Map[rc.r, rc.c].transform.position).ToList();
        // Pointer down on the first cell, one move per remaining cell in path order, then release
        // on the last cell.
        Run(At("down", points[0]));
        foreach (var p in points.Skip(1)) Run(At("move", p));
        // Three seconds cover the merge and the refill before the caller asserts.
        Run(At("up", points.Last()), "wait 3");
    }
    /// <summary>
    /// Invariant formatting keeps '.' as the decimal separator in the command whatever the machine
    /// culture is.
    /// </summary>
    static string At(string cmd, Vector3 p) => FormattableString.Invariant($"{cmd} {p.x} {p.y}");

    /// <summary>
    /// The writing counterpart of Field. It sets the private remaining-step counter directly so a
    /// test can force the last move of a round.
    /// </summary>
    static void SetSteps(int steps) => typeof(DualMatchGameManager).GetField("curr_steps_remain", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Play, steps);

    // ---- a round starts ----

    [Fact]
    public void AFirstPlayRunsTheTutorialToItsEndAndSavesIt()
    {
        StartDualMatch(tutorial: true);
        Assert.Equal("Drag over 3 or more balls of one colour, diagonals too", Label("LearnLine/Step1"));
        Drag((5, 4), (4, 5), (3, 4));
        Assert.True(Shown("Step2"));
        Drag((5, 3), (4, 2), (3, 3)); // three 2s: ×10
        Drag((5, 3), (5, 2), (4, 2), (4, 3), (3, 3), (3, 2)); // 1 1 1 2 2 2: two runs, combo ×2
        // The total is 4 from the first tutorial drag, 60 from three 2s (6 × 10), and 180 from 1 1
        // 1 2 2 2, which is (3×10 + 6×10) × 2.
        Assert.Equal(4 + 60 + 180, ApplicationModel.Score);
        Assert.True(Shown("Step4"));
        // Steps 4 and 5 advance on a tap anywhere. The tutorial flag is saved only when the last
        // step is dismissed.
        Run("tap 0 0", "wait 1");
        Assert.True(Shown("Step5"));
        Assert.Equal("false", PlayerPrefs.GetString("DualGameTutorFinished", "false"));
        Run("tap 0 0", "wait 1");
        Assert.False(Shown("LearnPanel"));
        Assert.Equal("true", PlayerPrefs.GetString("DualGameTutorFinished"));
    }

    [Fact]
    public void ALaterRoundStartsAtLevelOneOnAFullBoardWithTheLevelsGoals()
    {
        StartDualMatch();
        Assert.Equal("DualMatch", SceneManager.GetActiveScene().name);
        Assert.Equal(36, ActiveBalls);
        Assert.Equal("1", Label("Level/Num"));
        // Level one grants 20 steps and asks for 20 points of each colour.
        Assert.Equal("20", Label("Steps/Left"));
        foreach (var goal in new[] { "Green", "Blue", "Red", "Yellow" }) Assert.Equal("20", Label(goal + "/Left"));
        Assert.False(Shown("LearnPanel"));
        // Each colour 9 times.
        Assert.All(Map.Cast<DualMatchBallController>().GroupBy(b => b.ScoreType), g => Assert.Equal(9, g.Count()));
    }

    // ---- drag a path, merge ----

    [Theory]
    [InlineData("123", 6)]
    [InlineData("222", 60)]      // three equal numbers in a row: each ×10
    [InlineData("3111", 33)]
    [InlineData("111222", 180)]  // two runs: ×10 each, and ×2 for the two runs
    public void AReleasedPathMergesIntoItsGoalScoringItsNumbers(string nums, int score)
    {
        StartDualMatch();
        // Row 4 of the base pattern holds only G and B, so no yellow outside the painted row
        // touches the path.
        Paint(new[] { "......", "......", "......", "......", "......", "YYYYYY" }, new[] { "", "", "", "", "", nums });
        // Drags along row 5 from column 0, one cell per digit.
        Drag(Enumerable.Range(0, nums.Length).Select(c => (5, c)).ToArray());
        // "123" scores 1+2+3 = 6 with no run, and "3111" scores 3 + (1+1+1)×10 = 33.
        Assert.Equal(score, ApplicationModel.Score);
        // The yellow goal counts down by the score and stops at 0, so 180 leaves 0.
        Assert.Equal(Math.Max(0, 20 - score).ToString(), Label("Yellow/Left"));
        Assert.Equal("19", Label("Steps/Left"));
        Assert.Equal(36, ActiveBalls);
        // After the refill, every controller's row and column again equal i / 6 and i % 6 for its
        // slot i in 0..35.
        Assert.All(Enumerable.Range(0, 36), i => Assert.Equal((i / 6, i % 6), (Map[i / 6, i % 6].row, Map[i / 6, i % 6].column)));
    }

    [Fact]
    public void APathTakesSameColourNeighboursFillsAStraightJumpAndStepsBack()
    {
        StartDualMatch();
        // Green fills column 0 from row 2 to row 5, with G at (4,1) diagonal to (5,0) and R at
        // (4,2) next to it.
        Paint(new[] { "......", "......", "G.....", "G.....", "GGR...", "G....." });
        var at = new Func<int, int, string>((r, c) => At("move", Map[r, c].transform.position));
        Run(At("down", Map[5, 0].transform.position), at(4, 1));
        Assert.Equal(2, Play.selectedBalls.Count); // a diagonal neighbour
        Run(at(4, 2));
        Assert.Equal(2, Play.selectedBalls.Count); // another colour
        // Moving back onto the ball before the last one drops the last one from the selection.
        Run(at(5, 0));
        Assert.Single(Play.selectedBalls);          // back: the last one is let go
        // One move from (5,0) straight to (2,0) fills the cells between, (4,0) and (3,0), in
        // order. One frame lets the selection update.
        Run(at(2, 0), "frames 1");
        Assert.Equal(new[] { Map[5, 0], Map[4, 0], Map[3, 0], Map[2, 0] }, Play.selectedBalls.ToArray());
        Run(At("up", Map[2, 0].transform.position), "wait 3");
        Assert.Equal("19", Label("Steps/Left"));
    }

    [Fact]
    public void LessThanThreeBallsDoNotMerge()
    {
        StartDualMatch();
        Paint(new[] { "......", "......", "......", "......", "......", "YY...." });
        // Only two balls, so nothing scores and no step is used.
        Drag((5, 0), (5, 1));
        Assert.Equal(0, ApplicationModel.Score);
        Assert.Equal("20", Label("Steps/Left"));
    }

    // ---- level pass, death ----

    [Fact]
    public void PassingAllGoalsMovesToTheNextLevelWithTheLeftoverStepsBonus()
    {
        StartDualMatch();
        var goals = (System.Collections.Generic.List<DualMatchScoreController>)Field("scoreControllers");
        // The first three goals are set full and the fourth one point short, so the next yellow
        // merge completes the level.
        for (int i = 0; i < 3; i++) goals[i].ChangeScore(20, 1, false);
        goals[3].ChangeScore(19, 0.95f, false); // one yellow point left
        Paint(new[] { "......", "......", "......", "......", "......", "YYY..." }, new[] { "", "", "", "", "", "123..." });
        Drag((5, 0), (5, 1), (5, 2));
        // 1+2+3 = 6, plus a bonus of 19 steps left × 10 × level 1 = 190, for 196 in all.
        Assert.Equal(6 + 19 * 10 * 1, ApplicationModel.Score); // 19 steps left × 10 × level 1
        Assert.Equal("2", Label("Level/Num"));
        // Level 2 grants 21 steps and raises each goal to 40.
        Assert.Equal("21", Label("Steps/Left"));
        Assert.Equal("40", Label("Green/Left"));
        Assert.Equal("Stage Clear", Label("Praise/Text"));
    }

    [Fact]
    public void RunningOutOfStepsOffersTheReviveWhichGivesFiveSteps()
    {
        StartDualMatch();
        Paint(new[] { "......", "......", "......", "......", "......", "YYY..." });
        // One step left, so this merge ends the round.
        SetSteps(1);
        Drag((5, 0), (5, 1), (5, 2));
        Assert.True(Play.gameover);
        // The revive panel appears only after a delay.
        Run("wait 2");
        Assert.True(Shown("Resurrection"));
        Run("click Resurrection/Bg/VideoButton", "wait 4");
        Assert.False(Shown("Resurrection"));
        Assert.False(Play.gameover);
        // The video revive clears gameover and sets exactly 5 steps.
        Assert.Equal(5, (int)Field("curr_steps_remain"));
    }

    // ---- props ----

    [Fact]
    public void DeletePaidWithStarsRemovesTheTappedBallIntoItsGoal()
    {
        StartDualMatch(stars: 100);
        // With rows null the base colours apply. (5,5) is odd row and odd column, so 1*2+1 = 3,
        // which is Y, and it carries number 4.
        Paint(null, new[] { "", "", "", "", "", ".....4" });
        // Kept to check that the ball above falls into the deleted cell.
        var above = Map[4, 5];
        // The prop is chosen, paid for with stars, and then the target ball is tapped.
        Run("click DeleteProp", "click PropUse/PayStars", At("tap", Map[5, 5].transform.position), "wait 3");
        // The first use costs 15, so 100 - 15 = 85, and the price doubles to 30.
        Assert.Equal(85, ApplicationModel.StarNum);
        Assert.Equal("30", Label("DeleteProp/Price"));
        Assert.Same(above, Map[5, 5]);
        // The yellow goal drops 20 - 4 = 16, and deleting uses no step.
        Assert.Equal("16", Label("Yellow/Left"));
        Assert.Equal("20", Label("Steps/Left"));
        Assert.Equal(36, ActiveBalls);
    }

    [Fact]
    public void TwoMoreStepsByVideoCostNoStars()
    {
        StartDualMatch(stars: 100);
        Run("click AddStepsProp", "click PropUse/WatchVideo", "wait 2");
        // The video path reports success to the log and spends no stars, but it still doubles the
        // price.
        Assert.Contains("CallBack_Prop_Click_DualMatch(success)", Log.ToString());
        Assert.Equal("22", Label("Steps/Left"));
        Assert.Equal(100, ApplicationModel.StarNum);
        Assert.Equal("30", Label("AddStepsProp/Price"));
    }

    [Fact]
    public void PropPricesStartAtFifteenAndDoubleEachUse()
    {
        StartDualMatch(stars: 200);
        for (int i = 0; i < 3; i++) Run("click AddStepsProp", "click PropUse/PayStars", "wait 1");
        // 15 + 30 + 60 = 105 is spent, leaving 95, and the next price is 120.
        Assert.Equal(200 - 15 - 30 - 60, ApplicationModel.StarNum);
        Assert.Equal("120", Label("AddStepsProp/Price"));
        // Each use adds 2 steps: 20 + 3 × 2 = 26.
        Assert.Equal("26", Label("Steps/Left"));
    }

    [Fact]
    public void APropTheWalletCannotPayOpensTheStore()
    {
        // Ten stars is below the first price of 15.
        StartDualMatch(stars: 10);
        Run("click DeleteProp", "click PropUse/PayStars", "frames 3");
        Assert.True(Shown("Store"));
        Assert.Equal(10, ApplicationModel.StarNum);
        // needDelete stays false, so a later tap on the board deletes nothing.
        Assert.False((bool)Field("needDelete"));
    }

    // ---- high score, pause, store, home ----

    [Fact]
    public void GameOverSavesTheHighScoreWhichHomeShows()
    {
        StartDualMatch();
        // Three 2s score 60 on the last step.
        Paint(new[] { "......", "......", "......", "......", "......", "YYY..." }, new[] { "", "", "", "", "", "222..." });
        SetSteps(1);
        Drag((5, 0), (5, 1), (5, 2));
        // Declining both the revive and the double-stars offer leads to the game-over panel.
        Run("wait 5", "click Resurrection/Bg/CloseButton", "wait 4", "click DoubleStars/Item/CloseButton", "wait 3");
        Assert.True(Shown("GameOver"));
        Assert.Equal("60", Label("GameOver/Score"));
        // The score is saved as DualHighScore, the key Home shows as Best.
        Assert.Equal(60, PlayerPrefs.GetInt("DualHighScore"));
        Run("click GameOver/HomeButton", "wait 3");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal("60", Label("EndlessPage/DualMatch/Best"));
        // The round count read now must match after Home reloads.
        int played = ApplicationModel.DualMatchPlayTime;
        Load("Home");
        Assert.Equal(played, ApplicationModel.DualMatchPlayTime); // the rounds counted survive a restart
    }

    [Fact]
    public void PauseStopsTheBoardUntilResumedAndGoesHome()
    {
        StartDualMatch();
        // A full yellow row lets two separate three-ball drags each merge.
        Paint(new[] { "......", "......", "......", "......", "......", "YYYYYY" });
        Run("click PlayPanel/PauseButton", "wait 1");
        Assert.True(Shown("PauseGame"));
        // This drag happens while paused, so nothing scores.
        Drag((5, 0), (5, 1), (5, 2));
        Assert.Equal(0, ApplicationModel.Score);
        Run("click PauseGame/Panel/ResumeButton", "wait 1");
        Assert.False(Shown("PauseGame"));
        Drag((5, 3), (5, 4), (5, 5));
        Assert.True(ApplicationModel.Score > 0);
        Run("click PlayPanel/PauseButton", "wait 1", "click PauseGame/Panel/HomeButton", "wait 2");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheStarCounterOpensTheStore()
    {
        StartDualMatch();
        // Three frames let the store panel open before it is checked.
        Run("click PlayPanel/StarButton", "frames 3");
        Assert.True(Shown("Store"));
        Run("click Store/CloseButton", "wait 2");
        Assert.False(Shown("Store"));
    }
}
