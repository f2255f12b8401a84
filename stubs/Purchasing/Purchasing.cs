// Stand-in for the engine's in-app purchase API (types): the module, builder, product and listener types the shop scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum FakeStoreUIMode
    {
        StandardUser
    }

    public enum AndroidStore
    {
        AmazonAppStore,
        GooglePlay
    }

    /// <summary>
    /// NonConsumable is the only value here. The library's enum also has Consumable and
    /// Subscription.
    /// </summary>
    public enum ProductType
    {
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public FakeStoreUIMode useFakeStoreUIMode { get; set; }

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    /// <summary>Store-specific ids of one product: { storeSpecificId, storeName } pairs.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();

        public void Add(string id, string store)
        {
            ids.Add(new KeyValuePair<string, string>(id, store));
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The module argument is ignored.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// Only the id is kept. The product type and store ids are dropped, while the library's
        /// builder records both with the product definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }

        internal ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class ProductMetadata
    {
        private readonly string productId;

        internal ProductMetadata(string productId)
        {
            this.productId = productId;
        }

        /// <summary>"" (no price) unless a test has set one with StoreTestControl.SetPrice.</summary>
        public string localizedPriceString
        {
            get { return StoreTestControl.PriceOf(productId); }
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product item, PurchaseFailureReason r);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : class;
    }

    public interface IAppleExtensions
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        void RestoreTransactions(Action<bool> callback);
    }
}
