using System.Collections.Generic;
using LitJson;

namespace EvroZa
{
	// An answer that is a JSON object without an "ok" key (Json.Convert): its key/value pairs in order,
	// e.g. {"message":"Sai mật khẩu"} gives one property ("message", "Sai mật khẩu").
	public class ErrorObject
	{
		public List<ErrorProperty> Property { get; private set; }

		public ErrorObject()
		{
			Property = new List<ErrorProperty>();
		}

		/// <summary>
		/// The array is copied, so later changes to it leave Property untouched.
		/// </summary>
		public ErrorObject(params ErrorProperty[] properties)
		{
			Property = new List<ErrorProperty>(properties);
		}
	}

	// One key/value pair of an ErrorObject; also what Json.Convert<T> returns when the text does not map
	// to T: Key "Error", Value "Convert Json Error".
	public class ErrorProperty
	{
		public string Key { get; private set; }
		public JsonData Value { get; private set; }

		/// <summary>
		/// A plain string may be passed as value; LitJson converts it to JsonData.
		/// </summary>
		public ErrorProperty(string key, JsonData value)
		{
			Key = key;
			Value = value;
		}
	}
}
