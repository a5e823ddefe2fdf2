/*
 * Runs a hexagonal merge board. Balls carry powers of two and sit in rows of six, alternate rows
 * are shifted by half a diameter, and row 0 is at the top. A shot ball is snapped into the nearest
 * free slot beside what it hit. A flood fill then gathers touching balls with the same number,
 * they fold into one doubled ball, and mergeSame runs again so merges can chain. After every merge
 * or blast, balls no longer linked to row 0 are released. Misses cost HP, running out of HP pushes
 * a new random row in at the top, and eight occupied rows end the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Owns the board state in rowDespList and the HP, combo and score counters. It also sets and
/// clears PopsShootManager.Instance.shootLock, which holds shooting off while animations settle the
/// board.
/// </summary>
public class PopsGameManager : PlayController
{
    /// <summary>
    /// Panel of bomb purchase options: OnClickBombBtn opens it, and Prop_Click_0, Prop_Click_1 and
    /// a successful video callback close it.
    /// </summary>
    public GameObject propUserUI;

    /// <summary>
    /// Assigned in Awake only while still null, so a second manager does not replace the first one.
    /// </summary>
    public static PopsGameManager Instance;

    /// <summary>
    /// Parent of every placed ball. Slot positions are local to it and are turned into world
    /// positions with TransformPoint; screenShake also shakes it.
    /// </summary>
    [SerializeField] private Transform anchor;

    [SerializeField] private GameObject gameoverPanel;

    [SerializeField] private GameObject hpSliders;
    [SerializeField] private GameObject playPanel;
    /// <summary>
    /// Combo label shown by setcontinousMultiple as "NX".
    /// </summary>
    [SerializeField] private TextMeshPro pops2X;
    [SerializeField] private TextMeshProUGUI playPanelStarText;
    /// <summary>
    /// Its parent carries the bomb Button, which Awake and mergeSame enable or disable.
    /// </summary>
    [SerializeField] private TextMeshProUGUI bombPriceText;
    private int bombUseTimes = 0;

    /// <summary>
    /// HP indicators, filled in Start from the Toggle children of hpSliders and driven by
    /// setToggles.
    /// </summary>
    private Toggle[] toggles;

    private int curr_Level;
    private int curr_HP;
    private int curr_Score;

    /// <summary>
    /// Number of missed shots allowed before doHPCut pushes in a new top row and refills HP.
    /// </summary>
    private int MAX_HP = 3;

    /// <summary>
    /// POPS_NUM is the column count of every row; MAX_ROW is the number of occupied rows at which
    /// checkDeath reports the board as full.
    /// </summary>
    private static readonly int POPS_NUM = 6;
    private static readonly int MAX_ROW = 8;

    /// <summary>
    /// Rows sit BALL_DIAMETER * sin60 apart vertically (1.42 * 0.866 ≈ 1.23 units), which gives
    /// hexagonal packing.
    /// </summary>
    public static readonly float BALL_DIAMETER = 1.42f;
    private static readonly float sin60 = 0.866f;

    /// <summary>
    /// The board, where index 0 is the top row. Each RowDesp holds its slot array, in which null
    /// means an empty slot, and marginLeft, which shifts the row half a ball to the left.
    /// </summary>
    private List<RowDesp> rowDespList = new List<RowDesp>();

    private List<List<PopsController>> despMap = new List<List<PopsController>>();

    private bool firstLineMargin = false;
    private bool success = false;
    /// <summary>
    /// continuousNum counts merges in the chain started by the current ball. isContinue is true
    /// once that ball merged at least once, which keeps a chain's final non-merge from costing HP.
    /// Both are reset in setFlyBallToNearestSlot.
    /// </summary>
    int continuousNum = 0;
    bool isContinue = false;
    /// <summary>
    /// True while the scripted first-play tutorial runs; read from PlayerPrefs in Awake.
    /// </summary>
    private bool _isFirstEnter = true;
    public bool isPropTutorFinished = false;
    public bool firstSccess;
    /// <summary>
    /// Counts tutorial shots whose chain ended after at least one merge; the tutorial ends when it
    /// reaches 2.
    /// </summary>
    private int firstSccessCount;

    /// <summary>
    /// Setting false finishes the shooting tutorial, stores "false" so later sessions skip it, and
    /// logs tutorial step 1. Setting true only stores the field.
    /// </summary>
    public bool isFirstEnter
    {
        get { return _isFirstEnter; }
        set
        {
            this._isFirstEnter = value;
            if (value == false)
            {
                PopsShootManager.Instance.OnFinishedTutor();
                PlayerPrefs.SetString(PopsFinalData.PopsFirstEnter, "false");
                LogController.GameTutorial(1);
            }
        }
    }

    /// <summary>
    /// Star cost of one bomb, doubled after each purchase (15, 30, 60, ...). It starts at 15
    /// whenever the scene loads.
    /// </summary>
    private int currStarPrice = 15;

    /// <summary>
    /// Resting heights of the header and bottom canvases, captured in initGame and used by
    /// dropOutElement and enterElement.
    /// </summary>
    private float headY;
    private float bottomY;

    [SerializeField] private BoxCollider2D bottomCollider;

    [SerializeField] private BoxCollider2D leftCollider;


    [SerializeField] private BoxCollider2D rightCollider;

    [SerializeField] private GameObject canvasHeaderGO;

    [SerializeField] private GameObject canvasBottomGO;

    /// <summary>
    /// Path taken when OnEnable showed an interstitial: the intro animation starts once the ad
    /// closes.
    /// </summary>
    public override void InterAdClose(object sender, EventArgs args)
    {
        base.InterAdClose(sender, args);
        StartCoroutine(WaitInitGame());
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // bool.Parse reads the stored "true"/"false" strings. The defaults mean a first run starts
        // in the shooting tutorial with the bomb tutorial still pending.
        _isFirstEnter = bool.Parse(PlayerPrefs.GetString(PopsFinalData.PopsFirstEnter, "true"));
        isPropTutorFinished = bool.Parse(PlayerPrefs.GetString(PopsFinalData.PopsPropTutorFinished, "false"));

        playPanelStarText.text = ApplicationModel.StarNum + "";
        PopsScoreManager.Release();
        PopsApplicationModel.ReInit();
        if (LogModel.Instance != null)
        {
            LogModel.Instance.gametype = "pops";
            LogModel.Instance.gamemode = "all";
        }

        // The first bomb is free while the prop tutorial is pending. Its button stays disabled
        // during the shooting tutorial, and mergeSame enables it when that tutorial ends.
        if (isPropTutorFinished)
        {
            bombPriceText.text = "15";
        }
        else
        {
            bombPriceText.text = "free";
            if (isFirstEnter)
            {
                bombPriceText.transform.parent.GetComponent<Button>().interactable = false;
            }
            else
            {
                bombPriceText.transform.parent.GetComponent<Button>().interactable = true;
            }
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        LogController.InstantiateLogAndAdObject();
        OnEnableFunc();
        // When ShowInter returns false, the intro starts at once; otherwise InterAdClose starts it
        // after the ad.
        if (!ShowInter(ApplicationModel.PopsPlayTime)) StartCoroutine(WaitInitGame());
        ApplicationModel.Score = 0;
        if (!PlayerPrefs.HasKey(PopsFinalData.PopsHighScoreKey))
            ApplicationModel.HighScore = 0;
        else
            ApplicationModel.HighScore = PlayerPrefs.GetInt(PopsFinalData.PopsHighScoreKey);
        // Removed again in OnDisable, so only an enabled manager writes the high score.
        ApplicationModel.OnHighScoreChange += HighScoreChange;
    }

    /// <summary>
    /// Waits 0.1 s, then has gameInAniController record positions, lay the objects out and play the
    /// entry sequence.
    /// </summary>
    protected IEnumerator WaitInitGame()
    {
        yield return new WaitForSeconds(0.1f);
        var Seq = DOTween.Sequence();
        gameInAniController.SetOriInfo();
        gameInAniController.SetPosGameObject();
        gameInAniController.GameInAni(Seq);
    }

    void OnDisable()
    {
        ApplicationModel.OnHighScoreChange -= HighScoreChange;
    }

    /// <summary>
    /// Saves the new value only when it beats the stored high score, so a lower score never
    /// overwrites it.
    /// </summary>
    private void HighScoreChange(int to)
    {
        if (to > GameUtils.GetPreInt(PopsFinalData.PopsHighScoreKey))
        {
            GameUtils.SavePrefInt(PopsFinalData.PopsHighScoreKey, to);
        }
    }

    /// <summary>
    /// Marks the game over, switches every remaining ball to BallType.Free, disables the side
    /// colliders, and opens the game-over panel two seconds later.
    /// </summary>
    public override void GameOverAnimation()
    {
        gameover = true;
        base.GameOverAnimation();
        for (int i = 0; i < rowDespList.Count; i++)
        {
            RowDesp rowDesp = rowDespList[i];
            foreach (var go in rowDesp.rowObjects)
            {
                if (go)
                {
                    doFreeFall(go);
                }
            }
        }

        rightCollider.enabled = false;
        leftCollider.enabled = false;

        // Invoke looks the method up by its name string, so renaming openGameOverPanel stops the
        // panel from opening.
        Invoke("openGameOverPanel", 2);
    }

    private void openGameOverPanel()
    {
        gameoverPanel.SetActive(true);
        PopsShootManager.Instance.TutorFingerGo.SetActive(false);
    }

    /// <summary>
    /// Moves the header up 4 units and the bottom bar down 2 units over 0.8 s, then runs OnDropOut.
    /// It relies on headY and bottomY, so it is only meaningful after Start has run initGame.
    /// </summary>
    private void dropOutElement(TweenCallback OnDropOut)
    {
        var Seq = DOTween.Sequence();
        Seq.Join(canvasHeaderGO.transform.DOMoveY(headY + 4, 0.8f));
        Seq.Join(canvasBottomGO.transform.DOMoveY(bottomY - 2, 0.8f));
        Seq.onComplete = OnDropOut;
    }

    /// <summary>
    /// Reverse of dropOutElement: both bars bounce back to headY and bottomY, and OnEnter runs when
    /// both finish.
    /// </summary>
    private void enterElement(TweenCallback OnEnter)
    {
        var Seq = DOTween.Sequence();
        Seq.Join(canvasHeaderGO.transform.DOMoveY(headY, 0.8f).SetEase(Ease.OutBounce));
        Seq.Join(canvasBottomGO.transform.DOMoveY(bottomY, 0.8f).SetEase(Ease.OutBounce));
        Seq.onComplete = OnEnter;
    }

    /// <summary>
    /// Replays the entry animation, clears the game-over flag, hides the resurrection panel, and
    /// then thins the board.
    /// </summary>
    public override void ResurrectionBackGame()
    {
        base.ResurrectionBackGame();
        gameInAniController.GameInAni(DOTween.Sequence());

        gameover = false;
        Resurrection.SetActive(false);
        OnResurrection();
    }

    /// <summary>
    /// Unlocks shooting, counts the rows that hold at least one ball, and drops the balls in the
    /// two rows at indices count-1 and count-2. For example, with 8 occupied rows, rows 7 and 6 are
    /// switched to Free and their slots cleared.
    /// </summary>
    private void OnResurrection()
    {
        PopsShootManager.Instance.shootLock = false;
        int currRowNum = 0;
        for (int i = 0; i < rowDespList.Count; i++)
        {
            for (int j = 0; j < rowDespList[i].rowObjects.Length; j++)
            {
                if (rowDespList[i].rowObjects[j] != null)
                {
                    currRowNum++;
                    break;
                }
            }
        }

        // With fewer than three occupied rows, nothing is removed.
        if (currRowNum < 3) return;
        for (int i = currRowNum - 1; i > currRowNum - 3; i--)
        {
            for (int j = 0; j < rowDespList[i].rowObjects.Length; j++)
            {
                if (rowDespList[i].rowObjects[j])
                {
                    doFreeFall(rowDespList[i].rowObjects[j]);
                    rowDespList[i].rowObjects[j] = null;
                }
            }
        }

        // Connectivity is recomputed after the removal so any ball left unattached is released as
        // well.
        markUnConnectedBalls();

        doRemoveBallNotConnected();
    }

    /// <summary>
    /// Integer power by repeated multiplication, e.g. PowInt(2, 3) = 8. A p of zero or less returns
    /// 1.
    /// </summary>
    int PowInt(int f, int p)
    {
        int n = 1;
        for (int i = 0; i < p; i++)
        {
            n *= f;
        }

        return n;
    }


    /// <summary>
    /// Picks an exponent at random from the current level's DownRange and returns 2 raised to it;
    /// for DownRange {1, 2, 3} the result is 2, 4 or 8.
    /// </summary>
    private int _getRandPop()
    {
        int i = Random.Range(0, PopsApplicationModel.currLevel.DownRange.Length);
        int r = PopsApplicationModel.currLevel.DownRange[i];
        return PowInt(2, r);
    }


    /// <summary>
    /// Builds a list of POPS_NUM zeros.
    /// </summary>
    private List<int> getEmptyLine()
    {
        List<int> theLine = new List<int>();
        for (int i = 0; i < POPS_NUM; i++)
        {
            theLine.Add(0);
        }

        return theLine;
    }

    /// <summary>
    /// Linear search of every row for the ball. If it is absent, a warning is logged and a SlotDesp
    /// with a null row is returned, which callers must check for.
    /// </summary>
    public SlotDesp getSlotDespByGo(GameObject go)
    {
        foreach (var rowDesp in rowDespList)
        {
            for (int i = 0; i < rowDesp.rowObjects.Length; i++)
            {
                if (rowDesp.rowObjects[i] != null && rowDesp.rowObjects[i] == go)
                {
                    return new SlotDesp() {row = rowDesp, col = i};
                }
            }
        }

        DebugUtils.DebugWarning(
            "the gameobject to get in rowDespList dose not exist, please make sure if it is a dead pop");
        return new SlotDesp();
    }

    /// <summary>
    /// Counts rows holding at least one ball, wherever they are in the list, and reports whether
    /// that count reaches checkRowNum.
    /// </summary>
    private bool checkDeath(int checkRowNum)
    {
        int currRowNum = 0;
        for (int i = 0; i < rowDespList.Count; i++)
        {
            for (int j = 0; j < rowDespList[i].rowObjects.Length; j++)
            {
                if (rowDespList[i].rowObjects[j] != null)
                {
                    currRowNum++;
                    break;
                }
            }
        }

        return currRowNum >= checkRowNum;
    }

    /// <summary>
    /// Balls in rows at index 6 and beyond, the last two of eight, get Warning; balls in the rows
    /// above get StopWarning.
    /// </summary>
    private void deadWarning()
    {
        bool flag = false;
        for (int i = 0; i < rowDespList.Count; i++)
        {
            if (i >= 6)
            {
                for (int j = 0; j < rowDespList[i].rowObjects.Length; j++)
                {
                    if (rowDespList[i].rowObjects[j])
                    {
                        flag = true;
                        rowDespList[i].rowObjects[j].GetComponent<PopsController>().Warning();
                    }
                }
            }
            else
            {
                for (int j = 0; j < rowDespList[i].rowObjects.Length; j++)
                {
                    if (rowDespList[i].rowObjects[j])
                    {
                        rowDespList[i].rowObjects[j].GetComponent<PopsController>().StopWarning();
                    }
                }
            }
        }

        // When a warned ball exists and the bomb tutorial is still pending, the bomb tutorial is
        // logged and PopsShootManager points at the bomb button.
        if (flag)
        {
            if (!isPropTutorFinished)
            {
                LogController.GamePropTutorialBegin("2k_bomb");
                PopsShootManager.Instance.setPropTutor(bombPriceText.transform.parent);
            }
        }
    }

    #region Gameover

    /// <summary>
    /// Resets the static score and model state before reloading the ColorPops scene, so the new
    /// board starts from zero.
    /// </summary>
    public void onCliclGoon()
    {
        PopsScoreManager.Release();
        PopsApplicationModel.ReInit();
        SceneManager.LoadScene("ColorPops");
    }

    #endregion

    /// <summary>
    /// When the hit ball sits in the last row, an empty row with the opposite margin is appended.
    /// This gives neighbour lookups below that ball a row to place into and keeps rows alternating.
    /// </summary>
    public void tweakRowDespListByHitRow(RowDesp rowDesp)
    {
        var currIndex = rowDespList.IndexOf(rowDesp);
        bool nextMargin = !rowDesp.marginLeft;
        if (currIndex == rowDespList.Count - 1)
        {
            RowDesp rd = new RowDesp();
            rd.marginLeft = nextMargin;
            rowDespList.Add(rd);
        }
    }

    /// <summary>
    /// Collects the up to six hexagonal neighbours, occupied or not. In a marginLeft row, the row
    /// above and below touch columns col-1 and col; otherwise they touch col and col+1. The same
    /// row touches col-1 and col+1. For example, col 2 in a non-margin row touches cols 2 and 3
    /// above and below, plus 1 and 3 beside it. Edge columns and the first and last rows yield
    /// fewer.
    /// </summary>
    public List<SlotDesp> getNearSlotDesp(SlotDesp sDesp)
    {
        List<SlotDesp> theNeighbors = new List<SlotDesp>();
        var currIndex = rowDespList.IndexOf(sDesp.row);
        RowDesp nextRow = getNextRow(sDesp.row);
        RowDesp previousRow = getPreviousRow(sDesp.row);
        RowDesp currRow = sDesp.row;
        int col = sDesp.col;
        if (sDesp.row.marginLeft)
        {
            if (col - 1 >= 0 && nextRow != null)
            {
                theNeighbors.Add(new SlotDesp() {row = nextRow, col = col - 1});
            }

            if (currIndex > 0 && previousRow != null)
            {
                if (col - 1 >= 0)
                    theNeighbors.Add(new SlotDesp() {row = previousRow, col = col - 1});
                theNeighbors.Add(new SlotDesp() {row = previousRow, col = col});
            }

            if (nextRow != null)
            {
                theNeighbors.Add(new SlotDesp() {row = nextRow, col = col});
            }
        }
        else
        {
            if (col < POPS_NUM - 1 && nextRow != null)
            {
                theNeighbors.Add(new SlotDesp() {row = nextRow, col = col + 1});
            }

            if (currIndex > 0 && previousRow != null)
            {
                if (col < POPS_NUM - 1)
                    theNeighbors.Add(new SlotDesp() {row = previousRow, col = col + 1});
                theNeighbors.Add(new SlotDesp() {row = previousRow, col = col});
            }

            if (nextRow != null)
            {
                theNeighbors.Add(new SlotDesp() {row = nextRow, col = col});
            }
        }

        if (col > 0)
        {
            theNeighbors.Add(new SlotDesp() {row = currRow, col = col - 1});
        }

        if (col < POPS_NUM - 1)
        {
            theNeighbors.Add(new SlotDesp() {row = currRow, col = col + 1});
        }

        return theNeighbors;
    }


    /// <summary>
    /// A SlotDesp with a null row maps to (99999, 99999, 99999), so it loses any nearest-distance
    /// comparison.
    /// </summary>
    public Vector3 getWorldPosBySlotdesp(SlotDesp desp)
    {
        if (desp.row == null)
        {
            return Vector3.one * 99999;
        }

        var index = rowDespList.IndexOf(desp.row);
        Vector3 localPos = getPosByRowAndColAndMargin(index, desp.col, desp.row.marginLeft);
        return anchor.transform.TransformPoint(localPos);
    }


    // the slots surround the flyball, the flyball will fly into one of them
    // ATTTTENTION!!!! the slot is not spawned by GameObects, it is just some info that can locate the GO
    public List<SlotDesp> getAllowedSlotList(List<SlotDesp> neighbor)
    {
        // Keeps only slots whose array entry is null and preserves the neighbour order, which
        // settles ties in getNearestSlot.
        List<SlotDesp> allowedNeighbor = new List<SlotDesp>();
        foreach (var slot in neighbor)
        {
            if (slot.row.rowObjects[slot.col] == null)
            {
                allowedNeighbor.Add(slot);
            }
        }

        return allowedNeighbor;
    }

    /// <summary>
    /// Returns the slot whose world position is closest to the flying ball. A strict less-than
    /// keeps the earliest slot on ties. An empty list yields a SlotDesp with a null row.
    /// </summary>
    public SlotDesp getNearestSlot(List<SlotDesp> allowedNeighbor, Vector3 flyballPos)
    {
        if (allowedNeighbor.Count <= 0)
        {
            return new SlotDesp();
        }

        var nearest = allowedNeighbor[0];
        float minDistance = Vector3.Distance(flyballPos, getWorldPosBySlotdesp(nearest));

        for (int i = 0; i < allowedNeighbor.Count; i++)
        {
            float currDistance = Vector3.Distance(flyballPos, getWorldPosBySlotdesp(allowedNeighbor[i]));
            if (currDistance < minDistance)
            {
                nearest = allowedNeighbor[i];
                minDistance = currDistance;
            }
        }

        return nearest;
    }

    /// <summary>
    /// Returns null when row or col is past the end. Note the argument order: column first, then
    /// row.
    /// </summary>
    GameObject getRowGOByVect(int col, int row)
    {
        if (row >= rowDespList.Count || col >= rowDespList[row].rowObjects.Length)
        {
            return null;
        }

        return rowDespList[row].rowObjects[col];
    }

    /// <summary>
    /// Returns originNum doubled count-1 times; for example, three 4s give 4 * 2 * 2 = 16. A count
    /// of one or less logs an error and returns originNum unchanged.
    /// </summary>
    int mergeNum(int originNum, int count)
    {
        if (count > 1)
        {
            for (int i = 0; i < count - 1; i++)
            {
                originNum *= 2;
            }

            return originNum;
        }

        DebugUtils.DebugErr("something wrong happened, the numbers will merge count is: " + count);
        return originNum;
    }

    /// <summary>
    /// Nudges every occupied neighbour away from the flying ball and returns the joined sequence
    /// for the caller to chain onto.
    /// </summary>
    private Sequence punchPopAnimation(List<SlotDesp> neighbors, GameObject flyball)
    {
        Sequence seq = DOTween.Sequence();
        foreach (var slot in neighbors)
        {
            GameObject go = getGameObjectBySlot(slot);

            if (go)
            {
                Vector3 dis = (go.transform.position - flyball.transform.position).normalized;
                seq.Join(go.transform.DOPunchPosition(dis * 0.15f, 0.25f, 10, 0));
            }
        }

        return seq;
    }


    // this flyball has been inserted 
    // 1. find nearest empty slot;
    // 2. match the same pops and merge them
    // 3. increment the score of player;
    public void InsertBall(GameObject flyball, GameObject hitBall)
    {
        flyball.transform.SetParent(anchor.transform);
        PopsController pops = flyball.GetComponent<PopsController>();
        pops.setBallInserted();
        var despOfHitBall = getSlotDespByGo(hitBall);
        // Must run before getNearSlotDesp so a ball hit in the bottom row has a row beneath it to
        // receive the shot.
        tweakRowDespListByHitRow(despOfHitBall.row); // Tweak
        var neighbor = getNearSlotDesp(despOfHitBall);
        var allowedNeighBors = getAllowedSlotList(neighbor);


        // A 2048 ball does not merge. It is placed in the nearest free neighbour slot and explodes
        // there. With no free neighbour slot it is handled by the empty-neighbour check below.
        if (checkIs2KPop(flyball) && allowedNeighBors.Count > 0) // 遇到2048的球
        {
            SlotDesp nearest = getNearestSlot(allowedNeighBors, flyball.transform.position);

            // The 2048 ball is written straight into the grid without a merge search, so hit2KPop
            // can find its slot through getSlotDespByGo.
            nearest.row.rowObjects[nearest.col] = flyball;

            hit2KPop(flyball);

            return;

        }

        if (allowedNeighBors.Count <= 0) // if it is the case that all neighbor's slots have gameobjects
        {
            flyball.GetComponent<PopsController>().Destroy();
            PopsShootManager.Instance.shootLock = false;
            return;
        }


        setFlyBallToNearestSlot(allowedNeighBors, flyball);
    }

    /// <summary>
    /// Destroys every occupied neighbour regardless of its number, scoring each one, then destroys
    /// the 2048 ball itself, which addScore caps at 4096. It shakes the screen, which locks
    /// shooting for 0.3 s, and finally releases any balls left unattached.
    /// </summary>
    private void hit2KPop(GameObject pop_2K)
    {
        var sDesp = getSlotDespByGo(pop_2K);
        var sDespList = getNearSlotDesp(sDesp);
        foreach (var slot in sDespList)
        {
            var surround = getGameObjectBySlot(slot);
            if (surround)
            {
                deleteOnePopsFromRowDespList(surround);
                var popsCon = surround.GetComponent<PopsController>();
                addScore(popsCon.getNumber());
                popsCon.BoomBang(BoomBangType.BIG_BANG);
                popsCon.Destroy();
            }
        }

        // The neighbours are cleared from rowDespList before the blast ball, so its slot lookup
        // above still succeeded.
        deleteOnePopsFromRowDespList(pop_2K);
        screenShake();
        var fakeConstroller = pop_2K.GetComponent<PopsController>();
        addScore(fakeConstroller.getNumber());
        fakeConstroller.BoomBang(BoomBangType.BIG_BANG);
        fakeConstroller.Destroy();
        markUnConnectedBalls();
        doRemoveBallNotConnected();
    }

    /// <summary>
    /// True for any number of 2048 or more.
    /// </summary>
    private bool checkIs2KPop(GameObject flyball)
    {
        return flyball.GetComponent<PopsController>().getNumber() >= 2048;
    }

    /// <summary>
    /// Lists the empty slots of the top row; it requires rowDespList to hold at least one row.
    /// </summary>
    public List<SlotDesp> getEmptySlotInFirstLine()
    {
        RowDesp fl = rowDespList[0];
        List<SlotDesp> lsddp = new List<SlotDesp>();
        for (int i = 0; i < fl.rowObjects.Length; i++)
        {
            if (fl.rowObjects[i] == null)
            {
                lsddp.Add(new SlotDesp() {row = fl, col = i});
            }
        }

        return lsddp;
    }

    /// <summary>
    /// Places a ball straight into the top row at the empty slot nearest to it. Shooting is locked
    /// here and released later by the merge or HP handling, or right away when the row is full.
    /// </summary>
    public void insertFirstLine(GameObject flyball)
    {
        PopsShootManager.Instance.shootLock = true;
        flyball.transform.SetParent(anchor.transform);
        PopsController pops = flyball.GetComponent<PopsController>();
        pops.SetBallType(BallType.Normal); // 清除所有的特殊属性，保证这个flyball not OnFinished bang

        List<SlotDesp> allowedNeighBors = getEmptySlotInFirstLine();

        if (allowedNeighBors.Count <= 0) // if it is the case that all first line slots have gameobjects
        {
            PopsShootManager.Instance.shootLock = false;
            flyball.GetComponent<PopsController>().Destroy();
            return;
        }

        setFlyBallToNearestSlot(allowedNeighBors, flyball);
    }

    /// <summary>
    /// Snaps the ball into the nearest allowed slot, resets the combo counters, plays a squash
    /// animation and a punch on its neighbours, then starts the merge search. The punch sequence is
    /// passed on so miss handling waits for it to finish.
    /// </summary>
    private void setFlyBallToNearestSlot(List<SlotDesp> allowedNeighBors, GameObject flyball)
    {
        SlotDesp minRowSlot = getNearestSlot(allowedNeighBors, flyball.transform.position);

        minRowSlot.row.rowObjects[minRowSlot.col] = flyball;


        // The ball was just written into minRowSlot, so this lookup yields that same slot; it is
        // only used to gather neighbours for the punch.
        var flyballDesp = getSlotDespByGo(flyball);
        var neighbor = getNearSlotDesp(flyballDesp);

        flyball.transform.position = getWorldPosBySlotdesp(minRowSlot);


        // Each newly placed ball starts its own chain, so the HP bonus and the miss check see only
        // this ball's merges.
        continuousNum = 0;
        isContinue = false;

        // Scales 1.07, then 0.92, then 1.0, and plays the settled sound at the low point.
        flyball.transform.DOScale(1.07f, 0.06f).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            flyball.transform.DOScale(0.92f, 0.05f).OnComplete(() =>
            {
                MusicController.PlaySoundByName("pops_settled");
                flyball.transform.DOScale(1.0f, 0.04f);
            });
        });
        Sequence pseq = DOTween.Sequence();
        foreach (var slot in neighbor)
        {
            GameObject go = getGameObjectBySlot(slot);

            if (go)
            {
                Vector3 dis = (go.transform.position - flyball.transform.position).normalized;
                pseq.Join(go.transform.DOPunchPosition(dis * 0.15f, 0.15f, 5, 1f));
            }
        }

        // A mergeScore of 0 means a placement that does not merge adds no score.
        mergeSame(minRowSlot, 0, pseq);
    }

    /// <summary>
    /// Returns null for the top row and for a row not in the list.
    /// </summary>
    private RowDesp getPreviousRow(RowDesp desp)
    {
        var currIndex = rowDespList.IndexOf(desp);
        if (currIndex == -1)
        {
            return null;
        }

        if (currIndex == 0)
        {
            return null;
        }

        return rowDespList[currIndex - 1];
    }

    /// <summary>
    /// Returns null for the last row and for a row not in the list.
    /// </summary>
    private RowDesp getNextRow(RowDesp desp)
    {
        var currIndex = rowDespList.IndexOf(desp);
        if (currIndex == -1)
        {
            return null;
        }

        if (currIndex == rowDespList.Count - 1)
        {
            return null;
        }

        return rowDespList[currIndex + 1];
    }


    /// <summary>
    /// slot.row must be non-null; a null row throws.
    /// </summary>
    GameObject getGameObjectBySlot(SlotDesp slot)
    {
        return slot.row.rowObjects[slot.col];
    }

    /// <summary>
    /// Depth-first walk from a top-row ball that marks every reachable ball as connected. Empty
    /// slots, inactive objects, balls already walked, and balls whose type is not Normal stop the
    /// walk. The neighbour pattern matches getNearSlotDesp.
    /// </summary>
    void RootSearch(SlotDesp slot)
    {
        if (slot.row.rowObjects[slot.col] == null)
        {
            return;
        }

        GameObject currGo = getGameObjectBySlot(slot);
        if (!currGo.activeInHierarchy)
        {
            return;
        }

        PopsController popsController = currGo.GetComponent<PopsController>();
        if (popsController.connectDectectWalked)
        {
            return;
        }

        if (popsController.ballType != BallType.Normal)
        {
            return;
        }

        popsController.connectDectectWalked = true;
        popsController.connected = true;
        var previousRow = getPreviousRow(slot.row);
        var currRow = slot.row; // stay self;
        var nextRow = getNextRow(slot.row);
        int col = slot.col;

        if (slot.row.marginLeft)
        {
            if (slot.col > 0)
            {
                if (previousRow != null) RootSearch(new SlotDesp() {row = previousRow, col = col - 1});
                if (nextRow != null) RootSearch(new SlotDesp() {row = nextRow, col = col - 1});
            }

            if (previousRow != null)
            {
                RootSearch(new SlotDesp() {col = col, row = previousRow});
            }

            if (nextRow != null)
            {
                RootSearch(new SlotDesp() {col = col, row = nextRow});
            }
        }
        else
        {
            if (slot.col < POPS_NUM - 1)
            {
                if (previousRow != null) RootSearch(new SlotDesp() {col = col + 1, row = previousRow});
                if (nextRow != null) RootSearch(new SlotDesp() {col = col + 1, row = nextRow});
            }

            if (previousRow != null)
            {
                RootSearch(new SlotDesp() {row = previousRow, col = col});
            }

            if (nextRow != null)
            {
                RootSearch(new SlotDesp() {row = nextRow, col = col});
            }
        }

        if (slot.col > 0)
        {
            RootSearch(new SlotDesp() {row = currRow, col = col - 1});
        }

        if (slot.col < POPS_NUM - 1)
        {
            RootSearch(new SlotDesp() {row = currRow, col = col + 1});
        }
    }

    /// <summary>
    /// Clears both flags on every ball, then starts RootSearch from each top-row ball. The reset
    /// must come first, or marks from a previous pass would block the walk.
    /// </summary>
    private void markUnConnectedBalls()
    {
        for (int i = 0; i < rowDespList.Count; i++)
        {
            for (int j = 0; j < rowDespList[i].rowObjects.Length; j++)
            {
                if (rowDespList[i].rowObjects[j])
                {
                    var pc = rowDespList[i].rowObjects[j].GetComponent<PopsController>();
                    pc.connectDectectWalked = false;
                    pc.connected = false;
                }
            }
        }

        // Assumes at least one row exists.
        RowDesp firstRow = rowDespList[0];
        for (int j = 0; j < firstRow.rowObjects.Length; j++)
        {
            if (firstRow.rowObjects[j] == null)
            {
                continue;
            }

            var pc = firstRow.rowObjects[j].GetComponent<PopsController>();
            pc.connected = true;
            var slot = getSlotDespByGo(firstRow.rowObjects[j]);
            if (slot.row != null)
            {
                RootSearch(slot);
            }
        }
    }

    private void doFreeFall(GameObject _go)
    {
        _go.GetComponent<PopsController>().SetBallType(BallType.Free);
    }

    /// <summary>
    /// Clears the slot of every ball RootSearch did not reach and switches it to Free. d tracks the
    /// column because foreach over an array gives no index; writing array elements during that loop
    /// is allowed.
    /// </summary>
    private void doRemoveBallNotConnected()
    {
        foreach (var rowDesp in rowDespList)
        {
            var d = 0;
            foreach (var go in rowDesp.rowObjects)
            {
                if (go && !go.GetComponent<PopsController>().connected)
                {
                    rowDesp.rowObjects[d] = null;
                    doFreeFall(go);
                }

                d++;
            }
        }
    }

    /// <summary>
    /// Nulls every slot that refers to the object, so a duplicate reference is cleared as well. A
    /// null argument is ignored.
    /// </summary>
    private void deleteOnePopsFromRowDespList(GameObject _go)
    {
        if (_go == null)
        {
            return;
        }

        for (int i = 0; i < rowDespList.Count; i++)
        {
            for (int j = 0; j < rowDespList[i].rowObjects.Length; j++)
            {
                if (rowDespList[i].rowObjects[j] == _go)
                {
                    rowDespList[i].rowObjects[j] = null;
                }
            }
        }
    }


    /// <summary>
    /// Chooses where merged balls gather. Within the topmost row of the group, the rightmost ball
    /// is picked, and it is used only if that row lies above the start slot's row. For example,
    /// with the start in row 3 and matches at row 2 cols 1 and 2, the result is row 2 col 2. If the
    /// topmost row is the start's own row, the start slot is kept.
    /// </summary>
    SlotDesp getStickPoint(SlotDesp startPoint, List<SlotDesp> samePops)
    {
        Dictionary<int, SlotDesp> map = new Dictionary<int, SlotDesp>();
        int minRow = -1;
        foreach (var poptag in samePops)
        {
            int idx = rowDespList.IndexOf(poptag.row);
            if (minRow < 0)
            {
                minRow = idx;
            }
            else
            {
                minRow = minRow < idx ? minRow : idx;
            }

            if (!map.ContainsKey(idx))
            {
                map[idx] = poptag;
            }
            else if (map[idx].col < poptag.col)
            {
                map[idx] = poptag;
            }
        }

        if (minRow < rowDespList.IndexOf(startPoint.row))
        {
            return map[minRow];
        }
        else
        {
            return startPoint;
        }
    }

    /// <summary>
    /// Moves all matching balls except the stick ball onto the stick ball, removing them from the
    /// grid at once and destroying each when its move ends. When every move is done, the stick ball
    /// takes the doubled number and the merge search runs again from it.
    /// </summary>
    private void doMergePops(List<SlotDesp> samePops, SlotDesp start, int lastmergeScore)
    {
        Sequence mergeSeq = DOTween.Sequence();
        var stickPoint = getStickPoint(start, samePops);
        GameObject stickPop = getGameObjectBySlot(stickPoint);
        Vector2 stdotPosition = stickPop.transform.position;
        var s = getGameObjectBySlot(start);
        PopsController pc = s.GetComponent<PopsController>();

        var currentMergenum = mergeNum(pc.getNumber(), samePops.Count);

        // Half of the merged value is added to the chain total; three 4s merging into 16 add 8.
        // The total is awarded when the chain stops in mergeSame.
        lastmergeScore += currentMergenum / 2; // add score temporarliy

        for (int i = 0; i < samePops.Count; i++)
        {
            GameObject sameGO = getGameObjectBySlot(samePops[i]);
            if (sameGO && sameGO != stickPop)
            {
                deleteOnePopsFromRowDespList(sameGO);
                sameGO.GetComponent<PopsController>().BoomBang(BoomBangType.NORMAL_BANG);
                mergeSeq.Join(sameGO.transform.DOMove(stdotPosition, 0.2f).OnComplete(() =>
                {
                    sameGO.GetComponent<PopsController>().Destroy();
                }));
            }
        }

        mergeSeq.OnComplete(() =>
        {
            MusicController.PlaySoundByName("pops_normalbang");
            stickPop.GetComponent<PopsController>().setNum(currentMergenum);
            // Removed balls can leave others hanging, so connectivity is rebuilt before the next
            // merge search.
            markUnConnectedBalls();
            doRemoveBallNotConnected();
            PopsShootManager.Instance.shootLock = false;
            // HP is regained only from the second merge of a chain onward.
            if (continuousNum > 1)
            {
                doHPIncrease();
            }

            // A result of 2048 or more ends the chain with a blast instead of another search, so
            // the chain total collected so far is not awarded by mergeSame.
            if (currentMergenum >= 2048)
            {
                hit2KPop(stickPop);
            }
            else
            {
                mergeSame(stickPoint, lastmergeScore);
            }
        });
    }


    #region UI - Score EFFECT 

    /// <summary>
    /// DOComplete finishes any running shake first so offsets do not pile up on the anchor.
    /// Shooting stays locked until the 0.3 s shake ends.
    /// </summary>
    private void screenShake()
    {
        anchor.DOComplete();
        PopsShootManager.Instance.shootLock = true;
        anchor.DOShakePosition(0.3f, 0.3f, 30, 90, false, true).OnComplete(() =>
        {
            PopsShootManager.Instance.shootLock = false;
        });
    }

    private Vector3 getScoreTextOffset = Vector3.up;

    /// <summary>
    /// Ignores values of 0 or less. Values under 2048 count as given, and 2048 or more counts as
    /// 4096. With a targetPos, a pooled label rises 0.7 units above it while growing, then fades
    /// out and deactivates.
    /// </summary>
    public void addScore(int score, Transform targetPos = null)
    {
        if (score <= 0)
        {
            return;
        }

        int realScore;
        if (score < 2048)
        {
            realScore = score;
        }
        else
        {
            realScore = 4096;
        }

        this.score += realScore;
        if (targetPos)
        {
            GameObject scoretxt = PopsAddScoreTextPoop.Instance.GetPooledObject();
            scoretxt.transform.localScale = Vector3.one;
            scoretxt.SetActive(true);
            TextMeshProUGUI getScoreText = scoretxt.GetComponent<TextMeshProUGUI>();
            getScoreText.GetComponent<MeshRenderer>().sortingOrder = 1000;
            getScoreText.color = Color.white;
            getScoreText.text = realScore + "";
            getScoreText.transform.position = targetPos.position;
            getScoreText.transform.DOMove(targetPos.position + getScoreTextOffset * 0.7f, 0.5f).SetEase(Ease.OutExpo)
                .OnComplete(() =>
                {
                    Color setTo = getScoreText.color;
                    setTo.a = 0;
                    getScoreText.DOColor(setTo, 0.4f).OnComplete(() => { scoretxt.SetActive(false); });
                });
            getScoreText.transform.DOScale(1.3f, 0.5f);
        }
    }

    /// <summary>
    /// Lowers alpha by a growing step every 0.08 s (1, 0.9, 0.7, 0.4, then 0 by the fifth step) and
    /// hides the object after the loop.
    /// </summary>
    private IEnumerator doTextFadeAnimation(TextMeshPro _textGo)
    {
        if (_textGo == null)
        {
            yield break;
        }

        Color color = _textGo.color;
        color.a = 1.0f;
        for (float a = 0; a <= 1; a += 0.1f)
        {
            color.a -= a;
            _textGo.color = color;
            yield return new WaitForSeconds(0.08f);
        }

        _textGo.gameObject.SetActive(false);
    }

    #endregion

    // use property wrapper to rework score presentage;
    public int score
    {
        get { return curr_Score; }
        set
        {
            stageController.ChangeCurrentStep(value - curr_Score);
            curr_Score = value;
            ApplicationModel.Score = curr_Score;
            PopsScoreManager.OnScoreChanged(curr_Score + "");
            if (curr_Score >= PopsApplicationModel.currLevel.levelUp)
            {
                PopsApplicationModel.nextLevel();
                doLevelUpEffect();
                PopsScoreManager.onLevelUp();
            }
        }
    }

    private void doLevelUpEffect()
    {
    }


    /// <summary>
    /// With MAX_HP 3, the first two misses take HP to 2 and then 1 and unlock shooting. The third
    /// pushes a new top row in and refills HP, and shooting stays locked until that row has scaled
    /// in.
    /// </summary>
    private void doHPCut()
    {
        if (curr_HP - 1 <= 0)
        {
            insertNewFirstLine();
            curr_HP = MAX_HP;
        }
        else
        {
            PopsShootManager.Instance.shootLock = false;
            curr_HP--;
        }

        setHpSlider(curr_HP);
    }

    /// <summary>
    /// Capped at MAX_HP; at the cap nothing changes.
    /// </summary>
    private void doHPIncrease()
    {
        if (curr_HP >= MAX_HP) return;
        curr_HP++;
        setHpSlider(curr_HP);
    }

    /// <summary>
    /// HP n lights toggles 0 to n-1; HP 0 leaves the toggles as they are.
    /// </summary>
    private void setHpSlider(int curr_HP)
    {
        if (curr_HP - 1 >= 0) setToggles(curr_HP - 1);
    }

    private void setToggles(int index)
    {
        // An index past the last toggle changes nothing.
        if (toggles.Length - 1 < index) return;
        for (int i = 0; i < toggles.Length; i++)
        {
            if (i > index)
            {
                toggles[i].isOn = false;
            }
            else
            {
                toggles[i].isOn = true;
            }
        }
    }

    /// <summary>
    /// DOComplete(true) finishes any running pop animation first, so a new combo restarts cleanly.
    /// The label then grows from 0 to 0.86, 0.73 and 1.03, and shrinks back to 0.
    /// </summary>
    private void setcontinousMultiple(int multiple)
    {
        pops2X.transform.DOComplete(true);

        Color c = Color.white;
        pops2X.color = c;
        pops2X.text = multiple + "X";

        pops2X.transform.localScale = Vector3.zero;

        pops2X.transform.DOScale(0.86f, 0.25f).OnComplete(() =>
        {
            pops2X.transform.DOScale(0.73f, 0.31f).OnComplete(() =>
            {
                pops2X.transform.DOScale(1.03f, 0.2f).OnComplete(() => { pops2X.transform.DOScale(0, 0.24f); });
            });
        });
    }

    /**
     * @breif after insert one ball, find the the same matcher that should be destroyed together,
     * if there is more than one ball in the set, it will be conside pop-match, else pop-insert-failed;
     */
    protected void mergeSame(SlotDesp slotDesp, int mergeScore, Sequence seq = null)
    {
        if (slotDesp.row.rowObjects[slotDesp.col] == null)
        {
            return;
        }

        GameObject startPop = getGameObjectBySlot(slotDesp);
        PopsController startPopController = startPop.GetComponent<PopsController>();
        var mergeList = searchMergeable(slotDesp, startPopController, new Dictionary<string, bool>());

        // The chain has stopped. The accumulated chain score is awarded at the last ball, the
        // danger rows are refreshed, and a combo of three or more is shown.
        if (mergeList.Count <= 1) // if merge failed, we should add score
        {
            addScore(mergeScore, startPopController.transform);
            deadWarning();
            if (continuousNum > 2)
            {
                setcontinousMultiple(continuousNum);
            }

            // In the tutorial, a chain with at least one merge counts as a success. The second
            // success ends the tutorial and enables the bomb button; the return skips the miss
            // handling below.
            if (isFirstEnter && continuousNum >= 1)
            {
                firstSccessCount++;
                if (firstSccessCount >= 2)
                {
                    isFirstEnter = false;
                    bombPriceText.transform.parent.GetComponent<Button>().interactable = true;
                    return;
                }
                else
                {
                    PopsShootManager.Instance.setStepOrder();
                }
            }
        }

        // Two or more equal balls touch, so shooting is locked until doMergePops finishes and
        // calls back here.
        if (mergeList.Count > 1)
        {
            firstSccess = true;
            continuousNum++;
            isContinue = true;
            PopsShootManager.Instance.shootLock = true;
            doMergePops(mergeList, slotDesp, mergeScore);
        }
        else if (!isContinue) // failed to match the number, y hp - 1 (or 4)
        {
            // A placement that fills the eighth occupied row ends the game, and the resurrection
            // panel is opened half a second later.
            if (checkDeath(MAX_ROW))
            {
                MusicController.PlaySoundByName("pops_fail");
                gameover = true;
                Invoke("OnGameOver", 0.5f);
            }

            // When a punch sequence was passed in, the penalty waits until it completes.
            if (seq != null)
            {
                seq.OnComplete(() =>
                {
                    if (isFirstEnter)
                    {
                        firstShootFailed(slotDesp);
                    }
                    else
                    {
                        doHPCut();
                    }
                });
            }
            else
            {
                if (isFirstEnter)
                {
                    firstShootFailed(slotDesp);
                }
                else
                {
                    doHPCut();
                }
            }
        }
    }

    /// <summary>
    /// Returns the missed ball's number to the shooter's wait list, unlocks shooting, and explodes
    /// the placed ball, clearing its slot so the tutorial board is unchanged.
    /// </summary>
    private void firstShootFailed(SlotDesp slotDesp)
    {
        firstSccess = false;
        PopsController pController = slotDesp.row.rowObjects[slotDesp.col].GetComponent<PopsController>();
        PopsShootManager.Instance.failedShootresetWaitList(pController.getNumber());
        PopsShootManager.Instance.shootLock = false;
        pController.BoomBang(BoomBangType.NORMAL_BANG);
        pController.Destroy();
        slotDesp.row.rowObjects[slotDesp.col] = null;
    }

    /// <summary>
    /// Invoked by name from mergeSame and insertNewFirstLine, after a delay, once the board is
    /// full.
    /// </summary>
    private void OnGameOver()
    {
        Resurrection.SetActive(true);
        PopsShootManager.Instance.TutorFingerGo.SetActive(false);
    }

    /// <summary>
    /// Flood fill over hexagonal neighbours that collects every slot connected to the start through
    /// equal numbers, the start included. Visited slots are keyed "col_rowIndex" in the shared
    /// dictionary, so each slot is examined once. For example, a 4 placed next to two chained 4s
    /// returns three slots.
    /// </summary>
    protected List<SlotDesp> searchMergeable(SlotDesp slotDesp, PopsController startPop,
        Dictionary<string, bool> searched)
    {
        var previousRow = getPreviousRow(slotDesp.row);
        var currRow = slotDesp.row; // stay self;
        var nextRow = getNextRow(slotDesp.row);
        int col = slotDesp.col;

        var tagkey = col + "_" + rowDespList.IndexOf(currRow);
        var res = new List<SlotDesp>();
        if (searched.ContainsKey(tagkey) // if this slot has been searched
            || slotDesp.row.rowObjects[col] == null) // or, there is no pop in this slot
        {
            return res;
        }

        // The slot is marked before the number comparison, so a slot holding a different number is
        // also visited only once.
        searched[tagkey] = true; // first mark this pop has been searched

        PopsController currPop = slotDesp.row.rowObjects[col].GetComponent<PopsController>();

        if (startPop.getNumber() == currPop.getNumber()) // if they have the same number
        {
            res.Add(slotDesp); // add to result list, which could be add score in the future

            if (slotDesp.row.marginLeft)
            {
                if (slotDesp.col > 0)
                {
                    if (previousRow != null)
                        res.AddRange(searchMergeable(new SlotDesp() {col = col - 1, row = previousRow},
                            currPop, searched));
                    if (nextRow != null)
                        res.AddRange(searchMergeable(new SlotDesp() {col = col - 1, row = nextRow}, currPop, searched));
                }

                if (previousRow != null)
                {
                    res.AddRange(searchMergeable(new SlotDesp() {col = col, row = previousRow}, currPop, searched));
                }

                if (nextRow != null)
                {
                    res.AddRange(searchMergeable(new SlotDesp() {col = col, row = nextRow}, currPop, searched));
                }
            }
            else
            {
                if (slotDesp.col < POPS_NUM - 1)
                {
                    if (previousRow != null)
                        res.AddRange(searchMergeable(new SlotDesp() {col = col + 1, row = previousRow}, currPop,
                            searched));
                    if (nextRow != null)
                        res.AddRange(searchMergeable(new SlotDesp() {col = col + 1, row = nextRow}, currPop,
                            searched));
                }

                if (previousRow != null)
                {
                    res.AddRange(searchMergeable(new SlotDesp() {col = col, row = previousRow}, currPop,
                        searched));
                }

                if (nextRow != null)
                {
                    res.AddRange(searchMergeable(new SlotDesp() {col = col, row = nextRow}, currPop, searched));
                }
            }

            if (slotDesp.col > 0)
            {
                res.AddRange(searchMergeable(new SlotDesp() {col = col - 1, row = currRow}, currPop,
                    searched));
            }

            if (slotDesp.col < POPS_NUM - 1)
            {
                res.AddRange(searchMergeable(new SlotDesp() {col = col + 1, row = currRow}, currPop,
                    searched));
            }

            return res;
        }

        return res;
    }

    /// <summary>
    /// Fills all POPS_NUM slots with pooled, activated Normal balls numbered by _getRandPop; the
    /// result has no empty slots.
    /// </summary>
    private GameObject[] getRandomRow()
    {
        GameObject[] res = new GameObject[POPS_NUM];
        for (int i = 0; i < POPS_NUM; i++)
        {
            GameObject go = PopsObjectPool.Instance.GetPooledObject();
            PopsController pc = go.GetComponent<PopsController>();
            pc.SetBallType(BallType.Normal);
            pc.setNum(_getRandPop());
            res[i] = go;
            go.SetActive(true);
        }

        return res;
    }

    /// <summary>
    /// Slides every ball down one row height (≈ 1.23 units) in 0.2 s. When that finishes, a new
    /// random row is inserted at index 0, so each remaining row's index grows by one, matching its
    /// new position.
    /// </summary>
    private void insertNewFirstLine()
    {
        PopsShootManager.Instance.shootLock = true;
        Sequence seq = DOTween.Sequence();
        for (int j = 0; j < rowDespList.Count; j++)
        {
            RowDesp rd = rowDespList[j];
            foreach (var go in rd.rowObjects)
            {
                if (go != null)
                {
                    seq.Join(go.transform.DOBlendableLocalMoveBy(Vector3.down * BALL_DIAMETER * sin60, 0.2f));
                }
            }
        }

        seq.OnComplete(() =>
        {
            RowDesp row1 = new RowDesp();
            row1.rowObjects = getRandomRow();
            // The opposite margin to the old top row keeps rows alternating after the insert.
            row1.marginLeft = !rowDespList[0].marginLeft;
            setPosOfRow(row1, 0);
            doScaleFrom0ToOne(row1);
            rowDespList.Insert(0, row1);

            deadWarning();
            // A new row can push the board to eight occupied rows, which ends the game one second
            // later.
            if (checkDeath(MAX_ROW))
            {
                MusicController.PlaySoundByName("pops_fail");
                Invoke("OnGameOver", 1);
                gameover = true;
            }
        });
    }

    /// <summary>
    /// Starts each ball at a random scale between 0 and 1, grows it to 1.1, and settles it at 1;
    /// shooting is unlocked when the sequence completes.
    /// </summary>
    private void doScaleFrom0ToOne(RowDesp rowDesp)
    {
        var Seq = DOTween.Sequence();
        PopsShootManager.Instance.shootLock = true;
        foreach (var _go in rowDesp.rowObjects)
        {
            if (_go)
            {
                _go.transform.localScale = Vector3.one * Random.Range(0f, 1.001f);
                Seq.Join(_go.transform.DOScale(1.1f, 0.25f).OnComplete(() =>
                {
                    Seq.Join(_go.transform.DOScale(1f, 0.25f));
                }));
            }
        }

        Seq.OnComplete(() => PopsShootManager.Instance.shootLock = false);
    }


    /// <summary>
    /// x = (col - 2) * 1.42 - 0.355, less a further 0.71 for a marginLeft row; y = -row * 0.866 *
    /// 1.42. For example, row 2 col 0 without margin gives (-3.195, -2.46).
    /// </summary>
    private Vector3 getPosByRowAndColAndMargin(int row, int col, bool marginLeft)
    {
        float x = (col - 2) * BALL_DIAMETER - BALL_DIAMETER / 4f;
        if (marginLeft)
        {
            x -= BALL_DIAMETER / 2;
        }

        float y = -row * sin60 * BALL_DIAMETER;
        return new Vector3(x, y, 0);
    }

    /// <summary>
    /// rowDistance is the row index used for the y position. Each ball's column is found again with
    /// Array.IndexOf.
    /// </summary>
    private void setPosOfRow(RowDesp rowDesp, int rowDistance)
    {
        foreach (var _go in rowDesp.rowObjects)
        {
            if (_go == null)
            {
                continue;
            }

            _go.transform.localPosition = getPosByRowAndColAndMargin(rowDistance, Array.IndexOf(rowDesp.rowObjects, _go),
                rowDesp.marginLeft);
        }
    }

    /// <summary>
    /// The tutorial loads a prepared layout. Otherwise three full random rows are added with
    /// margins off, on, off. Header and bottom heights are stored afterwards for the bar
    /// animations.
    /// </summary>
    private void initGame()
    {
        if (isFirstEnter)
        {
            firstEnterInit();
            LogController.GameTutorial(0);
        }
        else // if it is not the first enter, insert some random pops
        {
            for (int i = 0; i < 3; i++)
            {
                var row = new RowDesp();
                row.rowObjects = getRandomRow();
                row.marginLeft = i % 2 == 1;
                setPosOfRow(row, i);
                rowDespList.Add(row);
            }
        }

        headY = canvasHeaderGO.transform.position.y;
        bottomY = canvasBottomGO.transform.position.y;
    }

    /// <summary>
    /// Builds one row per entry of the prepared scene data. A value above 0 becomes a pooled ball
    /// with that number, and 0 leaves the slot empty. Odd rows get marginLeft.
    /// </summary>
    protected void firstEnterInit()
    {
        var scene = LoadFirst.Instance.Scene;
        for (int i = 0; i < scene.data.Count; i++)
        {
            var rowDesp = new RowDesp();
            rowDesp.marginLeft = i % 2 == 1;
            GameObject[] temp = new GameObject[POPS_NUM];
            var line = scene.data[i];
            for (int j = 0; j < POPS_NUM; j++)
            {
                if (line[j] > 0)
                {
                    GameObject go = PopsObjectPool.Instance.GetPooledObject();
                    PopsController pc = go.GetComponent<PopsController>();
                    pc.SetBallType(BallType.Normal);
                    pc.setNum(line[j]);
                    temp[j] = go;
                    go.SetActive(true);
                }
            }

            rowDesp.rowObjects = temp;
            setPosOfRow(rowDesp, i);
            rowDespList.Add(rowDesp);
        }
    }

    // Use this for initialization
    void Start()
    {
        initGame();
        curr_HP = MAX_HP;
        toggles = hpSliders.GetComponentsInChildren<Toggle>();
        setHpSlider(MAX_HP);
        pops2X.GetComponent<MeshRenderer>().sortingOrder = 1200;
    }

    #region Button Action

    public void OnclickStarBtn()
    {
        storeStarInfo.SetActive(true);
    }

    /// <summary>
    /// While the bomb tutorial is pending, the first bomb is given free and the tutorial is stored
    /// as finished with the price set to 15. After that, the purchase panel opens unless the
    /// shooter already holds a 2048 ball.
    /// </summary>
    public void OnClickBombBtn()
    {
        if (!isPropTutorFinished)
        {
            exchange2KLogic();

            PopsShootManager.Instance.onPropTutorFinished();

            isPropTutorFinished = true;
            bombPriceText.text = "15";

            LogController.GamePropTutorialEnd("2k_bomb");

            PlayerPrefs.SetString(PopsFinalData.PopsPropTutorFinished, "true");
        }
        else
        {
            if (PopsShootManager.Instance.is2KBall()) return;
            propUserUI.SetActive(true);
        }
    }


    public void Prop_Click_0()
    {
        propUserUI.SetActive(false);
    }

    /// <summary>
    /// With enough stars, it deducts the price, logs the purchase, gives a 2048 ball, and doubles
    /// the price. Otherwise it logs the failure, opens the store and shows a toast. The panel
    /// closes either way.
    /// </summary>
    public void Prop_Click_1()
    {
        if (ApplicationModel.StarNum - currStarPrice >= 0)
        {
            ApplicationModel.StarNum -= currStarPrice;
            LogController.GamePropClick(currStarPrice, "bomb", true);
            LogController.PropConsumeStarEvent("bomb", currStarPrice,
                GameFinalData.ColorPopsSceneName);
            exchange2KLogic();
            playPanelStarText.text = ApplicationModel.StarNum + "";
            currStarPrice = currStarPrice * 2;
            bombPriceText.text = currStarPrice.ToString();
        }
        else
        {
            LogController.GamePropClick(currStarPrice, "bomb", false);
            OpenStore();
            ADS.Instance.showToast("星星数量不足");
        }

        propUserUI.SetActive(false);
    }


    /// <summary>
    /// The ad call names CallBack_Prop_Click_DualMatch as a string, so renaming that method breaks
    /// the reward.
    /// </summary>
    public void Prop_Click_2()
    {
        ADS.Instance.showVideoADS(name, "CallBack_Prop_Click_DualMatch", "10");
    }

    /// <summary>
    /// Only the exact message "success" grants the bomb; it then advances the price as a purchase
    /// does.
    /// </summary>
    public void CallBack_Prop_Click_DualMatch(string msg)
    {
        if (msg != null && "success".Equals(msg))
        {
            LogController.GamePropClick(currStarPrice, "bomb", true);
            LogController.PropConsumeStarEvent("bomb", currStarPrice,
                GameFinalData.ColorPopsSceneName);
            exchange2KLogic();
            playPanelStarText.text = ApplicationModel.StarNum + "";
            currStarPrice = currStarPrice * 2;
            bombPriceText.text = currStarPrice.ToString();
            propUserUI.SetActive(false);
        }
    }


    /// <summary>
    /// Opens the star store and hides the banner ad.
    /// </summary>
    private void OpenStore()
    {
        storeStarInfo.SetActive(true);
        WWGMADManager.Instance.HideBanner();
    }

    // 2048 logic
    private void exchange2KLogic()
    {
        PopsShootManager.Instance.exchange2K();
    }

    public void OnClickBroomBtn()
    {
    }

    /// <summary>
    /// Logs the pause, plays the button sound and shows the pause panel.
    /// </summary>
    public void OnPauseClick()
    {
        LogController.GamePauseClick();
        MusicController.PlaySoundByName("button");
        PauseGame.SetActive(true);
    }

    public override void BackGameOption()
    {
    }
    #endregion
}
