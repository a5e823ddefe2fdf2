/*
 * Plays the Cubes scene through Home's mode select and checks merging, bombs, board rotation,
 * props, stages, pause, revive and game over. StartCubes writes the tutorial step, stars and
 * prop-lesson flags before Home loads. Paint rewrites the controller's private cubeDesps board,
 * read by reflection, and has the controller rebuild its group links so taps act on the painted
 * colours. Tap turns a row and column into world coordinates from CubeFinalData's origin and 1.5
 * spacing. Assertions read the board, ApplicationModel's score and stars, and PlayerPrefs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static SceneKit;

/// <summary>The Cubes scene (Cubes.cs) with the shared in-game panels (GamePanels.cs).</summary>
public class CubesTests : GameTest
{
    static CubesPlayManagerController Play => UnityEngine.Object.FindObjectOfType<CubesPlayManagerController>();
    /// <summary>
    /// The board is indexed [row, col] with row 0 at the bottom; the array returned is the
    /// controller's own, so Paint's edits reach the game.
    /// </summary>
    static CubeDesp[,] Board => (CubeDesp[,])Field("cubeDesps");
    static object Field(string name) => typeof(CubesPlayManagerController).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Play);
    static string Label(string path) => GameHost.Find(path).GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as hidden.
    /// </summary>
    static bool Shown(string name) => Named(name).activeInHierarchy;

    /// <summary>Starts a round from Home's mode select, as a player would; the tutorial is done unless asked for.</summary>
    void StartCubes(bool endless, bool tutorial = false, int stars = 0, bool propsLearned = true)
    {
        Load("Home", () =>
        {
            PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now));
            PlayerPrefs.SetInt("currentGrade", 5);
            PlayerPrefs.SetInt("totalStarNum", stars);
            // Step 8 marks the tutorial done, and the two learn flags at 1 skip the magnet and
            // lightning lessons.
            if (!tutorial) PlayerPrefs.SetInt("cubesLearnStep", 8);
            PlayerPrefs.SetInt("learnMagnetProp", propsLearned ? 1 : 0);
            PlayerPrefs.SetInt("learnLightningProp", propsLearned ? 1 : 0);
        });
        // Endless and Challenge are the two mode buttons; Challenge is the rotate mode the other
        // tests check for.
        Run("frames 3", "click CubesModes", endless ? "click CubesModeSelect/Items/Endless" : "click CubesModeSelect/Items/Challenge", "wait 3");
    }

    /// <summary>
    /// Cell (row, col) sits at the zero-cube position plus 1.5 per step, so cell (2, 3) is at
    /// ZeroCubePosX + 4.5, ZeroCubePosY + 3. The invariant culture keeps a dot as the decimal
    /// separator, and every tap waits two seconds for merges and refills.
    /// </summary>
    void Tap(int row, int col) => Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}",
        CubeFinalData.ZeroCubePosX + 1.5f * col, CubeFinalData.ZeroCubePosY + 1.5f * row), "wait 2");

    /// <summary>
    /// Paints the board (rows bottom first; R, Y, B the three colours, X a bomb) with the given numbers (1 where
    /// none), then links it again as the game does after a move. The base pattern has no two same-colour neighbours.
    /// </summary>
    void Paint(string[] rows = null, int[,] nums = null)
    {
        var board = Board;
        for (int r = 0; r < 6; r++)
            for (int c = 0; c < 6; c++)
            {
                // rows is read as rows[r][c]; with no rows every cell is '.'.
                var ch = rows?[r][c] ?? '.';
                // A '.' takes colour (r + c) % 3, so colours step 0, 1, 2 along any row or column
                // and no two adjacent base cells match. 'R', 'Y', 'B' and 'X' map to indexes 0 to
                // 3.
                int colour = ch == '.' ? (r + c) % 3 : "RYBX".IndexOf(ch);
                var d = board[r, c];
                d.colorIndex = colour;
                d._color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[colour]);
                d.bombCube = ch == 'X';
                // A bomb always carries 50. Other cells take nums[r, c] when a table is given,
                // which is 0 wherever it was not set, and 1 otherwise.
                d.num = ch == 'X' ? 50 : nums?[r, c] ?? 1;
                d.cube.GetComponent<CubeController>().SetCubeSpriteColor(d._color);
            }
        // The three calls rebuild the group lists and indexes from the new colours; without them
        // conRowColList would still describe the old board.
        Play.InitCubeDespsConRowColList();
        Play.SetCubeDespSiblingConMatrixIndex();
        Play.SetCubeAllConMatrixIndex();
        // Thirty frames let the scene update after the repaint before the test goes on.
        Host.Run("frames 30");
    }

    /// <summary>
    /// Counts the CubeController objects under Board; 36 means the 6 × 6 board is full.
    /// </summary>
    static int ActiveCubes => Named("Board").GetComponentsInChildren<CubeController>().Length;

    // ---- a round starts ----

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FirstEndlessPlayRunsTheTutorialAndSavesItsStep(bool loadedByName)
    {
        // Loading Cubes by name writes no cubesLearnStep and still starts the tutorial. Both
        // routes save step 2 on entry and step 3 after the first guided merge.
        if (loadedByName) { Load("Cubes", () => PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now))); Run("wait 3"); }
        else StartCubes(endless: true, tutorial: true);
        Assert.True(Shown("LearnLine"));
        Assert.Equal(2, PlayerPrefs.GetInt("cubesLearnStep"));
        Tap(0, 1); // the first guided group: seven red cubes
        Assert.Equal(7, Board[0, 1].num);
        Assert.Equal(3, PlayerPrefs.GetInt("cubesLearnStep"));
    }

    [Fact]
    public void RotateRoundStartsOnAFullBoardWithoutTheTutorial()
    {
        StartCubes(endless: false, tutorial: true);
        Assert.Equal(36, ActiveCubes);
        Assert.False(Shown("LearnLine"));
        Assert.Equal(0, PlayerPrefs.GetInt("cubesLearnStep"));
        Assert.Equal("cubesRotateModel", ApplicationCubesModel.CurrentModel);
    }

    // ---- merging ----

    [Fact]
    public void TappingAGroupMergesItScoresAndRefillsTheBoard()
    {
        StartCubes(endless: true);
        Paint(new[] { "RRR...", "......", "......", "......", "......", "......" });
        // The group size is read rather than assumed, because base cells (0, 3) and (1, 2) are
        // colour 0 as well and touch the painted (0, 2).
        int group = Board[0, 1].conRowColList.Count;
        Tap(0, 1);
        Assert.Equal(group, Board[0, 1].num);
        // The merged cube carries the group size, the score and the stage step both grow by size −
        // 1, and refills bring the board back to 36 cubes.
        Assert.Equal(group - 1, ApplicationModel.Score);
        Assert.Equal(group - 1, Play.stageController.gameStageModel.currentStep);
        Assert.Equal(36, ActiveCubes);
        Assert.All(Board.Cast<CubeDesp>(), d => Assert.NotNull(d.cube));
    }

    [Fact]
    public void AGroupOfLessThanThreeDoesNotMerge()
    {
        StartCubes(endless: true);
        Paint(new[] { "......", "......", "......", "......", "......", "RRR..." });
        // Base cell (2, 2) is colour 1 and none of its four neighbours share it, so nothing
        // merges, the score stays 0 and cube_can_not_merge is logged.
        Tap(2, 2);
        Assert.Equal(0, ApplicationModel.Score);
        Assert.Equal(1, Board[2, 2].num);
        Assert.Contains("cube_can_not_merge", Log.ToString());
    }

    [Fact]
    public void GroupsChainThroughEveryLinkedNeighbour()
    {
        StartCubes(endless: true);
        // An L of five reds: each cell's list holds the whole group.
        Paint(new[] { "RRR...", "R.....", "R.....", "......", "......", "......" });
        var corner = Board[0, 0].conRowColList;
        foreach (var (r, c) in new[] { (0, 1), (0, 2), (1, 0), (2, 0) }) Assert.Contains(corner, rc => rc.row == r && rc.col == c);
        // Every member's list holds the whole group, so the far end (0, 2) lists as many cells as
        // the corner.
        Assert.Equal(corner.Count, Board[0, 2].conRowColList.Count);
    }

    [Fact]
    public void ASumOfFiftyFormsABomb()
    {
        StartCubes(endless: true);
        var nums = new int[6, 6];
        nums[0, 0] = 20; nums[0, 1] = 20; nums[0, 2] = 10;
        // The three reds sum 20 + 20 + 10 = 50. The B at (0, 3) keeps that base red out of the
        // group. Base red (1, 2) can still join but carries 0 because a table was given, so the
        // sum stays 50.
        Paint(new[] { "RRRB..", "B.....", "......", "......", "......", "......" }, nums);
        int group = Board[0, 1].conRowColList.Count;
        Tap(0, 1);
        Assert.True(Board[0, 1].bombCube);
        Assert.Equal(50, Board[0, 1].num);
        Assert.Equal(1, ApplicationCubesModel.bombCubeNum);
        // The merge pays size − 1 and the new bomb adds 50.
        Assert.Equal(group - 1 + 50, ApplicationModel.Score);
    }

    [Fact]
    public void TappingThreeBombsBlastsWithTheComboScore()
    {
        StartCubes(endless: true);
        Paint(new[] { "XXX...", "......", "......", "......", "......", "......" });
        // bombCubeNum is set to the three painted bombs because Paint does not count them.
        ApplicationCubesModel.bombCubeNum = 3;
        Tap(0, 1);
        Run("wait 3");
        // The merge of three pays 3 − 1 = 2, and three bombs pay 500 more.
        Assert.Equal(2 + 500, ApplicationModel.Score);
        Assert.Equal(36, ActiveCubes);
        Assert.Equal(Board.Cast<CubeDesp>().Count(d => d.bombCube), ApplicationCubesModel.bombCubeNum); // the blast counts its bombs gone
    }

    /// <summary>
    /// The table's values match 500 × 1.2^(n − 3) with the fraction dropped, from 3 bombs up to 8
    /// and held at 8's value beyond. For 7 bombs, 500 × 2.0736 = 1036.8 gives 1036. Two bombs pay
    /// nothing.
    /// </summary>
    [Theory]
    [InlineData(2, 0)]
    [InlineData(3, 500)]
    [InlineData(4, 600)]
    [InlineData(5, 720)]
    [InlineData(6, 864)]
    [InlineData(7, 1036)]
    [InlineData(8, 1244)]
    [InlineData(12, 1244)]
    public void BlastScoreGrowsWithTheBombsMerged(int merged, int score)
    {
        StartCubes(endless: true);
        Assert.Equal(score, Play.BombCubeAddScore(merged));
    }

    [Fact]
    public void RotateModeTurnsTheBoardEveryFifthMerge()
    {
        StartCubes(endless: false);
        Paint(new[] { "RRR...", "......", "......", "......", "......", "......" });
        // step is set to 4 so this merge is the fifth, which turns the board.
        typeof(CubesPlayManagerController).GetField("step", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Play, 4);
        var merged = Board[0, 1].cube;
        Tap(0, 1);
        // The merged cube (old [0, 1]) now stands at [4, 0]: new [r, c] holds old [c, 5 - r].
        Assert.Same(merged, Board[4, 0].cube);
        // After the turn, every cube's transform stands at its slot's _position.
        Assert.All(Board.Cast<CubeDesp>(), d => Assert.Equal(d._position, d.cube.transform.localPosition));
    }

    // ---- props ----

    [Fact]
    public void MagnetPaidWithStarsAbsorbsItsColourAndDoublesItsPrice()
    {
        StartCubes(endless: true, stars: 100);
        Paint(new[] { "......", "......", "......", "......", "......", "RRR..." });
        Assert.Equal("20", Label("MagnetProp/Price"));
        // Paying 20 of the 100 stars doubles the magnet price to 40 and closes the PropUse panel.
        Run("click MagnetProp", "click PropUse/PayStars");
        Assert.Equal(80, ApplicationModel.StarNum);
        Assert.Equal("40", Label("MagnetProp/Price"));
        Assert.False(Shown("PropUse"));
        int reds = Board.Cast<CubeDesp>().Count(d => d.colorIndex == 0);
        // The next tap on a red pulls every red into it. Here that is 14: the 12 base cells with
        // (r + c) % 3 = 0, plus the two painted at (5, 0) and (5, 2).
        Tap(0, 0);
        Assert.Equal(reds, Board[0, 0].num);
        Assert.Equal(36, ActiveCubes);
    }

    [Fact]
    public void APropTheWalletCannotPayOpensTheStore()
    {
        StartCubes(endless: true, stars: 10);
        // Ten stars cannot cover the lightning price of 15, so the wallet stays at 10 and the
        // Store opens.
        Run("click LightningProp", "click PropUse/PayStars", "frames 3");
        Assert.Equal(10, ApplicationModel.StarNum);
        Assert.True(Shown("Store"));
    }

    [Fact]
    public void LightningByVideoRemovesTheTappedCubeFreeAndTheNextTapMergesTheTappedGroup()
    {
        StartCubes(endless: true, stars: 100);
        Paint(new[] { "......", "......", "......", "......", "......", "RRR..." });
        Assert.Equal("15", Label("LightningProp/Price"));
        // Paid by video, the stars stay at 100 yet the price still doubles from 15 to 30. The next
        // tap removes the cube at (3, 3) without scoring, and the tap after that merges as usual.
        Run("click LightningProp", "click PropUse/WatchVideo", "wait 1");
        Assert.Equal(100, ApplicationModel.StarNum);
        Assert.Equal("30", Label("LightningProp/Price"));
        var removed = Board[3, 3].cube;
        Tap(3, 3);
        Assert.NotSame(removed, Board[3, 3].cube);
        Assert.Equal(0, ApplicationModel.Score);
        int group = Board[5, 1].conRowColList.Count;
        Tap(5, 1);
        Assert.Equal(group - 1, ApplicationModel.Score);
        Assert.Equal(group, Board[5, 1].num);
    }

    [Fact]
    public void ABoardWithOneMergeableAreaTeachesTheMagnetOnceFree()
    {
        // With the prop lessons pending and one mergeable area on the board, the finger hint
        // appears. A magnet used during the lesson costs nothing, so the stars stay at 0 and the
        // lesson is saved as done.
        StartCubes(endless: true, stars: 0, propsLearned: false);
        Paint(new[] { "RRR...", "......", "......", "......", "......", "......" });
        Assert.True(Shown("FingerLittle"));
        Run("click MagnetProp", "click PropUse/PayStars");
        Assert.False(Shown("FingerLittle"));
        Tap(5, 5);
        Assert.Equal(1, PlayerPrefs.GetInt("learnMagnetProp"));
        Assert.Equal(0, ApplicationModel.StarNum);
    }

    [Theory]
    [InlineData(0, 20)]
    [InlineData(1, 40)]
    [InlineData(2, 80)]
    public void PropPricesDoublePerUse(int uses, int magnetPrice)
    {
        StartCubes(endless: true);
        // Each use count is written in turn, and the price is 20 × 2^uses: 20, 40, 80.
        for (int i = 1; i <= uses; i++) ApplicationCubesModel.MagnetPropUseTime = i;
        Assert.Equal(magnetPrice, ApplicationCubesModel.MagnetPropCostStarNum);
    }

    // ---- stages and the gift box ----

    [Fact]
    public void PassedStagesFillTheGiftBoxWhichPaysFifteenStarsAfterAVideo()
    {
        StartCubes(endless: true, stars: 0);
        var stage = Play.stageController;
        for (int i = 0; i < 3; i++)
        {
            // Each pass adds exactly the steps left to pass the current stage and closes the
            // post-level and box pop-ups when they show, so three passes take the stage from 1 to
            // 4.
            stage.ChangeCurrentStep(stage.gameStageModel.passStep - stage.gameStageModel.currentStep);
            Run("wait 3");
            if (Shown("PostLevel")) Run("click PostLevel/FreeButton", "wait 3");
            if (Shown("StageBoxPop")) Run("click StageBoxPop/Bg/CloseButton", "wait 2");
        }
        Assert.Equal("4", Label("StagePage/Stage/StageCurr/Text"));
        Assert.True(stage.stageBoxClickable);
        int stars = ApplicationModel.StarNum;
        Assert.Equal((2 + 3 + 4) * 5, stars); // the post-stage bonuses, 5 × the new stage each
        // Claiming the box pays 15 stars and makes it unclickable.
        Run("click StageBox", "wait 3");
        Assert.Equal(stars + 15, ApplicationModel.StarNum);
        Assert.False(stage.stageBoxClickable);
    }

    // ---- pause ----

    [Fact]
    public void PauseResumesTogglesMusicAndGoesHome()
    {
        StartCubes(endless: true);
        Paint(new[] { "RRR...", "......", "......", "......", "......", "......" });
        Run("click Title/PauseButton", "wait 1");
        Assert.True(Shown("PauseGame"));
        // A tap during the pause does not merge, so the score stays 0.
        Tap(0, 1);
        Assert.Equal(0, ApplicationModel.Score);
        Run("click PauseGame/Panel/MusicButton");
        Assert.Equal(1, PlayerPrefs.GetInt("musicBgOpen"));
        Run("click PauseGame/Panel/ResumeButton", "wait 1");
        Assert.False(Shown("PauseGame"));
        Tap(0, 1);
        Assert.True(ApplicationModel.Score > 0);
        Run("click Title/PauseButton", "wait 1", "click PauseGame/Panel/HomeButton", "frames 3");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Load("Home");
        Assert.False(ApplicationModel.openBgMusic); // the music stays off after a restart
    }

    // ---- revive, game over ----

    [Fact]
    public void NoMovesOffersARevivingVideoThatRemovesOneCube()
    {
        StartCubes(endless: true);
        // Paint with no rows leaves the base pattern, where no two neighbours share a colour, so
        // no move exists and the revive appears.
        Paint();
        Run("wait 2");
        Assert.True(Shown("Resurrection"));
        Run("click Resurrection/Bg/VideoButton", "wait 3");
        Assert.False(Shown("Resurrection"));
        Assert.True(Shown("ResurrectBanner"));
        // After the revive video, the next tap removes one cube; the one at (2, 2) is replaced and
        // the round goes on.
        var removed = Board[2, 2].cube;
        Tap(2, 2);
        Assert.NotSame(removed, Board[2, 2].cube);
        Assert.False(Play.gameover);
    }

    [Fact]
    public void DecliningTheReviveEndsTheRoundAndCreditsTheDoubledStars()
    {
        StartCubes(endless: false, stars: 100);
        ApplicationModel.Score = 300; // 2 stars in CubesScoreMappStar
        Paint();
        // Closing the revive leads to DoubleStars; agreeing doubles the 2 stars to 4, and 100 + 4
        // gives 104. The rotate mode saves its high score under cubesRotateHighScore.
        Run("wait 3", "click Resurrection/Bg/CloseButton", "wait 4");
        Assert.True(Shown("DoubleStars"));
        Run("click DoubleStars/Item/AgreeButton", "wait 4");
        Assert.True(Shown("GameOver"));
        Assert.Equal(104, ApplicationModel.StarNum);
        Assert.Equal(300, PlayerPrefs.GetInt("cubesRotateHighScore"));
        Assert.Equal("300", Label("GameOver/Score"));
        Run("wait 3");
        Assert.Equal("104", Label("GameOver/StarButton/StarNum"));
        Run("click GameOver/HomeButton", "wait 2");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WithTheNetworkOffTheFirstGameOverOfTheDayOpensTheNetworkTipsWhoseCloseOrSettingsAndReturnGoOn(bool settings)
    {
        StartCubes(endless: true);
        ApplicationModel.HighScore = 100; // the talent tier is due, so the sign-in has work to do
        // Reachability is restored in finally, so a failing assertion does not leave later tests
        // offline.
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            for (int round = 0; round < 2; round++)
            {
                Paint();
                Run("wait 3", "click Resurrection/Bg/CloseButton", "wait 4", "click DoubleStars/Item/CloseButton", "wait 4");
                // Only the first game over of the day opens NetworkTips, and the daily counter
                // ends at 1 after two rounds.
                Assert.Equal(round == 0, Shown("NetworkTips"));
                if (round == 0)
                {
                    Assert.Equal("notReachable", typeof(NetworkTipsController).GetField("netstate", BindingFlags.Instance | BindingFlags.NonPublic)
                        .GetValue(Named("NetworkTips").GetComponent<NetworkTipsController>()));
                    Assert.DoesNotContain("[gameservices] signing in", Log.ToString());
                    if (settings)
                    {
                        // Settings logs startActivity, and the Close click after it is ignored;
                        // only the "away" command then lets the tips go.
                        Run("click NetworkTips/Bg/SettingsButton", "click NetworkTips/Bg/CloseButton", "wait 2");
                        Assert.Contains("startActivity", Log.ToString());
                        Assert.True(Shown("NetworkTips"), "Close is ignored once Settings left the app");
                        Run("away");
                    }
                    else Run("click NetworkTips/Bg/CloseButton");
                    Run("wait 3");
                    Assert.False(Shown("NetworkTips"));
                    Assert.True(Shown("GameOver"));
                    // The sign-in starts only after the tips are gone, never while they are up.
                    Assert.Contains("[gameservices] signing in", Log.ToString());
                    Run("click GameOver/ReplayButton", "wait 4");
                }
            }
            Assert.Equal(1, ApplicationModel.DailyNetworkTipsPops.time);
        }
        finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    /// <summary>
    /// 100 is the top of the one-star band, since 101 already gives 2, and very high scores are
    /// capped at 5 stars.
    /// </summary>
    [Theory]
    [InlineData(0, 0)]
    [InlineData(100, 1)]
    [InlineData(101, 2)]
    [InlineData(99999, 5)]
    public void ScoreMapsToStarsByTheTable(int score, int stars)
    {
        StartCubes(endless: true);
        ApplicationModel.Score = score;
        Assert.Equal(stars, ApplicationCubesModel.GetBaseStar());
    }

    [Fact]
    public void ReplayStartsTheSameModeAgain()
    {
        StartCubes(endless: true);
        Paint();
        Run("wait 3", "click Resurrection/Bg/CloseButton", "wait 4", "click DoubleStars/Item/CloseButton", "wait 3");
        // Replay reloads Cubes in the same mode with a fresh, full board.
        Run("click GameOver/ReplayButton", "wait 3");
        Assert.Equal("Cubes", SceneManager.GetActiveScene().name);
        Assert.False(Play.gameover);
        Assert.Equal(36, ActiveCubes);
    }

    [Fact]
    public void GameOverGiftPaysFifteenStarsAfterAVideoAndShareShowsTheScore()
    {
        StartCubes(endless: true);
        ApplicationModel.Score = 250;
        Paint();
        Run("wait 3", "click Resurrection/Bg/CloseButton", "wait 4", "click DoubleStars/Item/CloseButton", "wait 3");
        int stars = ApplicationModel.StarNum;
        // The game-over gift pays 15 stars after its video.
        Run("click GameOver/GameOverGift/GiftButton", "wait 3");
        Assert.Equal(stars + 15, ApplicationModel.StarNum);
        Run("click GameOver/ShareButton", "frames 2");
        // The share page's text includes the round's score.
        Assert.Contains("250", Label("GameOver/SharePage/Desc"));
    }

    // ---- the store ----

    [Fact]
    public void TheStarCounterOpensTheStoreAndClosingItResumesTheRound()
    {
        StartCubes(endless: true);
        Paint(new[] { "RRR...", "......", "......", "......", "......", "......" });
        // StarInfo opens the Store mid-round, and closing it lets taps merge again.
        Run("click Title/StarInfo", "frames 3");
        Assert.True(Shown("Store"));
        Run("click Store/CloseButton", "wait 3");
        Assert.False(Shown("Store"));
        Tap(0, 1);
        Assert.True(ApplicationModel.Score > 0);
    }
}
