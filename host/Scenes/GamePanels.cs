// The in-game panels every game scene holds: the top bar (score, star counter, free-video stars), the stage bar
// with its gift box and popups, the revive offer, the double-stars offer, the game-over panel (gift, grade,
// sign-in, share page, network tips), the reward-star panel, the store and the "video not ready" notice.
// A game's builder makes its play manager first, then calls GamePanels and wires the rest.
using System.Collections.Generic;
using ModelPool;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>The shared panels a game's play manager and its own parts are wired to.</summary>
    class GamePanels
    {
        public Transform Canvas, Title;
        public GameObject StarInfo, RewardPanel, Warning, Store, StagePage, StageBox, Resurrection, DoubleStars, GameOver, SharePage;
        public StageController Stage;
        public GameInAniController GameIn;
    }

    /// <summary>
    /// The UI root of a game scene: 1080×1920 canvas units at 0.0052 world units each, so the canvas spans the
    /// camera's view and a UI element's world position is its canvas position × 0.0052.
    /// </summary>
    static Transform GameCanvas()
    {
        var canvas = Canvas();
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
        canvas.localScale = Vector3.one * 0.0052f;
        return canvas;
    }

    static GameObject At(GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static RectTransform Sized(GameObject go, float w, float h)
    {
        var rect = go.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(w, h);
        return rect;
    }

    static GamePanels BuildGamePanels(Transform canvas, PlayController play, ApplicationModel.GameType type,
        GameInAniController.GameType aniType, List<GameObject> props)
    {
        var p = new GamePanels { Canvas = canvas };

        // The top bar (GameInAniController's title panel): the score, the star counter that opens the store and
        // the free-video stars; the game's builder adds its high score and pause button. It lies above the board.
        p.Title = At(UI("Title", canvas), 0, 880).transform;
        Loc(Text("ScoreLabel", p.Title, "Score"));
        Text("Score", p.Title, "0").gameObject.AddComponent<ScoreDespController>();
        p.StarInfo = At(Button("StarInfo", p.Title).gameObject, -430, 0);
        var starIcon = UI("StarIcon", p.StarInfo.transform);
        starIcon.AddComponent<Image>().raycastTarget = false;
        var starNum = Text("StarNum", p.StarInfo.transform);
        starNum.gameObject.AddComponent<StarNumberController>();

        p.Warning = Warning(canvas);
        var freeStars = At(Button("FreeVideoStar", p.Title.transform, null, "+" + GameFinalData.PlayGameFreeVideoStar).gameObject, 430, 0);

        // The reward-star panel: stars fly to the top bar in play, to the game-over counter after the round.
        p.RewardPanel = UI("RewardStarPanel", canvas, active: false);
        var rewardStar = UI("RewardStar", p.RewardPanel.transform);
        rewardStar.AddComponent<Image>();
        var starCopy = UI("FlyingStar", null);
        starCopy.AddComponent<Image>();
        var flyStarModel = Add<FlyStarModel>(p.RewardPanel,
            ("playStarImg", starIcon), ("playStarNum", starNum.gameObject), ("topRewardStar", rewardStar),
            ("rewardStarPrefab", Prefab(starCopy)), ("playController", play));
        Add<GameOverFlyStarCon>(p.RewardPanel, ("flyStarModel", flyStarModel));
        var freeVideo = Add<PlayFreeVideoStarCon>(freeStars, ("videoStarBtn", freeStars), ("rewardStarPanel", p.RewardPanel), ("warningBg", p.Warning));
        freeStars.GetComponent<Button>().onClick.AddListener(freeVideo.OnVideoStarBtnClick);

        BuildStage(p, play, type);
        BuildRevive(p, play);
        BuildGameOver(p, play, flyStarModel);

        var store = BuildStore(canvas, p.RewardPanel, wakeInGame: true);
        p.Store = store.gameObject;
        Set(store, "playManager", play.gameObject);
        Set(store, "openStorePage", StoreController.OpenStorePage.GAMEPLAY);
        var over = p.GameOver.GetComponent<GameOverController>();
        Set(over, "store", p.Store);
        // The daily sign-in the game-over panel opens when a day has passed since the last one.
        var daily = BuildDailyCheck(canvas, p.RewardPanel, p.Warning);
        Set(daily, "gameOverController", over);
        Set(daily, "InPage", DailyCheckController.Page.GAMEOVER);
        Set(over, "signPanel", daily.gameObject);

        p.GameIn = Add<GameInAniController>(UI("GameInAni", canvas),
            ("titlePanel", p.Title.gameObject), ("stagePanel", p.StagePage), ("stageBox", p.StageBox), ("Canvas", canvas.gameObject),
            ("propList", props), ("gameType", aniType));

        Set(play, "rewardStarPanel", p.RewardPanel);
        Set(play, "storeStarInfo", p.Store);
        Set(play, "Resurrection", p.Resurrection);
        Set(play, "stageController", p.Stage);
        Set(play, "StagePage", p.StagePage);
        Set(play, "Stage", p.Stage.gameObject);
        Set(play, "gameInAniController", p.GameIn);
        return p;
    }

    /// <summary>The stage bar below the top bar, the gift box it fills (bottom left), and their popups.</summary>
    static void BuildStage(GamePanels p, PlayController play, ApplicationModel.GameType type)
    {
        p.StagePage = At(UI("StagePage", p.Canvas), 0, 780);
        var stage = UI("Stage", p.StagePage.transform);
        var current = UI("StageCurr", stage.transform);
        var next = UI("StageNext", stage.transform);
        var progress = UI("Progress", stage.transform);
        Sized(progress, 600, 40);
        var bar = UI("ProgressBar", progress.transform);
        bar.AddComponent<Image>();
        var checkBar = UI("CheckBar", progress.transform);
        Sized(checkBar, 100, 40);
        var flyBomb = UI("StageNextBomb", stage.transform, active: false);
        flyBomb.AddComponent<ParticleSystem>();

        // The gift box: three passed stages fill it; full, a tap pays 15 stars after a rewarded video.
        p.StageBox = At(Button("StageBox", p.Canvas).gameObject, -430, -880);
        p.StageBox.AddComponent<Animator>();
        var fill = UI("BoxFill", p.StageBox.transform).AddComponent<Image>();
        fill.type = Image.Type.Filled;
        fill.raycastTarget = false;
        var boxBomb = UI("BoxBomb", p.StageBox.transform, active: false);
        boxBomb.AddComponent<ParticleSystem>();
        var starEff = UI("StarEff", p.StageBox.transform, active: false);
        var starFull = UI("StarFull", p.StageBox.transform, active: false);
        starFull.AddComponent<Animator>();

        var flyStar = UI("StageFlyStar", null);
        flyStar.AddComponent<Image>().raycastTarget = false;
        Add<StageFlyController>(flyStar, ("stars_weiba", UI("Tail", flyStar.transform, active: false)),
            ("stars_xingxing", UI("Sparkle", flyStar.transform, active: false)));
        var pool = Add<StageFlyStarPool>(UI("StageFlyStarPool", p.Canvas),
            ("pooledAmount", 3), ("pooledObject", Prefab(flyStar)), ("initType", InitType.Child));

        var postLevel = UI("PostLevel", p.Canvas, active: false);
        Loc(Text("Title", postLevel.transform, "Stage bonus"));
        p.Stage = Add<StageController>(stage,
            ("gametype", type), ("progress", progress), ("progressBar", bar), ("checkBar", checkBar),
            ("stageCurrBg", current), ("stageCurrText", Text("Text", current.transform, "1")),
            ("stageNextBg", next), ("stageNextText", Text("Text", next.transform, "2")),
            ("stageFlyStarPool", pool), ("stagenextBomb", flyBomb), ("warningBg", p.Warning), ("postLevelUI", postLevel),
            ("playController", play), ("stageboxBomb", boxBomb), ("stageboxable", fill), ("stageBox", p.StageBox),
            ("starEff", starEff), ("starfull", starFull), ("rewardStarPanel", p.RewardPanel));
        Button("FreeButton", postLevel.transform, p.Stage.postLevel_1, "Take 5 × stage stars");
        Button("VideoButton", postLevel.transform, p.Stage.postLevel_2, "Video: 10 × stage stars");
        p.StageBox.GetComponent<Button>().onClick.AddListener(p.Stage.OnStageBoxClick);
        var boxCon = Add<StageBoxController>(p.StageBox, ("warningBg", p.Warning),
            ("playController", play), ("stageboxBomb", boxBomb), ("stageboxable", fill), ("stageBox", p.StageBox),
            ("starEff", starEff), ("starfull", starFull), ("rewardStarPanel", p.RewardPanel));

        // The box popup when the box fills (paused game): open it with a video, or close.
        var boxPop = UI("StageBoxPop", p.Canvas, active: false);
        var boxPopBg = UI("Bg", boxPop.transform);
        var boxPopCon = Add<StageBoxPopController>(boxPop,
            ("imgPanel", boxPop.AddComponent<Image>()), ("bg", boxPopBg), ("playController", play), ("stageController", p.Stage),
            ("lighting", UI("Lighting", boxPopBg.transform)), ("boxGift", UI("BoxGift", boxPopBg.transform)));
        Set(boxPopCon, "openBtn", Button("OpenButton", boxPopBg.transform, boxPopCon.OnReciveBtnClick, "Open: 15 stars").gameObject);
        Set(boxPopCon, "openBtnVI", Button("OpenButtonVI", boxPopBg.transform, boxPopCon.OnReciveBtnClick, "Video: 15 stars").gameObject);
        Button("CloseButton", boxPopBg.transform, boxPopCon.OnCloseBtnClick, "Close");
        Set(p.Stage, "stageBoxPop", boxPop);
        Set(boxCon, "stageBoxPop", boxPop);

        // The stage ad popup and the stage-passed popup: held by the scene, opened by no code of the game.
        var adPop = UI("StageADPop", p.Canvas, active: false);
        var adPopBg = UI("Bg", adPop.transform);
        var adPopCon = Add<StageADPopController>(adPop, ("imgPanel", adPop.AddComponent<Image>()), ("bg", adPopBg),
            ("stageText", Text("StageText", adPopBg.transform).gameObject), ("playController", play), ("stageController", p.Stage));
        Button("NextButton", adPopBg.transform, adPopCon.OnNextBtnClick, "Next");
        Set(p.Stage, "stageAdPop", adPop);
        var passPop = UI("StagePop", p.Canvas, active: false);
        var passPopCon = Add<StagePopController>(passPop,
            ("stageText", Text("StageText", passPop.transform).gameObject), ("closeText", Text("CloseText", passPop.transform, "Continue").gameObject),
            ("playController", play), ("stageController", p.Stage), ("stageParticle", UI("Particle", passPop.transform).AddComponent<ParticleSystem>()),
            ("StageAnimation", passPop.AddComponent<Animator>()), ("icon", UI("Icon", passPop.transform)));
        Button("RandomButton", passPop.transform, passPopCon.OnRandomBtnClick, "Continue");
    }

    /// <summary>A prop's dialog: pay with stars, watch a video, or close.</summary>
    static GameObject PropDialog(Transform canvas, UnityEngine.Events.UnityAction payStars, UnityEngine.Events.UnityAction watchVideo,
        UnityEngine.Events.UnityAction close, string title = "Use the prop?")
    {
        var propUse = UI("PropUse", canvas, active: false);
        Loc(Text("Title", propUse.transform, title));
        Button("PayStars", propUse.transform, payStars, "Pay stars");
        Button("WatchVideo", propUse.transform, watchVideo, "Watch a video");
        Button("Close", propUse.transform, close, "Close");
        return propUse;
    }

    /// <summary>The pause panel of a game with its own pause class (music icons, player manager): music, home, resume.</summary>
    static GameObject GamePausePanel<T>(Transform canvas, GameObject play, System.Func<T, UnityEngine.Events.UnityAction> music,
        System.Func<T, UnityEngine.Events.UnityAction> home, System.Func<T, UnityEngine.Events.UnityAction> resume) where T : Component
    {
        var pause = UI("PauseGame", canvas, active: false);
        var panel = UI("Panel", pause.transform);
        var pauseCon = Add<T>(pause, ("PlayerManager", play));
        var musicButton = Button("MusicButton", panel.transform, music(pauseCon), "Music");
        Set(pauseCon, "MusicBgIcon", UI("MusicOn", musicButton.transform));
        Set(pauseCon, "MusicBgCloseIcon", UI("MusicOff", musicButton.transform, active: false));
        Button("HomeButton", panel.transform, home(pauseCon), "Home");
        Button("ResumeButton", panel.transform, resume(pauseCon), "Resume");
        return pause;
    }

    /// <summary>The pause panel of the games that use the shared PauseController: music, resume, restart, home.</summary>
    static GameObject PausePanel(Transform canvas, PlayController play)
    {
        var pause = UI("PauseGame", canvas, active: false);
        var panel = UI("Panel", pause.transform);
        var pauseCon = Add<PauseController>(pause, ("playmanager", play));
        var music = Button("MusicButton", panel.transform, pauseCon.MusicButtonClick, "Music");
        Set(pauseCon, "MusicIcon", UI("MusicOn", music.transform));
        Set(pauseCon, "MusicCloseIcon", UI("MusicOff", music.transform, active: false));
        Button("ResumeButton", panel.transform, pauseCon.CloseButtonClick, "Resume");
        Button("RestartButton", panel.transform, pauseCon.ReStartGameBtnClick, "Restart");
        Button("HomeButton", panel.transform, pauseCon.BackHomeButtonClick, "Home");
        return pause;
    }

    /// <summary>The revive offer: a video continues the round; the countdown, the close button or a skipped video end it.</summary>
    static void BuildRevive(GamePanels p, PlayController play)
    {
        p.Resurrection = UI("Resurrection", p.Canvas, active: false);
        var bg = UI("Bg", p.Resurrection.transform);
        Sized(bg, 900, 1200);
        Loc(Text("Title", bg.transform, "Continue?"));
        var layer = UI("CountDown", bg.transform);
        layer.AddComponent<Image>().type = Image.Type.Filled;
        var revive = p.Resurrection.AddComponent<GameResurrent>();
        var video = Button("VideoButton", bg.transform, revive.OnVideoBtnClick, "Watch a video to continue");
        var close = Button("CloseButton", bg.transform, revive.OnCloseBtnClick, "No, thanks");
        var model = Add<GameResurrentModel>(p.Resurrection,
            ("bg", bg), ("Score", Text("Score", bg.transform).gameObject), ("highScore", Text("HighScore", bg.transform).gameObject),
            ("finger", UI("Finger", bg.transform)), ("layerImg", layer), ("videoBtn", video), ("closeBtn", close), ("countDownBtn", layer));
        Set(revive, "resModel", model);
        Set(revive, "playController", play);
    }

    /// <summary>The double-stars offer, then the game-over panel with its gift, grade bar, sign-in, share page and network tips.</summary>
    static void BuildGameOver(GamePanels p, PlayController play, FlyStarModel flyStarModel)
    {
        p.GameOver = UI("GameOver", p.Canvas, active: false);
        var over = p.GameOver.AddComponent<GameOverController>();
        Obj("UnlockAchievement", p.Canvas).AddComponent<UnlockAchievementController>();
        Loc(Text("Title", p.GameOver.transform, "Game over"));
        var starBtn = Button("StarButton", p.GameOver.transform, over.OnStarBtnClick);
        var starIcon = UI("StarIcon", starBtn.transform);
        var starNum = Text("StarNum", starBtn.transform);
        Set(flyStarModel, "topStarImg", starIcon);
        Set(flyStarModel, "topStarNum", starNum.gameObject);
        var native = UI("NativePanel", p.GameOver.transform, active: false);
        var noNative = Button("NoNativeAd", p.GameOver.transform, over.OnNoNativeAdClick, "Share").gameObject;
        p.SharePage = UI("SharePage", p.GameOver.transform, active: false);
        Text("Desc", p.SharePage.transform);
        Set(over, "CurrentScore", Text("Score", p.GameOver.transform).gameObject);
        Set(over, "HighScore", Text("HighScore", p.GameOver.transform).gameObject);
        Set(over, "starNum", starNum.gameObject);
        Set(over, "stageText2", UI("StageText", p.GameOver.transform).AddComponent<Text>());
        Set(over, "NativePanel", native);
        Set(over, "noNativeAd", noNative);
        Set(over, "sharePage", p.SharePage);
        Set(over, "rewardStarPanel", p.RewardPanel);
        Set(over, "gradeController", Grade(p.GameOver.transform, GradeController.GradePosition.GAME_OVER, starIcon, starNum.gameObject));
        Button("ReplayButton", p.GameOver.transform, over.ReStartGameButtonClick, "Replay");
        Button("HomeButton", p.GameOver.transform, over.HomeButtonClick, "Home");
        Button("ShareButton", p.GameOver.transform, over.OnShareBtnClick, "Share");
        Button("ShopButton", p.GameOver.transform, over.ShoppingButtonClick, "Shop");

        // The gift: a video pays 15 stars.
        var gift = UI("GameOverGift", p.GameOver.transform);
        var giftCon = gift.AddComponent<GameOverGiftController>();
        var giftBtn = Button("GiftButton", gift.transform, giftCon.OnOverGiftBtnClick, "Video: 15 stars").gameObject;
        Set(giftCon, "overGift", UI("Box", gift.transform));
        Set(giftCon, "over_foguang2", UI("Shine", gift.transform));
        Set(giftCon, "desc", Text("Desc", gift.transform, "Free gift").gameObject);
        Set(giftCon, "overgiftbtn", giftBtn);
        Set(giftCon, "videoIcon", UI("VideoIcon", giftBtn.transform));
        Set(giftCon, "rewardStarPanel", p.RewardPanel);
        Set(giftCon, "warningBg", p.Warning);
        Set(giftCon, "gameOverController", over);

        // The network tips: close hands back to the game-over flow, settings open the system settings.
        var tips = UI("NetworkTips", p.Canvas, active: false);
        var tipsBg = UI("Bg", tips.transform);
        Loc(Text("Message", tipsBg.transform, "No network connection"));
        var tipsCon = Add<NetworkTipsController>(tips, ("imgPanel", tips.AddComponent<Image>()), ("bg", tipsBg), ("gameOverController", over));
        Button("SettingsButton", tipsBg.transform, tipsCon.OnOpenNetWorkClick, "Settings");
        Button("CloseButton", tipsBg.transform, tipsCon.OnCloseBtnClick, "Close");
        Set(over, "networkTips", tips);

        // The double-stars offer before the game-over panel: a video doubles the stars the score earned.
        p.DoubleStars = UI("DoubleStars", p.Canvas, active: false);
        var item = UI("Item", p.DoubleStars.transform);
        Sized(item, 900, 1000);
        var timeBar = UI("TimeBar", item.transform);
        timeBar.AddComponent<Image>().type = Image.Type.Filled;
        var doubleStars = Add<GameOverRewardStar>(p.DoubleStars, ("item", item), ("TimeBar", timeBar), ("GameOver", p.GameOver),
            ("StarNumText", Text("Stars", item.transform).gameObject), ("descText", Text("Desc", item.transform).gameObject));
        Set(doubleStars, "AgreeButton", Button("AgreeButton", item.transform, doubleStars.OnAgreeButtonClick, "Double it").gameObject);
        Set(doubleStars, "CloseButton", Button("CloseButton", item.transform, doubleStars.OnCloseButtonClick, "No, thanks").gameObject);
    }
}
