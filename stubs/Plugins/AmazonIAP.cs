// Stand-in for Prime31's Amazon In-App Purchasing plugin (not rebuilt): it answers as the store does
// for a user who has paid for nothing. The manager's Awake reports the SDK as available (not in test
// mode); an item data request lists the asked items and is followed by the purchase updates the SDK
// reports by itself (nothing owned); a purchase fails through purchaseFailedEvent unless a test's own
// call allowed it. The manager's events fire synchronously, inside the call that causes them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AmazonIAP
{
    private static bool s_allowNextPurchase = false;
    private static int s_lastToken = 0;
    private static List<AmazonReceipt> s_owned = new List<AmazonReceipt>();

    public static void initiateItemDataRequest(string[] items)
    {
        Debug.Log("AmazonIAP: item data asked for " + items.Length + " items (no store is reached, nothing can be paid)");
        List<AmazonItem> available = new List<AmazonItem>();
        foreach (string sku in items)
        {
            available.Add(new AmazonItem { sku = sku });
        }
        AmazonIAPManager.OnItemDataRequestFinished(new List<string>(), available);
        AmazonIAPManager.OnPurchaseUpdatesRequestSuccessful(new List<string>(), new List<AmazonReceipt>(s_owned));
    }

    public static void initiatePurchaseRequest(string sku)
    {
        Debug.Log("AmazonIAP: purchase of " + sku + " asked");
        if (!s_allowNextPurchase)
        {
            AmazonIAPManager.OnPurchaseFailed(sku);
            return;
        }
        s_allowNextPurchase = false;
        s_lastToken++;
        AmazonReceipt receipt = new AmazonReceipt { sku = sku, token = "token-" + s_lastToken };
        s_owned.Add(receipt);
        AmazonIAPManager.OnPurchaseSuccessful(receipt);
    }

    /// <summary>Test: the next initiatePurchaseRequest goes through. A test's own call; nothing in the game or the player calls it.</summary>
    public static void AllowNextPurchase()
    {
        s_allowNextPurchase = true;
    }
}

// Event hub of the Amazon plugin. Never raised: onGetUserIdResponseEvent (no user id is asked),
// itemDataRequestFailedEvent and purchaseUpdatesRequestFailedEvent (those requests always answer).
#pragma warning disable 0067
public class AmazonIAPManager : MonoBehaviour
{
    public static event Action<bool> onSdkAvailableEvent;
    public static event Action<string> onGetUserIdResponseEvent;
    public static event Action itemDataRequestFailedEvent;
    public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
    public static event Action purchaseUpdatesRequestFailedEvent;
    public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;

    void Awake()
    {
        onSdkAvailableEvent?.Invoke(false);
    }

    internal static void OnItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> availableItems) { itemDataRequestFinishedEvent?.Invoke(unavailableSkus, availableItems); }
    internal static void OnPurchaseFailed(string sku) { purchaseFailedEvent?.Invoke(sku); }
    internal static void OnPurchaseSuccessful(AmazonReceipt receipt) { purchaseSuccessfulEvent?.Invoke(receipt); }
    internal static void OnPurchaseUpdatesRequestSuccessful(List<string> revokedSkus, List<AmazonReceipt> receipts) { purchaseUpdatesRequestSuccessfulEvent?.Invoke(revokedSkus, receipts); }
}
#pragma warning restore 0067

public class AmazonItem
{
    public string sku;

    public override string ToString()
    {
        return "<AmazonItem> sku: " + sku;
    }
}

public class AmazonReceipt
{
    public string sku;
    public string token;

    public override string ToString()
    {
        return "<AmazonReceipt> sku: " + sku + ", token: " + token;
    }
}
