// Stand-in for the Unibill plug-in (in-app billing): no store and no payment exist here, so every
// purchase the game starts is answered unpaid through onPurchaseFailed. Only a test may have a
// purchase completed, by setting Unibiller.paidForTest, which the game never sets.
using System;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
    public string Id { get; }
    public PurchasableItem(string id) { Id = id; }
}

public class PurchaseEvent
{
    public PurchasableItem PurchasedItem { get; }
    public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
}

public class PurchaseFailedEvent
{
    public PurchasableItem PurchasedItem { get; }
    public string Reason { get; }
    public PurchaseFailedEvent(PurchasableItem item, string reason) { PurchasedItem = item; Reason = reason; }
}

public static class Unibiller
{
    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchaseFailedEvent> onPurchaseFailed;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem> onPurchaseDeferred;

    /// <summary>For tests only: while set, a purchase completes as a paid store would answer.</summary>
    public static bool paidForTest;

    /// <summary>Answers at once: unpaid, so the purchase fails (completes only while a test set paidForTest).</summary>
    public static void initiatePurchase(string purchasableId, string developerPayload = "")
    {
        if (paidForTest)
            onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(new PurchasableItem(purchasableId)));
        else
            onPurchaseFailed?.Invoke(new PurchaseFailedEvent(new PurchasableItem(purchasableId), "No payment can be taken here."));
    }
}
