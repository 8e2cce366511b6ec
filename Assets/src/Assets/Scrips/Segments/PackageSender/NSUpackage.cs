/*
 * Sends an NSU request of Type 0 with an empty JSON array as Content.
 */
using EvroZa.Anet;

public class NSUPackageSender : GPacket
{
	public NSUPackageSender() {
        this.Code = "NSU";
    }

    public static void SendGetNSU() {
        NSUPackageSender packageData = new NSUPackageSender();
            packageData.Type = 0;
            packageData.Content = "[]";
        NetworkModel.Instance.SendRequest(packageData);
    }
}
