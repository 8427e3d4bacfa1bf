// Stand-in for UnityEngine.Purchasing (Unity IAP): a store that knows the products the game configures and answers unpaid; only a test's own call (TestStore) can complete a purchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    /// <summary>A product's id in each store.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) _byStore[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => _byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    /// <summary>What the store says of a product; the stand-in store has no price list, so the texts are empty and the price 0.</summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get; } = string.Empty;
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; } = string.Empty;
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get; internal set; } = true;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        private readonly Product[] _products;
        internal ProductCollection(IEnumerable<Product> products) { _products = products.ToArray(); }

        public Product[] all => _products;
        public Product WithID(string id) => _products.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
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

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => _instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            var storeId = storeIDs?.FirstOrDefault().Value ?? id;
            products.Add(new ProductDefinition(id, string.IsNullOrEmpty(storeId) ? id : storeId, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Starts the stand-in store with the configured products and tells the listener it is ready.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log($"[Purchasing] Initialize with {builder.products.Count} products");
            var store = new TestStore(listener, builder.products.Select(d => new Product(d)));
            TestStore.Current = store;
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The stand-in store. A purchase it is asked for waits one frame and is then declined (PaymentDeclined):
    /// nothing is paid here. Only a test may settle it as paid, by calling CompletePendingPurchase before then;
    /// the game never calls it.
    /// </summary>
    public sealed class TestStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal static TestStore Current;
        private static readonly HashSet<string> _issued = new HashSet<string>();

        private readonly IStoreListener _listener;
        private Product _pending;

        internal TestStore(IStoreListener listener, IEnumerable<Product> products)
        {
            _listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            Debug.Log("[Purchasing] InitiatePurchase " + product?.definition.id);
            if (product == null || !product.availableToPurchase)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (_pending != null)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                return;
            }
            _pending = product;
            FrameLoop.Updated += DeclinePending;
        }

        private void DeclinePending()
        {
            FrameLoop.Updated -= DeclinePending;
            var product = _pending;
            if (product == null) return;
            _pending = null;
            Debug.Log("[Purchasing] declined " + product.definition.id);
            _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

        /// <summary>Nothing was ever bought here, so nothing is restored.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[Purchasing] RestoreTransactions");
            callback?.Invoke(true);
        }

        /// <summary>
        /// FOR TESTS ONLY: settles the purchase the game is waiting on as paid, with a receipt of this store,
        /// and hands it to the game's ProcessPurchase (or with the receipt given, one this store did not issue).
        /// Returns false when no purchase is pending.
        /// </summary>
        public static bool CompletePendingPurchase(string receipt = null)
        {
            var store = Current;
            var product = store?._pending;
            if (product == null) return false;
            FrameLoop.Updated -= store.DeclinePending;
            store._pending = null;
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = receipt ?? "{\"Store\":\"TestStore\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.storeSpecificId + "\"}";
            if (receipt == null) _issued.Add(product.transactionID);
            store._listener.ProcessPurchase(new PurchaseEventArgs(product));
            return true;
        }

        /// <summary>Whether this store issued the transaction (what the receipt validator checks).</summary>
        internal static bool Issued(string transactionId) => transactionId != null && _issued.Contains(transactionId);
    }
}
