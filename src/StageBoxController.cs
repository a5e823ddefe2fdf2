/*
 * Runs the stage reward box. EffectFlyStar counts a stage and animates a star into the box: it
 * first scales and spins the star, then moves it along a conic path. Clicking the box checks
 * game-over and clickability. If the reward ad is ready, it locks the box, adds listeners, pauses
 * play and shows the video; otherwise it logs and shows a warning. OnEnable resets the box's
 * progress and animators. OnDisable kills the named sequences and clears the model's stage
 * timestamp.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;

public class StageBoxController : BaseStageController
{
    [SerializeField] private GameObject warningBg;

    // Use this for initialization
    void Start()
    {
    }

    public void EffectFlyStar(GameObject stageStarFly, Vector3 startPos)
    {
        // Counted as each fly starts; OnEnable sets it back to zero.
        boxStage++;
        // Finishes any running tweens on the star, including their callbacks, so a previous fly's
        // scale or spin does not carry into this one.
        stageStarFly.transform.DOComplete(true);
        stageStarFly.SetActive(true);
        stageStarFly.GetComponent<StageFlyController>().Option(startPos);
        flyStarSequence = DOTween.Sequence();
        // The string id lets OnDisable kill this sequence by name.
        flyStarSequence.stringId = "flyStarSequence";
        // Scaling to 0.2 and a full z spin run side by side over 0.4 seconds. When the spin ends,
        // the children are shown and the sound plays.
        flyStarSequence.Append(stageStarFly.transform.DOScale(Vector3.one * 0.2f, 0.4f))
            .Join(stageStarFly.transform.DORotate(new Vector3(0, 0, 360), 0.4f, RotateMode.FastBeyond360).OnComplete(
                () =>
                {
                    stageStarFly.GetComponent<StageFlyController>().SetActiveChild();
                    MusicController.PlaySoundByName("stageflystar");
                })).OnComplete(delegate
            {
                // The conic move toward the box starts after the sequence and is kept in
                // flayStarCoroutine. When it ends, StageFlyStarEndBoxOption runs for the star. The
                // sequence field is cleared because it has finished.
                flayStarCoroutine = StartCoroutine(GameUtils.moveToWithConic(stageStarFly, transform.position,
                    1.5f,
                    -1.5f, () => { StageFlyStarEndBoxOption(stageStarFly); }));
                flyStarSequence = null;
            });
    }

    public override void RewardAdClick(object sender, System.EventArgs args)
    {
        base.RewardAdClick(sender, args);

        DebugUtils.DebugLog("reward stage RewardAdClick");


        StatisticsController.Instance.LogRewardAdClick(
            LogModel.Instance.gametype,
            LogModel.Instance.gamemode,
            LogModel.Instance.adPosition.stage);

        // The handler removes itself, so each subscription logs at most one click.
        WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
    }

    void FlyStarEff(int starCnt)
    {
        ApplicationModel.StarNum += starCnt;

        var gameOverFlyStarCon = rewardStarPanel.GetComponent<GameOverFlyStarCon>();
        gameOverFlyStarCon.rewardStarType = GameOverFlyStarCon.RewardStarType.STAGEGIFT;

        gameOverFlyStarCon.addStarNumInt = starCnt;
        rewardStarPanel.SetActive(true);
    }


    public void OnDisable()
    {
        // Kills both sequences by their string ids and clears the fields, so no callback runs on a
        // disabled box.
        DOTween.Kill("flyStarSequence");
        flyStarSequence = null;
        DOTween.Kill("flyEndSequence");
        flyEndSequence = null;

        ApplicationModel.preStageSinceTime = 0f;
    }

    public void OnEnable()
    {
        durationVideoTime = 0f;

        boxStage = 0;
        getGifStage = 3;
        // The fill goes back to empty and both animators are switched off, so the box starts at
        // rest each time it is enabled.
        stageboxable.fillAmount = 0f;
        stageboxBomb.SetActive(false);
        starEff.SetActive(false);
        starfull.GetComponent<Animator>().enabled = false;
        stageBox.GetComponent<Animator>().enabled = false;
    }

    public void OnStageBoxClicked()
    {
        if (playController.gameover)
        {
            return;
        }

        DebugUtils.DebugLog("stage voidd stageBoxClickable=" + stageBoxClickable);
        if (!stageBoxClickable)
            return;

        DebugUtils.DebugLog("stage voidd can click");

        // The counter goes up before the ready check, so clicks are counted whether or not an ad
        // is shown.
        ApplicationModel.StageGiftClickTime++;
        LogController.GameStageGiftClick(ApplicationModel.StageGiftClickTime,ApplicationModel.Stage);

        if (LogController.CheckRewardAdReadyLog(
            LogModel.Instance.gametype,
            LogModel.Instance.gamemode,
            LogModel.Instance.adPosition.stage, "main_reward"))
        {
            DebugUtils.DebugLog("reward stage ready");

            warningBg.SetActive(false);
            // The box is locked before the video starts, so another tap cannot start a second
            // show.
            stageBoxClickable = false;

            AddRewardListener();

            playController.PauseFun();

            // The show time is recorded with timeSinceLevelLoad.
            preVideoSinceTime = Time.timeSinceLevelLoad;

            WWGMADManager.Instance.ShowRewardVideo("main_reward");
            StatisticsController.Instance.LogRewardAdTrigger(
                LogModel.Instance.gametype,
                LogModel.Instance.gamemode,
                LogModel.Instance.adPosition.stage);
        }
        else
        {
            DebugUtils.DebugLog("reward stage not ready");
            LogController.StageGiftResult(LogModel.Instance.adResultStatus.unload, ApplicationModel.Stage);

            warningBg.GetComponent<AdUnLoadWarningCon>().ChangeWarningBg();
        }
    }
}
