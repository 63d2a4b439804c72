// Stand-in for Unity IAP (UnityEngine.Purchasing) as InAppManager uses it. Initialize answers
// OnInitialized with the products the game configured, each priced "$0.01" as Unity's editor fake store
// does. Every purchase answers unpaid: OnPurchaseFailed(product, PaymentDeclined). Only a test's own call
// to UnityPurchasing.TestPurchase(productId) completes one, through the listener's ProcessPurchase.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        DuplicateTransaction,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal List<Product> products = new List<Product>();

        /// <summary>
        /// Both module arguments are ignored, where Unity's builder sets itself up from the module
        /// it is given.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Console.WriteLine("[IAP] AddProduct " + id + " " + type);
            products.Add(new Product(new ProductDefinition(id, type), new ProductMetadata("$0.01")));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }

        public Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        public ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product WithStoreSpecificID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public static class UnityPurchasing
    {
        private static Store store;

        /// <summary>
        /// Calls OnInitialized before returning and never calls OnInitializeFailed, where Unity
        /// initializes asynchronously and can report a failure later.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Console.WriteLine("[IAP] Initialize " + builder.products.Count + " products");
            store = new Store(listener, new ProductCollection(builder.products.ToArray()));
            listener.OnInitialized(store, store);
        }

        /// <summary>Test hook: completes a paid purchase of the product (nothing in the game calls it).</summary>
        public static PurchaseProcessingResult TestPurchase(string productId)
        {
            Console.WriteLine("[IAP] TestPurchase " + productId);
            return store.listener.ProcessPurchase(new PurchaseEventArgs(store.products.WithStoreSpecificID(productId)));
        }

        private class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; private set; }

            public Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            /// <summary>
            /// The failure callback runs before InitiatePurchase returns, where Unity gives the
            /// store's answer later.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                Console.WriteLine("[IAP] InitiatePurchase " + (product == null ? "(unknown product)" : product.definition.id) + ": " + PurchaseFailureReason.PaymentDeclined);
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
