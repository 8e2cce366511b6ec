/*
 * Builds the two INV requests, a Type 2 invitation and a Type 1 answer, each naming a user and a
 * mark id.
 */
using EvroZa.Anet;

public class INVPackageSender : GPacket
{
	public INVPackageSender() {
        this.Code = "INV";
    }
	public static void SendInvitation(string userId, string markId){
		INVPackageSender packageData = new INVPackageSender();
		packageData.Type = 2;
		packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(userId) + "\",\"" + markId +"\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}

	public static void SendAnswer(string userID, string markID, int acceept){
		INVPackageSender packageData = new INVPackageSender();
		packageData.Type = 1;
		// The answer is nested one level deeper, [[user, mark, acceept]], with acceept written as
		// a bare number.
		packageData.Content = "[[\""+ FormatStringtoJson.FormatStringJson(userID) + "\",\"" + markID + "\"," + acceept+ "]]";
		NetworkModel.Instance.SendRequest(packageData);
	}
}
