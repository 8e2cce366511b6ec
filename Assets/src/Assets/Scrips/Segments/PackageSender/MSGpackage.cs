/*
 * Sends an MSG Type 11 request that carries one message string, passed through FormatStringJson,
 * in a one-element array.
 */
using EvroZa.Anet;
using System;

public class MSGPackageSender : GPacket {

	public MSGPackageSender() {
        this.Code = "MSG";
    }
	public static void SenChatTongDai(string msg)
	{
		MSGPackageSender packageData = new MSGPackageSender();
        packageData.Type = 11;
        packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(msg) + "\"]";
        NetworkModel.Instance.SendRequest(packageData);
	}
}
