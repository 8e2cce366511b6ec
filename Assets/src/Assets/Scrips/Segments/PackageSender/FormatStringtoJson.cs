using System.Text.Encodings.Web;
using System.Text.Json;

public class FormatStringtoJson
{
	// Escapes text to sit inside a JSON string literal (backslash, quote and control characters), as System.Text.Json writes it.
	public static string FormatStringJson(string text)
	{
		// Null and empty both give "", so a null argument is sent as an empty string.
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		return JsonEncodedText.Encode(text, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString();
	}
}
