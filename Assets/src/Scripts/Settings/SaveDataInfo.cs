/*
 * Wraps PlayerPrefs under fixed keys for login details, avatar and device toggles. When a key is
 * absent, the string getters return the empty string and IsGuest returns 0. The three toggle
 * getters instead write 1 on first read and report true. The setters change Unity's in-memory
 * preferences, and Flush calls PlayerPrefs.Save to write them to disk.
 */
using UnityEngine;

/// <summary>
/// The class save and load local on device 
/// </summary>
public class SaveDataInfo
{
	private const string UserNameKey = "username";
	private const string SessionIdKey = "sessionid";
	private const string PasswordKey = "password";
	private const string IsGuestKey = "isGuest";
	private const string IsFacebookKey = "isFB";
	private const string TakeScreenShotKey = "takeScreenShot";
	private const string EnableSoundKey = "enableSound";
	private const string EnableVibrationKey = "enableVibration";
	private const string AvatarKey = "avatar";

    
	public static string Avatar
	{
		get
		{
			if (PlayerPrefs.HasKey(AvatarKey))
			{
				return PlayerPrefs.GetString(AvatarKey);
			}
			
			return string.Empty;
		}
		
		set
		{
			PlayerPrefs.SetString(AvatarKey, value);
		}
	}

	public static string SessionId
	{
		get
		{
			if (PlayerPrefs.HasKey(SessionIdKey))
			{
				return PlayerPrefs.GetString(SessionIdKey);
			}
			
			return string.Empty;
		}
		
		set
		{
			PlayerPrefs.SetString(SessionIdKey, value);
		}
	}

	public static string UserName
	{
		get
		{
			if (PlayerPrefs.HasKey(UserNameKey))
			{
				return PlayerPrefs.GetString(UserNameKey);
			}
			
			return string.Empty;
		}
		
		set
		{
			PlayerPrefs.SetString(UserNameKey, value);
		}
	}

	public static string Password
	{
		get
		{
			if (PlayerPrefs.HasKey(PasswordKey))
			{
				return PlayerPrefs.GetString(PasswordKey);
			}
				
			return string.Empty;
		}
		
		set
		{
			PlayerPrefs.SetString(PasswordKey, value);
		}
	}
	
	/// <summary>
	/// Sets or gets is guest.
	/// </summary>
	/// <value>1 if is guest; otherwise, 0.</value>
	public static int IsGuest
	{
		get
		{
			if(PlayerPrefs.HasKey(IsGuestKey))
			{
				return PlayerPrefs.GetInt(IsGuestKey);
			}
			
			return 0;
		}
		
		set
		{
			PlayerPrefs.SetInt(IsGuestKey, value);
		}
	}
	/// <summary>
	/// Sets or gets is facebook account.
	/// </summary>
	/// <value><c>true</c> if is facebook account; otherwise, <c>false</c>.</value>
	public static bool IsFacebookAccount
	{
		get
		{
			if(PlayerPrefs.HasKey(IsFacebookKey))
			{
				// Any nonzero stored value counts as true here, whereas the toggles below treat
				// only exactly 1 as true; a stored 2 therefore reads true here and false there.
				return PlayerPrefs.GetInt(IsFacebookKey) != 0;
			}
			
			return false;
		}
		
		set
		{
			PlayerPrefs.SetInt(IsFacebookKey, value ? 1 : 0);
		}
	}
	
	/// <summary>
	/// Sets or gets enable take screen shot.
	/// </summary>
	public static bool EnableTakeScreenShot
	{
		get
		{
			// A first read writes 1 before returning, so HasKey is true for this key afterwards
			// even if nothing was ever set. A stored value other than 0 or 1 reads as false.
			if (PlayerPrefs.HasKey(TakeScreenShotKey))
			{
				int flag = PlayerPrefs.GetInt(TakeScreenShotKey);
				return (flag ==1);
			}
			//set default value is 1
			PlayerPrefs.SetInt(TakeScreenShotKey, 1);
			return true;
		}
		
		set
		{
			PlayerPrefs.SetInt(TakeScreenShotKey, value ? 1 : 0);
		}
	}
	
	public static bool EnableSound
	{
		get
		{
			if (PlayerPrefs.HasKey(EnableSoundKey))
			{
				int flag = PlayerPrefs.GetInt(EnableSoundKey);
				return (flag ==1);
			}
			//set default value is 1
			PlayerPrefs.SetInt(EnableSoundKey, 1);
			return true;
		}
		
		set
		{
			PlayerPrefs.SetInt(EnableSoundKey, value ? 1 : 0);
		}
	}
	public static bool EnableVibration
	{
		get
		{
			if (PlayerPrefs.HasKey(EnableVibrationKey))
			{
				int flag = PlayerPrefs.GetInt(EnableVibrationKey);
				return (flag ==1);
			}
			//set default value is 1
			PlayerPrefs.SetInt(EnableVibrationKey, 1);
			return true;
		}
		
		set
		{
			PlayerPrefs.SetInt(EnableVibrationKey, value ? 1 : 0);
		}
	}

	/// <summary>
	/// Only the username and password keys are removed. Session id, avatar, the guest and
	/// IsFacebookAccount flags and the toggles all remain, and nothing reaches disk until Flush.
	/// </summary>
	public static void DeleteUserInfoSaveData()
	{
		if (PlayerPrefs.HasKey(UserNameKey))
		{
            PlayerPrefs.DeleteKey(UserNameKey);
		}
		
		if (PlayerPrefs.HasKey(PasswordKey))
		{
			PlayerPrefs.DeleteKey(PasswordKey);
		}
	}
	
	public static void Flush()
	{
		PlayerPrefs.Save();
	}
}
