/*
 * One purchase button in the store popup. It shows the price for its pack id, disables itself once
 * that pack is bought, and on click starts the purchase and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class IAPButton : MonoBehaviour
{
    public int id;
    public UILabel priceText;
    public GameObject purchasedGroup;

    // Use this for initialization
    void Start()
    {
        SetId(id);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// id indexes IAPManager.prices, so it has to lie within that array.
    /// </summary>
    public void SetId(int id)
    {
        this.id = id;
        priceText.text = IAPManager.prices[id];
    }

    public void UpdatePurchased()
    {
        bool isPurchased = GameData.instance.IsPurchasedPack(id);
        GetComponent<UIButton>().isEnabled = !isPurchased;
        purchasedGroup.SetActive(isPurchased);
    }

    /// <summary>
    /// The logged value is id + 1, so pack 0 is logged as 1. The popup's close button logs 0 under
    /// the same event name.
    /// </summary>
    public void OnBtnClick()
    {
        IAPManager.instance.PurchaseProductIndex(id);


        string eventName = "purchaseBtn";
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("btnId", id + 1);
        Analytics.CustomEvent(eventName, eventValues);
    }
}
