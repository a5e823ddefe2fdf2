/*
 * Runs a game-over bonus offer where the player can watch a rewarded video to multiply the stars
 * earned. On enable, the panel item bounces in from the top, a countdown bar starts full, and the
 * extra-star text is filled in; Update then drains the bar every frame. Pressing close, finishing
 * or skipping the video, or letting the bar run out all lead to GameOverFun. GameOverFun slides
 * the panel off to the right, then turns this object off and the GameOver object on.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class GameOverRewardStar : MonoBehaviour
{
    [SerializeField]
    private GameObject TimeBar;

    [SerializeField]
    private GameObject StarNumText;

    [SerializeField]
    private GameObject GameOver;

    [SerializeField]
    private GameObject CloseButton;

    [SerializeField]
    private GameObject AgreeButton;

    [SerializeField]
    private GameObject descText;

    [SerializeField]
    private GameObject item;

    /// <summary>
    /// While true, Update drains the countdown bar. It is cleared when an ad starts or the bar
    /// empties, so the timeout path runs at most once per showing.
    /// </summary>
    private bool TimeBarOption;

    /// <summary>
    /// Held for the whole slide-out so a second button press cannot start another exit tween.
    /// </summary>
    private bool buttonNotCanCick;

    private float itemMoveTime = 0.8f;

    public void OnCloseButtonClick()
    {
        if (buttonNotCanCick)
        {
            return;
        }
        MusicController.PlaySoundByName("button");
        LogController.BonusDoubleBottonClose();
        GameOverFun();
    }

    public void OnAgreeButtonClick()
    {
        if (buttonNotCanCick)
        {
            return;
        }
        LogController.BonusDoubleRewardClick();
        MusicController.PlaySoundByName("button");
        // When no reward ad is ready, the press only logs and plays a sound, and the countdown
        // keeps running.
        if (WWGMADManager.Instance.IsRewardAdReady("main_reward"))
        {
            AddRewardListener();
            // Stops the countdown so it cannot close the panel while the video plays.
            TimeBarOption = false;
            StatisticsController.Instance.LogRewardAdTrigger(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.bonus_double);
            WWGMADManager.Instance.ShowRewardVideo("main_reward");
        }
    }

    private void RewardAdComplete(int cnt)
    {
        LogController.BonusDoubleRewardResult(LogModel.Instance.adResultStatus.complete);
        // Multiplies the stars in place; ChangeStarNumText has already shown the difference this
        // makes.
        ApplicationModel.addStar *= GameFinalData.GameOverSeeVideoStarMutiple;
        ApplicationModel.gameOverAddStarDouble = true;
        StatisticsController.Instance.LogRewardAdComplete(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.bonus_double);
        // Listeners are removed here and in RewardAdSkiped, so each ad showing delivers a single
        // result.
        RemoveRewardListener();
        GameOverFun();
    }

    private void RewardAdSkiped()
    {
        ApplicationModel.gameOverAddStarDouble = false;
        LogController.BonusDoubleRewardResult(LogModel.Instance.adResultStatus.interrupt);
        StatisticsController.Instance.LogRewardAdInterrupt(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.bonus_double);
        RemoveRewardListener();
        GameOverFun();
    }

    public void SetGameTypemode()
    {
    }

    private void OnEnable()
    {
        SetGameTypemode();
        SetItemMoveIn();
        // Refilled on every enable because the previous showing may have drained it.
        TimeBar.GetComponent<UnityEngine.UI.Image>().fillAmount = 1f;
        TimeBarOption = true;
        ChangeStarNumText();
    }

    public void AddRewardListener()
    {
        WWGMADManager.OnRewardAdComplete += RewardAdComplete;
        WWGMADManager.OnRewardAdSkip += RewardAdSkiped;
        WWGMADManager.Instance.OnRewardClick += RewardAdClick;
    }

    public void RemoveRewardListener()
    {
        WWGMADManager.OnRewardAdComplete -= RewardAdComplete;
        WWGMADManager.OnRewardAdSkip -= RewardAdSkiped;
        WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
    }

    public void RewardAdClick(object sender, System.EventArgs args)
    {
        StatisticsController.Instance.LogRewardAdClick(LogModel.Instance.gametype, LogModel.Instance.gamemode, LogModel.Instance.adPosition.bonus_double);
        WWGMADManager.Instance.OnNativeClick -= RewardAdClick;
    }

    private void OnDisable()
    {
    }

    private void GameOverFun()
    {
        buttonNotCanCick = true;
        Vector3 localPosition = item.transform.localPosition;
        // Slides the item right until it is fully off screen: target x is screenW plus half the
        // item's width.
        item.transform.DOLocalMove(new Vector3(ApplicationModel.screenW + item.GetComponent<RectTransform>().rect.width / 2f, localPosition.y, localPosition.z), itemMoveTime).SetEase(Ease.InOutBack).OnComplete(delegate
        {
            buttonNotCanCick = false;
            // Puts the item back at its start position so the next SetItemMoveIn tweens back to
            // the usual spot.
            item.transform.localPosition = localPosition;
            base.gameObject.SetActive(false);
            GameOver.SetActive(true);
        });
    }

    public void ChangeStarNumText()
    {
        // Shows only the extra stars: with addStar 10 and a multiple of 2, 10*2-10 gives 10.
        StarNumText.GetComponent<TextMeshProUGUI>().text = ApplicationModel.addStar * GameFinalData.GameOverSeeVideoStarMutiple - ApplicationModel.addStar + string.Empty;
        // The same value is placed into a localized sentence in place of {0}.
        descText.GetComponent<TextMeshProUGUI>().text = Mgl.I18n.Instance.__("额外获得{0}颗星星", ApplicationModel.addStar * GameFinalData.GameOverSeeVideoStarMutiple - ApplicationModel.addStar);
    }

    private void SetItemMoveIn()
    {
        Vector3 localPosition = item.transform.localPosition;
        // Jumps the item up to y = screenH, then bounces it back to where it was placed.
        item.transform.localPosition = new Vector3(localPosition.x, ApplicationModel.screenH, localPosition.z);
        item.transform.DOLocalMove(new Vector3(localPosition.x, localPosition.y, localPosition.z), itemMoveTime).SetEase(Ease.OutBounce);
    }

    private void Update()
    {
        if (TimeBarOption)
        {
            // Removes deltaTime/resurrentShowTime each frame, so a full bar empties after
            // resurrentShowTime seconds; with a value of 5 at 60 fps, each frame takes about
            // 0.0033.
            TimeBar.GetComponent<UnityEngine.UI.Image>().fillAmount -= 1f / GameFinalData.resurrentShowTime * Time.deltaTime;
            if (TimeBar.GetComponent<UnityEngine.UI.Image>().fillAmount <= 0f)
            {
                TimeBarOption = false;
                LogController.BonusDoubleClose();
                GameOverFun();
            }
        }
    }
}
