using System.Globalization;
using LitJson;
using SimpleJSON;
using UnityEngine;

// The client's state shared between scenes.
public static class Settings
{
	private const string ReadMessagesKey = "readMessagesId";

	public static ConfigVersion configVersion;
	public static bool isGuest;
	public static bool isInAppPurchase;
	public static bool isShowRegister;
	public static string IsLockNaptien = "0"; // "1" hides the top-up buttons (SVE3)
	public static string currentDeskId;
	public static JsonData JsonListDesk;        // the desk list (FENSANOR1) the Lobby shows
	public static JsonData JsonObjectStartGame; // the join answer (FENSANOR2/5) the XOC scene starts from
	public static bool PlayerSitting;
	public static bool IsView;
	public static bool IsAnketqua;

	// The ids of the announcements each user has read: {"userId": ["id", ...], ...}, kept in PlayerPrefs.
	public static JSONNode ReadMessagesId = new JSONClass();

	public static void ReadReadMsgId()
	{
		JSONNode saved = JSON.Parse(PlayerPrefs.GetString(ReadMessagesKey, string.Empty));
		ReadMessagesId = saved != null && saved.AsObject != null ? saved : new JSONClass();
	}

	public static void SaveReadMsgId()
	{
		PlayerPrefs.SetString(ReadMessagesKey, ReadMessagesId.ToString());
		PlayerPrefs.Save();
	}

	// Whole billions, millions and thousands in the units ProcessDatCua.Chip_Click reads back:
	// 3000000000 -> "3TY", 2000000 -> "2T", 5000 -> "5N"; other amounts 1234567 -> "1.234.567".
	public static string FormatMoney(long money)
	{
		if (money != 0 && money % 1000000000 == 0)
			return money / 1000000000 + "TY";
		if (money != 0 && money % 1000000 == 0)
			return money / 1000000 + "T";
		if (money != 0 && money % 1000 == 0)
			return money / 1000 + "N";
		return money.ToString("#,0", CultureInfo.InvariantCulture).Replace(",", ".");
	}
}
