// Stands in for the MiniJSON and JSONObject (Defective Studios) JSON plug-ins.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Convert(doc.RootElement);
            } catch (JsonException) {
                return null;
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind) {
            case JsonValueKind.Object:
                Dictionary<string, object> dict = new Dictionary<string, object>();
                foreach (JsonProperty p in e.EnumerateObject())
                    dict[p.Name] = Convert(p.Value);
                return dict;
            case JsonValueKind.Array:
                List<object> list = new List<object>();
                foreach (JsonElement item in e.EnumerateArray())
                    list.Add(Convert(item));
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                long l;
                if (e.TryGetInt64(out l))
                    return l;
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
            }
        }
    }
}

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL, BAKED }

    public Type type;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    string value;

    /// <summary>A string value's own text (null for other types).</summary>
    public string str { get { return type == Type.STRING ? value : null; } }

    public JSONObject(Type t)
    {
        type = t;
    }

    JSONObject(Type t, string value)
    {
        type = t;
        this.value = value;
    }

    /// <summary>
    /// Fields are appended and the type is left as built, unlike JSONObject, whose AddField turns a
    /// non-object into an object; start from new JSONObject(Type.OBJECT).
    /// </summary>
    void Add(string name, JSONObject field)
    {
        keys.Add(name);
        list.Add(field);
    }

    public void AddField(string name, int val)
    {
        Add(name, new JSONObject(Type.NUMBER, val.ToString(CultureInfo.InvariantCulture)));
    }

    public void AddField(string name, long val)
    {
        Add(name, new JSONObject(Type.NUMBER, val.ToString(CultureInfo.InvariantCulture)));
    }

    public void AddField(string name, bool val)
    {
        Add(name, new JSONObject(Type.BOOL, val ? "true" : "false"));
    }

    public void AddField(string name, string val)
    {
        Add(name, val == null ? new JSONObject(Type.NULL) : new JSONObject(Type.STRING, val));
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        Print(sb);
        return sb.ToString();
    }

    void Print(StringBuilder sb)
    {
        switch (type) {
        case Type.STRING:
            Quote(sb, value);
            break;
        case Type.NUMBER:
        case Type.BOOL:
        case Type.BAKED:
            sb.Append(value);
            break;
        case Type.OBJECT:
        case Type.ARRAY:
            bool obj = type == Type.OBJECT;
            sb.Append(obj ? '{' : '[');
            for (int i = 0; i < list.Count; i++) {
                if (i > 0)
                    sb.Append(',');
                if (obj) {
                    Quote(sb, keys[i]);
                    sb.Append(':');
                }
                list[i].Print(sb);
            }
            sb.Append(obj ? '}' : ']');
            break;
        default:
            sb.Append("null");
            break;
        }
    }

    static void Quote(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s) {
            switch (c) {
            case '"': sb.Append("\\\""); break;
            case '\\': sb.Append("\\\\"); break;
            case '\n': sb.Append("\\n"); break;
            case '\r': sb.Append("\\r"); break;
            case '\t': sb.Append("\\t"); break;
            default:
                if (c < ' ')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
                break;
            }
        }
        sb.Append('"');
    }
}
