using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;

public class StringClass
{
	// A JSON value as text; "" for a missing value or JSON null.
	public static string ConvertNullableObject(JsonData data)
	{
		if (data == null)
		{
			return string.Empty;
		}
		return data.ToString();
	}

	// Chat text to send: every non-ASCII character written as a \uXXXX escape.
	public static string ConvertUniCodeToJson(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		StringBuilder sb = new StringBuilder();
		foreach (char c in text)
		{
			if (c > 127)
			{
				sb.Append("\\u").Append(((int)c).ToString("x4"));
			}
			else
			{
				sb.Append(c);
			}
		}
		return sb.ToString();
	}

	// Chat text received: the \uXXXX escapes turned back into their characters.
	public static string ConvertJsonToUnicode(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		return Regex.Replace(text, @"\\u([0-9a-fA-F]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
	}

	public static string HtmlDecode(string text)
	{
		return WebUtility.HtmlDecode(text);
	}
}
