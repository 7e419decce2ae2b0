// Stand-in for Unity IAP (UnityEngine.Purchasing): the app store's billing; every purchase is answered unpaid and restore restores nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Initialize hands the listener one Store that serves as controller and every extension,
    /// holding the products added to the ConfigurationBuilder; each answer comes in a later frame
    /// through Host.Later.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ProductDefinition
    {
        public string id { get; }
        internal ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class ConfigurationBuilder
    {
        internal readonly Dictionary<string, Product> Products = new Dictionary<string, Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped here, where Unity IAP keeps it in the product's
            // definition.
            Products[id] = new Product(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // For tests only; the game never sets it. While true the store answers purchases paid (ProcessPurchase) instead of declined.
        public static bool TestAnswersPaid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.Products);
            // Initialization always succeeds, with no store contacted, and OnInitializeFailed is
            // never called, unlike Unity IAP.
            Host.Later(() => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            readonly Dictionary<string, Product> products;

            public Store(IStoreListener listener, Dictionary<string, Product> products) { this.listener = listener; this.products = products; }

            public void InitiatePurchase(string productId)
            {
                Product product = products[productId];
                if (TestAnswersPaid)
                    Host.Later(() => listener.ProcessPurchase(new PurchaseEventArgs(product)));
                else
                    Host.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            // Nothing was ever paid, so nothing is restored.
            public void RestoreTransactions(Action<bool> callback) { Host.Later(() => callback(true)); }
        }
    }
}
