using System.Collections.Generic;

// A server address answer: the server config (UDT5) and a DNS file (RouterServer.DecodeDNS), e.g.
// {"server":{"ip":"127.0.0.1","port":7777},"dns":["http://..."]}.
public class CryptoServer
{
	/// <summary>
	/// Null when the answer has no "server" object.
	/// </summary>
	public ServerAddress server;
	/// <summary>
	/// Null when the answer has no "dns" array.
	/// </summary>
	public List<string> dns;

	public class ServerAddress
	{
		public string ip;
		public int port;
	}
}
