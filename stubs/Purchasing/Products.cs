// Stand-in for Unity IAP's product types (UnityEngine.Purchasing: ProductType, ProductDefinition,
// ProductMetadata, Product, ProductCollection, PurchaseEventArgs and the result and failure enums).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        PaymentDeclined,
        DuplicateTransaction
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string priceString)
        {
            localizedPriceString = priceString;
        }

        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase
        {
            // Always true in this stub; in Unity IAP it reflects whether the store offers the
            // product.
            get { return true; }
        }
    }

    public class ProductCollection
    {
        readonly List<Product> products;

        internal ProductCollection(IEnumerable<Product> products)
        {
            this.products = products.ToList();
        }

        internal bool Contains(Product product)
        {
            return products.Contains(product);
        }

        /// <summary>The product with that id, or null.</summary>
        public Product WithID(string id)
        {
            return products.FirstOrDefault(p => string.Equals(p.definition.id, id, StringComparison.Ordinal));
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }
}
