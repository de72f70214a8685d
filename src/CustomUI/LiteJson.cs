/*
 * A minimal JSON object builder. The indexer stores values by key: a missing key reads as null,
 * and a write overwrites any earlier value. ToString writes one flat object in which strings are
 * quoted and escaped, null and bool become JSON literals, and any other value is written unquoted
 * with its default formatting.
 */
using System.Collections.Generic;
using System.Text;

public class LiteJson
{
    private Dictionary<string, object> dict;

    public LiteJson()
    {
        dict = new Dictionary<string, object>();
    }

    public object this[string key]
    {
        get
        {
            object val = null;
            dict.TryGetValue(key, out val);
            return val;
        }
        set
        {
            if (dict.ContainsKey(key))
            {
                dict[key] = value;
            }
            else
            {
                dict.Add(key, value);
            }
        }
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder("{");
        foreach (var kv in dict)
        {
            sb.AppendFormat("\"{0}\":", Escape(kv.Key));
            if (kv.Value is string)
            {
                sb.AppendFormat("\"{0}\",", Escape((string)kv.Value));
            }
            else if (kv.Value == null)
            {
                sb.Append("null,");
            }
            else if (kv.Value is bool)
            {
                sb.Append((bool)kv.Value ? "true," : "false,");
            }
            else
            {
                sb.AppendFormat("{0},", kv.Value);
            }
        }
        if (dict.Count > 0)
        {
            // Removes the comma after the last pair; an empty object stays "{}".
            sb.Remove(sb.Length - 1, 1);
        }
        sb.Append("}");
        return sb.ToString();
    }

    private static string Escape(string s)
    {
        StringBuilder e = new StringBuilder();
        foreach (char c in s)
        {
            if (c == '"' || c == '\\') e.Append('\\').Append(c);
            else if (c < ' ') e.AppendFormat("\\u{0:x4}", (int)c);
            else e.Append(c);
        }
        return e.ToString();
    }
}
