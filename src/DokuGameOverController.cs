/*
 * Drives the Doku game-over panel. Show decides whether the panel offers a reward-video button or
 * the gift box with a plain next-level button, fills the category progress slider from
 * PlayerPrefs, and from level 50 on swaps the native ad panels for a celebration panel. Each exit
 * path (next, no thanks, return to levels) hides the native ad, logs an event, hands control to
 * ColorDokuGameManager and deactivates the panel. The video path registers listeners and plays the
 * ad; on close it grants GameOverGiftStar stars only if the base class flagged completion, then
 * goes on to the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Facebook.Unity;

public class DokuGameOverController : GameOverController
{
    [SerializeField]
    private Slider levelsSlider;
    [SerializeField]
    private TMPro.TextMeshProUGUI sliderText;
    [SerializeField]
    private TMPro.TextMeshProUGUI sliderModelText;
    [SerializeField]
    private GameObject passModelCelebrationPanel;
    [SerializeField]
    private TMPro.TextMeshProUGUI celebrationText;

    [SerializeField]
    private GameObject giftbox;
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static DokuGameOverController Instance;
    [SerializeField]
    private GameObject vedioNextBtn;
    [SerializeField]
    private GameObject nextLevelBtn;
    /// <summary>
    /// Counts Show calls since the video offer was last granted or retried; reaching 4 lets Show
    /// try the video button.
    /// </summary>
    private int giftLeveleCnt;
    /// <summary>
    /// When true, Show skips the count gate and checks the video ad again on the next eligible
    /// Show.
    /// </summary>
    private bool nextlevelShowInter;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    public void OnNextLevelBtn()
    {
        DebugUtils.DebugLog("OnNextLevelBtn");
        HideNative();
        DebugUtils.DebugLog("after HideNative OnNextLevelBtn");
        LogController.SendEventByEventID("game_over_next_click", ColorDokuApplicationModel.Currlevel.levelId);
        ColorDokuGameManager.Instance.NextLevel();
        gameObject.SetActive(false);
    }
    public void OnNoThanksBtn()
    {
        DebugUtils.DebugLog("OnNoThanksBtn");
        HideNative();
        DebugUtils.DebugLog("after HideNative OnNextLevelBtn");
        LogController.SendEventByEventID("game_over_nothanks_click", ColorDokuApplicationModel.Currlevel.levelId);
        ColorDokuGameManager.Instance.NextLevel();
        gameObject.SetActive(false);
    }
    public void Show()
    {
        // Incremented before any check, so the fourth Show after a reset is the first that can
        // pass the giftLeveleCnt - 4 >= 0 test.
        giftLeveleCnt++;
        passModelCelebrationPanel.SetActive(false);
        // The celebration shows the all-pass text once the per-category completed counts, summed,
        // reach the total level count; otherwise it shows a per-category text.
        if (ColorDokuApplicationModel.Currlevel.levelId >= 50)
        {
            noNativeAd.SetActive(false);
            NativePanel.SetActive(false);
            passModelCelebrationPanel.SetActive(true);
            if (getAllLevelsDone() >= ColorDokuApplicationModel.getTotalLevels())
            {
                celebrationText.text = Mgl.I18n.Instance.__("all pass celebration{0}", "");
            }
            else
            {
                celebrationText.text = Mgl.I18n.Instance.__(ColorDokuApplicationModel.CurrGroup.category + " celcebration{0}", "");
            }
        }
        // The video button is considered only after 60 seconds of level time since the recorded
        // interstitial time. For example, a time recorded at 100 s and a current time of 150 s
        // give 50 s, so the plain layout is used.
        if (Time.timeSinceLevelLoad - ColorDokuGameManager.Instance.timeSinceLastInterAd >= 60f)
        {
            if (nextlevelShowInter)
            {
                if (LogController.CheckRewardAdReadyLog(
                    LogModel.Instance.gametype,
                    LogModel.Instance.gamemode,
                    LogModel.Instance.adPosition.gameOverGift, "main_reward"))
                {
                    nextLevelBtn.transform.parent.localPosition = new Vector3(0, -580, 0);
                    changeMenuItem(true);
                    nextlevelShowInter = false;
                    giftLeveleCnt = 0;
                }
                else
                {
                    changeMenuItem(false);
                    giftLeveleCnt = 0;
                    nextlevelShowInter = true;
                }
            }
            else
            {
                // With the flag false, Shows 1 to 3 use the plain layout and Show 4 checks the ad.
                // If no ad is ready, the flag is set so Show 5 retries without waiting for the
                // count.
                if (giftLeveleCnt - 4 >= 0)
                {
                    if (LogController.CheckRewardAdReadyLog(
                        LogModel.Instance.gametype,
                        LogModel.Instance.gamemode,
                        LogModel.Instance.adPosition.gameOverGift, "main_reward"))
                    {
                        changeMenuItem(true);
                        nextlevelShowInter = false;
                        giftLeveleCnt = 0;
                    }
                    else
                    {
                        changeMenuItem(false);
                        nextlevelShowInter = true;
                    }
                }
                else
                {
                    changeMenuItem(false);
                }
            }
        }
        else
        {
            changeMenuItem(false);
        }
        gameObject.SetActive(true);
        // Both the animation target and the label read the completed count stored under the
        // category name. For example, 7 done in a group of 20 moves the slider from 6 to 7 and
        // shows 7/20.
        levelsSlider.maxValue = ColorDokuApplicationModel.CurrGroup.levels.Count;
        StartCoroutine(sliderValueChanged(PlayerPrefs.GetInt(ColorDokuApplicationModel.CurrGroup.category)));
        sliderModelText.text = ColorDokuApplicationModel.CurrGroup.category;
        sliderText.text = PlayerPrefs.GetInt(ColorDokuApplicationModel.CurrGroup.category) + "/" + ColorDokuApplicationModel.CurrGroup.levels.Count;
    }
    /// <summary>
    /// Video mode raises the button row to y -580 and shows only the video button; otherwise the
    /// row sits at -730 with the gift box and the plain next-level button.
    /// </summary>
    private void changeMenuItem(bool vedio)
    {
        if (vedio)
        {
            nextLevelBtn.transform.parent.localPosition = new Vector3(0, -580, 0);
        }
        else
        {
            nextLevelBtn.transform.parent.localPosition = new Vector3(0, -730, 0);
        }
        vedioNextBtn.SetActive(vedio);
        giftbox.SetActive(!vedio);
        nextLevelBtn.SetActive(!vedio);
    }

    /// <summary>
    /// Sums the completed counts stored per category, with a missing key counting as 0.
    /// </summary>
    private int getAllLevelsDone()
    {
        var cnt = 0;
        foreach (var group in ColorDokuApplicationModel.groups)
        {
            cnt += PlayerPrefs.GetInt(group.category, 0);
        }
        return cnt;
    }

    /// <summary>
    /// Steps the slider from targetValue - 1 toward targetValue in 0.1 increments, one every 0.07
    /// seconds, so the newest completed level visibly fills in.
    /// </summary>
    IEnumerator sliderValueChanged(int targetValue)
    {
        levelsSlider.value = targetValue - 1;
        for (var i = 0f; i <= 1f; i += 0.1f)
        {
            levelsSlider.value = targetValue - 1 + i;
            yield return new WaitForSeconds(0.07f);
        }
    }

    public void noNativeAdClick()
    {
        if (!clickable)
        {
            return;
        }
        LogController.GameOverNoNativeShareClick();
        StartCoroutine(captureScreenShot());
    }

    #region ad 1 ordinary next level btn
    /// <summary>
    /// Clears clickable before the video so that repeated taps and the share buttons are ignored
    /// until RewardAdClose sets it back.
    /// </summary>
    public void OnOverGiftBtnClick()
    {
        if (!clickable)
        {
            return;
        }
        clickable = false;
        AddRewardListener();
        HideNative();
        WWGMADManager.Instance.ShowRewardVideo("main_reward");
        StatisticsController.Instance.LogRewardAdTrigger(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.gameOverGift);
        LogController.DokuGameOverNextLevelGiftBtnClicked(ColorDokuApplicationModel.Currlevel.levelId);
    }

    /// <summary>
    /// Unsubscribes after the first click so that one video logs at most one click.
    /// </summary>
    public override void RewardAdClick(object sender, System.EventArgs args)
    {
        base.RewardAdClick(sender, args);
        StatisticsController.Instance.LogRewardAdClick(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.gameOverGift);
        WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
    }
    /// <summary>
    /// clickable is restored first so the panel responds again whatever the outcome. Both branches
    /// end by moving to the next level.
    /// </summary>
    public override void RewardAdClose(object sender, System.EventArgs args)
    {
        clickable = true;
        base.RewardAdClose(sender, args);
        RemoveRewardListener();

        if (rewardComplete)
        {
            var StarNum = GameFinalData.GameOverGiftStar;
            var starPanel = rewardStarPanel.GetComponent<GameOverFlyStarCon>();
            starPanel.addStarNumInt = StarNum;
            ApplicationModel.StarNum += StarNum;
            LogController.ObtainPluseStarLog(LogModel.Instance.gametype + "_" + LogModel.Instance.gamemode + "_game_over_gift", "game_over_gift", StarNum);
            starPanel.rewardStarType = GameOverFlyStarCon.RewardStarType.GAME_OVER;
            StatisticsController.Instance.LogRewardAdComplete(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.gameOverGift);
            LogController.DokuGameOverNextLevelGiftResult(LogModel.Instance.adResultStatus.complete);
            rewardStarPanel.SetActive(true);
            // A completed video counts as the latest interstitial, which restarts the 60-second
            // wait checked in Show.
            ColorDokuGameManager.Instance.timeSinceLastInterAd = Time.timeSinceLevelLoad;
        }
        else
        {
            StatisticsController.Instance.LogRewardAdInterrupt(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.gameOverGift);
            LogController.DokuGameOverNextLevelGiftResult(LogModel.Instance.adResultStatus.interrupt);
        }
        OnNextLevelBtn();
        // Cleared after use so the next video does not start with a stale completion.
        rewardComplete = false;
    }
    #endregion

    public void ShareBtnClicked()
    {
        if (!clickable)
        {
            return;
        }
        HideNative();
        LogController.GameOverShareClick();
        StartCoroutine(captureScreenShot());
    }


    public void OnClickReturnLevelPane()
    {
        HideNative();
        gameObject.SetActive(false);
        LogController.SendEventByEventID("game_over_return_level_click", ColorDokuApplicationModel.Currlevel.levelId);
        ColorDokuGameManager.Instance.ReturnLevelPanel();
    }
}
