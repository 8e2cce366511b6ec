/*
 * Static wrappers that reach the Java billing class through Unity's JNI bridge. OnCreate has to
 * run first: it hands the current Android activity and the BillingEventImpl proxy to the Java
 * side. Purchase and DestroyBilling then call the same class by name, and each call opens and
 * disposes its own class handle.
 */
using UnityEngine;

namespace Game.Model.Invoker.Function
{
    // Google Play in-app billing through the game's Android library (com.library.billing.Billing);
    // its answers come back to the BillingEventImpl given to OnCreate.
    public class BillingAndroid
    {
        public static void OnCreate(BillingEventImpl billingEvent)
        {
            using (AndroidJavaClass c = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // The Unity player's activity is passed to onCreate together with the proxy that
                // will receive the answers.
                AndroidJavaObject a = c.GetStatic<AndroidJavaObject>("currentActivity");
                using (AndroidJavaClass billing = new AndroidJavaClass("com.library.billing.Billing"))
                {
                    billing.CallStatic("onCreate", a, billingEvent);
                }
            }
        }

        public static void Purchase(string productId)
        {
            using (AndroidJavaClass billing = new AndroidJavaClass("com.library.billing.Billing"))
            {
                // Nothing is returned here. The outcome arrives later on the proxy given to
                // OnCreate, through onPurchaseSuccess or onPurchaseFailed.
                billing.CallStatic("purchase", productId);
            }
        }

        public static void DestroyBilling()
        {
            using (AndroidJavaClass billing = new AndroidJavaClass("com.library.billing.Billing"))
            {
                billing.CallStatic("onDestroy");
            }
        }
    }
}
