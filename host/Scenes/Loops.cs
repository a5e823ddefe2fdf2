// The Loops scene (rings): the 3×3 board of anchors (anchor i at x = -1.8 + 1.8 (i % 3), y = 2 - 1.8 (i / 3)),
// the three born points below it (y = -3.4, x = -1.8, 0, 1.8) where each batch of rings waits, the play
// manager with its ring and effect pools, the time bar of the timed mode (a world sprite that falls from y = 0
// to -10), the props (same-colour wand, undo, time freeze) with their dialog, the tutorial arrows, captions and
// finger, the high score, the pause panel and the shared in-game panels (GamePanels.cs).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    static void Loops()
    {
        // Loaded by name rather than from Home's mode select (which sets the mode first), the round is the endless one.
        ApplicationRingModel.CurrentModel ??= RingsFinalData.ModelEndlessName;
        MainCamera();
        var canvas = GameCanvas();
        var play = Obj("PlayManager").AddComponent<PlayManagerController>();
        var rings = Obj("Rings");

        // The board: nine anchors, each holding at most one ring of each size.
        var anchors = Obj("Anchors", active: false);
        var anchorList = new List<GameObject>();
        for (int i = 0; i < 9; i++)
        {
            var anchor = Obj("Anchor" + i, anchors.transform);
            anchor.transform.position = new Vector3(-1.8f + 1.8f * (i % 3), 2f - 1.8f * (i / 3), 0);
            anchor.AddComponent<SpriteRenderer>().sortingOrder = 10;
            anchor.AddComponent<CircleCollider2D>().radius = 0.5f;
            anchorList.Add(anchor);
        }
        var bornPoints = new List<GameObject>();
        for (int i = 0; i < 3; i++) bornPoints.Add(At(Obj("BornPoint" + i), -1.8f + 1.8f * i, -3.4f));

        // A ring: its sprite tells its size, its colour is set when it is drawn from the pool.
        var ring = Obj("Ring");
        ring.tag = "rings";
        ring.AddComponent<SpriteRenderer>();
        ring.AddComponent<CircleCollider2D>();
        Add<RingsController>(ring, ("littleSprite", new Sprite { name = "little" }),
            ("middleSprite", new Sprite { name = "middle" }), ("largeSprite", new Sprite { name = "large" }));
        var ringPool = Add<RingPool>(Obj("RingPool"), ("pooledAmount", 30), ("pooledObject", Prefab(ring)), ("initType", InitType.Child));
        var flyScore = Obj("FlyScore");
        flyScore.AddComponent<TextMeshPro>();
        flyScore.AddComponent<FlyScore>();
        var flyScorePool = Add<FlyScorePool>(Obj("FlyScorePool"), ("pooledAmount", 5), ("pooledObject", Prefab(flyScore)), ("initType", InitType.Child));
        var line = Obj("RemoveRingLine");
        line.AddComponent<SpriteRenderer>();
        line.AddComponent<RemoveRingLine>();
        var linePool = Add<RemoveRingLinePool>(Obj("RemoveRingLinePool"), ("pooledAmount", 5), ("pooledObject", Prefab(line)), ("initType", InitType.Child));
        var particle = Obj("RemoveRingParticle");
        particle.AddComponent<ParticleSystem>();
        particle.AddComponent<RemoveRingParticle>();
        var particlePool = Add<RemoveRingParticlePool>(Obj("RemoveRingParticlePool"), ("pooledAmount", 9), ("pooledObject", Prefab(particle)), ("initType", InitType.Child));
        var wand = Obj("RingMagicWandParticle");
        wand.AddComponent<ParticleSystem>();
        wand.AddComponent<RingMagicWandParticle>();
        var wandPool = Add<RingMagicWandParticlePool>(Obj("RingMagicWandParticlePool"), ("pooledAmount", 9), ("pooledObject", Prefab(wand)), ("initType", InitType.Child));

        // The timed mode's bar: full at y = 0, it falls a screen's height; the frost and snow of the freeze.
        var timeBar = Obj("TimeBar");
        timeBar.AddComponent<SpriteRenderer>();
        var frost = UI("FreezeBg", canvas, active: false);
        frost.AddComponent<Image>().raycastTarget = false;
        var snow = Obj("FreezeSnow", active: false);
        snow.AddComponent<ParticleSystem>();
        var warning = UI("TimeWarning", canvas, active: false);
        warning.AddComponent<Image>().raycastTarget = false;

        // The props at the bottom right (the stage box is at the bottom left): each shows its price.
        var sameColor = At(Button("SameColorProp", canvas, play.SameColorPropClick, "Wand").gameObject, 150, -880);
        var icon = UI("Icon", sameColor.transform);
        icon.AddComponent<Image>().raycastTarget = false;
        sameColor.AddComponent<RingSameColorController>();
        var rollBack = At(Button("RollBackProp", canvas, play.RollBackPropClick, "Undo").gameObject, 430, -880);
        var timeFreeze = At(Button("TimeFreezeProp", canvas, play.TimeFreezePropClick, "Freeze").gameObject, 430, -880);
        var p = BuildGamePanels(canvas, play, ApplicationModel.GameType.RINGS, GameInAniController.GameType.Rings,
            new List<GameObject> { sameColor, rollBack, timeFreeze });
        var starNum = p.StarInfo.transform.Find("StarNum").GetComponent<TextMeshProUGUI>();
        p.StarInfo.GetComponent<Button>().onClick.AddListener(play.OnStarInfoClick);
        Add<SameColorPropController>(Text("Price", sameColor.transform).gameObject, ("GameStarNum", starNum));
        Add<RollBackPropController>(Text("Price", rollBack.transform).gameObject, ("GameStarNum", starNum));
        Add<TimeFreezePropController>(Text("Price", timeFreeze.transform).gameObject, ("GameStarNum", starNum));

        var propUse = PropDialog(canvas, play.Prop_Click_1, play.Prop_Click_2, play.Prop_Click_0);

        // The top bar's own parts: the high score for the mode and the pause button; the multiplier below it.
        Text("HighScore", p.Title).gameObject.AddComponent<HighScoreController>();
        At(Button("PauseButton", p.Title, play.OnPauseBtnClick, "Pause").gameObject, 250, 0);
        var multiple = At(Text("Multiple", canvas).gameObject, 300, 650);
        multiple.AddComponent<RingMultipleController>();
        var combo = At(UI("Combo", canvas, active: false), 0, 650);
        combo.AddComponent<Text>().raycastTarget = false;
        var pause = PausePanel(canvas, play);

        // The tutorial: an arrow over each anchor, a caption per step, and the finger that points at a prop.
        var arrows = UI("Arrows", canvas, active: false);
        var arrowList = new List<GameObject>();
        for (int i = 0; i < 9; i++)
        {
            var arrow = At(UI("Arrow" + i, arrows.transform), (-1.8f + 1.8f * (i % 3)) / 0.0052f, (2.6f - 1.8f * (i / 3)) / 0.0052f);
            arrow.AddComponent<Image>().raycastTarget = false;
            arrowList.Add(arrow);
        }
        Add<LoopsArrowController>(arrows, ("arrowList", arrowList));
        var captions = new[] { "Drag the rings onto the marked anchors", "Three rings of a colour in one anchor clear",
            "A colour across a line of anchors clears", "Now place the rings where they fit" };
        var learnTexts = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            var caption = At(Text("LearnText" + (i + 1), canvas, captions[i]).gameObject, 0, 650);
            Loc(caption.GetComponent<TextMeshProUGUI>());
            caption.SetActive(false);
            learnTexts.Add(caption);
        }
        var learn = UI("LearnPanel", canvas);
        var finger = Add<LearnPannelController>(learn, ("learnFinger", UI("Finger", learn.transform, active: false)),
            ("learnFingerLittle", UI("FingerLittle", learn.transform, active: false)));
        // A tap on a prop puts away the finger that points at it (its first-use lesson).
        foreach (var prop in new[] { sameColor, rollBack, timeFreeze }) prop.GetComponent<Button>().onClick.AddListener(finger.KillLearnFingerTween);

        Add<LoopsShareShareController>(p.SharePage, ("desp", p.SharePage.transform.Find("Desc").gameObject));

        Set(play, "propUserUI", propUse);
        Set(play, "ringPool", ringPool);
        Set(play, "OutermostObject", rings);
        Set(play, "bornPointList", bornPoints);
        Set(play, "anchorList", anchorList);
        Set(play, "anchors", anchors);
        Set(play, "removeRingParticlePool", particlePool);
        Set(play, "removeRingLinePool", linePool);
        Set(play, "ringMagicWandParticlePool", wandPool);
        Set(play, "flyScorePool", flyScorePool);
        Set(play, "MultipleText", multiple);
        Set(play, "scoreRect", p.Title.Find("Score").gameObject);
        Set(play, "TimeBg", timeBar);
        Set(play, "timeFreezeBg", frost);
        Set(play, "frezzSnowParticle", snow);
        Set(play, "warningBg", warning);
        Set(play, "popWindowText", combo);
        Set(play, "sameColorProp", sameColor);
        Set(play, "sameColorPropIcon", icon);
        Set(play, "sameColorPropButton", sameColor);
        Set(play, "RollBackProp", rollBack);
        Set(play, "rollBackPropButton", rollBack);
        Set(play, "TimeFreezeProp", timeFreeze);
        Set(play, "timeFreezePropButton", timeFreeze);
        Set(play, "starInfo", p.StarInfo);
        Set(play, "title", p.Title.gameObject);
        Set(play, "stagebox", p.StageBox);
        Set(play, "learnOneText", learnTexts[0]);
        Set(play, "learnTwoText", learnTexts[1]);
        Set(play, "learnThreeText", learnTexts[2]);
        Set(play, "learnFourText", learnTexts[3]);
        Set(play, "arrows", arrows);
        Set(play, "learnPanel", learn);
        Set(play, "gameoverPanel", p.DoubleStars);
        Set(play, "PauseGame", pause);

        Add<SceneLoadController>(Obj("SceneLoadController"));
    }
}
