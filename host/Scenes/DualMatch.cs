// The DualMatch scene: the 6×6 board (its balls are children of "Board", at half scale, so column c is at
// x = 0.827(c - 2.5) and row r, counted from the top, at y = 0.827(3 - r)), the game manager with its ball pool,
// the drag line, the goal and step counters, the level, the delete and +2 steps props with their dialog, the
// tutorial's line and finger, the praise line, the effects, the pause panel and the shared in-game panels
// (GamePanels.cs). The manager runs no in/out animation, so its own top panel holds score, stars, level and pause;
// the shared top bar, stage bar and gift box stay hidden.
using System.Collections.Generic;
using System.Linq;
using ModelPool;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>The four colours in SCORE_TYPE order (1 to 4): the goals, and the balls' sprites "N_d_colour".</summary>
    static readonly string[] DualColours = { "green", "blue", "red", "yellow" };

    static void DualMatch()
    {
        MainCamera();
        // The manager wakes first: it starts the round's score at 0 before the score label reads it.
        var play = Obj("DualMatchGameManager").AddComponent<DualMatchGameManager>();
        var canvas = GameCanvas();
        var board = At(Obj("Board"), 0, 0.5f);
        board.transform.localScale = Vector3.one * 0.5f;

        // A ball: its colour sprite, its number, its ×10 number and its selection burst.
        var ball = Obj("Ball");
        ball.tag = "dmball";
        ball.AddComponent<SpriteRenderer>().sortingOrder = 20;
        ball.AddComponent<CircleCollider2D>().radius = 0.8f;
        var num = Obj("Num", ball.transform).AddComponent<TextMeshPro>();
        var x10 = Obj("X10", ball.transform, active: false).AddComponent<TextMeshPro>();
        var selected = Obj("SelectedEff", ball.transform, active: false);
        selected.AddComponent<ParticleSystem>();
        Add<DualMatchBallController>(ball, ("numText", num), ("multyple10Text", x10), ("selectedEffGO", selected));
        Add<DualMatchBallPool>(Obj("DualMatchBallPool"), ("pooledAmount", 36), ("pooledObject", Prefab(ball)),
            ("initType", InitType.Custom), ("parentTransform", board.transform));
        var line = Obj("Line", active: false).AddComponent<LineRenderer>();

        // The manager's own top panel: stars (the store), level, score and pause; below it the step counter and
        // the four goals, each showing what is left and a bar of the part covered.
        var top = At(UI("PlayPanel", canvas), 0, 860).transform;
        var stars = At(Button("StarButton", top, play.OnclickStarBtn).gameObject, -430, 0);
        var starsText = Text("Stars", stars.transform);
        var level = At(UI("Level", top), -200, 0);
        Loc(Text("Label", level.transform, "Level"));
        var levelText = Text("Num", level.transform);
        At(Text("Score", top, "0").gameObject, 100, 0).AddComponent<ScoreDespController>();
        At(Button("PauseButton", top, play.OnPauseClick, "Pause").gameObject, 430, 0);
        var steps = Counter("Steps", canvas, 0, 720);
        var goals = DualColours.Select((c, i) => Counter(char.ToUpper(c[0]) + c.Substring(1), canvas, -375 + 250 * i, 620)).ToList();
        var circle = UI("LevelUpCircle", steps.transform, active: false);
        Obj("xingxing", circle.transform).AddComponent<ParticleSystem>();
        var boom = UI("LevelUpBoom", steps.transform);
        boom.AddComponent<ParticleSystem>();

        // Under the board: the path's sum and its combo, and the props with their prices; the prop dialog.
        var temp = At(Text("TempScore", canvas).gameObject, 0, -480);
        var comboCount = At(Text("ComboCount", canvas).gameObject, -250, -480);
        var comboScore = At(Text("ComboScore", canvas).gameObject, 250, -480);
        var delete = At(Button("DeleteProp", canvas, play.OnClickDeleteBtn, "Delete a ball").gameObject, -200, -720);
        var deletePrice = Text("Price", delete.transform, "15");
        var addSteps = At(Button("AddStepsProp", canvas, play.OnClickAdd2StepsBtn, "+2 steps").gameObject, 200, -720);
        var addStepsPrice = Text("Price", addSteps.transform, "15");
        var propUse = PropDialog(canvas, play.Prop_Click_1, play.Prop_Click_2, play.Prop_Click_0);

        var p = BuildGamePanels(canvas, play, ApplicationModel.GameType.DUALMATCH, GameInAniController.GameType.DualMatch, new List<GameObject>());
        // Stars won in play (store, free video) fly to the manager's own star counter.
        Set(p.RewardPanel.GetComponent<FlyStarModel>(), "playStarImg", stars);
        Set(p.RewardPanel.GetComponent<FlyStarModel>(), "playStarNum", starsText.gameObject);
        Add<CubeShareController>(p.SharePage, ("desp", p.SharePage.transform.Find("Desc").gameObject));

        // The tutorial overlay: its finger slides along the demo path; its line (a description a step, the finger
        // hint, the tap hint) slides in from the right below the board.
        var learnPanel = UI("LearnPanel", canvas, active: false);
        var learnLine = At(UI("LearnLine", learnPanel.transform), 1080, -600);
        var desps = new[]
        {
            "Drag over 3 or more balls of one colour, diagonals too",
            "Three equal numbers in a row count ×10",
            "Two runs of three: combo ×2",
            "Fill each colour's goal to pass the level",
            "Each merge takes a step: pass before they run out",
        }.Select((d, i) => Text("Step" + (i + 1), learnLine.transform, d).gameObject).ToList();
        desps.ForEach(d => d.SetActive(false));
        var tutorDesp = Add<DMTutorDespController>(learnLine, ("stepDesps", desps),
            ("fingers", new List<GameObject> { UI("Finger", learnLine.transform, active: false) }),
            ("tapHint", Text("TapHint", learnLine.transform, "Tap to continue").gameObject));
        Named("TapHint").SetActive(false);
        Add<DMatchTutorController>(learnPanel, ("finger", Obj("Finger", learnPanel.transform, active: false)), ("tutorDesp", tutorDesp));

        // The praise line and the effects: the burst where a path ends, the star that flies to a goal (with its
        // trail) and the burst where it lands.
        var praise = At(UI("Praise", canvas), 0, 100);
        Add<DMPraiseController>(praise, ("praiseText", Text("Text", praise.transform).gameObject));
        Named("Praise").transform.Find("Text").gameObject.SetActive(false);
        var bang = Obj("BangEff", active: false);
        bang.AddComponent<ParticleSystem>();
        var flyStar = Obj("AddScoreFlyStarEff", active: false);
        flyStar.AddComponent<ParticleSystem>();
        Obj("Trail", flyStar.transform).AddComponent<TrailRenderer>();
        var landed = Obj("AddScoreEff");
        landed.AddComponent<ParticleSystem>();

        var pause = PausePanel(canvas, play);

        Set(play, "ballsContainer", board.transform);
        Set(play, "normalSprites", DualColours.Select((c, i) => new Sprite { name = (i + 1) + "_d_" + c }).ToArray());
        Set(play, "selectSprites", DualColours.Select((c, i) => new Sprite { name = (i + 1) + "_d_" + c + "_selected" }).ToArray());
        Set(play, "line", line);
        Set(play, "scoreControllers", goals);
        Set(play, "stepCtr", steps);
        Set(play, "gameOverPanel", p.DoubleStars);
        Set(play, "tempScoreText", temp);
        Set(play, "comboCountText", comboCount);
        Set(play, "comboScoreText", comboScore);
        Set(play, "currLevelText", levelText);
        Set(play, "AddScoreFlyStarEffGO", flyStar);
        Set(play, "BangEffGO", bang);
        Set(play, "AddScoreEffGO", landed);
        Set(play, "DeletePriceText", deletePrice);
        Set(play, "AddStepPriceText", addStepsPrice);
        Set(play, "playPanelStarsText", starsText);
        Set(play, "levelUpEff_circle", circle);
        Set(play, "levelUpEff_boom", boom);
        Set(play, "LearnLine", learnLine);
        Set(play, "LearnPanel", learnPanel);
        Set(play, "propUserUI", propUse);
        Set(play, "PauseGame", pause);

        Add<SceneLoadController>(Obj("SceneLoadController"));
    }

    /// <summary>A goal or the step counter: what is left, and the bar of the part covered.</summary>
    static DualMatchScoreController Counter(string name, Transform canvas, float x, float y)
    {
        var go = At(UI(name, canvas), x, y);
        var bar = UI("Bar", go.transform).AddComponent<Image>();
        bar.type = Image.Type.Filled;
        bar.fillAmount = 0;
        return Add<DualMatchScoreController>(go, ("scoreText", Text("Left", go.transform)), ("progressBar", bar));
    }
}
