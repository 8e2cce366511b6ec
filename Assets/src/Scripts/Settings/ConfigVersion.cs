// The client's settings, read from Resources "UDT" (Assets/Resources/UDT.json) into Settings.configVersion:
// the distribution channel and version sent to the server, the contact and about texts of the help pages,
// and the first server address (NetworkModel.Renew).
public class ConfigVersion
{
	public string chanel;
	public string version;
	public string platform;
	public string deviceName;
	public string copyright;
	public string hotline;
	public string email;
	public string viber;
	public string webdev;
	public string webibet;
	public string update;
	public string build;
	public string buyby;
	public string devby;
	public string language;
	public string size;
	public string serverip;
	/// <summary>
	/// This is the only numeric setting; every other one is kept as text.
	/// </summary>
	public int serverport;
}
