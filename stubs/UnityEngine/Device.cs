// Stand-in for the Unity engine: the device (Screen 960x640, SleepTimeout, SystemInfo with plain values of this machine).
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        // 默认 -2: 按系统设置
        public static int sleepTimeout = -2;

        // 游戏按 960x640 设计
        public static int width
        {
            // Fixed at 960 by 640; Unity reports the real screen size.
            get { return 960; }
        }

        public static int height
        {
            get { return 640; }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        private static string s_DeviceID;

        // 由本机名得出, 每次运行相同
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_DeviceID == null)
                    s_DeviceID = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
                return s_DeviceID;
            }
        }

        public static string deviceModel
        {
            get { return "UnityEngine stand-in (" + Environment.MachineName + ")"; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }

        // MB
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }
}
