/*
 * Drives the Loops scene through xunit tests. StartLoops seeds saved preferences and enters a mode
 * from Home. Helpers then use reflection on the PlayManagerController to build positions directly:
 * Put stacks rings into one of nine anchors, Batch replaces the rings waiting at the born points,
 * and Drag scripts a pointer press at a born point and a release over an anchor. Anchors are
 * numbered 0 to 8 row by row from the top left on a 3 × 3 grid 1.8 units apart. Born points 0 to 2
 * run from the left at y -3.4. In the timed mode the TimeBar's y position is the clock, read
 * before and after waits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static SceneKit;
using Size = RingsController.RingType;

/// <summary>The Loops scene (Loops.cs) with the shared in-game panels (GamePanels.cs).</summary>
public class LoopsTests : GameTest
{
    /// <summary>
    /// Fill derives colours from these sizes through (int)size, so it relies on the enum's numeric
    /// values.
    /// </summary>
    const Size S = Size.LITTLE, M = Size.MIDDLE, L = Size.LARGE;
    const int Red = 7, Green = 8, Cyan = 2; // indexes into ApplicationRingModel.ringColorList

    /// <summary>
    /// FindObjectOfType runs on every access, so after a restart or replay this returns the new
    /// scene's manager.
    /// </summary>
    static PlayManagerController Play => UnityEngine.Object.FindObjectOfType<PlayManagerController>();
    static object Field(string name) => typeof(PlayManagerController).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Play);
    /// <summary>
    /// The private lists are returned by reference: Batch edits bornRingList itself, and anchorList
    /// holds the nine anchors, whose children are the placed rings.
    /// </summary>
    static List<GameObject> Waiting => (List<GameObject>)Field("bornRingList");
    static List<GameObject> Anchors => (List<GameObject>)Field("anchorList");
    /// <summary>
    /// con_removeTypes reads 1 after a move that clears nothing, when the Multiple label is blank.
    /// </summary>
    static int Multiplier => (int)Field("con_removeTypes");
    static string Label(string path) => GameHost.Find(path).GetComponent<TextMeshProUGUI>().text;
    static bool Shown(string name) => Named(name).activeInHierarchy;
    /// <summary>
    /// The tests treat 0 as a full bar and -10 as empty, so 10 units make one whole bar.
    /// </summary>
    static float Bar => Named("TimeBar").transform.position.y;
    /// <summary>
    /// Only rings parented to the anchor are counted, so rings that were cleared or flew back do
    /// not add to the total.
    /// </summary>
    static int RingsIn(int anchor) => Anchors[anchor].transform.childCount;
    static int RingsOnBoard => Enumerable.Range(0, 9).Sum(RingsIn);

    /// <summary>Starts a round from Home's mode select; the tutorial and the prop lessons are done unless asked for.</summary>
    void StartLoops(bool endless, bool tutorial = false, int stars = 0, bool propsLearned = true)
    {
        Load("Home", () =>
        {
            PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now));
            PlayerPrefs.SetInt("currentGrade", 5);
            PlayerPrefs.SetInt("totalStarNum", stars);
            // A ringsPlayTime of 0 starts the tutorial and 5 skips it. The two prop keys at 1 mark
            // both lessons done, and at 0 leave them pending.
            PlayerPrefs.SetInt("ringsPlayTime", tutorial ? 0 : 5);
            PlayerPrefs.SetInt("lapsPlayTime", 5);
            PlayerPrefs.SetInt(RingsFinalData.learnSameColorPropKey, propsLearned ? 1 : 0);
            PlayerPrefs.SetInt(RingsFinalData.learnTimeFreezePropKey, propsLearned ? 1 : 0);
        });
        // "frames 3" lets Home settle before the clicks, and "wait 3" covers the scene load and
        // the first batch.
        Run("frames 3", "click LoopsModes", endless ? "click LoopsModeSelect/Items/Endless" : "click LoopsModeSelect/Items/Challenge", "wait 3");
    }

    /// <summary>Puts rings of a colour into an anchor, as undo rebuilds them (no clear is looked for).</summary>
    void Put(int anchor, int colour, params Size[] sizes)
    {
        // One ring is made per size listed, so Put(4, Red, S, M) stacks a little and a middle red
        // ring in anchor 4. Each is parented to the anchor and marked Place so that it counts as
        // placed.
        var a = Anchors[anchor].transform;
        foreach (var size in sizes)
            Play.InitationRing(size, ApplicationRingModel.ringColorList[colour], a.position, a.position, true, a, false).GetComponent<RingsController>().Place = true;
    }

    /// <summary>Replaces the waiting batch with single rings, one per born point from the left.</summary>
    void Batch(params (Size size, int colour)[] rings)
    {
        var outer = Named("Rings").transform;
        // ToList collects the rings before any are reparented, because moving them changes the
        // hierarchy being walked. The old rings are deactivated under Rings rather than destroyed.
        foreach (var r in Waiting.SelectMany(w => w.GetComponentsInChildren<RingsController>()).ToList()) { r.transform.SetParent(outer); r.gameObject.SetActive(false); }
        Waiting.Clear();
        var points = (List<GameObject>)Field("bornPointList");
        // Ring i goes to born point i, so rings.Length must not exceed the number of born points.
        for (int i = 0; i < rings.Length; i++)
        {
            var p = points[i].transform.position;
            Waiting.Add(Play.InitationRing(rings[i].size, ApplicationRingModel.ringColorList[rings[i].colour], p, p, true, outer, false));
        }
    }

    /// <summary>Drags the ring at born point <paramref name="born"/> onto anchor <paramref name="anchor"/>.</summary>
    void Drag(int born, int anchor, float wait = 1.5f) => Run(
        string.Format(CultureInfo.InvariantCulture, "down {0} -3.4", -1.8f + 1.8f * born),
        string.Format(CultureInfo.InvariantCulture, "up {0} {1}", -1.8f + 1.8f * (anchor % 3), 2f - 1.8f * (anchor / 3)),
        string.Format(CultureInfo.InvariantCulture, "wait {0}", wait));

    /// <summary>Fills the board with no line or triple through anchor 8: the others hold cyan, orange and purple
    /// rings of the given sizes, anchor 8 a blue little and a pink middle; then a green large waits.</summary>
    void Fill(params Size[] sizes)
    {
        // Anchors 0 to 7 get one ring per listed size, coloured 1 + (int)size, so each colour
        // keeps to one size. Anchor 8 keeps its large slot free for the green large that waits.
        for (int i = 0; i < 8; i++)
            foreach (var size in sizes) Put(i, 1 + (int)size, size);
        Put(8, 5, S);
        Put(8, 6, M);
        Batch((L, Green));
    }

    // ---- a round starts ----

    [Fact]
    public void FirstTimedPlayRunsTheFourStepTutorialThenOneBarRunsToEmpty()
    {
        StartLoops(endless: false, tutorial: true);
        Assert.True(Shown("TimeBar"));
        Assert.True(Shown("Arrows"));
        Run("wait 0.2");
        // The arrow's scale is below 1 only 0.2 s in, which shows that it pulses.
        Assert.True(Named("Arrow6").transform.localScale.x < 1); // the arrows pulse on the first rings play
        Drag(0, 3, 0.5f); Drag(1, 4, 0.5f); Drag(2, 5);           // yellow across the middle row
        Assert.True(Shown("LearnText2"));
        Drag(1, 4);                                                // a cyan triple in the centre
        Assert.True(Shown("LearnText3"));
        Drag(0, 6, 0.5f); Drag(1, 4, 0.5f); Drag(2, 2);           // yellow along the 2-4-6 diagonal
        Assert.True(Shown("LearnText4"));
        // The middle row scores 3 × 1 and the cyan triple, chained, scores 3 × 2. The diagonal
        // scores 3 × 1, giving 12 in all.
        Assert.Equal(3 * 1 + 3 * 2 + 3 * 1, ApplicationModel.Score); // the diagonal follows two moves without a clear
        Assert.All(Anchors, a => Assert.True(a.activeInHierarchy));
        Assert.True(Bar < 0); // the bar runs from the first placement
        Run("wait 1");
        Drag(0, 0, 0.5f); Drag(1, 1, 0.5f); Drag(2, 8, 1);        // the first real batch, on empty anchors
        float before = Bar;
        Run("wait 4");
        // Four seconds at 10 units per 36 s is a fall of about 1.11 units, checked to one decimal.
        Assert.Equal(-4 * 10 / 36f, Bar - before, 1);             // the base speed: the whole bar in 36 s
        Run("wait 40");
        // Forty more seconds takes the bar to -10, the bottom, and it stops there.
        Assert.Equal(-10, Bar, 2);
    }

    [Fact]
    public void AnEndlessRoundStartsWithABatchOfDoublesAndNoTimeBar()
    {
        StartLoops(endless: true);
        Assert.False(Shown("LearnText1"));
        Assert.False(Shown("TimeBar"));
        Assert.True(Shown("RollBackProp"));
        // An endless round deals three waiting rings, each holding one child ring, and shows no
        // tutorial text and no time bar.
        Assert.Equal(3, Waiting.Count);
        Assert.All(Waiting, r => Assert.Equal(1, r.transform.childCount));
        Assert.Equal("ringEndLessModel", ApplicationRingModel.CurrentModel);
    }

    // ---- dragging ----

    [Fact]
    public void ADraggedRingGoesWhereItsSizeIsFreeElseFliesBack()
    {
        StartLoops(endless: true);
        Put(4, Cyan, S);
        Batch((S, Red), (M, Red));
        Drag(0, 4);
        Assert.Equal(1, RingsIn(4));
        // Anchor 4's little slot is taken by cyan, so the red little returns to born point 0 at
        // (-1.8, -3.4) and the error sound plays. The red middle fits beside the cyan.
        Assert.Equal(new Vector3(-1.8f, -3.4f, 0), Waiting[0].transform.position);
        Assert.Equal("rings_ringError", DarkTonic.MasterAudio.MasterAudio.LastPlayedSound);
        Drag(1, 4);
        Assert.Equal(2, RingsIn(4));
        Assert.Single(Waiting);
    }

    // ---- clearing and scoring ----

    [Fact]
    public void ChainedClearsScoreRingsTimesAGrowingMultiplierWhichAMoveWithoutAClearResets()
    {
        StartLoops(endless: false);
        // The red little on 4 completes the middle row, 3 × 1, and sets X2 and step 1. The green
        // middle on the emptied anchor 4 then matches the green littles on 0 and 8 by colour
        // across sizes. That diagonal scores 3 × 2 for a total of 9. The cyan on 1 clears nothing,
        // which resets the multiplier.
        Put(3, Red, S); Put(5, Red, S); Put(0, Green, S); Put(8, Green, S);
        Batch((S, Red), (M, Green), (M, Cyan));
        Drag(0, 4);                                  // the middle row: 3 rings × 1
        Assert.Equal(3, ApplicationModel.Score);
        Assert.Equal("3", Label("Title/Score"));
        Assert.Equal("X2", Label("Multiple"));
        Assert.Equal(1, Play.stageController.gameStageModel.currentStep);
        Assert.Equal(0, RingsIn(3) + RingsIn(4) + RingsIn(5));
        Drag(1, 4);                                  // the 0-4-8 diagonal: 3 rings × 2
        Assert.Equal(3 + 6, ApplicationModel.Score);
        Assert.Equal("X3", Label("Multiple"));
        Drag(2, 1);
        Assert.Equal(1, Multiplier);
        Assert.Equal("", Label("Multiple"));
    }

    [Fact]
    public void ATripleInOneAnchorClearsAndARingOnTwoLinesCountsOnce()
    {
        StartLoops(endless: true);
        // The red large fills anchor 4 with three reds, a triple that scores 3. The green middle
        // then completes row 3-4-5 and column 1-4-7 together; the shared ring counts once, so five
        // rings × 2 give 10 and leave the board empty.
        Put(4, Red, S, M);
        Put(3, Green, S); Put(5, Green, S); Put(1, Green, S); Put(7, Green, S);
        Batch((L, Red), (M, Green));
        Drag(0, 4);
        Assert.Equal(3, ApplicationModel.Score);
        Assert.Equal("很好!", Named("Combo").GetComponent<UnityEngine.UI.Text>().text);
        Drag(1, 4);                                  // a row and a column through anchor 4: five rings × 2
        Assert.Equal(3 + 5 * 2, ApplicationModel.Score);
        Assert.Equal(0, RingsOnBoard);
    }

    // ---- batches and no room ----

    [Fact]
    public void UsingTheLastRingOnABoardWithNoEmptyAnchorBringsThreeSinglesThatFit()
    {
        StartLoops(endless: true);
        // After the green large goes on 8 no anchor is empty, so the next batch is three single
        // larges. They have no child rings and fit the free large slots in anchors 0 to 7.
        Fill(S, M);
        Drag(0, 8);
        Assert.Equal(3, Waiting.Count);
        Assert.All(Waiting, r => Assert.Equal((0, L), (r.transform.childCount, r.GetComponent<RingsController>().ringtype)));
    }

    [Fact]
    public void AWaitingRingThatFitsNowhereBringsTheReviveOffer()
    {
        StartLoops(endless: true);
        Fill(S, M);
        // Once the green large is placed, the red little still waiting fits no anchor, because
        // every little slot is taken, and the revive offer appears.
        Batch((L, Green), (S, Red));
        Drag(0, 8);
        Assert.True(Shown("Resurrection"));
    }

    // ---- the timed mode's bar ----

    [Fact]
    public void TheBarFallsRisesWithAClearWarnsBelowTwoThirdsAndEndsInTheReviveOffer()
    {
        StartLoops(endless: false);
        Put(3, Red, S); Put(5, Red, S);
        Batch((S, Green), (S, Red));
        // Nine and a half seconds at 10 units per 36 s puts the bar between -2.78 and -2.5.
        Drag(0, 0, 9.5f);
        Assert.InRange(Bar, -10f * 10 / 36, -10f * 9 / 36);
        var before = Bar;
        // The red little on 4 completes row 3-4-5. About a second later the bar has risen one unit
        // less roughly a second's fall.
        Drag(1, 4, 0.1f);
        Run("wait 0.9");                             // the score flies, the bar is pushed up a tenth of the screen
        Assert.InRange(Bar - before, 1f - 10f * 1.1f / 36, 1f - 10f * 0.9f / 36);
        Assert.False(Shown("TimeWarning"));
        // Nineteen more seconds takes the bar below two-thirds and shows TimeWarning. Twelve more
        // empty it, and the revive offer appears.
        Run("wait 19");
        Assert.True(Shown("TimeWarning"));
        Run("wait 12");
        Assert.True(Shown("Resurrection"));
    }

    [Theory]
    [InlineData(27, 30f, 24f)]
    [InlineData(147, 150f, 12f)]
    public void TheBarSpeedsUpAtAScoreTierAndKeepsThatSpeed(int score, float tier, float fullBar)
    {
        StartLoops(endless: false);
        // The private score and next tier are set one clear short of the tier: 27 + 3 reaches 30,
        // and 147 + 3 reaches 150.
        typeof(PlayManagerController).GetField("currentScore", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Play, score);
        typeof(PlayManagerController).GetField("NextChangeTimeScore", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Play, tier);
        Put(3, Red, S); Put(5, Red, S); Put(0, Green, S); Put(6, Green, S);
        Batch((S, Red), (M, Green));
        var wait = string.Format(CultureInfo.InvariantCulture, "wait {0}", fullBar / 10); // a tenth of the screen at the tier's speed
        Drag(0, 4, 1);                               // the tier reached: a full bar takes fullBar seconds, not 36
        var y = Bar; Run(wait);
        Assert.InRange(y - Bar, 0.95f, 1.05f);
        // The green middle on 3 completes column 0-3-6 with the green littles. The total, 27 + 3 +
        // 6 = 36 or 147 + 3 + 6 = 156, stays below the next tier, so the fall rate is kept.
        Drag(1, 3, 1);                               // a clear below the next tier keeps that speed
        y = Bar; Run(wait);
        Assert.InRange(y - Bar, 0.95f, 1.05f);
    }

    // ---- props ----

    [Fact]
    public void TheWandPaidWithStarsRemovesItsColourAndDoublesItsPrice()
    {
        StartLoops(endless: true, stars: 100);
        // The cyan placed on 6 is the move that shows the endless price of 15. The wand colour is
        // then set to red directly, so paying removes the reds in anchors 0 and 2 and leaves
        // anchor 4's green.
        Put(0, Red, S); Put(2, Red, M); Put(4, Green, S);
        Batch((L, Cyan));
        Drag(0, 6);
        Assert.Equal("15", Label("SameColorProp/Price"));
        Named("SameColorProp").GetComponent<RingSameColorController>().color = ApplicationRingModel.ringColorList[Red];
        Run("click SameColorProp", "click PropUse/PayStars", "wait 2");
        Assert.Equal(85, ApplicationModel.StarNum);
        Assert.Equal("30", Label("SameColorProp/Price"));
        Assert.Equal((0, 0, 1), (RingsIn(0), RingsIn(2), RingsIn(4)));
    }

    [Fact]
    public void UndoByVideoAfterACancelledWandPutsTheRingBackAndDoublesItsPrice()
    {
        StartLoops(endless: true, stars: 100);
        Put(3, Red, S); Put(5, Red, S); Put(0, Green, S);
        Batch((S, Red), (M, Green));
        Drag(0, 4);
        // The wand panel is opened and closed unused, and the undo that follows opens PropUse. The
        // video path then rebuilds the cleared row and returns the red little to born point 0
        // without taking stars.
        Run("click SameColorProp", "click PropUse/Close", "click RollBackProp");
        Assert.True(Shown("PropUse"));
        Run("click PropUse/WatchVideo", "wait 2");
        Assert.Equal((1, 0, 1), (RingsIn(3), RingsIn(4), RingsIn(5)));
        Assert.Equal(2, Waiting.Count);
        Assert.Contains(Waiting, r => r.transform.position == new Vector3(-1.8f, -3.4f, 0) && r.GetComponent<RingsController>().color == ApplicationRingModel.ringColorList[Red]);
        Assert.Equal(100, ApplicationModel.StarNum);
        Assert.Equal("10", Label("RollBackProp/Price"));
    }

    [Fact]
    public void TimeFreezeForStarsHoldsTheBarThreeSecondsThenItRunsOnAtItsSpeed()
    {
        StartLoops(endless: false, stars: 100);
        // Placing a ring starts the bar. The freeze costs 5 of the 100 stars, and its next price
        // reads 10.
        Batch((S, Red));
        Drag(0, 0, 3);
        Assert.Equal("5", Label("TimeFreezeProp/Price"));
        Run("click TimeFreezeProp");
        Assert.Equal(95, ApplicationModel.StarNum);
        Assert.Equal("10", Label("TimeFreezeProp/Price"));
        var y = Bar;
        Run("wait 2.9");
        Assert.Equal(y, Bar);
        Run("wait 0.2");
        // After the three-second hold, 3.6 s at 10 units per 36 s is a fall of about 1 unit.
        y = Bar; Run("wait 3.6");
        Assert.InRange(y - Bar, 0.95f, 1.05f);      // a full bar's speed: 36 s for 10 units
    }

    [Fact]
    public void TheWandIsTaughtOnceFreeWhenTheBoardIsNearlyFull()
    {
        StartLoops(endless: true, stars: 0, propsLearned: false);
        Fill(S, M);
        // Larges in anchors 0 to 6 leave large slots free only in 7 and 8. The green large placed
        // on 8 leaves one free slot and 26 rings on the board, and the wand lesson's finger
        // appears.
        for (int i = 0; i < 7; i++) Put(i, 4, L);
        Batch((L, Green), (L, Green));
        Drag(0, 8);                                  // one slot left
        Assert.True(Shown("FingerLittle"));
        // During the lesson, paying with 0 stars still works: it removes rings, records the prop
        // as learnt and hides the finger.
        Run("click SameColorProp", "click PropUse/PayStars", "wait 2");
        Assert.False(Shown("FingerLittle"));
        Assert.Equal(0, ApplicationModel.StarNum);
        Assert.Equal(1, PlayerPrefs.GetInt(RingsFinalData.learnSameColorPropKey));
        Assert.True(RingsOnBoard < 26);
    }

    [Fact]
    public void TheFreezeIsTaughtOnceFreeWhenTheBarPassesHalfway()
    {
        StartLoops(endless: false, stars: 0, propsLearned: false);
        // Nineteen seconds past the first placement is more than half of the 36 s bar, so the
        // freeze lesson shows its finger; the click then freezes the bar at no cost.
        Drag(0, 0, 19);
        Assert.True(Shown("FingerLittle"));
        Run("click TimeFreezeProp");
        Assert.True(Shown("FreezeBg"));
        Assert.False(Shown("FingerLittle"));
        Assert.Equal(1, PlayerPrefs.GetInt(RingsFinalData.learnTimeFreezePropKey));
    }

    [Theory]
    [InlineData(true, 15, 60)]
    [InlineData(false, 10, 40)]
    public void TheWandsPriceStartsByModeAndDoublesPerUse(bool endless, int first, int third)
    {
        StartLoops(endless);
        Assert.Equal(first.ToString(), Label("SameColorProp/Price"));
        // Both use counts are set in order. The third price is four times the first, 15 to 60 in
        // endless and 10 to 40 in timed, doubling once per use.
        ApplicationRingModel.SameColorPropUseTime = 1;
        ApplicationRingModel.SameColorPropUseTime = 2;
        Assert.Equal(third, ApplicationRingModel.SameColorPropCostStar);
    }

    // ---- revive, game over ----

    [Fact]
    public void AReviveByVideoClearsNineRingsAndBringsANewBatch()
    {
        StartLoops(endless: true);
        // With the full Fill the green large on 8 completes nothing. All 27 slots are then full,
        // so the revive offer appears.
        Fill(S, M, L);
        Drag(0, 8, 3);
        Assert.True(Shown("Resurrection"));
        Run("click Resurrection/Bg/VideoButton", "wait 5");
        Assert.False(Shown("Resurrection"));
        // The video revive removes 9 of the 27 rings, deals three new waiting rings and keeps the
        // round going.
        Assert.Equal(27 - 9, RingsOnBoard);
        Assert.Equal(3, Waiting.Count);
        Assert.False(Play.gameover);
    }

    [Fact]
    public void DecliningTheReviveEndsTheRoundWithTheScoreHighScoreStarsAndShareText()
    {
        StartLoops(endless: false, stars: 100);
        ApplicationModel.Score = 600;               // 3 stars in RingsScoreMappStar
        Fill(S, M, L);
        Drag(0, 8, 4);
        Run("click Resurrection/Bg/CloseButton", "wait 4", "click DoubleStars/Item/AgreeButton", "wait 4");
        Assert.True(Shown("GameOver"));
        // The Agree button doubles the 3 stars to 6, added to the 100: 106. Only the timed high
        // score is saved.
        Assert.Equal(106, ApplicationModel.StarNum);
        Assert.Equal(600, PlayerPrefs.GetInt("ringTimeHighScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("ringEndLessHighScore"));
        Assert.Equal("600", Label("GameOver/Score"));
        Run("click GameOver/ShareButton", "frames 2");
        Assert.Contains("600", Label("GameOver/SharePage/Desc"));
        Run("click GameOver/HomeButton", "wait 2");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ReplayStartsTheSameModeFromTheFirstSpawnStage()
    {
        StartLoops(endless: true);
        // Step 21 selects entry 1 of the endless spawn list. After the replay the same step
        // selects the same entry, and three rings wait.
        Play.ChangeBoringByStep(21);
        Assert.Equal(ApplicationRingModel.RingEndLessBornRingInfoList[1], PlayManagerController.currentBornRing);
        Fill(S, M, L);
        Drag(0, 8, 4);
        Run("click Resurrection/Bg/CloseButton", "wait 4", "click DoubleStars/Item/CloseButton", "wait 3", "click GameOver/ReplayButton", "wait 3");
        Assert.Equal("Loops", SceneManager.GetActiveScene().name);
        Assert.Equal(3, Waiting.Count);
        Play.ChangeBoringByStep(21);
        Assert.Equal(ApplicationRingModel.RingEndLessBornRingInfoList[1], PlayManagerController.currentBornRing);
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(100, 1)]
    [InlineData(101, 2)]
    [InlineData(99999, 5)]
    public void ScoreMapsToStarsByTheTable(int score, int stars)
    {
        StartLoops(endless: true);
        ApplicationModel.Score = score;
        Assert.Equal(stars, ApplicationRingModel.GetBaseStar());
    }

    // ---- pause and the store ----

    [Fact]
    public void PauseResumesTogglesMusicRestartsAndGoesHome()
    {
        StartLoops(endless: true);
        Batch((S, Red), (S, Green));
        Run("click Title/PauseButton", "wait 1");
        Assert.True(Shown("PauseGame"));
        // While paused a drag places nothing. After Resume the same drag puts the ring in anchor
        // 0.
        Drag(0, 0);
        Assert.Equal(0, RingsIn(0));
        Run("click PauseGame/Panel/MusicButton");
        Assert.Equal(1, PlayerPrefs.GetInt("musicOpen"));
        Run("click PauseGame/Panel/ResumeButton", "wait 1");
        Assert.False(Shown("PauseGame"));
        Drag(0, 0);
        Assert.Equal(1, RingsIn(0));
        Run("click Title/PauseButton", "wait 1", "click PauseGame/Panel/RestartButton", "wait 3");
        Assert.Equal(0, RingsIn(0));
        // RingsPlayTime reads 7 after the restart, two more than the 5 seeded in StartLoops.
        Assert.Equal(7, ApplicationModel.RingsPlayTime);
        Run("click Title/PauseButton", "wait 1", "click PauseGame/Panel/HomeButton", "wait 2");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheStarCounterOpensTheStoreAndClosingItResumesTheRound()
    {
        StartLoops(endless: true);
        Batch((S, Red), (S, Green));
        // The Store covers the round while open. After it is closed a drag places a ring again.
        Run("click Title/StarInfo", "frames 3");
        Assert.True(Shown("Store"));
        Run("click Store/CloseButton", "wait 3");
        Assert.False(Shown("Store"));
        Drag(0, 0);
        Assert.Equal(1, RingsIn(0));
    }
}
