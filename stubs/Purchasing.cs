// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service that sells the shop's
// products: the codeless IAP button on a paid shop button. No store can be reached here, so every
// purchase answers unpaid and no listener runs; only a test's own call may mark purchases paid.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        /// <summary>Whether the store reports purchases complete; set by tests alone.</summary>
        internal static bool paid;

        public string productId;
        public readonly List<Action> onPurchaseComplete = new List<Action>();

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(PurchaseProduct);
        }

        void PurchaseProduct()
        {
            if (!paid)
            {
                Console.WriteLine("purchase " + productId + ": not paid");
                return;
            }
            foreach (Action call in onPurchaseComplete) call();
        }
    }
}
