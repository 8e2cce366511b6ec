/*
 * Sends an HLP Type 0 request whose Content is a one-element array holding the message after
 * FormatStringJson.
 */
using EvroZa.Anet;
using System;

public class HLPPackageSender : GPacket
{
    public HLPPackageSender() {
        this.Code = "HLP";
    }
    public static void Gopy(string msg)
	{
		HLPPackageSender packageData = new HLPPackageSender();
        packageData.Type = 0;
        packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(msg) + "\"]";
        NetworkModel.Instance.SendRequest(packageData);
	}
}
