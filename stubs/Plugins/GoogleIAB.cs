// Stands in for the billing plug-in (GoogleIAB, its agent's events and receipts). It has no store behind it:
// every purchase answers unpaid, raising OnPurchaseFailed for that sku, so nothing is ever granted.
using System;
using UnityEngine;

public class GoogleIABReceipt
{
    public string sku;
    public long purchaseTime;
    public string orderId;
    public int purchaseState;
    public string packageName;
    public string developerPayload;
    public string data;
}

public static class GoogleIABAgent
{
    public static event Action<bool, string> OnBillingSupported;
    public static event Action<bool, string> OnSubscriptionSupported;
    public static event Action OnItemDataReady;
    public static event Action<string> OnItemDataFailed;
    public static event Action<string> OnOwnedItemReported;
    public static event Action<GoogleIABReceipt> OnPurchaseCompleted;
    public static event Action<string, string> OnPurchaseFailed;
    public static event Action<string> OnPurchaseCancelled;
    public static event Action<string> OnItemAlreadyOwned;
    public static event Action<string> OnPurchaseCancelledByGoogle;
    public static event Action<string> OnItemConsumed;
    public static event Action<string> OnItemFailedToConsume;
    public static event Action<string> OnReceiptPosted;
    public static event Action<string> OnFailedToPostReceipt;

    /// <summary>
    /// Only this event is ever raised here; OnPurchaseCompleted and the plug-in's other events
    /// never fire in this stub.
    /// </summary>
    internal static void PurchaseFailed(string sku, string error) => OnPurchaseFailed?.Invoke(sku, error);
}

public class GoogleIAB
{
    static GoogleIAB instance = new GoogleIAB();

    public static GoogleIAB Instance() => instance;

    public void Purchase(string sku)
    {
        Debug.Log("GoogleIAB: purchase of " + sku + " not paid");
        GoogleIABAgent.PurchaseFailed(sku, "not paid");
    }
}
