// Stand-in for SimpleJSON (namespace SimpleJSON): JSONNode and JSONClass over a
// System.Text.Json.Nodes tree, which does the parsing and writing. A key or index that is not there
// gives a node that compares equal to null, reads as null or 0, and adds itself to its parent once
// it is given a value (node["key"].AsInt = 5).
using System.Globalization;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal JsonNode node;
        readonly JSONNode parent;
        readonly string key;
        readonly int index;

        internal JSONNode(JsonNode node, JSONNode parent = null, string key = null, int index = -1)
        {
            this.node = node;
            this.parent = parent;
            this.key = key;
            this.index = index;
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonNode child = null;
                (node as JsonObject)?.TryGetPropertyValue(key, out child);
                return new JSONNode(child, this, key);
            }
            set { new JSONNode(null, this, key).Set(value?.node); }
        }

        public JSONNode this[int index]
        {
            get
            {
                JsonArray array = node as JsonArray;
                return new JSONNode(array != null && index >= 0 && index < array.Count ? array[index] : null, this, null, index);
            }
            set { new JSONNode(null, this, null, index).Set(value?.node); }
        }

        public int Count
        {
            get { return node is JsonObject o ? o.Count : node is JsonArray a ? a.Count : 0; }
        }

        public int AsInt
        {
            get
            {
                double number;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (int)number : 0;
            }
            set { Set(JsonValue.Create(value)); }
        }

        // The text of a string; the JSON of anything else; null when missing.
        string Value
        {
            get
            {
                string text;
                return node is JsonValue v && v.TryGetValue(out text) ? text : node?.ToJsonString();
            }
        }

        // Puts a value in this node's place in its parent, making the parent an object or an array
        // first if it was missing.
        void Set(JsonNode value)
        {
            value = value?.Parent == null ? value : value.DeepClone();
            if (parent != null)
            {
                if (parent.node == null)
                {
                    parent.Set(key != null ? new JsonObject() : (JsonNode)new JsonArray());
                }
                if (key != null)
                {
                    parent.node.AsObject()[key] = value;
                }
                else if (index < parent.node.AsArray().Count)
                {
                    parent.node.AsArray()[index] = value;
                }
                else
                {
                    parent.node.AsArray().Add(value);
                }
            }
            node = value;
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONNode(s == null ? null : JsonValue.Create(s));
        }

        public static implicit operator string(JSONNode n)
        {
            return ReferenceEquals(n, null) ? null : n.Value;
        }

        // A missing node and JSON null equal null.
        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.node == null;
            bool bNull = ReferenceEquals(b, null) || b is JSONNode n && n.node == null;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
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
            return node == null ? "" : node.ToJsonString();
        }

        public static JSONNode Parse(string aJSON)
        {
            return string.IsNullOrWhiteSpace(aJSON) ? null : new JSONNode(JsonNode.Parse(aJSON));
        }
    }

    public class JSONClass : JSONNode
    {
        public JSONClass() : base(new JsonObject())
        {
        }

        public void Add(string aKey, JSONNode aItem)
        {
            this[aKey] = aItem;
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
