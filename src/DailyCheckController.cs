/*
 * Runs the seven-day sign-in panel. OnEnable resets the streak when too long has passed since the
 * last check, marks each day item as signed, current or pending, takes today's base star amount
 * and drops the panel in from above. A claim scales that amount (twice for the plain claim, four
 * times after a completed reward video), adds it to ApplicationModel.StarNum, advances and saves
 * the streak, then slides the panel out. Only after the slide does the star reward panel appear
 * and this object deactivate. The shared clickable and btnClick flags block further presses once a
 * claim or close starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class DailyCheckController : GameParentScript
{
    public enum Page
    {
        HOME = 1,
        GAMEOVER = 2,
    }
    /// <summary>
    /// Decides the exit path: when GAMEOVER, each claim or close also calls
    /// gameOverController.PopReturnGame after the slide-out.
    /// </summary>
    public Page InPage = Page.HOME;

    /// <summary>
    /// Shown or hidden on each enable according to ADS.isShowADS("1").
    /// </summary>
    public GameObject adsView;

    [SerializeField] List<GameObject> item;
    [SerializeField] GameObject receiveStarBtn;
    [SerializeField] GameObject videoDoubleBtn;
    [SerializeField] GameObject videoDoubleBtnVI;
    [SerializeField] GameObject getSingleBtn;
    [SerializeField] GameObject elementItem;
    [SerializeField] GameObject rewardStarPanel;
    [SerializeField] GameObject closeBtn;
    [SerializeField] GameObject adwarning;
    [SerializeField] GameOverController gameOverController;

    /// <summary>
    /// item 0-6 7天的item物体
    /// </summary>
    protected GameObject currentSignItem;
    /// <summary>
    /// Today's star amount, loaded in InitPanel from GameFinalData.SignStarNum and multiplied by
    /// the chosen claim path before ChangeStar pays it; zeroed on enable and disable.
    /// </summary>
    private int gifStarNum;
    /// <summary>
    /// 当前第几天签到
    /// </summary>
    private int day;
    /// <summary>
    /// 是否是视频领取
    /// </summary>
    private bool isVideo;
    /// <summary>
    /// Becomes true once any claim or close is pressed; ChangeClickable keeps re-enabling clicks
    /// only while it is false.
    /// </summary>
    private bool btnClick;

    //panel所有初始位置 在开始和结束赋值
    public Dictionary<string, Vector3> oriPosDic = new Dictionary<string, Vector3>();
    //panel进入退出时间
    private float itemMoveTime = 0.8f;


    #region UI

    private void InitPanel()
    {
        // Caps the index at 6 so streaks of seven or more still map to the last of the seven
        // items, e.g. continuousDays 9 gives day 6.
        day = ApplicationModel.continuousDays;
        if (day >= 6)
        {
            day = 6;
        }
        // Example with day 3: items 0-2 show as signed, item 3 becomes currentSignItem and sets
        // gifStarNum to SignStarNum[3], items 4-6 show as not signed. SignStarNum needs an entry
        // for every item index.
        for (int i = 0; i < item.Count; i++)
        {
            GameObject obj = item[i];
            SignItemDayCon signDayCon = obj.GetComponent<SignItemDayCon>();
            signDayCon.ChangeSignStar(GameFinalData.SignStarNum[i]);
            if (i < day)
            {//已签到
                signDayCon.ChangeSingUIActive(SignItemDayCon.UISignType.HAVE_SIGN);
            }
            else if (i == day)
            {//当日
                currentSignItem = obj;
                gifStarNum = GameFinalData.SignStarNum[i];
                signDayCon.ChangeSingUIActive(SignItemDayCon.UISignType.CURR_SIGN);
            }
            else
            {//未签到
                signDayCon.ChangeSingUIActive(SignItemDayCon.UISignType.NOT_SIGN);
            }
        }
    }
    #endregion

    public override void RewardAdClose(object sender, System.EventArgs args)
    {
        // Listeners are removed before either outcome is handled.
        RemoveRewardListener();
        if (rewardComplete)
        {
            // Completed video: the base amount is quadrupled, e.g. 5 stars become 20, both claim
            // buttons are hidden and the claim is recorded as a video claim.
            LogController.SignDoubleRewardResult(ApplicationModel.continuousDays+1, LogModel.Instance.adResultStatus.complete);
            StatisticsController.Instance.LogRewardAdComplete(LogModel.Instance.adGameType.sign, LogModel.Instance.adGamemode.sign, LogModel.Instance.adPosition.sign);
            isVideo = true;
            gifStarNum *= 4;
            getSingleBtn.SetActive(false);
            videoDoubleBtn.SetActive(false);
            ChangSignInfo(true);
        }
        else
        {
            // An interrupted video still completes the sign-in, paying the unmultiplied base
            // amount.
            LogController.SignDoubleRewardResult(ApplicationModel.continuousDays + 1, LogModel.Instance.adResultStatus.interrupt);
            StatisticsController.Instance.LogRewardAdInterrupt(LogModel.Instance.adGameType.sign, LogModel.Instance.adGamemode.sign, LogModel.Instance.adPosition.sign);
            ChangSignInfo(false);
        }
        // Clicks stay blocked after either outcome, since the panel is already sliding out.
        clickable = false;
    }

    public override void RewardAdClick(object sender, System.EventArgs args)
    {
        StatisticsController.Instance.LogRewardAdClick(LogModel.Instance.adGameType.sign, LogModel.Instance.adGamemode.sign, LogModel.Instance.adPosition.sign);
        // Unsubscribes itself so the click is logged at most once per subscription.
        WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
    }  

    void OnEnable()
    {
        //用于读取游戏中ui的原始坐标
        if (!oriPosDic.ContainsKey(elementItem.name))
        {
            // The key check stores the resting position only on the first enable, so later enables
            // reuse it and Add never meets a duplicate key; both slide tweens and OnDisable read
            // this entry.
            oriPosDic.Add(elementItem.name, elementItem.transform.localPosition);
        }

        clickable = true;
        isVideo = false;
        gifStarNum = 0;
        //当判断签到面板中的上次签到时间大于一天显示为第零天签到
        if (ApplicationModel.DaySinceLastDailyCheck() > 1)
        {
            // When DaySinceLastDailyCheck exceeds 1, the streak resets to 0 and the panel shows
            // day one as current.
            ApplicationModel.continuousDays = 0;
        }
        day = ApplicationModel.continuousDays;

        // Logged day numbers are 1-based: streak 0 is logged as day 1.
        LogController.SignIn(day + 1);

        InitPanel();
        ElementItemMoveIn();
        ChangeClickable();
        adsView.SetActive(ADS.Instance.isShowADS("1"));
    }

    public void ElementItemMoveIn()
    {
        // Starts at height ApplicationModel.screenH with the recorded x and z, then bounces down
        // to the recorded position over itemMoveTime (0.8 s); the entry must already be stored by
        // OnEnable.
        Vector3 endPos = oriPosDic[elementItem.name];
        elementItem.transform.localPosition = new Vector3(endPos.x, ApplicationModel.screenH, endPos.z);
        DG.Tweening.Sequence seq = DOTween.Sequence();

        seq.Append(elementItem.transform.DOLocalMove(endPos, itemMoveTime).SetEase(Ease.OutBounce));
    }

    void OnDisable()
    {
        clickable = true;
        gifStarNum = 0;
        // Restores the resting position, because the slide-out leaves the panel off to the right.
        elementItem.transform.localPosition = oriPosDic[elementItem.name];
    }

    /// <summary>
    /// 签到物体移出屏幕
    /// </summary>
    public Sequence ElementBgMoveOut()
    {
        DG.Tweening.Sequence seq = DOTween.Sequence();
        Vector3 curPos = elementItem.transform.localPosition;

        // Target x is screenW plus half the panel width, e.g. width 600 gives screenW + 300; y and
        // z stay as they are. The sequence is returned so callers can attach OnComplete.
        float moveXLen = elementItem.GetComponent<RectTransform>().rect.width / 2;
        seq.Append(elementItem.transform.DOLocalMove(new Vector3(ApplicationModel.screenW + moveXLen, curPos.y, curPos.z), itemMoveTime).SetEase(Ease.InOutBack));
        return seq;
    }

    public IEnumerator ChangeClickable()
    {
        // Every 0.3 s re-enables clicks while no button has been pressed; once btnClick is true it
        // drops clickable and ends.
        while (btnClick == false)
        {
            clickable = true;
            yield return new WaitForSeconds(0.3f);
        }
        clickable = false;
    }

    public void OnGetSingleBtnClick()
    {
        if (clickable == false)
        {
            return;
        }
        // The plain claim pays double the base amount, e.g. 5 stars become 10.
        gifStarNum *= 2;
        btnClick = true;
        clickable = false;
        MusicController.PlaySoundByName("button");
        LogController.SignSingleClick(ApplicationModel.continuousDays + 1);
        ChangSignInfo(false);
    }

    public void ChangSignInfo(bool isVideo)
    {
        // Shared finish for the plain claim and both video outcomes; the isVideo parameter, not
        // the field, goes into the reward log.
        LogController.SignResult(ApplicationModel.continuousDays + 1, "success");
        LogController.SignObtainPluseStarLog(gifStarNum, isVideo);
        Vector3 curPos = elementItem.transform.localPosition;
        ChangeStar();
        UpdateSignInfo();
        btnClick = true;
        //等待星星
        clickable = false;

        // The star panel appears and this object deactivates only after the slide-out finishes;
        // deactivation runs OnDisable, which puts the panel back at its resting position.
        ElementBgMoveOut().OnComplete(() =>
        {
            //转起星星
            rewardStarPanel.SetActive(true);

            if (InPage == Page.GAMEOVER)
            {
                gameOverController.PopReturnGame();
            }
            this.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// 收取奖励按钮
    /// </summary>
    public void OnReceiveStarBtnClick()
    {
        // Pays gifStarNum as it stands, with no multiplier, and logs the isVideo field; otherwise
        // follows the same steps as ChangSignInfo.
        if (clickable == false)
        {
            return;
        }
        MusicController.PlaySoundByName("button");
        LogController.SignResult(ApplicationModel.continuousDays + 1, "success");
        LogController.SignObtainPluseStarLog(gifStarNum, isVideo);
        Vector3 curPos = elementItem.transform.localPosition;
        ChangeStar();
        UpdateSignInfo();
        btnClick = true;
        //等待星星
        clickable = false;
        ElementBgMoveOut().OnComplete(() =>
        {
            //转起星星
            rewardStarPanel.SetActive(true);

            if (InPage == Page.GAMEOVER)
            {
                gameOverController.PopReturnGame();
            }
            this.gameObject.SetActive(false);
        });
    }
    
    //获得星星
    public void ChangeStar()
    {
        // Hands the amount and the SING reward type to the fly-star panel for display, while the
        // balance itself is credited here at once, before that panel animates.
        GameOverFlyStarCon gameOverFlyStarCon = rewardStarPanel.GetComponent<GameOverFlyStarCon>();
        gameOverFlyStarCon.addStarNumInt = gifStarNum;
        gameOverFlyStarCon.rewardStarType = GameOverFlyStarCon.RewardStarType.SING;
        //加钱          
        ApplicationModel.StarNum += gifStarNum;
    }

    //----------------------------------视频领取双倍----------------------------
    public void OnVideoDoubleBtnClick_1()
    {
        // Forwards to the plain claim, so this button pays double rather than a video reward.
        OnGetSingleBtnClick();
    }

    public void OnVideoDoubleBtnClick_2()
    {
        if (clickable == false)
        {
            return;
        }
        MusicController.PlaySoundByName("button");
        // Asks ADS to play a video and report back to this object through the method named in the
        // string, which must match CallBack_OnVideoDoubleBtnClick_signPanel.
        ADS.Instance.showVideoADS(gameObject.name, "CallBack_OnVideoDoubleBtnClick_signPanel", "1");
    }

    public void CallBack_OnVideoDoubleBtnClick_signPanel(string msg)
    {
        // Any reply other than "success", including null, ends here with no reward.
        if (msg == null || msg != "success")
        {
            return;
        }

        LogController.SignDoubleClick(ApplicationModel.continuousDays + 1);

        // Listeners are attached and the video shown only when a reward ad is ready; otherwise the
        // panel simply stays open.
        if (LogController.CheckRewardAdReadyLog(LogModel.Instance.adGameType.sign, LogModel.Instance.adGamemode.sign, LogModel.Instance.adPosition.sign, "main_reward"))
        {
            AddRewardListener();
            StatisticsController.Instance.LogRewardAdTrigger(LogModel.Instance.adGameType.sign, LogModel.Instance.adGamemode.sign, LogModel.Instance.adPosition.sign);
            WWGMADManager.Instance.ShowRewardVideo("main_reward");

        }
    }
    /// <summary>
    /// Clicks are blocked while the ad plays and stay blocked once RewardAdClose pays, or are
    /// released straight away when no ad is ready.
    /// </summary>
    public void OnVideoDoubleBtnClick()
    {
        if (clickable == false)
        {
            return;
        }

        btnClick = true;
        clickable = false;
        MusicController.PlaySoundByName("button");
        LogController.SignDoubleClick(ApplicationModel.continuousDays + 1);

        Debug.Log("-----------OnVideoDoubleBtnClick--------------1");
        if (LogController.CheckRewardAdReadyLog(LogModel.Instance.adGameType.sign, LogModel.Instance.adGamemode.sign, LogModel.Instance.adPosition.sign, "main_reward"))
        {
            Debug.Log("---------OnVideoDoubleBtnClick----------------2");
            AddRewardListener();
            StatisticsController.Instance.LogRewardAdTrigger(LogModel.Instance.adGameType.sign, LogModel.Instance.adGamemode.sign, LogModel.Instance.adPosition.sign);
            WWGMADManager.Instance.ShowRewardVideo("main_reward");
        }
        else
        {
            Debug.Log("---------OnVideoDoubleBtnClick----------------3");
            clickable = true;
            LogController.SignDoubleRewardResult(ApplicationModel.continuousDays + 1, LogModel.Instance.adResultStatus.unload);
            // Shows the ad-unavailable warning while the panel stays open for another choice.
            adwarning.GetComponent<AdUnLoadWarningCon>().ChangeWarningBg();
        }
    }
   
    public void OnCloseBtnClick()
    {
        if (clickable == false)
        {
            return;
        }
        MusicController.PlaySoundByName("button");
        btnClick = true;
        clickable = false;
        // Closing logs a fail and skips ChangeStar and UpdateSignInfo, so no stars are paid and
        // the streak and saved date stay unchanged.
        LogController.SignResult(ApplicationModel.continuousDays + 1, "fail");
        LogController.SignCloseClick(ApplicationModel.continuousDays + 1);
        ElementBgMoveOut().OnComplete(() =>
            {
                if (InPage == Page.GAMEOVER)
                {
                    gameOverController.PopReturnGame();
                }
                this.gameObject.SetActive(false);
            });
    }

    /// <summary>
    /// 更新签到的状态
    /// </summary>
    public void UpdateSignInfo()
    {
        ApplicationModel.doDailyCheck();
        ApplicationModel.SaveLastDailyCheckDate();

        // The streak is tested only after doDailyCheck and the date save, and a value of 7 or more
        // is reset through resetDaiyCheck.
        if (ApplicationModel.continuousDays >= 7)
        {
            ApplicationModel.resetDaiyCheck();
        }
    }


    
}
