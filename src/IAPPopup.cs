/*
 * Store popup that holds the purchase buttons, refreshes their bought state and closes itself.
 * Create loads the prefab from Resources and parents it under LoadingBoard. Start then registers
 * the static instance, updates each button and hides the restore button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class IAPPopup : MonoBehaviour {
    public static IAPPopup instance;
    // Use this for initialization
    public GameObject restorePurchaseBtn;
    public IAPButton[] iapButtons;

    /// <summary>
    /// instance is only set once Start runs, which is after Create has returned. The restore button
    /// is hidden and the grid is repositioned so that the remaining buttons close the gap.
    /// </summary>
    void Start () {
        instance = this;
        UpdateData();
        restorePurchaseBtn.SetActive(false);
        restorePurchaseBtn.GetComponentInParent<UIGrid>().Reposition();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Calls UpdatePurchased on every button, so it can be run again after a purchase or a restore
    /// to refresh them all.
    /// </summary>
    public void UpdateData()
    {
        foreach (var btn in iapButtons)
        {
            btn.UpdatePurchased();
        }
    }

    public void RestorePurchaseBtnClick()
    {
        IAPManager.instance.RestorePurchased();
    }

    public void OnCloseBtnClick()
    {
        Destroy(this.gameObject);


        string eventName = "purchaseBtn";
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("btnId", 0);
        Analytics.CustomEvent(eventName, eventValues);
    }

    /// <summary>
    /// The popup is parented to LoadingBoard.instance, and its local scale and position are reset
    /// so it sits at the board's origin at prefab size.
    /// </summary>
    public static GameObject Create()
    {
        GameObject prefab = Resources.Load("Prefabs/IAPPopup") as GameObject;
        GameObject obj = Instantiate(prefab);

        obj.transform.parent = LoadingBoard.instance.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        return obj;
    }
}
