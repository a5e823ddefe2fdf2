/*
 * Runs the home screen's remove-ads purchase. A click buys the "removead" product, unless ads are
 * already removed, in which case adPop is shown instead. While the object is enabled, it listens
 * to InAppPurchasing's completion and failure events. On completion it unpacks the nested receipt
 * JSON (receipt, then Payload, then json), copies selected fields into three dictionaries for
 * separate log calls, and removes ads only for "removead". On failure it logs the result, then
 * either shows a native alert or, for a duplicate transaction, treats the ads as already bought.
 */
using EasyMobile;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class HomeNoAdController : MonoBehaviour
{
    [SerializeField]
    private GameObject adPop;

    /// <summary>
    /// Makes sure the mobile runtime is initialized before any purchase call; Init is skipped if it
    /// has already run.
    /// </summary>
    public void Awake()
    {
        if (!RuntimeManager.IsInitialized())
            RuntimeManager.Init();
    }

    public void OnEnable()
    {
        // These handlers fire for every product bought through InAppPurchasing, which is why both
        // handlers check product.Name; OnDisable removes them so nothing is handled while the
        // object is disabled.
        InAppPurchasing.PurchaseCompletedWithProduct += PurchaseCompleted;
        InAppPurchasing.PurchaseFailedWithReason += purchaseFailed;
    }

    public void HomeNoADBtnClick()
    {
        // Already owned: show the popup rather than starting a second purchase.
        if (WWGMADManager.Instance.AdRemoved)
        {
            adPop.SetActive(true);
            return;
        }
        MusicController.PlaySoundByName("button");
        ApplicationModel.InAppPurchaseClick = true;
        InAppPurchasing.Purchase("removead");
        StatisticsController.Instance.LogEvent("home_no_ads_click");
    }

    /// <summary>
    /// Turns the store receipt into log parameters. Fields found in the inner json go into all
    /// three dictionaries, and transactionID goes into lt and ltm. The purchase token is logged
    /// through ltm and the signature through ltm1. The overall result is always logged through lt
    /// before the product name decides whether ads are removed.
    /// </summary>
    public void PurchaseCompleted(IAPProduct product, UnityEngine.Purchasing.Product productinfo)
    {
        string receipt = productinfo.receipt;
        string transactionID = productinfo.transactionID;
        UnityEngine.Purchasing.ProductDefinition definition = productinfo.definition;

        // lt goes to HomeNoAdPurchaseResult, ltm to StorePurchaseSuccessPurchaseToken, and ltm1 to
        // StorePurchaseSuccessSignature; only lt gets the prefixed transactionID and purchaseTime
        // values.
        Dictionary<string, string> lt = new Dictionary<string, string>();
        Dictionary<string, object> ltm = new Dictionary<string, object>();
        Dictionary<string, object> ltm1 = new Dictionary<string, object>();

        // A null transactionID simply leaves that key out of lt and ltm.
        if (transactionID != null)
        {
            lt["transactionID"] = "ALVIVIK_" + transactionID;
            ltm["transactionID"] = transactionID;
        }

        // The receipt's "Payload" value is itself a JSON string, and its "json" value is a further
        // JSON string, so each layer is deserialized separately; every key is checked before it is
        // read.
        var jsonObj = JsonConvert.DeserializeObject<Dictionary<string, string>>(receipt);
        if (jsonObj.ContainsKey("Payload"))
        {
            string Payload = jsonObj["Payload"];
            var jsonObj1 = JsonConvert.DeserializeObject<Dictionary<string, string>>(Payload);
            if (jsonObj1.ContainsKey("json"))
            {
                string json = jsonObj1["json"];
                var jsonObj2 = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                if (jsonObj2.ContainsKey("productId"))
                {
                    string productId = jsonObj2["productId"];
                    ltm["productId"] = productId;
                    lt["productId"] = productId;
                    ltm1["productId"] = productId;
                }
                if (jsonObj2.ContainsKey("purchaseTime"))
                {
                    string purchaseTime = jsonObj2["purchaseTime"];
                    ltm["purchaseTime"] = purchaseTime;
                    lt["purchaseTime"] = "ALVIVIK_" + purchaseTime;
                    ltm1["purchaseTime"] = purchaseTime;
                }
                if (jsonObj2.ContainsKey("purchaseState"))
                {
                    string purchaseState = jsonObj2["purchaseState"];
                    ltm["purchaseState"] = purchaseState;
                    lt["purchaseState"] = purchaseState;
                    ltm1["purchaseState"] = purchaseState;
                }

                //存储purchaseToken,每50个字符穿插在参数中
                if (jsonObj2.ContainsKey("purchaseToken"))
                {
                    string purchaseToken = jsonObj2["purchaseToken"];

                    //purchaseToken可能特别长，每50个字符作为一个新参数，添加至Firebase的参数中
                    int purchaseTokenLength = purchaseToken.Length;
                    // Splits long tokens into 50-character keys. count = ceil(length / 50); for a
                    // 120-character token, count = 3, giving purchaseToken_0 (chars 0–49),
                    // purchaseToken_1 (50–99) and purchaseToken_2 (100–119). Tokens of 50
                    // characters or fewer keep the single key "purchaseToken".
                    if (purchaseTokenLength > 50)
                    {
                        int count = (int)(Mathf.Ceil(purchaseTokenLength / 50f));
                        for (int i = 0; i < count; i++)
                        {
                            // Every chunk except the last takes exactly 50 characters; the last
                            // one takes the remainder, so Substring never reads past the end when
                            // the length isn't a multiple of 50.
                            if (i < count - 1)
                            {
                                string obj = purchaseToken.Substring(i * 50, 50);
                                ltm["purchaseToken_" + i] = obj;
                                DebugUtils.DebugLog("store purse complete purchaseToken" + i + "==" + obj);
                            }
                            else
                            {
                                string obj = purchaseToken.Substring(i * 50);
                                ltm["purchaseToken_" + i] = obj;
                                DebugUtils.DebugLog("store purse complete purchaseToken" + i + "==" + obj);
                            }
                        }
                    }
                    else
                    {
                        ltm["purchaseToken"] = purchaseToken;
                    }
                    // Sent only when a purchaseToken was found, so a receipt without one produces
                    // no token log.
                    LogController.StorePurchaseSuccessPurchaseToken(product.Name, product.Price, ltm);
                }
            }

            //存储signature,每50个字符穿插在参数中
            if (jsonObj1.ContainsKey("signature"))
            {
                // "signature" sits beside "json" in the Payload, so it is handled even when "json"
                // is absent; it uses the same 50-character chunking, writing keys signature_0,
                // signature_1 and so on into ltm1.
                string signature = jsonObj1["signature"];
                //signature可能特别长，每50个字符作为一个新参数，添加至Firebase的参数中
                int length = signature.Length;
                if (length > 50)
                {
                    int count = (int)(Mathf.Ceil(length / 50f));
                    for (int i = 0; i < count; i++)
                    {
                        if (i < count - 1)
                        {
                            string obj = signature.Substring(i * 50, 50);
                            ltm1["signature_" + i] = obj;
                            DebugUtils.DebugLog("store purse complete signature_" + i + "==" + obj);
                        }
                        else
                        {
                            string obj = signature.Substring(i * 50);
                            ltm1["signature_" + i] = obj;
                            DebugUtils.DebugLog("store purse complete" + i + "==" + obj);
                        }
                    }
                }
                else
                {
                    ltm1["signature"] = signature;
                }
                LogController.StorePurchaseSuccessSignature(product.Name, product.Price, ltm1);

            }
        }
        
        // Logged as "success" for every completed product, carrying whatever fields were
        // collected, even when the receipt had no Payload.
        LogController.HomeNoAdPurchaseResult(product.Name, product.Price, "success", lt);

        // Only the remove-ads product removes ads; any other product stops here after logging.
        if (product.Name != "removead") return;
        WWGMADManager.Instance.HideBanner();
        WWGMADManager.Instance.RemoveAds();
    }

    public void OnDisable()
    {
        InAppPurchasing.PurchaseFailedWithReason -= purchaseFailed;
        InAppPurchasing.PurchaseCompletedWithProduct -= PurchaseCompleted;
    }

    /// <summary>
    /// Every failed product is logged as "fail", but only "removead" gets an alert or any other
    /// reaction.
    /// </summary>
    public void purchaseFailed(IAPProduct product, UnityEngine.Purchasing.PurchaseFailureReason purchaseFailureReason)
    {
        LogController.HomeNoAdPurchaseResult(product.Name, product.Price, "fail");
        if (product.Name == "removead")
        {
            switch (purchaseFailureReason)
            {
                // Each alert case also sets InAppIngoreFocus alongside its native alert.
                case UnityEngine.Purchasing.PurchaseFailureReason.PurchasingUnavailable:
                    NativeUI.Alert("Notice", "Purchasing Unavailable");
                    ApplicationModel.InAppIngoreFocus = true;
                    break;
                case UnityEngine.Purchasing.PurchaseFailureReason.ExistingPurchasePending:
                    NativeUI.Alert("Notice", "Existing Purchase Pending");
                    ApplicationModel.InAppIngoreFocus = true;
                    break;
                case UnityEngine.Purchasing.PurchaseFailureReason.ProductUnavailable:
                    NativeUI.Alert("Notice", "Product Unavailable");
                    ApplicationModel.InAppIngoreFocus = true;
                    break;
                case UnityEngine.Purchasing.PurchaseFailureReason.SignatureInvalid:
                    NativeUI.Alert("Notice", "Signature Invalid");
                    ApplicationModel.InAppIngoreFocus = true;
                    break;
                // A duplicate transaction is treated as proof of ownership: ads are removed and
                // the same popup as in HomeNoADBtnClick is shown, with no alert.
                case UnityEngine.Purchasing.PurchaseFailureReason.DuplicateTransaction:
                    WWGMADManager.Instance.HideBanner();
                    WWGMADManager.Instance.RemoveAds();
                    adPop.SetActive(true);
                    break;
                case UnityEngine.Purchasing.PurchaseFailureReason.Unknown:
                    NativeUI.Alert("Notice", "Unknown Error");
                    ApplicationModel.InAppIngoreFocus = true;
                    break;
                // Other reasons, such as UserCancelled or PaymentDeclined, get nothing beyond the
                // log call above.
                default:
                    break;
            }
        }
    }
}
