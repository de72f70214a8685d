// Stand-in for the Unity engine: loading assets (Resources, AssetBundle, TextAsset, AsyncOperation); art is blank placeholders, data files are read from Application.dataPath/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset() : this(string.Empty, new byte[0])
        {
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        // UTF-8, 去掉开头的 BOM
        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); }
        }
    }

    // 异步操作: 这里的操作都是当场完成的
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done = true;

        internal AsyncOperation()
        {
        }

        public bool isDone
        {
            get { return m_Done; }
        }
    }

    public static class Resources
    {
        // 同一路径给同一个占位预制件, 如 Unity
        private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        private static string Root
        {
            get { return Application.dataPath + "/Resources/"; }
        }

        public static Object Load(string path)
        {
            // With no type this loads a GameObject; Unity's one-argument Resources.Load returns an
            // asset of any type.
            return Load(path, typeof(GameObject));
        }

        // 预制件 (或其上的组件) 为占位物体; TextAsset 读随游戏发布的数据文件 (.txt 或 .bytes), 没有则 null; 其他为空白资源
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(GameObject);
            if (type == typeof(TextAsset))
            {
                foreach (string ext in new string[] { ".txt", ".bytes" })
                {
                    string file = Root + path + ext;
                    if (File.Exists(file))
                        return new TextAsset(LastPart(path), File.ReadAllBytes(file));
                }
                return null;
            }
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab;
                if (!s_Prefabs.TryGetValue(path, out prefab) || prefab == null)
                {
                    // Any path gets a placeholder, even one with no asset behind it; Unity returns
                    // null for a missing path.
                    prefab = EngineLoop.Placeholder(path);
                    s_Prefabs[path] = prefab;
                }
                return type.IsAssignableFrom(typeof(GameObject)) ? prefab : prefab.GetComponent(type);
            }
            return BlankAsset(type, path);
        }

        // 目录下的数据文件 (.txt/.bytes), 按名字排序
        public static Object[] LoadAll(string path)
        {
            // Only .txt and .bytes files come back, as TextAssets; Unity returns every asset in
            // the folder.
            List<Object> found = new List<Object>();
            string dir = Root + path;
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    if (file.EndsWith(".txt") || file.EndsWith(".bytes"))
                        found.Add(new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)));
                }
            }
            else
            {
                Object one = Load(path, typeof(TextAsset));
                if (one != null)
                    found.Add(one);
            }
            return found.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Returns an operation that is already done and frees nothing; in Unity the unloading
            // takes place over later frames.
            return new AsyncOperation();
        }

        // 路径的最后一段, 不带扩展名
        internal static string LastPart(string path)
        {
            string name = path.Replace('\\', '/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            return dot > 0 ? name.Substring(0, dot) : name;
        }

        // 指定类型的空白资源 (纹理, 声音, 材质, 文本…), 以路径最后一段命名
        internal static Object BlankAsset(Type type, string path)
        {
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
                return null;
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = LastPart(path);
            return asset;
        }
    }

    // 资源包: 里面都是空白占位
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
        private GameObject m_MainAsset;

        internal AssetBundle(string name)
        {
            this.name = name;
        }

        // 不读文件内容: 包里的美术资源本来就是空白的
        public static AssetBundle CreateFromFile(string path)
        {
            // There is no file check; Unity gives null for a file it cannot open.
            return new AssetBundle(Path.GetFileName(path));
        }

        // 以包的文件名命名的占位预制件
        public Object mainAsset
        {
            get
            {
                if (m_MainAsset == null)
                    m_MainAsset = EngineLoop.Placeholder(name);
                return m_MainAsset;
            }
        }

        public Object Load(string name)
        {
            return Load(name, typeof(GameObject));
        }

        public Object Load(string name, Type type)
        {
            string key = type.FullName + ":" + name;
            Object asset;
            if (m_Loaded.TryGetValue(key, out asset) && asset != null)
                return asset;
            // Any name gets an asset; Unity returns null for a name that is not in the bundle.
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = EngineLoop.Placeholder(name);
                asset = type.IsAssignableFrom(typeof(GameObject)) ? prefab : prefab.GetComponent(type);
            }
            else
            {
                asset = Resources.BlankAsset(type, name);
            }
            m_Loaded[key] = asset;
            return asset;
        }

        // 包里已知的只有主资源
        public Object[] LoadAll()
        {
            return new Object[] { mainAsset };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in m_Loaded.Values)
                    DestroyImmediate(asset is Component ? ((Component)asset).gameObject : asset);
                if (m_MainAsset != null)
                    DestroyImmediate(m_MainAsset);
            }
            m_Loaded.Clear();
            m_MainAsset = null;
            DestroyImmediate(this);
        }
    }
}
