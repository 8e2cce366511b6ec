using UnityEngine;

// Billing's answers (Java interface com.library.billing.BillingEvent). Global: LobbyView names it with no
// using of Game.Model.Invoker.Function.
public class BillingEventImpl : AndroidJavaProxy
{
    private GameDialog dialog;

    /// <summary>
    /// This must name the Java interface exactly. Java calls the lowercase methods below by name,
    /// so they must not be renamed.
    /// </summary>
    public BillingEventImpl(GameDialog dialog) : base("com.library.billing.BillingEvent")
    {
        this.dialog = dialog;
    }

    // The product is paid: the server checks the purchase and gives its chips (ACC6).
    public void onPurchaseSuccess(string productId, string purchaseToken)
    {
        ACCPackageSender.SendNapBilling(productId, purchaseToken);
    }

    public void onPurchaseFailed()
    {
        // A failure sends nothing to the server; the dialog's one button only hides it.
        dialog.ShowDialog("Nạp Xu thông qua Google Billing gặp lỗi.", dialog.HideDialog, null, "ĐÓNG");
    }
}
