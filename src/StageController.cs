/*
 * Tracks stage progress in one game mode and drives its on-screen progress bar. OnEnable measures
 * the bar, places it at zero progress and builds a GameStageModel from the step list for the
 * selected game type. Each ChangeCurrentStep adds steps and tweens the bar. When a tween ends at
 * 100% with enough steps, the stage advances, its elapsed time is logged and a star flies in an
 * arc to the stage box. Separately, a one-time post-level bonus panel can award stars, doubled
 * after a video. Clicking the stage box pauses play and shows a rewarded video, or updates a
 * warning when none is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using TMPro;



public class StageController : BaseStageController
{
    /// <summary>
    /// Copy of the current stage number, used to build the PlayerPrefs key and the bonus star
    /// amounts.
    /// </summary>
    int countLevel;
    public GameObject postLevelUI;
    [SerializeField]
    public ApplicationModel.GameType gametype;
    [SerializeField]
    private GameObject progress;
    [SerializeField]
    private GameObject progressBar;
    [SerializeField]
    private GameObject checkBar;
    [SerializeField]
    private GameObject stageCurrBg;
    [SerializeField]
    private TextMeshProUGUI stageCurrText;
    [SerializeField]
    private GameObject stageNextBg;
    [SerializeField]
    private TextMeshProUGUI stageNextText;
    public GameStageModel gameStageModel;
    [SerializeField]
    public StageFlyStarPool stageFlyStarPool;
    [SerializeField]
    public GameObject stagenextBomb;

    [SerializeField]
    public GameObject warningBg;

    [SerializeField]
    private GameObject stageAdPop;


    float progressWidth;
    float checkBarWidth;
    float moveTotalDisX;
    Vector3 enableProgressBarPos;
    /// <summary>
    /// The running progress-bar tween; it is killed before a new one starts, so only one move is in
    /// flight at a time.
    /// </summary>
    Tween progressTween;
    

    public void ChangeCurrentStep(int step)
    {
        gameStageModel.AddCurrentStep(step);
        ProgressBarTweenFunc();
    }

    public void ChangeStageInfo()
    {

        gameStageModel.ChangeStage();
        float currStageSinceTime = Time.timeSinceLevelLoad;
        // Time spent in the stage excluding video time, for example 120 s now minus 30 s of video
        // minus 40 s at the previous stage gives 50 s.
        float duringStageSince = currStageSinceTime - durationVideoTime - ApplicationModel.preStageSinceTime;
        durationVideoTime = 0;
        ApplicationModel.preStageSinceTime = currStageSinceTime;
        LogController.GameStageRiseTime(duringStageSince,gameStageModel.stage);
        stageCurrText.text = gameStageModel.stage + "";
        stageNextText.text = (gameStageModel.stage + 1) + "";
        stageNextText.color = Color.white;

        // Snaps the bar back to the zero-progress position for the new stage without animating.
        progressBar.transform.localPosition = enableProgressBarPos;

        countLevel = gameStageModel.stage;
        Debug.Log("--------1-------this.stageNextText.text:" + stageNextText.text + " , name:" + SceneManager.GetActiveScene().name +" , "+PlayerPrefs.GetInt(SceneManager.GetActiveScene().name+"_"+countLevel,0)+ " , countLevel:"+countLevel);
        if(postLevelUI != null){
            // The key has the form "<scene>_<stage>", and a stored 1 means the bonus for that
            // stage was already taken, so the panel shows only while the value is still 0.
            int hasSave=PlayerPrefs.GetInt(SceneManager.GetActiveScene().name+"_"+countLevel,0);
            if(hasSave == 0){
                postLevelUI.SetActive(true);
            }
        }
    }

    public void postLevel_1()
    {
        Debug.Log("------------------postLevel_1");
        var scene = SceneManager.GetActiveScene(); 
        PlayerPrefs.SetInt(scene.name+"_"+countLevel,1);
        Debug.Log("------2---------this.stageNextText.text:" + stageNextText.text + " , "+PlayerPrefs.GetInt(SceneManager.GetActiveScene().name+"_"+countLevel,0)+ " , countLevel:"+countLevel);

        // Awards five stars per stage number, so stage 4 gives 20.
        LogController.StoreObtainStar("120star", countLevel * 5);
        StoreController.self.FlyStarEff(countLevel * 5);
        postLevelUI.SetActive(false);
    }

    public void postLevel_2()
    {
        Debug.Log("------------------postLevel_2");
        // The result arrives later by name in CallBack_postLevel_2; nothing is saved here.
        ADS.Instance.showVideoADS(gameObject.name, "CallBack_postLevel_2", "3");
    }

    public void CallBack_postLevel_2(string msg)
    {
        // On any result other than "success", the panel stays open and no stars or flag are saved.
        if (null == msg || "success" != msg)
        {
            return;
        }
        var scene = SceneManager.GetActiveScene(); 
        PlayerPrefs.SetInt(scene.name + "_" + countLevel, 1);
        // Double the free amount: stage 4 gives 40 stars.
        LogController.StoreObtainStar("120star", countLevel * 5 * 2);
        StoreController.self.FlyStarEff(countLevel * 5 * 2);
        postLevelUI.SetActive(false);
    }



    


    public void ProgressBarTweenFunc()
    {
        // Maps stepPercent onto the bar's travel. With a 600-wide progress area and a 100-wide
        // check bar, moveTotalDisX is 350, so the bar starts at x -350 and half progress moves it
        // to -175.
        float toPosX = moveTotalDisX * gameStageModel.stepPercent;
        Vector3 toVec = enableProgressBarPos + Vector3.right * toPosX;
        if (null != progressTween)
        {
            progressTween.Kill();
        }
        progressTween = null;
        progressTween = progressBar.transform.DOLocalMove(toVec, 0.3f).OnComplete(() =>
        {
            progressTween = null;
            // Stage advance is checked only after the tween finishes, and only when the bar
            // reached exactly 100% and currentStep has met passStep.
            if (gameStageModel.stepPercent == 1f)
            {
                stageNextText.color = stageCurrText.color;
                if (gameStageModel.currentStep >= gameStageModel.passStep)
                {
                    ChangeStageInfo();
                    // boxStage is incremented even when EffectFlyStar returns early because an
                    // earlier star is still flying.
                    boxStage++;
                    EffectFlyStar();
                }
                


            }
        });



    }

    public void EffectFlyStar()
    {
        // Only one fly-star animation runs at a time, so a call during the sequence, the end
        // sequence or the arc coroutine is dropped.
        if (null != flyStarSequence || null != flyEndSequence || null != flayStarCoroutine)
        {
            return;
        }

        stagenextBomb.SetActive(true);
        stageStarFly = stageFlyStarPool.GetPooledObject();
        stageStarFly.SetActive(true);
        // Option places the star at the next-stage label's parent with zero scale, so the sequence
        // grows it from nothing.
        stageStarFly.GetComponent<StageFlyController>().Option(stageNextBg.transform.parent.position);

  
        flyStarSequence = DOTween.Sequence();
        flyStarSequence.stringId = "flyStarSequence";
        // Scale to 0.2 and a 360-degree local spin run together over 0.4 s; when the spin ends,
        // the trails turn on, the sound plays and the burst effect hides.
        flyStarSequence.Append(stageStarFly.transform.DOScale(Vector3.one * 0.2f, 0.4f))
            .Join(stageStarFly.transform.DORotate(new Vector3(0, 0, 360), 0.4f, RotateMode.LocalAxisAdd).OnComplete(() =>
            {

                stageStarFly.GetComponent<StageFlyController>().SetActiveChild();
                MusicController.PlaySoundByName("stageflystar");
                stagenextBomb.SetActive(false);
            })).OnComplete(() =>
        {

            // Once the sequence finishes, the star flies along an arc to the stage box over 1.5 s,
            // and StageFlyStarEndBoxOption receives it on arrival.
            flayStarCoroutine = StartCoroutine(MoveToWithConic(stageStarFly, stageBox.transform.position, 1.5f, () =>
            {
                StageFlyStarEndBoxOption(stageStarFly);

            }));

            // Only the sequence handle is cleared here; flayStarCoroutine stays set while the arc
            // runs, so the guard in EffectFlyStar keeps blocking.
            flyStarSequence = null;
        });
    }

    /// <summary>
    /// Moves go along a parabola laid in a frame rotated to the from-to direction. At distance r
    /// along the line, the sideways offset is a*r*r + k*r with k = 1.5 and a = -1.5/|vec|, so the
    /// offset is 0 at both ends and peaks at 0.375*|vec| halfway, to the left of the direction of
    /// travel. Z is forced to 0. If from equals to, the loop never runs and onComplete fires at
    /// once.
    /// </summary>
    public IEnumerator MoveToWithConic(GameObject go, Vector3 to, float totalTime, System.Action onComplete)
    {
        //抛物线
        Vector3 from = go.transform.position;
        float x_placement = from.x;
        float y_placement = from.y;
        Vector3 vec = to - from;
        float tweak = -1.5f;
        float k = -tweak;
        float a = tweak * (1f / vec.magnitude);
        // Constant speed along the straight line, so the flight takes about totalTime no matter
        // how far it goes.
        float speed = vec.magnitude / totalTime;
        float angle = Mathf.Atan2(vec.y, vec.x);
        float trange = vec.magnitude;
        float rangeEslaped = 0f;
        // The loop stops once the distance reaches the full length, and the last placed point can
        // fall short of `to` by up to one frame's step, since no final snap is applied.
        while (rangeEslaped < trange)
        {
            go.transform.position = new Vector3(Mathf.Cos(angle) * rangeEslaped - Mathf.Sin(angle) * (a * rangeEslaped * rangeEslaped + k * rangeEslaped) + x_placement,
            Mathf.Sin(angle) * rangeEslaped + Mathf.Cos(angle) * (a * rangeEslaped * rangeEslaped + k * rangeEslaped) + y_placement,
            0f);
            rangeEslaped += speed * Time.deltaTime;
            yield return null;
        }


        onComplete();
    }


    public void OnDisable()
    {
        // Tweens are killed by their string ids, so this works even when the handles are stale.
        DOTween.Kill("flyStarSequence");
        flyStarSequence = null;
        DOTween.Kill("flyEndSequence");
        flyEndSequence = null;
        if (null != flayStarCoroutine)
        {
            StopCoroutine(flayStarCoroutine);
        }
        flayStarCoroutine = null;
        // Resetting the shared start time makes the next stage's duration count from level load.
        ApplicationModel.preStageSinceTime = 0f;
    }

    public void OnStageBoxClick()
    {
        if (playController.gameover)
        {
            return;
        }
        DebugUtils.DebugLog("stage voidd stageBoxClickable=" + stageBoxClickable);
        if (!stageBoxClickable) { return; }
        DebugUtils.DebugLog("stage voidd can click");
        ApplicationModel.StageGiftClickTime ++;
        LogController.GameStageGiftClick(ApplicationModel.StageGiftClickTime,ApplicationModel.Stage);

        if (LogController.CheckRewardAdReadyLog(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.stage,"main_reward"))
        {
            DebugUtils.DebugLog("reward stage ready");
            warningBg.SetActive(false);
            // Clicks are blocked before the video starts so that taps during it are ignored.
            stageBoxClickable = false;
            AddRewardListener();

            // The game is paused and the video start time recorded before the ad is shown.
            playController.PauseFun();
            preVideoSinceTime = Time.timeSinceLevelLoad;

            WWGMADManager.Instance.ShowRewardVideo("main_reward");

            StatisticsController.Instance.LogRewardAdTrigger(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.stage);
        }
        else
        {
            DebugUtils.DebugLog("reward stage not ready");
            LogController.StageGiftResult(LogModel.Instance.adResultStatus.unload, ApplicationModel.Stage);

            // When no video is ready, the box stays clickable and only the warning background
            // changes.
            warningBg.GetComponent<AdUnLoadWarningCon>().ChangeWarningBg();
        }
    }

    public void OnEnable()
    {
        // Every enable restarts the counters, labels and effects at stage 1 with stage 2 next.
        durationVideoTime = 0;
        boxStage = 0;
        getGifStage = 3;
        stageboxable.fillAmount = 0;
        stageNextText.text = "2";
        stageCurrText.text = "1";
        stagenextBomb.SetActive(false);
        stageboxBomb.SetActive(false);
        starEff.SetActive(false);
        starfull.GetComponent<Animator>().enabled = false;
        stageBox.GetComponent<Animator>().enabled = false;

        enableProgressBarPos = progressBar.transform.localPosition;
        progressWidth = progress.GetComponent<RectTransform>().rect.width;
        checkBarWidth = checkBar.GetComponent<RectTransform>().rect.width;
        // The bar's x travel for 0 to 100% is half the space left over plus one check-bar width,
        // for example (600 - 100) / 2 + 100 = 350.
        moveTotalDisX = (progressWidth - checkBarWidth) / 2 + checkBarWidth;
        progressBar.transform.localPosition = new Vector3(0, enableProgressBarPos.y, enableProgressBarPos.z) + Vector3.left * moveTotalDisX;
        // Keeps the y and z captured above but moves x to -moveTotalDisX, and saves this as the
        // zero-progress baseline that ProgressBarTweenFunc and ChangeStageInfo rely on.
        enableProgressBarPos = progressBar.transform.localPosition;


        if (null != gameStageModel)
        {
            gameStageModel = null;
        }

        // Any game type not listed falls back to the cubes step list.
        switch (gametype)
        {
            case ApplicationModel.GameType.LAPS:
                {
                    gameStageModel = new GameStageModel(ApplicationModel.LapsStageMappStepList);
                    break;

                }

            case ApplicationModel.GameType.CUBES:
                {
                    gameStageModel = new GameStageModel(ApplicationModel.CubesStageMappStepList);
                    break;

                }

            case ApplicationModel.GameType.RINGS:
                {
                    gameStageModel = new GameStageModel(ApplicationModel.RingsStageMappStepList);
                    break;

                }

            case ApplicationModel.GameType.POPS:
                {
                    gameStageModel = new GameStageModel(ApplicationModel.PopsStageMappStepList);
                    break;

                }



            default:

                {
                    gameStageModel = new GameStageModel(ApplicationModel.CubesStageMappStepList);
                    break;

                }

        }

    }

}
