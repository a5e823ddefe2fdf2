/*
 * Runs a popup that offers a stage gift box in exchange for watching a rewarded video. Enabling it
 * picks which open button to show, fades in a dark panel and slides the background up from below,
 * and spins a lighting object. A receive click may first show a video through ADS, whose success
 * callback then shows the main rewarded video; the base-class reward callbacks decide between
 * granting the reward and returning to play. Both exits slide the background back down, fade the
 * panel, stop the lighting spin and deactivate the popup. The shared clickable flag blocks repeat
 * clicks while a step is still running.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StageBoxPopController : GameParentScript
{
    [SerializeField] private Image imgPanel;
    [SerializeField] private GameObject bg;
    [SerializeField] private PlayController playController;
    [SerializeField] private BaseStageController stageController;
    [SerializeField] private GameObject lighting;
    [SerializeField] private GameObject boxGift;
    [SerializeField] private GameObject openBtn;
    [SerializeField] private GameObject openBtnVI;
    /// <summary>
    /// Holds the background's shown position (oriPos) and hidden off-screen position (endPos),
    /// computed once on the first enable and reused after that.
    /// </summary>
    UIScreenPos bgPos;
    /// <summary>
    /// Handle of the lighting rotation coroutine, kept so each exit path can stop it before the
    /// object is deactivated.
    /// </summary>
    protected Coroutine fuguangCor;

    protected virtual void OnEnableFunc()
    {
        // Shows exactly one of the two open buttons, depending on which platform the ad manager
        // reports as ready for rewards.
        if (WWGMADManager.Instance.Readyplatform("reward")=="facebook")
        {
          openBtn.SetActive(false);
          openBtnVI.SetActive(true);
        }
        else
        {
            openBtn.SetActive(true);
            openBtnVI.SetActive(false);
        }
        LogController.GameStageBoxPopIn(ApplicationModel.Stage);
        // The first enable measures the layout and parks the background off-screen; later enables
        // only move it back to the stored endPos, because it was left at oriPos or in mid-tween.
        if (null == bgPos)
        {
            bgPos = GameUtils.SetUIToButtomScreen(bg);
        }
        else
        {
            bg.transform.localPosition = bgPos.endPos;
        }
        // The panel starts fully transparent so that ItemMoveIn can fade it in from zero.
        imgPanel.color = new Color(0,0,0,0);

        ItemMoveIn();


        // The lighting turns from here until an exit path stops it.
        fuguangCor = StartCoroutine(GameUtils.GameObjectRotate(lighting, 0.05f, 2.0f));
        clickable = true;

    }

    public void ItemMoveIn()
    {
		// Runs in sequence: the panel fades to 80% opacity over 0.3 s, and only then does the
		// background tween up to its shown position.
		imgPanel.DOFade(0.8f, 0.3f).OnComplete(() =>
        {
           

            GameUtils.UIBottomToTargetTween(bg, bgPos.oriPos);

        });

      

    }
    public void OnEnable()
    {
        OnEnableFunc();
    }


    public void OnReciveBtnClick()
    {
        if (!clickable)
        {
            return;
        }
        // Cleared before any ad is shown, so taps during the ad or the exit tween are ignored
        // until a path sets it back to true.
        clickable = false;
        // When the ads helper does not show its video for id "6", the callback is called directly
        // with "success", so the flow goes on without that first ad.
        if (ADS.Instance.isShowADS("6"))
        {
            ADS.Instance.showVideoADS(gameObject.name, "CallBack_OnReciveBtnClick","6");


        }
        else
        {
            CallBack_OnReciveBtnClick("success");

        }
    }

    /// <summary>
    /// Callback named by string in OnReciveBtnClick and called on this GameObject by name, so
    /// renaming the method or the object breaks the link.
    /// </summary>
    public void CallBack_OnReciveBtnClick(string msg)
    {
        // Any result other than exactly "success", including null, re-arms the buttons and leaves
        // the popup open.
        if (null == msg || "success" != msg)
        {
            clickable = true;
            return;
        }

        LogController.StageBoxPopReceiveClick(ApplicationModel.Stage);
    
        // The listener must be attached before the video starts so that the click and close events
        // reach the overrides below.
        AddRewardListener();

        WWGMADManager.Instance.ShowRewardVideo("main_reward");
        StatisticsController.Instance.LogRewardAdTrigger(LogModel.Instance.gametype,LogModel.Instance.gamemode,LogModel.Instance.adPosition.stageBoxPop);
    }

    override public void RewardAdClick(System.Object sender, System.EventArgs args)
	{
		base.RewardAdClick (sender, args);
		StatisticsController.Instance.LogRewardAdClick(LogModel.Instance.gametype,LogModel.Instance.gamemode,LogModel.Instance.adPosition.stageBoxPop);
        // Unsubscribes right away, so the click statistic is logged at most once for each video.
        WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
	} 


    override public void RewardAdClose(System.Object sender, System.EventArgs args)
    {
    
        base.RewardAdClose(sender, args);
        // Listeners are detached before either branch, so a later ad elsewhere does not trigger
        // this popup's handlers.
        RemoveRewardListener();
        // When set, the base class has recorded a completed reward; the flag is cleared in both
        // branches so the next video starts from false.
        if (rewardComplete)
        {
            StatisticsController.Instance.LogRewardAdComplete(LogModel.Instance.gametype,LogModel.Instance.gamemode,LogModel.Instance.adPosition.stageBoxPop);

            // The success path hands the reward to the stage controller and skips
            // playController.BackGameOption, which only the interrupt path (through ReturnGame)
            // calls.
            stageController.RewardAdCompleteOption();

            LogController.StageBoxPopReceiveResult(LogModel.Instance.adResultStatus.complete, ApplicationModel.Stage);
            LogController.PlayStageGiftObtionStar(15, LogModel.Instance.gametype, LogModel.Instance.gamemode);

            rewardComplete = false;


            GameUtils.UITargetToButtomTween(bg, bgPos.endPos).OnComplete(() =>
            {
                imgPanel.DOFade(0, 0.3f).OnComplete(() =>
                {
                    if (null != fuguangCor)
                    {
                        StopCoroutine(fuguangCor);
                    }
                    // Re-armed before deactivation so that the popup's buttons respond again when
                    // it is next shown.
                    clickable = true;
                    gameObject.SetActive(false);
                });
            });

        }
        else
        {

            DebugUtils.DebugLog("reward resurrent RewardAdSkiped");

            StatisticsController.Instance.LogRewardAdInterrupt(LogModel.Instance.gametype,LogModel.Instance.gamemode,LogModel.Instance.adPosition.stageBoxPop);
            LogController.StageBoxPopReceiveResult(LogModel.Instance.adResultStatus.interrupt, ApplicationModel.Stage);
            rewardComplete = false;

            ReturnGame();

        }

    }


    public void OnCloseBtnClick()
    {
        if (!clickable)
        {
            return;
        }
        clickable = false;
        LogController.StageBoxPopCloseClick(ApplicationModel.Stage);

        // The ad position is recorded before the interstitial check, so that any interstitial
        // logging is credited to this popup.
        LogModel.Instance.adPos = LogModel.Instance.adPosition.stageBoxPop;

        // ShowInter returns false, so closing always logs "not ready" and returns straight to the
        // game.
        if (ShowInter())
        {
            LogController.StageBoxPopInterAdReady(ApplicationModel.Stage, true);
        }
        else
        {
            LogController.StageBoxPopInterAdReady(ApplicationModel.Stage, false);

            ReturnGame();
        }
    }
    override public void InterAdClose(System.Object sender, System.EventArgs args)
    {
        base.InterAdClose(sender, args);
        ReturnGame();
    }


    public bool ShowInter()
    {

        return false;
    }

    virtual protected void ReturnGame()
    {
        // Exit sequence: slide the background down to endPos, then fade the panel out over 0.3 s,
        // and only after that resume play, stop the lighting and hide the popup.
        GameUtils.UITargetToButtomTween(bg, bgPos.endPos).OnComplete(() =>
        {
            imgPanel.DOFade(0, 0.3f).OnComplete(() =>
            {
                playController.BackGameOption();
                if (null != fuguangCor)
                {
                    StopCoroutine(fuguangCor);
                }

                clickable = true;
                gameObject.SetActive(false);
            });
        });
    }
}
