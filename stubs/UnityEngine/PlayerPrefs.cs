// Stand-in for Unity's PlayerPrefs (the host, not a rebuilt engine): a JSON object in
// Host.DataPath/PlayerPrefs.json, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Every read and write takes this lock, so this stub accepts calls from any thread, unlike
		/// Unity, where PlayerPrefs may only be called from the main thread.
		/// </summary>
		static readonly object Gate = new object();
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Host.DataPath, "PlayerPrefs.json"); }
		}

		internal static void Reload()
		{
			lock (Gate)
				values = null;
		}

		static Dictionary<string, object> Values
		{
			get
			{
				string file = FilePath;
				if (values != null && loadedFrom == file)
					return values;
				values = new Dictionary<string, object>();
				loadedFrom = file;
				if (File.Exists(file))
				{
					try
					{
						using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
						{
							foreach (JsonProperty p in doc.RootElement.EnumerateObject())
							{
								if (p.Value.ValueKind == JsonValueKind.String)
									values[p.Name] = p.Value.GetString();
								else if (p.Value.ValueKind == JsonValueKind.Number)
									values[p.Name] = p.Value.TryGetInt32(out int i) ? (object)i : (float)p.Value.GetDouble();
							}
						}
					}
					catch (JsonException e)
					{
						Debug.LogError("PlayerPrefs: " + file + ": " + e.Message);
					}
				}
				return values;
			}
		}

		static void Write()
		{
			Directory.CreateDirectory(Host.DataPath);
			using (FileStream stream = File.Create(FilePath))
			using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
			{
				w.WriteStartObject();
				foreach (KeyValuePair<string, object> kv in values)
				{
					if (kv.Value is int i)
						w.WriteNumber(kv.Key, i);
					else if (kv.Value is float f)
						w.WriteNumber(kv.Key, f);
					else
						w.WriteString(kv.Key, (string)kv.Value);
				}
				w.WriteEndObject();
			}
		}

		static void Set(string key, object value)
		{
			lock (Gate)
			{
				Values[key] = value;
				Write();
			}
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			lock (Gate)
				return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			lock (Gate)
				return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey(string key)
		{
			lock (Gate)
				return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			lock (Gate)
			{
				if (Values.Remove(key))
					Write();
			}
		}

		// Every change is already on disk.
		public static void Save()
		{
		}
	}
}
