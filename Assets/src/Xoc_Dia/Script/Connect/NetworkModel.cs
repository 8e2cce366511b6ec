using System.Collections.Concurrent;
using System.Threading;
using EvroZa.Anet;
using LitJson;
using UnityEngine;

// The game's connection to its server: one GNet, the address it goes to, the ping.
// Scenes hook their own handlers on gnet and unhook this one's; what arrives while no scene has taken
// the connection lands in unhandledPackets.
public class NetworkModel
{
	private const string SavedIpKey = "serverip";
	private const string SavedPortKey = "serverport";
	/// <summary>
	/// Past 100 unread packets the oldest are dropped, so a scene that never takes the connection
	/// cannot make this grow without bound.
	/// </summary>
	private const int KeptPackets = 100;
	// ConnectErrorHandler looks for a PNG0 answer every 5 s and Update pings only every 10 s: the line is pinged in between too.
	private const int PingMilliseconds = 2000;
	/// <summary>
	/// A single packet instance is sent from both the timer thread and the main thread.
	/// </summary>
	private static readonly GPacket Ping = new GPacket { Code = "PNG", Type = 0, Content = "[]" };

	public static NetworkModel Instance = new NetworkModel();

	// The address Renew connects to when set (a DNS fallback answer, the Player's --server, tests).
	public static string ServerIp;
	public static int ServerPort;
	// The server's own address as its config (UDT5) gives it; SaveServerAddress keeps it for the next start.
	public static string serverip;
	public static int serverport;

	public GNet gnet;
	public readonly ConcurrentQueue<GPacket> unhandledPackets = new ConcurrentQueue<GPacket>();
	private Timer pinger;

	// Set on the reader thread when the line drops; Update (main thread) tells NetworkViewModel.
	private volatile bool disconnected;

	// Closes the old connection and connects anew: to ServerIp:ServerPort when set, else to the address
	// SaveServerAddress kept, else to the one in the settings (UDT.json).
	public static void Renew()
	{
		NetworkModel model = Instance;
		if (model.gnet != null)
			model.gnet.Close();
		if (model.pinger != null)
			model.pinger.Dispose();
		// This is cleared before the new connection exists, so a drop of the old line is never
		// reported against the new one.
		model.disconnected = false;
		GNet net = new GNet();
		model.gnet = net;

		string ip;
		int port;
		GetAddress(out ip, out port);
		Debug.Log("NetworkModel: connecting to " + ip + ":" + port);
		net.Connect(ip, port);
		// The first ping goes 2000 ms after connecting, then every 2000 ms on a thread-pool
		// thread. It sends on net, the connection made here.
		model.pinger = new Timer(_ => net.Send(Ping), null, PingMilliseconds, PingMilliseconds);
	}

	public static void SaveServerAddress()
	{
		// Only a complete address is kept, and nothing is written when it is unchanged.
		if (string.IsNullOrEmpty(serverip) || serverport <= 0)
			return;
		if (PlayerPrefs.GetString(SavedIpKey) == serverip && PlayerPrefs.GetInt(SavedPortKey) == serverport)
			return;
		PlayerPrefs.SetString(SavedIpKey, serverip);
		PlayerPrefs.SetInt(SavedPortKey, serverport);
		PlayerPrefs.Save();
	}

	public void SendRequest(GPacket packet)
	{
		if (gnet != null)
			gnet.Send(packet);
	}

	// Called by NetworkViewModel's ping loop: reports a dropped line, else pings (the server answers PNG0).
	public void Update()
	{
		if (disconnected)
		{
			// This is reset before reporting, so one drop is reported once.
			disconnected = false;
			if (NetworkViewModel.Instance != null)
				NetworkViewModel.Instance.OnDisconnected();
			return;
		}
		SendRequest(Ping);
	}

	public void OnReceivedPacket(GNet gnet, GPacket packet, object context)
	{
		unhandledPackets.Enqueue(packet);
		GPacket old;
		// Example: the 101st packet pushes out the oldest one.
		while (unhandledPackets.Count > KeptPackets && unhandledPackets.TryDequeue(out old))
		{
		}
	}

	// Runs on the reader thread: only notes the drop of the current connection.
	public void OnConnectError(object sender, ANetEventArgs e)
	{
		Debug.Log("NetworkModel: " + e.Message);
		// Errors from a connection that Renew has already replaced are ignored.
		if (sender == gnet)
			disconnected = true;
	}

	private static void GetAddress(out string ip, out int port)
	{
		// ServerIp needs both a non-empty ip and a port above 0, or the saved address is used.
		if (!string.IsNullOrEmpty(ServerIp) && ServerPort > 0)
		{
			ip = ServerIp;
			port = ServerPort;
			return;
		}
		// A port that was never saved reads as 0, so the ip alone is not enough.
		if (PlayerPrefs.HasKey(SavedIpKey) && PlayerPrefs.GetInt(SavedPortKey) > 0)
		{
			ip = PlayerPrefs.GetString(SavedIpKey);
			port = PlayerPrefs.GetInt(SavedPortKey);
			return;
		}
		ConfigVersion config = Settings.configVersion;
		if (config == null)
		{
			TextAsset udt = Resources.Load("UDT") as TextAsset;
			if (udt != null)
				config = JsonMapper.ToObject<ConfigVersion>(udt.text);
		}
		// With neither settings nor a UDT resource, Connect gets a null ip and port 0.
		ip = config != null ? config.serverip : null;
		port = config != null ? config.serverport : 0;
	}
}
