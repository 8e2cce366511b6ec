// Replaces LitJson's JsonData and JsonType (a fork of LitJson that also has ObjectList), written from the
// game's callers: a JSON value tree that keeps object keys in order. JSON null is held as a C# null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LitJson
{
    /// <summary>
    /// Holds one JSON value as a JsonType with a field per kind: arrays keep their items in a list,
    /// and objects keep key/value pairs in an ordered list that Set fills and the string indexer
    /// searches from the front. Write and ToJson turn a tree back into compact JSON text.
    /// </summary>
    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }

    public class JsonData
    {
        private JsonType type;
        private string stringValue;
        private long longValue;
        private double doubleValue;
        private bool boolValue;
        private List<JsonData> list;
        private List<KeyValuePair<string, JsonData>> objectList;

        internal static JsonData NewArray()
        {
            return new JsonData { type = JsonType.Array, list = new List<JsonData>() };
        }

        internal static JsonData NewObject()
        {
            return new JsonData { type = JsonType.Object, objectList = new List<KeyValuePair<string, JsonData>>() };
        }

        internal static JsonData FromLong(long value)
        {
            return new JsonData { type = value >= int.MinValue && value <= int.MaxValue ? JsonType.Int : JsonType.Long, longValue = value };
        }

        internal static JsonData FromDouble(double value)
        {
            return new JsonData { type = JsonType.Double, doubleValue = value };
        }

        internal static JsonData FromBool(bool value)
        {
            return new JsonData { type = JsonType.Boolean, boolValue = value };
        }

        public static implicit operator JsonData(int value)
        {
            return FromLong(value);
        }

        public static implicit operator JsonData(string value)
        {
            // In this stub a null string becomes an empty string, while LitJson keeps it as null.
            return new JsonData { type = JsonType.String, stringValue = value ?? string.Empty };
        }

        public JsonType GetJsonType()
        {
            return type;
        }

        public bool IsArray
        {
            get { return type == JsonType.Array; }
        }

        // Number of entries of an array or object; 0 for any other value.
        public int Count
        {
            get
            {
                // LitJson throws InvalidOperationException when a value that is not a collection
                // is counted, but here Count gives 0.
                if (list != null) return list.Count;
                if (objectList != null) return objectList.Count;
                return 0;
            }
        }

        // The key/value pairs of an object in key order; null for any other value.
        public IList<KeyValuePair<string, JsonData>> ObjectList
        {
            get { return objectList; }
        }

        // An array entry, or an object value by position; null when there is none.
        public JsonData this[int index]
        {
            get
            {
                if (list != null) return index >= 0 && index < list.Count ? list[index] : null;
                if (objectList != null) return index >= 0 && index < objectList.Count ? objectList[index].Value : null;
                return null;
            }
        }

        // An object value by key; null for a missing key.
        public JsonData this[string key]
        {
            get
            {
                // For a missing key LitJson's string indexer throws KeyNotFoundException, but this
                // stub returns null.
                if (objectList != null)
                {
                    foreach (KeyValuePair<string, JsonData> pair in objectList)
                    {
                        if (pair.Key == key) return pair.Value;
                    }
                }
                return null;
            }
        }

        internal void Add(JsonData value)
        {
            list.Add(value);
        }

        // Sets a key, keeping its place when the key is already there (the last duplicate wins).
        internal void Set(string key, JsonData value)
        {
            for (int i = 0; i < objectList.Count; i++)
            {
                if (objectList[i].Key == key)
                {
                    objectList[i] = new KeyValuePair<string, JsonData>(key, value);
                    return;
                }
            }
            objectList.Add(new KeyValuePair<string, JsonData>(key, value));
        }

        private bool IsNumber
        {
            get { return type == JsonType.Int || type == JsonType.Long || type == JsonType.Double; }
        }

        private double NumberValue
        {
            get { return type == JsonType.Double ? doubleValue : longValue; }
        }

        // The plain value for strings, numbers and booleans; JSON text for arrays and objects.
        public override string ToString()
        {
            switch (type)
            {
                case JsonType.String: return stringValue;
                case JsonType.Int:
                case JsonType.Long: return longValue.ToString(CultureInfo.InvariantCulture);
                case JsonType.Double: return doubleValue.ToString("R", CultureInfo.InvariantCulture);
                case JsonType.Boolean: return boolValue ? "true" : "false";
                case JsonType.Array:
                // LitJson's ToString gives the fixed words "JsonData array" or "JsonData object"
                // here, but this stub writes the JSON text.
                case JsonType.Object: return ToJson();
                default: return string.Empty;
            }
        }

        internal string ToJson()
        {
            StringBuilder sb = new StringBuilder();
            Write(this, sb);
            return sb.ToString();
        }

        internal static void Write(JsonData data, StringBuilder sb)
        {
            if (data == null)
            {
                sb.Append("null");
                return;
            }
            switch (data.type)
            {
                case JsonType.String:
                    WriteString(data.stringValue, sb);
                    break;
                case JsonType.Array:
                    sb.Append('[');
                    for (int i = 0; i < data.list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        Write(data.list[i], sb);
                    }
                    sb.Append(']');
                    break;
                case JsonType.Object:
                    sb.Append('{');
                    for (int i = 0; i < data.objectList.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        WriteString(data.objectList[i].Key, sb);
                        sb.Append(':');
                        Write(data.objectList[i].Value, sb);
                    }
                    sb.Append('}');
                    break;
                case JsonType.None:
                    sb.Append("null");
                    break;
                default:
                    sb.Append(data.ToString());
                    break;
            }
        }

        internal static void WriteString(string s, StringBuilder sb)
        {
            sb.Append('"').Append(JsonEncodedText.Encode(s, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString()).Append('"');
        }

        // Compares with another JsonData, a string, a number or a bool: numbers by value (whatever their
        // JsonType), strings ordinally, a number with a string by text, arrays and objects by reference.
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            JsonData other = obj as JsonData;
            if (other == null)
            {
                if (obj is string s) other = s;
                else if (obj is bool b) other = FromBool(b);
                else if (obj is int || obj is long || obj is short || obj is byte) other = FromLong(Convert.ToInt64(obj));
                else if (obj is double || obj is float || obj is decimal) other = FromDouble(Convert.ToDouble(obj));
                else return false;
            }
            if (ReferenceEquals(this, other)) return true;
            if (IsNumber && other.IsNumber) return NumberValue == other.NumberValue;
            // A number and a string are equal when their texts are (a desk id may come either way).
            if ((IsNumber && other.type == JsonType.String) || (type == JsonType.String && other.IsNumber))
                return ToString() == other.ToString();
            if (type != other.type) return false;
            switch (type)
            {
                case JsonType.String: return stringValue == other.stringValue;
                case JsonType.Boolean: return boolValue == other.boolValue;
                case JsonType.None: return true;
                default: return false;
            }
        }

        public override int GetHashCode()
        {
            if (IsNumber) return NumberValue.GetHashCode();
            switch (type)
            {
                case JsonType.String:
                    double d;
                    if (double.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d.GetHashCode();
                    return stringValue.GetHashCode();
                case JsonType.Boolean: return boolValue.GetHashCode();
                case JsonType.None: return 0;
                default: return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
            }
        }
    }
}
