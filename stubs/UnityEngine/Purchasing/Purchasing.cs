// Stand-in for UnityEngine.Purchasing (Unity IAP): a billing service that never takes money.
// Initialize answers at once with a store controller; every purchase it is asked for fails as
// unpaid (PaymentDeclined), unless a test has set StandInStore.PagarSiguienteCompra, which makes
// only the next purchase pay.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public interface IPurchasingModule { }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productos = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productos.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new StandInStore(listener, builder.productos), new StandInExtensions());
        }
    }

    /// <summary>The stand-in store: a purchase of a configured product pays only when a test asked it to.</summary>
    public class StandInStore : IStoreController
    {
        /// <summary>Set only by a test: the next purchase is paid, then this goes back to false.</summary>
        public static bool PagarSiguienteCompra;

        private readonly IStoreListener listener;
        private readonly List<string> productos;

        internal StandInStore(IStoreListener listener, List<string> productos)
        {
            this.listener = listener;
            this.productos = productos;
        }

        public void InitiatePurchase(string productId)
        {
            var producto = new Product { definition = new ProductDefinition { id = productId } };
            bool pagada = PagarSiguienteCompra && productos.Contains(productId);
            PagarSiguienteCompra = false;
            if (pagada)
            {
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = producto });
            }
            else
            {
                listener.OnPurchaseFailed(producto, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }

    internal class StandInExtensions : IExtensionProvider { }
}
