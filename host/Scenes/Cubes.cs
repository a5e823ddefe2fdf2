// The Cubes scene: the 6×6 board (its cubes are children of "Board" at world position = local position, column c
// at x = -3.745 + 1.5c, row r at y = -3.745 + 1.5r), the play manager with its cube pool, the tutorial strip and
// finger, the magnet and lightning props with their dialog, the high score, the pause panel and the shared
// in-game panels (GamePanels.cs).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    static void Cubes()
    {
        // Loaded by name rather than from Home's mode select (which sets the mode first), the round is the endless one.
        ApplicationCubesModel.CurrentModel ??= CubeFinalData.ModelEndlessName;
        MainCamera();
        var canvas = GameCanvas();
        var board = Obj("Board");
        var play = Obj("CubesPlayManager").AddComponent<CubesPlayManagerController>();

        // A cube: its sprite, its number, and the four patches (in PatchDir order) that stretch towards linked neighbours.
        var cube = Obj("Cube");
        cube.tag = "cube";
        cube.AddComponent<SpriteRenderer>();
        cube.AddComponent<BoxCollider2D>().size = new Vector2(CubeFinalData.CubeWidth, CubeFinalData.CubeWidth);
        var patches = Obj("Patches", cube.transform);
        foreach (var side in System.Enum.GetNames(typeof(PatchDir))) Obj(side, patches.transform).AddComponent<SpriteRenderer>();
        var sprite = Obj("CubeSprite", cube.transform);
        sprite.AddComponent<SpriteRenderer>().sortingOrder = 20;
        var num = Obj("CubeNum", cube.transform);
        num.AddComponent<TextMeshPro>().fontSize = 8;
        Add<CubeController>(cube, ("patches", patches), ("cubeSprite", sprite), ("cubeNum", num));
        var pool = Add<CubePool>(Obj("CubePool"), ("pooledAmount", 40), ("pooledObject", Prefab(cube)),
            ("initType", InitType.Custom), ("parentTransform", board.transform));

        // The props at the bottom right: each shows its price; a tap opens the dialog (stars or a video).
        var magnet = At(Button("MagnetProp", canvas, play.OnMagnetPropBtnClick, "Magnet").gameObject, 150, -880);
        var lightning = At(Button("LightningProp", canvas, play.OnLightningPropBtnClick, "Lightning").gameObject, 430, -880);
        magnet.AddComponent<Canvas>();
        lightning.AddComponent<Canvas>();
        var p = BuildGamePanels(canvas, play, ApplicationModel.GameType.CUBES, GameInAniController.GameType.Cubes, new List<GameObject> { magnet, lightning });
        var starNum = p.StarInfo.transform.Find("StarNum").GetComponent<TextMeshProUGUI>();
        p.StarInfo.GetComponent<Button>().onClick.AddListener(play.OnStarInfoClick);
        Text("Price", magnet.transform).gameObject.AddComponent<MagnetPropController>();
        Set(magnet.transform.Find("Price").GetComponent<MagnetPropController>(), "GameStarNum", starNum);
        Text("Price", lightning.transform).gameObject.AddComponent<LightningPropController>();
        Set(lightning.transform.Find("Price").GetComponent<LightningPropController>(), "GameStarNum", starNum);

        var propUse = PropDialog(canvas, play.propUser_1, play.propUser_2, play.propUser_close);
        var learnlineUI = UI("PropHint", canvas, active: false);
        Loc(Text("Message", learnlineUI.transform, "Tap a cube to use the prop"));
        Button("OK", learnlineUI.transform, () => learnlineUI.SetActive(false), "OK");

        // The top bar's own parts: the high score for the mode and the pause button.
        Text("HighScore", p.Title).gameObject.AddComponent<CubesHighScoreController>();
        At(Button("PauseButton", p.Title, play.OnPauseGameBtnClick, "Pause").gameObject, 250, 0);
        var pause = GamePausePanel<CubesPauseGame>(canvas, play.gameObject, c => c.MusicButtonClick, c => c.BackHomeButtonClick, c => c.CloseButtonClick);

        // The tutorial: the strip above the board with its demo cubes and captions, and the finger overlay.
        var line = At(UI("LearnLine", canvas, active: false), 0, -760);
        Sized(line, 1000, 200);
        var demo = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            var c = UI("DemoCube" + i, line.transform);
            c.AddComponent<Image>().raycastTarget = false;
            if (i != 4) UI("Arrow", c.transform, active: false).AddComponent<Image>().raycastTarget = false;
            demo.Add(c);
        }
        var mergeToBomb = UI("MergeToBomb", line.transform, active: false);
        var mergeBomb = UI("MergeBomb", line.transform, active: false);
        Add<CubesLeanLineController>(line,
            ("edgeTop", UI("EdgeTop", line.transform).AddComponent<Image>()), ("edgeBottom", UI("EdgeBottom", line.transform).AddComponent<Image>()),
            ("finger", UI("Finger", line.transform)), ("mergeCube", UI("MergeCube", line.transform)), ("cubeList", demo),
            ("mergeCubeDespOne", Text("DespOne", line.transform, "Tap a group of 3 or more to merge it").gameObject),
            ("mergeCubeDespTwo", Text("DespTwo", line.transform, "Merged numbers add up").gameObject),
            ("mergeToBomb", mergeToBomb), ("mergeToBombDesp", Text("Desp", mergeToBomb.transform, "A sum of 50 makes a bomb").gameObject),
            ("mergeBomb", mergeBomb), ("mergeBombDesp", Text("Desp", mergeBomb.transform, "Merge bombs to blast").gameObject));
        var learn = UI("LearnPanel", canvas);
        Add<LearnPannelController>(learn, ("learnFinger", UI("Finger", learn.transform, active: false)),
            ("learnFingerLittle", UI("FingerLittle", learn.transform, active: false)));

        // The revive banner, the bomb combo and its score pop.
        var banner = At(UI("ResurrectBanner", canvas, active: false), 0, -760);
        Loc(Text("Message", banner.transform, "Tap a cube to remove it"));
        Add<CubeShareController>(p.SharePage, ("desp", p.SharePage.transform.Find("Desc").gameObject));

        Set(play, "cubePool", pool);
        Set(play, "BumbCubeCombo", Text("BombCombo", canvas).gameObject);
        Set(play, "cubeBombPopScore", Text("BombScore", canvas).gameObject);
        Named("BombCombo").SetActive(false);
        Named("BombScore").SetActive(false);
        Set(play, "ResurrectMethodBanner", banner);
        Set(play, "learnLine", line);
        Set(play, "learnPanel", learn);
        Set(play, "magnetPropButton", magnet);
        Set(play, "LightningPropButton", lightning);
        Set(play, "gameoverPanel", p.DoubleStars);
        Set(play, "learnlineUI", learnlineUI);
        Set(play, "propUserUI", propUse);
        Set(play, "fanger", learn.transform.Find("FingerLittle").gameObject);
        Set(play, "PauseGame", pause);

        Add<SceneLoadController>(Obj("SceneLoadController"));
    }
}
