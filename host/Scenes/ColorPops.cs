// The ColorPops scene: the grid hangs from the anchor at (0, 3.5) (row r at y = 3.5 - 1.23r, six balls 1.42
// apart, every other row shifted half a ball left), the shooter waits at (0, -6.5) with the next number beside
// it; the play manager with its pools, the side walls, the HP toggles, the "NX" combo text, the bomb prop with
// its dialog, the pause panel and the shared in-game panels (GamePanels.cs).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    static void ColorPops()
    {
        MainCamera();
        var canvas = GameCanvas();
        var play = Obj("PopsGameManager").AddComponent<PopsGameManager>();
        var anchor = At(Obj("Anchor"), 0, 3.5f).transform;
        var shooter = Obj("PopsShootManager").AddComponent<PopsShootManager>();
        var shootPoint = At(Obj("ShootPoint"), 0, -6.5f);
        var next = At(Obj("NextNum"), 1.8f, -6.5f);
        next.AddComponent<MeshRenderer>();
        var nextNum = next.AddComponent<TextMeshPro>();

        // A ball: its sprite, its number and a collider (the grid is read and aimed at by position).
        var ball = Obj("Pop");
        var sprite = ball.AddComponent<SpriteRenderer>();
        ball.AddComponent<CircleCollider2D>().radius = PopsGameManager.BALL_DIAMETER / 2;
        var num = Obj("Num", ball.transform);
        num.AddComponent<MeshRenderer>();
        Add<PopsController>(ball, ("numText", num.AddComponent<TextMeshPro>()), ("ballSprite", sprite));
        var pools = Obj("Pools");
        Add<PopsObjectPool>(Obj("PopsObjectPool", pools.transform), ("pooledAmount", 40), ("pooledObject", Prefab(ball)),
            ("initType", InitType.Custom), ("parentTransform", anchor));
        var bang = Obj("Bang");
        bang.AddComponent<ParticleSystem>();
        Pool<BoomBangNormalEffPool>("BoomBangNormalEffPool", pools, bang, 6);
        Pool<BoomBangBigEffPool>("BoomBangBigEffPool", pools, bang, 6);
        var scoreText = UI("ScoreText", null);
        scoreText.AddComponent<MeshRenderer>();
        scoreText.AddComponent<TextMeshProUGUI>();
        Add<PopsAddScoreTextPoop>(UI("PopsAddScoreTextPoop", canvas), ("pooledAmount", 5), ("pooledObject", Prefab(scoreText)), ("initType", InitType.Child));

        // The walls and the floor of the play field.
        foreach (var (name, x, y) in new[] { ("LeftWall", -4.6f, -1f), ("RightWall", 4.6f, -1f), ("Floor", 0f, -7.5f) })
            At(Obj(name), x, y).AddComponent<BoxCollider2D>().size = name == "Floor" ? new Vector2(9.2f, 0.2f) : new Vector2(0.2f, 12f);

        // The bottom bar: the bomb prop with its price ("free" the first time), and the prop dialog.
        var bottom = At(UI("Bottom", canvas), 0, -880);
        var bomb = At(Button("BombProp", bottom.transform, play.OnClickBombBtn, "2048").gameObject, 430, 0);
        var price = Text("Price", bomb.transform);
        var p = BuildGamePanels(canvas, play, ApplicationModel.GameType.POPS, GameInAniController.GameType.Pops, new List<GameObject> { bomb });
        p.StarInfo.GetComponent<Button>().onClick.AddListener(play.OnclickStarBtn);
        var propUse = PropDialog(canvas, play.Prop_Click_1, play.Prop_Click_2, play.Prop_Click_0, "Load a 2048?");

        // The HP toggles below the stage bar, and the combo text over the grid.
        var hp = At(UI("HP", canvas), 0, 700);
        for (int i = 0; i < 3; i++) UI("Life" + i, hp.transform).AddComponent<Toggle>();
        Set(p.GameIn, "popshpSliders", hp);
        var combo = At(Obj("Pops2X"), 0, 0);
        combo.AddComponent<MeshRenderer>();

        // The top bar's pause button and the pause panel.
        At(Button("PauseButton", p.Title, play.OnPauseClick, "Pause").gameObject, 250, 0);
        var pause = PausePanel(canvas, play);
        Button("GoOnButton", p.GameOver.transform, play.onCliclGoon, "Play again");

        Add<CubeShareController>(p.SharePage, ("desp", p.SharePage.transform.Find("Desc").gameObject));
        Set(shooter, "anchor", anchor);
        Set(shooter, "shootPoint", shootPoint.transform);
        Set(shooter, "nextNumText", nextNum);
        Set(shooter, "tutorNumbers", new List<int> { 2, 4 });
        Set(shooter, "TutorFingerGo", Obj("TutorFinger", null, active: false));
        Set(play, "anchor", anchor);
        Set(play, "gameoverPanel", p.DoubleStars);
        Set(play, "hpSliders", hp);
        Set(play, "playPanel", p.Title.gameObject);
        Set(play, "pops2X", combo.AddComponent<TextMeshPro>());
        Set(play, "playPanelStarText", p.StarInfo.transform.Find("StarNum").GetComponent<TextMeshProUGUI>());
        Set(play, "bombPriceText", price);
        Set(play, "leftCollider", Named("LeftWall"));
        Set(play, "rightCollider", Named("RightWall"));
        Set(play, "bottomCollider", Named("Floor"));
        Set(play, "canvasHeaderGO", p.Title.gameObject);
        Set(play, "canvasBottomGO", bottom);
        Set(play, "propUserUI", propUse);
        Set(play, "PauseGame", pause);

        Add<SceneLoadController>(Obj("SceneLoadController"));
    }
}
