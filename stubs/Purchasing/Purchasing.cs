// Stand-in for Unity IAP (UnityEngine.Purchasing), written for this project: a billing stand-in
// that answers unpaid. Products are listed with plain metadata and owned by nobody (no receipts),
// a purchase fails with PaymentDeclined and a restore finds nothing. Answers come on the next
// frame, as from a real store.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseProcessingResult { Complete }

    public interface IPurchasingModule { }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule {
        public static StandardPurchasingModule Instance() {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        /// <summary>
        /// Both modules are ignored here, while Unity IAP uses the modules passed in to configure
        /// its stores.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type is dropped: unlike Unity IAP, whose ProductDefinition keeps the type, a
        /// definition here keeps only the id, which also serves as storeSpecificId.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type) {
            definitions.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        internal ProductDefinition(string id) {
            this.id = id;
            storeSpecificId = id;
        }
    }

    public class ProductMetadata {
        public string localizedPriceString { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
    }

    public class Product {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Always true here, whereas in Unity IAP it depends on what the store reports for the
        /// product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }

        internal Product(ProductDefinition definition) {
            this.definition = definition;
            // Every product gets the same fixed price and currency, while Unity IAP fills metadata
            // from the store's answer.
            metadata = new ProductMetadata {
                localizedPriceString = "$0.99", isoCurrencyCode = "USD",
                localizedDescription = "Stand-in product " + definition.id
            };
        }
    }

    public class ProductCollection {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] all) {
            this.all = all;
        }

        public Product WithID(string id) {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs {
        /// <summary>
        /// Nothing sets purchasedProduct and ProcessPurchase is never called in this stub, while
        /// Unity IAP calls it for each successful or restored purchase.
        /// </summary>
        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing {
        /// <summary>Lists the builder's products; the listener hears OnInitialized next frame.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            StandInStore store = new StandInStore(listener, builder.definitions.ConvertAll(d => new Product(d)).ToArray());
            StandInStore.Later(() => listener.OnInitialized(store, store), listener);
        }
    }

    /// <summary>Not a Unity IAP API: the stand-in store and its extensions.</summary>
    public sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions {
        static readonly List<Action> pending = new List<Action>();
        static GameObject host;
        readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        internal StandInStore(IStoreListener listener, Product[] all) {
            this.listener = listener;
            products = new ProductCollection(all);
        }

        /// <summary>Every purchase is declined.</summary>
        public void InitiatePurchase(Product product) {
            Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined), listener);
        }

        public T GetExtension<T>() where T : IStoreExtension {
            return this is T ? (T)(object)this : default(T);
        }

        /// <summary>Restore finds nothing and reports that it finished.</summary>
        public void RestoreTransactions(Action<bool> callback) {
            Later(() => callback(true), listener);
        }

        // Runs the answer on the next frame, unless the listener was destroyed meanwhile.
        internal static void Later(Action answer, IStoreListener listener) {
            if ((object)host == null || host == null) {
                pending.Clear();
                host = new GameObject("[StandInStore]");
                Object.DontDestroyOnLoad(host);
                host.AddComponent<StandInStoreUpdater>();
            }
            Object owner = listener as Object;
            pending.Add(() => { if ((object)owner == null || owner != null) { answer(); } });
        }

        internal static void RunPending() {
            Action[] now = pending.ToArray();
            pending.Clear();
            foreach (Action a in now) { a(); }
        }
    }

    /// <summary>The hidden object that delivers the store's answers.</summary>
    public sealed class StandInStoreUpdater : MonoBehaviour {
        void Update() {
            StandInStore.RunPending();
        }
    }
}
