/*
 * Builds the LGI account requests, Types 0 through 6, each as a hand-built JSON payload passed to
 * NetworkModel.Instance.SendRequest. Most are arrays whose user-entered strings go through
 * FormatStringJson, while LoginFB sends a JSON object. Several read Settings.configVersion or
 * SaveDataInfo at call time, so those must already hold values.
 */
using UnityEngine;
using EvroZa.Anet;
using System;
public class LGIPackageSender : GPacket
{
	public LGIPackageSender() {
        this.Code = "LGI";
    }
	public static void Login(string userName, string password)
	{
		LGIPackageSender packageData = new LGIPackageSender();
		packageData.Type = 0;
		// Four elements: the user name, the password, Settings.configVersion.chanel, and a
		// trailing empty string.
		packageData.Content = "[\""+ FormatStringtoJson.FormatStringJson(userName) +"\",\""+  FormatStringtoJson.FormatStringJson(password)+ "\", \"" + Settings.configVersion.chanel + "\", \"\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}
	public static void LoginFB(string userinfo)
	{
		string chanel = "facebook";
		LGIPackageSender packageData = new LGIPackageSender();
		packageData.Type = 6;
		// userinfo is inserted without quotes, so the caller must pass text that is already valid
		// JSON, such as an object.
		packageData.Content = "{\"network\":\"" + chanel + "\",\"userinfo\":" + userinfo + ", \"channel\":\"x56\"}";
		NetworkModel.Instance.SendRequest(packageData);
	}
	public static void Logout()
	{
		LGIPackageSender packageData = new LGIPackageSender();
		packageData.Type = 1;
		packageData.Content = "[]";
		NetworkModel.Instance.SendRequest(packageData);
	}
	public static void Register(string userId, string password)
	{
		LGIPackageSender packageData = new LGIPackageSender();
		packageData.Type = 2;
		// Ten elements: the user id, the password, six empty strings, the channel, and one more
		// empty string.
		packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(userId) + "\",\"" + FormatStringtoJson.FormatStringJson(password) + "\",\"\",\"\",\"\",\"\",\"\",\"\",\"" + Settings.configVersion.chanel + "\",\"\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}
	public static void ReconnectToServer()
	{

		LGIPackageSender packageData = new LGIPackageSender();
		packageData.Type = 3;
		// Relies on the user name and session id already saved in SaveDataInfo, plus the platform
		// setting.
		packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(SaveDataInfo.UserName) + "\", \"" + SaveDataInfo.SessionId + "\", \"" + Settings.configVersion.platform + "\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}
	public static void SenGetPass(string tentk, string email)
	{
		LGIPackageSender packageData = new LGIPackageSender();
		packageData.Type = 4;
		packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(tentk) + "\",\""+ FormatStringtoJson.FormatStringJson(email) + "\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}
	public static void GetUserFromEmail(string email)
	{
		LGIPackageSender packageData = new LGIPackageSender();
		packageData.Type = 5;
		// deviceID is a fixed literal and is not read from the device.
		string deviceID = "khach";
		packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(email) + "\",\"" + FormatStringtoJson.FormatStringJson(deviceID) + "\",\"" + Settings.configVersion.chanel +"\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}
}
