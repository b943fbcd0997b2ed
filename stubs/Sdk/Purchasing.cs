// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store. Initialize answers OnInitialized,
// on a later frame, with the products the builder holds, none bought unless the store already
// owns them; every purchase is declined (OnPurchaseFailed) unless a test's own call has set
// approvePurchases, in which case ProcessPurchase gets the product with a Google Play style receipt.
// Apple's RestoreTransactions re-delivers what the store owns and reports whether there was any.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Consumable, which Unity IAP also defines, is missing from this stub, so only the two types
    /// here can be added.
    /// </summary>
    public enum ProductType { NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition d) { definition = d; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get; internal set; } = true;
        public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Only a test's own call sets this; the store declines every purchase otherwise.</summary>
        public static bool approvePurchases;
        /// <summary>The store's price list (product id to price and currency); unlisted products cost 0.</summary>
        public static readonly Dictionary<string, (decimal price, string currency)> prices = new Dictionary<string, (decimal, string)>();
        /// <summary>What the store has sold, product id to receipt; it survives a restart of the game.</summary>
        public static readonly Dictionary<string, string> owned = new Dictionary<string, string>();
        public static readonly List<string> declined = new List<string>();

        /// <summary>A fresh store: nothing owned, nothing priced, purchases declined.</summary>
        public static void ResetStore()
        {
            approvePurchases = false;
            prices.Clear(); owned.Clear(); declined.Clear();
        }

        /// <summary>
        /// In this stub OnInitialized always comes, on the next frame, and OnInitializeFailed is
        /// never called, unlike Unity IAP, which reports failures such as an unavailable store or
        /// no products; the failure reason enum here has no members.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products.Select(d => new Product(d)).ToArray());
            Action<float> once = null;
            once = _ =>
            {
                Engine.tickers.Remove(once);
                listener.OnInitialized(store, store);
            };
            Engine.tickers.Add(once);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }

            public Store(IStoreListener listener, Product[] all)
            {
                this.listener = listener;
                products = new ProductCollection(all);
                var currency = CultureInfo.CurrentCulture.IsNeutralCulture || CultureInfo.CurrentCulture.Equals(CultureInfo.InvariantCulture)
                    ? "USD" : new RegionInfo(CultureInfo.CurrentCulture.Name).ISOCurrencySymbol;
                foreach (var p in all)
                {
                    var price = prices.TryGetValue(p.definition.id, out var listed) ? listed : (0m, currency);
                    p.metadata.localizedPrice = price.Item1;
                    p.metadata.isoCurrencyCode = price.Item2;
                    owned.TryGetValue(p.definition.id, out var receipt);
                    p.receipt = receipt;
                }
            }

            public void InitiatePurchase(Product product)
            {
                // In this stub nothing is shown to the player: a purchase fails at once unless
                // approvePurchases is set, whereas Unity IAP opens the store's purchase dialog.
                if (!approvePurchases)
                {
                    declined.Add(product.definition.id);
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = owned[product.definition.id] = Receipt(product);
                // The result of ProcessPurchase is ignored in this stub; in Unity IAP a Pending
                // result keeps the purchase open and delivers it again at the next start until it
                // is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            static string Receipt(Product p)
            {
                var purchase = JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    ["orderId"] = "GPA." + Guid.NewGuid().ToString("N"),
                    ["packageName"] = Application.identifier,
                    ["productId"] = p.definition.id,
                    ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    ["purchaseState"] = 0,
                    ["purchaseToken"] = Guid.NewGuid().ToString("N"),
                    ["autoRenewing"] = p.definition.type == ProductType.Subscription,
                });
                var payload = JsonSerializer.Serialize(new Dictionary<string, string> { ["json"] = purchase, ["signature"] = "" });
                return JsonSerializer.Serialize(new Dictionary<string, string>
                {
                    ["Store"] = "GooglePlay", ["TransactionID"] = Guid.NewGuid().ToString("N"), ["Payload"] = payload,
                });
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            public void RestoreTransactions(Action<bool> callback)
            {
                foreach (var p in products.all.Where(p => owned.ContainsKey(p.definition.id)))
                {
                    p.receipt = owned[p.definition.id];
                    listener.ProcessPurchase(new PurchaseEventArgs(p));
                }
                callback(products.all.Any(p => owned.ContainsKey(p.definition.id)));
            }
        }
    }
}
