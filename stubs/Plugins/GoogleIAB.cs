// Stand-in for Prime31's Google Play In-App Billing v3 plugin (not rebuilt): it answers as the store
// does for a user who has paid for nothing. init reports billing as supported; a purchase fails
// through purchaseFailedEvent unless a test's own call allowed it (an owned item fails as already
// owned, "response: 7:"); an inventory query finds nothing owned. The manager's events fire synchronously, inside the call that causes them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB
{
    private static bool s_allowNextPurchase = false;
    private static bool s_queryFails = false;
#pragma warning disable 0414 // recorded only: no signature is ever checked
    private static bool s_autoVerifySignatures = false;
#pragma warning restore 0414
    private static int s_lastToken = 0;
    private static Dictionary<string, GooglePurchase> s_owned = new Dictionary<string, GooglePurchase>();

    public static void init(string publicKey)
    {
        Debug.Log("GoogleIAB: billing set up (no store is reached, nothing can be paid)");
        GoogleIABManager.OnBillingSupported();
    }

    public static void setAutoVerifySignatures(bool shouldVerify)
    {
        s_autoVerifySignatures = shouldVerify;
    }

    public static void queryInventory(string[] skus)
    {
        if (s_queryFails)
        {
            GoogleIABManager.OnQueryInventoryFailed("Error refreshing inventory (querying owned items)");
            return;
        }
        List<GooglePurchase> purchases = new List<GooglePurchase>();
        List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
        foreach (string sku in skus)
        {
            GooglePurchase purchase;
            if (s_owned.TryGetValue(sku, out purchase))
            {
                purchases.Add(purchase);
            }
            infos.Add(new GoogleSkuInfo { productId = sku });
        }
        GoogleIABManager.OnQueryInventorySucceeded(purchases, infos);
    }

    public static void purchaseProduct(string sku)
    {
        Debug.Log("GoogleIAB: purchase of " + sku + " asked");
        if (s_owned.ContainsKey(sku))
        {
            GoogleIABManager.OnPurchaseFailed("Unable to buy item (response: 7:Item Already Owned)");
            return;
        }
        if (!s_allowNextPurchase)
        {
            GoogleIABManager.OnPurchaseFailed("Unable to buy item " + sku + ": no payment was made");
            return;
        }
        s_allowNextPurchase = false;
        s_lastToken++;
        GooglePurchase purchase = new GooglePurchase { productId = sku, purchaseToken = "token-" + s_lastToken, developerPayload = "" };
        s_owned[sku] = purchase;
        GoogleIABManager.OnPurchaseSucceeded(purchase);
    }

    public static void consumeProduct(string sku)
    {
        GooglePurchase purchase;
        if (!s_owned.TryGetValue(sku, out purchase))
        {
            GoogleIABManager.OnConsumePurchaseFailed("Unable to consume " + sku + ": it is not owned");
            return;
        }
        s_owned.Remove(sku);
        GoogleIABManager.OnConsumePurchaseSucceeded(purchase);
    }

    /// <summary>Test: the next purchaseProduct goes through. A test's own call; nothing in the game or the player calls it.</summary>
    public static void AllowNextPurchase()
    {
        s_allowNextPurchase = true;
    }

    /// <summary>Test: queryInventory fails (or works again). A test's own call; nothing in the game or the player calls it.</summary>
    public static void SetQueryFails(bool fails)
    {
        s_queryFails = fails;
    }
}

// Event hub of the billing plugin. billingNotSupportedEvent is never raised: billing is always supported.
#pragma warning disable 0067
public class GoogleIABManager : MonoBehaviour
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void OnBillingSupported() { billingSupportedEvent?.Invoke(); }
    internal static void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
    internal static void OnQueryInventoryFailed(string error) { queryInventoryFailedEvent?.Invoke(error); }
    internal static void OnPurchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
    internal static void OnPurchaseFailed(string error) { purchaseFailedEvent?.Invoke(error); }
    internal static void OnConsumePurchaseSucceeded(GooglePurchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
    internal static void OnConsumePurchaseFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}
#pragma warning restore 0067

public class GooglePurchase
{
    public string productId;
    public string purchaseToken;
    public string developerPayload;

    public override string ToString()
    {
        return "<GooglePurchase> productId: " + productId + ", purchaseToken: " + purchaseToken;
    }
}

public class GoogleSkuInfo
{
    public string productId;

    public override string ToString()
    {
        return "<GoogleSkuInfo> productId: " + productId;
    }
}
