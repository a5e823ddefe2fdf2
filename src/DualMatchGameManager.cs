/*
 * Runs a 6×6 board of numbered, coloured balls: checkPC polls the pointer every frame, dragging
 * chains balls of one colour, and releasing a chain of three or more spends a step, scores the
 * chain and refills the board. The chain lives in the selectedBalls queue, with a matching list of
 * line points, and map holds the ball at each [row, column]; SelectOneBall, the backtrack path and
 * the merge/refill path each update these together. Points fly to a per-colour counter through
 * setEff, and only when that effect lands does addScore decide between moving to the next level
 * and ending the game. On a first run the random board is replaced by a fixed layout and a
 * five-step tutorial advances from FillMap's completion, while star-priced props add steps or
 * delete a single ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using System;
using TMPro;

public class DualMatchGameManager : PlayController
{
    /// <summary>
    /// Parent for every pooled ball, used both when the board is built and when FillMap creates
    /// replacements.
    /// </summary>
    [SerializeField] Transform ballsContainer;
    /// <summary>
    /// Setting true plays the fail sound, sets gameover so checkPC stops reading input, and
    /// schedules onDead two seconds later to show the resurrection panel; setting false only clears
    /// the flag, so ResurrectionBackGame has to reset gameover itself.
    /// </summary>
    public bool IsDead
    {
        get
        {
            return isDead;
        }
        set
        {
            isDead = value;
            if (isDead)
            {
                MusicController.PlaySoundByName("pops_fail");
                gameover = true;
                Invoke("onDead", 2f);
               
            }
        }
    }
    /// <summary>
    /// Assigned in Awake only while empty, so a second manager created later leaves the first one
    /// as Instance.
    /// </summary>
    public static DualMatchGameManager Instance;
    
    /// <summary>
    /// Both arrays are indexed by (int)ScoreType - 1, giving the unselected and the selected look
    /// of each colour.
    /// </summary>
    [SerializeField]
    Sprite[] normalSprites, selectSprites;
    [SerializeField]
    LineRenderer line;
    [SerializeField]
    TextMeshProUGUI gameTotalScoreText;
    [SerializeField]
    List<DualMatchScoreController> scoreControllers;
    [SerializeField]
    DualMatchScoreController stepCtr;
    [SerializeField]
    GameObject gameOverPanel;
    [SerializeField]
    TextMeshProUGUI tempScoreText, comboCountText, comboScoreText, currLevelText;
    [SerializeField]
    DualMatchLevelPassController levelPassedCtrl;
    [SerializeField]
    GameObject AddScoreFlyStarEffGO, BangEffGO, AddScoreEffGO;
    [SerializeField]
    TextMeshProUGUI DeletePriceText, AddStepPriceText, playPanelStarsText;
    [SerializeField]
    GameObject levelUpEff_circle, levelUpEff_boom;
    [SerializeField]
    GameObject LearnLine, LearnPanel;

    /// <summary>
    /// Ratio of the screen's aspect to the 1080×1920 design aspect, computed in setGameScale; ball
    /// size, line width and new-ball scale are divided by it.
    /// </summary>
    public float scale = 1.0f;
    /// <summary>
    /// Fraction of the step bar that one step is worth, 1 / step count of the level; the
    /// Curr_steps_remain setter widens the denominator when bought steps push the count above the
    /// level's allowance.
    /// </summary>
    private float proportionPerStep;
    private bool isDead;
    private DualMatchLevel currLevel = new DualMatchLevel();
    /// <summary>
    /// Indexed [row, column] with row 0 at the top of the screen; cells are null between a merge or
    /// delete and the following FillMap.
    /// </summary>
    DualMatchBallController[,] map;
    /// <summary>
    /// Balls in the order they were dragged over; the last entry is where the chain ends and where
    /// a merge collapses to.
    /// </summary>
    public Queue<DualMatchBallController> selectedBalls = new Queue<DualMatchBallController>();
    private bool dragging;
    /// <summary>
    /// Added to every grid position: one world unit down, plus half a ball to the right when the
    /// column count is even, so the six columns centre on x = 0.
    /// </summary>
    Vector2 OddOffset;
    static readonly float Design_W = 1080f;
    static readonly float Design_H = 1920f;
    static readonly int COLUMN = 6;
    static readonly int ROW = 6;
    /// <summary>
    /// Not readonly because setGameScale resets it to 1.654 and then divides it by scale each time
    /// it runs, so repeated enables do not shrink it further.
    /// </summary>
    static float BALL_DIAMETER = 1.654f;
    /// <summary>
    /// World positions of the selected balls in the same order as selectedBalls; while dragging,
    /// the line is drawn through these plus one extra point at the pointer.
    /// </summary>
    List<Vector3> linePoints = new List<Vector3>();
    private int curr_score;
    private bool isPause;
    /// <summary>
    /// The ball the chain currently ends on; null means no chain has started, which makes the drag
    /// branch of checkPC start one with the first ball it touches.
    /// </summary>
    private GameObject currhitGO;
    private ParticleSystem[] addScoreFlyStarPS;
    private int curr_steps_remain;
    private ParticleSystem[] BangEffPS, AddScorePS;
    [HideInInspector]
    public bool levelUpLock;
    /// <summary>
    /// Armed by the delete prop; the next press on a ball removes that ball instead of starting a
    /// chain, a press that hits no ball clears it, and a press over a UI button leaves it armed.
    /// </summary>
    private bool needDelete;
    /// <summary>
    /// Delete price starts at 15 and doubles after each delete: 15, 30, 60.
    /// </summary>
    private int currBomPrice=15, addStepUseTime;
    private bool isStepUseUp;
    /// <summary>
    /// Add-steps price starts at 15 and doubles after each purchase, whether paid with stars or
    /// with a video.
    /// </summary>
    private int currAddStepsPrice =15;
    /// <summary>
    /// Time.timeSinceLevelLoad when the current level began, used to log how long each level took.
    /// </summary>
    private float PreviousLevelTime;
    /// <summary>
    /// End-of-level bonus computed the moment a level passes and paid one second later in
    /// onNextLevel.
    /// </summary>
    private int stepRemainScore;
    #region tutorial
    private bool gameTutorFinished = false;
    List<DualMatchBallController> tutorBalls = new List<DualMatchBallController>();
    /// <summary>
    /// Starts at 1 and is advanced by FillMap's timer after each tutorial merge; OnTutor finishes
    /// the tutorial once it passes 5.
    /// </summary>
    private int currTutorStep=1;
    DMatchTutorController tutorDesp;
    /// <summary>
    /// Cleared on any press so the looping demo chain in doBallConnectAni stops scheduling further
    /// steps.
    /// </summary>
    private bool tutorContinue = true;
    DMTutorDespController tutorTextDesp;
    #endregion
    
    /// <summary>
    /// The single live demo-animation sequence; it is killed and set to null before each tutorial
    /// step starts a new one.
    /// </summary>
    private Sequence conneSeq;

    #region unity functions
    /// <summary>
    /// Resets per-session state before OnEnable and Start run: prices, score model, level model and
    /// log tags.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        currAddStepsPrice = 15;
        currBomPrice = 15;
        // With multi-touch off only one touch is tracked, so Input.mousePosition in checkPC
        // follows a single finger.
        Input.multiTouchEnabled = false;
        //初始化最终得分
        DualScoreManager.Release();
        DualMatchApplicationModel.ReleaseToOrigin();

        LogModel.Instance.gametype = "3match";
        LogModel.Instance.gamemode = "all";
        PreviousLevelTime = Time.timeSinceLevelLoad;
        // The flag is stored as the string "true" or "false" and parsed back; a missing key reads
        // as "false", which starts the tutorial.
        gameTutorFinished =Boolean.Parse(PlayerPrefs.GetString(DualMatchFinalData.DualGameTutorFinished, "false"));
    }
    /// <summary>
    /// Resets score and stage, loads the saved best score, and subscribes HighScoreChange;
    /// OnDisable removes that subscription so it is not left registered after this object is
    /// disabled.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        setGameScale();
        ApplicationModel.Score = 0;
        ApplicationModel.Stage = 1;
        LogController.InstantiateLogAndAdObject();
        OnEnableFunc();
        if (PlayerPrefs.HasKey(DualMatchFinalData.DualHighScore))
        {
            ApplicationModel.HighScore = PlayerPrefs.GetInt(DualMatchFinalData.DualHighScore);
        }
        else
        {
            ApplicationModel.HighScore = 0;
        }
        ApplicationModel.OnHighScoreChange += HighScoreChange;
        if(!ShowInter(ApplicationModel.DualMatchPlayTime))
        {
        }
    }
    /// <summary>
    /// Writes the new best only when it beats the stored one, so a lower value never overwrites it.
    /// </summary>
    void HighScoreChange(int to)
    {
        if (to > GameUtils.GetPreInt(DualMatchFinalData.DualHighScore))
        {
            GameUtils.SavePrefInt(DualMatchFinalData.DualHighScore, to);
        }
    }
    /// <summary>
    /// scale = 1080 / (1920 / (h / w)) = 0.5625 × h / w. For a 1080×2340 screen this gives 0.5625 ×
    /// 2.1667 ≈ 1.219, so the ball diameter becomes 1.654 / 1.219 ≈ 1.357 and the line width 0.15 /
    /// 1.219 ≈ 0.123; a 720×1280 screen gives exactly 1.
    /// </summary>
    private void setGameScale()
    {
        float w = Screen.width;

        float h = Screen.height;

        BALL_DIAMETER = 1.654f;

        // At exactly 1080×1920 this returns early and leaves scale at its current value, which is
        // 1.0 unless it was changed earlier.
        if(w == Design_W && h == Design_H)
        {
            return;
        }

        scale = Design_W / (Design_H / (h / w));
        BALL_DIAMETER /= scale;
        line.SetWidth(0.15f / scale, 0.15f / scale);

    }
    /// <summary>
    /// The board is built in Start, after OnEnable has already run setGameScale, so BALL_DIAMETER
    /// and scale are final before any position is computed.
    /// </summary>
    void Start()
    {
        InitGame();
    }
    void Update()
    {
        checkPC();
    }
    private void OnDisable()
    {
        ApplicationModel.OnHighScoreChange -= HighScoreChange;
    }
    public override void InterAdClose(System.Object sender, EventArgs args)
    {
        base.InterAdClose(sender, args);
    }
    public override void GameOverAnimation()
    {
        gameover = true;
        gameOverPanel.SetActive(true);
    }
    #endregion

    #region game update functions
    /// <summary>
    /// Adds three steps at once, and the step fly effect started here adds two more when it lands
    /// because setEff is called with isStep true.
    /// </summary>
    public override void ResurrectionBackGame()
    {
        base.ResurrectionBackGame();
        gameover = false;
        IsDead = false;
        Resurrection.SetActive(false);
        Curr_steps_remain += 3;
        setEff(AddStepPriceText.transform.position, stepCtr.transform.position, Color.white, true);
    }

    void onDead()
    {
        Resurrection.SetActive(true);
    }
    /// <summary>
    /// Builds the opening board: it chooses a sprite index per cell, places a pooled ball at each
    /// [row, column] and stores it in map, then sets up the score and step counters for the current
    /// level.
    /// </summary>
    void InitGame()
    {
        List<int> colors;
        if (!gameTutorFinished)
        {
            // A fixed list of 36 sprite indices, read in row-major order; the tutorial steps in
            // OnTutor pick fixed cells of this layout.
            colors = new List<int>() { 3,0,1,3,2,0,
                                     1,0,3,2,0,3,
                                     0,3,2,2,1,0,
                                     1,0,2,1,3,1,
                                     3,2,1,2,0,3,
                                     0,1,2,1,3,2 };
            StartCoroutine(InitTutor());
        }
        else
        {
            // The normal board gets nine of each of four sprite indices (4 × 9 = 36, one per cell)
            // and passes the list to ColorDokuGameManager.Shuffle before use.
            colors = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    colors.Add(i);
                }
            }
            ColorDokuGameManager.Shuffle(colors);
        }
        OddOffset = Vector2.down;
        line.sortingOrder = 19;
        currLevel = DualMatchApplicationModel.currLevel;

        // The setter is called here with curr_steps_remain still 0 and before proportionPerStep is
        // set; setSteps at the end then sets the counter display explicitly.
        Curr_steps_remain = currLevel.step;
        proportionPerStep = 1f / currLevel.step;

        playPanelStarsText.text = ApplicationModel.StarNum + string.Empty;
        currLevelText.text = currLevel.levelId + string.Empty;
             
        // With six columns the grid is centred by a half-ball shift, since columns run from -3 to
        // +2 before the offset is added.
        if (COLUMN % 2 == 0)
        {
            OddOffset += Vector2.right * BALL_DIAMETER/2;
        }
        map = new DualMatchBallController[ROW, COLUMN];
        // Runs 0..35 across the nested loops, so cell [i, j] takes entry i × 6 + j of colors.
        int j_t = 0;
        for (int i = 0; i < ROW; i++)
        {
            for (int j = 0; j < COLUMN; j++)
            {

                GameObject singleBallGO = DualMatchBallPool.Instance.GetPooledObject();
                singleBallGO.transform.SetParent(ballsContainer);
                Vector2 pos = getPosByCol_Row(i, j);
                DualMatchBallController desp = singleBallGO.GetComponent<DualMatchBallController>();
                desp.setPosition(pos);
                desp.setBall(getNum(currLevel.levelId, i, j),i,j, normalSprites[colors[j_t]], DUALMATCHBALLTYPE.CIRCLE);
                j_t++;

                map[i, j] = desp;
                singleBallGO.SetActive(true);
            }
        }
        
        setScores();
        setSteps(currLevel.step);
    }
    #region tutorial
    /// <summary>
    /// Ends the tutorial for good: it stores the flag, restores the line's normal sorting order,
    /// removes the Canvas overrides added by steps 4 and 5, hides the panel and logs the last step
    /// reached.
    /// </summary>
    private void OnGameTutorFinished()
    {
        gameTutorFinished = true;
        PlayerPrefs.SetString(DualMatchFinalData.DualGameTutorFinished, "true");
        line.sortingOrder = 19;
        line.positionCount = 1;
        foreach (DualMatchScoreController var in scoreControllers)
        {
            Canvas cans = var.GetComponent<Canvas>();
            if (null != cans)
            {
                Destroy(cans);
            }
        }
        Canvas canst = stepCtr.GetComponent<Canvas>();
        if (null != canst)
        {
            Destroy(canst);
        }
        LearnPanel.SetActive(false);
        LogController.GameTutorial(currTutorStep);
    }
    /// <summary>
    /// Shows tutorial step tutorNum. Steps 1–3 mark three or six cells as tutor balls and loop a
    /// finger-and-line demo over them; step 4 lifts the score counters above the overlay; step 5
    /// lifts the step counter instead; any number above 5 finishes the tutorial.
    /// </summary>
    public void OnTutor(int tutorNum,bool isSame=false)
    {
        tutorContinue = true;
        tutorDesp =LearnPanel.GetComponent<DMatchTutorController>();
        tutorTextDesp = LearnLine.GetComponent<DMTutorDespController>();
        // isSame means the player released a chain that was too short on the same step, so the
        // demo is replayed over the existing tutorBalls without rebuilding the list or touching
        // sort orders.
        if (isSame)
        {
            if (tutorNum <= 3)
            {
                if (null != conneSeq)
                {
                    conneSeq.Kill();
                    conneSeq = null;
                }
                tutorDesp.killCurrSeq();
                tutorTextDesp.OnStepChangeTo(tutorNum);
                this.tutorTextDesp.doFingerAnimation(0);
                tutorDesp.OnUserTouchRelease();
                tutorDesp.DoFingerSlip(tutorBalls,0);
                linePoints.Clear();
                this.line.gameObject.SetActive(true);
                line.sortingOrder = 1180;
                doBallConnectAni(tutorBalls, 0);
                return;
            }
        }
        else
        {
            // The previous step's balls are put back to their normal sort order before the list is
            // cleared, so only the current step's balls stay raised above the overlay.
            if(tutorBalls.Count > 0)
            {
                foreach (DualMatchBallController item in tutorBalls)
                {
                    item.ResetSortOrder();
                }
            }
        }
        tutorBalls.Clear();
        if (tutorNum > 5)
        {
            OnGameTutorFinished();
            return;
        }
        if (tutorNum == 1)
        {
            tutorBalls.Add(map[5, 4]);
            tutorBalls.Add(map[4, 5]);
            tutorBalls.Add(map[3, 4]);
        }
        else if (tutorNum == 2)
        {
            tutorBalls.Add(map[5, 3]);
            tutorBalls.Add(map[4, 2]);
            tutorBalls.Add(map[3, 3]);
        }
        else if (tutorNum == 3)
        {
            tutorBalls.Add(map[5, 3]);
            tutorBalls.Add(map[5, 2]);
            tutorBalls.Add(map[4, 2]);
            tutorBalls.Add(map[4, 3]);
            tutorBalls.Add(map[3, 3]);
            tutorBalls.Add(map[3, 2]);
        }
        else if(tutorNum == 4)
        {
            // Adding a Canvas with overrideSorting and order 1500 draws each score counter above
            // the tutorial panel; step 5 and OnGameTutorFinished remove these components again.
            foreach (DualMatchScoreController var in scoreControllers)
            {
                Canvas cans = var.gameObject.AddComponent<Canvas>();
                if (cans)
                {
                    cans.overrideSorting = true;
                    cans.sortingOrder = 1500;
                }
            }
        }
        else if(tutorNum == 5)
        {
            foreach (DualMatchScoreController var in scoreControllers)
            {
                Canvas cans = var.GetComponent<Canvas>();
                if (cans)
                {
                    Destroy(cans);
                }
            }
            Canvas canst = stepCtr.gameObject.AddComponent<Canvas>();
            if (null != canst)
            {
                canst.overrideSorting = true;
                canst.sortingOrder = 1500;
            }
        }
        LearnPanel.SetActive(true);
        tutorTextDesp.OnStepChangeTo(tutorNum);
        if (null != conneSeq)
        {
            conneSeq.Kill();
            conneSeq = null;
        }
        tutorDesp.killCurrSeq();

        // Only the chain steps (1–3) mark balls as isTutorBall, which is what checkPC checks to
        // reject touches on other balls while the tutorial runs.
        if(tutorNum <= 3)
        {
            foreach (DualMatchBallController item in tutorBalls)
            {
                item.isTutorBall = true;
                item.IncreaseSortOrder();
            }
            tutorTextDesp.doFingerAnimation(0);
            tutorDesp.OnUserTouchRelease();
            tutorDesp.DoFingerSlip(tutorBalls,0);
            line.positionCount = 0;
            // The demo line takes the colour of the first tutor ball, since a chain only ever
            // joins balls of one colour.
            line.startColor= tutorBalls[0].GetColor();
            line.endColor = tutorBalls[0].GetColor();
            this.line.gameObject.SetActive(true);
            line.sortingOrder = 1180;
            linePoints.Clear();
            doBallConnectAni(tutorBalls, 0);
        }
        LogController.GameTutorial(tutorNum);
    }
    /// <summary>
    /// Selects balls one by one to animate a chain, 0.7 s apart, and then loops. For three balls
    /// starting at 0: ball 0 at 0.7 s, ball 1 after another 0.7 s, ball 2 in a 1.4 s sequence that
    /// holds the full chain, then startIndex 3 resets the chain, selects ball 0 at once and
    /// continues from 1. It stops scheduling as soon as tutorContinue is false.
    /// </summary>
    private void doBallConnectAni(List<DualMatchBallController> balls, int startIndex)
    {
        if (balls.Count <= 0)
        {
            return;
        }
        if (!tutorContinue)
        {
            return;
        }
        // After the last ball the selection, sprites and x10 marks are cleared before the next
        // pass, so the queue never collects duplicates from earlier passes.
        if (startIndex >= balls.Count)
        {

            linePoints.Clear();
            selectedBalls.Clear();
            foreach (DualMatchBallController item in balls)
            {
                item.ChangeSprite(normalSprites[(int)item.ScoreType - 1]);
                item.desSetX10Multiple();
            }
            SelectOneBall(balls[0]);
            drawLine(linePoints);
            startIndex = 1;
        }
        // A sequence that is still alive is restarted rather than a second one being created;
        // OnComplete sets conneSeq to null so the next call builds a fresh one.
        if (null != conneSeq) {

            conneSeq.Restart();
        }
        else{
            float appendTime = 0.7f;
            float insertTime = 0f;
            conneSeq = DOTween.Sequence();
            // The last ball of the chain gets an extra 0.7 s in its sequence so the finished chain
            // stays visible before the loop starts again.
            if (startIndex + 1 >= balls.Count)
            {
                insertTime = 0.7f;
            }


            conneSeq.AppendInterval(appendTime + insertTime).InsertCallback(appendTime, () => {
                if (tutorContinue)
                {
                    SelectOneBall(balls[startIndex]);
                    drawLine(linePoints);
                }
            }).OnComplete(() => {
                conneSeq =null;
                if (tutorContinue)
                {
                    doBallConnectAni(balls, ++startIndex);
                }
            });
        }
    }
    /// <summary>
    /// Replaces every point of the line with the given list; the caller keeps the list and
    /// selectedBalls in step.
    /// </summary>
    private void drawLine(List<Vector3> points)
    {

        line.positionCount = points.Count;
        line.SetPositions(points.ToArray());
    }
    /// <summary>
    /// Waits about one second of frames, slides the tutorial text to x = 0 at its current height
    /// over 0.5 s, and only then starts step 1.
    /// </summary>
    private IEnumerator InitTutor()
    {
        float _time = 0;
        while (_time < 1f)
        {
            _time += Time.deltaTime;
            yield return null;
        }

        Vector2 middle = Vector2.zero+ Vector2.up* LearnLine.transform.position.y;
        LearnLine.transform.DOMove(middle, 0.5f, false).OnComplete(() =>
        {
            OnTutor(1);
        });

    }
    /// <summary>
    /// In the tutorial, columns 2 and 3 and the lower-right block get fixed numbers: column 2 is 2
    /// in rows 0–2, then 2 on even rows and 1 on odd rows; column 3 is 2 in rows 0–2, then 1 on
    /// even rows and 2 on odd rows; columns 4–5 below row 2 give 1 in column 4 and 2 in column 5.
    /// So [5,3], [4,2] and [3,3] are all 2.
    /// </summary>
    int getNum(int currLevelID, int row,int column)
    {
        if (!gameTutorFinished)
        {
            if (column % COLUMN == 2)
            {
                if (row <= 2)
                {
                    return 2;
                }
                else
                {
                    
                    return row % 2 == 0 ? 2 : 1;
                }
            }
            else if (column % COLUMN == 3)
            {
                if (row <= 2)
                {
                    return 2;
                }
                else
                {
                    
                    return row % 2 == 0 ? 1 : 2;
                    
                }
                
            }
            else if (column>=4&&row>2)
            {
                if (column %2 == 0)
                {
                    return 1;
                }
                else
                {
                    return 2;
                }
            }
        }
        // Integer Random.Range excludes its upper bound, so level 1 gives 1, 2 or 3 and level 4
        // gives 4, 5 or 6.
        return UnityEngine.Random.Range(currLevel.levelId, currLevel.levelId + 3);
    }
    /// <summary>
    /// Takes (row, column) despite the parameter names: x = (column - 3) × D and y = (3 - row) × D,
    /// since (ROW + 1) / 2 is integer 3, plus OddOffset. With D = 1.654, cell [0,0] lands at
    /// (-4.962 + 0.827, 4.962 - 1) = (-4.135, 3.962) and row 5 at y = -2D - 1.
    /// </summary>
    Vector2 getPosByCol_Row(int row, int colu)//列 行
    {
        return new Vector2(colu - COLUMN / 2, ROW - (row + (ROW + 1) / 2)) * BALL_DIAMETER + OddOffset;
    }
    #endregion
    /// <summary>
    /// Passes only when every colour counter has reached its target; an empty list counts as
    /// passed.
    /// </summary>
    bool checkLevelPass()
    {
        foreach (var s in scoreControllers)
        {
            if (!s.isPassed())
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Sets each counter to the current level's target for SCORE_TYPE i + 1; called at start and
    /// after each level change.
    /// </summary>
    void setScores()
    {
        for(int i = 0; i < scoreControllers.Count; i ++)
        {
            scoreControllers[i].SetScore(getScoreByType((SCORE_TYPE)(i + 1)));
        }
    }
    void setSteps(int totalSteps,float interV=0f)
    {
        stepCtr.SetScore(totalSteps, interV);
    }

    #endregion

    #region Input Functions
    /// <summary>
    /// Reads one pointer per frame. A press resets any previous chain and may start a new one,
    /// holding extends the chain through filterTouchedBall and redraws the line to the pointer, and
    /// release hands the chain to DoMerge. Input is ignored while steps are used up, paused, dead
    /// or out of steps.
    /// </summary>
    void checkPC()
    {
        if(isStepUseUp || gameover || isPause || Curr_steps_remain <= 0)
        {
            return;
        }

        // A raycast with a zero direction only returns the collider under the pointer itself.
        Vector2 posInWorld2D = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 rayap = Vector2.zero;
        RaycastHit2D hit2d = Physics2D.Raycast(posInWorld2D, rayap);
        if (Input.GetMouseButtonDown(0))
        {
            // Any press stops the tutorial demo and hides its line, so the player's own chain
            // replaces it.
            tutorContinue = false;
            this.line.gameObject.SetActive(false);
            LearnPanel.GetComponent<DMatchTutorController>().OnUserTouched();
            if (ifPointOnSomeBtn())
            {
                return;
            }


            // Restores every ball of the previous chain to its normal sprite and clears its x10
            // mark before a new chain starts.
            while (selectedBalls.Count > 0)
            {
                DualMatchBallController dequeue = selectedBalls.Dequeue();
                dequeue.desSetX10Multiple();
                dequeue.ChangeSprite(normalSprites[(int)dequeue.ScoreType - 1]);
            }
            linePoints.Clear();
            if (hit2d && hit2d.collider.gameObject.CompareTag("dmball"))
            {
                DualMatchBallController desp = hit2d.transform.GetComponent<DualMatchBallController>();
                // During the tutorial only the highlighted balls may start a chain.
                if (!gameTutorFinished && !desp.isTutorBall)
                {
                    this.line.gameObject.SetActive(false);
                    return;
                }

                SelectOneBall(desp);
                // With the delete prop armed, the pressed ball is removed and no chain starts;
                // doDeleteBall clears the flag.
                if (needDelete)
                {
                    doDeleteBall(desp);
                    return;
                }
                displayTempScore(desp.getNumber(), desp.GetColor());
                Color desp_col = desp.GetColor();
                line.startColor = desp_col;
                line.endColor = desp_col;
                currhitGO = hit2d.collider.gameObject;
                line.SetPosition(0, hit2d.transform.position);
                this.line.gameObject.SetActive(true);
                dragging = true;
            }
            // After the tutorial, dragging starts even when the press missed every ball, so
            // sliding onto a ball later still begins a chain through the currhitGO == null branch.
            if (gameTutorFinished)
            {
                dragging = true;
            }
            needDelete = false;
        }
        if (dragging)
        {
            // 已经选择过某一颗ball
            if (hit2d && hit2d.transform.CompareTag("dmball"))
            {
                // No chain yet (the press began off a ball): the first ball touched becomes the
                // start, subject to the same tutorial restriction.
                if (currhitGO == null)
                {
                    DualMatchBallController desp = hit2d.transform.GetComponent<DualMatchBallController>();
                    
                    if (!gameTutorFinished && !desp.isTutorBall)
                    {
                        return;
                    }
                    SelectOneBall(desp);
                    Color desp_col = desp.GetColor();
                    line.startColor = desp_col;
                    line.endColor = desp_col;
                    this.line.gameObject.SetActive(true);
                }
                else
                {
                    DualMatchBallController desp_curr = currhitGO.GetComponent<DualMatchBallController>();
                    DualMatchBallController desp_hit = hit2d.transform.GetComponent<DualMatchBallController>();
                    // In the tutorial only highlighted balls can be added while dragging; touching
                    // other balls leaves the chain unchanged.
                    if (!gameTutorFinished)
                    {
                        if (desp_hit.isTutorBall)
                        {
                           
                            filterTouchedBall(desp_curr, desp_hit);
                        }
                    }
                    else
                    {
                        filterTouchedBall(desp_curr, desp_hit);
                    }

                    
                }
            }
            Vector2 mouseInWorldPos2D = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The line gets one more point than the chain, and that last point follows the
            // pointer.
            line.positionCount = linePoints.Count + 1;
            line.SetPositions(linePoints.ToArray());
            line.SetPosition(linePoints.Count, mouseInWorldPos2D);  
        }
        // Fades the score texts in the chain's colour, resets the line to one point, then merges
        // or discards the chain; DoMerge needs selectedBalls intact, so it runs after the line is
        // cleared and before dragging ends.
        if (Input.GetMouseButtonUp(0))
        {

            if (selectedBalls.Count > 0)
            {
                Color col = selectedBalls.ElementAt(0).GetColor();
                fadeAllScoreText(col);
            }
            else
            {
                fadeAllScoreText();
            }
            currhitGO = null;
            this.line.gameObject.SetActive(false);
            line.positionCount = 1;
            linePoints.Clear();
            DoMerge();
            dragging = false;
        }
    }

    /// <summary>
    /// Decides what touching desp_hit does to a chain that ends at currhitGO: an adjacent,
    /// unselected ball of the same colour is added; the second-to-last ball removes the last one
    /// (backtracking); a same-colour ball further away, or any other ball in the same row or
    /// column, fills in same-colour balls along the straight path. Hovering over the current end
    /// ball changes nothing except refreshing the score preview.
    /// </summary>
    void filterTouchedBall(DualMatchBallController desp_curr,DualMatchBallController desp_hit)
    {
        if (isSameType(currhitGO, desp_hit.gameObject))
        {
            if (isConnected(currhitGO, desp_hit.gameObject))
            {
                if (!selectedBalls.Contains(desp_hit))
                {
                    SelectOneBall(desp_hit);
                }
                else if (checkHitGOPosInSelectedQueue(desp_hit))
                {
                    linePoints.RemoveAt(linePoints.Count - 1);
                    DualMatchBallController last = selectedBalls.Last();
                    last.ChangeSprite(normalSprites[(int)last.ScoreType - 1]);
                    // Queue has no removal by value, so Remove rebuilds it without that ball.
                    selectedBalls = Remove(last);

                    last.desSetX10Multiple();
                    checkX10Multyple();
                    // After a pop at least one ball remains, because backtracking needs two or
                    // more in the chain.
                    if (selectedBalls.Last().getX10State())
                    {
                        MusicController.PlaySoundByName("3match_connect_3more");
                    }
                    else
                    {
                        MusicController.PlaySoundByName("3match_connect_single");
                    }
                    setX10Render();
                    currhitGO = desp_hit.gameObject;
                }
            }
            else
            {
                selecteAutomatically(desp_curr, desp_hit);
            }

        }
        else if (currhitGO != desp_hit.gameObject&&isVerticleOrHorizontal(desp_curr, desp_hit))
        {
            selecteAutomatically(desp_curr, desp_hit);
        }
        showScore(getSelectedBallsTotalScore(), desp_curr.GetColor());
    }
    /// <summary>
    /// 滑动选中剩余选中的相同数的ball，在水平和垂直方向上
    /// </summary>
    void selecteAutomatically(DualMatchBallController desp_curr, DualMatchBallController desp_hit)
    {
        if (desp_curr.column == desp_hit.column)
        {
            int di = desp_curr.row - desp_hit.row;
            if (Mathf.Abs(di) <= 1)
            {
                // Neighbours one cell apart need no fill-in; the adjacency path handles them.
                return;
            }
            if (di > 0)//向下
            {
                for (int i = desp_curr.row - 1; i > desp_curr.row - Mathf.Abs(di); i--)
                {

                    if (map[i, desp_curr.column].ScoreType != desp_curr.ScoreType || selectedBalls.Contains(map[i, desp_curr.column]))
                    {
                        break;
                    }

                    SelectOneBall(map[i, desp_curr.column]);
                }
            }
            else
            {
                for (int i = desp_curr.row + 1; i < desp_curr.row + Mathf.Abs(di); i++)
                {
                    if (map[i, desp_curr.column].ScoreType != desp_curr.ScoreType || selectedBalls.Contains(map[i, desp_curr.column]))
                    {
                        break;
                    }

                    SelectOneBall(map[i, desp_curr.column]);
                }
            }
        }
        else
        {
            // Any pair not in the same column is walked along desp_curr's row across the columns
            // between the two balls.
            int di = desp_curr.column - desp_hit.column;
            if (Mathf.Abs(di) <= 1)
            {
                return;
            }
            if (di > 0)
            {
                for (int i = desp_curr.column - 1; i > desp_curr.column - Mathf.Abs(di); i--)
                {
                    if (map[desp_curr.row, i].ScoreType != desp_curr.ScoreType || selectedBalls.Contains(map[desp_curr.row, i]))
                    {
                        break;
                    }

                    SelectOneBall(map[desp_curr.row, i]);
                }
            }
            else
            {
                for (int i = desp_curr.column + 1; i < desp_curr.column + Mathf.Abs(di); i++)
                {
                    if (map[desp_curr.row, i].ScoreType != desp_curr.ScoreType || selectedBalls.Contains(map[desp_curr.row, i]))
                    {
                        break;
                    }

                    SelectOneBall(map[desp_curr.row, i]);
                }
            }
        }
    }
    /// <summary>
    /// True when the two balls share a row or a column; diagonals count only through isConnected.
    /// </summary>
    bool isVerticleOrHorizontal(DualMatchBallController desp_a, DualMatchBallController desp_b)
    {
        return desp_a.column == desp_b.column || desp_a.row == desp_b.row;
    }
    #endregion

    #region text functions
    /// <summary>
    /// Called without a colour, the texts fade toward transparent black.
    /// </summary>
    void fadeAllScoreText(Color col=default)
    {
        fadeTextMeshGradually(tempScoreText, col);
        fadeTextMeshGradually(comboCountText, col);
        fadeTextMeshGradually(comboScoreText, col);
    }

    /// <summary>
    /// With at least one run of three or more equal numbers, shows "Combo n" and score × n and
    /// hides the plain score; otherwise shows the plain sum and hides the combo texts. DOComplete
    /// runs before each direct colour set so a pending tween cannot overwrite the hidden state.
    /// </summary>
    void showScore(int score, Color col)
    {
        int combo1Cnt = findSameSeriesCnt();
        if (combo1Cnt > 0)
        {
            comboCountText.text = "Combo " + combo1Cnt;
            comboScoreText.text = (score * combo1Cnt) + string.Empty;
            fadeTextMeshGradually(tempScoreText, col);
            showTextMeshGradually(comboCountText, col);
            showTextMeshGradually(comboScoreText, col);
            col.a=0;
            tempScoreText.DOComplete();
            tempScoreText.color = col;
        }
        else
        {
            tempScoreText.text = score + string.Empty;
            showTextMeshGradually(tempScoreText,col);

            col.a=0;
            comboCountText.DOComplete();
            comboCountText.color = col;
            comboScoreText.DOComplete();
            comboScoreText.color = col;
        }
    }

    /// <summary>
    /// Jumps all three score-text tweens to their end state.
    /// </summary>
    public void killTempScoreAni()
    {
        tempScoreText.DOComplete();
        comboCountText.DOComplete();
        comboScoreText.DOComplete();
    }

    void displayTempScore(int tempScore,Color col)
    {
        tempScoreText.text = tempScore + string.Empty;
        showTextMeshGradually(tempScoreText,col);
    }

    /// <summary>
    /// Finishing any running tween first makes the new fade start from a settled colour.
    /// </summary>
    void showTextMeshGradually(TextMeshProUGUI text,Color col)
    {
        text.DOComplete();
        text.DOColor(col, 0.5f);
    }
    /// <summary>
    /// Keeps the text visible for 0.9 s and then fades its alpha to zero over 0.5 s.
    /// </summary>
    void fadeTextMeshGradually(TextMeshProUGUI text, Color col=default)
    {
        col.a = 0;
        text.DOComplete();
        text.DOColor(col, 0.5f).SetDelay(0.9f);
    }
    #endregion

    /// <summary>
    /// Removes one ball with the delete prop: it scores that ball as a one-ball chain (it was just
    /// selected in checkPC), clears its cell, refills the board, then charges the current price and
    /// doubles it.
    /// </summary>
    void doDeleteBall(DualMatchBallController desp)
    {
        DOBangEff(desp.transform.position, desp.GetColor());
        doAddScoreEff(desp.transform.position, scoreControllers[(int)desp.ScoreType - 1].transform.position, desp.ScoreType,desp.GetColor());
         
        DeleteOneFromMap(desp);
        desp.Destroy();
        FillMap();
        needDelete = false;
        // Stars are charged here, when the ball is actually chosen, not when the prop is
        // confirmed.
        ApplicationModel.StarNum -= currBomPrice;
        OnStarNumChanged();
        LogController.GamePropClick( currBomPrice, "deletebal",  true);
        LogController.PropConsumeStarEvent("deletebal", currBomPrice, GameFinalData.Color3MatchSceneName);
        currBomPrice *= 2;
        DeletePriceText.text = currBomPrice.ToString();
    }

  
    /// <summary>
    /// Refreshes every chained ball's x10 look after the marks were recomputed.
    /// </summary>
    void setX10Render()
    {
        for (int i = 0; i < selectedBalls.Count; i++)
        {
            selectedBalls.ElementAt(i).checkX10State();
        }
    }


    /// <summary>
    /// Returns a new queue holding every ball except delete, in order; an empty queue is returned
    /// unchanged.
    /// </summary>
    Queue<DualMatchBallController> Remove(DualMatchBallController delete)
    {
        if (selectedBalls.Count <= 0)
        {
            return selectedBalls;
        }
        Queue<DualMatchBallController> newSelected = new Queue<DualMatchBallController>();
        for (int i = 0; i < selectedBalls.Count; i++)
        {
            if (delete != selectedBalls.ElementAt(i))
            {
                newSelected.Enqueue(selectedBalls.ElementAt(i));
            }
        }
        return newSelected;
    }


    /// <summary>
    /// True only when hitDesp is the second-to-last ball, meaning the pointer moved back along the
    /// chain.
    /// </summary>
    bool checkHitGOPosInSelectedQueue(DualMatchBallController hitDesp)
    {
        if (selectedBalls.Count < 2)
        {
            return false;
        }
        return selectedBalls.ElementAt(selectedBalls.Count - 2) == hitDesp;
    }

    /// <summary>
    /// Adds one ball to the end of the chain and keeps the line points and currhitGO in step with
    /// it. When the new ball and the two before it have the same number, those three get the x10
    /// mark; a fourth equal ball marks the latest three, which extends the run by one.
    /// </summary>
    void SelectOneBall(DualMatchBallController selected)
    {
        selectedBalls.Enqueue(selected);
        linePoints.Add( selected.transform.position);
        currhitGO = selected.gameObject;
        selected.ChangeSprite(selectSprites[(int)selected.ScoreType - 1]);
        selected.OnSelected();
        
        if(selectedBalls.Count < 3)
        {
            MusicController.PlaySoundByName("3match_connect_single");
            return;
        }
        if(selected.getNumber() == selectedBalls.ElementAt(selectedBalls.Count - 2).getNumber())
        {
            if (selectedBalls.ElementAt(selectedBalls.Count - 3).getNumber() == selectedBalls.ElementAt(selectedBalls.Count - 2).getNumber())//已经连续3个相同的球为起始
            {
                MusicController.PlaySoundByName("3match_connect_3more");
                for (int i = selectedBalls.Count - 3; i < selectedBalls.Count; i++)
                {
                    selectedBalls.ElementAt(i).setX10Multiple();
                }
            }
            else
            {
                MusicController.PlaySoundByName("3match_connect_single");
            }
        }
        else
        {
            MusicController.PlaySoundByName("3match_connect_single");
        }
    }



    /// <summary>
    /// Rebuilds every x10 mark from scratch by scanning runs of equal numbers. For numbers 1, 1, 2,
    /// 2, 2 the two 1s stay unmarked, the run of 2s stays unmarked at lengths 1 and 2, and all
    /// three 2s are marked once the run reaches three. Chains shorter than three lose every mark.
    /// </summary>
    void checkX10Multyple()
    {
        if(selectedBalls.Count < 3)
        {
            for (int i = 0; i < selectedBalls.Count; i++)
            {
                selectedBalls.ElementAt(i).desSetX10Multiple();
            }
            return;
        }

        Queue<DualMatchBallController> temp = new Queue<DualMatchBallController>();
        for(int i = 0; i < selectedBalls.Count; i ++)
        {
            temp.Enqueue(selectedBalls.ElementAt(i));
        }


        int num = selectedBalls.ElementAt(0).getNumber();
        List<DualMatchBallController> samebeforeList = new List<DualMatchBallController>();
        
        while (temp.Count > 0)
        {
            DualMatchBallController despDequeue = temp.Dequeue();
            if (despDequeue.getNumber() == num)
            {
                samebeforeList.Add(despDequeue);
            }
            else
            {
                samebeforeList.Clear();
                samebeforeList.Add(despDequeue);
            }
            num = despDequeue.getNumber();
            if(samebeforeList.Count >= 3)
            {
                for(int i = 0; i < samebeforeList.Count; i++)
                {
                    samebeforeList[i].setX10Multiple();
                }
            }
            else
            {
                for (int i = 0; i < samebeforeList.Count; i++)
                {
                    samebeforeList[i].desSetX10Multiple();
                }
            }
        }

    }

    /// <summary>
    /// Same colour and same ball shape, and never the same object, so touching the current end ball
    /// is not treated as a match.
    /// </summary>
    bool isSameType(GameObject a, GameObject b)
    {
        DualMatchBallController desp_a = a.GetComponent<DualMatchBallController>();
        DualMatchBallController desp_b = b.GetComponent<DualMatchBallController>();
        return (a != b) && desp_a.ScoreType == desp_b.ScoreType && desp_a.ballType==desp_b.ballType;
    }

    /// <summary>
    /// Neighbours in all eight directions: both row and column differ by at most one.
    /// </summary>
    bool isConnected(GameObject a,GameObject b)
    {
        DualMatchBallController desp_a = a.GetComponent<DualMatchBallController>();
        DualMatchBallController desp_b = b.GetComponent<DualMatchBallController>();

        int ci = Mathf.Abs(desp_a.row - desp_b.row);
        int li = Mathf.Abs(desp_a.column - desp_b.column);

        if(li <= 1 && ci <= 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Chains of two or fewer are discarded without spending a step; in tutorial steps 1–3 the demo
    /// is replayed. Longer chains spend one step, score, and collapse into the last ball.
    /// </summary>
    void DoMerge()
    {
        if(selectedBalls.Count <= 2)
        {
            while(selectedBalls.Count > 0)
            {
                DualMatchBallController disSelect = selectedBalls.Dequeue();
                disSelect.ChangeSprite(normalSprites[(int)disSelect.ScoreType - 1]);
            }
            if (!gameTutorFinished)
            {
                if (currTutorStep > 3)
                {
                    return;
                }
                OnTutor(currTutorStep,true);
            } 
            return;
        }
        LearnPanel.SetActive(false);
        Curr_steps_remain -= 1;

        DualMatchBallController target = selectedBalls.Last();
        SCORE_TYPE score_type = target.ScoreType;
        DOBangEff(target.transform.position, target.GetColor());
        Vector3 targetPos = scoreControllers[(int)score_type - 1].transform.position;
        // Scoring must run before clearSelectes_DeleteMap_FillMap, because it reads selectedBalls,
        // which that method empties.
        doAddScoreEff(target.transform.position, targetPos, score_type,target.GetColor());
        clearSelectes_DeleteMap_FillMap();
    }

    /// <summary>
    /// Score = sum of each chained ball's GetMergeNumber, multiplied by the number of equal-number
    /// runs of three or more when there is at least one. A sum of 60 with two such runs gives 120;
    /// with none it stays 60. The total is added at once, while the colour counter only changes
    /// when the fly effect lands.
    /// </summary>
    void doAddScoreEff(Vector3 startPos,Vector3 target,SCORE_TYPE score_type,Color col)
    {
        startPos.z = 0;
        target.z = 0;
        int generate_score = getSelectedBallsTotalScore();
        int combo1Cnt = findSameSeriesCnt();
        if (combo1Cnt > 0)
        {
            generate_score *= combo1Cnt;
        }
        add2TotalScore(generate_score);
        setEff(startPos, target, col,false, generate_score, score_type);
    }

    /// <summary>
    /// All chained balls slide to the last ball's position in 0.2 s and are destroyed when each
    /// tween ends. Their map cells are cleared immediately, and FillMap runs only once the whole
    /// joined sequence has finished.
    /// </summary>
    private void clearSelectes_DeleteMap_FillMap()
    {
        DualMatchBallController target = selectedBalls.Last();
        Vector2 pos = target.transform.position;

        Sequence sq = DOTween.Sequence();
        while (selectedBalls.Count > 0)
        {
            DualMatchBallController same = selectedBalls.Dequeue();
            sq.Join(same.transform.DOMove(pos, 0.2f).OnComplete(() => {
                same.Destroy();
            }));
            DeleteOneFromMap(same);
        }
        sq.onComplete =  () => {
            FillMap();
        };
    }

    /// <summary>
    /// Sums the merge value of every chained ball.
    /// </summary>
    int getSelectedBallsTotalScore()
    {
        int sum = 0;
        for (int i = 0; i < selectedBalls.Count; i++)
        {
            sum += selectedBalls.ElementAt(i).GetMergeNumber();
        }
        return sum;
    }

    /// <summary>
    /// 判断出现了几组相连三个或者以上的
    /// </summary>
    /// <returns>相同段的个数</returns>
    int findSameSeriesCnt()
    {
        // Counts runs of three or more equal numbers in chain order; it needs at least one
        // selected ball. Trace for 3, 3, 4, 4, 4: indices 0–1 extend a run of 3s to end 1; index 2
        // differs, 1 - 0 < 2 so no pair, and the new run starts at 2; index 3 sets end 3; index 4
        // is the last and equal, so end 4 and 4 - 2 = 2 records one pair. Each pair adds two
        // entries, hence Count / 2.
        int temp = selectedBalls.ElementAt(0).getNumber();
        int startSameIndex = 0;
        int endSameIndex = 0;
        List<int> pairIndex = new List<int>();
        for (int i = 0; i < selectedBalls.Count; i++)
        {
            if (i == selectedBalls.Count - 1)
            {
                if (temp == selectedBalls.ElementAt(i).getNumber())
                {
                    endSameIndex = i;
                }
                if (endSameIndex - startSameIndex >= 2)
                {
                    pairIndex.Add(startSameIndex);
                    pairIndex.Add(endSameIndex);
                }

                break;
            }
            if (temp == selectedBalls.ElementAt(i).getNumber())
            {
                endSameIndex = i;
            }
            else
            {
                temp = selectedBalls.ElementAt(i).getNumber();
                if (endSameIndex - startSameIndex >= 2)
                {
                    pairIndex.Add(startSameIndex);
                    pairIndex.Add(endSameIndex);
                }

                startSameIndex = i;
            }
        }
        return pairIndex.Count / 2;
    }
    #region login??
    /// <summary>
    /// Reuses one shared burst object: it moves it, tints every child particle system, and plays
    /// them; the particle array is cached on first use.
    /// </summary>
    void DOBangEff(Vector2 targetPos,Color col)
    {
        BangEffGO.transform.position = targetPos;
        BangEffGO.SetActive(true);
        if (BangEffPS == null)
        {
            BangEffPS = BangEffGO.GetComponentsInChildren<ParticleSystem>();
        }
        foreach (ParticleSystem var in BangEffPS)
        {
            var.startColor = col;
            var.Play();
        }
    }
    #endregion

    #region add score animation
    /// <summary>
    /// Moves the colour counter by score and by score / target of its bar (50 toward a target of
    /// 200 fills 0.25). When the counter finishes, the callback either advances the level, if every
    /// colour is now complete, or ends the game when no steps remain.
    /// </summary>
    void addScore(int score, SCORE_TYPE _type)
    {
        if (score <= 0 || _type == SCORE_TYPE.NONE)
        {
            Debug.LogError("score to add is 0 or the score type is none: " + score+_type);
            return;
        }
        scoreControllers[(int)_type - 1].ChangeScore(score, (float)score / (float)getScoreByType(_type),!needDelete,()=> {
            if (checkLevelPass())
            {
                // Bonus of 10 × level per unused step, taken before steps are reset: four left at
                // level 2 gives 80.
                stepRemainScore = Curr_steps_remain * 10*currLevel.levelId;
                DualMatchApplicationModel.OnNextLevel();
                currLevel = DualMatchApplicationModel.currLevel;
                // Setting the field first makes the property's diff zero, so the setter adjusts
                // the warning and proportion without animating a change; onNextLevel then sets the
                // bar itself.
                curr_steps_remain = currLevel.step;
                Curr_steps_remain = currLevel.step;
                ApplicationModel.Stage = currLevel.levelId;
                proportionPerStep = 1f / currLevel.step;

                Invoke("onNextLevel", 1f);
            }
            else if (Curr_steps_remain <= 0  )
            {
                IsDead = true;
            }
        });
    }

    /// <summary>
    /// Circles the level-up effect around the step counter at 500°/s clockwise, bursts at 0.36 s,
    /// keeps circling to 0.72 s, shows "Stage Clear", and at 1.2 s clears levelUpLock and hides the
    /// circle. time is not reset between phases, so each totalT is a cumulative deadline.
    /// </summary>
    private IEnumerator doLevelUpEff()
    {
        levelUpEff_circle.transform.localPosition = Vector3.up * 90;
        float time = 0;
        levelUpEff_circle.SetActive(true);
        float totalT = 0.36f;
        levelUpEff_circle.transform.Find("xingxing").GetComponent<ParticleSystem>().startLifetime = 2f;
        while (time <= totalT)
        {
            levelUpEff_circle.transform.RotateAround(stepCtr.transform.position, new Vector3(0, 0, -1), Time.deltaTime * 500);
            time += Time.deltaTime;
            yield return null;
        }
        levelUpEff_boom.GetComponent<ParticleSystem>().Play();
        levelUpEff_circle.transform.Find("xingxing").GetComponent<ParticleSystem>().startLifetime = 0;
        totalT = 0.72f;
        while (time <= totalT)
        {

            levelUpEff_circle.transform.RotateAround(stepCtr.transform.position, new Vector3(0, 0, -1), Time.deltaTime * 500);
            time += Time.deltaTime;
            yield return null;
        }

        DMPraiseController.Show("Stage Clear", Color.white, Ease.OutBack);
        totalT = 1.2f;
        while (time <= totalT)
        {
            time += Time.deltaTime;
            yield return null;
        }
        levelUpLock = false;
        levelUpEff_circle.SetActive(false);
       
    }

    #endregion
    /// <summary>
    /// Negative amounts are rejected; zero still passes and is reported to DualScoreManager.
    /// </summary>
    void add2TotalScore(int score)
    {
        if (score < 0)
        {
            Debug.LogError("the score is less than or equal with 0");
            return;
        }
        totalScore += score;
        DualScoreManager.OnScoreChanged(score);
    }
    /// <summary>
    /// Runs one second after a pass: it pays the step bonus, loads the new targets and level label,
    /// resets the step bar, and logs the time taken for the level.
    /// </summary>
    void onNextLevel()
    {
        add2TotalScore(stepRemainScore);
        stepRemainScore = 0;
        setScores();
        currLevelText.text = currLevel.levelId + string.Empty;
        setSteps(Curr_steps_remain, (currLevel.step - Curr_steps_remain) * proportionPerStep);
        StartCoroutine(doLevelUpEff());
        LogController.GameStageRiseTime(Time.timeSinceLevelLoad - PreviousLevelTime,currLevel.levelId);
        PreviousLevelTime = Time.timeSinceLevelLoad;
    }

    /// <summary>
    /// Stores the new count and animates the step counter by diff = old - new (positive when
    /// spending). At a 20-step level one step spent gives diff 1 and a 0.05 bar change; buying 2 at
    /// 20 raises the count to 22, so proportion becomes 1/22 and the change is -2/22. A negative
    /// count is stored but skips the display update, and five or fewer steps turns the warning on.
    /// </summary>
    private int Curr_steps_remain
    {
        get
        {
            return curr_steps_remain;
        }
        set
        {
            int diff = curr_steps_remain - value;
                curr_steps_remain = value;
                if (curr_steps_remain < 0)
                {
                    Debug.LogError("the steps remained can not be less than 0, maybe the last merge happened too quick,check logic error!");
                    return;
                }
                if (curr_steps_remain > currLevel.step)
                {
                    proportionPerStep = 1f / curr_steps_remain;
                }
                stepCtr.ChangeScore(diff,proportionPerStep* diff,false);
            if (curr_steps_remain <= 5)
            {
                stepCtr.DOStepsLessWarning();
            }else
            {
                stepCtr.StopDoWarning();
            }

        }
    }
    /// <summary>
    /// Every write is mirrored into ApplicationModel.Score.
    /// </summary>
    public int totalScore
    {
        get { return curr_score; }
        set
        {
            curr_score = value;
            ApplicationModel.Score = curr_score;
        }
    }
    /// <summary>
    /// Returns the current level's target for one colour; NONE or an unknown value logs an error
    /// and returns -1.
    /// </summary>
    int getScoreByType(SCORE_TYPE type)
    {
        switch (type)
        {
            case SCORE_TYPE.GREEN:
                return currLevel.greenScore;
            case SCORE_TYPE.BLUE:
                return currLevel.blueScore;
            case SCORE_TYPE.RED:
                return currLevel.redScore;
            case SCORE_TYPE.YELLOW:
                return currLevel.yellowScore;
            case SCORE_TYPE.NONE:
                Debug.LogError("the type is invalid none");
                return -1;
            default:
                Debug.LogError("the score_type is not in enum SCORE_TYPE,the type is: " + type);
                return -1;
        }
    }

    /// <summary>
    /// Clears the single cell holding desp and stops there; a ball not found leaves map unchanged.
    /// </summary>
    void DeleteOneFromMap(DualMatchBallController desp)
    {
        for(int i = 0; i < COLUMN; i++)
        {
            for(int j = 0;j < ROW; j ++)
            {
                if(map[i,j]== desp)
                {
                    map[i, j] = null;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Refills each column with gaps. Remaining balls keep their top-to-bottom order, are packed
    /// into the bottom rows and slide there in 0.14 s. New balls appear 2.5 diameters above the
    /// empty top cells at zero scale and drop in after a 0.3 s pause. A separate 1 s timer then
    /// moves the tutorial to its next step.
    /// </summary>
    void FillMap()
    {
        List<DualMatchBallController> nulls = new List<DualMatchBallController>();
        List<DualMatchBallController> fallBalls = new List<DualMatchBallController>();
        Sequence fillSeq = DOTween.Sequence();
        Sequence fallSeq = DOTween.Sequence();

        for (int i = 0; i < COLUMN; i++)
        {
            nulls.Clear();

            for (int j = 0; j < ROW; j++)
            {
                if (map[j, i] != null)
                {
                    nulls.Add(map[j, i]);
                }
            }

            int k = nulls.Count;
            if (k < ROW)
            {
                // Assigns from the bottom up, taking the list from its end: a column that lost
                // rows 2 and 4 keeps four balls, which fill rows 5 to 2 with their order
                // unchanged; each moved ball is told its new cell.
                for (int j = ROW - 1; j >= ROW - nulls.Count; j--)
                {
                    k -= 1;
                    map[j, i] = nulls[k];
                    Vector2 targetPos = getPosByCol_Row(j, i);
                    map[j, i].ChangeRowColumn(j, i);
                    fillSeq.Join(map[j, i].transform.DOLocalMove(targetPos, 0.14f).SetEase(Ease.Linear));
                }
                // Rows 0 up to ROW - remaining - 1 are empty after packing; each new ball gets a
                // random number in [levelId, levelId + 2] and one of the four normal sprites at
                // random.
                for (int j = 0; j < ROW - nulls.Count; j++)
                {
                    GameObject singleBallGO = DualMatchBallPool.Instance.GetPooledObject();
                    singleBallGO.transform.SetParent(ballsContainer);
                    Vector2 targetPos = getPosByCol_Row(j, i);
                    Vector2 startPos = targetPos + Vector2.up * (2.5f * BALL_DIAMETER);
                    DualMatchBallController desp = singleBallGO.GetComponent<DualMatchBallController>();
                    desp.setPosition(startPos);
                    desp.targetPos = targetPos;
                    desp.setBall(UnityEngine.Random.Range(currLevel.levelId, currLevel.levelId + 3),j,i, normalSprites[UnityEngine.Random.Range(0, 4)], DUALMATCHBALLTYPE.CIRCLE);

                    map[j, i] = desp;

                    singleBallGO.transform.localScale = Vector3.zero;
                    singleBallGO.SetActive(true);
                    singleBallGO.transform.localScale = Vector3.zero;
                    fallBalls.Add(desp);
                }
            }
        }
        // New balls are shown at 1/scale, matching the scaled board, only after the existing balls
        // have settled.
        fillSeq.AppendInterval(0.3f);
        fillSeq.OnComplete(()=> {
            foreach (DualMatchBallController var in fallBalls)
            {
                var.transform.localScale = Vector2.one / scale;
                var.transform.DOLocalMove(var.targetPos, 0.14f).SetEase(Ease.Linear);
            }
        });
        // Fixed one-second delay, independent of fillSeq, before the tutorial advances.
        fallSeq.AppendInterval(1f);
        fallSeq.OnComplete(()=> {
            if (!gameTutorFinished)
            {
                currTutorStep++;
                OnTutor(currTutorStep);
            }
            
        });
    }
    #region props
    /// <summary>
    /// Opens the confirm panel for the delete prop; it is blocked after game over and during the
    /// tutorial.
    /// </summary>
    public void OnClickDeleteBtn()
    {
        if (gameover || !gameTutorFinished)
        {
            return;
        }
        propType = 1;
        propUserUI.SetActive(true);
    }
    /// <summary>
    /// Opens the confirm panel for buying steps; it is blocked when no steps remain, after game
    /// over and during the tutorial.
    /// </summary>
    public void OnClickAdd2StepsBtn()
    {
        if (gameover || !gameTutorFinished || Curr_steps_remain <= 0)
        {
            return;
        }
        propType = 2;
        propUserUI.SetActive(true);
    }
    /// <summary>
    /// Which prop the confirm panel is for: 0 none, 1 delete, 2 add steps.
    /// </summary>
    private int propType = 0;
    public GameObject propUserUI;
    public void Prop_Click_0()
    {
        // 取消
        propType = 0;
        propUserUI.SetActive(false);
    }
    /// <summary>
    /// Confirms the pending prop with stars. Delete only arms needDelete and is charged when a ball
    /// is picked; add-steps is charged now, and its fly effect adds two steps on landing. Either
    /// way the panel closes and propType returns to 0.
    /// </summary>
    public void Prop_Click_1()
    {
        Debug.Log("----------------------------1 , propType:" + propType);
        if (propType == 1)
        {
            // A balance exactly equal to the price is enough.
            if (ApplicationModel.StarNum - currBomPrice >= 0)
            {
                needDelete = true;
            }
            else
            {
                LogController.GamePropClick(currBomPrice, "deletebal", false);
                OpenStore();
                ADS.Instance.showToast("星星数量不足");
            }
        }
        else if (propType == 2)
        {
            if (ApplicationModel.StarNum - currAddStepsPrice >= 0)
            {
                ApplicationModel.StarNum -= currAddStepsPrice;
                OnStarNumChanged();
                setEff(AddStepPriceText.transform.parent.position, stepCtr.transform.position, Color.white, true);

                LogController.GamePropClick( currAddStepsPrice, "add2steps",  true);
                LogController.PropConsumeStarEvent("add2steps", currAddStepsPrice, GameFinalData.Color3MatchSceneName);

                currAddStepsPrice *= 2;
                AddStepPriceText.text = currAddStepsPrice.ToString();
            }
            else
            {
                LogController.GamePropClick(currAddStepsPrice, "add2steps",  false);
                OpenStore();
                ADS.Instance.showToast("星星数量不足");
            }
        }
        propType = 0;
        propUserUI.SetActive(false);
    }
    public void Prop_Click_2()
    {
        // Asks for a rewarded video; the result arrives by name at CallBack_Prop_Click_DualMatch
        // on this GameObject.
        ADS.Instance.showVideoADS(this.gameObject.name, "CallBack_Prop_Click_DualMatch", "10");
    }

    public void CallBack_Prop_Click_DualMatch(string msg)
    {
        // Any result other than "success", including null, leaves the prop pending and the panel
        // open.
        if (msg == null || "success" != msg)
        {
            return;
        }
        if (propType == 1)
        {
            // The price is credited first so that doDeleteBall's charge nets to zero for a
            // video-paid delete.
            ApplicationModel.StarNum += currBomPrice;
            needDelete = true;
        }
        else if (propType == 2)
        {
            OnStarNumChanged();
            setEff(AddStepPriceText.transform.parent.position, stepCtr.transform.position, Color.white, true);
            LogController.GamePropClick(currAddStepsPrice, "add2steps",  true);
            LogController.PropConsumeStarEvent("add2steps", currAddStepsPrice, GameFinalData.Color3MatchSceneName);
            currAddStepsPrice *= 2;
            AddStepPriceText.text = currAddStepsPrice.ToString();
        }
        propType = 0;
        propUserUI.SetActive(false);
    }

    /// <summary>
    /// Flies the shared star effect from flyStartPos to addScoreTargetPos in the given colour. On
    /// arrival it plays the half-transparent burst and then either adds two steps (isStep) or
    /// credits generate_score to score_type's counter. Because the effect objects are shared,
    /// overlapping calls move and recolour the same objects.
    /// </summary>
    void setEff(Vector3 flyStartPos, Vector3 addScoreTargetPos, Color effCol,bool isStep=true,int generate_score = 0, SCORE_TYPE score_type = SCORE_TYPE.NONE )
    {
        AddScoreFlyStarEffGO.transform.position = flyStartPos;
        AddScoreEffGO.transform.position = addScoreTargetPos;
        AddScoreFlyStarEffGO.SetActive(true);
        if (AddScorePS == null)
        {
            AddScorePS = AddScoreEffGO.GetComponentsInChildren<ParticleSystem>();
        }
        if(addScoreFlyStarPS == null)
        {
            addScoreFlyStarPS = AddScoreFlyStarEffGO.GetComponentsInChildren<ParticleSystem>();
        }
        foreach (ParticleSystem var in addScoreFlyStarPS)
        {
            var.startColor = effCol;
        }
        var trailCtr = AddScoreFlyStarEffGO.GetComponentInChildren<TrailRenderer>();
        trailCtr.startColor = effCol;
        trailCtr.endColor = effCol;
        StartCoroutine(GameUtils.moveToWithConic(AddScoreFlyStarEffGO, addScoreTargetPos, 0.3f, 0.3f, () =>
        {
            foreach (ParticleSystem var in AddScorePS)
            {
                var main = var.main;
                effCol.a = 0.5f;
                ParticleSystem.MinMaxGradient gr = new ParticleSystem.MinMaxGradient(effCol,effCol);
                main.startColor = gr;
                var.Play();
            }
            MusicController.PlaySoundByName("3match_merge_bang");
            AddScoreFlyStarEffGO.SetActive(false);


            if (isStep)
            {
                Curr_steps_remain += 2;
            }
            else
            {
                addScore(generate_score, score_type);
            }
        }));
        MusicController.PlaySoundByName("3match_merge_fly");
    }

    /// <summary>
    /// Refreshes the star count shown on the play panel.
    /// </summary>
    void OnStarNumChanged()
    {
        playPanelStarsText.text = ApplicationModel.StarNum + string.Empty;
    }
    #endregion
    #region login??
    /// <summary>
    /// Opens the star store and hides the banner ad, except after game over or during the tutorial.
    /// </summary>
    void OpenStore()
    {
        if (gameover ||  !gameTutorFinished)
        {
            return;
        }
        storeStarInfo.SetActive(true);
        WWGMADManager.Instance.HideBanner();
    }
    public void OnclickStarBtn()
    {
        if (gameover || !gameTutorFinished)
        {
            return;
        }
        storeStarInfo.SetActive(true);
    }

    /// <summary>
    /// Hides the reward panel and clears isPause so checkPC reads input again.
    /// </summary>
    public override void BackGameOption()
    {
        rewardStarPanel.SetActive(false);
        isPause = false;
    }
    //暂停游戏函数
    public void OnPauseClick()
    {
        // Sets isPause, which makes checkPC ignore input, and shows the pause panel; blocked after
        // game over and during the tutorial.
        if (gameover || !gameTutorFinished)
        {
            return;
        }
        LogController.GamePauseClick();
        MusicController.PlaySoundByName("button");
        isPause = true;
        PauseGame.SetActive(true);
    }
    #endregion

}
