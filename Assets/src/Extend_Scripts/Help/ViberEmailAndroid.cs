using UnityEngine;

// Viber and store links for HelpScript, on the device (the game's Android library com.library.ViberEmail).
public class ViberEmailAndroid
{
	private static ViberEmailAndroid instance;

	public static ViberEmailAndroid Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ViberEmailAndroid();
			}
			return instance;
		}
	}

	public bool CheckAppInstalled(string packageName)
	{
		using (AndroidJavaClass c = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject a = c.GetStatic<AndroidJavaObject>("currentActivity");
			using (AndroidJavaClass viber = new AndroidJavaClass("com.library.ViberEmail"))
			{
				// This blocking JNI call returns its answer directly. Application.OpenURL, used
				// below, reports nothing back.
				return viber.CallStatic<bool>("checkAppInstalled", a, packageName);
			}
		}
	}

	public void CallViber(string phone)
	{
		Application.OpenURL("viber://contact?number=" + phone);
	}

	public void OpenMarket(string packageName)
	{
		Application.OpenURL("market://details?id=" + packageName);
	}
}
