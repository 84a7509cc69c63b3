// Stand-in for the Unibill billing plug-in. Its items come from the game's inventory file
// (unibillInventory.json beside the program). It answers every purchase unpaid: a purchase only
// completes when a test's own call to MarkPaid says that it is paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
    public string Id { get; }
    public PurchasableItem(string id) { Id = id; }
}

public static class Unibiller
{
    static readonly List<PurchasableItem> pending = new List<PurchasableItem>();

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchasableItem> onPurchaseComplete;
    public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

    public static void Initialise()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "unibillInventory.json");
        using (JsonDocument inventory = JsonDocument.Parse(File.ReadAllText(file)))
            AllPurchasableItems = inventory.RootElement.GetProperty("purchasableItems").EnumerateArray()
                .Select(item => new PurchasableItem(item.GetProperty("id").GetString())).ToArray();
        onBillerReady?.Invoke(UnibillState.SUCCESS);
    }

    public static void initiatePurchase(PurchasableItem item)
    {
        pending.Add(item);
        Debug.Log("Unibill: purchase of " + item.Id + " is not paid");
    }

    /// <summary>For a test only: the pending purchase of that item is paid, and completes.</summary>
    public static void MarkPaid(string id)
    {
        PurchasableItem item = pending.First(p => p.Id == id);
        pending.Remove(item);
        onPurchaseComplete?.Invoke(item);
    }
}
