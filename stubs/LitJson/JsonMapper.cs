// Replaces LitJson's JsonMapper, written from the game's callers: ToObject(string) builds a JsonData tree
// (System.Text.Json reads the text), ToObject<T>(string) maps it onto T's public properties and fields
// (keys T lacks are skipped, as LitJson does), ToJson(object) writes public properties and fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        private static readonly JsonDocumentOptions Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        public static JsonData ToObject(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, Options))
            {
                return Build(doc.RootElement);
            }
        }

        public static T ToObject<T>(string json)
        {
            return (T)Map(ToObject(json), typeof(T));
        }

        public static string ToJson(object obj)
        {
            StringBuilder sb = new StringBuilder();
            WriteValue(obj, sb);
            return sb.ToString();
        }

        private static JsonData Build(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonData obj = JsonData.NewObject();
                    foreach (JsonProperty p in e.EnumerateObject()) obj.Set(p.Name, Build(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    JsonData arr = JsonData.NewArray();
                    foreach (JsonElement item in e.EnumerateArray()) arr.Add(Build(item));
                    return arr;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    // Any integer that fits a long goes through FromLong here, whereas LitJson's
                    // reader gives an int for values within int range and a long only beyond it.
                    if (e.TryGetInt64(out l)) return JsonData.FromLong(l);
                    return JsonData.FromDouble(e.GetDouble());
                case JsonValueKind.True:
                    return JsonData.FromBool(true);
                case JsonValueKind.False:
                    return JsonData.FromBool(false);
                default:
                    return null;
            }
        }

        private static object Map(JsonData data, Type type)
        {
            if (type == typeof(JsonData) || type == typeof(object)) return data;
            Type underlying = Nullable.GetUnderlyingType(type);
            if (data == null)
            {
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            }
            if (underlying != null) type = underlying;
            JsonType jt = data.GetJsonType();

            if (type == typeof(string))
            {
                return data.ToString();
            }
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array array = Array.CreateInstance(elementType, data.Count);
                for (int i = 0; i < data.Count; i++) array.SetValue(Map(data[i], elementType), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                IList items = (IList)Activator.CreateInstance(type);
                if (jt != JsonType.Array) throw new InvalidCastException("Cannot map " + jt + " onto " + type);
                for (int i = 0; i < data.Count; i++) items.Add(Map(data[i], elementType));
                return items;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, Convert.ToInt64(data.ToString(), CultureInfo.InvariantCulture));
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                if (jt == JsonType.Array || jt == JsonType.Object)
                    throw new InvalidCastException("Cannot map " + jt + " onto " + type);
                if (type == typeof(bool)) return bool.Parse(data.ToString());
                return Convert.ChangeType(data.ToString(), type, CultureInfo.InvariantCulture);
            }

            // A Dictionary target falls through to this member mapping, so its JSON keys find no
            // writable member and are dropped, whereas LitJson fills an IDictionary key by key.
            if (jt != JsonType.Object) throw new InvalidCastException("Cannot map " + jt + " onto " + type);
            object result = Activator.CreateInstance(type);
            foreach (KeyValuePair<string, JsonData> pair in data.ObjectList)
            {
                PropertyInfo prop = type.GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0)
                {
                    prop.SetValue(result, Map(pair.Value, prop.PropertyType));
                    continue;
                }
                FieldInfo field = type.GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (field != null && !field.IsInitOnly)
                {
                    field.SetValue(result, Map(pair.Value, field.FieldType));
                }
            }
            return result;
        }

        private static void WriteValue(object obj, StringBuilder sb)
        {
            if (obj == null)
            {
                sb.Append("null");
                return;
            }
            if (obj is JsonData jd)
            {
                JsonData.Write(jd, sb);
                return;
            }
            if (obj is string s)
            {
                JsonData.WriteString(s, sb);
                return;
            }
            if (obj is bool b)
            {
                sb.Append(b ? "true" : "false");
                return;
            }
            if (obj is Enum)
            {
                sb.Append(Convert.ToInt64(obj, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                return;
            }
            if (obj is double d)
            {
                // An integral double is written without a point here (2.0 gives "2"), while
                // LitJson's writer appends ".0" when the text has neither a point nor an exponent.
                sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
                return;
            }
            if (obj is float f)
            {
                sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
                return;
            }
            if (obj is IConvertible && obj.GetType().IsPrimitive || obj is decimal)
            {
                sb.Append(Convert.ToString(obj, CultureInfo.InvariantCulture));
                return;
            }
            // A dictionary is an IEnumerable, so it is written here as an array of Key/Value
            // objects, whereas LitJson writes an IDictionary as a JSON object.
            if (obj is IEnumerable items)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in items)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    WriteValue(item, sb);
                }
                sb.Append(']');
                return;
            }

            sb.Append('{');
            bool firstMember = true;
            Type type = obj.GetType();
            foreach (PropertyInfo prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanRead || prop.GetIndexParameters().Length > 0) continue;
                WriteMember(prop.Name, prop.GetValue(obj), sb, ref firstMember);
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                WriteMember(field.Name, field.GetValue(obj), sb, ref firstMember);
            }
            sb.Append('}');
        }

        private static void WriteMember(string name, object value, StringBuilder sb, ref bool first)
        {
            if (!first) sb.Append(',');
            first = false;
            JsonData.WriteString(name, sb);
            sb.Append(':');
            WriteValue(value, sb);
        }
    }
}
