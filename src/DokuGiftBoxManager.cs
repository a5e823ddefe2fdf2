/*
 * Shows a star-filled gift box whose progress is the count stored under dokuGiftStarsNum against a
 * threshold of 45. OnEnable reads that count, and SetState either animates the fill or, when the
 * box is full, starts the burst, the star effect and the animators. Clicking a full box plays a
 * reward video if one is ready. On a completed close the box resets, the stored count goes to 0,
 * and 15 stars are added and shown on the reward panel. If no ad is ready, the click only logs and
 * updates the warning child.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine.UI;

public class DokuGiftBoxManager:GameParentScript
{
    #region star box
    [SerializeField]
    GameObject gift;
    [SerializeField]
    GameObject starEff;
    [SerializeField]
    GameObject boxBomb;
    [SerializeField]
    TextMeshProUGUI starfull;
    [SerializeField]
    Image boxFillPercentImg;
    public GameObject rewardStarPanel;
    /// <summary>
    /// True while the count is at least 45; only then does OnClicked act.
    /// </summary>
    bool isFull = false;
    private void OnEnable()
    {
        starEff.SetActive(false);

        // The animators start disabled so a partly filled box stays still; SetState enables them
        // only when the box is full.
        starfull.GetComponent<Animator>().enabled = false;
        gift.GetComponent<Animator>().enabled = false;

        SetState(PlayerPrefs.GetInt("dokuGiftStarsNum"), true);
    }
    /// <summary>
    /// isFirst is true only from OnEnable, so reopening a partly filled box skips the burst
    /// particles. A count of 0 or less leaves the fill as it was.
    /// </summary>
    public void SetState(int starsCnt, bool isFirst = false)
    {
        isFull = starsCnt >= 45;

        boxBomb.SetActive(true);
        if (isFull)
        {
            // At 45 stars or more the ratio is 1 or above, so the image shows fully filled.
            boxFillPercentImg.fillAmount = starsCnt / 45f;
            starEff.SetActive(true);
            boxBomb.GetComponent<ParticleSystem>().Play();
            starEff.GetComponent<ParticleSystem>().Play();

            gift.GetComponent<Animator>().enabled = true;
            starfull.GetComponent<Animator>().enabled = true;
            starfull.GetComponent<Animator>().Play("play", 0, 0);
        }
        else if (starsCnt > 0)
        {
            StartCoroutine(addFillPercent(starsCnt));
            if (!isFirst)
            {
                boxBomb.GetComponent<ParticleSystem>().Play();
            }
        }
    }
    public void OnClicked()
    {
        if (isFull)
        {
            if (LogController.CheckRewardAdReadyLog(LogModel.Instance.gametype,
                LogModel.Instance.gamemode,
                LogModel.Instance.adPosition.stage, "main_reward"))
            {
                ApplicationModel.StageGiftClickTime++;
                LogController.GameStageGiftClick(
                    ApplicationModel.StageGiftClickTime,
                  ColorDokuApplicationModel.Currlevel.levelId);
                AddRewardListener();
                WWGMADManager.Instance.ShowRewardVideo("main_reward");
                StatisticsController.Instance.LogRewardAdTrigger(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.stage);

            }
            else
            {
                LogController.StageGiftResult(LogModel.Instance.adResultStatus.unload, ColorDokuApplicationModel.Currlevel.levelId);
                var wrnCon = GetComponentInChildren<AdUnLoadWarningCon>();
                if (wrnCon)
                {
                    wrnCon.ChangeWarningBg();
                }
            }
        }
    }


    /// <summary>
    /// Raises the fill by 0.05 every 0.01 seconds while it is below starscnt/45. For example, 30
    /// stars give a ratio of about 0.667, so the fill steps 0, 0.05, up to 0.65.
    /// </summary>
    IEnumerator addFillPercent(int starscnt)
    {
        WaitForSeconds wait = new WaitForSeconds(0.01f);
        for (float i = 0; i < starscnt/45f; i+=0.05f)
        {
            boxFillPercentImg.fillAmount = i;
            yield return wait;
        }
    }

    #endregion
    #region LogRelated
    public override void RewardAdClick(object sender, System.EventArgs args)
    {
        base.RewardAdClick(sender, args);
        StatisticsController.Instance.LogRewardAdClick(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.stage);
        // Unsubscribes after the first click so that one video logs one click.
        WWGMADManager.Instance.OnRewardClick -= new System.EventHandler<System.EventArgs>(RewardAdClick);
    }
    public override void RewardAdClose(object sender, System.EventArgs args)
    {
        base.RewardAdClose(sender, args);
        RemoveRewardListener();
        if (rewardComplete)
        {
            LogController.StageGiftResult(LogModel.Instance.adResultStatus.complete,
                ColorDokuApplicationModel.Currlevel.levelId);
            LogController.PlayStageGiftObtionStar(15, LogModel.Instance.gametype, LogModel.Instance.gamemode);
            StatisticsController.Instance.LogRewardAdComplete(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.stage);
            // A completed video awards 15 stars, the same amount logged just above.
            resetGiftBoxState(15);
            rewardComplete = false;
        }
        else
        {
            StatisticsController.Instance.LogRewardAdInterrupt(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.stage);
            LogController.StageGiftResult(LogModel.Instance.adResultStatus.interrupt,
               ColorDokuApplicationModel.Currlevel.levelId);
        }
    }
    #endregion
    /// <summary>
    /// Returns the box to its empty look and zeroes the stored count. Adds starCnt to the global
    /// star total and passes the same amount to the reward panel before showing it.
    /// </summary>
    private void resetGiftBoxState(int starCnt)
    {
        isFull = false;
        boxBomb.SetActive(false);
        starEff.SetActive(false);
        starfull.GetComponent<Animator>().enabled = false;
        gift.transform.localScale = Vector3.one;
        gift.GetComponent<Animator>().enabled = false;
        boxFillPercentImg.fillAmount = 0;
        PlayerPrefs.SetInt("dokuGiftStarsNum", 0);

        var StarNum = ApplicationModel.StarNum;
        ApplicationModel.StarNum += starCnt;
        var starPanel = rewardStarPanel.GetComponent<GameOverFlyStarCon>();
        starPanel.rewardStarType = GameOverFlyStarCon.RewardStarType.PLAYSTORE;
        starPanel.addStarNumInt = starCnt;
        starCnt = 0;
        rewardStarPanel.SetActive(true);
    }
}
