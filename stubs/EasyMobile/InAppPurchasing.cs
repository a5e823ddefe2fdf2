// Stand-in for Easy Mobile's InAppPurchasing and IAPProduct (EasyMobile): billing answers unpaid, so every purchase and restore fails unless a test's own call lets the next purchase succeed.
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace EasyMobile
{
    public enum IAPProductType { Consumable, NonConsumable, Subscription }

    /// <summary>A product of the catalogue, named as the game names it; no price is known here.</summary>
    public class IAPProduct
    {
        internal IAPProduct(string name)
        {
            Name = name;
            Id = name;
            Type = IAPProductType.Consumable;
            Price = string.Empty;
            Description = string.Empty;
        }

        public string Name { get; private set; }
        public string Id { get; private set; }
        public IAPProductType Type { get; private set; }
        public string Price { get; private set; }
        public string Description { get; private set; }
    }

    public static class InAppPurchasing
    {
        const PurchaseFailureReason UnpaidReason = PurchaseFailureReason.PurchasingUnavailable;

        static bool succeedNext;
        static string nextReceipt;
        static int transactions;

        public static event Action<IAPProduct> PurchaseCompleted;
        public static event Action<IAPProduct, Product> PurchaseCompletedWithProduct;
        public static event Action<IAPProduct> PurchaseFailed;
        public static event Action<IAPProduct, PurchaseFailureReason> PurchaseFailedWithReason;
#pragma warning disable CS0414 // nothing was ever bought here, so a restore never completes
        public static event Action RestoreCompleted;
#pragma warning restore CS0414
        public static event Action RestoreFailed;
        public static event Action<PurchaseFailureReason> RestoreFailedWithReason;

        static InAppPurchasing()
        {
            Engine.OnReset += () =>
            {
                succeedNext = false; nextReceipt = null; transactions = 0;
                PurchaseCompleted = null; PurchaseCompletedWithProduct = null;
                PurchaseFailed = null; PurchaseFailedWithReason = null;
                RestoreCompleted = null; RestoreFailed = null; RestoreFailedWithReason = null;
            };
        }

        // ---- test hooks (the game never calls these) ----
        /// <summary>
        /// Test hook: the next Purchase succeeds (raises PurchaseCompleted and PurchaseCompletedWithProduct)
        /// with this receipt ("{}" by default; the game parses it as JSON).
        /// </summary>
        public static void SimulateNextPurchaseSuccess(string receipt = "{}")
        {
            succeedNext = true;
            nextReceipt = receipt;
        }

        // ---- the library's API ----
        /// <summary>Buys the product with that name; the answer comes on the next frame through the events.</summary>
        public static void Purchase(string productName)
        {
            var product = new IAPProduct(productName);
            Debug.Log("[iap] purchase " + productName);
            if (succeedNext)
            {
                string receipt = nextReceipt;
                succeedNext = false;
                nextReceipt = null;
                transactions++;
                var info = new Product(new ProductDefinition(product.Id, product.Id, ProductType.Consumable),
                    new ProductMetadata(product.Price, product.Name, product.Description, string.Empty, 0m),
                    receipt, "SIMULATED." + transactions);
                Engine.After(0f, () =>
                {
                    Debug.Log("[iap] purchase completed " + productName);
                    PurchaseCompleted?.Invoke(product);
                    PurchaseCompletedWithProduct?.Invoke(product, info);
                });
                return;
            }
            PurchaseFailureReason reason = UnpaidReason;
            Engine.After(0f, () =>
            {
                Debug.Log("[iap] purchase failed " + productName + " (" + reason + ")");
                PurchaseFailed?.Invoke(product);
                PurchaseFailedWithReason?.Invoke(product, reason);
            });
        }

        /// <summary>Nothing was ever bought here: the restore fails on the next frame.</summary>
        public static void RestorePurchases()
        {
            Debug.Log("[iap] restore purchases");
            Engine.After(0f, () =>
            {
                Debug.Log("[iap] restore failed (" + UnpaidReason + ")");
                RestoreFailed?.Invoke();
                RestoreFailedWithReason?.Invoke(UnpaidReason);
            });
        }
    }
}
