// Stand-in for Unity IAP's store (UnityEngine.Purchasing: StandardPurchasingModule,
// ConfigurationBuilder, UnityPurchasing, IStoreListener, IStoreController, IExtensionProvider).
// The store knows the products the builder was given, priced from its catalogue (the data file
// Purchasing/StoreCatalogue.json next to the stand-in assembly: product id -> price in US dollars;
// a product not in it has no price), and answers on a later frame. It takes no money: every
// purchase fails with PaymentDeclined, unless a test's own code has called
// StandardPurchasingModule.PayForTests(true); then purchases are paid and go to ProcessPurchase
// (a non-consumable only once). Without network, initialization waits for the network to come back
// and purchases fail with PurchasingUnavailable.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using StandIns;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        static volatile bool pays;

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }

        /// <summary>
        /// Stand-in only, for tests: true makes the store take the payment, so purchases succeed;
        /// false (the start) makes every purchase fail with PaymentDeclined.
        /// </summary>
        public static void PayForTests(bool pay)
        {
            pays = pay;
        }

        /// <summary>Stand-in only: whether purchases are currently paid.</summary>
        public static bool PaysForTests
        {
            get { return pays; }
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<ProductDefinition> definitions = builder.definitions.ToList();
            Action attempt = null;
            attempt = () =>
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    // Unity IAP keeps waiting for the store while there is no network.
                    SdkCallbacks.Later(attempt);
                    return;
                }
                if (definitions.Count == 0)
                {
                    Debug.Log("Store: initialization failed: no products");
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                Debug.Log("Store: initialized with " + string.Join(", ", definitions.Select(d => d.id)));
                listener.OnInitialized(new Store(listener, definitions), new Store.Extensions());
            };
            SdkCallbacks.Later(attempt);
        }
    }

    internal sealed class Store : IStoreController
    {
        internal static readonly HashSet<string> owned = new HashSet<string>();

        readonly IStoreListener listener;
        Product inProgress;

        internal sealed class Extensions : IExtensionProvider
        {
        }

        internal Store(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            string file = Path.Combine(AppContext.BaseDirectory, "Purchasing", "StoreCatalogue.json");
            using (JsonDocument catalogue = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }))
            {
                products = new ProductCollection(definitions.Select(d => new Product(d, new ProductMetadata(
                    catalogue.RootElement.TryGetProperty(d.id, out JsonElement price) ? "$" + price.GetDecimal().ToString(CultureInfo.InvariantCulture) : ""))));
            }
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            InitiatePurchase(products.WithID(productId));
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !products.Contains(product))
            {
                Fail(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (inProgress != null)
            {
                Fail(product, PurchaseFailureReason.ExistingPurchasePending);
                return;
            }
            inProgress = product;
            SdkCallbacks.Later(() =>
            {
                string id = product.definition.id;
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Finish(product, PurchaseFailureReason.PurchasingUnavailable);
                }
                else if (!StandardPurchasingModule.PaysForTests)
                {
                    Finish(product, PurchaseFailureReason.PaymentDeclined);
                }
                else if (product.definition.type != ProductType.Consumable && owned.Contains(id))
                {
                    Finish(product, PurchaseFailureReason.DuplicateTransaction);
                }
                else
                {
                    if (product.definition.type != ProductType.Consumable)
                    {
                        owned.Add(id);
                    }
                    Debug.Log("Store: " + id + " paid (" + product.metadata.localizedPriceString + ")");
                    inProgress = null;
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            });
        }

        void Finish(Product product, PurchaseFailureReason reason)
        {
            inProgress = null;
            Debug.Log("Store: purchase of " + product.definition.id + " failed: " + reason);
            listener.OnPurchaseFailed(product, reason);
        }

        void Fail(Product product, PurchaseFailureReason reason)
        {
            SdkCallbacks.Later(() =>
            {
                Debug.Log("Store: purchase of " + (product == null ? "an unknown product" : product.definition.id) + " failed: " + reason);
                listener.OnPurchaseFailed(product, reason);
            });
        }
    }
}
