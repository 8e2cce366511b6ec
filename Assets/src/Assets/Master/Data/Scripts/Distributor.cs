using UnityEngine;

namespace Game.Model.Invoker.Function
{
    // The distribution channel the Android package was built for (com.library.Distributor); when it names
    // one, the game logs in and registers with it instead of the UDT.json one.
    public class Distributor
    {
        public static void OnCreate()
        {
            using (AndroidJavaClass c = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject a = c.GetStatic<AndroidJavaObject>("currentActivity");
                using (AndroidJavaClass distributor = new AndroidJavaClass("com.library.Distributor"))
                {
                    string channel = distributor.CallStatic<string>("getChannel", a);
                    // A null or empty channel leaves Settings.configVersion.chanel as it was, so a
                    // package with no channel keeps the configured one.
                    if (!string.IsNullOrEmpty(channel))
                    {
                        Settings.configVersion.chanel = channel;
                    }
                }
            }
        }
    }
}
