// Stand-in for Unity IAP billing (UnityEngine.Purchasing): every purchase answers unpaid and restore finds nothing, unless a test sets answerPaid.
using System;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined }

    public class Product
    {
        public string id;
    }

    public interface IStoreListener
    {
        void ProcessPurchase(Product product);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public static class UnityPurchasing
    {
        // Only tests may make a purchase answer paid.
        internal static bool answerPaid = false;

        public static void InitiatePurchase(IStoreListener listener, string productId)
        {
            Product product = new Product { id = productId };
            if (answerPaid)
                listener.ProcessPurchase(product);
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public static void RestoreTransactions(IStoreListener listener, Action<bool> onRestored)
        {
            if (onRestored != null)
                onRestored(true);
        }
    }
}
