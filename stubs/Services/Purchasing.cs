// Stand-in for Unity IAP (billing service not available here): the store answers unpaid unless a test marks a product paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    // The stand-in store's state; tests steer it.
    public static class StandInStore
    {
        internal static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        internal static readonly HashSet<string> paid = new HashSet<string>();
        public static void SetPrice(string productId, string localizedPrice) => prices[productId] = localizedPrice;
        // The next purchase of this product goes through (once).
        public static void MarkPaid(string productId) => paid.Add(productId);
        public static void Reset() { prices.Clear(); paid.Clear(); }
    }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// Both module arguments are ignored here, whereas in Unity IAP they supply the stores that
        /// the builder configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }
    public class ProductMetadata { public string localizedPriceString { get; internal set; } }
    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }
    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }
    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            var c = new Controller(listener);
            foreach (var d in builder.products)
            {
                StandInStore.prices.TryGetValue(d.id, out var price);
                // Every product is marked available and priced from StandInStore, or given an
                // empty price, whereas Unity IAP takes both from the store's catalogue.
                c.products.all.Add(new Product { definition = d, availableToPurchase = true, metadata = new ProductMetadata { localizedPriceString = price ?? "" } });
            }
            listener.OnInitialized(c, c);
        }

        class Controller : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public Controller(IStoreListener listener) { this.listener = listener; }
            /// <summary>
            /// Answers at once, inside this call, and ignores what ProcessPurchase returns, whereas
            /// Unity IAP answers later from the store and keeps redelivering a purchase left
            /// Pending.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                if (product == null || !products.all.Contains(product)) listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                else if (StandInStore.paid.Remove(product.definition.id)) listener.ProcessPurchase(new PurchaseEventArgs(product));
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;
            /// <summary>
            /// Reports success at once, whereas Unity IAP asks the App Store and replays restored
            /// purchases through ProcessPurchase.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true); // nothing was bought before
        }
    }
}
