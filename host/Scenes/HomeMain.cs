// The Home scene's main page (HomePage): the game buttons of the endless and challenge pages with their best
// scores, locks and "last played" badges, the mode-select panels of Laps, Cubes and Loops, the grade bar and
// the unlock-mode popup, settings and achievements. The store, offers, sign-in,
// gifts and the top bar are HomeRewards.cs's; this part finds them with Named.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static SceneKit;
using GameType = ApplicationModel.GameType;
using Gamemode = ApplicationModel.Gamemode;

public static partial class Scenes
{
    /// <summary>
    /// Runs after HomeRewards in Home(), so the StarBar, StarIcon, Store, SPOffer, Gift and
    /// DailyCheck roots it looks up with Named already exist. LinkHomeRewards runs next and in turn
    /// needs the HomePage built here.
    /// </summary>
    static partial void HomeMain(Transform canvas)
    {
        // Built inactive; Home passes this same object to SceneLoadController in its
        // ActiveObejectList.
        var page = UI("HomePage", canvas, active: false);
        // The controller is added before any button so its methods can be bound as click handlers
        // below. Its fields are filled at the end, once the panels they point to exist.
        var home = page.AddComponent<HomePageController>();

        // The grade bar; a grade reward flies stars to the top bar's star label.
        var starLabel = Named("StarBar").transform.Find("StarNum").gameObject;
        // Placed at GradePosition.HOME. The last argument must carry a TextMeshProUGUI, which
        // StarNum does because it was built with Text.
        Grade(page.transform, GradeController.GradePosition.HOME, Named("StarIcon"), starLabel);

        // The game pages in a horizontal scroll snap: endless games, the mode-select openers, challenge modes.
        var modes = UI("Modes", page.transform);
        var content = UI("Content", modes.transform);
        // The scroll rect pans Content, whose children are the pages in order: endless, modes,
        // challenge.
        modes.AddComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
        modes.AddComponent<HorizontalScrollSnap>();
        modes.AddComponent<ScrollViewAutoScroll>();
        var endless = UI("EndlessPage", content.transform);
        // Each game page has its own HomeModeController, and the games table below binds every
        // tile to the controller of the page it sits on.
        var endlessModes = endless.AddComponent<HomeModeController>();
        var modesPage = UI("ModesPage", content.transform);
        var challenge = UI("ChallengePage", content.transform);
        var challengeModes = challenge.AddComponent<HomeModeController>();
        var desc = UI("DescBg", endless.transform);
        // The description sits on the endless page and is also handed to endlessModes as DescBg.
        Loc(Text("Desc", desc.transform, "Reach grade 5 to unlock the challenge modes"));

        // One row per game tile. The click entry picks a handler from whichever page controller it
        // is given, so one row serves both the endless tile and, for three games, the challenge
        // tile. A null lastPlayed means the tile gets no badge.
        var games = new (string name, GameType type, string lastPlayed, Func<HomeModeController, Action> click)[]
        {
            ("Laps", GameType.LAPS, GameFinalData.LapsName, c => c.OnLapsBtnClick),
            ("Loops", GameType.RINGS, GameFinalData.RingsName, c => c.OnRingsBtnClick),
            ("Cubes", GameType.CUBES, GameFinalData.CubesName, c => c.OnCubesBtnClick),
            ("ColorPops", GameType.POPS, GameFinalData.PopsName, c => c.OnColorPosBtnClick),
            // HomeModeController records DualMatch's last play under this name (HomeModeController.cs:177).
            ("DualMatch", GameType.DUALMATCH, GameFinalData.DualMatchPlayTime, c => c.On3MatchClicked),
            ("ColorDoku", GameType.DOKU, null, c => c.OnColorDoKuClick),
        };
        var tiles = new System.Collections.Generic.List<HomeModeController.GameTypeInfo>();
        foreach (var g in games)
        {
            var tile = GameTile(g.name, endless.transform, g.click(endlessModes));
            // Both orders read the count before the tile is added, so they run Laps 0, Loops 1,
            // Cubes 2, ColorPops 3, DualMatch 4, ColorDoku 5.
            tiles.Add(new HomeModeController.GameTypeInfo { gameType = g.type, gameBg = tile.transform, bxOrder = tiles.Count, allorder = tiles.Count });
            var best = Text("Best", tile.transform, "0").gameObject;
            // Every game starts with its endless entry, whose score label shows "0". The list
            // grows to two entries only for games that also have a challenge tile.
            var entries = new System.Collections.Generic.List<HomeModeBtn> { ModeBtn(g.type, Gamemode.ENDLESS, best) };
            // Only Laps, Cubes and Loops (RINGS) pass this test, so the challenge page gets three
            // tiles, in table order: Laps, Loops, Cubes.
            if (g.type == GameType.LAPS || g.type == GameType.CUBES || g.type == GameType.RINGS)
            {
                // Same row, but the handler is resolved on challengeModes, so it runs on the
                // challenge page's controller.
                var locked = GameTile(g.name, challenge.transform, g.click(challengeModes));
                // The challenge entry also carries this score group, a lock image and an overlay
                // layer, all children of the challenge tile.
                var scoreUI = UI("Score", locked.transform);
                var challengeBest = Text("Best", scoreUI.transform, "0").gameObject;
                var lockImage = UI("Lock", locked.transform);
                lockImage.AddComponent<Image>();
                var layer = UI("Layer", locked.transform);
                layer.AddComponent<Image>();
                entries.Add(ModeBtn(g.type, Gamemode.CHALLENGE, challengeBest, scoreUI, lockImage, layer));
            }
            // The controller sits on the endless tile, yet for the three challenge games it also
            // reaches the challenge tile's score and lock through the second entry.
            Add<HomeModeBtnController>(tile, ("homeModeBtnList", entries));
            // The skip comes after the mode buttons are set, so ColorDoku still gets its entries
            // but no badge and no GameButtonController.
            if (g.lastPlayed == null) continue;
            var badge = UI("LastPlayed", tile.transform);
            Loc(Text("Label", badge.transform, "Last played"));
            Add<GameButtonController>(tile, ("lapstPlayLabel", badge), ("gameName", g.lastPlayed));
        }
        // Only the endless controller gets the description and the tile list; the challenge
        // controller is told its mode alone.
        Set(endlessModes, "gamemodeInt", Gamemode.ENDLESS);
        Set(endlessModes, "DescBg", desc);
        Set(endlessModes, "gameTypeInfoList", tiles);
        Set(challengeModes, "gamemodeInt", Gamemode.CHALLENGE);

        // The mode-select panels: endless or challenge for Laps, Cubes and Loops, opened from the modes page.
        foreach (var (name, type) in new[] { ("Laps", ModeSelectController.SelectGameType.LAPS), ("Cubes", ModeSelectController.SelectGameType.CUBES), ("Loops", ModeSelectController.SelectGameType.RINGS) })
        {
            // Built inactive under the home page; the matching button on the modes page is what
            // shows it. Loops selects RINGS, as in the games table.
            var panel = UI(name + "ModeSelect", page.transform, active: false);
            var items = UI("Items", panel.transform);
            Loc(Text("Title", items.transform, name));
            // Added before the buttons so its methods can be bound as their click handlers.
            var select = panel.AddComponent<ModeSelectController>();
            var endlessBtn = Button("Endless", items.transform, select.EndLessModelButtonClick);
            Loc(Text("Label", endlessBtn.transform, "Endless"));
            var challengeBtn = Button("Challenge", items.transform, select.ChangleModelButtonClick);
            Loc(Text("Label", challengeBtn.transform, "Challenge"));
            Loc(Text("Label", Button("Close", items.transform, select.CloseButtonClick).transform, "Close"));
            Set(select, "gametype", type);
            Set(select, "items", items);
            // These score labels start empty, unlike the tiles' "0".
            Set(select, "EndLessScoreText", Text("Best", endlessBtn.transform).gameObject);
            Set(select, "ChallengeScoreText", Text("Best", challengeBtn.transform).gameObject);
            // The lambda captures this iteration's panel, so each of the three buttons opens its
            // own panel.
            var open = Button(name + "Modes", modesPage.transform, () => panel.SetActive(true));
            Loc(Text("Label", open.transform, name));
        }

        // The unlock-mode popup (grade 5): dismissing it scrolls the game pages to the challenge page.
        var unlock = UI("UnlockMode", page.transform, active: false);
        var unlockBg = UI("Bg", unlock.transform);
        Loc(Text("Title", unlockBg.transform, "Challenge modes unlocked"));
        var unlockModes = unlock.AddComponent<UnlockModeController>();
        Set(unlockModes, "bg", unlockBg);
        // The popup reaches the game pages through the Modes object, the holder of ScrollRect,
        // HorizontalScrollSnap and ScrollViewAutoScroll.
        Set(unlockModes, "scrollView", modes);
        Loc(Text("Label", Button("KnowBtn", unlockBg.transform, unlockModes.OnKnowBtnClick).transform, "OK"));
        Loc(Text("Label", Button("CloseBtn", unlockBg.transform, unlockModes.OnCloseBtnClick).transform, "Close"));

        // Settings: the sound switch, rate, close.
        var setting = UI("Setting", page.transform, active: false);
        var settings = setting.AddComponent<SettingGameController>();
        Loc(Text("Title", setting.transform, "Settings"));
        var sound = Button("SoundBtn", setting.transform, settings.MusicEffectButtonClick);
        Loc(Text("Label", sound.transform, "Sound"));
        // SoundOn starts visible and SoundOff hidden.
        Set(settings, "MusicEffectIcon", UI("SoundOn", sound.transform));
        Set(settings, "MusicEffectCloseIcon", UI("SoundOff", sound.transform, active: false));
        Loc(Text("Label", Button("RateBtn", setting.transform, settings.OnRateBtnClick).transform, "Rate us"));
        Loc(Text("Label", Button("CloseBtn", setting.transform, settings.CloseButton).transform, "Close"));

        // The home page's own buttons.
        Loc(Text("Label", Button("SettingBtn", page.transform, home.OnSettingButtonClick).transform, "Settings"));
        var achievements = Button("AchievementBtn", page.transform, home.OnAchievementBtnClick);
        Loc(Text("Label", achievements.transform, "Achievements"));

        // These lookups find roots HomeRewards built, so each name must match the one used there.
        Set(home, "store", Named("Store"));
        // The same StarNum label the grade bar counts up.
        Set(home, "StarNumText", starLabel);
        Set(home, "SettingGame", setting);
        Set(home, "SPOffer", Named("SPOffer"));
        Set(home, "Gift", Named("Gift"));
        Set(home, "signPanel", Named("DailyCheck"));
        Set(home, "UnLockMode", unlock);
        Set(home, "achievementBtn", achievements);
    }

    /// <summary>The grade bar (grade label, play-count bar, gift); a grade reward flies stars to aimStar and counts up aimLabel.</summary>
    static GradeController Grade(Transform parent, GradeController.GradePosition position, GameObject aimStar, GameObject aimLabel)
    {
        var grade = UI("Grade", parent);
        var logo = UI("GradeLogo", grade.transform);
        var barBg = UI("GradeBarBg", logo.transform);
        barBg.AddComponent<Image>();
        var barCompare = UI("GradeBarCompare", logo.transform);
        var bar = UI("GradeBar", barCompare.transform);
        bar.AddComponent<Image>();
        // The grade text is written once, at build time, from ApplicationModel.CurrentGrade,
        // turned into a string by the "" + concatenation.
        Add<GradeLogoController>(logo,
            ("gradeText", Text("GradeText", logo.transform, "" + ApplicationModel.CurrentGrade).gameObject),
            ("gradeBar", bar), ("gradeBarBg", barBg), ("gradeBarCompare", barCompare));
        // Starts hidden.
        var gift = UI("GradeGift", grade.transform, active: false);
        gift.AddComponent<Animator>();
        Loc(Text("Label", gift.transform, "Grade up"));
        // A parentless object made into the prefab that GradeController receives as rewardStarPre.
        var flyStar = Prefab(UI("RewardStar", null));
        flyStar.AddComponent<Image>();
        // Returns the controller, though HomeMain does not use the result.
        return Add<GradeController>(grade,
            ("gradePositionEnum", position),
            ("gradegift", gift), ("gradeLogo", logo), ("starGene", UI("StarGene", grade.transform)),
            ("rewardStarPre", flyStar), ("aimStar", aimStar), ("aimStarNumText", aimLabel.GetComponent<TextMeshProUGUI>()));
    }

    /// <summary>A game's button tile on a page.</summary>
    static GameObject GameTile(string name, Transform page, Action onClick)
    {
        var tile = Button(name, page, () => onClick()).gameObject;
        Loc(Text("Name", tile.transform, name));
        return tile;
    }

    /// <summary>One entry of a HomeModeBtnController: the button's score label and, for a challenge, its lock.</summary>
    static HomeModeBtn ModeBtn(GameType type, Gamemode mode, GameObject scoreText, GameObject scoreUI = null, GameObject lockImage = null, GameObject layer = null)
    {
        // Held as object so every Set below writes to one boxed instance; if HomeModeBtn is a
        // value type, setting fields on an unboxed copy would be lost. Endless entries leave
        // scoreUI, lockImage and layerImg null.
        object b = new HomeModeBtn();
        Set(b, "gameType", type);
        Set(b, "gamemode", mode);
        Set(b, "scoreText", scoreText);
        Set(b, "scoreUI", scoreUI);
        Set(b, "lockImage", lockImage);
        Set(b, "layerImg", layer);
        return (HomeModeBtn)b;
    }

    /// <summary>
    /// Only labels passed through here get a LocalizationController; labels built with plain Text
    /// do not.
    /// </summary>
    static void Loc(TextMeshProUGUI label) => label.gameObject.AddComponent<LocalizationController>();
}
