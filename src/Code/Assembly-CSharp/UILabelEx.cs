/*
 * Localizes label text through a static key-to-text table: Get returns the translation, or the key
 * itself when none exists, and both Text and Format go through it. Localize replaces the table
 * from a per-language file. On its first success it also loads the list of drawable character
 * codes, which Visible checks strings against.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class UILabelEx : UILabel
{
    private static Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    
    public string Text { get { return text; } set { text = Get(value); } }

    public static string Get(string key)
    {
        string val;
        if (!mDictionary.TryGetValue(key, out val))
        {
            val = key;
        }
        return val;
    }

    public static void Localize(string language)
    {
        string strPath = Application.persistentDataPath + "/localize";
        string strFile = Path.Combine(strPath, language + ".bytes");
        // If the language file is missing, the current table stays in use and the character list
        // is not loaded.
        if (File.Exists(strFile))
        {
            ByteReader reader = new ByteReader(File.ReadAllBytes(strFile));
            mDictionary = reader.ReadDictionary();

            // 防止反复读取unicode.bytes
            if (liUnicodes == null)
            {
                liUnicodes = new List<ushort>();
                // The file holds one decimal character code per line.
                string[] listTmp = File.ReadAllLines(Path.Combine(strPath, "unicode.bytes"));
                foreach (string sTmp in listTmp)
                {
                    liUnicodes.Add(ushort.Parse(sTmp));
                }
                Debug.Log("Unicodes = " + liUnicodes.Count);
            }
        }
    }

    public static string Format(string fmt, params object[] objs)
    {
        string value = Get(fmt);
        return string.Format(value, objs);
    }

    private static List<ushort> liUnicodes;

    //输入字符是否可见
    public static bool Visible(UILabel lb, string str)
    {
        // Until the character list is loaded, every string counts as visible.
        if (liUnicodes == null) return true;
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(str);
        for (int i = 0; i < bytes.Length / 2; i++)
        {
            // Rebuilds each UTF-16 code unit from its little-endian byte pair: "A" gives bytes 41
            // 00 and code 0x0041. A surrogate pair is checked as two separate units.
            int data = (bytes[i * 2 + 1] << 8) + bytes[i * 2];
            if (!liUnicodes.Contains((ushort)data))
            {
                byte[] data1 = { bytes[i * 2], bytes[i * 2 + 1] };
                Debug.Log(string.Format("{0:X00} {1:X00} = {2} ({3})", bytes[i * 2 + 1], bytes[i * 2], (bytes[i * 2 + 1] << 8) + bytes[i * 2], System.Text.Encoding.Unicode.GetString(data1)));
                return false;
            }
        }
        return true;
    }
}
