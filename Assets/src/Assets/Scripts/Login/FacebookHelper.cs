/*
 * A lazily created singleton over the Facebook SDK. Reading Instance for the first time builds the
 * object, and building it starts FB.Init. Its completion callback does nothing, so callers check
 * IsInitialized to know when the SDK is ready. Login, logout and Graph calls pass straight through
 * to FB.
 */
using System;
using Facebook;
using SimpleJSON;

// Facebook sign-in for LoginScript, over the Facebook SDK (FB); the SDK is initialized on first use.
public class FacebookHelper
{
	private const string Scope = "public_profile,email,user_friends";

	private static FacebookHelper instance;

	public static FacebookHelper Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new FacebookHelper();
			}
			return instance;
		}
	}

	/// <summary>
	/// The constructor is private, so Instance is the only source of the object, and FB.Init runs
	/// once per created instance.
	/// </summary>
	private FacebookHelper()
	{
		FB.Init(OnInitComplete);
	}

	private void OnInitComplete()
	{
	}

	public bool IsInitialized
	{
		get { return FB.IsInitialized; }
	}

	public bool IsLoggedIn
	{
		get { return FB.IsLoggedIn; }
	}

	public void LoginFB(FacebookDelegate callback)
	{
		FB.Login(Scope, callback);
	}

	public void LogoutFB()
	{
		FB.Logout();
	}

	// Answers whether the user granted the friends permission (me/permissions).
	public void CheckFriendPermission(Action<bool> callback)
	{
		// The SDK's result is reduced to a bool before it reaches the caller.
		FB.API("me/permissions", HttpMethod.GET, result => callback(HasPermission(result, "user_friends")));
	}

	public void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		FB.API(query, method, callback);
	}

	/// <summary>
	/// An error, an empty reply or a missing "data" array gives false. Otherwise the result is true
	/// only for an entry like {"permission":"user_friends","status":"granted"}. A "declined" status
	/// gives false.
	/// </summary>
	private static bool HasPermission(FBResult result, string permission)
	{
		if (result == null || !string.IsNullOrEmpty(result.Error) || string.IsNullOrEmpty(result.Text))
		{
			return false;
		}
		JSONNode root = JSON.Parse(result.Text);
		JSONNode data = root != null ? root["data"] : null;
		if (data == null)
		{
			return false;
		}
		for (int i = 0; i < data.Count; i++)
		{
			if (data[i]["permission"].Value == permission && data[i]["status"].Value == "granted")
			{
				return true;
			}
		}
		return false;
	}
}
