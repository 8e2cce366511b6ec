using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

// The DNS URLs the client falls back on when it cannot connect: each names a file that gives a server address.
public static class RouterServer
{
	private const string DnsKey = "dns";

	// The saved URLs (a new list on each read), or null when none were saved.
	public static List<string> LstUrl
	{
		get
		{
			// A missing key reads as "", which means no URLs.
			string saved = PlayerPrefs.GetString(DnsKey, string.Empty);
			if (string.IsNullOrEmpty(saved))
				return null;
			return JsonMapper.ToObject<List<string>>(saved);
		}
	}

	public static void SaveDNS(List<string> urls)
	{
		if (urls == null)
			return;
		string json = JsonMapper.ToJson(urls);
		// If the same JSON is already stored, nothing is written.
		if (PlayerPrefs.GetString(DnsKey, string.Empty) == json)
			return;
		PlayerPrefs.SetString(DnsKey, json);
		PlayerPrefs.Save();
	}

	// A DNS file: the CryptoServer JSON, as is or base64-encoded.
	public static CryptoServer DecodeDNS(string text)
	{
		string json = text.Trim();
		// Text starting with "{" is read as JSON, anything else as base64. Invalid base64 throws
		// FormatException, and null text throws on Trim.
		if (!json.StartsWith("{"))
			json = Encoding.UTF8.GetString(Convert.FromBase64String(json));
		return JsonMapper.ToObject<CryptoServer>(json);
	}
}
