// Replaces the old SimpleJSON library (JSONNode/JSONArray/JSONClass/JSONData, before JSONObject), written from
// the game's callers. JSON.Parse reads the text with System.Text.Json. A missing key or index, and a JSON null,
// give a JSONNull node that compares equal to null (`node != null` is false), whose Value is "" and whose
// AsArray/AsObject are null, as SimpleJSON's lazy nodes do.
using System.Collections.Generic;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        private static readonly JsonDocumentOptions Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        // The parsed tree, or null when the text is empty or not JSON.
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text, Options))
                {
                    return Build(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                // Malformed text gives null here, whereas SimpleJSON's parser throws on some
                // malformed input, such as unbalanced brackets.
                return null;
            }
        }

        private static JSONNode Build(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = Build(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    JSONArray arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray()) arr.Add(Build(item));
                    return arr;
                case JsonValueKind.String:
                    return new JSONData(e.GetString(), true);
                case JsonValueKind.Number:
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return new JSONData(e.GetRawText(), false);
                default:
                    return new JSONNull();
            }
        }
    }

    public abstract class JSONNode
    {
        public virtual JSONNode this[string key]
        {
            get { return new JSONNull(); }
            // Setting a key on a non-object node, a missing one included, is ignored here;
            // SimpleJSON's lazy node creates the object in its parent on assignment.
            set { }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONNull(); }
        }

        // The plain text of a value node, JSON text for an array or object, "" for null or missing.
        public virtual string Value
        {
            // An array or object gives its JSON text here, whereas SimpleJSON's base Value is the
            // empty string for them.
            get { return this is JSONNull ? string.Empty : ToString(); }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        public int AsInt
        {
            get
            {
                int v;
                return int.TryParse(Value, out v) ? v : 0;
            }
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s, true);
        }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.Value;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a is JSONNull;
            bool bNull = ReferenceEquals(b, null) || b is JSONNull;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // JSON text.
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal abstract void Write(StringBuilder sb);

        internal static void WriteString(string s, StringBuilder sb)
        {
            sb.Append('"').Append(JsonEncodedText.Encode(s, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString()).Append('"');
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : new JSONNull(); }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public void Add(JSONNode item)
        {
            items.Add(ReferenceEquals(item, null) ? new JSONNull() : item);
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                items[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONClass : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string key]
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> pair in items)
                {
                    if (pair.Key == key) return pair.Value;
                }
                return new JSONNull();
            }
            set
            {
                JSONNode node = ReferenceEquals(value, null) ? new JSONNull() : value;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].Key == key)
                    {
                        items[i] = new KeyValuePair<string, JSONNode>(key, node);
                        return;
                    }
                }
                items.Add(new KeyValuePair<string, JSONNode>(key, node));
            }
        }

        // A value by position.
        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index].Value : new JSONNull(); }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(items[i].Key, sb);
                sb.Append(':');
                items[i].Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    // A string, number or boolean value; Value is its plain text.
    public class JSONData : JSONNode
    {
        private readonly string value;
        private readonly bool isString;

        internal JSONData(string value, bool isString)
        {
            this.value = value ?? string.Empty;
            this.isString = isString;
        }

        public override string Value
        {
            get { return value; }
        }

        internal override void Write(StringBuilder sb)
        {
            // Numbers and booleans are written bare here; the older SimpleJSON writes every value
            // node in quotes, so 5 comes out as "5".
            if (isString) WriteString(value, sb);
            else sb.Append(value);
        }
    }

    // JSON null, and what a missing key or index gives.
    public class JSONNull : JSONNode
    {
        internal override void Write(StringBuilder sb)
        {
            sb.Append("null");
        }
    }
}
