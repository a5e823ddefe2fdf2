// The Laps scene: the track at the world's centre with its 19 slots (ring r at radius 0.85r), the orbiting ball
// (spawnPos turns about the centre, the ball sits at runSlot, 2.55 out), the play manager with its pools, the
// combo bar, the lap counter and the next-ball preview, the bomb prop with its dialog, the high score, the pause
// panel and the shared in-game panels (GamePanels.cs). LapsTutorial: the two-step lesson before a first play.
// Slots and balls carry a collider for `show` alone (the game doesn't use one): each prints as one line with its
// place and its number.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>Blank sprites, one per ball type (0 to the last colour): unnamed, or named by the number the type shows.</summary>
    static List<Sprite> LapSprites(bool numbered) => LapsFinalData.lapColors.Select((c, t) =>
        new Sprite { name = numbered && t > 0 ? (1 << (t - 1)).ToString() : "" }).ToList();

    static void Laps()
    {
        // Loaded by name rather than from Home's mode select (which sets the mode first), the round is the endless one.
        ApplicationLapsModel.CurrentModel ??= LapsFinalData.ModelEndlessName;
        MainCamera();
        var canvas = GameCanvas();
        var play = Obj("LapsPlayManager").AddComponent<LapsPlayManager>();

        // The track with the orbit: spawnPos turns about the centre and carries runSlot, where the running ball
        // sits, with its bubble and trails.
        var track = Obj("Track");
        track.AddComponent<SpriteRenderer>();
        var circle = Obj("EffectsBgCircle", track.transform, active: false);
        circle.AddComponent<SpriteRenderer>();
        var spawnPos = Obj("SpawnPos", track.transform);
        spawnPos.AddComponent<SpriteRenderer>().sortingOrder = 10;
        var runSlot = At(Obj("RunSlot", spawnPos.transform), 0, 2.55f);
        runSlot.AddComponent<SpriteRenderer>();
        var bubble = Obj("SpawnLapBubble", runSlot.transform);
        bubble.AddComponent<ParticleSystem>();
        Obj("SpawnLapTrail", runSlot.transform).AddComponent<TrailRenderer>();
        Obj("RollBackTrail", runSlot.transform, active: false).AddComponent<TrailRenderer>();
        Obj("BombSpreadAni", runSlot.transform, active: false).AddComponent<SpriteRenderer>();
        Obj("Mark", spawnPos.transform).AddComponent<SpriteRenderer>();

        // A slot (a 0.8-unit sprite) and a ball (its colour sprite and its number).
        var slot = Obj("Slot");
        slot.AddComponent<SpriteRenderer>().sprite = new Sprite { rect = new Rect(0, 0, 80, 80) };
        slot.AddComponent<CircleCollider2D>().radius = 0.4f;
        var ball = Obj("Lap");
        ball.AddComponent<SpriteRenderer>().sortingOrder = 20;
        ball.AddComponent<CircleCollider2D>().radius = 0.4f;
        var numImg = Obj("NumImg", ball.transform);
        numImg.AddComponent<SpriteRenderer>().sortingOrder = 21;
        Add<LapController>(ball, ("SpriteBallList", LapSprites(false)), ("SpriteNumList", LapSprites(true)),
            ("BombSprite", new Sprite { name = "bomb" }), ("numImg", numImg));
        var addScore = Obj("AddScore");
        addScore.AddComponent<MeshRenderer>();
        addScore.AddComponent<TextMeshPro>();
        addScore.AddComponent<LapsAddScore>();
        var spread = Obj("BombSpread");
        spread.AddComponent<SpriteRenderer>();
        spread.AddComponent<Animator>();
        spread.AddComponent<LapsBombBallSpread>();
        var particle = Obj("BombParticle");
        particle.AddComponent<ParticleSystem>();
        particle.AddComponent<LapsBombParticle>();
        var merge = Obj("MergeParticle");
        Add<LapsMergeParticle>(merge, ("merConOne", Emitter("ConOne", merge)), ("merConTwo", Emitter("ConTwo", merge)), ("merConThree", Emitter("ConThree", merge)));

        // The bomb prop (bottom right) with its price, and its dialog: stars, a video or close.
        var bomb = At(Button("BombProp", canvas, play.BombPropClick, "Bomb").gameObject, 430, -880);
        bomb.AddComponent<Canvas>();
        var p = BuildGamePanels(canvas, play, ApplicationModel.GameType.LAPS, GameInAniController.GameType.Laps, new List<GameObject> { bomb });
        var starNum = p.StarInfo.transform.Find("StarNum").GetComponent<TextMeshProUGUI>();
        p.StarInfo.GetComponent<Button>().onClick.AddListener(play.OnStarInfoClick);
        Add<BombPropController>(Text("Price", bomb.transform).gameObject, ("GameStarNum", starNum));
        var propUse = PropDialog(canvas, play.Prop_Click_1, play.Prop_Click_2, play.Prop_Click_0);

        // Above the board: the combo bar with its multiplier (right) and the lap counter (left); below it, the next ball.
        var combo = At(UI("ComboProgress", canvas), 300, 650);
        var bar = UI("Bar", combo.transform).AddComponent<Image>();
        bar.type = Image.Type.Filled;
        Text("Multiple", combo.transform).gameObject.AddComponent<ConMergeNumController>();
        var laps = At(UI("LapCount", canvas), -300, 650);
        Add<LapRingNumController>(laps, ("RingsNumText", Text("Laps", laps.transform).gameObject), ("EndLessImage", UI("Endless", laps.transform)));
        var next = At(UI("NextLap", canvas), 0, -700);
        var nextBg = UI("Ball", next.transform);
        nextBg.AddComponent<Image>();
        var nextNum = UI("NumImg", nextBg.transform);
        nextNum.AddComponent<Image>();
        Add<LapsNextBallController>(next, ("numImg", nextNum), ("ballBg", nextBg), ("desc", Text("Desc", next.transform, "Next").gameObject),
            ("SpriteBallList", LapSprites(false)), ("SpriteNumList", LapSprites(true)));
        Set(p.GameIn, "evenprogress", combo);
        Set(p.GameIn, "ringsInfoText", laps);
        Set(p.GameIn, "nextLap", next);

        // The top bar's own parts: the high score for the mode and the pause button; the pause panel.
        Text("HighScore", p.Title).gameObject.AddComponent<LapsHighScoreController>();
        At(Button("PauseButton", p.Title, play.PauseGameOnClick, "Pause").gameObject, 250, 0);
        var pause = GamePausePanel<LapsPauseGame>(canvas, play.gameObject, c => c.MusicButtonClick, c => c.BackHomeButtonClick, c => c.CloseButtonClick);

        var learn = UI("LearnPanel", canvas);
        Add<LearnPannelController>(learn, ("learnFinger", UI("Finger", learn.transform, active: false)),
            ("learnFingerLittle", UI("FingerLittle", learn.transform, active: false)));
        Add<CubeShareController>(p.SharePage, ("desp", p.SharePage.transform.Find("Desc").gameObject));

        var pools = Obj("Pools");
        Set(play, "lapsSlotPool", Pool<LapsSlotPool>("SlotPool", pools, slot, 19));
        Set(play, "lapsBallPool", Pool<LapsBallPool>("BallPool", pools, ball, 30));
        Set(play, "addScorePool", Pool<LapsAddScorePool>("AddScorePool", pools, addScore, 5));
        Set(play, "LapsBombBallSpreadPool", Pool<LapsBombBallSpreadPool>("BombSpreadPool", pools, spread, 8));
        Set(play, "lapsBombParticlePool", Pool<LapsBombParticlePool>("BombParticlePool", pools, particle, 8));
        Set(play, "track", track);
        Set(play, "lapsMergeParticle", merge);
        Set(play, "nextBallController", next);
        Set(play, "spawnPos", spawnPos);
        Set(play, "runSlot", runSlot);
        Set(play, "progressConMergeBar", bar);
        Set(play, "effectsBgCircle", circle);
        Set(play, "LapsCombo", Text("LapsCombo", canvas).gameObject);
        Set(play, "addLapsNumText", Text("AddLaps", canvas).gameObject);
        Named("LapsCombo").SetActive(false);
        Named("AddLaps").SetActive(false);
        Set(play, "learnPannelController", learn);
        Set(play, "learnFingerLittle", learn.transform.Find("FingerLittle").gameObject);
        Set(play, "bombPropButton", bomb);
        Set(play, "spawnLapBubble", bubble);
        Set(play, "spawnLapTrail", Named("SpawnLapTrail"));
        Set(play, "bombSpreadAni", Named("BombSpreadAni"));
        Set(play, "spawnLapRollBackTrail", Named("RollBackTrail"));
        Set(play, "gameOverPanel", p.DoubleStars);
        Set(play, "markImg", Named("Mark"));
        Set(play, "propUserUI", propUse);
        Set(play, "PauseGame", pause);

        Add<SceneLoadController>(Obj("SceneLoadController"));
    }

    static GameObject Emitter(string name, GameObject parent)
    {
        var go = Obj(name, parent.transform, active: false);
        go.AddComponent<ParticleSystem>();
        return go;
    }

    static T Pool<T>(string name, GameObject parent, GameObject prefab, int amount) where T : ObjectPool =>
        Add<T>(Obj(name, parent.transform), ("pooledAmount", amount), ("pooledObject", Prefab(prefab)), ("initType", InitType.Child));

    /// <summary>The lesson before a first endless play: how a ball is launched, then how balls merge; "Start" loads Laps.</summary>
    static void LapsTutorial()
    {
        // Loaded by name rather than from Home's mode select (which sets the mode first), the round is the endless one.
        ApplicationLapsModel.CurrentModel ??= LapsFinalData.ModelEndlessName;
        MainCamera();
        var canvas = GameCanvas();
        var lesson = UI("LapsLearn", canvas);
        var one = UI("LearnOne", lesson.transform);
        one.AddComponent<Animation>();
        var two = UI("LearnTwo", lesson.transform, active: false);
        var titleTwo = Text("TitleTwo", lesson.transform, "Merge");
        var despTwo = Text("DespTwo", lesson.transform, "Three equal balls merge into the next number");
        var learn = Add<LapsLearnController>(lesson, ("leanOne", one), ("learnTwo", two),
            ("learnOneTitle", Text("TitleOne", lesson.transform, "Launch").gameObject),
            ("learnOneDesp", Text("DespOne", lesson.transform, "Tap to launch the orbiting ball into the board").gameObject),
            ("learnTwoTitle", titleTwo.gameObject), ("learnTwoDesp", despTwo.gameObject));
        titleTwo.gameObject.SetActive(false);
        despTwo.gameObject.SetActive(false);
        Set(learn, "nextLapButthon", Button("NextButton", lesson.transform, learn.OnNextLapButtonClick, "Next").gameObject);
        Set(learn, "startPlayButton", Button("StartButton", lesson.transform, learn.OnStartPlayButtonClick, "Start").gameObject);
        Named("StartButton").SetActive(false);
    }
}
