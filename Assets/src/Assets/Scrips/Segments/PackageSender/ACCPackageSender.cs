using EvroZa.Anet;

public class ACCPackageSender : GPacket
{
	public ACCPackageSender() {
		// Every ACC request carries this code, and Type picks the operation.
		this.Code = "ACC";
	}

	// ACC0: account info (chips).
	public static void GetAccInfo()
	{
		ACCPackageSender packageData = new ACCPackageSender();
		packageData.Type = 0;
		// Even with no arguments the content is still a JSON array, here an empty one.
		packageData.Content = "[]";
		NetworkModel.Instance.SendRequest(packageData);
	}

	// ACC1: the card types the top-up screen offers.
	public static void GetNaptienType()
	{
		ACCPackageSender packageData = new ACCPackageSender();
		packageData.Type = 1;
		packageData.Content = "[]";
		NetworkModel.Instance.SendRequest(packageData);
	}

	// ACC2: the denominations of one card type.
	public static void GetMucthe(string id, string type)
	{
		ACCPackageSender packageData = new ACCPackageSender();
		packageData.Type = 2;
		// Both values are escaped and quoted: id "3" and type "VT" give ["3","VT"].
		packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(id) + "\",\"" + FormatStringtoJson.FormatStringJson(type) + "\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}

	// ACC4: top up with a scratch card.
	public static void SendGuiNapThe(string cardId, string mathe, string seri)
	{
		ACCPackageSender packageData = new ACCPackageSender();
		packageData.Type = 4;
		// The array holds three strings in this order: cardId, mathe, seri.
		packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(cardId) + "\",\"" + FormatStringtoJson.FormatStringJson(mathe) + "\",\"" + FormatStringtoJson.FormatStringJson(seri) + "\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}

	// ACC6: top up with a Google Play purchase.
	public static void SendNapBilling(string productId, string purchaseToken)
	{
		ACCPackageSender packageData = new ACCPackageSender();
		packageData.Type = 6;
		// The token from onPurchaseSuccess is sent unchanged apart from JSON escaping.
		packageData.Content = "[\"" + FormatStringtoJson.FormatStringJson(productId) + "\",\"" + FormatStringtoJson.FormatStringJson(purchaseToken) + "\"]";
		NetworkModel.Instance.SendRequest(packageData);
	}
}
