/*
 * Describes a one-off gem offer and drives its popup. SPOffer holds one offer's data; GemDue adds
 * the base and bonus gems. While the popup is active it subscribes to EasyMobile purchase events
 * and fills its texts from ApplicationModel.currSPOffer. FixedUpdate keeps the countdown text
 * current. The buy button starts a purchase of the current offer's name. On success the offer is
 * marked purchased, ads may be removed, stars are credited with a fly effect, results are logged
 * and the popup hides; hiding removes the event handlers.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using EasyMobile;
using Mgl;
using TMPro;
using UnityEngine;

public class SPOffer
{
    public string name;
    public float price;
    public int tier;
    public int gem;

    public int bounsGem;
    public int ending;
    public bool purchased;
    public int index;
    public int percent;
    public bool removeAd;

    public SPOffer(float price, int tier, int gem, int bounsGem, int ending, bool purchased, int index, int percent, bool removeAd , string name)
    {
        this.name = name;
        this.price = price;
        this.tier = tier;
        this.gem = gem;
        this.bounsGem = bounsGem;
        this.ending = ending;
        this.purchased = purchased;
        this.index = index;
        this.percent = percent;
        this.removeAd = removeAd;
    }

    public int GemDue()
    {
        // For example, gem 100 and bounsGem 50 give 150, which PurchaeComplete credits as stars.
        return this.gem + this.bounsGem;
    }
}

public class SPOfferController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI timeCntDown;

    [SerializeField] private TextMeshProUGUI baseAmount;

    [SerializeField] private TextMeshProUGUI plusAmount;

    [SerializeField] private TextMeshProUGUI price;

    [SerializeField] private GameObject sineShine;
    [SerializeField] private TextMeshProUGUI plusPercent;

    [SerializeField] private GameObject rewardStarPanel;

    public void OnCloseBtnClick()
    {
        StatisticsController.Instance.LogEvent("sp_offer_close_click");
        // Deactivating runs OnDisable, which removes the purchase handlers.
        gameObject.SetActive(false);
    }

    public void OnPurchaseBtnClick()
    {
        LogController.SpOfferPurchaseClick(ApplicationModel.getCurrentSpOfferName());
         // The result comes back through the PurchaseCompleted and PurchaseFailed events. They
         // reach this panel only while it is enabled.
         InAppPurchasing.Purchase(ApplicationModel.getCurrentSpOfferName());
    }

    private void updateTimeCntDown()
    {
        // Called from FixedUpdate, so the text refreshes at the fixed timestep rate rather than
        // every rendered frame.
        timeCntDown.text = ApplicationModel.GetSPOfferCntStr();
    }

    private void initSPOfferDesp()
    {
        baseAmount.text = ApplicationModel.currSPOffer.gem + "";
        plusAmount.text = ApplicationModel.currSPOffer.bounsGem + "";
        // The price is built as "$" plus the float, so 4.99 gives "$4.99", which then passes
        // through I18n.
        price.text = I18n.Instance.__("$" + ApplicationModel.currSPOffer.price);
        // A percent of 30 fills the {0} placeholder, giving "30% OFF" after translation.
        plusPercent.text = I18n.Instance.__("{0}% OFF", ApplicationModel.currSPOffer.percent + "");
    }

    void FlyStarEff(int starCnt)
    {
        MasterAudio.PlaySound("gemcollected");
        // Stars are added to the model first. The panel's component gets the count and type before
        // SetActive(true), so they are set when the panel turns on.
        ApplicationModel.StarNum += starCnt;
        var gameOverFlyStarCon = rewardStarPanel.GetComponent<GameOverFlyStarCon>();
        gameOverFlyStarCon.addStarNumInt = starCnt;
        gameOverFlyStarCon.rewardStarType = GameOverFlyStarCon.RewardStarType.HOMESTORE;
        rewardStarPanel.SetActive(true);
    }


    public void PurchaeComplete(IAPProduct product)
    {
        // The offer is marked purchased before its fields are read. The star amount and log name
        // still come from ApplicationModel.currSPOffer.
        ApplicationModel.MarkPurchaseSPOffer();

        if (ApplicationModel.currSPOffer.removeAd)
        {
            WWGMADManager.Instance.RemoveAds();
        }

        var obtainStars = ApplicationModel.currSPOffer.GemDue();
        FlyStarEff(obtainStars);

        LogController.SpOfferPruchaseResult(ApplicationModel.currSPOffer.name, product.Price, "success");
        LogController.SpOfferObtainStarEvent(ApplicationModel.currSPOffer.name,
            obtainStars);
        LogController.SpOfferPurchaseEventLog(ApplicationModel.currSPOffer.name, product.Price);
        // Hiding the panel also runs OnDisable, which removes these handlers.
        gameObject.SetActive(false);
    }

    public void PurchaseFailed(IAPProduct product)
    {
        LogController.SpOfferPruchaseResult(ApplicationModel.currSPOffer.name, product.Price, "fail");
    }

    public void OnEnable()
    {
        // Spins the shine a full turn backwards around z in one second, once per enable.
        sineShine.transform.DORotate(-Vector3.forward * 360, 1);
        // These subscriptions are paired with the removals in OnDisable. That keeps handlers
        // attached only while the popup is shown and stops them stacking up across reopenings.
        InAppPurchasing.PurchaseCompleted += PurchaeComplete;
        InAppPurchasing.PurchaseFailed += PurchaseFailed;
        initSPOfferDesp();
    }

    public void OnDisable()
    {
        InAppPurchasing.PurchaseCompleted -= PurchaeComplete;
        InAppPurchasing.PurchaseFailed -= PurchaseFailed;
    }

    // Use this for initialization
    void Start()
    {
    }

    private void FixedUpdate()
    {
        updateTimeCntDown();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
