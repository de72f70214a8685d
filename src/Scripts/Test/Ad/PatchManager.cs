/*
 * Keeps the client version as a one-int struct in a small binary file. Start chooses the file path
 * per platform. CheckClientVersion then either writes a default version or reads the stored one
 * and caches it, and SaveUpdatedVersion overwrites it. The static methods rely on Start having set
 * m_szPath first.
 */
using System;
using System.IO;
using UnityEngine;
using System.Runtime.InteropServices;

public class PatchManager : MonoBehaviour
    {
    private static string m_szPath = string.Empty;
        void Start () 
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    // Mobile builds write under persistent data; other platforms use a folder
                    // beside the data folder.
                    m_szPath = Application.persistentDataPath + "/version";
                    break;
                default:
                    m_szPath = Application.dataPath + "/../norveno/version";
                    break;
            }
        }

    // App Startup. Check the client version.
    public static int CheckClientVersion()
    {

        // The struct size sets how many bytes are read, so exactly one version is loaded.
        int size = Marshal.SizeOf(typeof(SVersion));

        if (!File.Exists(m_szPath))
        {
            File.Create(m_szPath).Close();
            SVersion version = new SVersion();
            // 65536 is 1 in the high 16 bits, which GetVersion shows as "1.0".
            version.iVersionNumber = 65536;
            byte[] write = Converter.Struct2Bytes(version);

            FileStream fs = new FileStream(m_szPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            fs.Write(write, 0, write.Length);
            fs.Close();

            m_Version = version;
            return version.iVersionNumber;
        }
        else
        {
            FileStream fs = new FileStream(m_szPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            byte[] read = new byte[size];
            fs.Read(read, 0, size);
            fs.Close();

            SVersion version = Converter.Bytes2Struct<SVersion>(read);
            m_Version = version;
            return version.iVersionNumber;
        }
    }

    /// <summary>
    /// Writes from the start of the file. It does not touch m_Version, so GetVersion shows the old
    /// value until CheckClientVersion runs again.
    /// </summary>
    public static void SaveUpdatedVersion(int iVersion)
    {

        SVersion version = new SVersion();
        version.iVersionNumber = iVersion;
        byte[] write = Converter.Struct2Bytes(version);

        FileStream fs = new FileStream(m_szPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        fs.Write(write, 0, write.Length);
        fs.Close();
    }

    private static SVersion m_Version = new SVersion();
    public static string GetVersion()
    {
        // The high 16 bits give the major number and the low 16 bits the minor, so 65538 gives
        // "1.2".
        int v1 = (m_Version.iVersionNumber) >> 16;
        int v2 = m_Version.iVersionNumber & 0xFFFF;
        string str = v1.ToString() + "." + v2.ToString();
        return str;
    }
    private struct SVersion
    {
        public int iVersionNumber;
    }
}
