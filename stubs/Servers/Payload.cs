// The payload parser of the stand-ins, shared by the server stand-in and the Player: "StructName {field: value, ...}" built to bytes with the game's own structs and Converter, and the table module's rows (stubs/ScriptModule) written to the file the module reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

public static class Payload
{
    // ---- payloads: "StructName {field: value, ...} + StructName {...}", "hex 0a0b...", "lzf <payload>" or nothing ----

    private static readonly Assembly s_Game = typeof(Converter).Assembly;

    public static byte[] Build(string payload)
    {
        payload = payload.Trim();
        if (payload.Length == 0)
            return new byte[0];
        if (payload.StartsWith("hex "))
            return Convert.FromHexString(payload.Substring(4).Replace(" ", string.Empty));
        if (payload.StartsWith("lzf "))
            return Lzf(Build(payload.Substring(4)));
        List<byte> bytes = new List<byte>();
        int pos = 0;
        while (true)
        {
            string name = Word(payload, ref pos);
            Type type = s_Game.GetType(name);
            if (type == null || !type.IsValueType)
                throw new FormatException("no struct named '" + name + "' in the game");
            Skip(payload, ref pos);
            object value = pos < payload.Length && payload[pos] == '{' ? Value(payload, ref pos, type) : Activator.CreateInstance(type);
            bytes.AddRange(Pack(value));
            Skip(payload, ref pos);
            if (pos >= payload.Length)
                break;
            if (payload[pos] != '+')
                throw new FormatException("expected '+' at " + pos + " in: " + payload);
            pos++;
        }
        return bytes.ToArray();
    }

    // LZF 压缩 (服务器这样打包的数据由 CLZF2.DllDecompress 解开): 全用原样段, 每段一个控制字节 (长度 - 1) 加至多 32 个字节
    private static byte[] Lzf(byte[] data)
    {
        List<byte> packed = new List<byte>();
        // Only literal runs are written, so nothing shrinks: 70 bytes become runs of 32, 32 and 6
        // with control bytes 31, 31 and 5, 73 bytes in all, whereas an LZF compressor also emits
        // back-references.
        for (int i = 0; i < data.Length; i += 32)
        {
            int n = Math.Min(32, data.Length - i);
            packed.Add((byte)(n - 1));
            packed.AddRange(new ArraySegment<byte>(data, i, n));
        }
        return packed.ToArray();
    }

    // 用游戏自己的 Converter 转成字节
    private static byte[] Pack(object value)
    {
        Fill(value.GetType(), ref value);
        MethodInfo m = typeof(Converter).GetMethod("Struct2Bytes").MakeGenericMethod(value.GetType());
        return (byte[])m.Invoke(null, new object[] { value });
    }

    // 定长数组字段补足长度 (结构数组的各元素也是), 以便封送
    private static void Fill(Type type, ref object value)
    {
        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            MarshalAsAttribute ma = f.GetCustomAttribute<MarshalAsAttribute>();
            if (f.FieldType.IsArray && ma != null && ma.Value == UnmanagedType.ByValArray)
            {
                Array a = (Array)f.GetValue(value);
                if (a == null || a.Length < ma.SizeConst)
                {
                    Array full = Array.CreateInstance(f.FieldType.GetElementType(), ma.SizeConst);
                    if (a != null)
                        Array.Copy(a, full, a.Length);
                    for (int i = a == null ? 0 : a.Length; i < full.Length && f.FieldType.GetElementType().IsValueType; i++)
                        full.SetValue(Activator.CreateInstance(f.FieldType.GetElementType()), i);
                    value = SetField(value, f, full);
                }
                Array elements = (Array)f.GetValue(value);
                for (int i = 0; i < elements.Length && IsStruct(elements.GetType().GetElementType()); i++)
                {
                    object element = elements.GetValue(i);
                    Fill(element.GetType(), ref element);
                    elements.SetValue(element, i);
                }
            }
            else if (IsStruct(f.FieldType))
            {
                object inner = f.GetValue(value);
                Fill(f.FieldType, ref inner);
                value = SetField(value, f, inner);
            }
        }
    }

    private static bool IsStruct(Type t)
    {
        return t.IsValueType && !t.IsPrimitive && !t.IsEnum;
    }

    // 设结构的字段: 用编译的赋值而不是 FieldInfo.SetValue (后者在 arm64 上写 Pack=4 结构中未对齐的 long 会出错)
    private static object SetField(object boxed, FieldInfo f, object value)
    {
        ParameterExpression o = Expression.Parameter(typeof(object));
        ParameterExpression v = Expression.Parameter(typeof(object));
        ParameterExpression t = Expression.Variable(f.DeclaringType);
        BlockExpression body = Expression.Block(new ParameterExpression[] { t },
            Expression.Assign(t, Expression.Convert(o, f.DeclaringType)),
            Expression.Assign(Expression.Field(t, f), Expression.Convert(v, f.FieldType)),
            Expression.Convert(t, typeof(object)));
        return Expression.Lambda<Func<object, object, object>>(body, o, v).Compile()(boxed, value);
    }

    private static void Skip(string s, ref int pos)
    {
        while (pos < s.Length && char.IsWhiteSpace(s[pos]))
            pos++;
    }

    private static string Word(string s, ref int pos)
    {
        Skip(s, ref pos);
        if (pos < s.Length && s[pos] == '"')
        {
            StringBuilder sb = new StringBuilder();
            pos++;
            while (pos < s.Length && s[pos] != '"')
            {
                if (s[pos] == '\\' && pos + 1 < s.Length)
                    pos++;
                sb.Append(s[pos++]);
            }
            pos++;
            return sb.ToString();
        }
        int start = pos;
        while (pos < s.Length && !char.IsWhiteSpace(s[pos]) && ",:{}[]+".IndexOf(s[pos]) < 0)
            pos++;
        return s.Substring(start, pos - start);
    }

    private static void Expect(string s, ref int pos, char c)
    {
        Skip(s, ref pos);
        if (pos >= s.Length || s[pos] != c)
            throw new FormatException("expected '" + c + "' at " + pos + " in: " + s);
        pos++;
    }

    private static object Value(string s, ref int pos, Type type)
    {
        Skip(s, ref pos);
        // 定长的文字字段 (byte[]) 可写成 "文字": 其 UTF-8 字节, 如游戏的 Converter 读它
        if (type == typeof(byte[]) && pos < s.Length && s[pos] == '"')
            return Encoding.UTF8.GetBytes(Word(s, ref pos));
        if (type.IsArray)
        {
            Expect(s, ref pos, '[');
            List<object> items = new List<object>();
            Skip(s, ref pos);
            while (s[pos] != ']')
            {
                items.Add(Value(s, ref pos, type.GetElementType()));
                Skip(s, ref pos);
                if (s[pos] == ',')
                    pos++;
                Skip(s, ref pos);
            }
            pos++;
            Array a = Array.CreateInstance(type.GetElementType(), items.Count);
            for (int i = 0; i < items.Count; i++)
                a.SetValue(items[i], i);
            return a;
        }
        if (type.IsValueType && !type.IsPrimitive && !type.IsEnum)
        {
            object value = Activator.CreateInstance(type);
            Expect(s, ref pos, '{');
            Skip(s, ref pos);
            while (s[pos] != '}')
            {
                string name = Word(s, ref pos);
                FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null)
                    throw new FormatException(type.Name + " has no field '" + name + "'");
                Expect(s, ref pos, ':');
                value = SetField(value, f, Value(s, ref pos, f.FieldType));
                Skip(s, ref pos);
                if (s[pos] == ',')
                    pos++;
                Skip(s, ref pos);
            }
            pos++;
            return value;
        }
        string word = Word(s, ref pos);
        if (type == typeof(string))
            return word;
        if (type.IsEnum)
            return Enum.Parse(type, word);
        if (type == typeof(bool))
            return word == "1" || word.ToLowerInvariant() == "true";
        return Convert.ChangeType(decimal.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
    }

    // ---- the table module's rows: "G_GetX key ... = row", the row a struct as above, "[int, ...]", one number, or nothing ----

    // 表模块在 G_InitModule 给的目录里读的文件
    public const string TABLES_FILE = "tables.bin";

    private static Dictionary<string, Type> s_Imports;

    // 行的文本转成表模块读的文件, 每行 (小端): 名字长度, 名字, 键数, 各键 (int64), 行的字节数, 行的字节
    public static byte[] Tables(string text)
    {
        MemoryStream file = new MemoryStream();
        BinaryWriter w = new BinaryWriter(file);
        int lineNo = 0;
        foreach (string raw in text.Split('\n'))
        {
            lineNo++;
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            int eq = line.IndexOf('=');
            string[] keys = eq < 0 ? new string[0] : line.Substring(0, eq).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (keys.Length == 0 || !Imports().ContainsKey(keys[0]))
                throw new FormatException("line " + lineNo + ": expected 'G_GetX [keys] = row' for an import of ScriptModule in the game");
            byte[] row;
            try
            {
                row = Row(line.Substring(eq + 1).Trim(), Imports()[keys[0]]);
            }
            catch (FormatException e)
            {
                throw new FormatException("line " + lineNo + ": " + e.Message, e);
            }
            byte[] name = Encoding.ASCII.GetBytes(keys[0]);
            w.Write(name.Length);
            w.Write(name);
            w.Write(keys.Length - 1);
            for (int i = 1; i < keys.Length; i++)
                w.Write(long.Parse(keys[i]));
            w.Write(row.Length);
            w.Write(row);
        }
        return file.ToArray();
    }

    // 一行的字节: 结构, int 的列表, 一个数 (函数返回 float 时为 float, 否则 int), 或者空 (只看有没有这一行)
    private static byte[] Row(string row, Type returns)
    {
        int pos = 0;
        if (row.StartsWith("["))
        {
            List<byte> bytes = new List<byte>();
            foreach (int i in (int[])Value(row, ref pos, typeof(int[])))
                bytes.AddRange(BitConverter.GetBytes(i));
            return bytes.ToArray();
        }
        if (row.Length > 0 && (char.IsDigit(row[0]) || row[0] == '-'))
            return returns == typeof(float) ? BitConverter.GetBytes((float)Value(row, ref pos, typeof(float))) : BitConverter.GetBytes((int)Value(row, ref pos, typeof(int)));
        return Build(row);
    }

    // 游戏对 ScriptModule 的导入 (DllImport): 入口名 -> 返回类型
    private static Dictionary<string, Type> Imports()
    {
        if (s_Imports == null)
        {
            s_Imports = new Dictionary<string, Type>();
            foreach (Type t in s_Game.GetTypes())
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    DllImportAttribute a = m.GetCustomAttribute<DllImportAttribute>();
                    if (a != null && a.Value == "ScriptModule")
                        s_Imports[a.EntryPoint ?? m.Name] = m.ReturnType;
                }
            }
        }
        return s_Imports;
    }
}
