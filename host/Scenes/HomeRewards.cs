// The Home scene's reward part: the top star bar, the store (with its video pop and restore notice), the special
// offer, the remove-ads button, the daily sign-in, the gift box and its popup, the reward-star panel and the
// "video not ready" warning. HomeMain finds these roots by name.
using ModelPool;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    /// <summary>
    /// Must run before HomeMain, which finds StarBar, Store, SPOffer, Gift and DailyCheck with
    /// Named. It must also run before LinkHomeRewards, which wires the buttons and gift controller
    /// kept in the static fields.
    /// </summary>
    static partial void HomeRewards(Transform canvas)
    {
        // Top bar: the star balance the reward panel's stars fly to.
        var starBar = UI("StarBar", canvas);
        var starIcon = UI("StarIcon", starBar.transform);
        starIcon.AddComponent<Image>();
        var starNum = Text("StarNum", starBar.transform);
        // HomeStarNumController sits on the balance label. The same label is FlyStarModel's
        // topStarNum and, in HomeMain, the grade bar's target.
        starNum.gameObject.AddComponent<HomeStarNumController>();
        // Its buttons open the store (star "+" and cart) and the special offer through the home page (LinkHomeRewards).
        addStarsButton = Button("AddStarsButton", starBar.transform, null, "+");
        storeButton = Button("CartButton", starBar.transform, null, "Shop");
        spOfferButton = Button("SPOfferButton", starBar.transform, null, "Special offer");

        // Reward panel: stars fly from its reward star to the star bar.
        var rewardPanel = UI("RewardStarPanel", canvas, active: false);
        // The star that the flying stars start from.
        var rewardStar = UI("RewardStar", rewardPanel.transform);
        rewardStar.AddComponent<Image>();
        // A parentless object, made into the rewardStarPrefab template below.
        var starCopy = UI("FlyingStar", null);
        starCopy.AddComponent<Image>();
        // The model gets both ends of the flight: the top bar's icon and number, and the panel's
        // reward star.
        var flyStarModel = Add<FlyStarModel>(rewardPanel,
            ("topStarImg", starIcon), ("topStarNum", starNum.gameObject), ("topRewardStar", rewardStar),
            ("rewardStarPrefab", Prefab(starCopy)));
        Add<GameOverFlyStarCon>(rewardPanel, ("flyStarModel", flyStarModel));

        // Built before the store, because the store's warningBg comes from
        // Named("AdUnLoadWarning"). The daily sign-in gets it directly.
        var warning = Warning(canvas);

        // One reward panel is shared by the store, the offer, the sign-in and the gift.
        BuildStore(canvas, rewardPanel);
        BuildSPOffer(canvas, rewardPanel);

        // Remove-ads button on the home screen, with its "ads already removed" notice.
        var noAd = Button("HomeNoAd", canvas, null, "No Ads").gameObject;
        // Starts hidden; its OK button only hides it again.
        var noAdPop = UI("AdRemovedPop", noAd.transform, active: false);
        Text("Message", noAdPop.transform, "Ads removed");
        Button("OkButton", noAdPop.transform, () => noAdPop.SetActive(false), "OK");
        // The controller exists only after the button, so its click handler is added afterwards
        // rather than at creation.
        var homeNoAd = Add<HomeNoAdController>(noAd, ("adPop", noAdPop));
        noAd.GetComponent<Button>().onClick.AddListener(homeNoAd.HomeNoADBtnClick);

        BuildDailyCheck(canvas, rewardPanel, warning);
        BuildGift(canvas, rewardPanel);
    }

    /// <summary>The "video not ready" / "no network" notice.</summary>
    static GameObject Warning(Transform canvas)
    {
        // The root stays active while WarningBg, which holds both messages, starts hidden;
        // AdUnLoadWarningCon is given moveType UP.
        var warning = UI("AdUnLoadWarning", canvas);
        var warningBg = UI("WarningBg", warning.transform, active: false);
        var adUnloadText = Text("AdUnloadText", warningBg.transform, "Video not ready, try again later");
        var netText = Text("NetText", warningBg.transform, "No network connection");
        Add<AdUnLoadWarningCon>(warning, ("warningBg", warningBg), ("adUnloadText", adUnloadText.gameObject),
            ("netText", netText.gameObject), ("moveType", AdUnLoadWarningCon.MoveType.UP));
        return warning;
    }

    /// <summary>
    /// The store. In a game scene (<paramref name="wakeInGame"/>) it is held active when the scene loads, so it wakes and
    /// StoreController.self is this scene's store when the stage bonus pays, and it hides once the scene has loaded;
    /// at Home, HomePageController wakes it.
    /// </summary>
    static StoreController BuildStore(Transform canvas, GameObject rewardPanel, bool wakeInGame = false)
    {
        // At Home wakeInGame is false, so the store starts inactive and no sceneLoaded handler is
        // added.
        var go = UI("Store", canvas, active: wakeInGame);
        if (wakeInGame)
        {
            // The handler unsubscribes before hiding, so it runs once, on the first sceneLoaded
            // after the store is built. The local function captures go, so each build hides its
            // own store.
            void Hide(Scene s, LoadSceneMode m)
            {
                SceneManager.sceneLoaded -= Hide;
                go.SetActive(false);
            }
            // Subscribed while the scene is still being built, so the store stays active until
            // sceneLoaded is raised for the load.
            SceneManager.sceneLoaded += Hide;
        }
        var store = go.AddComponent<StoreController>();
        var starInfo = UI("StarInfo", go.transform);
        starInfo.AddComponent<StarInfoStoreComtroller>();
        Text("StarNum", starInfo.transform).gameObject.AddComponent<StarNumberController>();

        // The items fly in from the sides; the free-video one shows its video button when the native bridge has videos.
        var items = UI("Items", go.transform);
        var videoPop = UI("VideoPop", go.transform, active: false);
        // FreeStars only opens the video pop. Its child AdsView calls VideoStarClick directly and
        // is handed to the store as adsView.
        var freeStars = Button("FreeStars", items.transform, () => videoPop.SetActive(true), "25 free stars");
        var adsView = Button("AdsView", freeStars.transform, store.VideoStarClick, "Watch a video: +25").gameObject;
        Button("Pack120", items.transform, store.Buy120Star, "120 stars");
        Button("Pack660", items.transform, store.Buy660Star, "660 stars");
        Button("Pack1440", items.transform, store.Buy1440Star, "1440 stars");
        Button("Pack3120", items.transform, store.Buy3120Star, "3120 stars");
        Button("RemoveAds", items.transform, store.BuyRemoveAd, "Remove ads");
        Button("RestoreButton", go.transform, store.RestoreBtnClick, "Restore purchases");
        Button("CloseButton", go.transform, store.OnCloseBtnClick, "Close");

        // The store gets this same object as adPop, and the StoreRestorePopController on it
        // handles its OK button.
        var adPop = UI("AdRemovedPop", go.transform, active: false);
        Text("Message", adPop.transform, "Ads removed");
        var restorePop = adPop.AddComponent<StoreRestorePopController>();
        Button("KnowButton", adPop.transform, restorePop.OnKnowBtnClick, "OK");

        Set(store, "items", items);
        Set(store, "adsView", adsView);
        Set(store, "adPop", adPop);
        Set(store, "StoreVideoPop", videoPop);
        // Relies on Warning having built AdUnLoadWarning earlier in the same scene; the store gets
        // that root, not WarningBg.
        Set(store, "warningBg", Named("AdUnLoadWarning"));
        Set(store, "openStorePage", StoreController.OpenStorePage.HOME);
        Set(store, "rewardStarPanel", rewardPanel);

        // The pop offers 25 stars for a rewarded video.
        var bg = UI("Bg", videoPop.transform);
        Text("Message", bg.transform, "Watch a video for 25 stars");
        // storeController links back to the store created above.
        var pop = Add<StoreVideoPopController>(videoPop, ("Bg", bg), ("storeController", store));
        Button("ReceiveButton", bg.transform, pop.OnReciveStarBtnClick, "Watch");
        Button("CloseButton", bg.transform, pop.OnCloseBtnClick, "Close");
        return store;
    }

    static void BuildSPOffer(Transform canvas, GameObject rewardPanel)
    {
        // Built inactive; HomeMain hands it to HomePageController as SPOffer.
        var go = UI("SPOffer", canvas, active: false);
        var panel = UI("Panel", go.transform);
        var shine = UI("SineShine", panel.transform);
        shine.AddComponent<Image>();
        // The countdown, base stars, bonus stars, percent and price labels all start empty.
        var offer = Add<SPOfferController>(go,
            ("timeCntDown", Text("Countdown", panel.transform)), ("baseAmount", Text("Stars", panel.transform)),
            ("plusAmount", Text("BonusStars", panel.transform)), ("plusPercent", Text("Percent", panel.transform)),
            ("price", Text("Price", panel.transform)), ("sineShine", shine), ("rewardStarPanel", rewardPanel));
        Button("BuyButton", panel.transform, offer.OnPurchaseBtnClick, "Buy");
        Button("CloseButton", panel.transform, offer.OnCloseBtnClick, "Close");
    }

    static DailyCheckController BuildDailyCheck(Transform canvas, GameObject rewardPanel, GameObject warning)
    {
        // Built inactive; HomeMain hands it to HomePageController as signPanel.
        var go = UI("DailyCheck", canvas, active: false);
        var daily = go.AddComponent<DailyCheckController>();
        var panel = UI("Panel", go.transform);
        panel.AddComponent<Image>();
        Text("Title", panel.transform, "Daily sign-in");
        var days = UI("Days", panel.transform);
        // Seven day entries indexed from zero: items[0] is Day1, items[6] is Day7.
        var items = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            // Each day holds three state groups, Today (with glow and star text), Signed and
            // Later, given to SignItemDayCon as curr_sign_img, have_sign_img and not_sign_img.
            var day = UI("Day" + (i + 1), days.transform);
            var today = UI("Today", day.transform);
            UI("Glow", today.transform).AddComponent<Image>();
            Text("Stars", today.transform);
            var done = UI("Signed", day.transform);
            Text("Check", done.transform, "signed");
            var later = UI("Later", day.transform);
            Text("Stars", later.transform);
            Add<SignItemDayCon>(day, ("curr_sign_img", today), ("have_sign_img", done), ("not_sign_img", later));
            items[i] = day;
        }
        var receive = Button("ReceiveButton", panel.transform, daily.OnReceiveStarBtnClick, "Claim");
        var single = Button("DoubleButton", panel.transform, daily.OnGetSingleBtnClick, "Claim x2");
        var video = Button("VideoButton", panel.transform, daily.OnVideoDoubleBtnClick, "Video: x4");
        // AdsView holds a second pair of claim buttons. Only VideoButtonVI of that pair is kept in
        // a field, while adsView itself is handed over whole.
        var adsView = UI("AdsView", panel.transform);
        Button("DoubleButtonVI", adsView.transform, daily.OnVideoDoubleBtnClick_1, "Claim x2");
        var videoVI = Button("VideoButtonVI", adsView.transform, daily.OnVideoDoubleBtnClick_2, "Video: x4");
        var close = Button("CloseButton", panel.transform, daily.OnCloseBtnClick, "Close");

        // The array is passed in day order, so an index is the day number minus one.
        Set(daily, "item", items);
        Set(daily, "elementItem", panel);
        Set(daily, "receiveStarBtn", receive);
        Set(daily, "getSingleBtn", single);
        Set(daily, "videoDoubleBtn", video);
        Set(daily, "videoDoubleBtnVI", videoVI);
        Set(daily, "adsView", adsView);
        Set(daily, "closeBtn", close);
        Set(daily, "rewardStarPanel", rewardPanel);
        // The warning root built by Warning, passed directly rather than found with Named.
        Set(daily, "adwarning", warning);
        return daily;
    }

    static void BuildGift(Transform canvas, GameObject rewardPanel)
    {
        // The popup: three shaking boxes, one opens with 10/15/20 stars, a video doubles them.
        var popup = UI("GiftStepOne", canvas, active: false);
        // Added first so its methods can be bound to the buttons below.
        var step = popup.AddComponent<GiftStepOneController>();
        var panel = UI("Panel", popup.transform);
        // Both titles are built visible and handed over as stepOneTitle and stepTwoTitle.
        var stepOne = Text("StepOneTitle", panel.transform, "Pick a gift");
        var stepTwo = Text("StepTwoTitle", panel.transform, "Your gift");
        var slots = UI("Slots", panel.transform);
        // Three slot positions, Slot1 to Slot3, passed as giftPosList; EndBoxPos is a separate
        // target under Boxes.
        var slotList = new Transform[3];
        for (int i = 0; i < 3; i++) slotList[i] = UI("Slot" + (i + 1), slots.transform).transform;
        var boxes = UI("Boxes", panel.transform);
        var endBoxPos = UI("EndBoxPos", boxes.transform);

        // A parentless box template with its own Button, lid and star text, made into giftPrefab.
        var box = UI("GiftBox", null);
        box.AddComponent<Image>();
        box.AddComponent<Button>();
        UI("Lid", box.transform).AddComponent<Image>();
        Text("Stars", box.transform);

        // desc and AdsDesp carry the same message: desc is a bare text, while AdsDesp adds the
        // "No, thanks" button.
        var desc = Text("Desc", panel.transform, "Watch a video to double your stars").gameObject;
        var adsDesp = UI("AdsDesp", panel.transform);
        Text("Message", adsDesp.transform, "Watch a video to double your stars");
        Button("NoThanksButton", adsDesp.transform, step.OnnoAdsClick, "No, thanks");
        // SeeAdButton and SeeAdButtonVI share OnSeeRewardAdBtnClick; only the second sits under
        // AdsView.
        var seeAd = Button("SeeAdButton", panel.transform, step.OnSeeRewardAdBtnClick, "Double it");
        var adsView = UI("AdsView", panel.transform);
        var seeAdVI = Button("SeeAdButtonVI", adsView.transform, step.OnSeeRewardAdBtnClick, "Video: double it");
        var close = Button("CloseButton", panel.transform, step.OnCloseBtnClick, "Collect");

        Set(step, "adsView", adsView);
        Set(step, "desc", desc);
        Set(step, "giftPrefab", Prefab(box));
        Set(step, "giftPosList", slotList);
        Set(step, "endBoxPos", endBoxPos.transform);
        Set(step, "rewardStarPanel", rewardPanel);
        Set(step, "seeAdBtn", seeAd);
        Set(step, "seeAdBtnVI", seeAdVI);
        Set(step, "stepOneTitle", stepOne);
        Set(step, "stepTwoTitle", stepTwo);
        Set(step, "adsDesp", adsDesp);
        Set(step, "signBg", panel);
        Set(step, "closeBtn", close);

        // The gift box on the home screen: ready (box shaking, dot) or waiting (layer with countdown and fill).
        var gift = UI("Gift", canvas);
        gift.AddComponent<Image>();
        var giftBtn = gift.AddComponent<Button>();
        var giftBox = UI("Box", gift.transform);
        giftBox.AddComponent<Animator>();
        var point = UI("Point", gift.transform, active: false);
        point.AddComponent<Image>();
        var layer = UI("Layer", gift.transform, active: false);
        var fill = UI("CountdownFill", layer.transform).AddComponent<Image>();
        // The Filled type is what lets an Image show a partial fill through fillAmount, here the
        // countdown.
        fill.type = Image.Type.Filled;
        var countdown = Text("Countdown", layer.transform);
        var left = Text("GiftsLeft", gift.transform);
        // Kept in a static field so LinkHomeRewards can hand it the HomePageController once that
        // exists. Its Gift field is the popup built above.
        giftController = Add<GiftController>(gift, ("box", giftBox), ("cntdown", countdown), ("layer", layer), ("point", point),
            ("Gift", popup), ("cutDownImg", fill), ("effectNum", left));
        // The Button was created bare on the gift root, so its click is added once the controller
        // exists.
        giftBtn.onClick.AddListener(giftController.OnGiftButtonClick);
    }

    /// <summary>
    /// These static fields carry objects from HomeRewards to LinkHomeRewards; each Home build
    /// overwrites them.
    /// </summary>
    static Button addStarsButton, storeButton, spOfferButton;
    static GiftController giftController;

    /// <summary>
    /// Runs after HomeMain, so HomePage and its HomePageController exist; all three listeners and
    /// the gift link need that controller.
    /// </summary>
    static partial void LinkHomeRewards()
    {
        var homePage = Named("HomePage").GetComponent<HomePageController>();
        addStarsButton.onClick.AddListener(homePage.OnStarStoreBtnClick);
        storeButton.onClick.AddListener(homePage.OnStoreBtnClick);
        spOfferButton.onClick.AddListener(homePage.OnSPOfferBtnClick);
        // The gift controller gets the page through a field, not through a click.
        Set(giftController, "homePageController", homePage);
    }
}
