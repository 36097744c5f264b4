/*
 * Opens the IAP popup from the lobby and checks packs, prices, purchased marks, the grid layout
 * and analytics; UnityPurchasing.answerPaid decides whether a buy succeeds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Popup path and the grid prefix its packs and restore button live under.
    /// </summary>
    const string Popup = "LoadingBoard/IAPPopup(Clone)", Grid = Popup + "/grid/";

    static void OpenShop()
    {
        Play.Start("Menu");
        Play.Frames(1);
        Host.Click("Menu/ScreenLobby", "OnShopBtnClick");
        Play.Frames(1);
    }

    // Shop: prices, nothing bought, restore hidden and the grid laid out again; buying answers
    // unpaid, restore finds nothing; each click and the close report purchaseBtn.
    [Fact]
    public void ShopOpensBuysUnpaidAndCloses()
    {
        OpenShop();
        Assert.Equal(new[] { "$0.99", "$1.99", "$2.99" }, Enumerable.Range(1, 3).Select(i => Play.Get<UILabel>(Grid + "pack" + i + "/price").text));
        Assert.All(Enumerable.Range(1, 3), i => Assert.False(Play.Find(Grid + "pack" + i + "/purchased").activeSelf));
        Assert.False(Play.Find(Grid + "restoreBtn").activeSelf);
        // With restore hidden the grid is laid out again and pack1 sits at x = 0.
        Assert.Equal(0, Play.Find(Grid + "pack1").transform.localPosition.x);
        Host.Click(Grid + "pack2", "OnBtnClick");
        Host.Click(Popup, "RestorePurchaseBtnClick");
        // Neither the unpaid buy nor restore adds a pack, so pack2 stays enabled.
        Assert.Empty(GameData.instance.purchasedPacks);
        Assert.True(Play.Get<UIButton>(Grid + "pack2").isEnabled);
        Host.Click(Popup, "OnCloseBtnClick");
        Play.Frames(1);
        Assert.Equal(1, Play.Find("LoadingBoard").transform.childCount);
        var output = Play.output.ToString();
        // btnId is 2 for the pack2 click and 0 for closing.
        Assert.Contains("analytics: purchaseBtn btnId=2", output);
        Assert.Contains("analytics: purchaseBtn btnId=0", output);
    }

    /// <summary>
    /// Buying pack3 records pack index 2 in memory and in the save, disables its button and marks
    /// only it purchased.
    /// </summary>
    [Fact]
    public void PaidPurchaseMarksSavesAndDisablesThePack()
    {
        OpenShop();
        // answerPaid is static, so the finally resets it and no later test gets paid answers.
        UnityPurchasing.answerPaid = true;
        try { Host.Click(Grid + "pack3", "OnBtnClick"); }
        finally { UnityPurchasing.answerPaid = false; }
        Assert.True(GameData.instance.IsPurchasedPack(2));
        Assert.True(JsonUtility.FromJson<GameData>(PlayerPrefs.GetString("GameData")).IsPurchasedPack(2));
        Assert.False(Play.Get<UIButton>(Grid + "pack3").isEnabled);
        Assert.True(Play.Find(Grid + "pack3/purchased").activeSelf);
        Assert.False(Play.Find(Grid + "pack1/purchased").activeSelf);
    }
}
