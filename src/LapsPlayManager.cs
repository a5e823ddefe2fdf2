/*
 * Runs a circular merge game: slots form rings around a center, a ball circles the board, and a
 * tap sends it to the innermost free slot near its radius line. Three or more touching balls of
 * equal number collapse into one ball of doubled number, outer balls are pulled inward, and merges
 * repeat as a combo chain until the board settles and a new running ball appears. The mat array
 * with its neighbor and inward-fill lists, camearTouch and ApplicationLapsModel.RunningLapPause
 * are shared by all steps, and DOTween callbacks chain them. A full board, or no laps left in
 * turns mode, ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Facebook.Unity;
using Mgl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Setup runs in a fixed order: WaitInitGame, then InitSlot, then StartGameEff, which calls
/// InitBall. InitBall's final callback reads slot positions and sizes that the earlier steps
/// create, so none of these steps can be moved ahead of the ones before it.
/// </summary>
public class LapsPlayManager : PlayController
{
    [SerializeField]
    private GameObject track;

    [SerializeField]
    private LapsMergeParticle lapsMergeParticle;

    [SerializeField]
    private LapsSlotPool lapsSlotPool;

    [SerializeField]
    private LapsBallPool lapsBallPool;

    [SerializeField]
    private LapsNextBallController nextBallController;

    [SerializeField]
    private GameObject spawnPos;

    [SerializeField]
    private GameObject runSlot;

    [SerializeField]
    private LapsBombBallSpreadPool LapsBombBallSpreadPool;

    [SerializeField]
    private LapsBombParticlePool lapsBombParticlePool;

    [SerializeField]
    private Image progressConMergeBar;

    [SerializeField]
    private GameObject effectsBgCircle;

    [SerializeField]
    private LapsAddScorePool addScorePool;

    [SerializeField]
    private GameObject LapsCombo;

    [SerializeField]
    private GameObject addLapsNumText;

    [SerializeField]
    private LearnPannelController learnPannelController;

    [SerializeField]
    private GameObject learnFingerLittle;

    [SerializeField]
    private GameObject bombPropButton;

    [SerializeField]
    private GameObject spawnLapBubble;

    [SerializeField]
    private GameObject spawnLapTrail;

    [SerializeField]
    private GameObject bombSpreadAni;

    [SerializeField]
    private GameObject spawnLapRollBackTrail;

    [SerializeField]
    private GameObject gameOverPanel;

    [SerializeField]
    private GameObject markImg;

    /// <summary>
    /// The ball now circling on spawnPos. Once it lands in a slot it becomes a board ball, and a
    /// new running ball replaces it.
    /// </summary>
    private GameObject runningLap;

    /// <summary>
    /// Position of the running ball at launch time. Later calls pass it to NewRunningLap, which
    /// then places the new ball at runSlot anyway.
    /// </summary>
    private Vector3 runningLapPos = Vector3.zero;

    protected Coroutine rotatingCor;

    /// <summary>
    /// Index into ApplicationLapsModel.LapsBornInfoList that decides which types may spawn. It is
    /// set to 4 at start and raised by ChangeMaxNumAndChange whenever a merge creates a higher
    /// type.
    /// </summary>
    private int maxType;

    private int maxNum;

    /// <summary>
    /// Type shown in the next-ball preview. ChangeToNextBall swaps it with the running ball's type.
    /// </summary>
    private int nextType;

    /// <summary>
    /// Type of the last spawned or swapped-in normal ball. GetTypeByMaxType redraws until its
    /// result differs from this, so a fresh draw never repeats it.
    /// </summary>
    private int preType;

    /// <summary>
    /// Degrees the spawner has travelled in the current lap, from 0 up to 360. runningLapRotate
    /// counts a lap when it reaches 360, and spawnPosBackRoate resets it to match the spawner's
    /// angle after a rollback.
    /// </summary>
    private float angleEslaped;

    /// <summary>
    /// World width of the center slot, measured once in InitBall. It is the tolerance for how far a
    /// slot may sit from a radius line and still count as lying on it.
    /// </summary>
    private float soltWidth;

    /// <summary>
    /// Input lock: while true, CheckTouch ignores presses. It is set on launch, pause and game
    /// over, and cleared when a running ball is ready again.
    /// </summary>
    private bool camearTouch;

    private bool learnBombProp;

    /// <summary>
    /// Count of launches that found a landing slot. The bomb tutorial in CheckBombPropLearn waits
    /// until this reaches 5.
    /// </summary>
    private int launchStep;

    /// <summary>
    /// Guard for MoveToSlat, so a second press cannot start another launch or swap before the
    /// current one finishes.
    /// </summary>
    private bool isMoveToSlat;

    private Vector3 centerPos = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// Radial distance between rings: ring r sits r * LAP_RADIUS from the center.
    /// </summary>
    private float LAP_RADIUS = 0.85f;

    /// <summary>
    /// Largest center-to-center distance at which two slots in adjacent rings count as neighbors.
    /// It is computed in WaitInitGame.
    /// </summary>
    private float NeighborDisTanceLimit;

    protected Coroutine spawnPosRotateCor;

    private Tween addLapsNumTextTween;

    private Tween effectsBgCircleScaleTween;

    private Sequence runBallChangeNextBallSeq;

    private Sequence lapsCombTween;

    //较大合成块
    private LapDesp mergeLapDesp;

    /// <summary>
    /// Board indexed [ring, column]. Ring 0 uses only column 0, the center, and ring r uses columns
    /// 0 to r * soltBaseNum - 1; unused columns stay null. Each LapDesp holds a slot object, its
    /// ball, number and type, and neighbor and inward-fill lists. An empty slot has lap null, num 0
    /// and type 0.
    /// </summary>
    private LapDesp[,] mat = new LapDesp[3, 18];

    private Color ColorSpawnLapTrail;

    private Tween newRunningLapTween;

    private Tween progressMergeBarTween;

    /// <summary>
    /// True while the combo bar counts as paused. PlayProgressBarTween only resumes or restarts the
    /// bar when this is set, so a second resume call does nothing.
    /// </summary>
    private bool pauseProgressConMergeBarTween;
    public GameObject propUserUI;

    /// <summary>
    /// Takes a ball from the pool, sets its number and type, and parents and places it. Its scale
    /// starts at zero, so every caller must tween it up or the ball stays invisible.
    /// </summary>
    private GameObject InstantiateLapByNum(int num, int _type, Transform parent, Vector3 position)
    {
        GameObject gameObject = lapsBallPool.GetPooledObject();
        gameObject.SetActive(true);
        gameObject.GetComponent<LapController>().InitateOption(num, _type);
        gameObject.transform.parent = parent;
        gameObject.transform.position = position;
        gameObject.transform.localScale = Vector3.zero;
        return gameObject;
    }

    /// <summary>
    /// Ring 0 returns the center itself. Any other ring starts from a point row * LAP_RADIUS above
    /// the center, 1.7 units for row 2, and rotates it about z by the column's angle.
    /// </summary>
    private Vector3 GetPosByRowCol(int row, int col)
    {
        if (row == 0)
        {
            return centerPos;
        }
        float miu = (float)row * LAP_RADIUS;
        Vector3 vector = Vector3.up * miu;
        // Even spacing over the row's row * soltBaseNum slots. For row 1 that gives 60 degrees per
        // column, so col 3 sits at 180 degrees.
        float angle = (float)col * (360f / (float)(row * LapsFinalData.soltBaseNum));
        Vector3 point = Quaternion.Euler(0f, 0f, 1f * angle) * vector;
        return centerPos + point;
    }

    /// <summary>
    /// A press launches the running ball unless camearTouch locks input or the press lands on a UI
    /// button, which has its own handler.
    /// </summary>
    private void CheckTouch()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!camearTouch)
            {
                if (ifPointOnSomeBtn())
                {
                    return;
                }
                SpawnNewLapOrMoveToSlat();
            }
        }
    }

    public void Awake()
    {
        // Makes the B spawn table the active list that GetTypeByMaxType indexes by maxType.
        ApplicationLapsModel.LapsBornInfoList = ApplicationLapsModel.LapsBornInfoListB;
    }

    private void Update()
    {
        CheckTouch();
    }

    public void OnDisable()
    {
        DisableFunc();
    }

    /// <summary>
    /// Freezes spawner rotation through RunningLapPause, locks presses and pauses the combo bar.
    /// BackGameOption undoes all three.
    /// </summary>
    public override void PauseFun()
    {
        pause = true;
        camearTouch = true;
        ApplicationLapsModel.RunningLapPause = true;
        PauseProgressBarTween();
    }

    /// <summary>
    /// Ignored after game over. The pause panel's first child pops in from zero scale, and the
    /// banner hides only once that pop finishes.
    /// </summary>
    public void PauseGameOnClick()
    {
        if (!gameover)
        {
            MusicController.PlaySoundByName("button");
            LogController.GamePauseClick();
            PauseFun();
            PauseGame.SetActive(value: true);
            PauseGame.transform.GetChild(0).localScale = Vector3.zero;
            PauseGame.transform.GetChild(0).DOScale(1f, 0.3f).OnComplete(delegate
            {
                HideBanner();
            });
        }
    }

    public void OnStarInfoClick()
    {
        if (!gameover)
        {
            LogController.GameStarClick();
            MusicController.PlaySoundByName("button");
            OpenStore();
        }
    }

    /// <summary>
    /// Stops rotation and the combo bar while the store panel is open, and sets
    /// ApplicationModel.playLapsGame before showing the panel.
    /// </summary>
    private void OpenStore()
    {
        ApplicationLapsModel.RunningLapPause = true;
        camearTouch = false;
        PauseProgressBarTween();
        ApplicationModel.playLapsGame = true;
        storeStarInfo.SetActive(value: true);
        HideBanner();
    }

    /// <summary>
    /// Resumes after a panel closes. pauseProgressConMergeBarTween is forced true first, because
    /// PlayProgressBarTween does nothing unless the bar is flagged as paused.
    /// </summary>
    public override void BackGameOption()
    {
        rewardStarPanel.SetActive(value: false);
        ChangeBannerShow();
        pause = false;
        ApplicationLapsModel.RunningLapPause = false;
        camearTouch = false;
        pauseProgressConMergeBarTween = true;
        PlayProgressBarTween();
    }

    /// <summary>
    /// Intro: the track scales up with an overshoot while turning once, and the spawner grows in
    /// parallel. When the spawner finishes, runSlot drops one sorting order below it and the marker
    /// appears. Each slot pops to 1.15, then 0.75, then 1 after a staggered delay. The delay
    /// counter starts at 2 * ring + 1 and rises by one per slot, so the first ring-1 slot waits 3 *
    /// 0.033 = 0.099 s. InitBall adds the ball animation to the same sequence.
    /// </summary>
    public void StartGameEff()
    {
        Sequence sequence = DOTween.Sequence();
        Sequence sequence2 = DOTween.Sequence();
        track.SetActive(value: true);
        track.transform.localScale = Vector3.zero;
        sequence2.Append(track.transform.DORotate(new Vector3(0f, 0f, -360f), 0.99f, RotateMode.FastBeyond360));
        sequence2.Join(spawnPos.transform.DOScale(1f, 0.99f).OnComplete(delegate
        {
            runSlot.GetComponent<SpriteRenderer>().sortingOrder = spawnPos.GetComponent<SpriteRenderer>().sortingOrder - 1;
            markImg.SetActive(value: true);
        }));
        sequence.Append(track.transform.DOScale(1f, 0.66f).SetEase(Ease.OutBack));
        sequence.Join(sequence2);
        int length = mat.GetLength(0);
        for (int i = 0; i < length; i++)
        {
            int num = ((i == 0) ? 1 : (i * LapsFinalData.soltBaseNum));
            int num2 = i * 2 + 1;
            for (int j = 0; j < num; j++)
            {
                LapDesp lapDesp = mat[i, j];
                if (lapDesp != null && (bool)lapDesp.slot)
                {
                    GameObject gameObject = lapDesp.slot;
                    sequence.Join(DOTween.Sequence().AppendInterval((float)num2 * 0.033f).Append(gameObject.transform.DOScale(1.15f, 0.066f)).Append(gameObject.transform.DOScale(0.75f, 0.2310003f))
                        .Append(gameObject.transform.DOScale(1f, 0.198f)));
                    num2++;
                }
            }
        }
        InitBall(sequence);
    }

    /// <summary>
    /// Creates one pooled slot per board position at zero scale and records its position, ring and
    /// column in a new LapDesp of type 0 stored in mat. Columns are filled from highest to lowest,
    /// and every valid cell ends up set. StartGameEff later scales the slots up.
    /// </summary>
    private void InitSlot()
    {
        int num = 0;
        int length = mat.GetLength(0);
        for (int i = 0; i < length; i++)
        {
            int num2 = ((i == 0) ? 1 : (i * LapsFinalData.soltBaseNum));
            for (int num3 = num2 - 1; num3 >= 0; num3--)
            {
                Vector3 posByRowCol = GetPosByRowCol(i, num3);
                GameObject gameObject = lapsSlotPool.GetPooledObject();
                gameObject.SetActive(value: true);
                gameObject.transform.position = posByRowCol;
                gameObject.transform.localScale = Vector3.zero;
                LapDesp lapDesp = new LapDesp().SetType(0).SetSlot(gameObject)
                    .SetsSoltPos(posByRowCol)
                    .SetRow(i)
                    .SetCol(num3);
                mat[i, num3] = lapDesp;
                num++;
            }
        }
    }

    /// <summary>
    /// Game over animation. The spawner is reparented onto the track so it scales and spins with
    /// it. Track and spawner swell to 1.2 and shrink to zero while the track turns once. Ring-2
    /// slots collapse at once, ring-1 slots after 0.231 s and the center after 0.429 s. The game
    /// over panel opens when the whole sequence ends.
    /// </summary>
    public override void GameOverAnimation()
    {
        spawnPos.transform.parent = track.transform;
        Sequence sequence = DOTween.Sequence();
        
        spawnLapTrail.SetActive(false);
        spawnLapBubble.SetActive(false);
        spawnLapRollBackTrail.SetActive(false);
        markImg.SetActive(false);
        Sequence sequence2 = DOTween.Sequence();
        sequence2.Append(track.transform.DOScale(1.2f, 0.231f));
        sequence2.Append(track.transform.DOScale(Vector3.zero, 0.999f));
        sequence.Append(sequence2);
        sequence.Join(track.transform.DORotate(new Vector3(0f, 0f, 360f), 1.23f, RotateMode.FastBeyond360));
        sequence.Join(DOTween.Sequence().Append(DOTween.Sequence().Append(spawnPos.transform.DOScale(1.2f, 0.231f))).Append(spawnPos.transform.DOScale(Vector3.zero, 0.999f)));
        // Rings 2, 1 and 0 are addressed by fixed index, which matches the three rings mat is
        // created with.
        int num = 2 * LapsFinalData.soltBaseNum;
        for (int i = 0; i < num; i++)
        {
            LapDesp lapDesp = mat[2, i];
            if (lapDesp != null && !(lapDesp.slot == null))
            {
                GameObject gameObject = lapDesp.slot;
                sequence.Join(DOTween.Sequence().Append(DOTween.Sequence().Append(gameObject.transform.DOScale(1.2f, 0.231f))).Append(gameObject.transform.DOScale(Vector3.zero, 0.333f)));
            }
        }
        int num2 = LapsFinalData.soltBaseNum;
        for (int j = 0; j < num2; j++)
        {
            LapDesp lapDesp2 = mat[1, j];
            if (lapDesp2 != null && !(lapDesp2.slot == null))
            {
                GameObject gameObject2 = lapDesp2.slot;
                sequence.Join(DOTween.Sequence().Append(DOTween.Sequence().AppendInterval(0.231f).Append(gameObject2.transform.DOScale(1.2f, 0.198f))).Append(gameObject2.transform.DOScale(Vector3.zero, 0.264f)));
            }
        }
        if (mat[0, 0] != null && !(mat[0, 0].slot == null))
        {
            sequence.Join(DOTween.Sequence().AppendInterval(0.231f).AppendInterval(0.198f).Append(mat[0, 0].slot.transform.DOScale(1.3f, 0.198f))
                .Append(mat[0, 0].slot.transform.DOScale(Vector3.zero, 0.798f)));
        }
        sequence.OnComplete(delegate
        {
            gameOverPanel.SetActive(value: true);
        });
    }

    /// <summary>
    /// Fills only rings 0 and 1 with random balls, so ring 2 starts empty. Each ball's pop starts 3
    /// * 0.033 = 0.099 s after the previous one. Its number image scales in only after the ball's
    /// first bounce.
    /// </summary>
    private void InitBall(Sequence sequence)
    {
        sequence.AppendInterval(0.033f);
        int num = 0;
        int num2 = 2;
        for (int i = 0; i < num2; i++)
        {
            int num3 = ((i == 0) ? 1 : (i * LapsFinalData.soltBaseNum));
            for (int j = 0; j < num3; j++)
            {
                LapDesp lapDesp = mat[i, j];
                int typeByMaxType = GetTypeByMaxType();
                int textByType = getTextByType(typeByMaxType);
                GameObject gameObject = InstantiateLapByNum(textByType, typeByMaxType, lapDesp.slot.transform, lapDesp.slot.transform.position);
                LapController component = gameObject.GetComponent<LapController>();
                GameObject numImg = component.numImg;
                numImg.transform.localScale = Vector3.zero;
                lapDesp.SetType(typeByMaxType).SetLap(gameObject).SetNum(textByType);
                mat[i, j] = lapDesp;
                sequence.Join(DOTween.Sequence().AppendInterval((float)num * 0.033f).Append(gameObject.transform.DOScale(1.2f, 0.132f)).Append(gameObject.transform.DOScale(0.8f, 0.132f))
                    .Append(numImg.transform.DOScale(1f, 0.132f))
                    .Append(gameObject.transform.DOScale(1.1f, 0.231f))
                    .Append(gameObject.transform.DOScale(1f, 0.231f)));
                num += 3;
            }
        }
        // The first preview ball is always type 1. It is set 0.066 s in, outside the main
        // sequence.
        DOTween.Sequence().AppendInterval(0.066f).OnComplete(delegate
        {
            nextType = 1;
            nextBallController.InitLapNextBall(nextType);
        });
        // spawnPos moves out from under the track here, so later track scaling no longer affects
        // it. soltWidth must be measured before SetAllOutToCenterIntersectSoltInfo, which reads
        // it, and neighbor links must exist before any merge search. The rotation coroutine starts
        // frozen. NewRunningLap unfreezes it unless the game is paused, and the combo multiplier
        // resets to 1.
        sequence.Join(DOTween.Sequence().AppendInterval(0.165f).OnComplete(delegate
        {
            spawnPos.transform.parent = track.transform.parent;
            ApplicationModel.preStageSinceTime = Time.timeSinceLevelLoad;
            Vector3 localScale = mat[0, 0].slot.transform.localScale;
            float x = localScale.x;
            Vector3 size = mat[0, 0].slot.GetComponent<SpriteRenderer>().bounds.size;
            soltWidth = x * size.x;
            SetSibingInfo();
            SetAllOutToCenterIntersectSoltInfo();
            ApplicationLapsModel.RunningLapPause = true;
            camearTouch = true;
            rotatingCor = StartCoroutine(runningLapRotate());
            NewRunningLap(nextType, track.transform.position);
            ApplicationLapsModel.ContinueMergeNum = 1;
        }));
    }

    /// <summary>
    /// Spawns a running ball at runSlot with its bubble particles and trail tinted to its type
    /// color. Unless the game is paused, rotation stays frozen until the grow animation ends. That
    /// animation's completion restarts the combo bar, unfreezes rotation and schedules the trail.
    /// </summary>
    private void InitNewRunningLap(int _type, Vector3 generationPos)
    {
        Color color = Color.white;
        int textByType = getTextByType(_type);
        color = GameUtils.HtmlHexStringToColor(LapsFinalData.lapColors[_type]);
        runningLap = InstantiateLapByNum(textByType, _type, spawnPos.transform, spawnPos.transform.position);
        preType = _type;
        runningLap.transform.localScale = Vector3.zero;
        LapController component = runningLap.GetComponent<LapController>();
        GameObject numImg = component.numImg;
        numImg.transform.localScale = Vector3.zero;

        runningLap.transform.position = runSlot.transform.position;
        ParticleSystem.MainModule main = spawnLapBubble.GetComponent<ParticleSystem>().main;
        main.startColor = color;
        spawnLapTrail.GetComponent<TrailRenderer>().startColor = color;
        spawnLapBubble.SetActive(value: true);
        if (!pause)
        {
            ApplicationLapsModel.RunningLapPause = true;
            camearTouch = false;
        }
        DOTween.Sequence().AppendInterval(0.066f).Append(runningLap.transform.DOScale(1.3f, 0.165f))
            .Append(runningLap.transform.DOScale(0.8f, 0.132f))
            .AppendInterval(0.033f)
            .Append(runningLap.transform.DOScale(1f, 0.132f))
            .Join(numImg.transform.DOScale(1f, 0.165f))
            .OnComplete(delegate
            {
                PlayProgressBarTween();
                StartCoroutine(waitToEnableTrail(_type));
                ApplicationLapsModel.RunningLapPause = false;
            });
    }

    /// <summary>
    /// After 0.1 s, a bomb ball shows the spread effect and hides trail and bubble, and a normal
    /// ball does the reverse. This keeps the trail off for the first 0.1 s after a spawn or swap.
    /// </summary>
    IEnumerator waitToEnableTrail(int _type)
    {

        yield return new WaitForSeconds(0.1f);
        if (_type == LapsFinalData.BombPropType)
        {
            bombSpreadAni.SetActive(true);
            spawnLapTrail.SetActive(false);
            spawnLapBubble.SetActive(false);
        }
        else
        {
            bombSpreadAni.SetActive(false);
            spawnLapTrail.SetActive(true);
            spawnLapBubble.SetActive(true);
        }
    }

    /// <summary>
    /// Kills and clears the swap animation. A launch also tweens this ball's scale, and without
    /// this both tweens would drive the same transform at once.
    /// </summary>
    private void KillRunBallChangeNextBallSeq()
    {
        if (runBallChangeNextBallSeq != null)
        {
            runBallChangeNextBallSeq.Kill();
            runBallChangeNextBallSeq = null;
        }
    }

    /// <summary>
    /// Swaps the running ball's type with the preview. For example, running type 3 with preview 5
    /// becomes running 5 with preview 3, and the number becomes getTextByType(5) = 16. The ball
    /// shrinks to 0.5, takes its new number and type at that moment, then bounces back. The final
    /// callback hands rotation and input to CheckBombPropLearn and restarts the bar and trail.
    /// </summary>
    private void ChangeToNextBall()
    {
        LapController lapController = runningLap.GetComponent<LapController>();
        int _num = lapController.num;
        int _type = lapController.type;
        preType = _type;
        _type = nextType;
        nextType = preType;
        _num = getTextByType(_type);
        nextBallController.ChangeNextBall(nextType);
        isMoveToSlat = false;
        camearTouch = false;
        KillRunBallChangeNextBallSeq();
        ChangeTrailColor(GameUtils.HtmlHexStringToColor(LapsFinalData.lapColors[_type]));
        runBallChangeNextBallSeq = DOTween.Sequence().Append(runningLap.transform.DOScale(0.5f, 0.1f).OnComplete(delegate
        {
            lapController.InitateOption(_num, _type);
            ApplicationLapsModel.RunningLapPause = false;
        }))
            .Append(runningLap.transform.DOScale(1.2f, 0.1f))
            .Append(runningLap.transform.DOScale(1f, 0.066f))
            .OnComplete(delegate
            {
                ApplicationLapsModel.RunningLapPause = false;
                CheckBombPropLearn();
                PlayProgressBarTween();
                StartCoroutine(waitToEnableTrail(_type));
                runBallChangeNextBallSeq = null;
            });
    }

    /// <summary>
    /// Handles each accepted press; the trail hides at once. GetMatPutLapDesp picks a landing slot.
    /// With none, a normal ball swaps with the preview and a bomb keeps circling. With a slot, the
    /// ball flies there with the bubble following, is parented to the slot and written into mat,
    /// and only then does the bomb or merge step run.
    /// </summary>
    private void MoveToSlat()
    {
        spawnLapTrail.SetActive(false);
        if (isMoveToSlat)
        {
            return;
        }
        PauseProgressBarTween();
        if ((bool)runningLap)
        {
            runningLapPos = runningLap.transform.position;
            isMoveToSlat = true;
            LapDesp matPutLapDesp = GetMatPutLapDesp();
            LapController component = runningLap.GetComponent<LapController>();
            if (matPutLapDesp == null)
            {
                MusicController.PlaySoundByName("laps_change_ball");
                if (component.type != LapsFinalData.BombPropType)
                {
                    ChangeToNextBall();
                }
                else
                {
                    isMoveToSlat = false;
                    if (!pause)
                    {
                        ApplicationLapsModel.RunningLapPause = false;
                        camearTouch = false;
                    }
                }
            }
            else
            {
                KillRunBallChangeNextBallSeq();
                if (newRunningLapTween != null)
                {
                    newRunningLapTween.Kill();
                    newRunningLapTween = null;
                }
                launchStep++;
                MusicController.PlaySoundByName("laps_launchball");
                GameObject slot = matPutLapDesp.slot;
                int row = matPutLapDesp.row;
                // Flight time is 0.165 s, cut to 0.066 s when the target slot is in ring 2.
                float num2 = 0.165f;
                if (row == 2)
                {
                    num2 = 0.066f;
                }
                // Resets the ball's world orientation, so the turned parent spawnPos does not
                // leave it tilted during the flight.
                runningLap.transform.right = Vector3.right;
                Sequence sequence = DOTween.Sequence();
                GameObject numImg = runningLap.GetComponent<LapController>().numImg;
                numImg.transform.localScale = Vector3.one;
                runningLap.transform.localScale = Vector3.one * 0.7f;
                // Saved so the bubble, which flies with the ball, can return to its parent's
                // position after landing.
                Vector3 spawnLapBubbleParentPos = spawnLapBubble.transform.parent.position;
                sequence.Append(runningLap.transform.DOScale(1f, num2)).Join(runningLap.transform.DOMove(slot.transform.position, num2).SetEase(Ease.InOutQuart))
                    .Join(spawnLapBubble.transform.DOMove(slot.transform.position, num2).SetEase(Ease.InOutQuart))
                    .Append(runningLap.transform.DOScale(1.05f, 0.066f))
                    .Append(runningLap.transform.DOScale(1f, 0.099f))
                    .OnComplete(delegate
                    {
                        spawnLapBubble.transform.position = spawnLapBubbleParentPos;
                        spawnLapBubble.SetActive(value: false);
                        runningLap.transform.parent = slot.transform;
                        matPutLapDesp.SetLap(runningLap).SetType(component.type)
                            .SetNum(component.num);
                        mat[matPutLapDesp.row, matPutLapDesp.col] = matPutLapDesp;
                        PauseProgressBarTween();
                        // A bomb clears its neighbors instead of merging. A normal ball enters
                        // MergeFunc with isRunning true, so a landing without a match spawns the
                        // next running ball straight away.
                        if(component.type== LapsFinalData.BombPropType)
                        {
                            BombDestoryNeberLaps(matPutLapDesp);
                        }
                        else
                        {
                            MergeFunc(matPutLapDesp, isRunning: true, 0);
                        }
                    });
            }
        }
    }

    public void DestoryLapBall(GameObject lap)
    {
        lap.GetComponent<LapController>().Destroy();
    }

    /// <summary>
    /// Clears every occupied neighbor of the bomb's slot. Each gets a spread effect and particles
    /// in its own color, and its mat entry empties at once, while its ball shrinks for 0.3 s before
    /// being destroyed. The bomb ball is destroyed immediately. The cleared slots go to FillInSlot
    /// as the target list with chain count 0, so the board settles and any merge that follows
    /// counts from the start.
    /// </summary>
    private void BombDestoryNeberLaps(LapDesp lapDesp)
    {
        List<RowCol> neighborSoltInfo = lapDesp.neighborSoltInfo;
        List<LapDesp> list = new List<LapDesp>();
        MusicController.PlaySoundByName("laps_bomb1");
        foreach (RowCol item in neighborSoltInfo)
        {
            LapDesp lapDesp2 = mat[item.row, item.col];
            GameObject lap = lapDesp2.lap;
            int type = lapDesp2.type;
            if ((bool)lap)
            {
                Color _color = GameUtils.HtmlHexStringToColor(LapsFinalData.lapColors[type]);
                //炸弹效果
                GameObject pooledObject = LapsBombBallSpreadPool.GetPooledObject();
                pooledObject.transform.position = lap.transform.position;
                pooledObject.SetActive(true);
                pooledObject.GetComponent<LapsBombBallSpread>().Option(_color);
                GameObject pooledObject2 = lapsBombParticlePool.GetPooledObject();
                pooledObject2.SetActive(true);
                pooledObject2.transform.position = lap.transform.position;
                pooledObject2.GetComponent<LapsBombParticle>().Option(_color);
                lapDesp2.SetLap(null).SetType(0).SetNum(0);
                mat[item.row, item.col] = lapDesp2;
                lap.transform.DOScale(0f, 0.3f).OnComplete(delegate
                {
                    DestoryLapBall(lap);
                });
                list.Add(mat[item.row, item.col]);
            }
        }
        GameObject lap2 = lapDesp.lap;
        DestoryLapBall(lap2);
        lapDesp.SetNum(0).SetType(0).SetLap(null);
        mat[lapDesp.row, lapDesp.col] = lapDesp;
        list.Add(mat[lapDesp.row, lapDesp.col]);
        FillInSlot(list, isRunning: false, 0);
    }

    /// <summary>
    /// Scans ring by ring and returns the first group of three or more equal numbers, or null. A
    /// search started from an empty slot returns only that slot, because its num 0 never matches a
    /// ball, so empty cells never form a group.
    /// </summary>
    private List<LapDesp> GetGlobalMergeLapDespList()
    {
        int length = mat.GetLength(0);
        for (int i = 0; i < length; i++)
        {
            int num = ((i == 0) ? 1 : (i * LapsFinalData.soltBaseNum));
            for (int j = 0; j < num; j++)
            {
                LapDesp lapDesp = mat[i, j];
                if (lapDesp != null)
                {
                    List<LapDesp> mergeLapListFun = GetMergeLapListFun(mat[lapDesp.row, lapDesp.col], new List<LapDesp>(), new List<LapDesp>());
                    if (mergeLapListFun.Count >= 3)
                    {
                        return mergeLapListFun;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Plays the merge burst in the next type's color. The chain count picks the variant: 1 and 2
    /// each have their own, and 3 or more share a third. It returns early when the color list has
    /// no entry for type + 1.
    /// </summary>
    public void PlayMergeConEffect(Vector3 position, int type, int currTime)
    {
        if (type + 1 > LapsFinalData.lapColors.Count - 1)
        {
            return;
        }
        Color color = GameUtils.HtmlHexStringToColor(LapsFinalData.lapColors[type + 1]);
        switch (currTime)
        {
            case 1:
                lapsMergeParticle.ConOneOption(position, color);
                break;
            case 2:
                lapsMergeParticle.MergeTwoOption(position, color);
                break;
            default:
                lapsMergeParticle.MergeThreeOption(position, color);
                break;
        }
    }

    /// <summary>
    /// Builds the merged ball in the target slot with the number doubled and the type raised by
    /// one; three 8s of type 4 give a 16 of type 5. It updates maxNum and maxType and plays the
    /// burst. After a 0.099 s pop it writes the result into mat, saves it in mergeLapDesp for
    /// FillInSlot and starts the spawner rollback. A first merge only refreshes the combo bar; a
    /// chained merge also shows the combo label and raises ContinueMergeNum.
    /// </summary>
    private void MergeNewTarget(GameObject targetSolt, LapDesp lapDesp, int num, int currTime)
    {
        Color _color = GameUtils.HtmlHexStringToColor(LapsFinalData.lapColors[lapDesp.type + 1]);
        GameObject tarLap = InstantiateLapByNum(num * 2, lapDesp.type + 1, lapDesp.slot.transform, targetSolt.transform.position);
        ChangeMaxNumAndChange(num * 2, lapDesp.type + 1);
        PlayMergeConEffect(lapDesp.lap.transform.position, lapDesp.type, currTime);
        tarLap.transform.DOScale(1f, 0.099f).SetEase(Ease.InOutBack).OnComplete(delegate
        {
            lapDesp.SetLap(tarLap).SetNum(lapDesp.num * 2)
                .SetType(lapDesp.type + 1);
            mat[lapDesp.row, lapDesp.col] = lapDesp;
            mergeLapDesp = mat[lapDesp.row, lapDesp.col];
            spawnPosBackRoate(currTime);
            if (currTime == 1 && !pause)
            {
                ProgressConMergeBarTween();
            }
            else if (currTime > 1)
            {
                LapsCombTweenFun(currTime, _color);
                ApplicationLapsModel.ContinueMergeNum++;
                if (!pause)
                {
                    ProgressConMergeBarTween();
                }
            }
        });
    }

    /// <summary>
    /// Shows "Combo x" with the chain count in the merge color. A label tween still running is
    /// restarted rather than rebuilt, so rapid combos share one animation. When the tween ends, the
    /// label hides and the tween reference clears.
    /// </summary>
    public void LapsCombTweenFun(int currTime,Color _color)
    {
        if (currTime > 1)
        {
            LapsCombo.GetComponent<TextMeshProUGUI>().color = _color;
            LapsCombo.SetActive(true);
            LapsCombo.GetComponent<TextMeshProUGUI>().text = "Combo x" + currTime;
            if (lapsCombTween == null)
            {
                lapsCombTween = DOTween.Sequence().Append(LapsCombo.transform.DOScale(1.2f, 0.33f)).Append(LapsCombo.transform.DOScale(1f, 0.165f))
      .AppendInterval(0.429f)
      .Append(LapsCombo.transform.DOScale(1f, 0.132f))
      .OnComplete(delegate
      {
          lapsCombTween = null;
          LapsCombo.SetActive(false);
      });
            }
            else
            {
                lapsCombTween.Restart();
            }
        }
    }

    /// <summary>
    /// Collects the equal-number group around lapDesp. With fewer than three, nothing merges:
    /// FillInSlot spawns the next ball (isRunning) or settles the board, then ResurrectionAni ends
    /// the game if every slot is full. With three or more, the chain count rises and every other
    /// member slides into lapDesp's slot and empties. Only the last mover's callback shrinks the
    /// target and calls ChangeScore and MergeNewTarget. isRunning is cleared because after a merge
    /// the next ball comes from the settle path.
    /// </summary>
    private void MergeFunc(LapDesp lapDesp, bool isRunning, int currTime)
    {
        List<LapDesp> mergeLapListFun = GetMergeLapListFun(lapDesp, new List<LapDesp>(), new List<LapDesp>());
        if (mergeLapListFun.Count < 3)
        {
            FillInSlot(new List<LapDesp>(), isRunning, currTime);
            ResurrectionAni();
            return;
        }
        currTime++;
        stageController.ChangeCurrentStep(1);
        isRunning = false;
        int moveCount = 0;
        GameObject tarLap = lapDesp.lap;
        int num = lapDesp.num;
        GameObject targetSolt = lapDesp.slot;
        Vector3 tragetPos = targetSolt.transform.position;
        // GetMergeLapListFun always puts its start slot in the list, so this removes the target.
        // The list then holds only the balls that move, and Count + 1 below is the full group
        // size.
        if (mergeLapListFun.Contains(lapDesp))
        {
            mergeLapListFun.Remove(lapDesp);
        }
        // Every mover uses the same 0.165 s tween, and the last index's callback carries the chain
        // forward. The other callbacks only clear their own slots.
        int num2 = mergeLapListFun.Count - 1;
        for (int i = 0; i < mergeLapListFun.Count; i++)
        {
            LapDesp moveLapDesp = mergeLapListFun[i];
            GameObject _mLapGameObj = moveLapDesp.lap;
            if (i < num2)
            {
                _mLapGameObj.transform.DOMove(tragetPos, 0.165f).SetEase(Ease.InOutCubic).OnComplete(delegate
                {
                    DestoryLapBall(_mLapGameObj);
                    moveLapDesp.SetLap(null).SetNum(0)
                        .SetType(0);
                    mat[moveLapDesp.row, moveLapDesp.col] = moveLapDesp;
                    moveCount++;

                });
            }
            else
            {


                _mLapGameObj.transform.DOMove(tragetPos, 0.165f).SetEase(Ease.InOutCubic).OnComplete(delegate
                {
                    DestoryLapBall(_mLapGameObj);
                    moveLapDesp.SetLap(null).SetNum(0)
                        .SetType(0);
                    mat[moveLapDesp.row, moveLapDesp.col] = moveLapDesp;
                    moveCount++;
                    // Merge sounds rise with the chain: chains 1 to 11 each play their own clip,
                    // and 12 or more repeat the clip for 11.
                    if (currTime < 12)
                    {
                        MusicController.PlaySoundByName("laps_merge" + currTime);
                    }
                    else
                    {
                        MusicController.PlaySoundByName("laps_merge11");
                    }
                    tarLap.transform.DOScale(0.4f, 0.033f).OnComplete(ChangeItemShow);

                    void ChangeItemShow()
                    {
                        DestoryLapBall(tarLap);
                        ChangeScore(lapDesp.num, mergeLapListFun.Count + 1, tragetPos);
                        MergeNewTarget(targetSolt, lapDesp, num, currTime);
                    }
                });
            }
        }
    }

    /// <summary>
    /// True when no slot on the board is empty; this is the full-board game over test.
    /// </summary>
    private bool CheckAllSoltHaveLap()
    {
        int length = mat.GetLength(0);
        for (int i = 0; i < length; i++)
        {
            int num = ((i == 0) ? 1 : (i * LapsFinalData.soltBaseNum));
            for (int j = 0; j < num; j++)
            {
                LapDesp lapDesp = mat[i, j];
                if (lapDesp != null && lapDesp.lap == null)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// True when every slot is empty. The bomb prop is refused in that case.
    /// </summary>
    private bool CheckAllSoltNotHaveLap()
    {
        int length = mat.GetLength(0);
        for (int i = 0; i < length; i++)
        {
            int num = ((i == 0) ? 1 : (i * LapsFinalData.soltBaseNum));
            for (int j = 0; j < num; j++)
            {
                LapDesp lapDesp = mat[i, j];
                if (lapDesp != null && lapDesp.lap != null)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The score added is number × group size × combo multiplier, so merging three 4s with
    /// ContinueMergeNum at 2 adds 4 × 3 × 2 = 24. A pooled popup shows the amount slightly left of
    /// the merge point.
    /// </summary>
    public void ChangeScore(int num, int removeNum, Vector3 postion)
    {
        int addScore = num * removeNum * ApplicationLapsModel.ContinueMergeNum;
        GameObject pooledObject = addScorePool.GetPooledObject();
        pooledObject.SetActive(true);
        pooledObject.GetComponent<LapsAddScore>().InitOption(postion + Vector3.left * 0.3f, addScore);
        ApplicationModel.Score += addScore;
    }

    /// <summary>
    /// After a merge the spawner rolls back against its normal direction. angleEslaped is set to
    /// 360 minus the expected end angle, so the lap counter matches where the spawner will stop. At
    /// z 300 with a rollback of 30 degrees, the end angle is 330 and angleEslaped becomes 30; sums
    /// of 360 or more wrap by subtracting 360.
    /// </summary>
    public void spawnPosBackRoate(int currTime)
    {
        Vector3 eulerAngles = spawnPos.transform.rotation.eulerAngles;
        float z = eulerAngles.z;
        float num = z + LapsFinalData.backSpawnRotateRotationAngle;
        if (num >= 360f)
        {
            num -= 360f;
        }
        angleEslaped = 360f - num;
        spawnPosRotateCor = StartCoroutine(SpawnPosBackRotate(currTime, z));
        StartCoroutine(waitToEnableSpawnLapRollBackTrail());
    }

    /// <summary>
    /// The rollback trail appears 0.05 s after the rollback starts. SpawnPosBackRotate hides it
    /// again at the end.
    /// </summary>
    IEnumerator waitToEnableSpawnLapRollBackTrail()
    {

        yield return new WaitForSeconds(0.05f);
        spawnLapRollBackTrail.SetActive(true);
    }

    /// <summary>
    /// Turns spawnPos by deltaTime × 450 degrees per frame until the total reaches the rollback
    /// angle. In turns mode it then grants an extra lap when the rollback crossed 360, plus a bonus
    /// when the merge was part of a chain. It shows the gain and adds it to CirCleNum, then settles
    /// the board with FillInSlot at the current chain count.
    /// </summary>
    private IEnumerator SpawnPosBackRotate(int currTime, float oriRotation_z)
    {
        MusicController.PlaySoundByName("laps_rollBack_ball");
        float totalRotate = 0f;
        while (totalRotate < LapsFinalData.backSpawnRotateRotationAngle)
        {
            if (runningLap != null)
            {
                runningLap.transform.right = Vector3.right;
            }
            float num2 = Time.deltaTime * 450;
            totalRotate += num2;
            spawnPos.transform.RotateAround(centerPos, Vector3.forward, num2);
            yield return null;
        }
        float endRotation_z = oriRotation_z + LapsFinalData.backSpawnRotateRotationAngle;
        int addLapsNum = 0;
        // endRotation_z is computed from the angle before rolling back, so the per-frame steps do
        // not affect it. A start z of 350 with a 30-degree rollback gives 380, which earns one
        // extra lap in turns mode.
        if(endRotation_z >= 360f && ApplicationLapsModel.CurrentModel== LapsFinalData.ModelNumberOfTrunsName)
        {
            addLapsNum++;
        }
        if (currTime > 1 && ApplicationLapsModel.CurrentModel == LapsFinalData.ModelNumberOfTrunsName)
        {
            addLapsNum += LapsFinalData.SingleLaunchBallAddCirCleNum;
        }
        if(addLapsNum > 0)
        {
            addLapsNumText.SetActive(true);
            addLapsNumText.transform.localScale = new Vector3(1, 0, 1);
            // The localized template takes the gained lap count as its single argument.
            addLapsNumText.GetComponent<TextMeshProUGUI>().text = I18n.Instance.__("+{0}次圈数", new object[] { addLapsNum + string.Empty });
            if (addLapsNumTextTween != null)
            {
                addLapsNumTextTween.Restart();
            }
            else
            {
                addLapsNumTextTween = DOTween.Sequence().Append(addLapsNumText.transform.DOScaleY(1f, 0.6f)).Append(addLapsNumText.transform.DOScaleY(0f, 0.6f))
            .OnComplete(delegate
            {
                addLapsNumText.SetActive(false);
                addLapsNumTextTween = null;
            });
            }

            ApplicationLapsModel.CirCleNum += addLapsNum;
        }

        spawnLapRollBackTrail.SetActive(false);
        FillInSlot(new List<LapDesp>(), isRunning: false, currTime);
        yield return null;
    }

    /// <summary>
    /// Settles the board. With isRunning, a landing with no match, it only spawns the next running
    /// ball and draws a new preview. Otherwise each empty inner slot picks, from its inward-fill
    /// list, the occupied candidate with the highest number, ties going to the nearer one, and
    /// pulls that ball in. When all moves of a pass finish, the method runs again, until no empty
    /// inner slot has a source. It then merges the first group found, preferring one containing a
    /// slot just filled or cleared, or spawns the next ball if there is none.
    /// </summary>
    public void FillInSlot(List<LapDesp> targetList, bool isRunning, int currTime)
    {
        List<LapDesp[]> list = new List<LapDesp[]>();
        if (isRunning)
        {
            isRunning = false;
            mergeLapDesp = null;
            NewRunningLap(nextType, runningLapPos);
            nextType = GetTypeByMaxType();
            nextBallController.ChangeNextBall(nextType);
            isMoveToSlat = false;
            return;
        }
        isRunning = false;
        // The outermost ring is never a destination; it refills only through launches.
        int length = mat.GetLength(0) - 1;
        for (int i = 0; i < length; i++)
        {
            int num = ((i == 0) ? 1 : (i * LapsFinalData.soltBaseNum));
            for (int j = 0; j < num; j++)
            {
                LapDesp lapDesp = mat[i, j];
                if (lapDesp == null || !(lapDesp.lap == null))
                {
                    continue;
                }
                List<RowCol> outToCenterIntersectSoltInfo = lapDesp.OutToCenterIntersectSoltInfo;
                if (outToCenterIntersectSoltInfo == null)
                {
                    continue;
                }
                int num2 = 0;
                LapDesp lapDesp2 = null;
                // For the center, the ball just made by a merge is the starting best pick. The
                // center takes it unless a ring-1 candidate has a higher number, or an equal one
                // that is no farther away.
                if (i == 0 && j == 0 && mergeLapDesp != null)
                {
                    num2 = mergeLapDesp.num;
                    lapDesp2 = mergeLapDesp;
                }
                foreach (RowCol item in outToCenterIntersectSoltInfo)
                {
                    LapDesp lapDesp3 = mat[item.row, item.col];
                    // A candidate replaces the best pick when it holds a ball and its number is
                    // higher, or equal and no farther from the empty slot. num2 starts at 0, so
                    // the first occupied candidate wins on number alone and lapDesp2 is not read
                    // for it.
                    if (!(lapDesp3.lap == null) && lapDesp3.num >= num2 && (lapDesp3.num != num2 || !(DisTanceTwoPoint(lapDesp3.slot, lapDesp.slot) > DisTanceTwoPoint(lapDesp2.slot, lapDesp.slot))))
                    {
                        num2 = lapDesp3.num;
                        lapDesp2 = lapDesp3;
                    }

                    
                }
                if (lapDesp2 != null)
                {
                    list.Add(new LapDesp[2] { lapDesp, lapDesp2 });
                }
            }
        }
        if (list.Count == 0)
        {
            List<LapDesp> globalMergeLapDespList = GetGlobalMergeLapDespList();
            if (globalMergeLapDespList == null)
            {
                mergeLapDesp = null;
                NewRunningLap(nextType, runningLapPos);
                nextType = GetTypeByMaxType();
                nextBallController.ChangeNextBall(nextType);
                isMoveToSlat = false;
            }
            else
            {
                bool flag = false;
                if (targetList != null && targetList.Count != 0)
                {
                    foreach (LapDesp targetLapDesp in targetList)
                    {
                        if (globalMergeLapDespList.Contains(targetLapDesp))
                        {
                            flag = true;
                            MergeFunc(targetLapDesp, isRunning, currTime);
                            break;
                        }
                    }
                }
                if (!flag)
                {
                    MergeFunc(globalMergeLapDespList[0], isRunning, currTime);
                }
            }
            return;
        }
        // Two empty slots may pick the same source. The first move empties it, so the later pair
        // finds lap null and counts as done. If that count completes the pass, the next pass
        // starts here instead of in a callback.
        int count = 0;
        for (int k = 0; k < list.Count; k++)
        {
            LapDesp[] array = list[k];
            LapDesp target = array[0];
            LapDesp lapDesp4 = array[1];
            GameObject lap = lapDesp4.lap;
            if (lap == null)
            {
                count++;
                if (count == list.Count)
                {
                    FillInSlot(targetList, isRunning, currTime);
                    return;
                }
                continue;
            }
            // The mat entries change at once, before the 0.1 s slide, so later pairs in this loop
            // already see the source as empty. Each finished slide records its target in
            // targetList, and the last one starts the next pass.
            lap.transform.parent = target.slot.transform;
            target.SetNum(lapDesp4.num).SetType(lapDesp4.type)
                .SetLap(lap);
            mat[target.row, target.col] = target;
            lapDesp4.SetLap(null).SetNum(0).SetType(0);
            mat[lapDesp4.row, lapDesp4.col] = lapDesp4;
            lap.transform.DOMove(target.soltPos, 0.1f).OnComplete(delegate
            {
                count++;
                targetList.Add(mat[target.row, target.col]);
                if (count == list.Count)
                {
                    FillInSlot(targetList, isRunning, currTime);
                }
            });
        }
    }

    /// <summary>
    /// Flood fill over neighborSoltInfo that collects every connected ball with the same number as
    /// lapDesp. scannLapDespList marks slots already examined, so each is expanded at most once and
    /// the recursion ends. Empty neighbors are marked but not followed. The start slot is always in
    /// the result, which MergeFunc relies on. A 4 next to a 4 that touches a third 4 returns all
    /// three, even though the first and third are not adjacent.
    /// </summary>
    public List<LapDesp> GetMergeLapListFun(LapDesp lapDesp, List<LapDesp> mergeLap, List<LapDesp> scannLapDespList)
    {
        if (mergeLap == null)
        {
            mergeLap = new List<LapDesp>();
        }
        if (!mergeLap.Contains(lapDesp))
        {
            mergeLap.Add(lapDesp);
        }
        if (scannLapDespList == null)
        {
            scannLapDespList = new List<LapDesp>();
        }
        int num = lapDesp.num;
        foreach (RowCol item in lapDesp.neighborSoltInfo)
        {
            LapDesp lapDesp2 = mat[item.row, item.col];
            if (scannLapDespList.Contains(lapDesp2))
            {
                continue;
            }
            scannLapDespList.Add(lapDesp2);
            if (!(lapDesp2.lap == null))
            {
                int num2 = lapDesp2.num;
                if (num == num2)
                {
                    if (!mergeLap.Contains(lapDesp2))
                    {
                        mergeLap.Add(lapDesp2);
                    }
                    GetMergeLapListFun(lapDesp2, mergeLap, scannLapDespList);
                }
            }
        }
        return mergeLap;
    }

    /// <summary>
    /// Picks the landing slot for a launch. A slot qualifies when it is empty, no farther from the
    /// running ball than the center is, and within soltWidth of the line from center to ball. Rings
    /// are scanned outward, and rings beyond a found candidate are skipped, so the innermost
    /// qualifying ring wins. Within that ring the slot nearest the line wins, and later columns
    /// take ties. Null means no slot lies on the ball's path.
    /// </summary>
    public LapDesp GetMatPutLapDesp()
    {
        LapDesp lapDesp = null;
        // Starts above any distance that can pass the soltWidth test, so the first qualifying slot
        // always replaces it.
        float num = 10000f;
        int length = mat.GetLength(0);
        for (int i = 0; i < length; i++)
        {
            int num2 = ((i == 0) ? 1 : (i * LapsFinalData.soltBaseNum));
            for (int j = 0; j < num2; j++)
            {
                LapDesp lapDesp2 = mat[i, j];
                if (lapDesp2 == null || lapDesp2.slot == null || lapDesp2.lap != null || (lapDesp != null && i > lapDesp.row))
                {
                    continue;
                }
                GameObject slot = lapDesp2.slot;
                if (!DistanceSaltToRunningLapLessCenterToRunningLap(slot))
                {
                    continue;
                }
                float slatDisTanceFromCenterAndRunningLapLine = GetSlatDisTanceFromCenterAndRunningLapLine(slot);
                if (slatDisTanceFromCenterAndRunningLapLine <= soltWidth && slatDisTanceFromCenterAndRunningLapLine <= num)
                {
                    lapDesp = lapDesp2;
                    num = slatDisTanceFromCenterAndRunningLapLine;
                }
            }
        }
        return lapDesp;
    }

    /// <summary>
    /// Perpendicular distance from the slot to the line through the center and the running ball.
    /// </summary>
    public float GetSlatDisTanceFromCenterAndRunningLapLine(GameObject slot)
    {
        Vector3 position = runningLap.transform.position;
        Vector3 position2 = slot.transform.position;
        return DisTancePoint2Line(position2, centerPos, position);
    }

    public float DisTanceTwoPoint(GameObject point1, GameObject point2)
    {
        Vector3 position = point1.transform.position;
        Vector3 position2 = point2.transform.position;
        return Vector3.Distance(position, position2);
    }

    /// <summary>
    /// True when slot is no farther from targetSolt than the center is. This keeps inner slots on
    /// the target's side and drops slots across the center that lie on the same line.
    /// </summary>
    public bool DistanceSoltToTragetSoltLessCenterToTragetSolt(GameObject slot, GameObject targetSolt)
    {
        Vector3 position = targetSolt.transform.position;
        Vector3 position2 = slot.transform.position;
        float num = Vector3.Distance(position2, position);
        float num2 = Vector3.Distance(centerPos, position);
        return num <= num2;
    }

    /// <summary>
    /// The same side test against the running ball. It rules out slots beyond the center that still
    /// sit close to the extended line.
    /// </summary>
    public bool DistanceSaltToRunningLapLessCenterToRunningLap(GameObject slot)
    {
        Vector3 position = runningLap.transform.position;
        Vector3 position2 = slot.transform.position;
        float num = Vector3.Distance(position2, position);
        float num2 = Vector3.Distance(centerPos, position);
        return num <= num2;
    }

    /// <summary>
    /// Perpendicular distance of point from the line through the two line points: the offset's
    /// squared length minus its projection's squared length is the squared distance off the line.
    /// For point (1, 1, 0) and a line through (0, 0, 0) and (2, 0, 0), the offset projects to (1,
    /// 0, 0), giving sqrt(2 − 1) = 1.
    /// </summary>
    public static float DisTancePoint2Line(Vector3 point, Vector3 linePoint1, Vector3 linePoint2)
    {
        Vector3 lhs = point - linePoint1;
        Vector3 vector = linePoint2 - linePoint1;
        Vector3 vector2 = Vector3.Project(lhs, vector);
        return Mathf.Sqrt(Mathf.Pow(Vector3.Magnitude(lhs), 2f) - Mathf.Pow(Vector3.Magnitude(vector2), 2f));
    }

    /// <summary>
    /// CheckTouch calls this only when camearTouch is false, so the condition holds on that path.
    /// Input locks and rotation freezes before MoveToSlat, so the ball stays still while its
    /// landing slot is chosen.
    /// </summary>
    private void SpawnNewLapOrMoveToSlat()
    {
        if(runningLap != null|| !camearTouch)
        {
            ApplicationLapsModel.RunningLapPause = true;
            camearTouch = true;
            MoveToSlat();
        }
    }

    /// <summary>
    /// Draws a random type from the spawn table for maxType and redraws while the result equals
    /// preType. The table for the current maxType must contain at least one type other than
    /// preType, or the loop does not end.
    /// </summary>
    private int GetTypeByMaxType()
    {
        LapsBornInfo lapsBornInfo = ApplicationLapsModel.LapsBornInfoList[maxType];
        List<int> typeList = lapsBornInfo.GetTypeList();
        int index = Random.Range(0, typeList.Count);
        int num = typeList[index];
        while (num == preType)
        {
            index = Random.Range(0, typeList.Count);
            num = typeList[index];
        }
        return num;
    }

    /// <summary>
    /// Tints the bubble particles and the trail start color, then shows the bubble.
    /// </summary>
    private void ChangeTrailColor(Color _color)
    {
        ParticleSystem.MainModule main = spawnLapBubble.GetComponent<ParticleSystem>().main;
        main.startColor = _color;
        spawnLapTrail.GetComponent<TrailRenderer>().startColor = _color;
        spawnLapBubble.SetActive(value: true);
    }

    /// <summary>
    /// Spawns the next running ball at runSlot. A bomb keeps white effects and leaves preType
    /// unchanged; a normal ball records its type and uses its type color. Unless the game is
    /// paused, rotation and input resume and the bomb tutorial check runs. The grow tween is stored
    /// so a launch can kill it midway. 0.066 s later the combo bar resumes and the trail is
    /// scheduled.
    /// </summary>
    private void NewRunningLap(int _type, Vector3 generationPos)
    {
        Color white = Color.white;
        int textByType = getTextByType(_type);
        if (_type == LapsFinalData.BombPropType)
        {
            runningLap = InstantiateLapByNum(textByType, LapsFinalData.BombPropType, spawnPos.transform, spawnPos.transform.position);
        }
        else
        {
            preType = _type;
            white = GameUtils.HtmlHexStringToColor(LapsFinalData.lapColors[_type]);
            runningLap = InstantiateLapByNum(textByType, _type, spawnPos.transform, spawnPos.transform.position);
            ColorSpawnLapTrail= white;
        }

        runningLap.transform.localScale = Vector3.zero;
        LapController component = runningLap.GetComponent<LapController>();
        GameObject numImg = component.numImg;
        numImg.transform.localScale = Vector3.zero;
        runningLap.transform.position = runSlot.transform.position;
        ChangeTrailColor(white);
        if (!pause)
        {
            ApplicationLapsModel.RunningLapPause = false;
            camearTouch = false;
            CheckBombPropLearn();
        }
        newRunningLapTween = DOTween.Sequence().AppendInterval(0.066f).Append(runningLap.transform.DOScale(1.3f, 0.165f))
            .Append(runningLap.transform.DOScale(0.8f, 0.132f))
            .AppendInterval(0.033f)
            .Append(runningLap.transform.DOScale(1f, 0.132f)).Join(numImg.transform.DOScale(1f, 0.165f))
              .OnComplete(delegate
              {
                  newRunningLapTween = null;
              });
        DOTween.Sequence().AppendInterval(0.066f).OnComplete(delegate
        {
            PlayProgressBarTween();
            StartCoroutine(waitToEnableTrail(_type));
        });
    }

    /// <summary>
    /// Each unfrozen frame, turns spawnPos about the center by RunningLapRotateSpeed × deltaTime
    /// around the negative z axis and keeps the running ball upright. When adding one more equal
    /// step would reach 360, the next frame turns by exactly the remainder and the counter resets
    /// to 0, so every lap ends at the same angle. At 356 with steps of 6, 362 ≥ 360 sets a final
    /// step of 4. The lap effect fires at that prediction, one frame before the lap closes.
    /// </summary>
    private IEnumerator runningLapRotate()
    {
        bool next360 = false;
        float next360Rotate = 0f;
        while (true)
        {
            if (ApplicationLapsModel.RunningLapPause)
            {
                yield return null;
                continue;
            }
            float roateDis = (next360 ? next360Rotate : (Time.deltaTime * LapsFinalData.RunningLapRotateSpeed));
            spawnPos.transform.RotateAround(centerPos, Vector3.back, roateDis);
            if (runningLap != null)
            {
                runningLap.transform.right = Vector3.right;
            }
            angleEslaped += roateDis;
            if (next360)
            {
                angleEslaped = 0f;
                next360 = false;
            }
            if (angleEslaped + roateDis >= 360f)
            {
                next360 = true;
                next360Rotate = 360f - angleEslaped;
                EffectsBgCircle();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Does something only in turns mode. It uses up one lap and ends the game when the count hits
    /// zero, flashes the track blue, and vibrates when fewer than 10 laps remain. It also plays an
    /// expanding circle, restarting it if one is still running.
    /// </summary>
    public void EffectsBgCircle()
    {
        if (ApplicationLapsModel.CurrentModel == LapsFinalData.ModelNumberOfTrunsName)
        {

            ApplicationLapsModel.CirCleNum--;
            if (ApplicationLapsModel.CirCleNum == 0)
            {
                ResurrectionFunc();
            }
            Color color = track.GetComponent<SpriteRenderer>().color;
            DOTween.Sequence().Append(track.transform.DOScale(1.1f, 0.2f)).Join(track.GetComponent<SpriteRenderer>().DOColor(Color.blue, 0.2f)).Append(track.transform.DOScale(1f, 0.2f))
                .Join(track.GetComponent<SpriteRenderer>().DOColor(color, 0.2f));
            if (ApplicationLapsModel.CirCleNum < 10)
            {
                Vibration.Vibrate(50L);
            }
            effectsBgCircle.SetActive(value: true);
            effectsBgCircle.transform.localScale = Vector3.one;
            if (effectsBgCircleScaleTween != null)
            {
                effectsBgCircleScaleTween.Restart();
            }
            else
            {
                effectsBgCircleScaleTween = effectsBgCircle.transform.DOScale(4f, 2f).OnComplete(delegate
                {
                    effectsBgCircle.transform.localScale = Vector3.one;
                    effectsBgCircle.SetActive(value: false);
                    effectsBgCircleScaleTween = null;
                });
            }
        }
    }

    /// <summary>
    /// Hides the board, waits one frame if any pool is not ready yet, then plays the entry
    /// animation. Its completion resets the combo bar, takes the track position as the board center
    /// and resets maxNum and maxType. It then computes NeighborDisTanceLimit, builds the slots and
    /// starts the intro, and turns mode also sets the starting lap count.
    /// </summary>
    protected IEnumerator WaitInitGame()
    {


        track.transform.localScale = Vector3.zero;
        spawnLapBubble.SetActive(value: false);
        spawnPos.transform.localScale = Vector3.zero;
        runSlot.GetComponent<SpriteRenderer>().sortingOrder = spawnPos.GetComponent<SpriteRenderer>().sortingOrder;

        markImg.SetActive(value: false);
        if (!lapsSlotPool.inited || !lapsBallPool.inited || !lapsBombParticlePool.inited || !LapsBombBallSpreadPool.inited)
        {
            yield return null;
        }
        Sequence seq = DOTween.Sequence();
        gameInAniController.SetOriInfo();
        gameInAniController.SetPosGameObject();
        gameInAniController.GameInAni(seq);
        seq.OnComplete(delegate
        {
            progressConMergeBar.fillAmount = 0f;
            centerPos = track.transform.position;
            isMoveToSlat = false;
            maxNum = 0;
            ApplicationLapsModel.LapBallMaxNum = maxNum;
            maxType = 4;
            float miu = LAP_RADIUS * Mathf.Sin(0.7853982f);
            // This works out to 2 × LAP_RADIUS × cos(0.7853982): with LAP_RADIUS 0.85 that is
            // about 2 × 0.85 × 0.7071 ≈ 1.20. Rings are 0.85 apart, so a slot directly outward
            // from another is within the limit, while slots far around the ring are not.
            NeighborDisTanceLimit = 2f * Mathf.Sqrt(Mathf.Pow(LAP_RADIUS, 2f) - Mathf.Pow(miu, 2f));
            InitSlot();
            StartGameEff();
            ChangeBannerShow();
            if(ApplicationLapsModel.CurrentModel== LapsFinalData.ModelNumberOfTrunsName)
            {
                ApplicationLapsModel.CirCleNum =LapsFinalData.NumberOfTrunsInitNum;
            }

        });
    }

    /// <summary>
    /// When an interstitial closes, game setup starts here instead of in OnEnable.
    /// </summary>
    public override void InterAdClose(object sender, System.EventArgs args)
    {
        base.InterAdClose(sender, args);
        StartCoroutine(WaitInitGame());
    }

    /// <summary>
    /// Resets the score. Setup starts at once unless ShowInter returns true, in which case
    /// InterAdClose starts it later.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        ApplicationModel.Score = 0;
        LogController.InstantiateLogAndAdObject();
        OnEnableFunc();
        if (!ShowInter(ApplicationModel.LapsPlayTime))
        {
            StartCoroutine(WaitInitGame());
        }
    }

    /// <summary>
    /// Checks for a full board after a landing or settle with no merge. Returns true when it ended
    /// the game.
    /// </summary>
    public bool ResurrectionAni()
    {
        if (!CheckAllSoltHaveLap())
        {
            return false;
        }
        ResurrectionFunc();
        return true;
    }

    /// <summary>
    /// The gameover flag makes this run once per game over. It locks input, pauses the combo bar
    /// and hides the tutorial finger. Half a second later it freezes the spawner and opens the
    /// resurrection panel.
    /// </summary>
    private void ResurrectionFunc()
    {
        if (!gameover)
        {
            pause = true;
            gameover = true;
            camearTouch = true;
            DebugUtils.DebugLog("ResurrectionFunc");
            ApplicationModel.addStar = 0;
            HideBanner();
            PauseProgressBarTween();

            Sequence seq = DOTween.Sequence();
            learnPannelController.learnFingerLittle.SetActive(false);
            learnPannelController.fingerlittleunable = true;
            DOTween.Sequence().AppendInterval(0.5f).OnComplete(delegate
            {
                ApplicationLapsModel.RunningLapPause = true;
                Resurrection.SetActive(value: true);
            });
        }
    }

    /// <summary>
    /// Continues after a resurrection: replays the entry animation, adds laps in turns mode, and
    /// clears the outermost ring, splitting ResurrectionDetroyLapTotalTime into 12 equal steps.
    /// </summary>
    public override void ResurrectionBackGame()
    {
        pause = false;
        gameInAniController.GameInAni(DOTween.Sequence());
        gameover = false;
        ChangeBannerShow();
        if(ApplicationLapsModel.CurrentModel== LapsFinalData.ModelNumberOfTrunsName)
        {
            ApplicationLapsModel.CirCleNum += LapsFinalData.ResurrectionAddCircleNum;
        }
        float time = LapsFinalData.ResurrectionDetroyLapTotalTime / (12f);
        ResurrectionSuccessive(time);
    }

    /// <summary>
    /// Walks the outermost ring from the highest column down, skipping null columns past the ring's
    /// end. Each mat entry empties at once, while the ball animations run one after another. Each
    /// ball grows to 1.2 and then vanishes, taking time / 2 for each half. When the sequence ends,
    /// the running ball is checked.
    /// </summary>
    private void ResurrectionSuccessive(float time)
    {
        Sequence seq = DOTween.Sequence();
        int row = mat.GetLength(0) - 1;
        for (int col = mat.GetLength(1) - 1; col >= 0; col--)
        {
            LapDesp lapDesp = mat[row, col];
            if (lapDesp != null)
            {
                GameObject lap = lapDesp.lap;
                if (lap != null)
                {
                    seq.Append(lap.transform.DOScale(1.2f, time / 2f));
                    seq.Append(lap.transform.DOScale(0f, time / 2f).OnComplete(delegate
                    {
                        DestoryLapBall(lap);
                    }));
                }
                mat[row, col] = lapDesp.SetLap(null).SetNum(0)
                    .SetType(0);
            }
        }
        seq.OnComplete(delegate
        {
            ResurrectionJudgeMentRuningLapNullAndNewRunningLap();
        });
    }

    /// <summary>
    /// If runningLap holds an object, play resumes with that ball; otherwise a new running ball
    /// spawns and a new preview is drawn.
    /// </summary>
    private void ResurrectionJudgeMentRuningLapNullAndNewRunningLap()
    {
        isMoveToSlat = false;
        if ((bool)runningLap || (bool)runningLap.GetComponent<SpriteRenderer>())
        {
            ApplicationLapsModel.RunningLapPause = false;
            camearTouch = false;
            return;
        }
        NewRunningLap(nextType, track.transform.position);
        nextType = GetTypeByMaxType();
        nextBallController.ChangeNextBall(nextType);
    }

    /// <summary>
    /// Builds each slot's inward-fill list, the outer slots FillInSlot may pull from. The center
    /// lists all of ring 1. A slot in ring i lists each slot in any outer ring whose line to the
    /// center passes within 0.75 × soltWidth of it, provided the slot is no farther from that outer
    /// slot than the center is. The outermost ring gets no list. soltPos and soltWidth must already
    /// be set.
    /// </summary>
    private void SetAllOutToCenterIntersectSoltInfo()
    {
        for (int i = 0; i < mat.GetLength(0); i++)
        {
            if (i == 0)
            {
                LapDesp lapDesp = mat[0, 0];
                List<RowCol> list = lapDesp.OutToCenterIntersectSoltInfo;
                for (int j = 0; j < (i + 1) * LapsFinalData.soltBaseNum; j++)
                {
                    if (list == null)
                    {
                        list = new List<RowCol>();
                    }
                    if (!list.Contains(new RowCol(i + 1, j)))
                    {
                        list.Add(new RowCol(i + 1, j));
                    }
                }
                lapDesp.OutToCenterIntersectSoltInfo = list;
                mat[0, 0] = lapDesp;
            }
            if (i >= mat.GetLength(0) - 1)
            {
                continue;
            }
            for (int k = 0; k < i * LapsFinalData.soltBaseNum; k++)
            {
                LapDesp lapDesp2 = mat[i, k];
                List<RowCol> list2 = lapDesp2.OutToCenterIntersectSoltInfo;
                for (int l = i + 1; l < mat.GetLength(0); l++)
                {
                    for (int m = 0; m < l * LapsFinalData.soltBaseNum; m++)
                    {
                        if (DistanceSoltToTragetSoltLessCenterToTragetSolt(lapDesp2.slot, mat[l, m].slot))
                        {
                            float num = DisTancePoint2Line(lapDesp2.soltPos, mat[l, m].soltPos, centerPos);
                            if (list2 == null)
                            {
                                list2 = new List<RowCol>();
                            }
                            // The width test keeps entries at most soltWidth − soltWidth / 4 from
                            // the line, three quarters of the slot width.
                            if (!list2.Contains(new RowCol(l, m)) && !(num > soltWidth - soltWidth / 4f))
                            {
                                list2.Add(new RowCol(l, m));
                            }
                        }
                    }
                }
                lapDesp2.OutToCenterIntersectSoltInfo = list2;
                mat[i, k] = lapDesp2;
            }
        }
    }

    /// <summary>
    /// Builds neighbor lists. Within a ring, each slot links to the columns on either side,
    /// wrapping so column 0 and the last column are adjacent. With 6 slots in ring 1, column 0
    /// links to columns 5 and 1. Across rings, PutNeighborSoltInfo adds slots closer than
    /// NeighborDisTanceLimit in the next ring inward, the next outward, or both.
    /// </summary>
    private void SetSibingInfo()
    {
        int length = mat.GetLength(0);
        for (int i = 0; i < length; i++)
        {
            int num = ((i == 0) ? 1 : (i * LapsFinalData.soltBaseNum));
            for (int j = 0; j < num; j++)
            {
                LapDesp lapDesp = mat[i, j];
                if (lapDesp == null)
                {
                    continue;
                }
                Vector3 soltPos = lapDesp.soltPos;
                List<RowCol> list = lapDesp.neighborSoltInfo;
                if (list == null)
                {
                    list = new List<RowCol>();
                }
                if (i != 0)
                {
                    int num2 = i * LapsFinalData.soltBaseNum - 1;
                    if (j == 0)
                    {
                        if (!list.Contains(new RowCol(i, num2)))
                        {
                            list.Add(new RowCol(i, num2));
                        }
                        if (!list.Contains(new RowCol(i, j + 1)))
                        {
                            list.Add(new RowCol(i, j + 1));
                        }
                    }
                    else if (j == num2)
                    {
                        if (!list.Contains(new RowCol(i, j - 1)))
                        {
                            list.Add(new RowCol(i, j - 1));
                        }
                        if (!list.Contains(new RowCol(i, 0)))
                        {
                            list.Add(new RowCol(i, 0));
                        }
                    }
                    else if (j < num2)
                    {
                        if (!list.Contains(new RowCol(i, j - 1)))
                        {
                            list.Add(new RowCol(i, j - 1));
                        }
                        if (!list.Contains(new RowCol(i, j + 1)))
                        {
                            list.Add(new RowCol(i, j + 1));
                        }
                    }
                }
                if (i == 0)
                {
                    PutNeighborSoltInfo(i, j, i + 1, list, lapDesp, soltPos);
                }
                else if (i == mat.GetLength(0) - 1)
                {
                    PutNeighborSoltInfo(i, j, i - 1, list, lapDesp, soltPos);
                }
                else
                {
                    PutNeighborSoltInfo(i, j, i - 1, list, lapDesp, soltPos);
                    PutNeighborSoltInfo(i, j, i + 1, list, lapDesp, soltPos);
                }
            }
        }
    }

    /// <summary>
    /// Scans every column of ring r_orther, skipping nulls and entries already listed. Any slot
    /// nearer than NeighborDisTanceLimit is linked both ways: it goes into ner, and (r, c) goes
    /// into that slot's own list. Afterward ner is stored on the target. Because both directions
    /// are written, a close pair ends up linked whichever side finds it first.
    /// </summary>
    private void PutNeighborSoltInfo(int r, int c, int r_orther, List<RowCol> ner, LapDesp lapDespTar, Vector3 tarPos)
    {
        int length = mat.GetLength(1);
        for (int i = 0; i < length; i++)
        {
            if (ner.Contains(new RowCol(r_orther, i)))
            {
                continue;
            }
            LapDesp lapDesp = mat[r_orther, i];
            if (lapDesp == null)
            {
                continue;
            }
            List<RowCol> list = lapDesp.neighborSoltInfo;
            if (list == null)
            {
                list = new List<RowCol>();
            }
            Vector3 soltPos = lapDesp.soltPos;
            if (Vector3.Distance(tarPos, soltPos) < NeighborDisTanceLimit)
            {
                ner.Add(new RowCol(r_orther, i));
                if (!list.Contains(new RowCol(r, c)))
                {
                    list.Add(new RowCol(r, c));
                    lapDesp.neighborSoltInfo = list;
                    mat[r_orther, i] = lapDesp;
                }
            }
        }
        lapDespTar.neighborSoltInfo = ner;
        mat[r, c] = lapDespTar;
    }

    /// <summary>
    /// Returns the number shown for a type, 2 to the power type − 1: type 1 gives 1, type 3 gives 4
    /// and type 5 gives 16. Type 0 also gives 1.
    /// </summary>
    private int getTextByType(int type)
    {
        int num = 1;
        for (int i = 1; i < type; i++)
        {
            num *= 2;
        }
        return num;
    }

    /// <summary>
    /// Keeps the highest number seen, copied into ApplicationLapsModel.LapBallMaxNum, and the
    /// highest type. A higher maxType makes GetTypeByMaxType read a later spawn table.
    /// </summary>
    private void ChangeMaxNumAndChange(int _num, int _type)
    {
        if (_num > maxNum)
        {
            maxNum = _num;
            ApplicationLapsModel.LapBallMaxNum = maxNum;
        }
        if (_type > maxType)
        {
            maxType = _type;
        }
    }

    public void Prop_Click_0()
    {
        propUserUI.SetActive(false);
    }

    /// <summary>
    /// Star purchase path for the bomb. During the bomb tutorial it gives a free bomb and ends the
    /// tutorial. Otherwise it does nothing while the spawner is frozen, the board is empty or the
    /// running ball is already a bomb. With too few stars it opens the store and shows a toast;
    /// otherwise it deducts the cost and a bomb replaces the running ball. The prop panel closes on
    /// every path.
    /// </summary>
    public void Prop_Click_1()
    {
        if (learnBombProp)
        {
            ApplicationLapsModel.BombPropLearn = true;
            isLearn = false;
            learnBombProp = false;
            learnFingerLittle.SetActive(value: false);
            learnPannelController.fingerlittleunable = true;
            bombPropButton.GetComponent<Canvas>().overrideSorting = false;
            NewBombLap(true);
            LogController.GamePropTutorialEnd(LogModel.Instance.propName.boom);
        }
        else
        {
            if (ApplicationLapsModel.RunningLapPause || CheckAllSoltNotHaveLap())
            {
                
                propUserUI.SetActive(false);
                return ;
            }
            MusicController.PlaySoundByName("button");
            ApplicationLapsModel.RunningLapPause = true;
            PauseProgressBarTween();
            if (runningLap != null)
            {
                LapController component = runningLap.GetComponent<LapController>();
                if (component.type == LapsFinalData.BombPropType)
                {
                    ApplicationLapsModel.RunningLapPause = false;
                    
                    propUserUI.SetActive(false);
                    return;
                }
            }
            // The !learnBombProp tests are always true here, because this branch runs only when
            // learnBombProp is false.
            if (!learnBombProp && ApplicationModel.StarNum - ApplicationLapsModel.BombPropCostStarNum < 0)
            {
                LogController.GamePropClick(ApplicationLapsModel.BombPropCostStarNum, LogModel.Instance.propName.boom, status:false);
                OpenStore();
                ADS.Instance.showToast("星星数量不足");
                
                propUserUI.SetActive(false);
                return;
            }
            if (!learnBombProp)
            {
                
                LogController.GamePropClick(ApplicationLapsModel.BombPropCostStarNum, LogModel.Instance.propName.boom, status: true);
                LogController.PropConsumeStarEvent(LogModel.Instance.propName.boom, ApplicationLapsModel.BombPropCostStarNum, GameFinalData.LapsSceneName);
                
                ApplicationModel.StarNum -= ApplicationLapsModel.BombPropCostStarNum;
                ApplicationLapsModel.BombPropUseTime++;
            }
            NewBombLap(false);
        }
        
        propUserUI.SetActive(false);
    }


    /// <summary>
    /// Rewarded video path. The ad call gets this object's name and the callback method's name, and
    /// CallBack_Prop_Click_Laps handles the reply.
    /// </summary>
    public void Prop_Click_2()
    {
        ADS.Instance.showVideoADS(base.gameObject.name, "CallBack_Prop_Click_Laps", "12");
    }

    /// <summary>
    /// Acts only when the reply is the string "success". It then does what Prop_Click_1 does, but
    /// with no star check or deduction.
    /// </summary>
    public void CallBack_Prop_Click_Laps(string msg)
    {
        if (msg == null || "success" != msg)
        {
            return;
        }
        if (learnBombProp)
        {
            ApplicationLapsModel.BombPropLearn = true;
            isLearn = false;
            learnBombProp = false;
            learnFingerLittle.SetActive(value: false);
            learnPannelController.fingerlittleunable = true;
            bombPropButton.GetComponent<Canvas>().overrideSorting = false;
            NewBombLap(true);
            LogController.GamePropTutorialEnd(LogModel.Instance.propName.boom);
        }
        else
        {
            if (ApplicationLapsModel.RunningLapPause || CheckAllSoltNotHaveLap())
            {
                
                propUserUI.SetActive(false);
                return ;
            }
            MusicController.PlaySoundByName("button");

            ApplicationLapsModel.RunningLapPause = true;

            PauseProgressBarTween();
            if (runningLap != null)
            {
                LapController component = runningLap.GetComponent<LapController>();
                if (component.type == LapsFinalData.BombPropType)
                {
                    ApplicationLapsModel.RunningLapPause = false;
                    
                    
                    propUserUI.SetActive(false);
                    return;
                }
            }
            if (!learnBombProp)
            {
                
                LogController.GamePropClick(ApplicationLapsModel.BombPropCostStarNum, LogModel.Instance.propName.boom, status: true);
                LogController.PropConsumeStarEvent(LogModel.Instance.propName.boom, ApplicationLapsModel.BombPropCostStarNum, GameFinalData.LapsSceneName);
                
                ApplicationLapsModel.BombPropUseTime++;
            }
            NewBombLap(false);
        }
        
        propUserUI.SetActive(false);
    }

    /// <summary>
    /// Opens the prop panel unless the game is over.
    /// </summary>
    public void BombPropClick()
    {
        if (gameover)
        {
            return;
        }
        propUserUI.SetActive(true);
    }

    /// <summary>
    /// Destroys the current running ball, if there is one, and spawns a bomb ball in its place.
    /// </summary>
    public void NewBombLap(bool learnBombProp)
    {
        if (runningLap != null)
        {
            DestoryLapBall(runningLap);
        }
        NewRunningLap(LapsFinalData.BombPropType, spawnPos.transform.position);
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// Resumes rotation and input unless the bomb tutorial should start. It starts only if the bomb
    /// is not learned, at least 5 launches have happened, the finger hint is still enabled, no
    /// tutorial is running, and at most 3 slots are empty. When it starts, rotation and input are
    /// left locked.
    /// </summary>
    public void CheckBombPropLearn()
    {
        if (ApplicationLapsModel.BombPropLearn || launchStep < 5 || learnPannelController.fingerlittleunable || learnBombProp)
        {
            ApplicationLapsModel.RunningLapPause = false;
            camearTouch = false;
            return;
        }
        int num = 0;
        int length = mat.GetLength(0);
        for (int i = 0; i < length; i++)
        {
            int num2 = ((i == 0) ? 1 : (i * LapsFinalData.soltBaseNum));
            for (int j = 0; j < num2; j++)
            {
                // The count stops early: as soon as a fourth empty slot is found, play resumes
                // without the tutorial.
                if (mat[i, j].lap == null)
                {
                    num++;
                }
                if (num > 3)
                {
                    ApplicationLapsModel.RunningLapPause = false;
                    camearTouch = false;
                    return;
                }
            }
        }
        learnBombProp = true;
        learnPannelController.PropFingerLearnTween(bombPropButton.transform.position);
        LogController.GamePropTutorialBegin(LogModel.Instance.propName.boom);
    }

    public override void PropLearnEffectCancel()
    {
        learnBombProp = false;
    }

    /// <summary>
    /// Pauses the combo bar drain and flags it as paused, so a later PlayProgressBarTween knows to
    /// resume it.
    /// </summary>
    private void PauseProgressBarTween()
    {
        if (progressMergeBarTween != null)
        {
            progressMergeBarTween.Pause();
        }
        pauseProgressConMergeBarTween = true;
    }

    /// <summary>
    /// Resumes a paused drain, or starts a new one if none exists. It acts only when the game is
    /// not paused and the bar is flagged as paused.
    /// </summary>
    private void PlayProgressBarTween()
    {
        if (!pause&& pauseProgressConMergeBarTween)
        {
            pauseProgressConMergeBarTween = false;
            if(progressMergeBarTween!=null)
            {
                progressMergeBarTween.Play();
            }
            else
            {
                ProgressConMergeBarTween();
            }

        }
    }

    /// <summary>
    /// Runs only when ContinueMergeNum is above 1. It fills the bar in the multiplier's color,
    /// capped at the last color, and drains it over InitProgressBarScaleToZeroTime. Each full drain
    /// lowers ContinueMergeNum by one and starts again, so a multiplier of 3 drains twice, to 2 and
    /// then to 1, and stops. A drain already running restarts from full rather than adding a second
    /// tween.
    /// </summary>
    private void ProgressConMergeBarTween()
    {
        if (!pause&&ApplicationLapsModel.ContinueMergeNum > 1)
        {
            
            int value = ((ApplicationLapsModel.ContinueMergeNum > LapsFinalData.MultipleColors.Count - 1) ? (LapsFinalData.MultipleColors.Count - 1) : ApplicationLapsModel.ContinueMergeNum);
            progressConMergeBar.color = GameUtils.HtmlHexStringToColor(LapsFinalData.MultipleColors[value]);
            progressConMergeBar.fillAmount = 1f;
            if (progressMergeBarTween != null)
            {
                progressMergeBarTween.Restart();
            }
            else
            {
                progressMergeBarTween = progressConMergeBar.DOFillAmount(0f, LapsFinalData.InitProgressBarScaleToZeroTime).OnComplete(delegate
                {
                    progressMergeBarTween = null;
                    ApplicationLapsModel.ContinueMergeNum--;
                    ProgressConMergeBarTween();
                });
            }



        }
    }

}
