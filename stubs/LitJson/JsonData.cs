// Stand-in for LitJson: JsonData as the game calls it, a JSON tree node read from and written with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    // The kinds of value a node holds, as LitJson names them.
    internal enum JsonType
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

    // One node of a JSON tree: an object, an array, a string, an int, a long, a double or a bool.
    // A JSON null inside an object or array is kept as a null reference, as LitJson keeps it.
    public class JsonData
    {
        private JsonType type;
        private OrderedDictionary<string, JsonData> instObject;
        private List<JsonData> instArray;
        private string instString;
        private int instInt;
        private long instLong;
        private double instDouble;
        private bool instBoolean;

        // A node that holds nothing yet; setting a key makes it an object.
        public JsonData()
        {
        }

        private JsonData(JsonType type)
        {
            this.type = type;
            if (type == JsonType.Object)
            {
                instObject = new OrderedDictionary<string, JsonData>();
            }
            else if (type == JsonType.Array)
            {
                instArray = new List<JsonData>();
            }
        }

        // The value under a key of an object; a missing key throws KeyNotFoundException.
        public JsonData this[string propName]
        {
            get
            {
                EnsureObject();
                return instObject[propName];
            }
            set
            {
                EnsureObject();
                instObject[propName] = value;
            }
        }

        public static implicit operator JsonData(string data)
        {
            JsonData node = new JsonData(JsonType.String);
            node.instString = data;
            return node;
        }

        public static explicit operator int(JsonData data)
        {
            if (data.type != JsonType.Int)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold an int");
            }
            return data.instInt;
        }

        public static explicit operator string(JsonData data)
        {
            if (data.type != JsonType.String)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold a string");
            }
            return data.instString;
        }

        // Compact JSON text of this node and everything under it.
        public string ToJson()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    Write(this, writer);
                }
                return Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Length);
            }
        }

        // As LitJson: a scalar gives its value, an object or array gives its kind.
        public override string ToString()
        {
            switch (type)
            {
                case JsonType.Object:
                    return "JsonData object";
                case JsonType.Array:
                    return "JsonData array";
                case JsonType.String:
                    return instString;
                case JsonType.Int:
                    return instInt.ToString(CultureInfo.InvariantCulture);
                case JsonType.Long:
                    return instLong.ToString(CultureInfo.InvariantCulture);
                case JsonType.Double:
                    return instDouble.ToString(CultureInfo.InvariantCulture);
                case JsonType.Boolean:
                    return instBoolean.ToString();
            }
            return "Uninitialized JsonData";
        }

        // Builds the tree of a parsed element (JsonMapper.ToObject hands the text to JsonDocument).
        internal static JsonData FromElement(JsonElement element)
        {
            JsonData node;
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    node = new JsonData(JsonType.Object);
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        node.instObject[property.Name] = FromElement(property.Value);
                    }
                    return node;
                case JsonValueKind.Array:
                    node = new JsonData(JsonType.Array);
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        node.instArray.Add(FromElement(item));
                    }
                    return node;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    int intValue;
                    long longValue;
                    if (element.TryGetInt32(out intValue))
                    {
                        node = new JsonData(JsonType.Int);
                        node.instInt = intValue;
                    }
                    else if (element.TryGetInt64(out longValue))
                    {
                        node = new JsonData(JsonType.Long);
                        node.instLong = longValue;
                    }
                    else
                    {
                        node = new JsonData(JsonType.Double);
                        node.instDouble = element.GetDouble();
                    }
                    return node;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    node = new JsonData(JsonType.Boolean);
                    node.instBoolean = element.GetBoolean();
                    return node;
            }
            return null;
        }

        private void EnsureObject()
        {
            if (type == JsonType.Object)
            {
                return;
            }
            if (type != JsonType.None)
            {
                throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            }
            type = JsonType.Object;
            instObject = new OrderedDictionary<string, JsonData>();
        }

        private static void Write(JsonData node, Utf8JsonWriter writer)
        {
            if (node == null)
            {
                writer.WriteNullValue();
                return;
            }
            switch (node.type)
            {
                case JsonType.Object:
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, JsonData> pair in node.instObject)
                    {
                        writer.WritePropertyName(pair.Key);
                        Write(pair.Value, writer);
                    }
                    writer.WriteEndObject();
                    break;
                case JsonType.Array:
                    writer.WriteStartArray();
                    foreach (JsonData item in node.instArray)
                    {
                        Write(item, writer);
                    }
                    writer.WriteEndArray();
                    break;
                case JsonType.String:
                    writer.WriteStringValue(node.instString);
                    break;
                case JsonType.Int:
                    writer.WriteNumberValue(node.instInt);
                    break;
                case JsonType.Long:
                    writer.WriteNumberValue(node.instLong);
                    break;
                case JsonType.Double:
                    // LitJson writes a double so that it reads back as a double: "2.0", not "2".
                    string text = node.instDouble.ToString("R", CultureInfo.InvariantCulture);
                    if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0)
                    {
                        text += ".0";
                    }
                    writer.WriteRawValue(text);
                    break;
                case JsonType.Boolean:
                    writer.WriteBooleanValue(node.instBoolean);
                    break;
                default:
                    writer.WriteNullValue();
                    break;
            }
        }
    }
}
