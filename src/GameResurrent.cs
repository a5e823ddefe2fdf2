/*
 * Shows the revive offer after a failed game: a countdown ring drains while the player may watch a
 * rewarded video to continue. OnEnable either goes straight to GameOverFun or, when a reward ad is
 * ready, plays the game-out animation, slides the background in, and then starts the countdown,
 * the finger hint and the delayed close button. If the video completes (known in RewardAdClose),
 * the panel slides out and calls playController.ResurrectionBackGame. A timeout, the close button
 * or a skipped video all go through NorMalGameOver to GameOverFun. Tweens are tagged with string
 * ids in tweenStringIdList so GameOverFun can kill them all together.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameResurrent : GameParentScript
{
    [SerializeField]
    public GameResurrentModel resModel;

    [SerializeField]
    public PlayController playController;

    [SerializeField]
    public GameObject videoButton;

    [SerializeField]
    public GameObject videoButtonUI;

    private Vector3 layerImgOriPos;

    protected float videoBtnHeight;

    private Sequence enableScaleTween;

    /// <summary>
    /// Ids of tweens started during this showing; the list is rebuilt empty on each OnEnable, and
    /// KillTween kills by these ids.
    /// </summary>
    private List<string> tweenStringIdList;

    /// <summary>
    /// Countdown tween on layerImg; set to null whenever it is killed or finishes, so
    /// VideoBtnChange knows it must build a new one.
    /// </summary>
    private Tween videoBtnTween;

    private Sequence fingerTween;

    private void Start()
    {
    }

    public override void RewardAdClick(object sender, System.EventArgs args)
    {
        base.RewardAdClick(sender, args);
        StatisticsController.Instance.LogRewardAdClick(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.revive);
        // Only the click handler is removed, so one ad's clicks are logged once.
        WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
    }

    public void OnEnable()
    {
        // Resets the ring's rotation and fill so the countdown always starts full.
        resModel.layerImg.transform.rotation = Quaternion.Euler(0f, 180f, 180f);
        resModel.layerImg.GetComponent<Image>().fillAmount = 1f;
        float width = resModel.bg.GetComponent<RectTransform>().rect.width;
        Vector3 localPosition = resModel.bg.transform.localPosition;
        // Parks bg just past the right edge so BgDoMoveIn can slide it in to x 0.
        resModel.bg.transform.localPosition = new Vector3(ApplicationModel.screenW + width / 2f, localPosition.y, localPosition.z);
        resModel.finger.SetActive(false);
        tweenStringIdList = new List<string>();
        // Input stays blocked until VideoBtnChange starts the countdown.
        clickable = false;
        ApplicationModel.addStar = GetBaseStar();
        ApplicationModel.gameOverAddStarDouble = false;
        // While resurrectionVideoTime, raised in RewardAdClose after a video revive, is above 0,
        // the offer is skipped and the game ends at once.
        if (ApplicationModel.resurrectionVideoTime > 0)
        {
            GameOverFun();
            return;
        }
        bool param = false;
        if (LogController.CheckRewardAdReadyLog(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.revive, "main_reward"))
        {
            param = true;
        }
        LogController.ReviveRewardReady(param);
        if (param)
        {
            resModel.closeBtn.SetActive(false);
            resModel.bg.SetActive(true);
            layerImgOriPos = resModel.layerImg.transform.localPosition;
            videoBtnHeight = resModel.videoBtn.transform.GetComponent<RectTransform>().rect.height;
            OnEanbleChangeScore();
            // Removed again in OnDisable; keeps ResurrectionCostStar in step with the revive
            // count.
            ApplicationModel.OnResurrectionTimeChange += ChangeResurectTimeWhenUseStar;
            Sequence sequence = DOTween.Sequence();
            playController.gameInAniController.GameOutAni(sequence);
            // Runs in order: game-out animation, then background slide-in, then countdown, finger
            // and close button, so the video button cannot be tapped before the panel is in place.
            sequence.OnComplete(delegate
            {
                BgDoMoveIn().OnComplete(delegate
                {
                    VideoBtnChange();
                    DoFingerTween();
                    CloseBtnTween();
                });
            });
        }
        else
        {
            GameOverFun();
        }
    }

    public Tween BgDoMoveIn()
    {
        float width = resModel.bg.GetComponent<RectTransform>().rect.width;
        Vector3 localPosition = resModel.bg.transform.localPosition;
        Vector3 endValue = new Vector3(0f, localPosition.y, localPosition.z);
        return resModel.bg.transform.DOLocalMove(endValue, 0.5f);
    }

    public Tween BgDoMoveOut()
    {
        float width = resModel.bg.GetComponent<RectTransform>().rect.width;
        Vector3 localPosition = resModel.bg.transform.localPosition;
        // Target x is -screenW - width/2, so the panel ends fully past the left edge.
        Vector3 endValue = new Vector3(0f - ApplicationModel.screenW - width / 2f, localPosition.y, localPosition.z);
        return resModel.bg.transform.DOLocalMove(endValue, 0.5f);
    }

    private void OnEanbleChangeScore()
    {
        // N0 adds group separators and drops decimals, e.g. 12345 shows as 12,345 in an English
        // culture.
        resModel.Score.GetComponent<TextMeshProUGUI>().text = ApplicationModel.Score.ToString("N0");
        TextMeshProUGUI component = resModel.highScore.GetComponent<TextMeshProUGUI>();
        component.text = ApplicationModel.HighScore.ToString("N0");
    }

    public void CloseBtnTween()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.stringId = "closeBtnTween";
        tweenStringIdList.Add("closeBtnTween");
        // The close button appears only after 1.5 seconds, with its gray label fading from alpha 0
        // to 1 over 0.5 seconds.
        sequence.AppendInterval(1.5f).OnComplete(delegate
        {
            resModel.closeBtn.SetActive(true);
            TextMeshProUGUI textMeshProUGUI = resModel.closeBtn.GetComponentInChildren<TextMeshProUGUI>();
            textMeshProUGUI.color = new Color(161f / 255f, 161f / 255f, 162f / 255f, 0f);
            ((Graphic)textMeshProUGUI).DOFade(1f, 0.5f);
        });
    }

    public void VideoBtnChange()
    {
        if (videoBtnTween != null)
        {
            // Restart reuses a paused or finished tween; a killed one is reset to null, so it is
            // built anew below.
            videoBtnTween.Restart();
        }
        else
        {
            // Drains the ring from its current fill to 0 over resurrentShowTime seconds at a
            // steady rate.
            videoBtnTween = resModel.layerImg.GetComponent<Image>().DOFillAmount(0f, GameFinalData.resurrentShowTime).SetEase(Ease.Linear);
            videoBtnTween.stringId = "videoBtnTween";
            tweenStringIdList.Add("videoBtnTween");
            videoBtnTween.OnComplete(delegate
            {
                // Blocks input before the slide-out so a late tap cannot start a second exit.
                clickable = false;
                videoBtnTween = null;
                LogController.ReviveClose();
                NorMalGameOver();
            });
        }
        // Input opens only once the countdown is running, whether new or restarted.
        clickable = true;
    }

    private void NorMalGameOver()
    {
        BgDoMoveOut().OnComplete(delegate
        {
            GameOverFun();
        });
    }

    public void DoFingerTween()
    {
        // The finger hint plays only the first time, across sessions, because the PlayerPrefs key
        // is set as soon as it starts.
        if (!PlayerPrefs.HasKey("resurrentFingerPrompt"))
        {
            resModel.finger.SetActive(true);
            fingerTween = DOTween.Sequence();
            fingerTween.stringId = "fingerTween";
            tweenStringIdList.Add("fingerTween");
            // Pulses the finger to 1.3 scale and back forever, until KillTween or a video button
            // press kills it.
            fingerTween.Append(resModel.finger.transform.DOScale(1.3f, 0.4f)).SetLoops(-1, LoopType.Yoyo);
            PlayerPrefs.SetInt("resurrentFingerPrompt", 1);
        }
    }

    public void OnDisable()
    {
        ApplicationModel.OnResurrectionTimeChange -= ChangeResurectTimeWhenUseStar;
        resModel.layerImg.transform.localPosition = layerImgOriPos;
    }

    public int GetBaseStar()
    {
        // Each scene's own model supplies the base stars; any other scene gives 0.
        if (LogModel.Instance.sceneName == GameFinalData.RingsSceneName)
        {
            return ApplicationRingModel.GetBaseStar();
        }
        if (LogModel.Instance.sceneName == GameFinalData.CubesSceneName)
        {
            return ApplicationCubesModel.GetBaseStar();
        }
        if (LogModel.Instance.sceneName == GameFinalData.LapsSceneName)
        {
            return ApplicationLapsModel.GetBaseStar();
        }
        return 0;
    }

    public void PlayVideoBtnTween()
    {
        videoBtnTween.Play();
    }

    public void PauseVideoBtnTween()
    {
        if (videoBtnTween != null)
        {
            videoBtnTween.Pause();
        }
    }

    public void OnVideoBtnClick()
    {
        if (clickable)
        {
            MusicController.PlaySoundByName("button");
            // When ADS reports no ad for this slot, the callback runs at once with "success".
            // Otherwise this GameObject's name and the callback's method name are passed as
            // strings, which the compiler does not check.
            if (!ADS.Instance.isShowADS("5"))
            {
                CallBack_OnVideoBtnClick("success");
            }
            else
            {
                ADS.Instance.showVideoADS(base.gameObject.name, "CallBack_OnVideoBtnClick", "5");
            }
        }
    }

    public void CallBack_OnVideoBtnClick(string msg)
    {
        // Continues only on a "success" message with a reward ad ready; otherwise nothing changes
        // and the countdown keeps running.
        if (msg != null && "success" == msg && WWGMADManager.Instance.IsRewardAdReady("main_reward"))
        {
            clickable = false;
            if (fingerTween != null)
            {
                fingerTween.Kill();
                fingerTween = null;
            }
            DebugUtils.DebugLog("reward resurrent ready");
            // Pausing stops the countdown from running out and ending the game while the video
            // plays.
            PauseVideoBtnTween();
            AddRewardListener();
            StatisticsController.Instance.LogRewardAdTrigger(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.revive);
            LogController.ReviveRewardClick();
            WWGMADManager.Instance.ShowRewardVideo("main_reward");
        }
    }

    public void OnCloseBtnClick()
    {
        if (clickable)
        {
            // Killing the countdown first stops its OnComplete from calling NorMalGameOver a
            // second time.
            if (videoBtnTween != null)
            {
                videoBtnTween.Kill();
                videoBtnTween = null;
            }
            MusicController.PlaySoundByName("button");
            clickable = false;
            LogController.ReviveButtonClose();
            NorMalGameOver();
        }
    }

    public override void RewardAdClose(object sender, System.EventArgs args)
    {
        DebugUtils.DebugLog("reward resurrent RewardAdClose");
        base.RewardAdClose(sender, args);
        RemoveRewardListener();
        // rewardComplete is set by the base RewardAdComplete; the result is only acted on here,
        // once the ad has closed.
        if (rewardComplete)
        {
            DebugUtils.DebugLog("reward resurrent RewardAdComplete");
            StatisticsController.Instance.LogRewardAdComplete(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.revive);
            ApplicationModel.ResurrectionTime++;
            // Raising this makes every later OnEnable skip the offer while the value stays above
            // 0.
            ApplicationModel.resurrectionVideoTime++;
            LogController.ReviveRewardResult(LogModel.Instance.adResultStatus.complete);
            if (videoBtnTween != null)
            {
                videoBtnTween.Kill();
                videoBtnTween = null;
            }
            ReturnPlayGame();
        }
        else
        {
            DebugUtils.DebugLog("reward resurrent RewardAdSkiped");
            clickable = false;
            StatisticsController.Instance.LogRewardAdInterrupt(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.revive);
            LogController.ReviveRewardResult(LogModel.Instance.adResultStatus.interrupt);
            if (videoBtnTween != null)
            {
                videoBtnTween.Kill();
                videoBtnTween = null;
            }
            NorMalGameOver();
        }
        rewardComplete = false;
    }

    public void ReturnPlayGame()
    {
        DebugUtils.DebugLog("Rings ReturnPlayGame");
        BgDoMoveOut().OnComplete(delegate
        {
            playController.ResurrectionBackGame();
            base.gameObject.SetActive(false);
        });
    }

    private void GameOverFun()
    {
        // Kills every tagged tween first so none of them keep running on the hidden panel.
        KillTween();
        base.transform.gameObject.SetActive(false);
        playController.GameOverAnimation();
    }

    public void KillTween()
    {
        foreach (string tweenStringId in tweenStringIdList)
        {
            DOTween.Kill(tweenStringId);
        }
    }

    public void ChangeResurectTimeWhenUseStar(int time)
    {
        // A time of 0 resets the cost to the base; any other value multiplies it, e.g. a base of
        // 10 and a multiple of 2 give 10, 20, 40 over successive calls.
        if (time == 0)
        {
            ApplicationModel.ResurrectionCostStar = GameFinalData.ResurrectionBaseCostStar;
        }
        else
        {
            ApplicationModel.ResurrectionCostStar *= GameFinalData.PropUseOneCostStarMultiple;
        }
    }

    private void Update()
    {
    }
}
