// Stand-in for SimpleJSON (SimpleJSON.JSONNode, SimpleJSON.JSON): a JSON tree read with indexers by
// key and by position, Count, Value and the As* conversions FacebookLeaderBoard reads. The enums
// JSONNodeType and JSONTextMode of SimpleJSON are the game's own file src/SimpleJSON/SimpleJSON.cs.
// Reading a key or position that is not there gives an empty node (Value null, Count 0, As* 0),
// so chains like N["result"][i]["id"] never throw.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        enum Kind { Missing, Null, Bool, Number, String, Array, Object }

        static readonly JSONNode missing = new JSONNode(Kind.Missing, null);

        readonly Kind kind;
        readonly string text;
        readonly List<JSONNode> items = new List<JSONNode>();
        readonly List<string> keys = new List<string>();

        JSONNode(Kind kind, string text)
        {
            this.kind = kind;
            this.text = text;
        }

        public static JSONNode Parse(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return From(document.RootElement);
            }
        }

        static JSONNode From(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONNode obj = new JSONNode(Kind.Object, string.Empty);
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        int at = obj.keys.IndexOf(property.Name);
                        if (at >= 0)
                        {
                            obj.items[at] = From(property.Value);
                        }
                        else
                        {
                            obj.keys.Add(property.Name);
                            obj.items.Add(From(property.Value));
                        }
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONNode array = new JSONNode(Kind.Array, string.Empty);
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.items.Add(From(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return new JSONNode(Kind.String, element.GetString());
                case JsonValueKind.Number:
                    return new JSONNode(Kind.Number, element.GetRawText());
                case JsonValueKind.True:
                    return new JSONNode(Kind.Bool, "true");
                case JsonValueKind.False:
                    return new JSONNode(Kind.Bool, "false");
                default:
                    return new JSONNode(Kind.Null, null);
            }
        }

        /// <summary>An object's value under the key; an empty node when there is none.</summary>
        public JSONNode this[string key]
        {
            get
            {
                int at = kind == Kind.Object && key != null ? keys.IndexOf(key) : -1;
                return at >= 0 ? items[at] : missing;
            }
        }

        /// <summary>An array's item (or an object's value) at the position; an empty node when there is none.</summary>
        public JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : missing; }
        }

        /// <summary>The number of items of an array or values of an object; 0 for anything else.</summary>
        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>A string's text, a number's or bool's text as written; null for null or nothing.</summary>
        public string Value
        {
            get { return text; }
        }

        public int AsInt
        {
            get { return (int)AsLong; }
        }

        public long AsLong
        {
            get
            {
                long whole;
                if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
                {
                    return whole;
                }
                double number;
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (long)number : 0;
            }
        }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.Value;
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            return JSONNode.Parse(json);
        }
    }
}
