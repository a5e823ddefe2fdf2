/*
 * Runs a rewarded-video offer that grants stars. When the button is clicked and an ad is ready, it
 * subscribes to the ad manager's callbacks and shows the video. Otherwise it logs an unloaded
 * result and has the warning background react. A completed ad adds
 * GameFinalData.PlayGameFreeVideoStar stars and activates the reward panel, while a skipped ad is
 * only logged. Closing the ad unsubscribes every handler, so each showing starts with a fresh set
 * of subscriptions.
 */
using DG.Tweening;
using UnityEngine;

public class PlayFreeVideoStarCon : MonoBehaviour
{
    [SerializeField]
    private GameObject videoStarBtn;
    [SerializeField]
    private GameObject rewardStarPanel;
    [SerializeField]
    private GameObject warningBg;
    protected Vector3 warningBgOriPos;

    public void OnEnable()
    {
        // Re-read on every enable, so the stored position follows any layout change made while the
        // object was inactive.
        warningBgOriPos = warningBg.transform.localPosition;
    }

    private void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDisable()
    {
        
    }

    /// <summary>
    /// The amount granted is always the fixed GameFinalData value, whatever count the ad manager
    /// passes in.
    /// </summary>
    public void RewardAdComplete(int cnt)
    {
        StatisticsController.Instance.LogRewardAdComplete(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.play_free_star);
        FlyStarEff(GameFinalData.PlayGameFreeVideoStar);
        LogController.GameFreeStarResult(LogModel.Instance.adResultStatus.complete);
        LogController.PlayGameFreeAdObtionStar(GameFinalData.PlayGameFreeVideoStar, LogModel.Instance.gametype, LogModel.Instance.gamemode);
    }

    public void RewardAdSkiped()
    {
        StatisticsController.Instance.LogRewardAdInterrupt(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.play_free_star);
        LogController.GameFreeStarResult(LogModel.Instance.adResultStatus.interrupt);
    }

    private void FlyStarEff(int starCnt)
    {
        int originStarCnt = ApplicationModel.StarNum;
        // The saved total is increased at once, before any animation runs.
        ApplicationModel.StarNum += starCnt;
        GameOverFlyStarCon flyStarCon = rewardStarPanel.GetComponent<GameOverFlyStarCon>();
        // The panel's component is configured before SetActive, so its type and amount are already
        // set when the panel becomes active.
        flyStarCon.rewardStarType = GameOverFlyStarCon.RewardStarType.PLAYSTORE;
        flyStarCon.addStarNumInt = starCnt;
        starCnt = 0;
        rewardStarPanel.SetActive(true);
    }

    public void RewardAdClick(object sender, System.EventArgs args)
    {
        StatisticsController.Instance.LogRewardAdClick(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.play_free_star);
        // Unsubscribing here means only the first click of each showing is logged.
        WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
    }

    public void AddRewardListener()
    {
        WWGMADManager.OnRewardAdComplete += RewardAdComplete;
        WWGMADManager.OnRewardAdSkip += RewardAdSkiped;
        WWGMADManager.Instance.OnRewardClick += RewardAdClick;
        WWGMADManager.Instance.OnRewardClose += RewardAdClose;
    }

    public void RemoveRewardListener()
    {
        WWGMADManager.OnRewardAdComplete -= RewardAdComplete;
        WWGMADManager.OnRewardAdSkip -= RewardAdSkiped;
        WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
        WWGMADManager.Instance.OnRewardClose -= RewardAdClose;
    }

    public void RewardAdClose(object sender, System.EventArgs args)
    {
        // Clearing every handler on close keeps the next AddRewardListener call from stacking
        // duplicate handlers.
        RemoveRewardListener();
    }

    public void OnVideoStarBtnClick()
    {
        LogController.GameFreeStarClick();

        if (LogController.CheckRewardAdReadyLog(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.play_free_star, "main_reward"))
        {
            // Handlers are attached before ShowRewardVideo, so callbacks raised during the showing
            // are received.
            AddRewardListener();
            StatisticsController.Instance.LogRewardAdTrigger(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.play_free_star);
            WWGMADManager.Instance.ShowRewardVideo("main_reward");
        }
        else
        {
            LogController.GameFreeStarResult(LogModel.Instance.adResultStatus.unload);
            warningBg.GetComponent<AdUnLoadWarningCon>().ChangeWarningBg();
        }
    }
}
