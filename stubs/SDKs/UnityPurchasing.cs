// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that lists the products it is given and takes no payment, so every purchase fails unless a test lets the next one through.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
    }

    public enum PurchaseProcessingResult
    {
        Pending,
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string storeSpecificId)
        {
            this.storeSpecificId = storeSpecificId;
        }

        public string storeSpecificId { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; }
    }

    public class Product
    {
        internal Product(string storeSpecificId)
        {
            definition = new ProductDefinition(storeSpecificId);
            // This store has no price list, so no price is shown.
            metadata = new ProductMetadata(string.Empty);
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }

        public bool availableToPurchase
        {
            get { return true; }
        }

        /// <summary>
        /// Null until a purchase of this product has gone through.
        /// </summary>
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> _products = new Dictionary<string, Product>();

        internal void Add(Product product)
        {
            _products[product.definition.storeSpecificId] = product;
        }

        internal int count
        {
            get { return _products.Count; }
        }

        public Product WithStoreSpecificID(string id)
        {
            if (id == null)
            {
                return null;
            }

            Product product;
            _products.TryGetValue(id, out product);
            return product;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<string> _productIDs = new List<string>();

        private ConfigurationBuilder()
        {
        }

        internal List<string> productIDs
        {
            get { return _productIDs; }
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            _productIDs.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static string _approvedTransactionID;
        private static string _approvedPayload;

        /// <summary>
        /// Lists the builder's products (all of them purchasable, without prices) and reports
        /// through the listener at once; with no products it reports NoProductsAvailable.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener);
            for (int i = 0; i < builder.productIDs.Count; ++i)
            {
                if (string.IsNullOrEmpty(builder.productIDs[i]) == false)
                {
                    store.products.Add(new Product(builder.productIDs[i]));
                }
            }

            if (store.products.count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            listener.OnInitialized(store, store);
        }

        /// <summary>
        /// For tests only: the next purchase goes through with a receipt that carries this
        /// transaction ID and payload. Nothing in the game or the stand-ins calls it.
        /// </summary>
        public static void TestOnlyLetNextPurchaseSucceed(string transactionID, string payload)
        {
            _approvedTransactionID = transactionID;
            _approvedPayload = payload;
        }

        internal static bool TakeApproval(out string transactionID, out string payload)
        {
            transactionID = _approvedTransactionID;
            payload = _approvedPayload;
            _approvedTransactionID = null;
            _approvedPayload = null;
            return transactionID != null;
        }
    }

    internal sealed class StandInStore : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener _listener;
        private readonly ProductCollection _products = new ProductCollection();

        public StandInStore(IStoreListener listener)
        {
            _listener = listener;
        }

        public ProductCollection products
        {
            get { return _products; }
        }

        /// <summary>
        /// No payment can be taken here, so the purchase fails with PurchasingUnavailable, unless
        /// a test has let this one through.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            string transactionID;
            string payload;
            if (UnityPurchasing.TakeApproval(out transactionID, out payload) == false)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                return;
            }

            Dictionary<string, string> receipt = new Dictionary<string, string>
            {
                { "Store", "StandIn" },
                { "TransactionID", transactionID },
                { "Payload", payload },
            };
            product.receipt = Newtonsoft.Json.JsonConvert.SerializeObject(receipt);
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>
        /// Nothing is kept open here, so there is nothing to finish.
        /// </summary>
        public void ConfirmPendingPurchase(Product product)
        {
        }
    }
}
