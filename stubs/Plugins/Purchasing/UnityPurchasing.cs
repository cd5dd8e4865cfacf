// Stands in for Unity IAP (UnityEngine.Purchasing): the product catalog (the IAPProductCatalog
// resource, as Unity's), the configuration builder and initialisation work and call the
// listener back. There is no store to pay through: every purchase is answered with
// OnPurchaseFailed (UserCancelled, or ProductUnavailable for a product the store was not
// configured with). Only a test's own call to UnityPurchasing.ApproveNextPurchase lets the next
// purchase through to ProcessPurchase.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    // Initialisation never fails here.
    public enum InitializationFailureReason
    {
    }

    /// <summary>
    /// Unity's enum also has Pending, but Complete is the only result here, and the value
    /// ProcessPurchase returns is not used.
    /// </summary>
    public enum PurchaseProcessingResult
    {
        Complete
    }

    /// <summary>
    /// Unity's enum has more reasons, such as PurchasingUnavailable, PaymentDeclined and Unknown,
    /// while only these three exist here.
    /// </summary>
    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        UserCancelled,
        DuplicateTransaction
    }

    /// <summary>
    /// Unity's enum also has Default and DeveloperUser, and in this stub the mode is stored but
    /// never read.
    /// </summary>
    public enum FakeStoreUIMode
    {
        StandardUser
    }

    public class ProductCatalogItem
    {
        public string id;
    }

    public class ProductCatalog
    {
        public List<ProductCatalogItem> allProducts = new List<ProductCatalogItem>();

        // Reads the "products" ids of the IAPProductCatalog resource; none when it is missing.
        public static ProductCatalog LoadDefaultCatalog()
        {
            ProductCatalog catalog = new ProductCatalog();
            TextAsset asset = Resources.Load("IAPProductCatalog") as TextAsset;
            Hashtable json = asset == null ? null : JSON.JsonDecode(asset.text) as Hashtable;
            ArrayList products = json == null ? null : json["products"] as ArrayList;
            // Only each item's id is kept, while Unity's catalog items also carry the product
            // type, store ids and descriptions.
            if (products != null)
                foreach (object p in products)
                    catalog.allProducts.Add(new ProductCatalogItem { id = (string)((Hashtable)p)["id"] });
            return catalog;
        }
    }

    public class StandardPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode;

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }
    }

    public static class IAPConfigurationHelper
    {
        public static void PopulateConfigurationBuilder(ref ConfigurationBuilder builder, ProductCatalog catalog)
        {
            foreach (ProductCatalogItem item in catalog.allProducts)
                builder.productIds.Add(item.id);
        }
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string isoCurrencyCode = string.Empty;
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public static class UnityPurchasing
    {
        static string approvedToken;

        // For tests only: the next purchase is paid, with this purchase token in its receipt.
        public static void ApproveNextPurchase(string purchaseToken)
        {
            approvedToken = purchaseToken;
        }

        /// <summary>
        /// Unity finishes initialisation later, but here OnInitialized runs before Initialize
        /// returns, and products keep empty metadata instead of the store's prices.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController controller = new StoreController(listener);
            foreach (string id in builder.productIds)
            {
                Product product = new Product();
                product.definition.id = id;
                controller.products.all.Add(product);
            }
            listener.OnInitialized(controller, controller);
        }

        class StoreController : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            readonly ProductCollection collection = new ProductCollection();

            public StoreController(IStoreListener listener)
            {
                this.listener = listener;
            }

            public ProductCollection products
            {
                get { return collection; }
            }

            public void InitiatePurchase(string productId)
            {
                Product product = collection.WithID(productId);
                if (product == null)
                {
                    product = new Product();
                    product.definition.id = productId;
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                string token = approvedToken;
                approvedToken = null;
                if (token == null)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    return;
                }
                product.receipt = Receipt(productId, token);
                PurchaseEventArgs args = new PurchaseEventArgs();
                args.purchasedProduct = product;
                listener.ProcessPurchase(args);
            }

            // A Google Play receipt: Payload holds "json" (the purchase data) and "signature".
            static string Receipt(string productId, string token)
            {
                string data = JsonSerializer.Serialize(new Dictionary<string, string> { { "productId", productId }, { "purchaseToken", token } });
                // The signature is empty, while a real store receipt carries a signed one.
                string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", data }, { "signature", string.Empty } });
                return JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", "GooglePlay" }, { "TransactionID", token }, { "Payload", payload } });
            }
        }
    }
}
