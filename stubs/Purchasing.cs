// Stand-in for the app store's billing (Unity IAP), which can't be had here: it takes no payment.
// Every product is on offer, and a purchase is declined, unless a test's own call sets payForTests.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum InitializationFailureReason { }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IExtensionProvider { }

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
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        public readonly Dictionary<string, Product> all = new Dictionary<string, Product>();
        public Product WithID(string id) => all.TryGetValue(id, out var p) ? p : null;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        public readonly ProductCollection products = new ProductCollection();
        /// <summary>
        /// The module argument is ignored in this stub; in Unity IAP it supplies the stores that
        /// the configuration is built for.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all[id] = new Product { definition = new ProductDefinition { id = id, storeSpecificId = id }, availableToPurchase = true };
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Only a test sets this: then a purchase is paid and handed to the listener's ProcessPurchase.
        public static bool payForTests;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products);
            // OnInitialized is called at once, inside Initialize, whereas Unity IAP reports
            // initialization later, after reaching the store.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            public void InitiatePurchase(Product product)
            {
                if (payForTests)
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
