/*
 * Runs a gift-box reward panel: on enable it spawns three wobbling boxes from a prefab and slides
 * a sign panel up from below the screen. A tap on any box merges the outer boxes into the middle
 * one, which rises and opens to show a random star amount. The player can then watch a reward
 * video to double the amount, decline, or close. Each of those choices ends in FlyStarEff, which
 * credits the stars and slides the panel out. The clickable and giftBtnable flags block repeated
 * taps, and OnDisable destroys the boxes.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GiftStepOneController : GameParentScript 
{
    public GameObject adsView;
    protected List<GameObject> giftList;
    public GameObject desc;
    /// <summary>
    /// OpenBox picks one entry with Random.Range(0, stars.Length), whose upper bound is exclusive,
    /// so each value has an equal chance.
    /// </summary>
    private int[] stars = { 10, 15, 20};

    [SerializeField]
    private GameObject doubleIcon;
 
    [SerializeField]
    private GameObject giftPrefab;

    [SerializeField]
    private List<Transform> giftPosList;

    [SerializeField]
    private GameObject warningBg;

    [SerializeField]
    private Transform endBoxPos;

    [SerializeField]
    private GameObject rewardStarPanel;

    [SerializeField]
    private GameObject seeAdBtn;

    [SerializeField]
    private GameObject seeAdBtnVI;

    [SerializeField]
    private GameObject doubleIconVI;

    [SerializeField]
    private GameObject stepOneTitle;

    [SerializeField]
    private GameObject stepTwoTitle;

    [SerializeField]
    private GameObject adsDesp;

    [SerializeField]
    private GameObject signBg;

    [SerializeField]
    private GameObject closeBtn;

    private bool doubleStar;
    /// <summary>
    /// Set in OpenBox and doubled when the video completes. FlyStarEff zeroes it after crediting,
    /// so a second credit in the same session would add nothing.
    /// </summary>
    private int addStarNum;
    private bool giftBtnable;
    private bool closeSingleStar;
    /// <summary>
    /// Written by CheckRewardAdReady when the box opens. OpenBox reads it to choose the visible
    /// buttons, and the ad callback reads it to choose between playing the video and crediting
    /// directly.
    /// </summary>
    private bool adRewardReady;
    private float signBgHeight;
    private Vector3 signLocalOriPos;
    /// <summary>
    /// While true, GiftDoTween returns at once, which ends each box's self-restarting wobble chain.
    /// </summary>
    private bool giftDisable;
    #region Mono
    public void Awake()
    {
        // The height and resting position are captured once, before any tween moves signBg.
        // OnEnable and MoveOut derive their off-screen positions from these values.
        signBgHeight = signBg.GetComponent<RectTransform>().rect.height;
        signLocalOriPos = signBg.transform.localPosition;
    }
    public void OnEnable()
    {
        doubleIcon.SetActive(false);
        doubleIconVI.SetActive(false);
        closeBtn.SetActive(false);
        // Starts the sign fully below the screen. For example, with screenH 1920 and height 600, y
        // is -2220; the tween at the end of OnEnable brings it back to its resting position.
        signBg.transform.localPosition = new Vector3(signLocalOriPos.x, -ApplicationModel.screenH- signBgHeight/2, signLocalOriPos.z);
        signBg.SetActive(true);
        clickable = true;
        giftBtnable = true;
        doubleStar = false;
        closeSingleStar = false;
        seeAdBtn.SetActive(false);
        seeAdBtnVI.SetActive(false);
        adsDesp.SetActive(false);
        desc.SetActive(false);
        adRewardReady = false;
        // These start at zero scale, or zero Y scale, so the tweens in OpenBox can grow them into
        // view.
        seeAdBtn.transform.localScale = Vector3.zero;
        stepOneTitle.transform.localScale = Vector3.one;
        stepTwoTitle.transform.localScale = Vector3.zero;
        adsDesp.transform.localScale = new Vector3(1,0,1);

        // A fresh list is built on each enable, because OnDisable destroyed the previous boxes.
        giftList = new List<GameObject>();
        giftDisable = false;

        for (int i = 0; i < 3; i++)
        {
            GameObject obj = Instantiate(giftPrefab, endBoxPos.transform.parent);
            obj.SetActive(true);
            obj.transform.position = giftPosList[i].position;

            giftList.Add(obj);
            // Child 0 starts turned -90 degrees, and OpenBox rotates it back to zero. Child 1
            // holds the star text and stays hidden until the box opens.
            obj.transform.GetChild(0).transform.rotation = Quaternion.Euler(0, 0, -90);
            obj.transform.GetChild(1).gameObject.SetActive(false);
            obj.transform.GetChild(1).localPosition = Vector3.up * 100;
            obj.transform.localScale = Vector3.one;
            obj.transform.localScale = Vector3.one;
            obj.transform.localScale = Vector3.one;

            Button btn = obj.GetComponent<Button>();
            // All three boxes share one handler, so whichever box is tapped, the middle box is the
            // one that opens.
            btn.onClick.AddListener(() => { OnGiftBtnClick(); });
            GiftDoTween(obj);
        }
        GameUtils.UIBottomToTargetTween(signBg, signLocalOriPos);

        adsView.SetActive(ADS.Instance.isShowADS("8"));
    }

    private void MoveOut()
    {
        // Deactivating the object on completion runs OnDisable, which stops the wobble and
        // destroys the boxes.
        GameUtils.UITargetToButtomTween(signBg, new Vector3(signLocalOriPos.x, -ApplicationModel.screenH / 2 - signBgHeight / 2, signLocalOriPos.z)).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }
    #endregion
    public void CheckRewardAdReady()
    {
        // Checks the "main_reward" placement at the moment the box finishes opening, so the result
        // matches what the player sees.
        if (LogController.CheckRewardAdReadyLog(LogModel.Instance.adGameType.gift, LogModel.Instance.adGamemode.gift, LogModel.Instance.adPosition.gift, "main_reward"))
        {
            LogController.GiftRewardAd(true);
            adRewardReady = true;
        }
        else
        {
            LogController.GiftRewardAd(false);
            adRewardReady = false;
        }
    }

    /// <summary>
    /// Waits one frame, then clears the stop flag and restarts the wobble on every box in the list.
    /// </summary>
    IEnumerator WaitEnable()
    {
        yield return null;
        giftDisable = false;
        for (int i = 0; i < giftList.Count; i++)
        {
            GameObject obj = giftList[i];
            GiftDoTween(obj);
        }

    }
    public void GiftDoTween(GameObject go)
    {
        if (giftDisable)
        {
            return;
        }
        Quaternion qu = Quaternion.Euler(0, 0, 40);
        go.transform.rotation = qu;
        // Vector3.back * 40 is (0, 0, -40) and Vector3.back * -40 is (0, 0, 40), so the box swings
        // from 40 to -40 degrees and back, one second per cycle. OnComplete restarts the cycle. A
        // tween killed without completion does not fire OnComplete, so the chain ends.
        DOTween.Sequence().Append(go.transform.DORotate(Vector3.back * 40, 0.5f )).Append(go.transform.DORotate(Vector3.back * -40, 0.5f)).OnComplete(() => { GiftDoTween(go); });
    }
    public void OnDisable()
    {
        // The flag stops any wobble chain that completes after this point, and clickable is
        // restored for the next enable.
        giftDisable = true;
        clickable = true;

        for (int i = 0; i < giftList.Count; i++)
        {
            Destroy(giftList[i]);
        }

    }
    public override void RewardAdClose(System.Object sender, System.EventArgs args)
    {
        #region 奖励广告结束相关逻辑
        DebugUtils.DebugLog("gift RewardAd Close");
        base.RewardAdClose(sender, args);
        //移除所有监听
        RemoveRewardListener();

        // A finished video doubles the amount, for example 15 becomes 30. A skipped video still
        // credits the undoubled amount.
        if (rewardComplete)
        {
            DebugUtils.DebugLog("gift RewardAd Complete");
            LogController.GiftReciveResult(LogModel.Instance.adResultStatus.complete);
            StatisticsController.Instance.LogRewardAdComplete(LogModel.Instance.adGameType.gift, LogModel.Instance.adGamemode.gift, LogModel.Instance.adPosition.gift);
            doubleStar = true;
            addStarNum *= 2;
            FlyStarEff();

        }
        else
        {
            DebugUtils.DebugLog("gift RewardAd Skiped");
            LogController.GiftReciveResult(LogModel.Instance.adResultStatus.interrupt);
            StatisticsController.Instance.LogRewardAdInterrupt(LogModel.Instance.adGameType.gift, LogModel.Instance.adGamemode.gift, LogModel.Instance.adPosition.gift);
            FlyStarEff();
        }
        #endregion
    }

    void FlyStarEff()
    {
        DebugUtils.DebugLog("gift RewardAd FlyStarEff");
        MusicController.PlaySoundByName("gemcollected");
        LogController.HomeGiftObtainStarEvent(doubleStar, addStarNum);
        // The amount is passed to the fly-star panel before addStarNum is reset, so the panel
        // displays what was actually credited.
        ApplicationModel.StarNum += addStarNum;
        GameOverFlyStarCon flyStar = rewardStarPanel.GetComponent<GameOverFlyStarCon>();
        ApplicationModel.ResetGiftCnt();
        flyStar.addStarNumInt = addStarNum;
        flyStar.rewardStarType = GameOverFlyStarCon.RewardStarType.HOME;
        addStarNum = 0;
        rewardStarPanel.SetActive(true);
        MoveOut();
    }



    public void OnGiftBtnClick()
    {
        if (!giftBtnable)
        {
            return;
        }
        MusicController.PlaySoundByName("button");
        // One box tap is accepted per enable. OnEnable is the only place that sets this flag back
        // to true.
        giftBtnable = false;
        Vector3 pos = endBoxPos.transform.position;
        StatisticsController.Instance.LogEvent("gift_package_click");

        foreach (var item in giftList)
        {
            // KillAll stops every running tween without completing it, not only this panel's
            // tweens. This also ends the wobble chains, because killed tweens never reach their
            // restart callback.
            DOTween.KillAll(false);
        }
        //将两个放三角的礼盒移走，然后再开启对应礼盒
        Quaternion qu = Quaternion.Euler(0, 0, 0);
        giftList[0].transform.rotation = qu;
        giftList[1].transform.rotation = qu;
        giftList[2].transform.rotation = qu;
        var uiseq = DOTween.Sequence();
        // Boxes 0 and 2 slide to local x 0 together over 0.4 s and vanish on arrival. The Append
        // below waits for both before box 1 rises to endBoxPos and grows to 1.2.
        uiseq.Join(giftList[0].transform.DOLocalMoveX(0, 0.4f, false).OnComplete(() =>
        {
            giftList[0].transform.localScale = Vector3.zero;
        }));

        uiseq.Join(giftList[2].transform.DOLocalMoveX(0, 0.4f, false).OnComplete(() =>
        {
            giftList[2].transform.localScale = Vector3.zero;
        }));
        uiseq.Append(giftList[1].transform.DOMoveY(pos.y, 0.3f, false));
        uiseq.Join(giftList[1].transform.DOScale(1.2f, 0.3f));
        uiseq.Join(stepOneTitle.transform.DOScale(0, 0.3f).OnComplete(() =>
        {
            stepTwoTitle.transform.DOScale(1, 0.3f);
        }));
        uiseq.OnComplete(() =>
        {
            OpenBox(giftList[1]);
        });
        closeSingleStar = true;
    }


    private void OpenBox(GameObject box)
    {
        addStarNum = stars[UnityEngine.Random.Range(0, stars.Length)];

        GameObject star = box.transform.GetChild(1).gameObject;
        var sequence = DOTween.Sequence();
        sequence.Append(box.transform.GetChild(0).DORotate(Vector3.zero, 0.5f));
        sequence.Join(stepTwoTitle.transform.DOScale(1,0.5f));
        sequence.OnComplete(() =>
        {
            CheckRewardAdReady();
            
            star.SetActive(true);
            seeAdBtn.SetActive(true);
            star.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = addStarNum + string.Empty;
            var seq = DOTween.Sequence();
            seq.Append(star.transform.DOBlendableLocalMoveBy(Vector3.up * 50f, 0.5f));
            // When an ad is available, the ADS "8" flag chooses which pair is visible. If true,
            // the VI button and adsDesp show; if false, seeAdBtn and desc show. When no ad is
            // available, seeAdBtn stays on from earlier and falls through to the not-ready path in
            // the callback.
            if (adRewardReady)
            {
                adsDesp.SetActive(true);
                desc.SetActive(true);
                seeAdBtnVI.SetActive(ADS.Instance.isShowADS("8"));
                seeAdBtn.SetActive(!ADS.Instance.isShowADS("8"));
                desc.SetActive(!ADS.Instance.isShowADS("8"));
                adsDesp.SetActive(ADS.Instance.isShowADS("8"));

                doubleIconVI.SetActive(true);
            }
            closeBtn.SetActive(true);
            seq.Join(adsDesp.transform.DOScaleY(1,0.5f));
            seq.Join(seeAdBtn.transform.DOScale(1f, 0.5f));
            seq.OnComplete(() =>
            {
            });
        });


    }

    public override void RewardAdClick(System.Object sender, System.EventArgs args)
    {
        base.RewardAdClick(sender, args);
        DebugUtils.DebugLog("gift RewardAd Click");
        StatisticsController.Instance.LogRewardAdClick(LogModel.Instance.adGameType.gift, LogModel.Instance.adGamemode.gift, LogModel.Instance.adPosition.gift);

        //remove listener
        WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
    }

    public void OnSeeRewardAdBtnClick()
    {
        if (!clickable)
        {
            return;
        }
        DebugUtils.DebugLog("gift RewardAd BtnClick");
        MusicController.PlaySoundByName("button");
        // Passes this object's name and a callback method name. The reply arrives as a string in
        // CallBack_OnSeeRewardAdBtnClick.
        ADS.Instance.showVideoADS(this.gameObject.name, "CallBack_OnSeeRewardAdBtnClick", "8");
    }

    public void CallBack_OnSeeRewardAdBtnClick(string msg)
    {
        // Any reply other than "success", including null, leaves all state unchanged, so the
        // buttons stay usable.
        if (msg == null || "success" != msg)
        {
            return;
        }
        LogController.GiftReceiveClick(adRewardReady);
        if (adRewardReady)
        {
            DebugUtils.DebugLog("gift RewardAd ready");
            // Locks input until the video closes. RewardAdClose then credits the stars through
            // FlyStarEff.
            clickable = false;
            warningBg.SetActive(false);
            AddRewardListener();
            WWGMADManager.Instance.ShowRewardVideo("main_reward");
            StatisticsController.Instance.LogRewardAdTrigger(LogModel.Instance.adGameType.gift, LogModel.Instance.adGamemode.gift, LogModel.Instance.adPosition.gift);
        }
        else
        {
            DebugUtils.DebugLog("gift RewardAd not ready");
            LogController.GiftReciveResult(LogModel.Instance.adResultStatus.unload);
            clickable = false;
            FlyStarEff();
        }
    }


    public void OnnoAdsClick()
    {
        if (!clickable)
        {
            return;
        }
        MusicController.PlaySoundByName("button");
        clickable = false;
        StatisticsController.Instance.LogEvent("gift_double_close_click");
        
        // Declining the double credits the single amount picked in OpenBox.
        FlyStarEff();

    }

    public void OnCloseBtnClick()
    {
        if (!clickable)
        {
            return;
        }
        clickable = false;
        MusicController.PlaySoundByName("button");
        // Logs whether an ad was available when the player closed, then credits the undoubled
        // amount.
        LogController.GiftCloseClick(adRewardReady);
        FlyStarEff();
    }


}
