/*
 * Drives the Laps scene through xunit tests. Each test enters a round from Home with SceneKit's
 * Load and scripted Run commands, then works on the LapsPlayManager found in the scene. It uses
 * reflection to paint a board, aim and launch the orbiting ball, and read back numbers, labels and
 * saved preferences. Every helper reaches the manager through Play, so Paint, LaunchAt, Nums and
 * the field accessors work only after StartLaps, or a Load of "Laps", has finished. The board is
 * addressed as [ring, slot]: ring 0 has one slot, ring 1 six and ring 2 twelve.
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

/// <summary>The Laps scene (Laps.cs) and LapsTutorial, with the shared in-game panels.</summary>
public class LapsTests : GameTest
{
    /// <summary>
    /// FindObjectOfType runs on every access, so after a replay reloads the scene this returns the
    /// new manager; with no Laps scene loaded it is null.
    /// </summary>
    static LapsPlayManager Play => UnityEngine.Object.FindObjectOfType<LapsPlayManager>();
    /// <summary>
    /// Rows are rings 0 to 2. Only the first 1, 6 or 12 columns of a row are used, which is how
    /// Paint and Nums index it.
    /// </summary>
    static LapDesp[,] Board => (LapDesp[,])Field("mat");
    /// <summary>
    /// A misspelt field name makes GetField return null, so the call throws a
    /// NullReferenceException instead of failing an assertion.
    /// </summary>
    static object Field(string name) => typeof(LapsPlayManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Play);
    static void SetField(string name, object value) => typeof(LapsPlayManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Play, value);
    /// <summary>
    /// Public methods are included as well as private ones; Invoke checks that args match the
    /// target's parameters in count and type.
    /// </summary>
    static object Call(string name, params object[] args) => typeof(LapsPlayManager).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Play, args);
    static string Label(string path) => GameHost.Find(path).GetComponent<TextMeshProUGUI>().text;
    static LapController Running => ((GameObject)Field("runningLap")).GetComponent<LapController>();
    /// <summary>
    /// A power of two maps to its exponent plus one, and 0 stays 0: 1 gives 1, 8 gives 4 and 64
    /// gives 7. Other values round down through the cast, so 6 gives 3.
    /// </summary>
    static int TypeOf(int num) => num == 0 ? 0 : (int)Math.Log2(num) + 1;

    /// <summary>Starts a round from Home's mode select, as a player would (not a first endless play: no lesson).</summary>
    void StartLaps(bool endless = true, int stars = 0, bool bombLearned = true)
    {
        // The action runs before Home loads. It stamps lastdailycheck with the current time, seeds
        // the star total, and sets learnbombProp to 1 (lesson done) or 0 (lesson pending).
        Load("Home", () =>
        {
            PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now));
            PlayerPrefs.SetInt("totalStarNum", stars);
            PlayerPrefs.SetInt("learnbombProp", bombLearned ? 1 : 0);
        });
        // "frames 3" lets Home run its first frames before the clicks. "wait 3" gives Laps time to
        // load and deal its first board.
        Run("frames 3", "click LapsModes", endless ? "click LapsModeSelect/Items/Endless" : "click LapsModeSelect/Items/Challenge", "wait 3");
    }

    /// <summary>
    /// Puts the given numbers on the board (0 empty), in ring order: the centre, ring 1 from the top
    /// counter-clockwise, then ring 2 the same way; and gives the running ball a number.
    /// </summary>
    void Paint(int[] nums, int running = 0)
    {
        var board = Board;
        // i runs across all rings, so nums index 0 is the centre, 1 to 6 are ring 1 and 7 to 18
        // are ring 2. A seven-number array fills the centre and ring 1 and empties all of ring 2.
        int i = 0;
        foreach (var (r, n) in new[] { (0, 1), (1, 6), (2, 12) })
            for (int c = 0; c < n; c++, i++)
            {
                var d = board[r, c];
                // Any ball already in the slot is destroyed first, so painting replaces the board
                // rather than stacking on it; an empty slot has a null lap.
                d.lap?.GetComponent<LapController>().Destroy();
                // Indexes past the end of nums read as 0, so a short array clears the remaining
                // slots.
                int num = i < nums.Length ? nums[i] : 0;
                GameObject lap = null;
                if (num > 0)
                {
                    lap = (GameObject)Call("InstantiateLapByNum", num, TypeOf(num), d.slot.transform, d.slot.transform.position);
                    lap.transform.localScale = Vector3.one;
                }
                // Lap, num and type are set together so the descriptor stays consistent; a 0 gets
                // a null lap and type 0.
                d.SetLap(lap).SetNum(num).SetType(TypeOf(num));
            }
        // With running 0 the orbiting ball keeps the number it was dealt.
        if (running > 0) Running.InitateOption(running, TypeOf(running));
    }

    /// <summary>Stops the orbit with the running ball at the given angle (degrees clockwise from the top), then taps.</summary>
    void LaunchAt(float degrees)
    {
        // Pausing first stops the orbit from moving the ball off the angle set next. A Unity z
        // rotation turns counter-clockwise, so -degrees turns clockwise: 0 is the top and 180 the
        // bottom.
        ApplicationLapsModel.RunningLapPause = true;
        var spawn = (GameObject)Field("spawnPos");
        spawn.transform.rotation = Quaternion.Euler(0, 0, -degrees);
        // "wait 2" lets the flight, any merges and the inward settling finish before the test
        // asserts.
        Run("tap 0 0", "wait 2");
    }

    /// <summary>
    /// Ring 0 has one slot and ring n has 6n: 6 for ring 1 and 12 for ring 2.
    /// </summary>
    static int[] Nums(int ring) => Enumerable.Range(0, ring == 0 ? 1 : ring * 6).Select(c => Board[ring, c].num).ToArray();

    // ---- a round starts ----

    [Fact]
    public void ARoundStartsWithTheInnerRingsFilledAndABallOrbiting()
    {
        StartLaps(endless: false);
        // Challenge mode deals full inner rings holding only 1, 2 or 4, and leaves the outer ring
        // empty.
        Assert.All(Nums(0).Concat(Nums(1)), n => Assert.Contains(n, new[] { 1, 2, 4 }));
        Assert.All(Nums(2), n => Assert.Equal(0, n));
        var ball = ((GameObject)Field("runningLap")).transform.position;
        // The ball starts 2.55 units from the origin, checked to two decimals. Half a second later
        // it has moved along its orbit.
        Assert.Equal(2.55f, ball.magnitude, 2);
        Run("wait 0.5");
        Assert.NotEqual(ball, ((GameObject)Field("runningLap")).transform.position);
        Assert.Equal("20", Label("LapCount/Laps"));
        Assert.True(Named("NextLap").activeInHierarchy);
    }

    // ---- launching ----

    [Fact]
    public void ABallFliesToTheInnermostFreeSlotOnItsLine()
    {
        StartLaps();
        // Only ring 1's top slot is free. Launching a 1 from the top stops there, the innermost
        // free slot, and ring 2 slot 0 stays empty.
        Paint(new[] { 8, 0, 16, 32, 64, 16, 32 }, running: 1);
        LaunchAt(0);
        Assert.Equal(1, Board[1, 0].num);
        Assert.Equal(0, Board[2, 0].num);
        // With six slots counted counter-clockwise from the top, slot 3 is the bottom; on the
        // twelve-slot outer ring the bottom is slot 6.
        LaunchAt(180); // the bottom slot of ring 1 is taken: the outer ring's
        Assert.Equal(64, Board[1, 3].num);
        Assert.NotEqual(0, Board[2, 6].num);
    }

    [Fact]
    public void WithNoFreeSlotOnItsLineTheBallSwapsWithThePreview()
    {
        StartLaps();
        // Ring 1 is full and ring 2 slot 0 holds a 2, so the top line has no free slot. nextType 3
        // is the type of a 4, so after the swap the ball reads 4 and the preview falls to type 1,
        // whose sprite is named "1". The board is unchanged.
        Paint(new[] { 8, 16, 32, 64, 16, 32, 64, 2 }, running: 1);
        SetField("nextType", 3);
        LaunchAt(0);
        Assert.Equal(4, Running.num);
        Assert.Equal(1, (int)Field("nextType"));
        Assert.Equal("1", GameHost.Find("NextLap/Ball/NumImg").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(2, Board[2, 0].num);
    }

    // ---- merging ----

    [Fact]
    public void ThreeEqualBallsMergeIntoTheNextNumberAndScore()
    {
        StartLaps();
        // The 2 lands in ring 1 slot 0, next to the centre 2 and the 2 in slot 1. The three merge
        // into a 4 and score 3 × 2 = 6, and the log records laps_rollBack_ball.
        Paint(new[] { 2, 0, 2, 32, 64, 16, 32 }, running: 2);
        LaunchAt(0);
        Assert.Equal(6, ApplicationModel.Score);
        Assert.Contains("laps_rollBack_ball", Log.ToString());
        var nums = Nums(0).Concat(Nums(1)).ToList();
        Assert.Contains(4, nums);
        Assert.DoesNotContain(2, nums);
    }

    /// <summary>A 2 lands between two 2s (a merge into a 4), and the 8 that falls to the centre leaves three 4s: a chain.</summary>
    static readonly int[] ChainBoard = { 2, 0, 2, 1, 8, 1, 4, 4 };

    [Fact]
    public void BallsSettleInwardAndAChainRaisesTheComboWhichDrains()
    {
        StartLaps();
        Paint(ChainBoard, running: 2);
        LaunchAt(0);
        Assert.Equal(8, Board[0, 0].num);
        // The first merge of three 2s scores 6 and the chained merge of three 4s scores 12. The x2
        // combo label then drains back to x1 within seven seconds.
        Assert.Equal(6 + 12, ApplicationModel.Score);
        Assert.Equal("Combo x2", Label("LapsCombo"));
        Assert.Equal("x2", Label("ComboProgress/Multiple"));
        Run("wait 7");
        Assert.Equal("x1", Label("ComboProgress/Multiple"));
    }

    // ---- the lap limit ----

    [Fact]
    public void ChallengeLapsRunOutIntoTheReviveOfferAndAReviveAddsTwelve()
    {
        StartLaps(endless: false);
        // One lap passes within 2.4 s, taking the count from 20 to 19. CirCleNum is then forced to
        // 1 so the next lap ends the count.
        Run("wait 2.4");
        Assert.Equal("19", Label("LapCount/Laps"));
        ApplicationLapsModel.CirCleNum = 1;
        Run("wait 3");
        Assert.True(Named("Resurrection").activeSelf);
        Run("wait 2", "click Resurrection/Bg/VideoButton", "wait 3");
        // A video revive sets 12 laps and empties the whole outer ring.
        Assert.Equal("12", Label("LapCount/Laps"));
        Assert.All(Nums(2), n => Assert.Equal(0, n));
    }

    [Fact]
    public void AChainInChallengeGivesTwoLaps()
    {
        StartLaps(endless: false);
        Paint(ChainBoard, running: 2);
        // The lap count is read before the launch, so the assertion measures only what the chain
        // adds.
        int laps = ApplicationLapsModel.CirCleNum;
        LaunchAt(0);
        Assert.Equal(laps + 2, ApplicationLapsModel.CirCleNum);
        Assert.Equal("+2次圈数", Label("AddLaps"));
    }

    // ---- the bomb prop ----

    [Fact]
    public void TheBombCostsTenStarsThenDoublesAndClearsItsNeighbours()
    {
        StartLaps(stars: 100);
        Assert.Equal("10", Label("BombProp/Price"));
        // Ring 1 is full and ring 2 slot 0 is the only free slot on the top line. The bomb lands
        // there and clears itself, ring 1 slot 0, and ring 2 slots 1 and 11; slot 11 is the
        // neighbour across the wrap of the twelve-slot ring.
        Paint(new[] { 8, 16, 32, 64, 16, 32, 64, 0, 2, 4, 1, 2, 4, 1, 2, 4, 1, 2, 4 });
        Run("click BombProp", "click PropUse/PayStars", "wait 1");
        // Paying 10 of the 100 stars leaves 90, and the next bomb costs 20.
        Assert.Equal(90, ApplicationModel.StarNum);
        Assert.Equal("20", Label("BombProp/Price"));
        Assert.Equal(LapsFinalData.BombPropType, Running.type);
        LaunchAt(0);
        Assert.Equal(0, Board[2, 0].num);
        Assert.Equal(0, Board[1, 0].num);
        Assert.Equal(0, Board[2, 1].num);
        Assert.Equal(0, Board[2, 11].num);
    }

    [Fact]
    public void WithoutEnoughStarsTheStoreOpensAndAVideoGivesTheBombFree()
    {
        // 5 stars is below the price of 10, so paying opens the Store, logs its message and leaves
        // the ball as it was. The video path then gives the bomb and keeps the stars at 5.
        StartLaps(stars: 5);
        Run("click BombProp", "click PropUse/PayStars");
        Assert.True(Named("Store").activeSelf);
        Assert.Contains("星星数量不足", Log.ToString());
        Assert.NotEqual(LapsFinalData.BombPropType, Running.type);
        Run("click Store/CloseButton", "wait 1", "click BombProp", "click PropUse/WatchVideo", "wait 3");
        Assert.Equal(LapsFinalData.BombPropType, Running.type);
        Assert.Equal(5, ApplicationModel.StarNum);
    }

    [Fact]
    public void OnACrowdedBoardTheBombLessonGivesAFreeBomb()
    {
        StartLaps(stars: 0, bombLearned: false);
        // The painted 1 lands in ring 2 slot 0. Its neighbours, 2, 16 and an empty slot 11, form
        // no triple, so one free slot remains and the lesson's finger appears.
        Paint(new[] { 8, 16, 32, 64, 16, 32, 64, 0, 2, 4, 1, 2, 4, 1, 2, 4, 1, 2, 0 }, running: 1);
        SetField("launchStep", 5);
        LaunchAt(0);
        Assert.True(Named("FingerLittle").activeSelf);
        // During the lesson, paying with 0 stars still gives the bomb. It also records
        // learnbombProp as 1 and hides the finger.
        Run("click BombProp", "click PropUse/PayStars", "wait 1");
        Assert.Equal(LapsFinalData.BombPropType, Running.type);
        Assert.Equal(1, PlayerPrefs.GetInt("learnbombProp"));
        Assert.False(Named("FingerLittle").activeSelf);
        Assert.Equal(0, ApplicationModel.StarNum);
    }

    // ---- game over ----

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AFullBoardEndsTheRoundWithTheHighScoreAndTheStars(bool loadedByName)
    {
        // The round is entered either by loading Laps directly or through Home's mode select, and
        // the end sequence is checked on both paths.
        if (loadedByName) { Load("Laps", () => PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now))); Run("wait 3"); }
        else StartLaps();
        // Only ring 1 slot 0 is free. The 16 that fills it has no equal neighbours, so the board
        // is full and the revive offer appears.
        Paint(new[] { 8, 0, 32, 64, 16, 32, 64, 2, 4, 1, 2, 4, 1, 2, 4, 1, 2, 4, 1 }, running: 16);
        ApplicationModel.Score = 150;
        LaunchAt(0);
        Assert.True(Named("Resurrection").activeSelf);
        Run("wait 3", "click Resurrection/Bg/CloseButton", "wait 2");
        // A score of 150 maps to 2 stars. Declining both offers saves 150 as lapEndLessHighScore
        // and totalStarNum as 2, and the replayed scene's title shows 150.
        Assert.Equal("2", Label("DoubleStars/Item/Stars"));
        Run("click DoubleStars/Item/CloseButton", "wait 4");
        Assert.True(Named("GameOver").activeSelf);
        Assert.Equal(150, PlayerPrefs.GetInt("lapEndLessHighScore"));
        Assert.Equal(2, PlayerPrefs.GetInt("totalStarNum"));
        Run("click GameOver/ReplayButton", "wait 3");
        Assert.Equal("Laps", SceneManager.GetActiveScene().name);
        Assert.Equal("150", Label("Title/HighScore"));
    }

    [Fact]
    public void ScoresMapToStarsByTheTable()
    {
        StartLaps();
        // 100 still gives 1 star and 101 gives 2, so the boundary is inclusive. 5000 and 99999
        // both give 5, the top of the table.
        foreach (var (score, stars) in new[] { (0, 0), (100, 1), (101, 2), (5000, 5), (99999, 5) })
        {
            ApplicationModel.Score = score;
            Assert.Equal(stars, ApplicationLapsModel.GetBaseStar());
        }
    }

    // ---- pause and store ----

    [Fact]
    public void PauseStopsTheOrbitUntilResumeAndHomeLeaves()
    {
        StartLaps();
        Run("click Title/PauseButton", "wait 1");
        // The ball's position is read while paused. It is unchanged after the music toggle, which
        // writes musicBgOpen as 1, and moves again after Resume.
        var ball = ((GameObject)Field("runningLap")).transform.position;
        Run("click PauseGame/Panel/MusicButton", "wait 1");
        Assert.Equal(ball, ((GameObject)Field("runningLap")).transform.position);
        Assert.Equal(1, PlayerPrefs.GetInt("musicBgOpen"));
        Run("click PauseGame/Panel/ResumeButton", "wait 1");
        Assert.NotEqual(ball, ((GameObject)Field("runningLap")).transform.position);
        Run("click Title/PauseButton", "wait 1", "click PauseGame/Panel/HomeButton", "wait 1");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheStarCounterOpensTheStoreAndClosingItResumes()
    {
        StartLaps();
        Run("click Title/StarInfo");
        Assert.True(Named("Store").activeSelf);
        // Opening the Store sets RunningLapPause, and closing it clears the flag.
        Assert.True(ApplicationLapsModel.RunningLapPause);
        Run("click Store/CloseButton", "wait 2");
        Assert.False(ApplicationLapsModel.RunningLapPause);
    }

    [Fact]
    public void TheStageBonusPaysOnceThroughThisScenesStoreWithoutOpeningIt()
    {
        StartLaps();
        // Each ChangeCurrentStep(100) on the stage controller raises PostLevel. The free claim
        // pays 10 stars and the video claim 30 more, for 40 in all, and the panel closes each
        // time.
        Play.stageController.ChangeCurrentStep(100);
        Run("wait 2", "click PostLevel/FreeButton", "wait 3");
        Assert.Equal(10, ApplicationModel.StarNum);
        Assert.False(Named("PostLevel").activeSelf);
        Play.stageController.ChangeCurrentStep(100);
        Run("wait 2", "click PostLevel/VideoButton", "wait 5");
        Assert.Equal(40, ApplicationModel.StarNum);
        Assert.False(Named("PostLevel").activeSelf);
    }

    // ---- the lesson ----

    [Fact]
    public void TheFirstEndlessPlayRunsTheLessonThenStartLoadsLaps()
    {
        // Neither StartLaps nor the lesson preferences are used here, so this is a first endless
        // play. Home's Laps entry goes to LapsTutorial, NextButton swaps LearnOne for LearnTwo,
        // and StartButton loads Laps with a ball in orbit.
        Load("Home", () => PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now)));
        Run("frames 3", "click EndlessPage/Laps", "wait 1");
        Assert.Equal("LapsTutorial", SceneManager.GetActiveScene().name);
        Run("click NextButton");
        Assert.True(Named("LearnTwo").activeSelf);
        Assert.False(Named("LearnOne").activeSelf);
        Run("click StartButton", "wait 3");
        Assert.Equal("Laps", SceneManager.GetActiveScene().name);
        Assert.NotNull(Field("runningLap"));
    }
}
