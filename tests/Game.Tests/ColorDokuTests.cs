/*
 * Drives the ColorDoku scene with player-style input and checks its board, saved progress and
 * panels. Each test opens the scene from Home through StartDoku or StartLevel, which write
 * PlayerPrefs before Home loads. It then sends click, tap and wait commands through Run and reads
 * the live scene back. Tiles and Play find the board and manager, Sign reads a tile's marker
 * child, and Solve swaps misplaced tiles home. The PlayerPrefs keys "simple 1", "dokuDoneLevels"
 * and "dokuGiftStarsNum" are the shared state the assertions check after each step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneKit;

/// <summary>The ColorDoku scene (ColorDoku.cs): the level select, the tile puzzle and its game-over panel.</summary>
public class ColorDokuTests : GameTest
{
    /// <summary>
    /// Looked up again on every access, so it follows whichever manager the current scene holds
    /// rather than one cached from an earlier scene.
    /// </summary>
    static ColorDokuGameManager Play => UnityEngine.Object.FindObjectOfType<ColorDokuGameManager>();
    /// <summary>
    /// Rebuilt from the Board object's children on each access, so after leaving a level through
    /// Levels or pause it reads as empty.
    /// </summary>
    static List<TilePostion> Tiles => Named("Board").GetComponentsInChildren<TilePostion>().ToList();
    static string Label(string path) => GameHost.Find(path).GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// Any exception from GameHost.Find counts as not shown, as does a null result, so panel checks
    /// can ask about objects that may not exist at that moment.
    /// </summary>
    static bool Shown(string path) { try { return GameHost.Find(path) != null; } catch (Exception) { return false; } }
    static bool Enabled(string button) => GameHost.Find(button).GetComponent<Button>().interactable;
    /// <summary>
    /// Returns the first active marker in the order lock, selected, fixed, or null when none is
    /// active, so a tile showing two markers reports only the earlier one; a tile missing one of
    /// the three children throws.
    /// </summary>
    static string Sign(TilePostion t) => new[] { "lock", "selected", "fixed" }.FirstOrDefault(s => t.transform.Find(s).gameObject.activeSelf);

    /// <summary>Opens ColorDoku from Home's button, as a player would, with the given saved keys.</summary>
    void StartDoku(params (string key, int value)[] prefs)
    {
        // The action writes lastdailycheck as now and currentGrade as 5 before the test's own
        // keys, so a test key with one of those names overrides it.
        Load("Home", () =>
        {
            PlayerPrefs.SetString("lastdailycheck", JsonConvert.SerializeObject(DateTime.Now));
            PlayerPrefs.SetInt("currentGrade", 5);
            foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        });
        // Three frames let Home settle before its ColorDoku button is clicked, and the second of
        // waiting covers the change to the ColorDoku scene.
        Run("frames 3", "click EndlessPage/ColorDoku", "wait 1");
    }

    /// <summary>Opens ColorDoku from Home and starts a level from its button.</summary>
    void StartLevel(string button, params (string key, int value)[] prefs)
    {
        StartDoku(prefs);
        Run("click " + button, "wait 1");
    }

    /// <summary>
    /// Coordinates are formatted with the invariant culture so the decimal separator stays a dot on
    /// any locale; the tap lands on the tile's world position.
    /// </summary>
    void Tap(TilePostion t) => Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", t.transform.position.x, t.transform.position.y));

    /// <summary>Swaps each misplaced tile with the one on its place until the level is done, and waits for the panel.</summary>
    void Solve()
    {
        // Each pass takes the first unsettled tile and swaps it with whatever tile sits on its
        // correct cell, so every swap puts at least one tile home. Tiles is re-read each pass, so
        // earlier swaps are seen. The cap of four stops the loop, and a board needing more swaps
        // stays unsolved, which makes the later panel checks fail.
        for (int swaps = 0; swaps < 4 && Tiles.FirstOrDefault(t => !t.settled()) is TilePostion t; swaps++)
        {
            Tap(t);
            Tap(Play.actualTileGrids[t.correctX, t.correctY]);
            Run("wait 1");
        }
        // The closing two-second wait gives the game-over panel time to appear after the last
        // swap.
        Run("wait 2");
    }

    // ---- the level select ----

    [Fact]
    public void HomesButtonOpensTheLevelSelectWithOnlyTheFirstLevelOpen()
    {
        StartDoku();
        Assert.Equal("ColorDoku", SceneManager.GetActiveScene().name);
        Assert.Equal("simple 1", Label("LevelPanel/Title/ModelName"));
        Assert.True(Enabled("simple 1 level 1"));
        Assert.False(Enabled("simple 1 level 2"));
        // A group's page holds 50 level buttons, matching the "/50" in the progress label.
        Assert.Equal(50, GameHost.Find("Content/Page(Clone)").transform.childCount);
    }

    [Fact]
    public void EachGroupHasAPageUnlockedUpToItsProgressAndThePageLeftIsRemembered()
    {
        // Page index 2 is the third group, shown by Dot3. Progress 10 in "simple 3" opens levels 1
        // to 11, one past the saved count, and leaves 12 closed.
        StartDoku(("playerCurrPage", 2), ("simple 3", 10));
        Assert.Equal("simple 3", Label("LevelPanel/Title/ModelName"));
        Assert.True(GameHost.Find("PageDots/Dot3").GetComponent<Toggle>().isOn);
        Assert.True(Enabled("simple 3 level 11"));
        Assert.False(Enabled("simple 3 level 12"));
        // NextPage moves to simple 4, which has no saved progress, so even its first level is
        // closed, and the new page index 3 is saved.
        Run("click NextPage", "frames 1");
        Assert.Equal("simple 4", Label("LevelPanel/Title/ModelName"));
        Assert.False(Enabled("simple 4 level 1"));
        Assert.Equal(3, PlayerPrefs.GetInt("playerCurrPage"));
    }

    // ---- a level starts ----

    [Fact]
    public void PickingALevelLaysOutItsTilesShuffledWithTheFixedOneLocked()
    {
        StartLevel("simple 1 level 1");
        Assert.Equal("simple 1 - 1", Label("GamePanel/Title/Level"));
        var tiles = Tiles;
        var data = ColorDokuApplicationModel.groups[0].levels[0].tiles;
        Assert.Equal(data.Count, tiles.Count);
        // Both colour lists are sorted by the same weighted channel sum, so the level data's first
        // ChangeColor entries and the rendered sprite colours compare as multisets whatever order
        // the tiles are in.
        Assert.Equal(data.Select(d => d.ChangeColor[0]).OrderBy(c => c.r + c.g * 7 + c.b * 49),
            tiles.Select(t => t.GetComponent<SpriteRenderer>().color).OrderBy(c => c.r + c.g * 7 + c.b * 49));
        // This level has exactly one posFixed tile. It starts settled and shows the lock, while at
        // least one other tile starts out of place, which shows the board was shuffled.
        var locked = Assert.Single(tiles, t => t.posFixed);
        Assert.True(locked.settled());
        Assert.Equal("lock", Sign(locked));
        Assert.Contains(tiles, t => !t.settled());
        // actualTileGrids is indexed by each tile's current cell, and the world position is (index
        // − 0.5) × 2.4 on each axis, so cell 0 sits at −1.2 and cell 1 at 1.2.
        Assert.All(tiles, t => Assert.Same(t, Play.actualTileGrids[t.actualX, t.actualY]));
        Assert.All(tiles, t => Assert.Equal(new Vector3((t.actualX - 0.5f) * 2.4f, (t.actualY - 0.5f) * 2.4f, 0), t.transform.position));
    }

    // ---- swaps, placed tiles, the level done ----

    [Fact]
    public void SwappingEveryTileToItsPlaceSolvesTheLevelAndShowsTheGroupsProgress()
    {
        StartLevel("simple 1 level 1");
        var tile = Tiles.First(t => !t.settled());
        var onItsPlace = Play.actualTileGrids[tile.correctX, tile.correctY];
        // The first tile's cell and position are captured before the swap so the displaced tile
        // can be checked to have taken exactly that cell and spot.
        var (x, y, position) = (tile.actualX, tile.actualY, tile.transform.position);
        Tap(tile);
        Assert.Equal("selected", Sign(tile));
        Tap(onItsPlace);
        Run("wait 1");
        Assert.True(tile.settled());
        Assert.Equal("fixed", Sign(tile));
        Assert.Same(tile, Play.actualTileGrids[tile.correctX, tile.correctY]);
        Assert.Same(onItsPlace, Play.actualTileGrids[x, y]);
        Assert.Equal(position, onItsPlace.transform.position);
        // Tapping a tile already on its place keeps the fixed marker and does not select it.
        Tap(tile);
        Assert.Equal("fixed", Sign(tile));
        // The panel check runs only when tiles are still loose, because the first swap may already
        // have finished the level.
        if (Tiles.Any(t => !t.settled())) Assert.False(Shown("GameOver"));
        Solve();
        Assert.True(Shown("GameOver"));
        Assert.Equal("simple 1", Label("GameOver/Progress/Group"));
        Assert.Equal("1/50", Label("GameOver/Progress/Levels"));
        // Finishing level 1 for the first time raises group progress, the done-level total and the
        // gift stars each to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("simple 1"));
        Assert.Equal(1, PlayerPrefs.GetInt("dokuDoneLevels"));
        Assert.Equal(1, PlayerPrefs.GetInt("dokuGiftStarsNum"));
    }

    [Fact]
    public void LockedTilesStayAndASecondTapLetsATileGo()
    {
        StartLevel("simple 1 level 1");
        var loose = Tiles.First(t => !t.settled());
        Tap(loose);
        // A second tap on the same tile clears its selection, leaving no marker.
        Tap(loose);
        Assert.Null(Sign(loose));
        var locked = Tiles.Single(t => t.posFixed);
        // Tapping the locked tile neither selects nor moves it, so the following tap on the loose
        // tile is a fresh first selection.
        Tap(locked);
        Tap(loose);
        Assert.True(locked.settled());
        Assert.Equal("lock", Sign(locked));
        Assert.Equal("selected", Sign(loose));
    }

    [Fact]
    public void ReplayingADoneLevelKeepsTheProgressButFillsTheGiftBox()
    {
        // Progress 5 opens levels up to 6. Replaying level 2 leaves both progress counters at 5
        // but still adds one gift star.
        StartDoku(("simple 1", 5), ("dokuDoneLevels", 5));
        Assert.True(Enabled("simple 1 level 6"));
        Assert.False(Enabled("simple 1 level 7"));
        Run("click simple 1 level 2", "wait 1");
        Solve();
        Assert.Equal(5, PlayerPrefs.GetInt("simple 1"));
        Assert.Equal(5, PlayerPrefs.GetInt("dokuDoneLevels"));
        Assert.Equal(1, PlayerPrefs.GetInt("dokuGiftStarsNum"));
        Assert.Equal("5/50", Label("GameOver/Progress/Levels"));
    }

    [Fact]
    public void EveryStartShufflesTheLooseTilesAndLeavesTheFixedOnesInPlace()
    {
        // Progress 50 opens the first twelve levels. Each is started, checked, then left through
        // pause back to the select so the next level's button can be clicked.
        StartDoku(("simple 1", 50));
        for (int level = 1; level <= 12; level++)
        {
            Run("click simple 1 level " + level, "wait 1");
            Assert.All(Tiles.Where(t => t.posFixed), t => Assert.True(t.settled()));
            Assert.Contains(Tiles, t => !t.settled());
            Run("click GamePanel/Title/PauseButton", "wait 1", "click PauseGame/Panel/LevelsButton", "frames 2");
        }
    }

    // ---- the game-over panel ----

    [Fact]
    public void NextAfterAGroupsLastLevelCelebratesAndStartsTheNextGroup()
    {
        // Progress 49 opens level 50. Solving it brings 50/50 and the Celebration, and Next enters
        // simple 2's first level.
        StartLevel("simple 1 level 50", ("simple 1", 49));
        Solve();
        Assert.True(Shown("GameOver/Celebration"));
        Assert.Equal("50/50", Label("GameOver/Progress/Levels"));
        Run("click GameOver/Menu/NextButton", "wait 1");
        Assert.Equal("simple 2 - 1", Label("GamePanel/Title/Level"));
        Solve();
        // An ordinary level shows no Celebration, and the done-level total carries across groups
        // to 2.
        Assert.False(Shown("GameOver/Celebration"));
        Assert.Equal(1, PlayerPrefs.GetInt("simple 2"));
        Assert.Equal(2, PlayerPrefs.GetInt("dokuDoneLevels"));
    }

    /// <summary>
    /// Solves levels 1 to n of simple 1 with Next between them, a minute passing before the fourth, and leaves the
    /// last one's panel up; before it, the plain Next is offered.
    /// </summary>
    void SolveInTurn(int n)
    {
        StartLevel("simple 1 level 1");
        for (int level = 1; level <= n; level++)
        {
            // Levels 1 to 3 must offer only the plain Next; the 60-second wait before level 4 is
            // what makes the video Next due after it.
            if (level == 4) Run("wait 60");
            Solve();
            // The last level's panel is left up for the caller, so no Next is clicked after it.
            if (level == n) break;
            Assert.False(Shown("GameOver/Menu/VideoNext"));
            Run("click GameOver/Menu/NextButton", "wait 1");
        }
    }

    static void WithNoAd(Action run)
    {
        // The variable is cleared in finally, so a failing assertion inside the action does not
        // leave it set for later tests.
        Environment.SetEnvironmentVariable("AD_NO_FILL", "1");
        try { run(); }
        finally { Environment.SetEnvironmentVariable("AD_NO_FILL", null); }
    }

    [Fact]
    public void TheFourthLevelAfterAMinuteOffersAVideoNextThatPaysFifteenStars()
    {
        SolveInTurn(4);
        Assert.True(Shown("GameOver/Menu/VideoNext"));
        Assert.False(Shown("GameOver/Menu/GiftBox"));
        int stars = ApplicationModel.StarNum;
        Run("click GameOver/Menu/VideoNext/VideoButton", "wait 4");
        // The video button pays 15 stars, starts level 5 and hides the game-over panel.
        Assert.Equal(stars + 15, ApplicationModel.StarNum);
        Assert.Equal("simple 1 - 5", Label("GamePanel/Title/Level"));
        Assert.False(Shown("GameOver"));
    }

    [Fact]
    public void NoThanksGoesToTheNextLevelWithoutAVideo()
    {
        SolveInTurn(4);
        int stars = ApplicationModel.StarNum;
        Run("click GameOver/Menu/VideoNext/NoThanksButton", "wait 4");
        Assert.Equal(stars, ApplicationModel.StarNum);
        Assert.Equal("simple 1 - 5", Label("GamePanel/Title/Level"));
    }

    [Fact]
    public void WithNoVideoTheVideoNextIsNotOfferedLaterEither()
    {
        // With no ad fill the video Next stays hidden even after level 5, and the plain Next is
        // offered instead.
        WithNoAd(() => SolveInTurn(5));
        Assert.False(Shown("GameOver/Menu/VideoNext"));
        Assert.True(Shown("GameOver/Menu/NextButton"));
    }

    [Fact]
    public void ShareSendsAScreenshotAndTheLevelsButtonShowsTheNewlyOpenLevel()
    {
        StartLevel("simple 1 level 1");
        Solve();
        Run("click GameOver/ShareButton", "frames 2");
        // Sharing is checked only through its "[share]" log line.
        Assert.Contains("[share]", Log.ToString());
        Run("click GameOver/LevelsButton", "frames 2");
        Assert.False(Shown("GameOver"));
        // Levels empties the board and returns to the select, where the just-finished level has
        // opened level 2.
        Assert.Empty(Tiles);
        Assert.True(Enabled("simple 1 level 2"));
        Assert.False(Enabled("simple 1 level 3"));
    }

    [Fact]
    public void TheGameOversHomeButtonGoesHome()
    {
        StartLevel("simple 1 level 1");
        Solve();
        Run("click GameOver/HomeButton", "wait 2");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal("1/1000", Label("EndlessPage/ColorDoku/Best"));
    }

    // ---- the gift box ----

    [Fact]
    public void AFullGiftBoxPaysFifteenStarsAfterAVideoAndEmpties()
    {
        // The 44 saved gift stars plus this level's one fill the box to 45, shown as a fill of 1.
        // The video pays 15 on top of the 10 saved stars, giving 25, and empties the box.
        StartLevel("simple 1 level 1", ("dokuGiftStarsNum", 44), ("totalStarNum", 10));
        Solve();
        Assert.Equal(1f, GameHost.Find("GameOver/Menu/GiftBox/Fill").GetComponent<Image>().fillAmount);
        Run("click GameOver/Menu/GiftBox", "wait 4");
        Assert.Equal(25, ApplicationModel.StarNum);
        Assert.Equal(0, PlayerPrefs.GetInt("dokuGiftStarsNum"));
        Assert.Equal("25", Label("GameOver/StarButton/StarNum"));
    }

    [Fact]
    public void WithNoVideoTheFullGiftBoxShowsTheNotice()
    {
        // With no ad fill, clicking the full box shows the warning and pays nothing, so the box
        // keeps all 45 stars.
        WithNoAd(() =>
        {
            StartLevel("simple 1 level 1", ("dokuGiftStarsNum", 44));
            Solve();
            Run("click GameOver/Menu/GiftBox", "frames 2");
            Assert.True(Shown("GiftBox/AdUnLoadWarning/WarningBg"));
            Run("wait 4");
        });
        Assert.Equal(0, ApplicationModel.StarNum);
        Assert.Equal(45, PlayerPrefs.GetInt("dokuGiftStarsNum"));
    }

    // ---- pause ----

    [Fact]
    public void PauseStopsTheBoardAndLeadsBackToTheLevelSelect()
    {
        StartLevel("simple 1 level 1");
        Run("click GamePanel/Title/PauseButton", "wait 1");
        Assert.True(Shown("PauseGame"));
        var loose = Tiles.First(t => !t.settled());
        // While paused, a tap selects nothing.
        Tap(loose);
        Assert.Null(Sign(loose));
        Run("click PauseGame/Panel/LevelsButton", "frames 2");
        Assert.False(Shown("PauseGame"));
        Assert.False(Shown("GamePanel"));
        Assert.True(Shown("LevelPanel"));
        Assert.Empty(Tiles);
        // Leaving a level through pause saves no progress for its group.
        Assert.Equal(0, PlayerPrefs.GetInt("simple 1"));
    }
}
