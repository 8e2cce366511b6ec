/*
 * Builds MWE profile requests. Types 0 to 2 send JSON arrays, while Type 3 sends a one-key JSON
 * object keyed phone or avatar.
 */
using EvroZa.Anet;
using System;

public class MWEPackageSender : GPacket {


	public MWEPackageSender() {
        this.Code = "MWE";
    }
	public static void ChangePassword(string password, string newPassword)
	{
		MWEPackageSender packageData = new MWEPackageSender();
		packageData.Type = 2;
		// The current password comes first and the new one second, and both pass through
		// FormatStringJson.
		packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(password) + "\" , \"" + FormatStringtoJson.FormatStringJson(newPassword) + "\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}
	public static void GetProfile(string userName)
	{
		MWEPackageSender packageData = new MWEPackageSender();
		packageData.Type = 0;
		packageData.Content = "[\""+ FormatStringtoJson.FormatStringJson(userName) +"\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}

	public static void ChangeInfo(string userId, string phone, string email)
	{
		MWEPackageSender packageData = new MWEPackageSender();
		packageData.Code = "MWE";
		packageData.Type = 1;
		// Seven elements: the user id, the phone as given, the email, two nulls, the string "0",
		// and a final null. The zero is quoted, so it is sent as text.
		packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(userId) + "\",\"" + phone+"\",\"" + FormatStringtoJson.FormatStringJson(email) +"\",null,null,\""+ 0 +"\",null]";
		NetworkModel.Instance.SendRequest(packageData);
	}

	public static void SendChange(string phone)
	{
		MWEPackageSender packageData = new MWEPackageSender();
		packageData.Type = 3;
		// Shares Type 3 with UpdateAvatar. A phone value of 12 becomes {"phone": "12"}.
		packageData.Content = "{\"phone\": \"" + phone +"\"}";
		NetworkModel.Instance.SendRequest(packageData);
	}

	public static void UpdateAvatar(string url)
	{
		MWEPackageSender packageData = new MWEPackageSender();
		packageData.Type = 3;
		packageData.Content = "{\"avatar\": \"" + url + "\"}";
		NetworkModel.Instance.SendRequest(packageData);
	}
}
