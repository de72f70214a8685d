// Stand-in for the Unity engine: PlayerPrefs, kept in a text file in Application.persistentDataPath (one "type<TAB>key<TAB>value" line each), loaded on first use and written on each Set.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        // 已载入的文件; GAME_DATA 改变时重新载入
        private static string s_File;

        private static string FilePath
        {
            get { return Application.persistentDataPath + "/PlayerPrefs.txt"; }
        }

        private static void Load()
        {
            string file = FilePath;
            if (s_File == file)
                return;
            s_File = file;
            s_Values.Clear();
            if (!File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                int i;
                if (parts[0] == "int" && int.TryParse(value, out i))
                    s_Values[key] = i;
                else if (parts[0] == "string")
                    s_Values[key] = value;
            }
        }

        private static void Write()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in s_Values)
            {
                sb.Append(pair.Value is int ? "int" : "string").Append('\t');
                sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.ToString())).Append('\n');
            }
            File.WriteAllText(s_File, sb.ToString(), new UTF8Encoding(false));
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public static bool HasKey(string key)
        {
            Load();
            return s_Values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            Load();
            object value;
            return s_Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Load();
            s_Values[key] = value;
            // The whole file is rewritten on every set here, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or quit.
            Write();
        }

        public static string GetString(string key)
        {
            Load();
            object value;
            return s_Values.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Load();
            s_Values[key] = value ?? string.Empty;
            Write();
        }
    }
}
