// Stand-in for the app store behind Unity IAP: no payment is ever taken, so every purchase is refused unless a test marks it paid.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public class StandInStore : IStoreController, IExtensionProvider
    {
        public const string PlaceholderPrice = "$0.99";

        private static bool _nextPurchasePaid;

        private readonly IStoreListener _listener;

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            _listener = listener;
            products = new ProductCollection(definitions.ConvertAll(d => new Product(d, new ProductMetadata(PlaceholderPrice))).ToArray());
        }

        public ProductCollection products { get; private set; }

        /// Test hook: the next purchase is paid, so it reaches ProcessPurchase with a receipt.
        public static void MarkNextPurchasePaid()
        {
            _nextPurchasePaid = true;
        }

        /// The store's payment sheet is up for a frame; then the store answers.
        public void InitiatePurchase(Product product)
        {
            Engine.Post(() => Engine.Post(() =>
            {
                if (!_nextPurchasePaid)
                {
                    Debug.Log("Store: no payment for " + product.definition.id);
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                _nextPurchasePaid = false;
                product.transactionID = Guid.NewGuid().ToString("N");
                product.receipt = JsonConvert.SerializeObject(new Dictionary<string, string>
                {
                    { "Store", "StandInStore" }, { "TransactionID", product.transactionID }, { "Payload", product.definition.id }
                });
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }));
        }
    }
}
