// Stand-in for Unity IAP (UnityEngine.Purchasing): IAPButton, Product; a purchase answers unpaid unless the host says it succeeds. Not Unity's code.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    // Buys productId when its Button is clicked; the store answers a frame later.
    [RequireComponent(typeof(Button))]
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        // Host side (example and tests): whether the store takes the payment.
        public static bool HostPurchaseSucceeds;

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(PurchaseProduct);
        }

        void PurchaseProduct()
        {
            Product product = new Product(new ProductDefinition(productId, productId));
            StubsRunner.Later(() =>
            {
                if (HostPurchaseSucceeds)
                    onPurchaseComplete.Invoke(product);
                else
                    Debug.Log("Purchase of " + productId + " failed: the payment was not made.");
            });
        }
    }
}
