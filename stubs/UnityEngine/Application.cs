// Stand-in for the Unity engine: Application (scenes from the table in EngineLoop, data folders under GAME_DATA), Time on game time, Debug to the console.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public static class Application
    {
        public static bool runInBackground;
        public static int targetFrameRate = -1;

        // GAME_DATA 指定的目录, 默认是程序旁边的 data 目录
        internal static string DataRoot
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(AppContext.BaseDirectory, "data");
                return root;
            }
        }

        private static string Folder(string name)
        {
            string path = Path.Combine(DataRoot, name);
            Directory.CreateDirectory(path);
            return path.Replace('\\', '/');
        }

        public static string persistentDataPath
        {
            get { return Folder("persistent"); }
        }

        public static string streamingAssetsPath
        {
            get { return Folder("StreamingAssets"); }
        }

        public static string dataPath
        {
            get { return Folder("Data"); }
        }

        public static RuntimePlatform platform
        {
            // This always reports Android, whatever machine runs the program, whereas Unity
            // reports the platform the player actually runs on.
            get { return RuntimePlatform.Android; }
        }

        public static bool isPlaying
        {
            // This is always true here, whereas Unity gives false in the editor outside play mode.
            get { return true; }
        }

        public static string loadedLevelName
        {
            get { return EngineLoop.s_LoadedLevel; }
        }

        public static void LoadLevel(string name)
        {
            EngineLoop.RequestLevel(name);
        }

        public static void LoadLevel(int index)
        {
            EngineLoop.RequestLevel(EngineLoop.SceneName(index) ?? index.ToString());
        }

        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)EngineLoop.s_Time; }
        }

        public static float deltaTime
        {
            get { return EngineLoop.FrameTime; }
        }

        // 也按游戏时间计, 每次运行结果相同
        public static float realtimeSinceStartup
        {
            get { return (float)EngineLoop.s_Time; }
        }

    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
