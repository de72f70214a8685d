// INIParser: .ini 文本的读取 ("[段]" 下一行一个 "键=值"), 按段取出键值表, 如补丁清单 v.bytes 的 FULL、DIFF、EXTRA 段
using System;
using System.Collections.Generic;

public class INIParser
{
    // 段名 -> (键 -> 值), 键按文件里的先后排列
    private Dictionary<string, Dictionary<string, string>> m_dictSections = new Dictionary<string, Dictionary<string, string>>();

    public INIParser(string text)
    {
        // 第一个段之前的键值不用
        Dictionary<string, string> dict = null;
        // Splitting on both '\r' and '\n' with RemoveEmptyEntries handles CRLF and LF text alike
        // and drops blank lines.
        foreach (string raw in text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string line = raw.Trim();
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                string section = line.Substring(1, line.Length - 2).Trim();
                // A repeated section header reopens the same dictionary, so its keys merge. A key
                // seen again overwrites the earlier value.
                if (!m_dictSections.TryGetValue(section, out dict))
                {
                    dict = new Dictionary<string, string>();
                    m_dictSections.Add(section, dict);
                }
                continue;
            }

            // The line splits at the first '=', so values may contain '='. For example, "a=b=c"
            // gives key "a" and value "b=c". Lines without '=' are skipped.
            int idx = line.IndexOf('=');
            if (idx >= 0 && dict != null)
            {
                dict[line.Substring(0, idx).Trim()] = line.Substring(idx + 1).Trim();
            }
        }
    }

    // 一个段的全部键值, 没有这个段时为 null
    public Dictionary<string, string> this[string section]
    {
        get
        {
            Dictionary<string, string> dict;
            // A missing section gives null rather than an empty table, so callers must check
            // before reading keys.
            if (m_dictSections.TryGetValue(section, out dict))
            {
                return dict;
            }
            return null;
        }
    }
}
