// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that lists its products and refuses every purchase; not the real SDK.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance()
        {
            if (instance == null) instance = new StandardPurchasingModule();
            return instance;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Only the price string is carried here. Unity's ProductMetadata also gives the localized
        /// title, description, numeric price and currency code.
        /// </summary>
        public string localizedPriceString { get; private set; }
        public ProductMetadata(string priceString) { localizedPriceString = priceString; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }
        public ProductCollection(Product[] all) { this.all = all; }
        public Product WithID(string id)
        {
            foreach (Product p in all) if (p.definition.id == id) return p;
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        /// <summary>Public here so a test can report a purchase itself; the store never does.</summary>
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder() { }

        /// <summary>
        /// The modules are ignored here and the builder only collects product definitions. Unity's
        /// builder takes its store configuration from the modules.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Host side (not Unity API): price strings by product id, read at Initialize; missing = "".</summary>
        public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

        /// <summary>Reports the configured products to listener.OnInitialized at once.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> list = new List<Product>();
            foreach (ProductDefinition d in builder.products)
            {
                string price;
                if (!Prices.TryGetValue(d.id, out price) || price == null) price = string.Empty;
                list.Add(new Product(d, new ProductMetadata(price)));
            }
            // OnInitialized is called synchronously inside Initialize, and OnInitializeFailed is
            // never called. Unity IAP initializes asynchronously and reports a failure when the
            // store is unavailable.
            listener.OnInitialized(new StoreController(listener, new ProductCollection(list.ToArray())), new ExtensionProvider());
        }

        /// <summary>Host side (not Unity API): clears Prices; called by Host.Reset.</summary>
        internal static void Reset()
        {
            Prices.Clear();
        }

        class ExtensionProvider : IExtensionProvider { }

        // No payment ever completes here: every purchase answers unpaid, ProcessPurchase is never called.
        class StoreController : IStoreController
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; private set; }

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(string productId)
            {
                Host.Log("store", "purchase " + productId);
                Product p = products.WithID(productId);
                if (p == null)
                    listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable), new ProductMetadata(string.Empty)), PurchaseFailureReason.ProductUnavailable);
                else
                    listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
