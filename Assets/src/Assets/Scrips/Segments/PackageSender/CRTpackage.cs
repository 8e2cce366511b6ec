/*
 * Sends a CRT request of Type 2. A game id of g1 becomes the Content ["g1"], with the id inserted
 * as given.
 */
using EvroZa.Anet;

public class CRTPackageSender : GPacket
{
	public CRTPackageSender() {
        this.Code = "CRT";
    }

    public static void SendPackage_GetServerGame(string gameId) {
        CRTPackageSender packageData = new CRTPackageSender();
        packageData.Type = 2;
        packageData.Content = "[\"" + gameId + "\"]";
        NetworkModel.Instance.SendRequest(packageData);
    }
}
