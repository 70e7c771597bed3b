// Stand-in for the Unibill billing plug-in. It reads the inventory Resources/unibillInventory.json and
// answers every purchase unpaid (onPurchaseFailed); only a test's own call to CompletePurchase
// completes one.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
    public string Id { get; private set; }
    public string name { get; private set; }
    public PurchasableItem(string id, string name) { Id = id; this.name = name; }
}

public class PurchaseEvent
{
    public PurchasableItem PurchasedItem { get; private set; }
    public string Receipt { get; private set; }
    public PurchaseEvent(PurchasableItem item, string receipt) { PurchasedItem = item; Receipt = receipt; }
}

public static class Unibiller
{
    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseDeferred;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem, int> onDownloadProgressedEvent;
    public static event Action<PurchasableItem, string> onDownloadFailedEvent;
    public static event Action<PurchasableItem, string> onDownloadCompletedEventString;

    static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
    static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

    /// <summary>
    /// onBillerReady fires before Initialise returns, so handlers must be added before the call,
    /// whereas Unibill reports readiness later, once the store has answered.
    /// </summary>
    public static void Initialise()
    {
        items.Clear();
        TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
        if (inventory == null) { onBillerReady?.Invoke(UnibillState.CRITICAL_ERROR); return; }
        JsonData list = JsonMapper.ToObject(inventory.text)["purchasableItems"];
        for (int i = 0; i < list.Count; i++) items[(string)list[i]["id"]] = new PurchasableItem((string)list[i]["id"], (string)list[i]["name"]);
        onBillerReady?.Invoke(UnibillState.SUCCESS);
    }

    public static void initiatePurchase(string id)
    {
        Debug.Log("Unibiller.initiatePurchase: " + id);
        PurchasableItem item;
        if (!items.TryGetValue(id, out item)) item = new PurchasableItem(id, id);
        onPurchaseFailed?.Invoke(item);
    }

    /// <summary>The store confirming payment; called only by tests.</summary>
    public static void CompletePurchase(string id)
    {
        PurchasableItem item = items[id];
        purchaseCounts[id] = GetPurchaseCount(item) + 1;
        onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(item, "test-receipt"));
    }

    /// <summary>
    /// Reports success at once and restores nothing, whereas Unibill asks the store first.
    /// </summary>
    public static void restoreTransactions()
    {
        Debug.Log("Unibiller.restoreTransactions");
        onTransactionsRestored?.Invoke(true);
    }

    public static int GetPurchaseCount(PurchasableItem item)
    {
        int count;
        return purchaseCounts.TryGetValue(item.Id, out count) ? count : 0;
    }
}
