// Stands in for JSONObject (Defective Studios): builds a JSON object or array field by field and
// writes it as JSON text with ToString. Non-ASCII characters are written as \u escapes.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    /// <summary>
    /// Only OBJECT and ARRAY exist in this stub, while the library's Type also has NULL, STRING,
    /// NUMBER, BOOL and BAKED.
    /// </summary>
    public enum Type
    {
        OBJECT,
        ARRAY
    }

    readonly Type type;
    readonly List<string> keys = new List<string>();
    readonly List<object> values = new List<object>();

    public JSONObject(Type t)
    {
        type = t;
    }

    public void AddField(string name, string val) { keys.Add(name); values.Add(val); }

    public void AddField(string name, int val) { keys.Add(name); values.Add(val); }

    public void AddField(string name, float val) { keys.Add(name); values.Add(val); }

    public void AddField(string name, bool val) { keys.Add(name); values.Add(val); }

    public void Add(JSONObject obj) { keys.Add(null); values.Add(obj); }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        Write(sb);
        return sb.ToString();
    }

    void Write(StringBuilder sb)
    {
        sb.Append(type == Type.OBJECT ? '{' : '[');
        for (int i = 0; i < values.Count; i++)
        {
            if (i > 0)
                sb.Append(',');
            if (type == Type.OBJECT)
            {
                WriteString(sb, keys[i]);
                sb.Append(':');
            }
            object v = values[i];
            if (v == null)
                sb.Append("null");
            else if (v is string)
                WriteString(sb, (string)v);
            else if (v is bool)
                sb.Append((bool)v ? "true" : "false");
            else if (v is float)
                sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (v is int)
                sb.Append(((int)v).ToString(CultureInfo.InvariantCulture));
            else
                ((JSONObject)v).Write(sb);
        }
        sb.Append(type == Type.OBJECT ? '}' : ']');
    }

    static void WriteString(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            if (c == '"' || c == '\\')
                sb.Append('\\').Append(c);
            else if (c < ' ' || c > '~')
                sb.Append("\\u").Append(((int)c).ToString("x4"));
            else
                sb.Append(c);
        }
        sb.Append('"');
    }
}
