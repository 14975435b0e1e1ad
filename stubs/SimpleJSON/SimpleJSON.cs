// Stand-in for SimpleJSON (namespace SimpleJSON): a small mutable JSON tree (JSONNode, JSONClass)
// whose text is read and written by System.Text.Json. A key or index that is not there gives a
// node that compares equal to null, reads as null, 0 or empty, and adds itself to its parent once
// it is given a value (node["key"].AsInt = 5, node["a"]["b"] = "c").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal JSONNode()
        {
        }

        public virtual JSONNode this[string key]
        {
            get { return new JSONMissing(this, key); }
            set { }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONMissing(this, index); }
            set { }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        // The text of a string, number or boolean; null for a missing node or JSON null; the JSON of
        // an object or array.
        internal virtual string Value
        {
            get { return ToString(); }
        }

        public virtual int AsInt
        {
            get
            {
                double number;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (int)number : 0;
            }
            set { }
        }

        internal virtual bool IsNull
        {
            get { return false; }
        }

        public static implicit operator JSONNode(string s)
        {
            return s == null ? JSONData.Null() : JSONData.Text(s);
        }

        public static implicit operator string(JSONNode node)
        {
            return ReferenceEquals(node, null) ? null : node.Value;
        }

        // A missing node and JSON null equal null.
        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.IsNull;
            bool bNull = ReferenceEquals(b, null) || (b is JSONNode node && node.IsNull);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            return b is string s && a is JSONData && a.Value == s;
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

        public override string ToString()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    Write(writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        internal virtual void Write(Utf8JsonWriter writer)
        {
            writer.WriteNullValue();
        }

        // Blank text gives null; text that is not JSON throws, as a parser does.
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
            {
                return null;
            }
            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return From(document.RootElement);
            }
        }

        static JSONNode From(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj.Add(property.Name, From(property.Value));
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(From(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return JSONData.Text(element.GetString());
                case JsonValueKind.Number:
                    return JSONData.Number(element.GetRawText());
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return JSONData.Boolean(element.GetBoolean());
                default:
                    return JSONData.Null();
            }
        }
    }

    public class JSONClass : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> entries = new List<KeyValuePair<string, JSONNode>>();

        int IndexOf(string key)
        {
            return entries.FindIndex(e => e.Key == key);
        }

        public override JSONNode this[string key]
        {
            get
            {
                int i = IndexOf(key);
                return i >= 0 ? entries[i].Value : new JSONMissing(this, key);
            }
            set { Add(key, value); }
        }

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < entries.Count ? entries[index].Value : new JSONMissing(this, index); }
            set
            {
                if (index >= 0 && index < entries.Count)
                {
                    entries[index] = new KeyValuePair<string, JSONNode>(entries[index].Key, OrNull(value));
                }
            }
        }

        public override int Count
        {
            get { return entries.Count; }
        }

        // Adds the key, or gives an existing key the new value.
        public void Add(string key, JSONNode value)
        {
            int i = IndexOf(key);
            if (i >= 0)
            {
                entries[i] = new KeyValuePair<string, JSONNode>(key, OrNull(value));
            }
            else
            {
                entries.Add(new KeyValuePair<string, JSONNode>(key, OrNull(value)));
            }
        }

        internal static JSONNode OrNull(JSONNode value)
        {
            return ReferenceEquals(value, null) || value is JSONMissing ? JSONData.Null() : value;
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (KeyValuePair<string, JSONNode> entry in entries)
            {
                writer.WritePropertyName(entry.Key);
                entry.Value.Write(writer);
            }
            writer.WriteEndObject();
        }
    }

    internal sealed class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : new JSONMissing(this, index); }
            set
            {
                if (index >= 0 && index < items.Count)
                {
                    items[index] = JSONClass.OrNull(value);
                }
                else
                {
                    Add(value);
                }
            }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        internal void Add(JSONNode value)
        {
            items.Add(JSONClass.OrNull(value));
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartArray();
            foreach (JSONNode item in items)
            {
                item.Write(writer);
            }
            writer.WriteEndArray();
        }
    }

    // A string, number, boolean or null.
    internal sealed class JSONData : JSONNode
    {
        enum Kind
        {
            Null,
            String,
            Number,
            Boolean
        }

        Kind kind;
        string text;

        JSONData(Kind kind, string text)
        {
            this.kind = kind;
            this.text = text;
        }

        internal static JSONData Null()
        {
            return new JSONData(Kind.Null, null);
        }

        internal static JSONData Text(string s)
        {
            return new JSONData(Kind.String, s);
        }

        internal static JSONData Number(string raw)
        {
            return new JSONData(Kind.Number, raw);
        }

        internal static JSONData Boolean(bool b)
        {
            return new JSONData(Kind.Boolean, b ? "true" : "false");
        }

        internal override string Value
        {
            get { return text; }
        }

        internal override bool IsNull
        {
            get { return kind == Kind.Null; }
        }

        public override int AsInt
        {
            get { return base.AsInt; }
            set
            {
                kind = Kind.Number;
                text = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            switch (kind)
            {
                case Kind.String:
                    writer.WriteStringValue(text);
                    break;
                case Kind.Number:
                    writer.WriteRawValue(text);
                    break;
                case Kind.Boolean:
                    writer.WriteBooleanValue(text == "true");
                    break;
                default:
                    writer.WriteNullValue();
                    break;
            }
        }
    }

    // A key or index that is not there. Giving it a value puts the value into its parent (a missing
    // parent puts itself into its own parent first, as an object or array).
    internal sealed class JSONMissing : JSONNode
    {
        readonly JSONNode parent;
        readonly string key;
        readonly int index;
        JSONNode placed;

        internal JSONMissing(JSONNode parent, string key)
        {
            this.parent = parent;
            this.key = key;
            index = -1;
        }

        internal JSONMissing(JSONNode parent, int index)
        {
            this.parent = parent;
            this.index = index;
        }

        internal override bool IsNull
        {
            get { return placed == null; }
        }

        internal override string Value
        {
            get { return placed == null ? null : placed.Value; }
        }

        public override int Count
        {
            get { return placed == null ? 0 : placed.Count; }
        }

        public override JSONNode this[string k]
        {
            get { return placed == null ? new JSONMissing(this, k) : placed[k]; }
            set { Place(placed ?? new JSONClass())[k] = value; }
        }

        public override JSONNode this[int i]
        {
            get { return placed == null ? new JSONMissing(this, i) : placed[i]; }
            set { Place(placed ?? new JSONArray())[i] = value; }
        }

        public override int AsInt
        {
            get { return placed == null ? 0 : placed.AsInt; }
            set
            {
                JSONData number = JSONData.Number("0");
                number.AsInt = value;
                Place(number);
            }
        }

        // Puts the node into the parent under this key or index, once, and answers for it from then on.
        JSONNode Place(JSONNode node)
        {
            if (placed == null || !ReferenceEquals(placed, node))
            {
                placed = node;
                if (key != null)
                {
                    parent[key] = node;
                }
                else
                {
                    parent[index] = node;
                }
            }
            return placed;
        }

        public override string ToString()
        {
            return placed == null ? "" : placed.ToString();
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            if (placed == null)
            {
                writer.WriteNullValue();
            }
            else
            {
                placed.Write(writer);
            }
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
