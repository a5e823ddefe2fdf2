/*
 * Handles one mode panel of the home screen, endless or challenge, and launches game scenes from
 * its buttons. On enable it re-enables clicks and resets the logging labels. It also reorders the
 * endless panel's game backgrounds by language and shows the description while challenges are
 * locked. Each game button blocks further clicks, records the game, and sets the scene and log
 * strings. It then bumps that game's play counter and selects its mode. Finally OpenGameScence
 * loads the scene, or the Laps tutorial on the first endless Laps play.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Mgl;

public class HomeModeController : GameParentScript
{
    /// <summary>
    /// Which panel this is; it decides background reordering, the description box and which branch
    /// each button takes.
    /// </summary>
    [SerializeField] public ApplicationModel.Gamemode gamemodeInt;
    [SerializeField] private GameObject DescBg;
    [SerializeField] private List<GameTypeInfo> gameTypeInfoList ;
    public List<Vector3> gametypeBtnBgPosList;

    /// <summary>
    /// One game background and its slot indices into gametypeBtnBgPosList, one index per language
    /// layout.
    /// </summary>
    [Serializable]
    public struct GameTypeInfo
    {
        public ApplicationModel.GameType gameType;
        public Transform gameBg;
        public int TestBOrder;
        public int bxOrder;
        public int allorder;
    }

    string sinceName;
    /// <summary>
    /// These are set by a button click and read by OpenGameScence in the same call.
    /// </summary>
    string game;
    string gamemode;
    string position;
    string openScence;
    /// <summary>
    /// Play counter of the chosen game after its increment; 1 means first launch.
    /// </summary>
    int playTime;
    public void OnEnable()
    {
        // Each accepted click sets clickable false; enabling the panel allows clicks again.
        clickable = true;
        gamemode = "all";
        position = "mode_select";
        // 无尽模式才需要调整位置
        if (gamemodeInt == ApplicationModel.Gamemode.ENDLESS)
        {
            // 初始化bg位置列表
            foreach (GameTypeInfo gameBgInfo in gameTypeInfoList)
            {
                // 不能直接添加位置信息，需要复制后添加
                gametypeBtnBgPosList.Add(gameBgInfo.gameBg.position);
            }
            // 需要根据语言来调整不同位置的列表名字，调整好后赋值到bg
            switch (I18n.CurrentLocale)
            {
                // All positions were captured before any move, so each background takes the
                // starting slot of the entry its index names: an entry with order 2 moves to where
                // the third background began.
                case "pt":
                    foreach (GameTypeInfo gameBgInfo in gameTypeInfoList)
                    {
                        gameBgInfo.gameBg.position = gametypeBtnBgPosList[gameBgInfo.bxOrder];
                    }
                    break;
                default:
                    foreach (GameTypeInfo gameBgInfo in gameTypeInfoList)
                    {
                        gameBgInfo.gameBg.position = gametypeBtnBgPosList[gameBgInfo.allorder];
                    }
                    break;
            }
        }
        // Applied now because the subscription only reports later changes.
        OnCurrentGradeChange(ApplicationModel.CurrentGrade);
        ApplicationModel.OnCurrentGradeChange += new ApplicationModel.CurrentGradeChange(OnCurrentGradeChange);
    }

    public void OnDisable()
    {
        ApplicationModel.OnCurrentGradeChange -= new ApplicationModel.CurrentGradeChange(OnCurrentGradeChange);
    }

    public void Awake()
    {
    }

    public void OnCurrentGradeChange(int grade)
    {
        // The description box shows on the endless panel only while challenges are still locked.
        if (grade >= GameFinalData.ChallengUnlockGrade)
        {
            if (gamemodeInt == ApplicationModel.Gamemode.ENDLESS)
            {
                DescBg.SetActive(false);
            }
        }
        else
        {
            if (gamemodeInt == ApplicationModel.Gamemode.ENDLESS)
            {
                DescBg.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Uses the fields set by the click: the first endless Laps launch, when the counter has just
    /// become 1, goes to the tutorial scene instead of the game.
    /// </summary>
    private void OpenGameScence()
    {
        LogModel.Instance.adPos = position;
        if (playTime == 1 && game == GameFinalData.LogGameLapsType && gamemode == GameFinalData.LogEndLessMode)
        {
            LoadSceneUtils.GetInstance().LoadAync("LapsTutorial");
        }
        else
        {
            LoadSceneUtils.GetInstance().LoadAync(openScence);
        }
    }

    /// <summary>
    /// Each of these methods bumps that game's play counter and sets the last played game. Where
    /// the game has modes it also selects one; for Rings that choice decides which high-score key
    /// HighScoreController uses.
    /// </summary>
    private void LapsChallengeChange()
    {
        ApplicationModel.LapsPlayTime++;
        ApplicationModel.LastPlayGame = GameFinalData.LapsName;
        ApplicationLapsModel.CurrentModel = LapsFinalData.ModelNumberOfTrunsName;
    }

    private void LapsEndLessChange()
    {
        ApplicationModel.LapsPlayTime++;
        ApplicationModel.LastPlayGame = GameFinalData.LapsName;
        ApplicationLapsModel.CurrentModel = LapsFinalData.ModelEndlessName;
    }

    private void CubesChallengeChange()
    {
        ApplicationModel.CubesPlayTime++;
        ApplicationModel.LastPlayGame = GameFinalData.CubesName;
        ApplicationCubesModel.CurrentModel = CubeFinalData.ModelRotateName;
    }

    private void CubesEndLessChange()
    {
        ApplicationModel.CubesPlayTime++;
        ApplicationModel.LastPlayGame = GameFinalData.CubesName;
        ApplicationCubesModel.CurrentModel = CubeFinalData.ModelEndlessName;
    }

    private void RingsChallengeChange()
    {
        ApplicationModel.RingsPlayTime++;
        ApplicationRingModel.CurrentModel = RingsFinalData.ModelTimeName;
        ApplicationModel.LastPlayGame = GameFinalData.RingsName;
    }

    private void RingsEndLessChange()
    {
        ApplicationModel.RingsPlayTime++;
        ApplicationModel.LastPlayGame = GameFinalData.RingsName;
        ApplicationRingModel.CurrentModel = RingsFinalData.ModelEndlessName;
    }

    private void PopsEndLessChange()
    {
        ApplicationModel.PopsPlayTime++;
        ApplicationModel.LastPlayGame = GameFinalData.PopsName;
    }

    private void DualMatchEndlessChange()
    {
        ApplicationModel.DualMatchPlayTime++;
        ApplicationModel.LastPlayGame = GameFinalData.DualMatchPlayTime;
    }

    //把用户去过的游戏存储
    public void AddUserPlayGameType(string gametype)
    {
        // Adds only unseen types, and assigns the list back through the property so its setter
        // sees the change.
        List<string> userPlayGameTypeList = ApplicationModel.UserPlayGameTypeList;
        if (!userPlayGameTypeList.Contains(gametype))
        {
            userPlayGameTypeList.Add(gametype);
            ApplicationModel.UserPlayGameTypeList = userPlayGameTypeList;
        }
    }

    public void OnLapsBtnClick()
    {
        DebugUtils.DebugLog("home game btn laps click clickable==" + clickable);
        // Ignores taps until the panel is enabled again or a locked click resets the flag.
        if (!clickable)
            return;
        clickable = false;
        MusicController.PlaySoundByName("button");
        // Recorded before the lock check, so a rejected challenge click still adds the game type.
        AddUserPlayGameType(GameFinalData.LogGameLapsType);
        openScence = GameFinalData.LapsSceneName;
        game = GameFinalData.LogGameLapsType;
        switch (gamemodeInt)
        {
            case ApplicationModel.Gamemode.ENDLESS:
                gamemode = GameFinalData.LogEndLessMode;
                LapsEndLessChange();
                break;
            case ApplicationModel.Gamemode.CHALLENGE:
                // Locked challenge: clicks are re-enabled and nothing is counted or loaded.
                if (ApplicationModel.CurrentGrade < GameFinalData.ChallengUnlockGrade)    
                {
                    clickable = true;
                    return;
                }
                gamemode = GameFinalData.LogChallengeMode;
                LapsChallengeChange();
                break;
        }
        // Read after the increment, so OpenGameScence sees the new count.
        playTime = ApplicationModel.LapsPlayTime;
        OpenGameScence();
    }

    /// <summary>
    /// Same flow as Laps; the tutorial redirect in OpenGameScence does not apply because game
    /// differs.
    /// </summary>
    public void OnCubesBtnClick()
    {
        DebugUtils.DebugLog("home game btn cubes click clickable==" + clickable);
        if (!clickable)
            return;
        clickable = false;
        MusicController.PlaySoundByName("button");
        AddUserPlayGameType(GameFinalData.LogGameCubesType);
        openScence = GameFinalData.CubesSceneName;
        game = GameFinalData.LogGameCubesType;
        switch (gamemodeInt)
        {
            case ApplicationModel.Gamemode.ENDLESS:
                gamemode = GameFinalData.LogEndLessMode;
                CubesEndLessChange();
                break;
            case ApplicationModel.Gamemode.CHALLENGE:
                    if (ApplicationModel.CurrentGrade < GameFinalData.ChallengUnlockGrade)
                {
                    clickable = true;
                    return;
                }
                gamemode = GameFinalData.LogChallengeMode;
                CubesChallengeChange();
                break;
        }
        playTime = ApplicationModel.CubesPlayTime;
        OpenGameScence();
    }

    public void OnRingsBtnClick()
    {
        DebugUtils.DebugLog("home game btn rings click clickable==" + clickable);
        if (!clickable)
            return;
        clickable = false;
        MusicController.PlaySoundByName("button");
        AddUserPlayGameType(GameFinalData.LogGameRingType);
        openScence = GameFinalData.RingsSceneName;
        game = GameFinalData.LogGameRingType;
        switch (gamemodeInt)
        {
            case ApplicationModel.Gamemode.ENDLESS:
                gamemode = GameFinalData.LogEndLessMode;
                RingsEndLessChange();
                break;
            case ApplicationModel.Gamemode.CHALLENGE:
                    if (ApplicationModel.CurrentGrade < GameFinalData.ChallengUnlockGrade)
                {
                    clickable = true;
                    return;
                }
                gamemode = GameFinalData.LogChallengeMode;
                RingsChallengeChange();
                break;
        }
        playTime = ApplicationModel.RingsPlayTime;
        OpenGameScence();
    }

    public void OnColorPosBtnClick()
    {
        DebugUtils.DebugLog("home game btn pops click clickable==" + clickable);
        if (!clickable)
            return;
        clickable = false;
        MusicController.PlaySoundByName("button");
        AddUserPlayGameType(GameFinalData.LogGamePopsType);
        openScence = GameFinalData.ColorPopsSceneName;
        game = GameFinalData.LogGamePopsType;
        // Only the endless branch exists; on any other panel gamemode keeps its previous value and
        // the counter is not bumped before loading.
        switch (gamemodeInt)
        {
            case ApplicationModel.Gamemode.ENDLESS:
                gamemode = GameFinalData.LogEndLessMode;
                PopsEndLessChange();
                break;
        }
        playTime = ApplicationModel.PopsPlayTime;
        OpenGameScence();
    }

    /// <summary>
    /// Loads the ColorDoku scene directly, without counters, log strings or the ad position.
    /// </summary>
    public void OnColorDoKuClick()
    {
        DebugUtils.DebugLog("home game btn pops click clickable==" + clickable);
        if (!clickable)
            return;
        clickable = false;
        MusicController.PlaySoundByName("button");
        AddUserPlayGameType(GameFinalData.LogGameDokuType);
        LoadSceneUtils.GetInstance().LoadAync("ColorDoku");
    }

    public void On3MatchClicked()
    {
        DebugUtils.DebugLog("home game btn 3match click clickable==" + clickable);
        if (!clickable)
            return;
        clickable = false;
        MusicController.PlaySoundByName("button");
        AddUserPlayGameType(GameFinalData.LogGame3MatchType);
        openScence = GameFinalData.Color3MatchSceneName;
        game = GameFinalData.LogGame3MatchType;
        // Same single endless branch as the pops button.
        switch (gamemodeInt)
        {
            case ApplicationModel.Gamemode.ENDLESS:
                gamemode = GameFinalData.LogEndLessMode;
                DualMatchEndlessChange();
                break;
        }
        playTime = ApplicationModel.DualMatchPlayTime;
        OpenGameScence();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
