// Stand-in for the engine's in-app purchase API (store): initializes at once with the products added, reports no prices and declines every purchase unless a test says otherwise.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Test hooks of the store stand-in. Callable only from tests: no setting, file, environment
    /// variable or start option reaches them, so outside a test the store never shows a price and
    /// never approves a purchase.
    /// </summary>
    public static class StoreTestControl
    {
        private static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        private static bool approveNext;

        /// <summary>Makes the product report this localized price string.</summary>
        public static void SetPrice(string productId, string price)
        {
            prices[productId] = price;
        }

        /// <summary>The next purchase attempt (only that one) is approved instead of declined.</summary>
        public static void ApproveNextPurchase()
        {
            approveNext = true;
        }

        /// <summary>Forgets all prices and a pending approval.</summary>
        public static void Reset()
        {
            prices.Clear();
            approveNext = false;
        }

        internal static string PriceOf(string productId)
        {
            string price;
            return productId != null && prices.TryGetValue(productId, out price) ? price : "";
        }

        internal static bool TakeApproval()
        {
            bool approved = approveNext;
            approveNext = false;
            return approved;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Calls listener.OnInitialized at once with the builder's products in order.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new Product[builder.Products.Count];
            for (int i = 0; i < products.Length; i++)
            {
                products[i] = new Product(builder.Products[i]);
            }
            var store = new StandInStore(listener, products);
            listener.OnInitialized(store, store);
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;

        public ProductCollection products { get; }

        public StandInStore(IStoreListener listener, Product[] products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public void InitiatePurchase(Product product)
        {
            bool approved = StoreTestControl.TakeApproval();
            Debug.Log("Store: purchase of " + product.definition.id + (approved ? " approved (test)" : " declined (unpaid)"));

            // The answer comes on the next frame, as a real store answers after the call returns.
            ((MonoBehaviour)listener).StartCoroutine(AnswerNextFrame(product, approved));
        }

        private IEnumerator AnswerNextFrame(Product product, bool approved)
        {
            yield return null;
            if (approved)
            {
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() where T : class
        {
            return this as T;
        }

        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
            // No purchase is ever deferred here, so the callback is never called.
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Store: restore transactions, nothing restored");
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
