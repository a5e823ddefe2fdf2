// The ColorDoku scene: the level select (one page of 50 level buttons per group in a horizontal scroll snap, a dot
// per page, pooled buttons), the game manager with the board (a level's tiles are children of "Board", column x
// and row y at world (x - (columns - 1) / 2, y - (rows - 1) / 2) × the tile size, 4.8 / columns), the level's top
// bar with the pause panel, the ColorDoku game-over panel (group progress, gift box, next, video next, share,
// celebration) and the shared panels it uses (reward stars, store, daily sign-in, "video not ready" notice).
// A tile carries a collider: `show` prints each as one line with its place, its colour and its sign.
using System.Linq;
using ModelPool;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static SceneKit;

public static partial class Scenes
{
    static void ColorDoku()
    {
        MainCamera();
        var canvas = GameCanvas();
        var board = Obj("Board");
        var play = Obj("ColorDokuGameManager").AddComponent<ColorDokuGameManager>();

        // A tile: its colour sprite and the signs TilePostion shows (hidden), which fly from endPoint to startPoint.
        var tile = Obj("Tile");
        tile.AddComponent<SpriteRenderer>();
        tile.AddComponent<BoxCollider2D>();
        foreach (var sign in new[] { "lock", "selected", "fixed", "spined" })
        {
            var s = Obj(sign, tile.transform, active: false);
            s.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sign };
            s.transform.localScale = Vector3.one * 0.3f;
        }
        At(Obj("startPoint", tile.transform), 0.3f, -0.3f);
        Obj("endPoint", tile.transform);
        tile.AddComponent<TilePostion>();

        var warning = Warning(canvas);
        var rewardPanel = UI("RewardStarPanel", canvas, active: false);
        var rewardStar = UI("RewardStar", rewardPanel.transform);
        rewardStar.AddComponent<Image>();
        var starCopy = UI("FlyingStar", null);
        starCopy.AddComponent<Image>();
        var flyStarModel = Add<FlyStarModel>(rewardPanel, ("topRewardStar", rewardStar), ("rewardStarPrefab", Prefab(starCopy)), ("playController", play));
        Add<GameOverFlyStarCon>(rewardPanel, ("flyStarModel", flyStarModel));

        // The level select: the group's name, the way Home, the stars; the pages; a dot per page; page turns.
        var levelPanel = UI("LevelPanel", canvas);
        var select = levelPanel.AddComponent<SelectLevelPanel>();
        var top = At(UI("Title", levelPanel.transform), 0, 880);
        Button("ReturnButton", top.transform, select.OnClickReturnBtn, "Home");
        var model = Text("ModelName", top.transform);
        var starInfo = At(UI("StarInfo", top.transform), 430, 0);
        var levelStarIcon = UI("StarIcon", starInfo.transform);
        levelStarIcon.AddComponent<Image>().raycastTarget = false;
        var levelStars = Text("StarNum", starInfo.transform);
        var scroll = UI("Scroll", levelPanel.transform);
        var content = UI("Content", scroll.transform);
        scroll.AddComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
        var snap = scroll.AddComponent<HorizontalScrollSnap>();
        var page = UI("Page", null);
        page.AddComponent<DokuPageController>();
        var dots = At(UI("PageDots", levelPanel.transform), 0, -780);
        int pages = ColorDokuApplicationModel.groups.Sum(g => (g.levels.Count - 1) / 50 + 1);
        var toggles = Enumerable.Range(1, pages).Select(i => UI("Dot" + i, dots.transform).AddComponent<Toggle>()).ToArray();
        At(Button("PrevPage", levelPanel.transform, snap.PreviousScreen, "<").gameObject, -430, -880);
        At(Button("NextPage", levelPanel.transform, snap.NextScreen, ">").gameObject, 430, -880);

        // A level button: its number on a background coloured by its state; the pool lends them to the pages.
        var levelBtn = Button("LevelButton", null);
        var btn = Add<DokuBtnController>(levelBtn.gameObject, ("levelText", Text("Label", levelBtn.transform)),
            ("btnImage", levelBtn.GetComponent<Image>()), ("button", levelBtn));
        levelBtn.onClick.AddListener(btn.OnBtnClick);
        Add<DokuBtnPool>(Obj("DokuBtnPool", canvas), ("pooledAmount", 100), ("pooledObject", Prefab(levelBtn.gameObject)), ("initType", InitType.Child));

        // The level's top bar (pause, level) and the pause panel: back to the levels, Home, resume, music.
        var gamePanel = UI("GamePanel", canvas, active: false);
        var bar = At(UI("Title", gamePanel.transform), 0, 880);
        At(Button("PauseButton", bar.transform, play.OnPauseBtnClick, "Pause").gameObject, -430, 0);
        var levelText = Text("Level", bar.transform);
        var pause = UI("PauseGame", canvas, active: false);
        var panel = UI("Panel", pause.transform);
        var pauseCon = pause.AddComponent<DokuGamePauseController>();
        var music = Button("MusicButton", panel.transform, pauseCon.MusicButtonClick, "Music");
        Set(pauseCon, "MusicIcon", UI("MusicOn", music.transform));
        Set(pauseCon, "MusicCloseIcon", UI("MusicOff", music.transform, active: false));
        Set(pauseCon, "playmanager", play);
        Button("LevelsButton", panel.transform, pauseCon.OnClickedSelectLevel, "Levels");
        Button("HomeButton", panel.transform, pauseCon.BackHomeButtonClick, "Home");
        Button("ResumeButton", panel.transform, pauseCon.CloseButtonClick, "Resume");

        var over = BuildDokuGameOver(canvas, rewardPanel, flyStarModel);
        var store = BuildStore(canvas, rewardPanel, wakeInGame: true);
        Set(over, "store", store.gameObject);
        var daily = BuildDailyCheck(canvas, rewardPanel, warning);
        Set(daily, "gameOverController", over);
        Set(daily, "InPage", DailyCheckController.Page.GAMEOVER);
        Set(over, "signPanel", daily.gameObject);

        Set(flyStarModel, "levelStarImg", levelStarIcon);
        Set(flyStarModel, "levelStarNum", levelStars.gameObject);
        Set(select, "pagePref", Prefab(page));
        Set(select, "levelBtnPref", levelBtn.gameObject);
        Set(select, "curModelText", model);
        Set(select, "horizontalScroll", scroll);
        Set(select, "content", content);
        Set(select, "levelBtnsPerPage", 50);
        Set(select, "toggles", toggles);
        Set(select, "horizontalScrollSnap", snap);
        Set(select, "currStars", levelStars);
        Set(select, "starNumText", levelStars.gameObject);
        Set(select, "store", store.gameObject);
        Set(play, "tilePrefab", Prefab(tile));
        Set(play, "board", board.transform);
        Set(play, "levelPanel", levelPanel);
        Set(play, "gamePanel", gamePanel);
        Set(play, "levelText", levelText);
        Set(play, "horizontalScrollSnap", snap);
        Set(play, "gameOverController", over);
        Set(play, "rewardStarPanel", rewardPanel);
        Set(play, "storeStarInfo", store.gameObject);
        Set(play, "PauseGame", pause);

        Add<SceneLoadController>(Obj("SceneLoadController"));
    }

    /// <summary>
    /// The game-over panel: the group's progress bar, the grade bar, and the menu: the gift box with the next button,
    /// or the video next with its no-thanks; share, back to the levels, Home; the celebration at a group's end.
    /// </summary>
    static DokuGameOverController BuildDokuGameOver(Transform canvas, GameObject rewardPanel, FlyStarModel flyStarModel)
    {
        var go = UI("GameOver", canvas, active: false);
        var over = go.AddComponent<DokuGameOverController>();
        Obj("UnlockAchievement", canvas).AddComponent<UnlockAchievementController>();
        Loc(Text("Title", go.transform, "Level complete"));
        var starBtn = Button("StarButton", go.transform, over.OnStarBtnClick);
        var starIcon = UI("StarIcon", starBtn.transform);
        var starNum = Text("StarNum", starBtn.transform);
        // Stars paid here (the gift box, the video next) fly to this counter.
        Set(flyStarModel, "playStarImg", starIcon);
        Set(flyStarModel, "playStarNum", starNum.gameObject);
        Set(flyStarModel, "topStarImg", starIcon);
        Set(flyStarModel, "topStarNum", starNum.gameObject);
        var progress = UI("Progress", go.transform);
        Set(over, "levelsSlider", progress.AddComponent<Slider>());
        Set(over, "sliderModelText", Text("Group", progress.transform));
        Set(over, "sliderText", Text("Levels", progress.transform));
        Set(over, "CurrentScore", Text("Score", go.transform).gameObject);
        Set(over, "HighScore", Text("HighScore", go.transform).gameObject);
        Set(over, "starNum", starNum.gameObject);
        Set(over, "stageText2", UI("StageText", go.transform).AddComponent<Text>());
        Set(over, "NativePanel", UI("NativePanel", go.transform, active: false));
        Set(over, "noNativeAd", Button("NoNativeAd", go.transform, over.noNativeAdClick, "Share").gameObject);
        Set(over, "sharePage", UI("SharePage", go.transform, active: false));
        Set(over, "rewardStarPanel", rewardPanel);
        Set(over, "gradeController", Grade(go.transform, GradeController.GradePosition.GAME_OVER, starIcon, starNum.gameObject));

        // The menu: gift box and next, or (every fourth level, a reward video ready) the video next.
        var menu = UI("Menu", go.transform);
        var box = Button("GiftBox", menu.transform).gameObject;
        var gift = UI("Gift", box.transform);
        gift.AddComponent<Animator>();
        var fill = UI("Fill", box.transform).AddComponent<Image>();
        fill.type = Image.Type.Filled;
        fill.raycastTarget = false;
        var boxBomb = UI("BoxBomb", box.transform, active: false);
        boxBomb.AddComponent<ParticleSystem>();
        var starEff = UI("StarEff", box.transform, active: false);
        starEff.AddComponent<ParticleSystem>();
        var starFull = Text("StarFull", box.transform);
        starFull.gameObject.AddComponent<Animator>();
        Warning(box.transform);
        var giftCon = Add<DokuGiftBoxManager>(box, ("gift", gift), ("starEff", starEff), ("boxBomb", boxBomb), ("starfull", starFull),
            ("boxFillPercentImg", fill), ("rewardStarPanel", rewardPanel));
        box.GetComponent<Button>().onClick.AddListener(giftCon.OnClicked);
        var next = Button("NextButton", menu.transform, over.OnNextLevelBtn, "Next level").gameObject;
        var videoNext = UI("VideoNext", menu.transform, active: false);
        Button("VideoButton", videoNext.transform, over.OnOverGiftBtnClick, "Video: next level +15 stars");
        Button("NoThanksButton", videoNext.transform, over.OnNoThanksBtn, "No, thanks");
        Set(over, "giftbox", box);
        Set(over, "nextLevelBtn", next);
        Set(over, "vedioNextBtn", videoNext);

        Button("ShareButton", go.transform, over.ShareBtnClicked, "Share");
        Button("LevelsButton", go.transform, over.OnClickReturnLevelPane, "Levels");
        Button("HomeButton", go.transform, over.HomeButtonClick, "Home");

        var celebration = UI("Celebration", go.transform, active: false);
        Set(over, "passModelCelebrationPanel", celebration);
        Set(over, "celebrationText", Text("Message", celebration.transform));
        return over;
    }
}
