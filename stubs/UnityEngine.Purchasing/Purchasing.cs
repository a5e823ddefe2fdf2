// Stand-in for Unity IAP (UnityEngine.Purchasing): the product types the game reads after a purchase and the failure reasons.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    /// <summary>A payout attached to a product definition (none here).</summary>
    public class PayoutDefinition
    {
        public string subtype { get; set; } = string.Empty;
        public double quantity { get; set; }
        public string data { get; set; } = string.Empty;
    }

    public class ProductDefinition
    {
        readonly List<PayoutDefinition> payoutList;

        public ProductDefinition(string id, string storeSpecificId, ProductType type, bool enabled = true, IEnumerable<PayoutDefinition> payouts = null)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
            this.enabled = enabled;
            payoutList = payouts == null ? new List<PayoutDefinition>() : payouts.ToList();
        }

        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public bool enabled { get; private set; }
        public IEnumerable<PayoutDefinition> payouts => payoutList;
        public PayoutDefinition payout => payoutList.Count > 0 ? payoutList[0] : null;
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public ProductMetadata() : this(string.Empty, string.Empty, string.Empty, string.Empty, 0m) { }

        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    /// <summary>A store product; only the billing stand-in makes one (after a purchase a test let succeed).</summary>
    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, string receipt, string transactionID)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.receipt = receipt;
            this.transactionID = transactionID;
            // Every product made here counts as available. In Unity IAP the store's product query
            // sets this flag.
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
    }
}
