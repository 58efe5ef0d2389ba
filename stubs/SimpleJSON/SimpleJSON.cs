// Replaces the SimpleJSON script: the part ReadTiledMap uses, built on System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return JSONNode.From(doc.RootElement.Clone());
        }
    }

    /// <summary>A JSON value; a missing key or index gives an empty node (Value "", AsInt 0, Count 0).</summary>
    public class JSONNode
    {
        JsonElement _e;
        bool _missing = true;

        internal static JSONNode From(JsonElement e)
        {
            JSONNode n = e.ValueKind == JsonValueKind.Array ? new JSONArray() : new JSONNode();
            n._e = e;
            n._missing = false;
            return n;
        }

        JsonValueKind Kind { get { return _missing ? JsonValueKind.Undefined : _e.ValueKind; } }

        public JSONNode this[string key]
        {
            get { return Kind == JsonValueKind.Object && _e.TryGetProperty(key, out JsonElement v) ? From(v) : new JSONNode(); }
        }

        public JSONNode this[int index]
        {
            get { return index >= 0 && index < Count && Kind == JsonValueKind.Array ? From(_e[index]) : new JSONNode(); }
        }

        public int Count
        {
            get
            {
                if (Kind == JsonValueKind.Array) return _e.GetArrayLength();
                int c = 0;
                if (Kind == JsonValueKind.Object) foreach (var p in _e.EnumerateObject()) c++;
                return c;
            }
        }

        public string Value
        {
            get
            {
                JsonValueKind k = Kind;
                if (k == JsonValueKind.String) return _e.GetString();
                return k == JsonValueKind.Number || k == JsonValueKind.True || k == JsonValueKind.False ? _e.GetRawText() : "";
            }
        }

        /// <summary>The number, a decimal truncated, a numeric string parsed; anything else gives 0.</summary>
        public int AsInt
        {
            get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0; }
        }

        /// <summary>This node as an array; anything else gives an empty array.</summary>
        public JSONArray AsArray { get { return this as JSONArray ?? new JSONArray(); } }

        public static implicit operator int(JSONNode n) { return n == null ? 0 : n.AsInt; }

        public override string ToString() { return _missing ? "" : _e.GetRawText(); }
    }

    public class JSONArray : JSONNode { }
}
