/*
 * The first access of instance creates the manager on a new GameObject that survives scene loads.
 * Purchase and restore requests go to UnityPurchasing with this object as the listener. A
 * completed purchase is mapped back to its pack index, recorded in GameData, saved, and refreshed
 * in an open IAPPopup. Unknown product ids are ignored, and failures and restore results are only
 * logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys and restores the shop packs; a pack's id is its index in productIds.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// This array runs in the same order as productIds, so prices[i] belongs to pack i.
    /// </summary>
    public static string[] prices = new string[] { "$0.99", "$1.99", "$2.99" };
    public static string[] productIds = new string[] { "pack_1", "pack_2", "pack_3" };

    private static IAPManager _instance;

    public static IAPManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("IAPManager");
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<IAPManager>();
            }
            return _instance;
        }
    }

    public void PurchaseProductIndex(int i)
    {
        // i must be a valid index into productIds, or the array access throws.
        UnityPurchasing.InitiatePurchase(this, productIds[i]);
    }

    public void RestorePurchased()
    {
        UnityPurchasing.RestoreTransactions(this, restored =>
        {
            Debug.Log("RestoreTransactions: " + restored);
        });
    }

    public void ProcessPurchase(Product product)
    {
        // The pack id is the product's position in productIds, and -1 means the product is not one
        // of ours.
        int index = Array.IndexOf(productIds, product.id);
        if (index < 0)
        {
            return;
        }
        GameData.instance.SetPurchasedPack(index);
        GameData.Save();
        if (IAPPopup.instance != null)
        {
            IAPPopup.instance.UpdateData();
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("OnPurchaseFailed: " + product.id + " " + reason);
    }
}
