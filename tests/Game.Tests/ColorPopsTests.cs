/*
 * Plays the ColorPops scene from Home and checks shooting, merging, scoring, lives, rows and the
 * bomb prop. StartPops writes PlayerPrefs so the lesson and the bomb tutorial are either done or
 * still pending. Paint destroys the live grid and rebuilds it from a table through the manager's
 * private firstEnterInit, reached by reflection, then sets the loaded ball. Shoot aims at a slot's
 * world position with a press and release. Num, Rows, Loaded and Lives read the result back, with
 * Num treating an empty slot as 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneKit;

/// <summary>The ColorPops scene (ColorPops.cs): the shooter, the grid and its rules, with the shared in-game panels.</summary>
public class ColorPopsTests : GameTest
{
    static PopsGameManager Play => PopsGameManager.Instance;
    /// <summary>
    /// Reads the manager's private rowDespList by reflection on each access; the list returned is
    /// the manager's own object, so clearing it in Paint empties the real grid.
    /// </summary>
    static List<RowDesp> Rows => (List<RowDesp>)typeof(PopsGameManager).GetField("rowDespList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Play);
    /// <summary>
    /// The shooter's private currBall is the ball fired next, so calling setNum on it changes what
    /// the next shot carries.
    /// </summary>
    static PopsController Loaded => ((GameObject)typeof(PopsShootManager).GetField("currBall", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PopsShootManager.Instance)).GetComponent<PopsController>();
    static string Label(string path) => GameHost.Find(path).GetComponent<TMP_Text>().text;
    /// <summary>
    /// An empty or destroyed slot is false under Unity's object-to-bool conversion, so it reads as
    /// 0.
    /// </summary>
    static int Num(int row, int col) => Rows[row].rowObjects[col] ? Rows[row].rowObjects[col].GetComponent<PopsController>().getNumber() : 0;
    static int Lives => Named("HP").GetComponentsInChildren<Toggle>().Count(t => t.isOn);

    /// <summary>Starts ColorPops from Home's tile, the lesson done unless asked for.</summary>
    void StartPops(bool lesson = false, int stars = 0, bool bombLesson = false)
    {
        Load("Home", () =>
        {
            PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now));
            PlayerPrefs.SetInt("totalStarNum", stars);
            // "false" for PopsFirstEnter skips the lesson and "true" for PopsPropTutorFinished
            // skips the bomb tutorial; leaving either key unwritten keeps that tutorial pending.
            if (!lesson) PlayerPrefs.SetString("PopsFirstEnter", "false");
            if (!bombLesson) PlayerPrefs.SetString("PopsPropTutorFinished", "true");
        });
        Run("frames 3", "click EndlessPage/ColorPops", "wait 2");
    }

    /// <summary>Replaces the grid with the given rows (top first, 0 empty) the way the lesson board is laid, and loads a number.</summary>
    void Paint(int[][] rows, int loaded)
    {
        // Every existing ball goes through its controller's Destroy before the row list is
        // cleared, so the rebuilt grid does not sit on top of the old one.
        foreach (var row in Rows) foreach (var go in row.rowObjects) if (go) go.GetComponent<PopsController>().Destroy();
        Rows.Clear();
        // The table becomes the scene data that firstEnterInit lays out, top row first with 0 for
        // an empty slot, so any board can be built the way the lesson board is.
        LoadFirst.Instance.Scene.data = rows.Select(r => r.ToList()).ToList();
        typeof(PopsGameManager).GetMethod("firstEnterInit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Play, null);
        // The loaded number is set after the rebuild so initialisation cannot overwrite it.
        Loaded.setNum(loaded);
    }

    /// <summary>Aims from the shooter at a slot's place and releases.</summary>
    void Shoot(int row, int col)
    {
        var p = Play.getWorldPosBySlotdesp(new SlotDesp { row = Rows[row], col = col });
        // The press starts at 0 0 and the release lands on the target, so the target point sets
        // the aim; two seconds let the ball land and any merges finish.
        Run(FormattableString.Invariant($"down 0 0"), FormattableString.Invariant($"up {p.x} {p.y}"), "wait 2");
    }

    /// <summary>
    /// Six distinct values with no equal neighbours, none equal to the 2, 4 or 8 the tests load, so
    /// a shot into this row merges with nothing.
    /// </summary>
    static readonly int[] Blocker = { 16, 32, 64, 128, 256, 512 };

    // ---- a round starts ----

    [Fact]
    public void TheFirstPlayIsTheLessonWhichTwoMergingShotsEnd()
    {
        StartPops(lesson: true, bombLesson: true);
        Assert.Equal(new[] { 8, 4, 16, 16, 4, 8 }, Enumerable.Range(0, 6).Select(c => Num(0, c)));
        Assert.Equal(2, Loaded.getNumber());
        Assert.True(Named("TutorFinger").activeSelf);
        Assert.False(Named("BombProp").GetComponent<Button>().interactable);
        // A straight shot between the two 2s must not end the lesson yet. Only the second shot, at
        // the 4 on row 1, writes "false", enables the bomb and hides the finger.
        Run("down 0 0", "up 0 0", "wait 2"); // the 2 between the two 2s
        Assert.False(PlayerPrefs.HasKey("PopsFirstEnter"));
        Shoot(1, 5); // the 4 at the right end
        Assert.Equal("false", PlayerPrefs.GetString("PopsFirstEnter"));
        Assert.True(Named("BombProp").GetComponent<Button>().interactable);
        Assert.False(Named("TutorFinger").activeSelf);
    }

    [Fact]
    public void ALaterPlayStartsWithThreeRowsOfTheLevelsNumbersAndThreeLives()
    {
        StartPops();
        Assert.Equal(3, Rows.Count);
        // Every ball in the three starting rows carries 2, 4 or 8.
        Assert.All(Rows.SelectMany(r => r.rowObjects), go => Assert.Contains(go.GetComponent<PopsController>().getNumber(), new[] { 2, 4, 8 }));
        Assert.Equal(3, Lives);
    }

    // ---- shooting and merging ----

    [Fact]
    public void EqualNumbersMergeOntoTheTopBallAndUnheldBallsFall()
    {
        StartPops();
        Paint(new[] { new[] { 2, 2, 16, 32, 64, 128 }, new[] { 8, 0, 0, 0, 0, 0 } }, loaded: 2);
        // The shot 2 lands beside the two 2s, making three equal balls.
        Shoot(0, 1);
        Assert.Equal(8, Num(0, 1)); // three 2s: 2 × 2 × 2
        Assert.Equal(0, Num(0, 0));
        Assert.Equal(0, Num(1, 0)); // the 8 hung from the first 2
        Assert.Equal(4, ApplicationModel.Score); // half the merge, paid when the chain ends
    }

    [Fact]
    public void AMergeChainsIntoTheNextAndPaysHalfOfEach()
    {
        StartPops();
        Paint(new[] { new[] { 2, 2, 8, 64, 128, 256 } }, loaded: 2);
        // The sum is checked because the 16 may land in either of the two slots; the score is half
        // of each merge in the chain, 8 / 2 plus 16 / 2.
        Shoot(0, 1);
        Assert.Equal(16, Num(0, 1) + Num(0, 2)); // the 8 they make meets the 8 beside it
        Assert.Equal(4 + 8, ApplicationModel.Score);
    }

    [Fact]
    public void A2048ExplodesWithItsNeighboursForFourThousandNinetySix()
    {
        StartPops(bombLesson: true);
        Paint(new[] { new[] { 0, 0, 2, 0, 0, 0 } }, loaded: 2);
        Run("click BombProp"); // the first bomb is free
        Assert.Equal(2048, Loaded.getNumber());
        Assert.Equal("true", PlayerPrefs.GetString("PopsPropTutorFinished"));
        // The 2048 blows up together with the lone 2, scoring 4096 plus 2, and the next bomb is
        // priced at 15.
        Shoot(0, 2);
        Assert.Equal(0, Num(0, 2));
        Assert.Equal(4096 + 2, ApplicationModel.Score);
        Assert.Equal("15", Label("Bottom/BombProp/Price"));
    }

    // ---- misses, lives and rows ----

    [Fact]
    public void AMissCostsALifeAndTheLastOnePushesANewRowIn()
    {
        StartPops();
        Paint(new[] { Blocker }, loaded: 2);
        // Each shot into the blocker row misses. The loaded number changes before each shot so no
        // shot merges with the one before. The third miss restores three lives, pushes the blocker
        // row down to row 1 and fills row 0.
        Shoot(0, 2);
        Assert.Equal(2, Lives);
        Loaded.setNum(4);
        Shoot(0, 3);
        Loaded.setNum(8);
        Shoot(0, 4);
        Assert.Equal(3, Lives);
        Assert.Equal(Blocker, Enumerable.Range(0, 6).Select(c => Num(1, c)));
        Assert.All(Enumerable.Range(0, 6), c => Assert.NotEqual(0, Num(0, c)));
    }

    [Fact]
    public void EightRowsOfBallsBringTheReviveWhichDropsTheTwoLowest()
    {
        StartPops();
        // Alternating the blocker row with its reverse keeps vertically adjacent balls unequal
        // across eight rows. Row 7 holds only a 16, and the shot at it adds a ball to that eighth
        // row, which brings the revive.
        var rows = Enumerable.Range(0, 8).Select(r => r % 2 == 0 ? Blocker : Blocker.Reverse().ToArray()).ToArray();
        rows[7] = new[] { 16, 0, 0, 0, 0, 0 };
        Paint(rows, loaded: 2);
        Shoot(7, 3);
        Run("wait 1");
        Assert.True(Named("Resurrection").activeSelf);
        Run("wait 2", "click Resurrection/Bg/VideoButton", "wait 3");
        // The revive video drops the two lowest rows, leaving six rows that still hold balls, and
        // the round goes on.
        Assert.Equal(6, Rows.Count(r => r.rowObjects.Any(go => go)));
        Assert.False(Play.gameover);
    }

    [Fact]
    public void DecliningTheReviveEndsTheRoundWithTheHighScoreShownAtHome()
    {
        StartPops();
        var rows = Enumerable.Range(0, 8).Select(r => r % 2 == 0 ? Blocker : Blocker.Reverse().ToArray()).ToArray();
        Paint(rows, loaded: 2);
        // The score is set directly so the high score saved at game over is a known 150.
        Play.score = 150;
        Shoot(7, 3);
        Run("wait 3", "click Resurrection/Bg/CloseButton", "wait 5", "click DoubleStars/Item/CloseButton", "wait 4");
        Assert.True(Named("GameOver").activeInHierarchy);
        Assert.Equal(150, PlayerPrefs.GetInt(PopsFinalData.PopsHighScoreKey));
        Run("click GameOver/GoOnButton", "wait 2");
        Assert.Equal("ColorPops", SceneManager.GetActiveScene().name);
        // GoOn restarts ColorPops with the score back at 0.
        Assert.Equal(0, ApplicationModel.Score);
        Run("click Title/PauseButton", "click PauseGame/Panel/HomeButton", "wait 2");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Contains("150", Label("EndlessPage/ColorPops/Best"));
    }

    // ---- levels ----

    [Fact]
    public void TheScoreRaisesTheLevelAtItsThreshold()
    {
        StartPops();
        // The level threshold is 200: a score of 199 still maps to levels[0] and 200 maps to
        // levels[1], with currLevel following the score as soon as it is set.
        Play.score = 199;
        Assert.Same(PopsApplicationModel.levels[0], PopsApplicationModel.currLevel);
        Play.score = 200;
        Assert.Same(PopsApplicationModel.levels[1], PopsApplicationModel.currLevel);
    }

    // ---- the bomb prop ----

    [Fact]
    public void TheBombCostsFifteenStarsThenDoublesAndAVideoGivesItFree()
    {
        StartPops(stars: 20);
        // With 20 stars the 15-star bomb leaves 5 and doubles the price to 30. With 5 stars, the
        // second purchase opens the Store and keeps the loaded 2. A video then gives the bomb free
        // but still doubles the price to 60.
        Run("click BombProp", "click PropUse/PayStars");
        Assert.Equal(5, ApplicationModel.StarNum);
        Assert.Equal(2048, Loaded.getNumber());
        Assert.Equal("30", Label("Bottom/BombProp/Price"));
        Loaded.setNum(2);
        Run("click BombProp", "click PropUse/PayStars");
        Assert.True(Named("Store").activeSelf);
        Assert.Equal(2, Loaded.getNumber());
        Run("click Store/CloseButton", "wait 2", "click BombProp", "click PropUse/WatchVideo", "wait 3");
        Assert.Equal(2048, Loaded.getNumber());
        Assert.Equal(5, ApplicationModel.StarNum);
        Assert.Equal("60", Label("Bottom/BombProp/Price"));
    }

    // ---- pause ----

    [Fact]
    public void PauseResumesOrRestarts()
    {
        StartPops();
        Run("click Title/PauseButton");
        Assert.True(Named("PauseGame").activeSelf);
        Run("click PauseGame/Panel/ResumeButton", "wait 1");
        Assert.False(Named("PauseGame").activeSelf);
        Run("click Title/PauseButton", "click PauseGame/Panel/RestartButton", "wait 2");
        // After one start and one restart, popsPlayTime reads 2.
        Assert.Equal(2, PlayerPrefs.GetInt("popsPlayTime"));
    }
}
