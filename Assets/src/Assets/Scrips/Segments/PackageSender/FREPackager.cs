/*
 * Pairs an FRE Type 0 request, which sends a start and a count, with a parser that reads one flag
 * from the reply.
 */
using EvroZa.Anet;

public class FREData{
    public FREData() {

    }
    public bool finalPage { get; set;}
}
public class FREPackagerSender : GPacket
{
	public FREPackagerSender() {
        this.Code = "FRE";
    }

    public static void SendPackage_ListFrends(int start, int numberget) {
		FREPackagerSender packageData = new FREPackagerSender();
        packageData.Type = 0;
        packageData.Content = "[" + start + ", " + numberget + "]";
        NetworkModel.Instance.SendRequest(packageData);
    }
}
public class FREPackgerService{
	public FREPackgerService() {}
	public static FREData FindOtherUser(LitJson.JsonData data)
	{
		// Only index 1 is read. bool.Parse accepts True or False in any case and throws on any
		// other text.
		return new FREData { finalPage = bool.Parse(StringClass.ConvertNullableObject(data[1])) };
	}
}
