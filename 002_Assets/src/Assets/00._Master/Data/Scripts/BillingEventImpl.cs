using UnityEngine;

// Billing's answers (Java interface com.library.billing.BillingEvent). Global: LobbyView names it with no
// using of Game.Model.Invoker.Function.
public class BillingEventImpl : AndroidJavaProxy
{
    private GameDialog dialog;

    public BillingEventImpl(GameDialog dialog) : base("com.library.billing.BillingEvent")
    {
        this.dialog = dialog;
    }
}
