/*
 * Builds GME requests and parses one GME reply. Each sender method creates a GMEPackageSender,
 * picks a Type number, writes its arguments as a hand-built JSON array into Content, and calls
 * NetworkModel.Instance.SendRequest. Some string arguments pass through
 * FormatStringtoJson.FormatStringJson, and others are inserted as given.
 * GMEPackageReceive.FindOtherUser turns a reply array into a GMEInviteData that holds a count and
 * a list of PlayerObject entries.
 */
using System.Collections.Generic;
using EvroZa.Anet;
using UnityEngine;

public class GMEInviteData
{
	public GMEInviteData() {
	}
    /// <summary>
    /// Read from the reply's first element, not from LstPlayer, so the two can differ.
    /// </summary>
    public int CountPlayer { get; set; }
    public List<PlayerObject> LstPlayer { get; set;}
}
public class GMEPackageReceive
{
	public GMEPackageReceive() {
	}
    public static GMEInviteData FindOtherUser(LitJson.JsonData data) {
        // Expects data shaped as [count, [[userId, HatDe, avatarUrl], ...]]. int.Parse throws a
        // FormatException if the text of the first element is not an integer.
        GMEInviteData invite = new GMEInviteData { CountPlayer = int.Parse(StringClass.ConvertNullableObject(data[0])), LstPlayer = new List<PlayerObject>() };
        for (int i = 0; i < data[1].Count; i++)
            invite.LstPlayer.Add(new PlayerObject { UserId = StringClass.ConvertNullableObject(data[1][i][0]), HatDe = StringClass.ConvertNullableObject(data[1][i][1]), AvatarUrl = StringClass.ConvertNullableObject(data[1][i][2]) });
        return invite;
    }
}

public class GMEPackageSender : GPacket
{
	public GMEPackageSender() {
        this.Code = "GME";
    }

    public static void SendPackage_Chat(string message) {
        GMEPackageSender packageData = new GMEPackageSender();
        packageData.Type = 0;
        packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(message) + "\"]";
        NetworkModel.Instance.SendRequest(packageData);
    }
    /// <summary>
    /// pos defaults to -1, so a call with only a user id sends the formatted id followed by -1,
    /// written as a bare number.
    /// </summary>
    public static void SendPackage_Invite(string userid, int pos = -1)
	{
		GMEPackageSender packageData = new GMEPackageSender();
        packageData.Type = 1;
        packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(userid) + "\"," + pos +"]";
        NetworkModel.Instance.SendRequest(packageData);
    }
    public static void SendPackage_Kick(string userid)
	{
	 	GMEPackageSender packageData = new GMEPackageSender();
        packageData.Type = 2;
        packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(userid) + "\"]";
        NetworkModel.Instance.SendRequest(packageData);
	}

	public static void SendPackage_FindOtherUser(string stringfilter, FindUserType type, int start, int number)
	{
				GMEPackageSender packageData = new GMEPackageSender();
        packageData.Type = 3;
        // The FindUserType is sent as its integer value, and start and number follow as bare
        // numbers, giving a four-element array.
        packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(stringfilter) + "\", " + (int)type +", " + start+", "+ number+ "]";
        NetworkModel.Instance.SendRequest(packageData);
	}
	public static void SendPackage_IgnoreInvite(string userid, string deskid, DisturbType disturb){
		GMEPackageSender packageData = new GMEPackageSender();
		packageData.Type = 4;
		// deskid is inserted as given, unlike userid, and the DisturbType is cast to its integer
		// value.
		packageData.Content ="[\""+ FormatStringtoJson.FormatStringJson(userid) +"\", \""+deskid+"\", "+ (int)disturb +"]";
		NetworkModel.Instance.SendRequest(packageData);
	}
	/// <summary>
	/// Type 5 takes no arguments and sends an empty array.
	/// </summary>
	public static void SendPackage_QuitGame() {
		GMEPackageSender packageData = new GMEPackageSender();
		packageData.Type = 5;
		packageData.Content = "[]";
		NetworkModel.Instance.SendRequest(packageData);
	}
	public static void SendPackage_FindDesk(long max) {
		GMEPackageSender packageData = new GMEPackageSender();
		packageData.Type= 6;
		// The lower bound is fixed at 0, so max 5000 yields ["XOCDIA", [0, 5000]].
		packageData.Content = "[\"XOCDIA\", [" + 0 +", " + max+"]]";
		NetworkModel.Instance.SendRequest(packageData);
	}
	public static void SendPackage_GoToGameService(string gameid) {
		GMEPackageSender packageData = new GMEPackageSender();
		packageData.Type= 7;
		packageData.Content = "[\"" + gameid +"\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}
	public static void SendPackage_GetMoneyDesk(string gameid) {
		GMEPackageSender packageData = new GMEPackageSender();
		packageData.Type= 8;
		packageData.Content = "[\"" + gameid +"\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}
	public static void SendPackage_AddMeToWaitingList(string deskid) {
		GMEPackageSender packageData = new GMEPackageSender();
		packageData.Type= 9;
		packageData.Content = "[\""+ deskid +"\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}

	public static void SendPackage_LockDesk(int lockDesk) {
		GMEPackageSender packageData = new GMEPackageSender();
		packageData.Type= 12;
		// lockDesk 1 gives the Content [1].
		packageData.Content ="[" + lockDesk +"]";
		NetworkModel.Instance.SendRequest(packageData);
	}

	public static void SendPackage_GetListFrient(string gameid) {
		GMEPackageSender packageData = new GMEPackageSender();
		packageData.Type= 6;
		// Uses Type 6 with a one-element array that holds the game id as given.
		packageData.Content ="[\"" +gameid +"\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}
}
