/*
 * Shows a store popup that offers a reward video for stars, sliding its background in from above
 * each time it is enabled. OnEnable first checks that the "main_reward" ad is ready, and if it is
 * not, it hands control back to the store and hides itself. The receive button registers listeners
 * and plays the video. RewardAdClose then either grants storeController.VideoStar or returns to
 * the game. The inherited clickable flag blocks repeat taps between these steps.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.Advertisements;

public class StoreVideoPopController : GameParentScript {
    [SerializeField]
    private GameObject Bg;
    [SerializeField]
    private StoreController storeController;
    /// <summary>
    /// Rest height and local position of Bg, captured once so every slide-in ends at the same
    /// place.
    /// </summary>
    private float bgHeight;
    private Vector3 bgLocalPos = Vector3.zero;
    /// <summary>
    /// Lets OnEnable capture the layout itself if it runs before Awake has done so.
    /// </summary>
    private bool init;
    public void Awake()
    {
        SetUIOriInfo();
        init = true;
    }
    public  void SetUIOriInfo()
    {
        bgHeight = Bg.GetComponent<RectTransform>().rect.height;
        bgLocalPos = Bg.transform.localPosition;
    }
    public void OnEnable()
    {
        if(!init)
        {
            SetUIOriInfo();
        }
        // Bg starts at screenH minus half its height, e.g. screenH 1280 and height 400 give y
        // 1080, and is then tweened back to bgLocalPos with a bounce.
        Bg.transform.localPosition = new Vector3(bgLocalPos.x, ApplicationModel.screenH - bgHeight / 2, bgLocalPos.z);
        Vector3 pos = Bg.transform.localPosition;
        // With no ready ad the slide-in never plays; the popup closes and the store returns to the
        // game.
        if (!LogController.CheckRewardAdReadyLog(LogModel.Instance.adGameType.storePop, LogModel.Instance.adGamemode.storePop, LogModel.Instance.adPosition.storePop, "main_reward"))
        {
            LogController.StorePopRewardAdReady(false);
            clickable = false;
            storeController.ClosePageReturnGame();
            gameObject.SetActive(false);
            return;
        }
        LogController.StorePopRewardAdReady(true);
        clickable = true;
        LogController.StorePopVideoPageIn();
        Bg.transform.DOLocalMove(bgLocalPos, 0.5f)
        .SetEase(Ease.OutBounce);

    }

    public void OnCloseBtnClick()
    {
        if (!clickable){
            return;
        }
        // Cleared before closing so a second tap during deactivation does nothing.
        clickable = false;
        MusicController.PlaySoundByName("button");

        LogController.StorePopCloseClick();

        storeController.ClosePageReturnGame();
        gameObject.SetActive(false);
        
    }


    public void OnReciveStarBtnClick()
    {
        if (!clickable)
        {
            return;
        }
        clickable = false;
        MusicController.PlaySoundByName("button");
        // Readiness is checked again here; if the ad is not ready, clickable is restored so the
        // button can be tapped again.
        if (WWGMADManager.Instance.IsRewardAdReady("main_reward"))
        {
            DebugUtils.DebugLog("reward store ready");
            LogController.StorePopReciveClick();

            // Listeners are added before the video starts so its close and click callbacks reach
            // this popup.
            AddRewardListener();
            StatisticsController.Instance.LogRewardAdTrigger(LogModel.Instance.adGameType.storePop, LogModel.Instance.adGamemode.storePop, LogModel.Instance.adPosition.storePop);
            WWGMADManager.Instance.ShowRewardVideo("main_reward");

        }else{
            clickable = true;
        }
    }
    public override void RewardAdClose(System.Object sender, EventArgs args)
    {
        DebugUtils.DebugLog("reward store pop ad RewardAdClose");
        base.RewardAdClose(sender, args);
        // Unhooked first so later ads shown elsewhere do not call back into this popup.
        RemoveRewardListener();
        if (rewardComplete)
        {
            DebugUtils.DebugLog("reward store pop ad RewardAdComplete");
            LogController.StorePopRewardResult(LogModel.Instance.adResultStatus.complete);
            StatisticsController.Instance.LogRewardAdComplete(LogModel.Instance.adGameType.storePop, LogModel.Instance.adGamemode.storePop, LogModel.Instance.adPosition.storePop);
            LogController.StoreObtainStar("store_pop_reward", storeController.VideoStar);
            storeController.FlyStarEff(storeController.VideoStar);

            // Reset so the next video starts out counted as incomplete.
            rewardComplete = false;
            gameObject.SetActive(false);
        }
        else
        {
            LogController.StorePopRewardResult(LogModel.Instance.adResultStatus.interrupt);
            StatisticsController.Instance.LogRewardAdInterrupt(LogModel.Instance.adGameType.storePop, LogModel.Instance.adGamemode.storePop, LogModel.Instance.adPosition.storePop);
            DebugUtils.DebugLog("reward store pop ad RewardAdSkiped");
            storeController.ClosePageReturnGame();
            gameObject.SetActive(false);
        }
    }
    public override void RewardAdClick(System.Object sender, EventArgs args)
    {
        base.RewardAdClick(sender, args);
        DebugUtils.DebugLog("reward store ad RewardAdClick");
        StatisticsController.Instance.LogRewardAdClick(LogModel.Instance.adGameType.storePop, LogModel.Instance.adGamemode.storePop, LogModel.Instance.adPosition.storePop);
        // Removes only the click handler, so further clicks during the same video are not logged
        // again.
        WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
