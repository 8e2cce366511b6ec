/*
 * Sends a CCU request of Type 0 whose Content is an empty JSON array, so it carries no arguments.
 */
using EvroZa.Anet;

public class CCUPackageSender : GPacket
{
	public CCUPackageSender() {
        this.Code = "CCU";
    }

    public static void SendGetCCU() {
        CCUPackageSender sender = new CCUPackageSender();
        sender.Type = 0;
        sender.Content = "[]";
        NetworkModel.Instance.SendRequest(sender);
    }
}
