/*
 * Runs the store page: enabling it slides the item rows in and subscribes to EasyMobile purchase
 * and restore events, and disabling it unsubscribes them. Buttons start purchases either through
 * InAppPurchasing or through ADS.Instance.pay and showVideoADS, which are given this object's name
 * and the name of a public handler (Success or Success2). Every star reward goes through
 * FlyStarEff, which credits the stars, slides the rows out with CloseGoAaway, then shows the
 * reward-star panel and hides the store. Free video claims are counted per day in PlayerPrefs
 * "store_star", and openStorePage decides where closing the page leads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using EasyMobile;
using System.Linq;

using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine.Advertisements;

using UnityEngine.Purchasing;

public class StoreController : GameParentScript
{
    /// <summary>
    /// Assigned in both Awake and Start, so it points to whichever store instance last ran either
    /// one.
    /// </summary>
    public static StoreController self;
    public Text timeText;
    /// <summary>
    /// The click handlers set this before calling pay, and it is sent as a string ("1", "2", "3").
    /// That string comes back as the msg that Success switches on, so the two must stay in step.
    /// </summary>
    int buyIndex=0;
	public GameObject adsView;
    [SerializeField]
    private GameObject items;
    [SerializeField]
    private GameObject playManager;
    [SerializeField]
    private GameObject adPop;
    [SerializeField]
    private GameObject warningBg;
    [SerializeField]
    private GameObject StoreVideoPop;
    /// <summary>
    /// Screen the store was opened from. FlyStarEff reads it to pick the reward type, and
    /// ReturnGamePlay reads it to decide whether to hand control back to a play manager.
    /// </summary>
    [SerializeField]
    public OpenStorePage openStorePage;

    [SerializeField]
    private GameObject rewardStarPanel;

    /// <summary>
    /// Captured again each time the page is enabled, so it holds warningBg's local position as of
    /// the latest OnEnable.
    /// </summary>
    protected Vector3 warningBgOriPos;

    void Awake()
    {
		// The guard keeps the EasyMobile runtime from being initialised a second time when another
		// store instance wakes.
		if (!EasyMobile.RuntimeManager.IsInitialized())
		{
			EasyMobile.RuntimeManager.Init();
		}
        self = this;
    }

    // Use this for initialization
    void Start()
    {
        self = this;
        // Resets the daily free-star counter when the day-of-year changes. Example: the stored day
        // is 40 and today is 41, so store_star becomes 0 and 41 is stored. A second start on day
        // 41 leaves the counter alone.
        if (PlayerPrefs.GetInt("store_star_day", 0) != System.DateTime.Now.DayOfYear)
        {
            PlayerPrefs.SetInt("store_star", 0);
            PlayerPrefs.SetInt("store_star_day", System.DateTime.Now.DayOfYear);
        }
    }

    [SerializeField]
    private float delaygap = 0.5f;
    [SerializeField]
    private float flyDistance = 1000f;
    [SerializeField]
    private float moveDurationTime = 0.3f;

    #region 点击事件
    /// <summary>
    /// If ads are already removed, it only shows adPop and starts no purchase. Otherwise it sets
    /// the InAppPurchaseClick flag and buys "removead". The outcome arrives in PurchaseCompleted or
    /// purchaseFailed through the handlers subscribed in OnEnable.
    /// </summary>
    public void BuyRemoveAd()
    {
        if (WWGMADManager.Instance.AdRemoved == true)
        {
            adPop.SetActive(true);
        }
        else
        {

            MusicController.PlaySoundByName("button");
            ApplicationModel.InAppPurchaseClick = true;
            InAppPurchasing.Purchase("removead");
            LogController.StorePurchaseClick("removead");
        }
    }
    private void InvokeRepeatingFuc()
    {
    }
    /// <summary>
    /// Stars granted when a rewarded ad closes as complete in RewardAdClose. The video flows in
    /// Success2 and Success case "0" use a fixed 25 instead.
    /// </summary>
    public int VideoStar = 25;

    /// <summary>
    /// Allows at most five free video claims per day. The counter is checked here but only
    /// incremented in Success2 after a "success" reply. Example: with store_star at 5 the toast is
    /// shown and no video is requested. buyIndex is set to 0, which matches the "0" case in
    /// Success.
    /// </summary>
    public void VideoStarClick()
    {
        MusicController.PlaySoundByName("button");
        Debug.Log("-------------------------------ads");
        buyIndex = 0;
        if (PlayerPrefs.GetInt("store_star", 0) < 5)
        {
			ADS.Instance.showVideoADS (gameObject.name, "Success2", "4");
        }
        else
        {
			ADS.Instance.showToast ( "免费领取已上限，明天再来");
        }
    }
    /// <summary>
    /// Grants 25 stars only when msg is exactly "success". Null or any other reply grants nothing
    /// and leaves the daily counter unchanged.
    /// </summary>
    public void Success2(string msg)
    {
        if (msg != null && "success" == msg)
        {
            LogController.StoreObtainStar("120star", 25);
            FlyStarEff(25);
            PlayerPrefs.SetInt("store_star", PlayerPrefs.GetInt("store_star", 0) + 1);
        }
    }

    /// <summary>
    /// msg is the index string passed to pay (or "0"). "0" gives the same 25-star reward as
    /// Success2 and also counts toward the daily limit. "1", "2" and "3" give 120, 660 and 3120
    /// stars. Any other string, and null, are ignored.
    /// </summary>
    public void Success(string msg)
    {
        Debug.Log("------------------------Success,msg:" + msg);
        if (msg != null)
        {
            switch (msg)
            {
                case "0":
                    {
                        LogController.StoreObtainStar("120star", 25);
                        FlyStarEff(25);
                        PlayerPrefs.SetInt("store_star", PlayerPrefs.GetInt("store_star", 0) + 1);
                        break;
                    }
                case "1":
                    {
                        LogController.StoreObtainStar("120star", 120);
                        FlyStarEff(120);

                        break;
                    }
                case "2":
                    {
                        LogController.StoreObtainStar("660star", 660);
                        FlyStarEff(660);
                        break;
                    }
                case "3":
                    {
                        LogController.StoreObtainStar("3120star", 3120);
                        FlyStarEff(3120);
                        break;
                    }
            }
        }
    }
    /// <summary>
    /// string.Empty + buyIndex turns the index into "1", which Success maps to 120 stars.
    /// </summary>
    public void Buy120Star()
    {
        MusicController.PlaySoundByName("button");

        buyIndex = 1;
        Debug.Log("---------------buyIndex:" + buyIndex);
        ADS.Instance.pay(gameObject.name, "Success", string.Empty + buyIndex);

    }
    /// <summary>
    /// Sends "2", which Success maps to 660 stars.
    /// </summary>
    public void Buy660Star()
    {
        MusicController.PlaySoundByName("button");
        buyIndex = 2;
        Debug.Log("---------------buyIndex:" + buyIndex);
        ADS.Instance.pay(gameObject.name, "Success", string.Empty + buyIndex);
    }
    /// <summary>
    /// Unlike the other star packs, this one goes through InAppPurchasing. Its reward is therefore
    /// given by the "1440star" case in PurchaseCompleted, not by Success.
    /// </summary>
    public void Buy1440Star()
    {
        MusicController.PlaySoundByName("button");
        ApplicationModel.InAppPurchaseClick = true;
        InAppPurchasing.Purchase("1440star");
        LogController.StorePurchaseClick("1440star");
    }
    /// <summary>
    /// Sends "3", which Success maps to 3120 stars.
    /// </summary>
    public void Buy3120Star()
    {
        MusicController.PlaySoundByName("button");
        buyIndex = 3;
        Debug.Log("---------------buyIndex:" + buyIndex);
        ADS.Instance.pay(gameObject.name, "Success", string.Empty + buyIndex);
    }
    /// <summary>
    /// The result arrives in restoreComplete or RestoreFailedWithReason, and only while the page is
    /// enabled, because those handlers are subscribed in OnEnable.
    /// </summary>
    public void RestoreBtnClick()
    {
        MusicController.PlaySoundByName("button");
        ApplicationModel.InAppPurchaseClick = true;

        LogController.StoreRePruchaseClick();
        InAppPurchasing.RestorePurchases();
    }
    #endregion
    /// <summary>
    /// Places each row off-screen on alternating sides while keeping its y and z. Example: child 0
    /// goes to x=1000, child 1 to x=-1000, child 2 to x=1000.
    /// </summary>
    private void SetItemStartPos()
    {
        for (int i = 0; i < items.transform.childCount; i++)
        {
            Transform child = items.transform.GetChild(i);
            if (i % 2 == 0)
            {
                child.localPosition = new Vector3(flyDistance,
                    child.localPosition.y, child.transform.localPosition.z);
            }
            else
            {
                child.localPosition = new Vector3(-flyDistance,
                    child.localPosition.y, child.transform.localPosition.z);
            }
        }
    }
    /// <summary>
    /// Tweens every row back to local x=0 with a delay of index*delaygap. It assumes
    /// SetItemStartPos has just moved the rows out; otherwise they only tween from wherever they
    /// already are.
    /// </summary>
    private void flyin()
    {
        for (int i = 0; i < items.transform.childCount; i++)
        {
            Transform child = items.transform.GetChild(i);
            if (i % 2 == 0)
            {

                child.DOLocalMoveX(0, moveDurationTime)
                .SetDelay(i * delaygap)
                .SetEase(Ease.OutSine);

            }
            else
            {
                child.DOLocalMoveX(0, moveDurationTime)
                .SetDelay(i * delaygap)
                .SetEase(Ease.OutSine);
            }
        }
    }
    /// <summary>
    /// Explicit values 1–4. FlyStarEff maps each one to a RewardStarType, and only GAMEPLAY makes
    /// ReturnGamePlay call a play manager.
    /// </summary>
    public enum OpenStorePage
    {
        HOME = 1,
        GAMEPLAY = 2,
        GAMEOVER = 3,
        GAMELEVEL = 4
    }
    /// <summary>
    /// rewardComplete picks between granting VideoStar (with completion statistics) and logging an
    /// interrupt. It is cleared at the end so the next ad starts from false. The reward listeners
    /// are removed after the base handler runs.
    /// </summary>
    public override void RewardAdClose(System.Object sender, EventArgs args)
    {
        DebugUtils.DebugLog("reward store ad RewardAdClose");
        base.RewardAdClose(sender, args);
        RemoveRewardListener();
        if (rewardComplete)
        {
            DebugUtils.DebugLog("reward store ad RewardAdComplete");
            LogController.StoreRewardResult(LogModel.Instance.adResultStatus.complete);
            StatisticsController.Instance.LogRewardAdComplete(LogModel.Instance.adGameType.store,LogModel.Instance.adGamemode.store,LogModel.Instance.adPosition.store);
            LogController.StoreObtainStar("store_reward_ad", VideoStar);
            FlyStarEff(VideoStar);
        }
        else
        {
            DebugUtils.DebugLog("reward store ad RewardAdSkiped");
            LogController.StoreRewardResult(LogModel.Instance.adResultStatus.interrupt);
            StatisticsController.Instance.LogRewardAdInterrupt(LogModel.Instance.adGameType.store,LogModel.Instance.adGamemode.store,LogModel.Instance.adPosition.store);
        }
        rewardComplete = false;
    }
    /// <summary>
    /// Unsubscribes itself after the first click, so repeated clicks on the same ad are logged
    /// once.
    /// </summary>
    public override void RewardAdClick(System.Object sender, EventArgs args)
    {
        base.RewardAdClick(sender, args);
        DebugUtils.DebugLog("reward store ad RewardAdClick");
        StatisticsController.Instance.LogRewardAdClick(LogModel.Instance.adGameType.store,LogModel.Instance.adGamemode.store,LogModel.Instance.adPosition.store);
        WWGMADManager.Instance.OnRewardClick -= RewardAdClick;
    }

    #region 页面显示与关闭
    /// <summary>
    /// Order matters: SetItemStartPos must run before flyin so the tweens start off-screen. The
    /// four event subscriptions are paired with OnDisable, so purchase and restore results only
    /// reach an active store page. adsView is shown according to isShowADS("4"), the same key the
    /// video request uses.
    /// </summary>
    void OnEnable()
    {
        LogController.StorePageIn();
        warningBgOriPos = warningBg.transform.localPosition;
        transform.localScale = Vector3.one;
        SetItemStartPos();
        flyin();
        InAppPurchasing.PurchaseCompletedWithProduct += PurchaseCompleted;
        InAppPurchasing.PurchaseFailedWithReason += purchaseFailed;
        InAppPurchasing.RestoreCompleted += restoreComplete;
        InAppPurchasing.RestoreFailedWithReason += RestoreFailedWithReason;
        adsView.SetActive (ADS.Instance.isShowADS ("4"));

    }
    /// <summary>
    /// Removes exactly the handlers added in OnEnable. Without this, every re-enable would add
    /// another copy, and a single purchase would be rewarded several times.
    /// </summary>
    void OnDisable()
    {
        InAppPurchasing.PurchaseCompletedWithProduct -= PurchaseCompleted;
        InAppPurchasing.PurchaseFailedWithReason -= purchaseFailed;
        InAppPurchasing.RestoreCompleted -= restoreComplete;
        InAppPurchasing.RestoreFailedWithReason -= RestoreFailedWithReason;
    }
    // Update is called once per frame
    void Update()
    {

    }
    #endregion
    /// <summary>
    /// A successful restore always shows adPop and logs success. It grants no stars itself.
    /// </summary>
    void restoreComplete()
    {
        adPop.SetActive(true);
        LogController.StoreRePurchaseResult("success");
    }
    /// <summary>
    /// DuplicateTransaction is treated as already owning ad removal: it hides the banner, removes
    /// ads and shows adPop with no alert. Every other reason shows an alert and sets
    /// InAppIngoreFocus. "fail" is logged for all reasons, including DuplicateTransaction.
    /// </summary>
    void RestoreFailedWithReason(PurchaseFailureReason purchaseFailureReason)
    {
        switch (purchaseFailureReason)
        {
            case PurchaseFailureReason.PurchasingUnavailable:
                NativeUI.Alert("Notice", "Purchasing Unavailable");
                ApplicationModel.InAppIngoreFocus = true;

                break;
            case PurchaseFailureReason.ExistingPurchasePending:
                NativeUI.Alert("Notice", "Existing Purchase Pending");
                ApplicationModel.InAppIngoreFocus = true;

                break;
            case PurchaseFailureReason.ProductUnavailable:
                NativeUI.Alert("Notice", "Product Unavailable");
                ApplicationModel.InAppIngoreFocus = true;

                break;
            case PurchaseFailureReason.SignatureInvalid:
                NativeUI.Alert("Notice", "Signature Invalid");
                ApplicationModel.InAppIngoreFocus = true;

                break;
            case PurchaseFailureReason.DuplicateTransaction:
                WWGMADManager.Instance.HideBanner();
                WWGMADManager.Instance.RemoveAds();
                adPop.SetActive(true);
                break;
            case PurchaseFailureReason.Unknown:
                NativeUI.Alert("Notice", "Unknown Error");
                ApplicationModel.InAppIngoreFocus = true;
                break;
        }
        LogController.StoreRePurchaseResult("fail");
    }

    /// <summary>
    /// ApplicationModel.StarNum is raised right away, before any animation, so the stars count even
    /// if the tween never finishes. addStarNumInt tells the panel how many to show. When the rows
    /// have flown out, the reward type is chosen from openStorePage; a value outside the four cases
    /// leaves the panel's previous type. Then the panel is shown and the store hidden.
    /// </summary>
    public void FlyStarEff(int starCnt)
    {
        Debug.Log("store reward ad FlyStarEff starCnt ==="+starCnt);
		ApplicationModel.StarNum += starCnt;
        GameOverFlyStarCon gameOverFlyStarCon = rewardStarPanel.GetComponent<GameOverFlyStarCon>();
        gameOverFlyStarCon.addStarNumInt = starCnt;

        // CloseGoAaway appends one tween per row, so this callback fires only after all of them.
        // Example: 6 rows at 0.3 s each complete after 1.8 s.
        Sequence mySequence = CloseGoAaway();
        mySequence.OnComplete(() =>
        {
            Debug.Log("store reward ad FlyStarEff tween complete");
            if (openStorePage == OpenStorePage.GAMEPLAY)
            {
                gameOverFlyStarCon.rewardStarType = GameOverFlyStarCon.RewardStarType.PLAYSTORE;
            }
            else if (openStorePage == OpenStorePage.HOME)
            {
                gameOverFlyStarCon.rewardStarType = GameOverFlyStarCon.RewardStarType.HOMESTORE;
            }
            else if (openStorePage == OpenStorePage.GAMEOVER)
            {
                gameOverFlyStarCon.rewardStarType = GameOverFlyStarCon.RewardStarType.OVERSTORE;
            }
            else if (openStorePage == OpenStorePage.GAMELEVEL)
            {
                gameOverFlyStarCon.rewardStarType = GameOverFlyStarCon.RewardStarType.LEVELSTORE;
            }
            rewardStarPanel.SetActive(true);
            gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// When the store was not opened from gameplay it simply hides. From gameplay, it first calls
    /// BackGameOption on the play-manager component that matches LogModel's game type (laps, ring
    /// or cubes). With any other type it just hides.
    /// </summary>
    public void ReturnGamePlay()
    {
        if (openStorePage != OpenStorePage.GAMEPLAY)
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (LogModel.Instance.gametype == GameFinalData.LogGameLapsType)
            {
                playManager.GetComponent<LapsPlayManager>().BackGameOption();
            }
            else if (LogModel.Instance.gametype == GameFinalData.LogGameRingType)
            {
                playManager.GetComponent<PlayManagerController>().BackGameOption();
            }
            else if (LogModel.Instance.gametype == GameFinalData.LogGameCubesType)
            {
                playManager.GetComponent<CubesPlayManagerController>().BackGameOption();
            }

            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Logs the product and receipt details, then unpacks a nested receipt. The outer JSON's
    /// "Payload" string is itself JSON holding "json" and "signature", and "json" is JSON again
    /// holding productId, purchaseTime, purchaseState and purchaseToken. The parsed fields fill
    /// three dictionaries: logDic goes with the result log, dic with the token log, signatureDic
    /// with the signature log. Afterwards the reward is chosen by product.Name.
    /// </summary>
    public void PurchaseCompleted(IAPProduct product, UnityEngine.Purchasing.Product productinfo)
    {
        UnityEngine.Purchasing.ProductDefinition productDefinition = productinfo.definition;
        UnityEngine.Purchasing.ProductMetadata productMetadata = productinfo.metadata;
        DebugUtils.DebugLog("store purse complete product name:::" + product.Name);
        DebugUtils.DebugLog("store purse complete product Id:::" + product.Id);
        DebugUtils.DebugLog("store purse complete product Type:::" + product.Type);
        DebugUtils.DebugLog("store purse complete product Price:::" + product.Price);
        DebugUtils.DebugLog("store purse complete product Description:::" + product.Description);
        DebugUtils.DebugLog("store purse complete args availableToPurchase:::" + productinfo.availableToPurchase);
        DebugUtils.DebugLog("store purse complete args transactionID:::" + productinfo.transactionID);
        DebugUtils.DebugLog("store purse complete args hasReceipt:::" + productinfo.hasReceipt);
        DebugUtils.DebugLog("store purse complete args receipt:::" + productinfo.receipt);
        DebugUtils.DebugLog("store purse complete args definition::: id==" + productDefinition.id + "::: storeSpecificId==" + productDefinition.storeSpecificId + "::: type==" + productDefinition.type + "::: enabled==" + productDefinition.enabled+ "::: payouts==" + productDefinition.payouts+ "::: payout==" + productDefinition.payout);
        DebugUtils.DebugLog("store purse complete args definition::: metadata localizedPriceString==" + productMetadata.localizedPriceString + "::: localizedTitle==" + productMetadata.localizedTitle + "::: localizedDescription==" + productMetadata.localizedDescription + "::: isoCurrencyCode==" + productMetadata.isoCurrencyCode + "::: localizedPrice==" + productMetadata.localizedPrice );
        string receipt = productinfo.receipt;
        string transactionID = productinfo.transactionID;

        Dictionary<string, string> logDic = new Dictionary<string, string>();

        Dictionary<string, object> dic = new Dictionary<string, object>();
        Dictionary<string, object> signatureDic = new Dictionary<string, object>();

        Dictionary<string, string> isPurchaseSuccess = null;
        Dictionary<string, string> porductData = null;
        string payloadJson = null;
        string purchaseJosn =null;
        string productId = null;
        string purchaseTime = null;
        string purchaseState = null;
        string purchaseToken = null;
        string signature = null;


        // logDic gets the transaction ID with the "ALVIVIK_" prefix, while dic keeps it
        // unprefixed.
        if (transactionID != null)
        {
            logDic["transactionID"] = "ALVIVIK_" + transactionID;
            dic["transactionID"] = transactionID;
        }



        // Each level is read as a string-to-string map. A nested level must therefore arrive as a
        // JSON string, not as an object, for the next DeserializeObject call.
        isPurchaseSuccess= JsonConvert.DeserializeObject<Dictionary<string, string>>(receipt);
        if (isPurchaseSuccess.ContainsKey("Payload"))
        {
            payloadJson=isPurchaseSuccess["Payload"];
            porductData = JsonConvert.DeserializeObject<Dictionary<string, string>>(payloadJson);

            if (porductData.ContainsKey("json"))
            {
                purchaseJosn = porductData["json"];
                Dictionary<String, String> purchaseJosnInfo = JsonConvert.DeserializeObject<Dictionary<string, string>>(purchaseJosn);
                if (purchaseJosnInfo.ContainsKey("productId"))
                {
                    productId = purchaseJosnInfo["productId"];
                    dic["productId"] = productId;
                    logDic["productId"] = productId;
                    signatureDic["productId"] = productId;
                }
                if (purchaseJosnInfo.ContainsKey("purchaseTime"))
                {
                    purchaseTime = purchaseJosnInfo["purchaseTime"];
                    dic["purchaseTime"] = purchaseTime;
                    logDic["purchaseTime"] = "ALVIVIK_" + purchaseTime;
                    signatureDic["purchaseTime"] = purchaseTime;
                }
                if (purchaseJosnInfo.ContainsKey("purchaseState"))
                {
                    purchaseState = purchaseJosnInfo["purchaseState"];
                    dic["purchaseState"] = purchaseState;
                    logDic["purchaseState"] = purchaseState;
                    signatureDic["purchaseState"] = purchaseState;
                }
                if (purchaseJosnInfo.ContainsKey("purchaseToken"))
                {
                    purchaseToken = purchaseJosnInfo["purchaseToken"];
                    int length = purchaseToken.Length;

                    // Tokens longer than 50 characters are cut into numbered 50-character slices.
                    // Example: length 120 gives splitNum = ceil(2.4) = 3, so purchaseToken_0 holds
                    // chars 0–49, _1 holds 50–99 and _2 holds 100–119. A token of exactly 50 stays
                    // under the single key "purchaseToken".
                    if (length > 50)
                    {
                        int splitNum = (int)Mathf.Ceil(length / 50.0f);
                        for (int i = 0; i < splitNum; i++)
                        {
                            // Every slice but the last has a fixed length of 50. The last one
                            // takes the remainder, which can be shorter.
                            if (i < (splitNum - 1))
                            {
                                string purchaseTokenSlice = purchaseToken.Substring(i * 50, 50);
                                dic["purchaseToken_" + i] = purchaseTokenSlice;
                                DebugUtils.DebugLog("store purse complete purchaseToken" + i + "==" + purchaseTokenSlice);
                            }
                            else
                            {
                                string purchaseTokenSlice = purchaseToken.Substring(i * 50);
                                dic["purchaseToken_" + i] = purchaseTokenSlice;
                                DebugUtils.DebugLog("store purse complete purchaseToken" + i + "==" + purchaseTokenSlice);
                            }
                        }
                    }
                    else
                    {
                        dic["purchaseToken"] = purchaseToken;
                    }
                    // Sent only when the receipt contains a purchaseToken. dic also carries the
                    // transactionID, productId, purchaseTime and purchaseState gathered above.
                    LogController.StorePurchaseSuccessPurchaseToken(product.Name, product.Price, dic);

                }
            }
            if (porductData.ContainsKey("signature"))
            {
                signature = porductData["signature"];
                int length = signature.Length;

                // Same 50-character slicing as the token, but written to signatureDic under keys
                // signature_0, signature_1 and so on.
                if (length > 50)
                {
                    int splitNum = (int)Mathf.Ceil(length / 50.0f);
                    for (int i = 0; i < splitNum; i++)
                    {
                        if (i < (splitNum - 1))
                        {
                            string signatureSlice = signature.Substring(i * 50, 50);
                            signatureDic["signature_" + i] = signatureSlice;
                            DebugUtils.DebugLog("store purse complete signature_" + i + "==" + signatureSlice);
                        }
                        else
                        {
                            string signatureSlice = signature.Substring(i * 50);
                            signatureDic["signature_" + i] = signatureSlice;
                            DebugUtils.DebugLog("store purse complete" + i + "==" + signatureSlice);
                        }
                    }
                }
                else
                {
                    signatureDic["signature"] = signature;
                }
                LogController.StorePurchaseSuccessSignature(product.Name, product.Price, signatureDic);

            }
        }

        // Logged as success for every completed purchase, even when the receipt had no Payload and
        // logDic holds only the transaction ID or nothing.
        LogController.StorePurchaseResult(product.Name, product.Price,"success", logDic);

        // removead grants no stars: it removes ads, flies the rows out and then calls
        // ReturnGamePlay. 660star and 3120star also remove ads, 1440star only hides the banner,
        // and 120star does neither. A name not listed is logged but gets no reward.
        switch (product.Name)
        {
            case "removead":
                //go free and sucess
                WWGMADManager.Instance.HideBanner();
                WWGMADManager.Instance.RemoveAds();
                Sequence removeAdsSequence = CloseGoAaway();
                removeAdsSequence.OnComplete(() =>
                {
                    ReturnGamePlay();
                });
                break;
            case "120star":
                LogController.StoreObtainStar(product.Name, 120);

                FlyStarEff(120);
                break;
            case "660star":
                WWGMADManager.Instance.HideBanner();
                WWGMADManager.Instance.RemoveAds();
                LogController.StoreObtainStar(product.Name, 660);

                FlyStarEff(660);

                break;
            case "1440star":
                WWGMADManager.Instance.HideBanner();
                LogController.StoreObtainStar(product.Name, 1440);

                FlyStarEff(1440);

                break;
            case "3120star":
                WWGMADManager.Instance.HideBanner();
                WWGMADManager.Instance.RemoveAds();
                LogController.StoreObtainStar(product.Name, 3120);

                FlyStarEff(3120);
                break;
        }
    }
    /// <summary>
    /// "fail" is always logged first. A DuplicateTransaction on removead counts as already owned,
    /// so ads are removed and adPop is shown. Every other product-and-reason pair shows an alert,
    /// including DuplicateTransaction on star packs.
    /// </summary>
    public void purchaseFailed(IAPProduct product, PurchaseFailureReason purchaseFailureReason)
    {
        LogController.StorePurchaseResult(product.Name, product.Price,"fail");
		if (product.Name == "removead" && purchaseFailureReason == PurchaseFailureReason.DuplicateTransaction) {
			adPop.SetActive (true);
            WWGMADManager.Instance.HideBanner();
            WWGMADManager.Instance.RemoveAds();


        } else {
			switch (purchaseFailureReason)
			{
			case PurchaseFailureReason.PurchasingUnavailable:
				NativeUI.Alert ("Notice", "Purchasing Unavailable");
				break;
			case PurchaseFailureReason.ExistingPurchasePending:
				NativeUI.Alert("Notice", "Existing Purchase Pending");
				break;
			case PurchaseFailureReason.ProductUnavailable:
				NativeUI.Alert("Notice", "Product Unavailable");
				break;
			case PurchaseFailureReason.SignatureInvalid:
				NativeUI.Alert("Notice", "Signature Invalid");
				break;
			case PurchaseFailureReason.DuplicateTransaction:
				NativeUI.Alert("Notice", "Duplicate Transaction");
				break;
			case PurchaseFailureReason.Unknown:
				NativeUI.Alert("Notice", "Unknown error");
				break;
			}

		}
    }

    /// <summary>
    /// Plays the click sound, logs the close, then leaves through the same fly-out path as
    /// ClosePageReturnGame.
    /// </summary>
    public void OnCloseBtnClick()
    {
        MusicController.PlaySoundByName("button");

        LogController.StoreCloseClick();
        string language = LanguageHelper.GetLocaleCodeSystemLanguage();

        ClosePageReturnGame();

    }
    /// <summary>
    /// ReturnGamePlay runs only after every row has left, so the page is hidden or handed back only
    /// once the animation ends.
    /// </summary>
    public void ClosePageReturnGame()
    {

        Sequence closeSequence = CloseGoAaway();
        closeSequence.OnComplete(() =>
        {
            ReturnGamePlay();
        });

    }
    /// <summary>
    /// Builds a new sequence on every call. The rows are appended, not joined, so they leave one
    /// after another, each going back to the side SetItemStartPos used for it with an InOutBack
    /// ease. Callers attach OnComplete to the returned sequence to act once the last row is gone.
    /// </summary>
    public Sequence CloseGoAaway()
    {
        Sequence mySequence = DOTween.Sequence();
        for (int i = 0; i < items.transform.childCount; i++)
        {
            Transform child = items.transform.GetChild(i);
            if (i % 2 == 0)
            {
                mySequence.Append(child.DOLocalMoveX(flyDistance, moveDurationTime).SetEase(Ease.InOutBack));

            }
            else
            {
                mySequence.Append(child.DOLocalMoveX(-1 * flyDistance, moveDurationTime).SetEase(Ease.InOutBack));
            }
        }

        return mySequence;
    }
}
