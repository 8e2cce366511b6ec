/*
 * Connects Unity to an Android notification library over JNI. OnCreate passes the current activity
 * and a Java callback proxy to the library's Notification class. The library then calls back into
 * NotifyActionImpl. A registration id is forwarded to the server through PRXPackageSender. A
 * received notification is handed back to showNotification together with a fresh proxy.
 * CheckNotificationClicked reads the "notify" extra of the current activity through a separate
 * ActivityAction class.
 */
using System;
using UnityEngine;

namespace GamePushNotification
{
    public class PushNotification
    {
        /// <summary>
        /// AndroidJavaProxy dispatches Java interface calls by method name, so these method names
        /// and their string parameters must match the interface named in the base constructor.
        /// </summary>
        private class NotifyActionImpl : AndroidJavaProxy
        {
            public NotifyActionImpl() : base("com.library.gcmandroid.NotifyAction")
            {
            }

            public void OnRegisterIdReceived(string regId)
            {
                SendPushDeviceIdToServer(regId);
            }

            public void OnNotifyReceived(string notify)
            {
          using (AndroidJavaClass c = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
          {
            AndroidJavaObject a = c.GetStatic<AndroidJavaObject>("currentActivity");

                using (AndroidJavaClass wrapper_static = new AndroidJavaClass("com.library.gcmandroid.Notification"))
                {
                    // Each shown notification gets its own new proxy, so its callbacks reach this
                    // class again.
                    wrapper_static.CallStatic("showNotification", a, notify, new NotifyActionImpl());
                }
          }
        }

            public void OnDebug(string log)
            {
            }

        }

        public const string GCM_REGISTER_URL = "http://203.0.113.10/cmsv2/gcm_server_php/register.php";

        public static void OnCreate()
        {
            Debug.Log("PushNotification onCreate");
        using (AndroidJavaClass c = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
          AndroidJavaObject a = c.GetStatic<AndroidJavaObject>("currentActivity");

            using (AndroidJavaClass wrapper_static = new AndroidJavaClass("com.library.gcmandroid.Notification"))
            {
                // The string returned by onCreate is kept only in a local variable. The id that
                // reaches the server comes through OnRegisterIdReceived.
                string regId = wrapper_static.CallStatic<string>("onCreate", a, new NotifyActionImpl());
            }
        }
	}

	static void SendPushDeviceIdToServer(string deviceId)
	{
		PRXPackageSender.SendPackage_RegisterId(deviceId);
	}

    public static string CheckNotificationClicked()
    {
        using (AndroidJavaClass c = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject a = c.GetStatic<AndroidJavaObject>("currentActivity");

            using (AndroidJavaClass wrapper_static = new AndroidJavaClass("com.library.ActivityAction"))
            {
                // Returns whatever getExtra yields for the "notify" key of the current activity.
                return wrapper_static.CallStatic<string>("getExtra", a, "notify");
            }
        }
    }
}
}
