using System;
using EvroZa;
using LitJson;

// Reads an answer's content (GPacket.Content).
public static class Json
{
	public const string ErrorKey = "Error";
	public const string ConvertError = "Convert Json Error";

	// A JSON array, or an object that carries an "ok" key, is a result and comes back as JsonData (so does a
	// plain value; JSON null gives null). Any other object comes back as ErrorObject with its key/value
	// pairs in order; text that is not JSON as an ErrorObject holding ("Error", "Convert Json Error").
	public static object Convert(string content)
	{
		JsonData data;
		try
		{
			data = JsonMapper.ToObject(content);
		}
		catch (Exception)
		{
			return new ErrorObject(new ErrorProperty(ErrorKey, ConvertError));
		}
		// Only the presence of "ok" counts: {"ok":false} still comes back as a result, not an
		// ErrorObject.
		if (data == null || data.GetJsonType() != JsonType.Object || HasKey(data, "ok"))
			return data;
		ErrorObject error = new ErrorObject();
		foreach (var pair in data.ObjectList)
			error.Property.Add(new ErrorProperty(pair.Key, pair.Value));
		return error;
	}

	// The content mapped onto T, or ErrorProperty("Error", "Convert Json Error") when it does not map.
	public static object Convert<T>(string content)
	{
		try
		{
			T result = JsonMapper.ToObject<T>(content);
			// A null mapping also counts as not mapping, so callers test the returned type, not
			// for null.
			if (result != null)
				return result;
		}
		catch (Exception)
		{
		}
		return new ErrorProperty(ErrorKey, ConvertError);
	}

	private static bool HasKey(JsonData obj, string key)
	{
		foreach (var pair in obj.ObjectList)
		{
			if (pair.Key == key)
				return true;
		}
		return false;
	}
}
