/*
 * Runs a 6×6 tap-to-merge board. Tapping a same-coloured group of three or more pulls the group
 * into the tapped cube and sums its numbers; cubes above then drop into the gaps and new cubes
 * spawn. All board state lives in cubeDesps. After each change, ResetCubeArea,
 * SetCubeDespSiblingConMatrixIndex and SetCubeAllConMatrixIndex rebuild every cell's group in that
 * order, and then CheckGameOverOrLearn picks game over, a tutorial step or unlocked input. A cube
 * reaching 50 becomes a bomb that clears neighbours when merged. Lightning, magnet and
 * resurrection taps replace the normal merge through flags, and CameraTouch blocks taps while
 * DOTween animations run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Members such as gameover, isLearn, storeStarInfo, stageController, HideBanner and
/// ChangeBannerShow are not declared in this class and come from PlayController. Row 0 is the
/// bottom row: a slot's y grows with its row, and row + 1 is patched in the Top direction.
/// </summary>
public class CubesPlayManagerController : PlayController
{
    /// <summary>
    /// Source of every cube GameObject placed on the board; InitCubeDesp, LearnStepZero and
    /// InstanceCubeFill each take cubes from it and activate them.
    /// </summary>
    [SerializeField]
    CubePool cubePool;
    [SerializeField]
    private readonly GameObject gameArea;

    /// <summary>
    /// Label that shows "Combo x" plus the merge count after a bomb explodes; BumbCubeComboTween
    /// shows it, animates it and hides it again.
    /// </summary>
    [SerializeField]
    GameObject BumbCubeCombo;
    /// <summary>
    /// Banner that slides in when play resumes after resurrection and slides out once the resurrect
    /// tap has removed a cube.
    /// </summary>
    [SerializeField]
    GameObject ResurrectMethodBanner;

    /// <summary>
    /// Floating "+score" label for a bomb bonus; its local position is restored after every use.
    /// </summary>
    [SerializeField]
    GameObject cubeBombPopScore;

    /// <summary>
    /// Tutorial line whose CubesLeanLineController plays one animation per tutorial step; its x
    /// position is read by LearnStepThree.
    /// </summary>
    [SerializeField]
    GameObject learnLine;

    /// <summary>
    /// Tutorial panel whose LearnPannelController places, tweens and hides the pointing finger.
    /// </summary>
    [SerializeField]
    GameObject learnPanel;

    /// <summary>
    /// Magnet and lightning buttons, used only as targets for the finger during their prop
    /// tutorials.
    /// </summary>
    [SerializeField]
    protected GameObject magnetPropButton;
    [SerializeField]
    protected GameObject LightningPropButton;
    
    /// <summary>
    /// Board of cell descriptors indexed [row, col]. Each cell holds its cube object, Color,
    /// colorIndex, number, fixed slot _position, bomb flag, tutorial flag and conRowColList (the
    /// cells of its same-coloured group). RoateCubeDesps replaces the whole array, so a reference
    /// to the old array is stale afterwards.
    /// </summary>
    CubeDesp[,] cubeDesps = new CubeDesp[6,6];

    /// <summary>
    /// Index into ApplicationCubesModel.CubesSameList used by IsSameColor. It starts at 1 and
    /// resets to 1 because entry 0 is the one InitCubeDesp reads for the opening board.
    /// </summary>
    int CubesSameIndex = 1;
    public void OnDisable()
    {
        DisableFunc();
    }

    [SerializeField]
    GameObject gameoverPanel;

    /// <summary>
    /// Count of accepted normal merges, raised only in MergeFunc; in the rotate mode ResetCubeArea
    /// turns the board whenever it is a multiple of 5.
    /// </summary>
    int step;

    /// <summary>
    /// Also raised once per normal merge, but IsSameColor sets it back to 0 whenever it wraps
    /// CubesSameIndex back to 1.
    /// </summary>
    int dataStep;

    /// <summary>
    /// Input lock: while true, CheckTouch ignores taps and propUser_1 buys nothing. It is set when
    /// a merge, panel or animation starts, and cleared when the board is ready again, usually at
    /// the end of CheckGameOverOrLearn.
    /// </summary>
    bool CameraTouch;
    /// <summary>
    /// Prop that the purchase panel refers to: 1 is lightning, 2 is magnet, and propUser_close sets
    /// it back to 0.
    /// </summary>
    int propType;

    /// <summary>
    /// Opens the purchase panel for lightning without charging anything. It is ignored after game
    /// over, while either prop is armed, and also during the magnet tutorial.
    /// </summary>
    public void OnLightningPropBtnClick()
    {
        if (gameover || learnMagnetProp || useMagnetProp || useLightningProp){
            return ;
        }
        MusicController.PlaySoundByName("cube_prop_btn");
        propType = 1;
        propUserUI.SetActive(true);
    }

    /// <summary>
    /// Same as the lightning button but for propType 2, without the magnet-tutorial check; it also
    /// hides fanger when that object is set.
    /// </summary>
    public void OnMagnetPropBtnClick()
    {
        if (gameover || useMagnetProp || useLightningProp)
        {
            return;
        }
        MusicController.PlaySoundByName("cube_prop_btn");
        propType = 2;
        // fanger is optional, hence the null check before hiding it.
        if(fanger != null){
            fanger.SetActive(false);
        }
        propUserUI.SetActive(true);
    }
    /// <summary>
    /// Each flag arms the next tap in MergeFunc for its prop and is cleared in the completion
    /// callback of that prop's removal animation.
    /// </summary>
    bool useLightningProp;
    bool useMagnetProp;
    /// <summary>
    /// Set by ResurrectionBackGame so the next tap removes a single cube through
    /// ResurrectDestoryCube; cleared inside that method's animation callback.
    /// </summary>
    bool resurrectOption;
    /// <summary>
    /// True while the free tutorial use of that prop is pending. CheckGameOverOrLearn sets them;
    /// the prop's destroy method or PropLearnEffectCancel clears them.
    /// </summary>
    bool learnLightningProp;
    bool learnMagnetProp;
    /// <summary>
    /// Limit each prop tutorial to one offer per component instance, even if the player cancels; no
    /// method here resets them.
    /// </summary>
    int learnLightningPropTime = 0;
    int learnMagnetPropTime = 0;

    /// <summary>
    /// Arms the prop named by propType. During that prop's tutorial it is free, and the finger
    /// tween is stopped. Otherwise, with input unlocked, the cost is compared with
    /// ApplicationModel.StarNum: too few stars logs a failed click and opens the store, returning
    /// before the panel closes; enough stars logs, deducts the cost, counts the use and arms the
    /// prop. SetCubePatchesToZero collapses the group patches so single cubes show while a prop is
    /// armed.
    /// </summary>
    public void propUser_1() {
        if (propType == 1)
        {
            // The tutorial path neither checks CameraTouch nor touches StarNum.
            if (learnLightningProp)
            {
                useLightningProp = true;
                SetCubePatchesToZero();
                learnPanel.GetComponent<LearnPannelController>().KillLearnFingerTween();
            }
            else
            {
                // With input locked nothing is bought, but execution still reaches propUser_close
                // at the end and the panel closes.
                if (!CameraTouch)
                {
                    // Example with a cost of 50: StarNum 30 gives -20, so the store opens; StarNum
                    // 50 gives 0, so the purchase goes through and leaves 0 stars.
                    if (ApplicationModel.StarNum - ApplicationCubesModel.LightningPropCostStarNum < 0)
                    {
                        // This lightning branch sets CameraTouch before opening the store; the
                        // matching magnet branch below does not.
                        CameraTouch = true;
                        LogController.GamePropClick(ApplicationCubesModel.LightningPropCostStarNum, LogModel.Instance.propName.thunder, false);
                        OpenStore();
                        return;
                    }
                    else
                    {
                        LogController.GamePropClick(ApplicationCubesModel.LightningPropCostStarNum, LogModel.Instance.propName.thunder, true);
                        LogController.PropConsumeStarEvent(LogModel.Instance.propName.thunder, ApplicationCubesModel.LightningPropCostStarNum, GameFinalData.CubesSceneName);
                        ApplicationModel.StarNum -= ApplicationCubesModel.LightningPropCostStarNum;
                        ApplicationCubesModel.LightningPropUseTime++;
                        useLightningProp = true;
                        SetCubePatchesToZero();
                    }

                }
            }
        }
        else if (propType == 2) {
            if (learnMagnetProp)
            {
                useMagnetProp = true;
                SetCubePatchesToZero();
                learnPanel.GetComponent<LearnPannelController>().KillLearnFingerTween();
            }
            else
            {
                if (!CameraTouch)
                {
                    if (ApplicationModel.StarNum - ApplicationCubesModel.MagnetPropCostStarNum < 0)
                    {
                        LogController.GamePropClick(ApplicationCubesModel.MagnetPropCostStarNum, LogModel.Instance.propName.magnet, false);
                        OpenStore();
                        return;
                    }
                    else
                    {
                        LogController.GamePropClick(ApplicationCubesModel.MagnetPropCostStarNum, LogModel.Instance.propName.magnet, true);
                        LogController.PropConsumeStarEvent(LogModel.Instance.propName.magnet, ApplicationCubesModel.MagnetPropCostStarNum, GameFinalData.CubesSceneName);
                        ApplicationModel.StarNum -= ApplicationCubesModel.MagnetPropCostStarNum;
                        ApplicationCubesModel.MagnetPropUseTime++;
                        useMagnetProp = true;
                        SetCubePatchesToZero();
                    }
                   
                }
            }
        }
        // Reached on every path except the two store-opening returns, which leave the panel open.
        propUser_close();
    }
    /// <summary>
    /// Requests a rewarded video and passes this GameObject's name and the method name
    /// "CallBack_PropUserUI" as strings, so renaming either one breaks the reward callback.
    /// </summary>
    public void propUser_2() {
        //看?告
        ADS.Instance.showVideoADS(this.gameObject.name, "CallBack_PropUserUI", "2");

    }
    /// <summary>
    /// learnlineUI is shown only once by propUser_close; propUserUI is the purchase panel that the
    /// prop buttons open.
    /// </summary>
    public GameObject learnlineUI;
    public GameObject propUserUI;
    public GameObject fanger;
    /// <summary>
    /// Arms the prop for free after a rewarded video. The star cost is still passed to the logging
    /// calls, but StarNum is left unchanged.
    /// </summary>
    public void CallBack_PropUserUI(string msg) {
        // Any message other than exactly "success", including null, returns early and leaves the
        // panel open with propType unchanged.
        if (msg == null || "success" != msg)
        {
            return;
        }
        Debug.Log("--------------CallBack_PropUserUI---------------propType:" + propType);
        if (propType == 1)
        {
            LogController.GamePropClick(ApplicationCubesModel.LightningPropCostStarNum, LogModel.Instance.propName.thunder, true);
            LogController.PropConsumeStarEvent(LogModel.Instance.propName.thunder, ApplicationCubesModel.LightningPropCostStarNum, GameFinalData.CubesSceneName);
            ApplicationCubesModel.LightningPropUseTime++;
            useLightningProp = true;
            SetCubePatchesToZero();
        }
        else if (propType == 2)
        {
            LogController.GamePropClick(ApplicationCubesModel.MagnetPropCostStarNum, LogModel.Instance.propName.magnet, true);
            LogController.PropConsumeStarEvent(LogModel.Instance.propName.magnet, ApplicationCubesModel.MagnetPropCostStarNum, GameFinalData.CubesSceneName);
            ApplicationCubesModel.MagnetPropUseTime++;
            useMagnetProp = true;
            SetCubePatchesToZero();
        }
        propUser_close();
    }
    /// <summary>
    /// Closes the purchase panel and clears propType, so a later callback without a new button
    /// press arms nothing.
    /// </summary>
    public void propUser_close()
    {
        if (propUserUI != null)
        {
            propUserUI.SetActive(false);
        }
        propType = 0;
        // The PlayerPrefs key isFirstlearnlineUI turns 1 on first use, so learnlineUI appears once
        // per installation rather than once per game.
        if (PlayerPrefs.GetInt("isFirstlearnlineUI", 0) == 0)
        {
            learnlineUI.SetActive(true);
            PlayerPrefs.SetInt("isFirstlearnlineUI", 1);
        }
    }
    /// <summary>
    /// Opens the store only outside game over and outside the tutorial; the click is logged before
    /// the sound plays.
    /// </summary>
    public void OnStarInfoClick()
    {
        if (!gameover&&!isLearn)
        {
            LogController.GameStarClick();
            MusicController.PlaySoundByName("button");
            OpenStore();
        }
    }

    /// <summary>
    /// Sets ApplicationModel.playCubesGame, shows the store panel and hides the banner; CameraTouch
    /// is left as it is.
    /// </summary>
    void OpenStore()
    {
        ApplicationModel.playCubesGame = true;
        storeStarInfo.SetActive(true);
        HideBanner();
    }
    /// <summary>
    /// Collapses every cube's group patches without a sequence, so no caller can wait for it; cells
    /// whose cube is null are skipped.
    /// </summary>
    public void SetCubePatchesToZero(){
        for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++){
            for (int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                var currCubDesp = cubeDesps[rowIndex, colIndex];
                if (currCubDesp.cube != null){
                    currCubDesp.cube.GetComponent<CubeController>().PatchesToZeroPosition(null); 
                }
            }
        }
    }

    //開啟暫停面板
    public override void PauseFun()
    {
        // Pausing here only locks taps; the caller shows the panel, and unlocking happens
        // elsewhere, for example in BackGameOption.
        CameraTouch = true;
    }

    /// <summary>
    /// Ignored after game over or during the tutorial. The panel's first child grows from scale 0
    /// to 1 over 0.3 s, and the banner is hidden only after that tween ends.
    /// </summary>
    public void OnPauseGameBtnClick()
    {
        if (!gameover && !isLearn)
        {
            MusicController.PlaySoundByName("button");
            LogController.GamePauseClick();
            PauseFun();
            PauseGame.SetActive(true);
            // Scale is set to zero before DOScale so the pop starts from nothing even if the panel
            // was left enlarged last time.
            PauseGame.transform.GetChild(0).localScale = Vector3.zero;
            PauseGame.transform.GetChild(0).DOScale(1, 0.3f).OnComplete(() => {

                HideBanner();
            });

        }
    }

    /// <summary>
    /// When OnEnable showed an interstitial, the board is built here once the ad closes.
    /// </summary>
    public override void InterAdClose(object sender, System.EventArgs args)
    {
        base.InterAdClose(sender, args);
        StartCoroutine(WaitInitGame());
    }

    /// <summary>
    /// Prepares a new session: the game-over guard and score are reset and logging objects are
    /// created. When ShowInter returns false, WaitInitGame starts at once; otherwise this method
    /// leaves it to InterAdClose.
    /// </summary>
    public override void OnEnable()
    {
        // Cleared before base.OnEnable so GameOverAnimation can play again in the new session.
        animationgameover = false;
        base.OnEnable();
        ApplicationModel.Score = 0;

        LogController.InstantiateLogAndAdObject();

        OnEnableFunc();
        // CubesPlayTime is handed to ShowInter, which decides whether an interstitial is shown
        // first.
        if (!ShowInter(ApplicationModel.CubesPlayTime))
        {
            StartCoroutine(WaitInitGame());
        }
    }

    /// <summary>
    /// Resets the model, waits one frame, then plays the intro sequence and only then fills the
    /// board. In endless mode with CubesLearnStep up to 3, the tutorial restarts on its fixed
    /// layout. Otherwise a random board is dealt. GameInEff then drops the cubes in and starts the
    /// first evaluation.
    /// </summary>
    IEnumerator WaitInitGame()
    {
        ApplicationCubesModel.startGameInit();
        // One-frame yield between startGameInit and the intro setup.
        yield return null;
        Sequence t = DOTween.Sequence();
        gameInAniController.SetOriInfo();
        gameInAniController.SetPosGameObject();
        gameInAniController.GameInAni(t);
        t.OnComplete(() => {

            if (ApplicationCubesModel.CurrentModel == CubeFinalData.ModelEndlessName && ApplicationCubesModel.CubesLearnStep <= 3)
            {
                LearnStepZero();
            }
            else
            {
                // Steps 5 and 7 refer to a highlighted group on the previous board; the fresh
                // random board has none, so they fall back to 4 and 6 and LearnStepFour or
                // LearnStepSix searches again.
                if (ApplicationCubesModel.CubesLearnStep == 5) {
                    ApplicationCubesModel.CubesLearnStep = 4;
                }
                if (ApplicationCubesModel.CubesLearnStep == 7)
                {
                    ApplicationCubesModel.CubesLearnStep = 6;
                }
                InitCubeDesp();
                ChangeBannerShow();
            }
            GameInEff();
        });
        
    }

    /// <summary>
    /// Tweens every cube from its raised spawn point to _position over 0.2 s, delayed 0.07 s per
    /// row. Row 5 therefore ends last, at 0.55 s; for example, row 3 moves from 0.21 s to 0.41 s.
    /// Only that final row's last tween records preStageSinceTime and starts the first link
    /// building and evaluation.
    /// </summary>
    void GameInEff()
    {
        int rowCount = cubeDesps.GetLength(0);
        for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
        {
            Tween t = DOTween.Sequence();
            for (int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                CubeDesp desp = cubeDesps[rowIndex, colIndex];
                GameObject cube = desp.cube;
                // t is overwritten for each column, so it ends up holding the row's last tween;
                // the callback below hangs on that one tween only.
                t = cube.transform.DOLocalMove(desp._position, 0.2f).SetDelay(0.07f * rowIndex);
            }
            // Every tween has the same duration and the top row has the largest delay, so this
            // callback fires after all cubes have landed.
            if (rowIndex == rowCount - 1)
            {
                t.OnComplete(() =>
                {
                    ApplicationModel.preStageSinceTime = Time.timeSinceLevelLoad;
                    SetCubeDespSiblingConMatrixIndex();
                    SetCubeAllConMatrixIndex();
                });
            }
        }
    }



    /// <summary>
    /// The store panel is switched on once with its left offset set to 10000 units; Timer switches
    /// it off again 0.5 s after Start.
    /// </summary>
    private void Awake()
    {
        storeStarInfo.SetActive(true);
        storeStarInfo.transform.GetComponent<RectTransform>().offsetMin = new Vector2(10000f, 0);

    }
    // Start is called before the first frame update
    void Start()
    {
        Invoke("Timer", 0.5f);
    }
    /// <summary>
    /// Runs once through Invoke from Start and only deactivates storeStarInfo; the log line is
    /// informational.
    /// </summary>
    private void Timer()
    {

        Debug.Log(string.Format("Timer3 is up !!! time=${0}", Time.time));
        storeStarInfo.SetActive(false);
    }

    /// <summary>
    /// Deals a random board from the bottom row up and, within a row, from left to right, so the
    /// left and lower neighbours already exist when a cell copies from them. Rows 0 and 1 are fully
    /// random. Each cube starts above its slot, and links are added only after GameInEff has
    /// dropped the cubes in.
    /// </summary>
    public void InitCubeDesp()
    {
        float cubeTotalWidth = CubeFinalData.CubeWidth + CubeFinalData.CubeDis;
        for(int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
        {
            float py = CubeFinalData.ZeroCubePosY + cubeTotalWidth * rowIndex;
            for(int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                // Integer Random.Range excludes its upper bound, so the last ColorStr entry, which
                // bomb cubes receive, is never dealt here; with five entries, indexes 0 to 3 are
                // drawn.
                int colorIndex = UnityEngine.Random.Range(0, CubeFinalData.ColorStr.Count - 1);
                Color _color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[colorIndex]);
                // From row 2 up, each cell draws rate from 1 to 100 and a direction of 0 (left) or
                // 1 (below).
                if (rowIndex > 1)
                {
                    int rate = UnityEngine.Random.Range(1,101);
                    int sameDir = UnityEngine.Random.Range(0,2);
                    
                    //col 優先
                    if(sameDir == 0 && colIndex > 0  && rate > 0)
                    {

                        // Strict comparison: with samePerCent 40, rates 1 to 39 copy the left
                        // neighbour, 39 of 100 values. colIndex > 0 keeps column 0 from looking
                        // left.
                        if(rate < ApplicationCubesModel.CubesSameList[0].samePerCent)
                        {
                            //相同
                            _color = cubeDesps[rowIndex, colIndex - 1]._color;
                            colorIndex = cubeDesps[rowIndex, colIndex - 1].colorIndex;
                        }
                    }
                    //row
                    if (sameDir == 1 && rate < 80)
                    {
                        // Rate below 80, 79 of 100 values, copies the lower cell. Both checks can
                        // run for one cell only when sameDir is 1, so a cell copies at most one
                        // neighbour.
                        _color = cubeDesps[rowIndex - 1, colIndex]._color;
                        colorIndex = cubeDesps[rowIndex - 1, colIndex].colorIndex;
                    }

                }
                Vector3 position = new Vector3(CubeFinalData.ZeroCubePosX + cubeTotalWidth * colIndex, py, 0);
                
                GameObject cube = cubePool.GetPooledObject();
                cube.SetActive(true);
                // The cube is placed one board height (six cell pitches) minus 1 unit above its
                // slot; desp._position keeps the real slot for GameInEff to move it to.
                cube.transform.localPosition = new Vector3(position.x, position.y + (cubeTotalWidth * cubeDesps.GetLength(0)) - 1, position.z);
                CubeController ctl = cube.GetComponent<CubeController>();
                ctl.SetCubeSpriteColor(_color);
                ctl.SetRowCol(rowIndex, colIndex);

                // Every dealt cube starts at num 1 with a group list holding only its own cell.
                CubeDesp desp = new CubeDesp(rowIndex, colIndex, cube, _color, 1, position, colorIndex);
                desp.conRowColList = new  List<RowCol>{ new RowCol(rowIndex, colIndex) };

                cubeDesps[rowIndex, colIndex] = desp;
            }
        }
    }

    /// <summary>
    /// Builds the fixed tutorial board. Every cell gets colour index 1 except the listed colour-0
    /// and colour-2 cells. CubesLearnStep becomes 1 and isLearn is set, so the first
    /// CheckGameOverOrLearn calls LearnStepOne. Colours are assigned by index, so ColorStr must
    /// hold at least three entries.
    /// </summary>
    public void LearnStepZero()
    {
        float cubeTotalWidth = CubeFinalData.CubeWidth + CubeFinalData.CubeDis;

        LogController.GameTutorial(0);

        isLearn = true;
        //記錄第一步教?
        ApplicationCubesModel.CubesLearnStep = 1;
        for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
        {
            float py = CubeFinalData.ZeroCubePosY + cubeTotalWidth * rowIndex;
            for (int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                bool learnOption = false;
                int colorIndex = 1;
                Color _color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[1]);
                // The seven-cell colour-0 block at rows 0–1, columns 0–2 plus (2,1): these are the
                // only cells that get learnOption and ChangeSortOrderMultiple, and they form the
                // first group the player must tap.
                if((rowIndex == 0 && colIndex == 0 )|| (rowIndex == 0 && colIndex == 1 )|| (rowIndex == 0 && colIndex == 2 )
                    || (rowIndex == 1 && colIndex == 0 )|| (rowIndex == 1 && colIndex == 1 )|| (rowIndex == 1 && colIndex == 2 )
                    || (rowIndex == 2 && colIndex == 1))
                {
                    _color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[0]);
                    colorIndex = 0;
                    learnOption = true;
                }
                // Further colour-0 cells, none of them adjacent to the marked block, so the
                // block's group stays at exactly seven cells.
                if ((rowIndex == 4 && colIndex == 0 )|| (rowIndex == 4 && colIndex == 2) || (rowIndex == 5 && colIndex == 2)
                    || (rowIndex == 2 && colIndex == 4) || (rowIndex == 3 && colIndex == 4) || (rowIndex == 3 && colIndex == 5)
                    || (rowIndex == 4 && colIndex == 5))
                {
                    _color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[0]);
                    colorIndex = 0;
                }
                // Colour-2 cells: a 2×2 block at rows 2–3, columns 2–3 and a pair at (5,0) and
                // (5,1).
                if ((rowIndex == 2 && colIndex == 2) || (rowIndex == 2 && colIndex == 3) || (rowIndex == 3 && colIndex == 2)
                       || (rowIndex == 3 && colIndex == 3) || (rowIndex == 5 && colIndex == 0) || (rowIndex == 5 && colIndex == 1))
                {
                    _color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[2]);
                    colorIndex = 2;
                }
                Vector3 position = new Vector3(CubeFinalData.ZeroCubePosX + cubeTotalWidth * colIndex, py, 0);
                GameObject cube = cubePool.GetPooledObject();
                cube.SetActive(true);
                cube.transform.localPosition = position;
                cube.transform.localPosition = new Vector3(position.x, position.y + (cubeTotalWidth * cubeDesps.GetLength(0)) - 1, position.z);

                CubeController ctl = cube.GetComponent<CubeController>();
                ctl.SetCubeSpriteColor(_color);
                ctl.SetRowCol(rowIndex, colIndex);

                CubeDesp desp = new CubeDesp(rowIndex, colIndex, cube, _color, 1, position, colorIndex);
                // learnOption is what MergeFunc checks at steps 1 to 3 to reject taps on any other
                // cube.
                if (learnOption)
                {
                    desp.learnOption = true;
                    cube.GetComponent<CubeController>().ChangeSortOrderMultiple();
                }
                desp.conRowColList = new List<RowCol> { new RowCol(rowIndex, colIndex) };
                cubeDesps[rowIndex, colIndex] = desp;
            }
        }
        LogController.GameTutorial(1);
    }

    /// <summary>
    /// Links (row, col) with one neighbour when the neighbour lies inside the grid, is not listed
    /// yet and has an equal Color. The link is written into both cells' lists, so after the four
    /// calls per cell each list holds the cell plus its direct same-coloured neighbours.
    /// </summary>
    public void SetConMatrixIndex(int row, int col, int nextRow, int nextCol)
    {
        if (nextRow >= 0 && nextCol >= 0 && nextRow <= cubeDesps.GetLength(0) - 1 && nextCol <= cubeDesps.GetLength(1) - 1)
        {
            var currCubDesp = cubeDesps[row, col];
            Color convarColor = currCubDesp._color;

            // Contains with a freshly built RowCol works only because RowCol is compared by its
            // row and col values.
            if (!currCubDesp.conRowColList.Contains(new RowCol(nextRow, nextCol)))
            {
                
                // Links compare Color values, while MagnetDestoryCube and the fill code compare
                // colorIndex.
                if (cubeDesps[nextRow, nextCol]._color == convarColor)
                {
                    currCubDesp.conRowColList.Add(new RowCol(nextRow, nextCol));
                    cubeDesps[nextRow, nextCol].conRowColList.Add(new RowCol(row, col));
                    cubeDesps[row, col] = currCubDesp;
                }
                
            }
        }
    }

    //currrow,currcol 匹配有相鄰的 row(-1,+1) ,col(-1,+1)
    public void SetCubeDespSiblingConMatrixIndex()
    {
        // Edge cells pass -1 or 6 as neighbour indexes here; SetConMatrixIndex drops those calls.
        for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
        {
            for(int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                SetConMatrixIndex(rowIndex, colIndex, rowIndex + 1 , colIndex);
                SetConMatrixIndex(rowIndex, colIndex, rowIndex - 1, colIndex);
                SetConMatrixIndex(rowIndex, colIndex, rowIndex, colIndex + 1);
                SetConMatrixIndex(rowIndex, colIndex, rowIndex, colIndex - 1);
                
            }

        }
    }

    //再串聯
    //檢查備相連接的cube是否有二個以上，且檢查不是獨立個體
    public void SetCubeAllConMatrixIndex()
    {
        // Grows each cell's list from its direct neighbours to its whole group and queues the
        // patch tweens for every group of three or more into CubesPatchSeq. gameOver stays true
        // only if no such group exists. isSingeConArea stays true while every such group shares a
        // cell with the first one found. Both flags go to CheckGameOverOrLearn when CubesPatchSeq
        // completes. During tutorial step 2, input is locked first.
        if(ApplicationCubesModel.CubesLearnStep == 2)
        {
            CameraTouch = true; 
        }

        bool gameOver = true;
        List<RowCol> oldConRowColList = new List<RowCol>();
        int combineCount = 0;
        bool isSingeConArea = true;

        Sequence CubesPatchSeq = DOTween.Sequence();
        for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
        {
            
            for (int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                List<RowCol> currCombineRowCol = new List<RowCol>();
                var currCubDesp = cubeDesps[rowIndex, colIndex];
                var conRowColList = currCubDesp.conRowColList;
                // A cell whose list holds only itself has no same-coloured neighbour, so it cannot
                // belong to a group of three.
                if(conRowColList.Count <= 1)
                {
                    continue;
                }
                
                //串連延伸時主要是要找到相同顏色連結cube，並延伸到同一個List
                foreach (var item in conRowColList)
                {
                    int row = item.row;
                    int col = item.col;
                    // Example: (0,0) linked to (0,1), which is linked to (0,2). Walking (0,1)'s
                    // list adds (0,0), (0,1) and then (0,2) through the recursion, so (0,0)'s list
                    // ends as (0,0), (0,1), (0,2).
                    if(rowIndex != row || colIndex != col )
                    {
                        currCombineRowCol = SetConRolColAll(rowIndex, colIndex, row, col, currCombineRowCol);
                    }
                }

                // The walk can return the cell itself; the Contains check keeps it from being
                // listed twice.
                foreach (RowCol currC in currCombineRowCol)
                {
                    //check curr combine is exit ,不存在回串聯表
                    if (!conRowColList.Contains(currC))
                    {
                        conRowColList.Add(currC);
                    }
                }

                //>3 ，數值為大於自己+連接數 Cube
                if (conRowColList.Count > 2)
                {
                    // Count includes the cell itself, so 3 or more means a mergeable group; a pair
                    // gives 2 and is ignored. Every member of the group runs this, so each one
                    // stretches its own patches.
                    gameOver = false;
                    ExtendConCubePatch(conRowColList, rowIndex, colIndex, currCubDesp, CubesPatchSeq);
                    //檢查獨立區塊
                    if (isSingeConArea)
                    {
                        // The first qualifying list becomes the reference; each later qualifying
                        // list must share at least one cell with it, or the board holds more than
                        // one separate group.
                        if (combineCount == 0)
                        {
                            // Kept by reference; cells of the same group end with equal lists, so
                            // later members of that group always intersect.
                            oldConRowColList = conRowColList;
                            combineCount++;
                        }
                        else
                        {
                            // Intersect relies on RowCol equality by row and col, as Contains does
                            // above.
                            int intersectCount = oldConRowColList.Intersect(conRowColList).Count<RowCol>();
                            if (intersectCount <= 0)
                            {
                                isSingeConArea = false;
                            }
                        }
                    }

                }
                // The list was grown in place, and it is written back onto the cell explicitly.
                cubeDesps[rowIndex, colIndex].conRowColList = conRowColList;
            }
        }

        // CheckGameOverOrLearn is called only from this completion callback, so the decision waits
        // for the patch tweens joined above.
        CubesPatchSeq.OnComplete(()=>{
            CheckGameOverOrLearn(gameOver, isSingeConArea);
        });
    }

    /// <summary>
    /// Moves the tutorial finger to the given prop button's world position.
    /// </summary>
    public void ChangeLearnFingerLittle(GameObject button)
    {
        learnPanel.GetComponent<LearnPannelController>().PropFingerLearnTween(button.transform.position);
    }

    /// <summary>
    /// Turns off the button Canvas's overrideSorting.
    /// </summary>
    public void LearnButtonCompeleteOption(GameObject button)
    {
        button.GetComponent<Canvas>().overrideSorting = false;
    }
    /// <summary>
    /// Decides what follows an evaluation. No group at all leads to resurrection, and outside
    /// endless mode input simply unlocks. In endless mode, tutorial steps 1 to 5 each hand off to
    /// their own method and return. From step 6 on, when only one separate group remains, the
    /// magnet tutorial is offered, or else the lightning one; each is offered at most once per
    /// instance and only until its persistent flag is set.
    /// </summary>
    public void CheckGameOverOrLearn(bool gameOver, bool isSingeConArea){
        //gameover
        if(gameOver){
            ResurrectionFunc();
        }else{
            // The tutorial steps apply only in endless mode; every other mode just unlocks input
            // once groups exist.
            if (ApplicationCubesModel.CurrentModel != CubeFinalData.ModelEndlessName){
                CameraTouch = false;
                return;
            }
            if (ApplicationCubesModel.CubesLearnStep == 1)
            {
                LearnStepOne();
                return;
            }
            
            if (ApplicationCubesModel.CubesLearnStep == 2)
            {
                CameraTouch = true;
                LearnStepTwo();
                return;
            }

            if (ApplicationCubesModel.CubesLearnStep == 3)
            {
                
                LearnStepThree();
                return;
            }

            //看是否有大於等於50 
            if (ApplicationCubesModel.CubesLearnStep == 4)
            {
                LearnStepFour();
                return;
            }

            if (ApplicationCubesModel.CubesLearnStep == 5)
            {
                LearnStepFive();
                return;
            }

            if(ApplicationCubesModel.CubesLearnStep == 6)
            {
                // LearnStepSix returns isLearn. When it has just highlighted a bomb group that is
                // true and this call ends; otherwise the prop-tutorial check below runs in the
                // same call.
                if(LearnStepSix()){
                    return;
                }
            }
            
            //看有沒有50以上合成
            if (ApplicationCubesModel.CubesLearnStep >= 6)
            {
                // Several separate groups: input unlocks and no prop tutorial is offered.
                if (!isSingeConArea){
                    
                    CameraTouch = false;
                }
                else
                {
                    
                    // learnMagnetPropTime keeps this to one offer per instance.
                    // ApplicationCubesModel.LearnMagnetProp is set once the prop has been used in
                    // its tutorial, which stops later offers entirely. Lightning is offered only
                    // when the magnet branch does not fire.
                    if (!ApplicationCubesModel.LearnMagnetProp && learnMagnetPropTime < 1)
                    {
                        learnMagnetProp = true;
                        learnMagnetPropTime += 1;
                        ChangeLearnFingerLittle(magnetPropButton);
                        //教??道具引?埋?讓??
                        LogController.GamePropTutorialBegin(LogModel.Instance.propName.magnet);
                    }
                    else if (!ApplicationCubesModel.LearnLightningProp && learnLightningPropTime < 1)
                    {
                        learnLightningProp = true;
                        learnLightningPropTime += 1;
                        ChangeLearnFingerLittle(LightningPropButton);
                        //教??道具引?埋?讓??
                        LogController.GamePropTutorialBegin(LogModel.Instance.propName.thunder);
                    }
                    CameraTouch = false;
                }
            }
            else
            {
                CameraTouch = false;
            }
        }
    }

    /// <summary>
    /// Clears both pending prop tutorials after the base handling, so the next tap merges normally
    /// and the lightning button works again.
    /// </summary>
    public override void PropLearnEffectCancel() {
        base.PropLearnEffectCancel();
        learnLightningProp = false;
        learnMagnetProp = false;
    }


    /// <summary>
    /// Guard so GameOverAnimation runs once per enable; OnEnable clears it.
    /// </summary>
    bool animationgameover = false;
    /// <summary>
    /// Marks the game over, plays GameOverCubeTween on every cell that still holds a cube, and
    /// shows gameoverPanel after a fixed 1.782 s interval rather than after the cube tweens report
    /// completion.
    /// </summary>
    public override void GameOverAnimation()
    {
        if (animationgameover)
        {
            return;
        }
        animationgameover = true;
        gameover = true;

        for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
        {
            for (int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                CubeDesp desp = cubeDesps[rowIndex, colIndex];
                GameObject cube = desp.cube;
                if (cube)
                {
                    cube.GetComponent<CubeController>().GameOverCubeTween(10,12);
                }
            }
        }
        // The panel timing is fixed by this interval, independent of how long the cube tweens
        // take.
        Sequence gameoverSeq = DOTween.Sequence().AppendInterval(1.7820001f);
        gameoverSeq.OnComplete(() =>
        {
            gameoverPanel.SetActive(true);
        });
    }

    /// <summary>
    /// Entered when no group of three remains. It locks input, hides the banner and the tutorial
    /// finger, and opens the Resurrection panel 0.5 s later. gameover stays true until
    /// ResurrectionBackGame clears it.
    /// </summary>
    public void ResurrectionFunc()
    {
        gameover = true;
        // addStar is zeroed as soon as the board is found stuck.
        ApplicationModel.addStar = 0;
        CameraTouch = true;    
        HideBanner();
        MusicController.PlaySoundByName("cube_game_over_pop_resu");
        //關閉教?
        learnPanel.GetComponent<LearnPannelController>().fingerlittleunable = true;
        learnPanel.GetComponent<LearnPannelController>().learnFingerLittle.SetActive(false);
        Sequence resurrectSeq = DOTween.Sequence().AppendInterval(0.5f);
        resurrectSeq.OnComplete(() =>
        {
           Resurrection.SetActive(true);
        });
        
    }

    /// <summary>
    /// Ends the guided merges: every cell loses its sort order and learnOption, CubesLearnStep
    /// becomes 6 and taps are unlocked. The banner returns only after the learn line's tween for
    /// this step ends.
    /// </summary>
    public void LearnStepFive()
    {
        ApplicationCubesModel.CubesLearnStep = 6;

        for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
        {
            for(int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                cubeDesps[rowIndex, colIndex].cube.GetComponent<CubeController>().ChangeSortOrderToOri();
                cubeDesps[rowIndex, colIndex].learnOption = false;
            }
        }
        isLearn = false;
        learnLine.GetComponent<CubesLeanLineController>().LearnStepFive().OnComplete(()=>{
            ChangeBannerShow();
        });
        CameraTouch = false;

        
        LogController.GameTutorial(6);
    }

    /// <summary>
    /// Searches row by row for a bomb cell in a group of three or more. The first one found moves
    /// the tutorial to step 7: its group is highlighted with learnOption and
    /// ChangeSortOrderMultiple, and the finger points at the bomb. Cells visited on the way lose
    /// learnOption. With no match, the step stays at 6 and the search repeats after the next
    /// evaluation.
    /// </summary>
    public bool LearnStepSix()
    {   
        bool isStep7 = false;
        for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
        {
            // break only leaves the inner loop, so isStep7 stops the outer one.
            if (isStep7)
            {
                break;
            }

            for (int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                List<RowCol> currCombineRowCol = cubeDesps[rowIndex, colIndex].conRowColList;
                cubeDesps[rowIndex, colIndex].learnOption = false;
                // The list belongs to the bomb cell and, after evaluation, holds its whole group
                // including itself.
                if (cubeDesps[rowIndex, colIndex].bombCube && currCombineRowCol.Count > 2)
                {   
                    HideBanner();
                    ApplicationCubesModel.CubesLearnStep = 7;
                    Vector3 finalPos = cubeDesps[rowIndex, colIndex]._position;
                    foreach (RowCol currC in currCombineRowCol)
                    {
                        var r = currC.row;
                        var c = currC.col;

                        cubeDesps[r, c].learnOption = true;
                        cubeDesps[r, c].cube.GetComponent<CubeController>().ChangeSortOrderMultiple();
                    }
                    isLearn = true;
                    learnLine.GetComponent<CubesLeanLineController>().LearnStepSix();
                    learnPanel.GetComponent<LearnPannelController>().LearnNewUserLearnFingerStartOption(finalPos + CubeFinalData.moveLearnFingerPos);
                    LogController.GameTutorial(7);
                    isStep7 = true;
                    break;
                }
            }
        }

        CameraTouch = false;
        return isLearn;

    }
    //剛開始時的第一步腳本
    public void LearnStepOne()
    {
        // Step 1 to 2: shows the learn line and puts the finger on (0,1), inside the marked block;
        // MergeFunc still rejects taps on cells without learnOption at this step.
        LogController.GameTutorial(2);
        learnLine.SetActive(true);
        ApplicationCubesModel.CubesLearnStep = 2;
        Vector3 finalPos = cubeDesps[0, 1]._position;
    
        learnPanel.GetComponent<LearnPannelController>().LearnNewUserLearnFingerStartOption(finalPos + CubeFinalData.moveLearnFingerPos);
        learnLine.GetComponent<CubesLeanLineController>().LearnStepOne();
        
        CameraTouch = false;
    }

    /// <summary>
    /// Step 2 to 3: highlights the second scripted area, rows 0–1 of columns 3–5 plus (2,5), clears
    /// every other cell's highlight and puts the finger on (0,4).
    /// </summary>
    public void LearnStepTwo(){
        LogController.GameTutorial(3);
        
        ApplicationCubesModel.CubesLearnStep = 3;

        for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
        {
            for (int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                // The same seven positions are highlighted regardless of the colours that fell
                // into them after the first merge.
                if((rowIndex == 0 && colIndex == 3)|| (rowIndex == 0 && colIndex == 4)|| (rowIndex == 0 && colIndex == 5)
                   || (rowIndex == 1 && colIndex == 3)|| (rowIndex == 1 && colIndex == 4)|| (rowIndex == 1 && colIndex == 5)
                   || (rowIndex == 2 && colIndex == 5)){
                    cubeDesps[rowIndex, colIndex].cube.GetComponent<CubeController>().ChangeSortOrderMultiple();
                    cubeDesps[rowIndex, colIndex].learnOption = true;
                }
                else
                {
                    cubeDesps[rowIndex, colIndex].cube.GetComponent<CubeController>().ChangeSortOrderToOri();
                    cubeDesps[rowIndex, colIndex].learnOption = false;
                }

            }
        }
        isLearn = true;
        learnPanel.GetComponent<LearnPannelController>().LearnNewUserLearnFingerStartOption(cubeDesps[0,4]._position + CubeFinalData.moveLearnFingerPos);
        learnLine.GetComponent<CubesLeanLineController>().LearnStepTwo();
        CameraTouch = false;
    }

    /// <summary>
    /// Step 3 to 4. Only when the learn line sits at world x 0 are highlights cleared, the line
    /// animated away and isLearn ended; otherwise only the step number changes and input unlocks.
    /// </summary>
    public void LearnStepThree(){
        LogController.GameTutorial(4);
        ApplicationCubesModel.CubesLearnStep = 4;
        // Exact float comparison against 0 on the line's world position.
        if(learnLine.transform.position.x == 0)
        {
            for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
            {
                for (int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
                {
                    cubeDesps[rowIndex, colIndex].cube.GetComponent<CubeController>().ChangeSortOrderToOri();
                    cubeDesps[rowIndex, colIndex].learnOption = false;
                }
            }
            learnLine.GetComponent<CubesLeanLineController>().LearnStepThree().OnComplete(() => {
                ChangeBannerShow();
            });
            isLearn = false;
        }
        CameraTouch = false;
    }

    /// <summary>
    /// Looks for a non-bomb cell whose group's numbers add up to 50 or more, the total at which
    /// MergeEndSetCubeDespToBompCube turns the merged cube into a bomb. The first match moves to
    /// step 5, highlights the group and points the finger at that cell. With no match, the step
    /// stays at 4 and is checked again after the next evaluation.
    /// </summary>
    public void LearnStepFour()
    {
        bool isStep5 = false;
        for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
        {
            if (isStep5)
            {
                break;
            }

            for(int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                if (cubeDesps[rowIndex, colIndex].bombCube)
                {
                    continue;
                }
                List<RowCol> currCombineRowCol = cubeDesps[rowIndex, colIndex].conRowColList;
                // The list includes the cell itself, so 3 means a mergeable group.
                if(currCombineRowCol.Count >= 3)
                {   
                    // Sum starts with the cell's own num, and the loop skips it below. Example:
                    // numbers 20, 20 and 15 total 55 and are chosen; 20, 20 and 5 total 45 and are
                    // skipped.
                    int totalNum = cubeDesps[rowIndex, colIndex].num;
                    cubeDesps[rowIndex, colIndex].learnOption = false;
                    foreach (RowCol currC in currCombineRowCol)
                    {
                        var r = currC.row;
                        var c = currC.col;
                        if(r != rowIndex || c != colIndex)
                        {
                            totalNum += cubeDesps[r, c].num;
                        }      
                    }
                    // The banner is hidden and isLearn set, so the merge steps of MergeFunc again
                    // accept only highlighted cells.
                    if(totalNum >= 50){
                        HideBanner();
                        LogController.GameTutorial(5);
                        ApplicationCubesModel.CubesLearnStep = 5;
                        Vector3 finalPos = cubeDesps[rowIndex, colIndex]._position;
                        foreach (RowCol currC in currCombineRowCol)
                        {
                            var r = currC.row;
                            var c = currC.col;

                            cubeDesps[r, c].learnOption = true;
                            cubeDesps[r, c].cube.GetComponent<CubeController>().ChangeSortOrderMultiple();
                        }
                        isLearn = true;
                        learnLine.GetComponent<CubesLeanLineController>().LearnStepFour();
                        learnPanel.GetComponent<LearnPannelController>().LearnNewUserLearnFingerStartOption(finalPos + CubeFinalData.moveLearnFingerPos);
                        isStep5 = true;
                        break;
                    }
                }
            }
        }
        CameraTouch = false;
    }

    /// <summary>
    /// After a stage panel closes, the board turns a quarter turn and is re-evaluated.
    /// </summary>
    public override void PassStageBackGameOption()//pass stage or fail stage
    {
        RoateCubeDesps();
    }

    /// <summary>
    /// Returns from the resurrect panel: replays the intro on a throwaway sequence, ends game over,
    /// unlocks taps and sets resurrectOption so the next tapped cube is removed instead of merged.
    /// </summary>
    public override void ResurrectionBackGame()
    {
        gameInAniController.GameInAni(DOTween.Sequence());
        gameover = false;
        resurrectOption = true;

        CameraTouch = false;
        ResurrectMethodBannerTween();
    }

    /// <summary>
    /// Slides the banner from one full width left of x 0 to x 0 in 0.3 s. A sequence that still
    /// exists is restarted instead of rebuilt; the sequence sets its field to null when it ends.
    /// </summary>
    public void ResurrectMethodBannerTween()
    {
        float width;
        Rect r = ResurrectMethodBanner.GetComponent<RectTransform>().rect;
        width = r.width;
        Vector3 localPos = ResurrectMethodBanner.transform.localPosition;
        float posY = localPos.y;
        ResurrectMethodBanner.SetActive(true);
        ResurrectMethodBanner.transform.localPosition = new Vector3(0 - width, posY,0);
        // The new start position is set before the restart, but a restarted sequence replays the
        // tween values it was built with.
        if(ResurrectMethodBannerSeq != null)
        {
            ResurrectMethodBannerSeq.Restart();
        }
        else
        {
            ResurrectMethodBannerSeq = DOTween.Sequence().Append(ResurrectMethodBanner.transform.DOLocalMove(new Vector3(0, posY,0), 0.3f)).OnComplete(()=>{
                ResurrectMethodBannerSeq = null;
            });
        }
    }
    Sequence ResurrectMethodBannerSeq;


    /*
     * OriRow Ori rol in row col
     * Row Cols curr equls list in row col
     * conRowColList extend  list to row col
     */
    public List<RowCol> SetConRolColAll(int oriRow, int oriCol, int row, int col, List<RowCol> conRowColList)
    {
        //檢查其周遭
        List<RowCol> rolColList = cubeDesps[row, col].conRowColList;
        
         // Depth-first walk: adds every cell reachable through conRowColList links from (row, col)
         // into the shared list and recurses into each newly added cell. The list ends holding the
         // whole group, possibly including the origin.
         foreach (RowCol curr in rolColList)
         {
             int currRow = curr.row;
              int currCol = curr.col;

              //不等於中心點
              if(row != currRow || col != currCol)
              {
                  // Checking Contains before Add stops cells from being revisited; this keeps the
                  // recursion finite, at most 36 levels deep on this board.
                  if (!conRowColList.Contains(curr))
                  {
                    //add
                    conRowColList.Add(curr);
                    //延伸到自己處
                    SetConRolColAll(oriRow, oriCol, currRow, currCol,conRowColList);
                  }
                  
                  
              }
         }

        // The same list object passed in is returned, already filled.
        return conRowColList;
    }

    //延伸Cube Patch
    public void ExtendConCubePatch(List<RowCol> conRowColList, int row, int col , CubeDesp currCubDesp, Sequence seq)
    {
        // For each of the four direct neighbours present in the group list, the cube's sprite is
        // stretched toward it (col + 1 Right, col - 1 Left, row + 1 Top, row - 1 Bottom). The
        // tween is joined into seq so all patches finish together. A cell without a cube is
        // skipped.
        if (currCubDesp.cube)
        {
            CubeController ctl = currCubDesp.cube.GetComponent<CubeController>();
            if (conRowColList.Contains(new RowCol(row, col + 1)))
            {
                seq.Join(ctl.ExtendCubeSprite(PatchDir.Right));
            }

            if (conRowColList.Contains(new RowCol(row, col - 1)))
            {
               seq.Join( ctl.ExtendCubeSprite(PatchDir.Left));
            }

            if  (conRowColList.Contains(new RowCol(row + 1, col)))
            {
                seq.Join(ctl.ExtendCubeSprite(PatchDir.Top));
            }

            if (conRowColList.Contains(new RowCol(row - 1, col)))
            {
                seq.Join(ctl.ExtendCubeSprite(PatchDir.Bottom));
            }
        }
    }

    /*
    //雷電(提示玩家如何使用道具去消除)
     1.消除一個cube，並且填充新cube
     2.檢查填充的cube patch
    */
    public void LightningDestoryCube(int row, int col)
    {
        // A free tutorial use finishes that tutorial first: the highlight is removed, the banner
        // returns and the persistent LearnLightningProp flag is set. Then the tapped cube shrinks
        // to 0 in 0.3 s, its cell is refilled with mergeCount 1, and ResetCubeArea re-evaluates
        // without a bomb or rotation.
        if (learnLightningProp)
        {
            ChangeBannerShow();
            isLearn = false;
            cubeDesps[row, col].learnOption = false;
            cubeDesps[row, col].cube.GetComponent<CubeController>().ChangeSortOrderToOri();
            learnLightningProp = false;
            ApplicationCubesModel.LearnLightningProp = true;
            LogController.GamePropTutorialEnd(LogModel.Instance.propName.thunder);
        }


        List<RowCol> emptyCubeDespList = new List<RowCol>();
        GameObject cube = cubeDesps[row, col].cube;

        //消除cube動畫
        DOTween.Sequence().Append(cube.transform.DOScale(0, 0.3f)).OnComplete(()=>{
           // The cell is queued only after the shrink has finished, so the refill starts from a
           // cube already scaled to 0.
           emptyCubeDespList.Add(new RowCol(row, col));
           int mergeCount = emptyCubeDespList.Count<RowCol>();

           Dictionary<string,List<RowCol>> fillCubeDic = CubeDespEmptyFill(emptyCubeDespList, false, mergeCount, cube, false, false);
           MoveMergeFillDesp(fillCubeDic).OnComplete(() =>
           {
               ResetCubeArea(false, false, cube, mergeCount);
           });
           // The prop is disarmed when the shrink ends, before the fall tweens finish; input stays
           // locked from MergeFunc until the evaluation ends.
           useLightningProp = false;
       });
    }

    /// <summary>
    /// Removes one cube the way lightning does, but refills through the resurrect variant, which
    /// prefers colours that extend an existing pair. It then ends the resurrect tap, slides the
    /// banner out to the right and brings back the ad banner.
    /// </summary>
    public void ResurrectDestoryCube(int row, int col)
    {
        List<RowCol> emptyCubeDespList = new List<RowCol>();
        GameObject cube = cubeDesps[row, col].cube;

        //消除cube動畫
        DOTween.Sequence().Append(cube.transform.DOScale(0, 0.3f)).OnComplete(() => {
            emptyCubeDespList.Add(new RowCol(row, col));
            int mergeCount = emptyCubeDespList.Count<RowCol>();

            // The last argument selects GetInstansCubeResurrectFillInfo for each new cube.
            Dictionary<string, List<RowCol>> fillCubeDic = CubeDespEmptyFill(emptyCubeDespList, false, mergeCount, cube, false, true);
            MoveMergeFillDesp(fillCubeDic).OnComplete(() =>
            {
                ResetCubeArea(false, false, cube, mergeCount);
            });
            resurrectOption = false;
            //Back game
            float width;
            Rect r = ResurrectMethodBanner.GetComponent<RectTransform>().rect;
            width = r.width;

            Vector3 localPos = ResurrectMethodBanner.transform.localPosition;
            float posY = localPos.y;
            // Slides out to x = +width, the opposite side from where ResurrectMethodBannerTween
            // brought it in.
            ResurrectMethodBanner.transform.DOLocalMove(new Vector3(width, posY, 0), 0.3f).OnComplete(() =>
             {
                 ResurrectMethodBanner.SetActive(false);
                 ChangeBannerShow();
             });
        });
    }


    //磁鐵(同顏色終極合成技能)
    //1.該顏色的cube進行填充 2.該cube 進行清除
    public void MagnetDestoryCube(int row, int col)
    {
        //eat const colot
        if (learnMagnetProp)
        {
            // The magnet tutorial is marked done before the null-cube check below, so it ends even
            // if that check returns.
            learnMagnetProp = false;
            ApplicationCubesModel.LearnMagnetProp = true;
            LogController.GamePropTutorialEnd(LogModel.Instance.propName.magnet);
        }
        // Pulls every other cube with the same colorIndex into the tapped cube and adds their
        // numbers to it. Example: tapped num 3 with two matching cubes of 10 and 4 ends at 17,
        // with destoryForAddNum 14 and mergeCount 2; unlike MergeFunc, the tapped cube is not
        // counted. After the 0.2 s flight, the absorbed cells are destroyed and refilled. A
        // non-bomb result of 50 or more becomes a bomb, and a bomb result explodes through
        // ResetCubeArea.
        List<RowCol> emptyCubeDespList = new List<RowCol>();
        CubeDesp currDesp = cubeDesps[row, col];

        GameObject cube = cubeDesps[row, col].cube;
        // With no cube in the tapped cell nothing happens, and useMagnetProp stays armed.
        if(cube == null)
        {
            return;
        }
        bool bombCube = currDesp.bombCube;
        CubeController controller = currDesp.cube.GetComponent<CubeController>();
        int oriNum = currDesp.num;
        Vector3 endPos = cube.transform.localPosition;
        Sequence seq = DOTween.Sequence();
        int destoryForAddNum = 0;
        int colorIndex =  currDesp.colorIndex;

        for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
        {
            for (int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                if(col == colIndex && row == rowIndex)
                {
                    continue;
                }
                // Matching uses colorIndex over the whole board, not the linked group, so cubes of
                // that colour anywhere are pulled in.
                if(cubeDesps[rowIndex, colIndex].colorIndex == colorIndex)
                {
                    emptyCubeDespList.Add(new RowCol(rowIndex, colIndex));
                    destoryForAddNum += cubeDesps[rowIndex, colIndex].num;
                    // The tapped cell's num grows as each match is found, so it already holds the
                    // final total when the counter coroutine reads it.
                    cubeDesps[row, col].num = cubeDesps[row, col].num + cubeDesps[rowIndex, colIndex].num;

                    seq.Join(cubeDesps[rowIndex, colIndex].cube.transform.DOLocalMove(endPos, 0.2f));
                }
            }
        }

        // The number count-up runs alongside the flight tweens rather than after them.
        if (bombCube)
        {
            StartCoroutine(CubeAddNumBombTrue(destoryForAddNum, controller, row, col, oriNum));
        }
        else
        {
            StartCoroutine(CubeAddNumBombFalse(controller, row, col, oriNum));
        }


        // Cells are cleared only after every joined flight tween is done.
        seq.OnComplete(() =>
        {
            foreach (RowCol currC in emptyCubeDespList)
            {
                var r = currC.row;
                var c = currC.col;
                DestroyCube(cubeDesps[r, c].cube);
                cubeDesps[r, c].bombCube = false;
                cubeDesps[r, c].cube = null;
                cubeDesps[r, c].num = 1;
            }
            int mergeCount = emptyCubeDespList.Count;
            //填滿
            Dictionary<string, List<RowCol>> fillCubeDic = CubeDespEmptyFill(emptyCubeDespList, bombCube, mergeCount, cube, false, false);
            MoveMergeFillDesp(fillCubeDic).OnComplete(() =>
            {
                // A non-bomb result may first become a bomb, and the board is re-evaluated only
                // after that.
                if(!bombCube)
                {
                    MergeEndSetCubeDespToBompCube(cube, () =>
                    {
                        ResetCubeArea(bombCube, false, cube, mergeCount);
                    });
                }
                else
                {
                    ResetCubeArea(bombCube, false, cube , mergeCount);
                }
            });
            useMagnetProp = false;
        });
    }
    /// <summary>
    /// Closes the reward panel, unlocks taps and shows the banner again.
    /// </summary>
    public override void BackGameOption()
    {
        rewardStarPanel.SetActive(false);
        CameraTouch = false;
        ChangeBannerShow();
    }

    // 判斷cube是否可以合成
    public void MergeFunc(GameObject cube)
    {
        // Input is locked for the whole tap. The rejection returns below unlock it again; every
        // other path leaves unlocking to the evaluation that follows the refill.
        CameraTouch = true;

        CubeController ctl = cube.GetComponent<CubeController>();
        int row = ctl.row;
        int col = ctl.col;


        // Order of precedence: a pending resurrect tap beats an armed lightning, which beats an
        // armed magnet. Only when none is set does a normal merge happen.
        if (resurrectOption)
        {
            MusicController.PlaySoundByName("cube_merge50_prop_resu");
            ResurrectDestoryCube(row, col);
            return;
        }
        if (useLightningProp)
        {
            MusicController.PlaySoundByName("cube_merge50_prop_resu");
            LightningDestoryCube(row, col);
            return;
        }
        if (useMagnetProp)
        {
            MusicController.PlaySoundByName("cube_merge50_prop_resu");
            MagnetDestoryCube(row, col);
            return;
        }

        if (ApplicationCubesModel.CurrentModel == CubeFinalData.ModelEndlessName)
        {
            // In endless mode at steps up to 3, step 5 and step 7, only highlighted cells are
            // accepted; any other tap unlocks input and does nothing.
            if (ApplicationCubesModel.CubesLearnStep <= 3 || ApplicationCubesModel.CubesLearnStep == 5 || ApplicationCubesModel.CubesLearnStep == 7)
            {
                if (cubeDesps[row, col].learnOption == false)
                {
                    CameraTouch = false;
                    return;
                }
                learnPanel.GetComponent<LearnPannelController>().NewUserLearnEnd();
            }
        }

        CubeDesp currDesp = cubeDesps[row, col];
        bool bombCube = currDesp.bombCube;
        List<RowCol> currCombineRowCol = currDesp.conRowColList;
        // Count includes the tapped cell, so a value below 3 means its group is too small to
        // merge.
        if (currCombineRowCol.Count < 3)
        {
            MusicController.PlaySoundByName("cube_can_not_merge");
            CameraTouch = false;
            return;
        }
        MusicController.PlaySoundByName("cube_can_merge");
        List<RowCol> emptyCubeDespList = new List<RowCol>();
        int destoryForAddNum = 0;

        // Both counters move only for accepted normal merges.
        step++;
        dataStep++;
        // Example: tapped num 2 in a group whose other members hold 1, 4 and 3; destoryForAddNum
        // becomes 8 and the tapped cell's num becomes 10.
        int oriNum = cubeDesps[row, col].num;

        //add num
        foreach (RowCol currC in currCombineRowCol)
        {
            var r = currC.row;
            var c = currC.col;

            if(r != row || c != col)
            {
                destoryForAddNum += cubeDesps[r, c].num;
                cubeDesps[row, col].num = cubeDesps[row, col].num + cubeDesps[r, c].num;
            }
        }
        //Special Effects
        if (bombCube)
        {
            // A bomb counts up in steps of its absorbed total split per 50, while a normal cube
            // counts up to at most 50; both coroutines read values already summed above.
            StartCoroutine(CubeAddNumBombTrue(destoryForAddNum, ctl, row, col, oriNum));
        }
        else
        {
                StartCoroutine(CubeAddNumBombFalse(ctl, row, col, oriNum));
        }

        Sequence CubePatchSeq = DOTween.Sequence();
        float MergeDur = CubeFinalData.cubeMergeDuration;

        // Every group member's patches collapse into CubePatchSeq. Each other member's number is
        // blanked and it flies to the tapped cube's world position over cubeMergeDuration, one
        // sort order lower.
        foreach (RowCol currC in currCombineRowCol)
        {
            var r = currC.row;
            var c = currC.col;

            CubeDesp desp = cubeDesps[r, c];
            GameObject item = desp.cube;
            CubeController itemCtl = item.GetComponent<CubeController>();
            // The tapped cube's own patches collapse too, so the merged cube shows no stretched
            // sprite.
            itemCtl.PatchesToZeroPosition(CubePatchSeq);
            
            //排除自己
            if(row != r || col != c)
            {
                itemCtl.SortOrderReduceOne();
                itemCtl.SetCubeNumTextByString(String.Empty);
                CubePatchSeq.Join(item.transform.DOMove(cube.transform.position, MergeDur).SetEase(Ease.OutQuad));
                emptyCubeDespList.Add(currC);
            }
            else
            {
                // The tapped cell keeps its cube but gets an empty list;
                // InitCubeDespsConRowColList puts the cell back into it during ResetCubeArea.
                cubeDesps[r, c].conRowColList = new List<RowCol>();
            }

        }

        // The GameObjects are collected here because the loop below clears the cells' cube
        // references before the flight ends.
        List<GameObject> DistroyList = new List<GameObject>();
        foreach (RowCol currC in emptyCubeDespList)
        {
            var r = currC.row;
            var c = currC.col;
            CubeDesp desp = cubeDesps[r, c];
            GameObject item = desp.cube;
            DistroyList.Add(item);
            if(cubeDesps[r, c].bombCube)
            {
                // Absorbed bombs lower bombCubeNum, which GetInstansCubeFillInfo requires to be
                // above 0 before it spawns a bomb.
                ApplicationCubesModel.bombCubeNum -= 1;
            }
            cubeDesps[r, c].bombCube = false;
            cubeDesps[r, c].cube = null;
            // Cleared cells hold num 1 here; cells that CubeDespEmptyFill later empties as fall
            // sources get 0.
            cubeDesps[r, c].num = 1;
            
        }

        // mergeCount is the group size, tapped cube included: three absorbed neighbours give 4,
        // which later sizes a bomb blast and its bonus.
        int mergeCount = emptyCubeDespList.Count<RowCol>() + 1;
        // One point per absorbed cube; bomb creation and explosions add their own points
        // elsewhere.
        ApplicationModel.Score += emptyCubeDespList.Count;
        // The grid is refilled in data at once, before any animation. Cubes keep their screen
        // positions until MoveMergeFillDesp tweens them down.
        Dictionary<string, List<RowCol>> fillCubeDic = CubeDespEmptyFill(emptyCubeDespList, bombCube, mergeCount, cube, true, false);
        CubePatchSeq.OnComplete(()=>{
            foreach (GameObject item in DistroyList)
            {
                CubeController go = item.GetComponent<CubeController>();
                go.ChangeSortOrderToOri();
                DestroyCube(item);
            }

            // Called after the flight, with the number of cubes absorbed.
            stageController.ChangeCurrentStep(emptyCubeDespList.Count);

            MoveMergeFillDesp(fillCubeDic).OnComplete(() =>
            {
                // A merged normal cube may become a bomb first; only after that is the board
                // re-evaluated.
                if(!bombCube)
                {
                    MergeEndSetCubeDespToBompCube(cube, () =>
                    {

                        ResetCubeArea(bombCube, true, cube, mergeCount);
                    });
                }
                else
                {
                    ResetCubeArea(bombCube, true, cube, mergeCount);
                }
                
            });
        });
    }

    /// <summary>
    /// Turns the merged cube into a bomb when its num reached 50. num is clamped to 50, the colour
    /// switches to the last ColorStr entry with its font colour, and bombCubeNum rises. A 0.1 s
    /// wait, a fade out and in, a colour shift and a full spin then play before the bomb score,
    /// ChangeCurrentStep(50) and the callback. Below 50 the callback runs at once, so callers can
    /// always chain on it.
    /// </summary>
    public void MergeEndSetCubeDespToBompCube(GameObject cube, System.Action callBack){
        
        CubeController cubeController = cube.GetComponent<CubeController>();
        int row = cubeController.row;
        int col = cubeController.col;

        // With the coroutine cap in MergeFunc, a sum of, say, 63 is shown and stored as 50.
        if (cubeDesps[row, col].num >=  50)
        {
            cubeDesps[row, col].num = 50;
            MusicController.PlaySoundByName("cube_merge50_prop_resu");
            ApplicationCubesModel.bombCubeNum += 1;
            // The last palette entry is the bomb colour; the random dealing code never draws it.
            int colorIndex = CubeFinalData.ColorStr.Count - 1;
            Color _color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[colorIndex]);
            Color fontColor = GameUtils.HtmlHexStringToColor(CubeFinalData.FontColorStr[colorIndex]);
            cubeDesps[row, col]._color = _color;
            cubeController.SetCubeNumText(50);
            GameObject cubeFontGameObject = cubeController.CubeNum;
            cubeDesps[row, col].colorIndex = colorIndex;
            cubeDesps[row, col].bombCube = true;
            cubeDesps[row, col].num = 50;
               
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(0.1f);
            cubeController.SetCubeSpriteFadeSeq(seq, 0, 0.066f);
            cubeController.SetCubeSpriteFadeSeq(seq, 1, 0.033f);
            cubeController.SetCubeSpriteColorSeq(seq, _color, 0.333f);

            seq.Join(cubeFontGameObject.GetComponent<TextMeshPro>().DOColor(fontColor, 0.333f));
            seq.Join(cube.transform.DORotate(new Vector3(0, 0, 360), 0.333f, RotateMode.FastBeyond360));
            seq.OnComplete(()=>{
               
                cubeController.SetCubeNumText(50);
                cubeController.SetCubeSpriteColor(_color);
                // The bomb bonus is added only when the transformation tween ends.
                ApplicationModel.Score += CubeFinalData.bombCubeScore;
                stageController.ChangeCurrentStep(50);
                callBack();
            });
        }
        else
        {
            callBack();
        }
    }

    /// <summary>
    /// Collapses the patches of the up to four direct neighbours that still hold a cube, joining
    /// their tweens into patchZeroSeq.
    /// </summary>
    public void CubeFourDirPatch(int row, int col, Sequence patchZeroSeq)
    {
        if (row - 1 >= 0 && cubeDesps[row - 1, col].cube != null)
        {
            cubeDesps[row - 1, col].cube.GetComponent<CubeController>().PatchesToZeroPosition(patchZeroSeq);
        }
        if (row + 1 < cubeDesps.GetLength(0) && cubeDesps[row + 1, col].cube != null)
        {
            cubeDesps[row + 1, col].cube.GetComponent<CubeController>().PatchesToZeroPosition(patchZeroSeq);

        }
        if (col - 1 >= 0 && cubeDesps[row, col - 1].cube != null)
        {
            cubeDesps[row, col - 1].cube.GetComponent<CubeController>().PatchesToZeroPosition(patchZeroSeq);
        }
        if (col + 1 < cubeDesps.GetLength(1) && cubeDesps[row, col + 1].cube != null)
        {
            cubeDesps[row, col + 1].cube.GetComponent<CubeController>().PatchesToZeroPosition(patchZeroSeq);

        }
    }

    /// <summary>
    /// Rolls whether a new cube copies a neighbour's colour, using the samePerCent of the current
    /// CubesSameList entry, and advances through the list as dataStep passes each entry's step.
    /// Example with four entries: at index 2, reaching entry 2's step moves the index to 3, and in
    /// the same call the second test sees 4 ≥ 4 and resets dataStep to 0 and the index to 1.
    /// </summary>
    public bool IsSameColor()
    {
        CubesSame currCs = ApplicationCubesModel.CubesSameList[CubesSameIndex];
        if(dataStep >= currCs.step && (CubesSameIndex + 1) < ApplicationCubesModel.CubesSameList.Count)
        {
            CubesSameIndex += 1;
        }
        if(dataStep >= currCs.step && (CubesSameIndex + 1) >= ApplicationCubesModel.CubesSameList.Count)
        {
            dataStep = 0;
            CubesSameIndex = 1;
        }

        // With samePerCent 30, draws 1 to 30 return true, 30 of 100 values; the entry read before
        // any advance in this call is the one used.
        int samePerCent = UnityEngine.Random.Range(1, 101);
        if(samePerCent <= currCs.samePerCent)
        {
            return true;
        }
        return false;
    }

    //do new cube to replace cube
    public void InstanceCubeFill(int row, int col, Color _color, int colorIndex, bool _bombCube)
    {   
        //cube Desp
        CubeDesp currDesp = cubeDesps[row, col];
        // New cubes are parked two board heights above the bottom row, measured in CubeWidth only;
        // MoveMergeFillDesp repositions them to their row's start height before they fall. The
        // cell's _position is not changed here.
        Vector3 position = new Vector3(CubeFinalData.ZeroCubePosX + CubeFinalData.CubeWidth * col + CubeFinalData.CubeDis * col,
                              CubeFinalData.ZeroCubePosY + CubeFinalData.CubeWidth * cubeDesps.GetLength(0) * 2);
        
        GameObject cube = cubePool.GetPooledObject();
        cube.SetActive(true);
        cube.transform.localPosition = position;
        cube.GetComponent<CubeController>().SetCubeSpriteColor(_color);
        cube.GetComponent<CubeController>().SetRowCol(row, col);
        // Bombs are created with num 50 and the font colour of their colorIndex; every other new
        // cube starts at 1.
        if(_bombCube){
            cube.GetComponent<CubeController>().SetCubeNumTextAndColor(50, GameUtils.HtmlHexStringToColor(CubeFinalData.FontColorStr[colorIndex]));
            currDesp.num = 50;
        }
        else
        {
            currDesp.num = 1;
        }


        currDesp.cube = cube;
        currDesp._color = _color;
        currDesp.colorIndex = colorIndex;
        currDesp.bombCube = _bombCube;

        // The updated descriptor is written back into the grid explicitly.
        cubeDesps[row, col] = currDesp;
    }

    /// <summary>
    /// Prefers a colour that joins the new cube to an existing same-coloured pair. It tries the
    /// right neighbour, then the left, then the lower one, copying it, including its bomb flag,
    /// when that neighbour already matches one of its own further neighbours. Example: filling
    /// (3,2) where (3,3) matches (3,4) copies (3,3). Without a match it falls back to
    /// GetInstansCubeFillInfo.
    /// </summary>
    public void GetInstansCubeResurrectFillInfo(int row, int col)
    {
        int currMatchPatch = 0;
        //right
        if (col < cubeDesps.GetLength(1) - 1)
        {
            int[] rightRowCol = new int[2] {row, col+1};
            int rightColorIndex = cubeDesps[rightRowCol[0], rightRowCol[1]].colorIndex;

            if (rightRowCol[1] < cubeDesps.GetLength(1) - 1 && rightColorIndex == cubeDesps[rightRowCol[0], rightRowCol[1] + 1].colorIndex)
            {
                currMatchPatch += 1;
            }
            if (rightRowCol[0] > 0 && rightColorIndex == cubeDesps[rightRowCol[0] - 1, rightRowCol[1]].colorIndex)
            {
                currMatchPatch += 1;
            }

            // currMatchPatch is not reset between directions, but each direction returns as soon
            // as it is positive, so a later direction runs only while it is still 0.
            if (currMatchPatch >0)
            {
                InstanceCubeFill(row, col, cubeDesps[rightRowCol[0], rightRowCol[1]]._color
                                , rightColorIndex,
                                cubeDesps[rightRowCol[0], rightRowCol[1]].bombCube);
                return;
            }
        }

        if (col > 0)
        {
            int[] leftRowCol = new int[2] { row, col - 1 };
            int leftColorIndex = cubeDesps[leftRowCol[0], leftRowCol[1]].colorIndex;
            if (leftRowCol[1] > 0 && leftColorIndex == cubeDesps[leftRowCol[0], leftRowCol[1] - 1].colorIndex)
            {
                currMatchPatch += 1;
            }
            if (leftRowCol[0] > 0 && leftColorIndex == cubeDesps[leftRowCol[0] - 1, leftRowCol[1]].colorIndex)
            {
                currMatchPatch += 1;
            }

            if (currMatchPatch > 0)
            {
                InstanceCubeFill(row, col, cubeDesps[leftRowCol[0], leftRowCol[1]]._color,
                                leftColorIndex,
                                cubeDesps[leftRowCol[0], leftRowCol[1]].bombCube);
                return;
            }
        }
        //bottom
        if (row > 0)
        {
            int[] bottomRowCol = new int[2] { row - 1, col};
            int bottomColorIndex = cubeDesps[bottomRowCol[0], bottomRowCol[1]].colorIndex;
            if (bottomRowCol[1] > 0 && bottomColorIndex == cubeDesps[bottomRowCol[0], bottomRowCol[1] - 1].colorIndex)
            {
                currMatchPatch += 1;
            }
            if (bottomRowCol[1] < cubeDesps.GetLength(1) - 1 && bottomColorIndex == cubeDesps[bottomRowCol[0], bottomRowCol[1] + 1].colorIndex)
            {
                currMatchPatch += 1;
            }
            if (bottomRowCol[0] > 0 && bottomColorIndex == cubeDesps[bottomRowCol[0] - 1, bottomRowCol[1]].colorIndex)
            {
                currMatchPatch += 1;
            }

            if (currMatchPatch > 0)
            {
                InstanceCubeFill(row, col, cubeDesps[bottomRowCol[0], bottomRowCol[1]]._color,
                                    bottomColorIndex,
                                    cubeDesps[bottomRowCol[0], bottomRowCol[1]].bombCube);
                return;
            }
        }

        GetInstansCubeFillInfo(row, col);
    }

    /// <summary>
    /// Chooses the new cube for an empty cell. With bombCubePercent percent chance, and only while
    /// ApplicationCubesModel.bombCubeNum is above 0, it places a bomb. Otherwise it picks a random
    /// non-bomb colour, which may be replaced by the lower or left neighbour's colour when
    /// IsSameColor allows.
    /// </summary>
    public void GetInstansCubeFillInfo(int row, int col){
        //replace instance string cube

        /*
            取是否有炸彈方塊?
            1.是否顏色一樣 (顏色隨機，位置都是選同一個相連的) 做連結
         */

        if (UnityEngine.Random.Range(1, 101) <= CubeFinalData.bombCubePercent && ApplicationCubesModel.bombCubeNum > 0)
        {
            //add bomb
            int colorIndex = CubeFinalData.ColorStr.Count - 1;
            Color _color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[colorIndex]);
            InstanceCubeFill(row, col, _color, colorIndex, true);
            // Spawned bombs are counted in bombCubeNum the same way as bombs made by merging.
            ApplicationCubesModel.bombCubeNum += 1;
        }
        else
        {
            //add one cube
            int colorIndex = UnityEngine.Random.Range(0, CubeFinalData.ColorStr.Count - 1);
            Color _color = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[colorIndex]);
            // A draw of 1 tries the cell below.
            int sameDir = UnityEngine.Random.Range(0, 3);

            // Called once per new non-bomb cube, so CubesSameIndex advances even when no neighbour
            // is copied.
            bool isSameColor = IsSameColor();
            //top => bottom 
            if (sameDir == 1 && row >= 1 && cubeDesps[row - 1, col].cube != null && cubeDesps[row-1, col].bombCube == false && isSameColor != false)
            {
                _color = cubeDesps[row - 1, col]._color;
                colorIndex = cubeDesps[row - 1, col].colorIndex;
            }
            else
            {
                // Whenever the lower copy does not happen, for whatever reason, sameDir is redrawn
                // as 1 or 2, and only 2 tries the left neighbour below.
                sameDir = UnityEngine.Random.Range(1, 3);

            }
            //left => right
            if (sameDir == 2 && col >= 1 && cubeDesps[row, col - 1].cube != null )
            {
                if (cubeDesps[row, col - 1].bombCube == false)
                {
                    if (isSameColor)
                    {
                        _color = cubeDesps[row, col - 1]._color;
                        colorIndex = cubeDesps[row, col - 1].colorIndex;
                    }

                }
            }
            if (sameDir == 3 && col < cubeDesps.GetLength(1) && cubeDesps[row, col + 1].cube != null )
            {
                if (cubeDesps[row, col + 1].bombCube == false)
                {
                    if (isSameColor)
                    {
                        _color = cubeDesps[row, col + 1]._color;
                        colorIndex = cubeDesps[row, col + 1].colorIndex;
                    }
                }
            }
            InstanceCubeFill(row, col, _color, colorIndex, false);
        }
    }

    //all empty desp fill
    public Dictionary<string, List<RowCol>> CubeDespEmptyFill(List<RowCol> emptyCubeDespList, bool bombCube ,int mergeCount, GameObject cube, bool normalMerge,bool resurrect)
    {
        // Applies gravity in data. Empty cells are handled from the lowest row up: each takes the
        // nearest cube above it in its column, and the cell that cube left becomes empty and is
        // queued in turn. Top-row cells and cells with nothing above receive new cubes. Moved
        // cells are returned under "current" and new ones under "instance" for MoveMergeFillDesp.
        List<RowCol> oldEmptyCubeDespList = new List<RowCol>();
        List<RowCol> instanEmptyCubeDespList = new List<RowCol>();
        List<int> up10RowList = new List<int>();
        List<RowCol> moveAreaCubeDespList = new List<RowCol>();


        //根據Y排序 , 根據 Ｘ排序
        emptyCubeDespList = emptyCubeDespList.OrderBy(o => o.row).ToList<RowCol>();

        Sequence patchZeroSeq = DOTween.Sequence();
        // Re-sorting after each re-queue keeps the lowest empty cell first. Example: in column 2
        // with rows 1 and 2 emptied and rows 3–5 filled, row 1 takes row 3's cube, row 2 takes row
        // 4's, row 3 takes row 5's, and rows 4 and 5 get new cubes.
        while (emptyCubeDespList.Count > 0)
        {
            RowCol currCubeEmpty = emptyCubeDespList[0];
            int row = currCubeEmpty.row;
            int col = currCubeEmpty.col;
            CubeDesp emptyCubeDesp = cubeDesps[row, col];
            
            // The top row has nothing above it, so it always goes to the new-cube list.
            if (row < cubeDesps.GetLength(0) - 1)
            {
                // GetFillCube returns the {-1,-1} array passed in when every cell above is empty.
                int[] fillRowCol = GetFillCube(new int[2]{ row, col }, 1, new int[2] { -1, -1 });
                //有找到的狀況下
                if (fillRowCol[0] != -1)
                {
                    int fillRow = fillRowCol[0];
                    int fillCol = fillRowCol[1];
                    emptyCubeDespList.RemoveAt(0);

                    CubeDesp fillCubeDesp = cubeDesps[fillRow, fillCol];
                    /*
                     * 填充cube ctl 
                    */
                    emptyCubeDesp.ChangeDesp(row, col,fillCubeDesp.cube, fillCubeDesp._color, fillCubeDesp.num, fillCubeDesp.conRowColList,
                        fillCubeDesp.colorIndex,fillCubeDesp.bombCube);
                    // The moving cube's patches collapse before it falls.
                    emptyCubeDesp.cube.GetComponent<CubeController>().PatchesToZeroPosition(patchZeroSeq);
                    moveAreaCubeDespList.Add(currCubeEmpty);
                    //要清除Conline 填充物品
                    if (emptyCubeDesp.conRowColList.Count > 1)
                    {
                        // The moved descriptor still carries its old group links, so those cubes'
                        // patches collapse as well; moveAreaCubeDespList keeps any cell from being
                        // collapsed twice.
                        foreach (var item in emptyCubeDesp.conRowColList)
                        {
                            var currRow = item.row;
                            var currCol = item.col;
                            if (cubeDesps[currRow, currCol].cube != null && !moveAreaCubeDespList.Contains(item))
                            {
                                cubeDesps[currRow, currCol].cube.GetComponent<CubeController>().PatchesToZeroPosition(patchZeroSeq);
                                moveAreaCubeDespList.Add(item);
                            }
                        }
                    }
                    cubeDesps[row, col] = emptyCubeDesp;

                    //填充物清空
                    cubeDesps[fillRow, fillCol].cube = null;
                    cubeDesps[fillRow, fillCol].bombCube = false;
                    // num 0 marks the vacated source cell until it is filled in a later iteration
                    // or by a new cube.
                    cubeDesps[fillRow, fillCol].num = 0;
                    // new border 
                    emptyCubeDespList.Add(new RowCol(fillRow, fillCol));
                    //re sort
                    emptyCubeDespList = emptyCubeDespList.OrderBy(o => o.row).ToList<RowCol>();
                    //fallType
                    cubeDesps[row, col].fallType = EnumModel.CubeFallType.OLD;
                    oldEmptyCubeDespList.Add(new RowCol(row, col));
                }
                else
                {
                    //not find instance
                    instanEmptyCubeDespList.Add(new RowCol(row, col));
                    // No cube exists above this cell, so a new cube fills it.
                    emptyCubeDespList.RemoveAt(0);
                }
                    
            }
            else
            {
                instanEmptyCubeDespList.Add(new RowCol(row, col));
                emptyCubeDespList.RemoveAt(0);

            }

        }
        
        List<RowCol> insanceAreaCubeDespList = new List<RowCol>();
        // New cubes are created bottom-up, so when each one chooses a colour, the moved cubes
        // below it are already in place.
        instanEmptyCubeDespList = instanEmptyCubeDespList.OrderBy(o => o.row).ToList<RowCol>();
        while (instanEmptyCubeDespList.Count > 0)
        {
            RowCol rowCol = instanEmptyCubeDespList[0];
            int row = rowCol.row;
            int col = rowCol.col;
            // resurrect selects the colour-matching variant used after a resurrection.
            if (resurrect)
            {
                GetInstansCubeResurrectFillInfo(row, col);
            }
            else
            {
                GetInstansCubeFillInfo(row, col);
            }
            insanceAreaCubeDespList.Add(new RowCol(row, col));

            if (!up10RowList.Contains(row))
            {
                up10RowList.Add(row);
            }
            instanEmptyCubeDespList.RemoveAt(0);
        }

        up10RowList.Sort();
        //up10RowList 大於cube 起始 6，取其list up 數?
        for (int index = 0; index < up10RowList.Count; index++)
        {
            // Each row that gets new cubes is ranked from 1 among those rows, and
            // MoveMergeFillDesp starts its new cubes that many cube widths above the top. Example:
            // new cubes in rows 3 and 5 get ranks 1 and 2 and start 7 and 8 widths above
            // ZeroCubePosY.
            ApplicationCubesModel.emptyCubeMapUpRow[up10RowList[index]] = index + 1;
        }

        // The keys "current" and "instance" are the ones MoveMergeFillDesp reads.
        Dictionary<string, List<RowCol>> returnDic = new Dictionary<string, List<RowCol>>();
        returnDic.Add("current", oldEmptyCubeDespList);
        returnDic.Add("instance", insanceAreaCubeDespList);

        return returnDic;
    }

    /// <summary>
    /// Builds one sequence with every fall tween joined: moved cubes fall to their new slot in
    /// 0.198 s, and new cubes start above the board and fall in 0.264 s. Callers chain the next
    /// step on its OnComplete.
    /// </summary>
    public Sequence MoveMergeFillDesp(Dictionary<string, List<RowCol>> fillCubeDic)
    {
        //order by y , x
        List<RowCol> oldEmptyCubeDespList = fillCubeDic["current"];
        List<RowCol> insanceAreaCubeDespList = fillCubeDic["instance"];

        Sequence seq = DOTween.Sequence();
        //Current replace FadeIn 
        foreach (RowCol currentRolCol in oldEmptyCubeDespList)
        {
            CubeDesp itemDesp = cubeDesps[currentRolCol.row, currentRolCol.col];
            // Scale is reset to 1 before the move.
            itemDesp.cube.transform.localScale = Vector3.one;
            seq.Join(itemDesp.cube.transform.DOLocalMove(itemDesp._position, 0.198f));
        }

        //instance
        foreach (RowCol currInsRoleCol in insanceAreaCubeDespList)
        {
            CubeDesp itemDesp = cubeDesps[currInsRoleCol.row, currInsRoleCol.col];
            Vector3 startPos = itemDesp._position;

            // Start height uses the row's rank from CubeDespEmptyFill, so rows refilled higher up
            // start higher and land in order.
            itemDesp.cube.transform.localPosition = new Vector3(startPos.x, CubeFinalData.ZeroCubePosY + CubeFinalData.CubeWidth * (cubeDesps.GetLength(0) + ApplicationCubesModel.emptyCubeMapUpRow[currInsRoleCol.row]), 0);
            itemDesp.fallType = EnumModel.CubeFallType.NEW;
            seq.Join(itemDesp.cube.transform.DOLocalMove(itemDesp._position, 0.264f));
        }

        return seq;
    }
    
    //Reset 
    public void ResetCubeArea(bool bombCube, bool normalMerge, GameObject cube, int mergeCount)
    {
        // Every group list is first cut back to the cell itself. A bomb merge then explodes. In
        // rotate mode, every fifth normal merge turns the board, which re-links itself afterwards.
        // In all other cases, links are rebuilt and the board re-evaluated.
        InitCubeDespsConRowColList();
        if (bombCube)
        {
            BombFunction(cube, mergeCount);
            return;

        }
        else
        {
            if (ApplicationCubesModel.CurrentModel == CubeFinalData.ModelRotateName)
            {
                if (normalMerge)
                {
                    // Example: after normal merges 5 and 10 the board rotates; after merge 11 it
                    // is only re-linked.
                    if(step % 5 == 0)
                    {
                        RoateCubeDesps();
                        return;
                    }
                }
            }
            SetCubeDespSiblingConMatrixIndex();
            SetCubeAllConMatrixIndex();
        }
    }
    /// <summary>
    /// Gives every cell a fresh list holding only its own position, dropping all links before they
    /// are rebuilt.
    /// </summary>
    public void InitCubeDespsConRowColList()
    {
        for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
        {
            for(int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                CubeDesp currDesp = cubeDesps[rowIndex, colIndex];
                List<RowCol> currRowColList = new List<RowCol>();
                currRowColList.Add(new RowCol(rowIndex, colIndex));
                currDesp.conRowColList = currRowColList;
            }
        }
    }

    /// <summary>
    /// Turns the board a quarter turn: new cell [r, c] takes the contents of old cell [c, 5 - r]
    /// but keeps its own slot _position. Example: new [0,0] receives old [0,5], and new [5,0]
    /// receives old [0,0]. Taps stay locked. After the swap each cube gets its new row, col and
    /// num, slides to its slot in 0.33 s, and the board is re-linked and evaluated.
    /// </summary>
    public void RoateCubeDesps()
    {
        CameraTouch = true;
        Sequence seq = DOTween.Sequence();
        CubeDesp[,] cubeRoateDesps = new CubeDesp[6, 6];
        //row index minus last
        int decRowCount = cubeDesps.GetLength(0) - 1;

        for (int rowIndex = 0; rowIndex < cubeRoateDesps.GetLength(0); rowIndex++)
        {
            for (int colIndex = 0; colIndex < cubeRoateDesps.GetLength(1); colIndex++)
            {
                // decRowCount is 5, so row index 0 reads column 5 of the old board.
                CubeDesp currCubeDesp = cubeDesps[colIndex, decRowCount - rowIndex];
                CubeDesp oriCubDesp = cubeDesps[rowIndex, colIndex];
                oriCubDesp.cube.GetComponent<CubeController>().PatchesToZeroPosition(null);
                cubeRoateDesps[rowIndex, colIndex] = new CubeDesp(rowIndex, colIndex, currCubeDesp.cube, currCubeDesp._color, currCubeDesp.num, new List<RowCol>(), oriCubDesp._position, currCubeDesp.colorIndex, currCubeDesp.bombCube);
            }

        }
        // seq has nothing appended; its completion callback holds the whole swap.
        seq.OnComplete(()=>{
            Sequence transSeq = DOTween.Sequence();
            cubeDesps = new CubeDesp[6, 6];
            for (int rowIndex = 0; rowIndex < cubeRoateDesps.GetLength(0); rowIndex++)
            {
                for (int colIndex = 0; colIndex < cubeRoateDesps.GetLength(1); colIndex++)
                {
                    CubeDesp currCubeDesp = cubeRoateDesps[rowIndex, colIndex];
                    //Cube ChangeCtl RowCol
                    currCubeDesp.cube.GetComponent<CubeController>().ChangeRowColNum(rowIndex, colIndex, currCubeDesp.num);
                    cubeDesps[rowIndex, colIndex] = currCubeDesp;
                    // Each rotated descriptor was built with an empty list, so this adds the cell
                    // itself as InitCubeDespsConRowColList would.
                    cubeDesps[rowIndex, colIndex].conRowColList.Add(new RowCol(rowIndex, colIndex));
                    if (currCubeDesp.cube != null)
                    {
                        transSeq.Join(currCubeDesp.cube.transform.DOLocalMove(currCubeDesp._position, 0.33f));
                    }
                }
            }
            transSeq.OnComplete(() =>
            {
                SetCubeDespSiblingConMatrixIndex();
                SetCubeAllConMatrixIndex();
            });
            
        });
    }

    //获取Cube合併後相鄰的cube data
    public List<RowCol> GetBombDestoryCubeList(int row, int col, int mergeCount)
    {
        // Blast cells grow with mergeCount: up to 2 only the left cell; 3 adds the right; 4 adds
        // the cells below and above; 5 adds the four diagonals; 6 adds two left and two right; 7
        // adds two below and two above; 8 or more adds twelve cells at distance two off the axes.
        // Example: a bomb at (2,2) with mergeCount 4 clears (2,1), (2,3), (1,2) and (3,2).
        List<RowCol> destoryList = new List<RowCol>();

        if (mergeCount >= 1 && (col - 1) >= 0)
        {
            destoryList.Add(new RowCol(row, col - 1));
        }
        if (mergeCount >= 3 && (col + 1) < cubeDesps.GetLength(1))
        {
            destoryList.Add(new RowCol(row, col + 1));
        }
        if (mergeCount >= 4)
        {
            if ((row - 1) >= 0)
            {
                destoryList.Add(new RowCol(row - 1, col));
            }
            if ((row + 1) < cubeDesps.GetLength(0))
            {
                destoryList.Add(new RowCol(row + 1, col));
            }
        }
        // Bounds tests at each level keep every listed cell inside the grid.
        if (mergeCount >= 5)
        {
            if ((row - 1) >= 0 && (col - 1) >= 0)
            {
                destoryList.Add(new RowCol(row - 1, col - 1));
            }
            if ((row + 1) < cubeDesps.GetLength(0) && (col + 1) < cubeDesps.GetLength(1))
            {
                destoryList.Add(new RowCol(row + 1, col + 1));
            }
            if ((row - 1) >= 0 && (col + 1) < cubeDesps.GetLength(1))
            {
                destoryList.Add(new RowCol(row - 1, col + 1));
            }
            if ((row + 1) < cubeDesps.GetLength(0) && (col - 1) >= 0)
            {
                destoryList.Add(new RowCol(row + 1, col - 1));
            }
        }
        if (mergeCount >= 6)
        {
            if ((col - 2) >= 0)
            {
                destoryList.Add(new RowCol(row, col - 2));
            }
            if ((col + 2) < cubeDesps.GetLength(1))
            {
                destoryList.Add(new RowCol(row, col + 2));
            }
        }
        if (mergeCount >= 7)
        {
            if ((row - 2) >= 0)
            {
                destoryList.Add(new RowCol(row - 2, col));
            }
            if ((row + 2) < cubeDesps.GetLength(0))
            {
                destoryList.Add(new RowCol(row + 2, col));
            }
        }
        if (mergeCount >= 8)
        {
            if ((row - 2) >= 0 && (col - 1) > 0)
            {
                destoryList.Add(new RowCol(row - 2, col - 1));
            }
            if ((row - 1) >= 0 && (col - 2) > 0)
            {
                destoryList.Add(new RowCol(row - 1, col - 2));
            }
            if ((row - 2) >= 0 && (col - 2) > 0)
            {
                destoryList.Add(new RowCol(row - 2, col - 2));
            }
            if ((row - 2) >= 0 && (col + 1) < cubeDesps.GetLength(1))
            {
                destoryList.Add(new RowCol(row - 2, col + 1));
            }
            if ((row - 1) >= 0 && (col + 2) < cubeDesps.GetLength(1))
            {
                destoryList.Add(new RowCol(row - 1, col + 2));
            }
            if ((row - 2) >= 0 && (col + 2) < cubeDesps.GetLength(1))
            {
                destoryList.Add(new RowCol(row - 2, col + 2));
            }
            if ((row + 2) < cubeDesps.GetLength(0) && (col - 1) > 0)
            {
                destoryList.Add(new RowCol(row + 2, col - 1));
            }
            if ((row + 1) < cubeDesps.GetLength(0) && (col - 2) > 0)
            {
                destoryList.Add(new RowCol(row + 1, col - 2));
            }
            if ((row + 2) < cubeDesps.GetLength(0) && (col - 2) > 0)
            {
                destoryList.Add(new RowCol(row + 2, col - 2));
            }
            if ((row + 2) < cubeDesps.GetLength(0) && (col + 1) < cubeDesps.GetLength(1))
            {
                destoryList.Add(new RowCol(row + 2, col + 1));
            }
            if ((row + 1) < cubeDesps.GetLength(0) && (col + 2) < cubeDesps.GetLength(1))
            {
                destoryList.Add(new RowCol(row + 1, col + 2));
            }
            if ((row + 2) < cubeDesps.GetLength(0) && (col + 2) < cubeDesps.GetLength(1))
            {
                destoryList.Add(new RowCol(row + 2, col + 2));
            }
        }

        return destoryList;
    }

    //aniamtion 1.
    public void BombFunction(GameObject bombCube, int mergeCount)
    {
        //stop curr action
        Sequence seq = DOTween.Sequence();
        // Explodes a merged bomb. Every patch collapses first. Then the bomb swells to 1.2, the
        // blast cells take its colour and lose their numbers, and the bomb and blast cells shrink
        // to 0 while the combo and bonus play. Finally all of them are destroyed, refilled and
        // re-evaluated as a normal merge. Every cell is expected to hold a cube, since each cell's
        // controller is read.
        for (int rowIndex = 0; rowIndex < cubeDesps.GetLength(0); rowIndex++)
        {
            for (int colIndex = 0; colIndex < cubeDesps.GetLength(1); colIndex++)
            {
                cubeDesps[rowIndex, colIndex].cube.GetComponent<CubeController>().PatchesToZeroPosition(seq);
            }
        }
        //current
        int row = bombCube.GetComponent<CubeController>().row;
        int col = bombCube.GetComponent<CubeController>().col;
        
        int colorIndex = cubeDesps[row, col].colorIndex;
        // The bomb cell's colorIndex gives the tint for the blast cells.
        Color bombCubeColor = GameUtils.HtmlHexStringToColor(CubeFinalData.ColorStr[colorIndex]);


        //get destory list
        List<RowCol> destoryList = GetBombDestoryCubeList(row, col, mergeCount);

        //Animation
        
        seq.OnComplete(()=>{
            Sequence bombSeq = DOTween.Sequence();
            MusicController.PlaySoundByName("cube_merge_combo");
            // The swell is appended first, so the tint and text fades joined below run alongside
            // it.
            bombSeq.Append(bombCube.transform.DOScale(1.2f,0.133f));
            foreach (RowCol currC in destoryList)
            {
                var r = currC.row;
                var c = currC.col;

                CubeDesp itemDesp = cubeDesps[r, c];
                CubeController ctl = itemDesp.cube.GetComponent<CubeController>();
                ctl.SetCubeSpriteColorSeq(bombSeq, bombCubeColor, 0.1f);

                GameObject numText = ctl.CubeNum;

                // Each fade clears that cube's text and sets its final colour directly once it
                // ends.
                bombSeq.Join(numText.GetComponent<TextMeshPro>().DOColor(Color.clear, 0.1f).OnComplete(() => {
                    ctl.SetCubeNumTextByString(String.Empty);
                    ctl.SetCubeSpriteColor(bombCubeColor);
                }));
            }
            bombSeq.Append(bombCube.transform.DOScale(0f, 0.333f));
            bombSeq.Append(bombCube.transform.DOScale(0f, 0.333f));

            foreach (RowCol currC in destoryList)
            {
                var r = currC.row;
                var c = currC.col;

                CubeDesp itemDesp = cubeDesps[r, c];
                bombSeq.Join(itemDesp.cube.transform.DOScale(0f, 0.333f));
            }

            // The bonus goes to stageController at once but reaches ApplicationModel.Score only
            // when the "+score" label finishes in BumbCubeComboTween.
            int addScore =  BombCubeAddScore(mergeCount);
            stageController.ChangeCurrentStep(addScore);
            BombCubeComboAndLearnLine( mergeCount,  addScore);

            bombSeq.OnComplete(() =>
            {
                // The bomb's own cell is added only now, after the tweens, so it is destroyed and
                // refilled with the blast cells without having been tinted.
                destoryList.Add(new RowCol(row, col));
                destoryList = destoryList.OrderBy(o => o.row).ToList<RowCol>();
                foreach (RowCol currC in destoryList)
                {
                    var r = currC.row;
                    var c = currC.col;
                    DestroyCube(cubeDesps[r, c].cube);
                    CubeDesp desp = cubeDesps[r, c];
                    // Bombs caught in the blast, and the exploding bomb itself, lower bombCubeNum.
                    if (desp.bombCube)
                    {
                        ApplicationCubesModel.bombCubeNum -= 1;
                    }
                    desp.cube = null;
                    desp.bombCube = false;
                    desp.num = 1;
                    cubeDesps[r, c] = desp;
                }
                // Passed as a normal merge: if the merge that set off the bomb was step 5 in
                // rotate mode, the rotation that the bomb path skipped happens in this
                // ResetCubeArea.
                Dictionary<string, List<RowCol>> fillCubeDic = CubeDespEmptyFill(destoryList, false, mergeCount, null, true, false);
                MoveMergeFillDesp(fillCubeDic).OnComplete(() =>
                {
                    ResetCubeArea(false, true, null ,mergeCount);
                });
            });

        });

    }


    /// <summary>
    /// Removal is delegated to the cube's CubeController.Destroy.
    /// </summary>
    public void DestroyCube(GameObject cube)
    {
        cube.GetComponent<CubeController>().Destroy();
    }

    /// <summary>
    /// At tutorial step 7, the first explosion ends the tutorial: the step becomes 8 and the learn
    /// line slides out to the left over 0.8 s, after which the combo plays and the banner returns.
    /// Otherwise the combo plays at once.
    /// </summary>
    public void BombCubeComboAndLearnLine( int mergeCount, int addScore){
        
        if (ApplicationCubesModel.CubesLearnStep == 7 )
        {   
            ApplicationCubesModel.CubesLearnStep = 8; 
            LogController.GameTutorial(8);
            float width = learnLine.GetComponent<RectTransform>().rect.width;
            Vector3 posVector3 = learnLine.transform.localPosition;
            isLearn = false;
            
            learnLine.transform.DOLocalMove(new Vector3(0 - width, posVector3.y, posVector3.z), 0.8f).OnComplete(()=>{
                BumbCubeComboTween(mergeCount, addScore);
                ChangeBannerShow();
            });
            
        }
        else
        {
            BumbCubeComboTween(mergeCount, addScore);
        }
    }
    /// <summary>
    /// Shows "Combo x" with mergeCount, pops it up and away, then floats a "+addScore" label 120
    /// units up while it fades in and out, and adds addScore to ApplicationModel.Score at the end.
    /// </summary>
    public void BumbCubeComboTween( int mergeCount, int addScore)
    {   
        BumbCubeCombo.SetActive(true);
        BumbCubeCombo.GetComponent<TextMeshProUGUI>().text = "Combo x" + mergeCount;
        BumbCubeCombo.transform.localScale = Vector3.zero;
        // A sequence that still exists is restarted instead of rebuilt; it sets its own field to
        // null when it completes, so the next call after that builds a fresh one.
        if (BombCubeComboSeq != null){
            BombCubeComboSeq.Restart();
        }else{
            BombCubeComboSeq = DOTween.Sequence().AppendInterval(0.231f).Append(BumbCubeCombo.transform.DOScale(1.3f, 0.234f)).AppendInterval(0.033f)
                           .Append(BumbCubeCombo.transform.DOScale(1, 0.198f)).AppendInterval(0.4f)
                           .Append(BumbCubeCombo.transform.DOScale(1.3f, 0.198f)).Append(BumbCubeCombo.transform.DOScale(0, 0.297f)).OnComplete(() => {
                               cubeBombPopScore.SetActive(true);
                               Vector3 oriPopScorePos = cubeBombPopScore.transform.localPosition;
                               cubeBombPopScore.GetComponent<TextMeshProUGUI>().color = Color.clear;
                               cubeBombPopScore.GetComponent<TextMeshProUGUI>().text = "+" + addScore;
                               Sequence seq = DOTween.Sequence()
                                          .Append(cubeBombPopScore.transform.DOLocalMove(oriPopScorePos + Vector3.up * 120f, 0.3f))
                                          .Join(cubeBombPopScore.GetComponent<TextMeshProUGUI>().DOColor(Color.white, 0.26664f))
                                          .Append(cubeBombPopScore.GetComponent<TextMeshProUGUI>().DOColor(Color.clear, 0.26664f)).OnComplete(()=>{
                                             cubeBombPopScore.transform.localPosition = oriPopScorePos;
                                             // The label returns to its start position and the
                                             // score is added only after the fade-out.
                                             ApplicationModel.Score += addScore;
                                             cubeBombPopScore.SetActive(false);   
                                          });
                                    
                               BumbCubeCombo.SetActive(false);
                               BombCubeComboSeq = null;
                           });
        }

    }
    Sequence BombCubeComboSeq;

    /// <summary>
    /// Fixed bonus by blast size: 3 gives 500, 4 gives 600, 5 gives 720, 6 gives 864, 7 gives 1036,
    /// and 8 or more gives 1244; 1 or 2 gives 0.
    /// </summary>
    public int BombCubeAddScore(int mergeCount)
    {
        int addScore = 0;
        if (mergeCount == 3)
        {
            addScore += 500;
        }

        if (mergeCount == 4)
        {
            addScore += 600;
        }

        if (mergeCount == 5)
        {
            addScore += 720;
        }

        if (mergeCount == 6)
        {
            addScore += 864;
        }

        if (mergeCount == 7)
        {
            addScore += 1036;
        }
        if (mergeCount >= 8)
        {
            addScore += 1244;
        }

        return addScore;
    }
    
    /*
     * find fill cube
     * keeo target
     * fill at curr target
     */
    //normal
    public int[] GetFillCube(int[] target, int dis, int[] reutunArray)
    {
        // Searches up the column from target for the first cell holding a cube, dis rows above.
        // Example: target (1,2) with (2,2) empty and (3,2) filled returns {3,2}. If every cell
        // above is empty, the search passes row 5 and the array passed in comes back unchanged.
        if (target[0] + dis < cubeDesps.GetLength(0) && cubeDesps[target[0] + dis, target[1]].cube == null)
        {
            reutunArray = GetFillCube(target, dis + 1, reutunArray);
        }else if(target[0] + dis < cubeDesps.GetLength(0)){
            reutunArray = new int[2] { target[0] + dis, target[1] };
        }

        return reutunArray;
    }
    /// <summary>
    /// Counts the bomb's shown number up from oriNum in addNum / 50 equal steps spread over
    /// cubeMergeAddNumDuration. Example: addNum 120 gives 2 steps of 60, showing oriNum + 60 and
    /// then oriNum + 120. Only the text changes; the cell's num was summed by the caller.
    /// </summary>
    IEnumerator CubeAddNumBombTrue(int addNum, CubeController cubeController, int row, int col, int oriNum)
    {
        Color fontColor = GameUtils.HtmlHexStringToColor(CubeFinalData.FontColorStr[cubeDesps[row, col].colorIndex]);

        cubeController.SetCubeNumTextColor(fontColor);

        // A bomb merge below 50 is logged and treated as 50, which gives a single step.
        if (addNum < 50)
        {
            DebugUtils.DebugLog("cube bomb merge error addnum==" + addNum);
            addNum = 50;
        }

        int count = addNum / 50;
        float duration = CubeFinalData.cubeMergeAddNumDuration / (float)count; 
        int splitNum = addNum / count;
        while (count > 0)
        {

            oriNum += splitNum;

            cubeController.SetCubeNumText(oriNum);

            count--;
            yield return new WaitForSeconds(duration);
        }

    }

    /// <summary>
    /// Caps the cell's num at 50 and counts the text up from oriNum to that value. Gains of 8 or
    /// less go one at a time; larger gains step by addNum / 8 rounded down, timed as if there were
    /// 8 steps.
    /// </summary>
    IEnumerator CubeAddNumBombFalse(CubeController cubeController, int row, int col, int oriNum)
    {
        Color fontColor = GameUtils.HtmlHexStringToColor(CubeFinalData.FontColorStr[cubeDesps[row, col].colorIndex]);
        cubeController.SetCubeNumTextColor(fontColor);
        
        // Runs before the first yield, so the stored num is capped right when MergeFunc or
        // MagnetDestoryCube starts the coroutine.
        if (cubeDesps[row, col].num > 50)
        {
            cubeDesps[row, col].num = 50;
        }
        int count = 8;

        int endNum =  cubeDesps[row, col].num;
        int addNum = endNum - oriNum;
        int splitNum ;
        // Example: a gain of 5 gives five ticks of 1, each lasting cubeMergeAddNumDuration / 5.
        if(addNum <= 8)
        {
            splitNum = 1;
            count = addNum;
        }
        else
        {
            splitNum = Mathf.FloorToInt(addNum / 8);
        }
        
        // Example: 1 to 21 gives a split of 2, so ten ticks of duration / 8 each; the count-up can
        // take longer than cubeMergeAddNumDuration.
        float duration = CubeFinalData.cubeMergeAddNumDuration/ (count * 1.0f);

        while (oriNum < endNum)
        {

            oriNum += splitNum;
            if(oriNum > endNum)
            {
                oriNum = endNum;
            }
            cubeController.SetCubeNumText(oriNum);
            yield return new WaitForSeconds(duration);

        }

        // The final write shows the exact capped value whatever the step rounding did.
        cubeController.SetCubeNumText(endNum);
    }

    // **********************************   Input

    private void CheckTouch()
    {

        // A tap counts only on mouse-button-down, with input unlocked and the pointer not over a
        // UI button. A 2D raycast with a zero direction at the world point finds the collider
        // under it, and only objects tagged "cube" are passed to MergeFunc.
        if (Input.GetMouseButtonDown(0) && !CameraTouch && !ifPointOnSomeBtn())
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 touchPos = new Vector2(point.x, point.y);

            RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero);
            if (hit && hit.collider.gameObject.CompareTag("cube"))
            {
                MergeFunc(hit.collider.gameObject);
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Taps are polled every frame; all board changes start from here or from the UI button
        // handlers.
        CheckTouch();
    }

}
