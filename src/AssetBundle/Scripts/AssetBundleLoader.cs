// 资源包载入器: 从 bundleRootPath 下的资源包 (没有则从 Resources) 排队载入预制件、图集、声音, 实例化到父物体下并回调, 负责卸载; 启动时把安装包带的资源包转存到 bundleRootPath
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads prefabs, atlases and audio clips from bundle files under the persistent data path, falls
/// back to Resources when a bundle file is absent, and caches bundles and assets in static
/// dictionaries that every caller shares. LoadAsset answers from the cache, joins a pending request
/// for the same path, or queues a one-bundle task that RunTask opens with WWW and hands to
/// OnAssetBundle. LoadAssetSync and OpenBundleSync do the same work at once. At start it sends the
/// launcher an MD5 of the packaged bundle list, copies packaged bundles missing on disk, then sends
/// Ready. Asynchronous loading needs Singleton, which Awake sets; without it every asset load is
/// synchronous.
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
    // 资源包文件: bundleRootPath 下 "包名.unity3d", 包名即资源路径 (如 DynamicPrefabs/UIToolTip/ItemTip) 或 ini、Audio、mo3.Texture 这样的名字
    public const string BUNDLE_EXT = ".unity3d";
    // 资源包清单: 第一行是版本号 "资源版本.附加版本", 之后每行一个包名
    private const string LIST_FILE = "bundles.txt";
    private const string LAUNCHER = "/GameLauncher";

    public delegate void DelegateAdded(GameObject go);
    public delegate void DelegateAtlas(UIAtlas atlas, UISprite sp);
    public delegate void DelegateFinish(object param);
    public delegate void DelegateBundle(AssetBundle ab, object param);

    /// <summary>
    /// Set by Awake; the static loaders use it to start coroutines, and while it is null LoadAsset
    /// loads synchronously.
    /// </summary>
    public static AssetBundleLoader Singleton = null;

    public static string bundleRootPath
    {
        // Bundles are opened only from this writable folder, so TransferAll must copy the packaged
        // ones here first.
        get { return Application.persistentDataPath + "/AssetBundles"; }
    }

    public static string bundleListPath
    {
        get { return bundleRootPath + "/" + LIST_FILE; }
    }

    // 已打开的资源包 (包名 -> 包)
    private static Dictionary<string, AssetBundle> m_Bundles = new Dictionary<string, AssetBundle>();
    // 已载入的资源 (路径 -> 预制件或声音)
    private static Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
    // 正在载入的资源和等着它的回调
    private static Dictionary<string, List<Action<Object>>> m_Waiting = new Dictionary<string, List<Action<Object>>>();

    #region 载入任务

    // 一个资源包的载入: 打开后以 (包, param) 回调, bUnload 则回调之后卸载 (只取一次内容的包, 如配置)
    public class ABLoader
    {
        public string name;
        public DelegateBundle onLoaded;
        public object param;
        public bool bUnload;

        public ABLoader(string name, DelegateBundle onLoaded, object param, bool bUnload)
        {
            this.name = name;
            this.onLoaded = onLoaded;
            this.param = param;
            this.bUnload = bUnload;
        }
    }

    // 依次载入的一组资源包, 全部完成后以 param 回调
    public class ABLoadQueue
    {
        public DelegateFinish onFinish;
        public object param;
        public ABLoader[] loaders;

        public ABLoadQueue(DelegateFinish onFinish, object param, params ABLoader[] loaders)
        {
            this.onFinish = onFinish;
            this.param = param;
            this.loaders = loaders;
        }
    }

    public void StartTask(ABLoadQueue queue)
    {
        StartCoroutine(RunTask(queue));
    }

    /// <summary>
    /// Each loader's callback runs even when its bundle is null because the file is missing or
    /// failed to open, so callbacks must handle null.
    /// </summary>
    IEnumerator RunTask(ABLoadQueue queue)
    {
        foreach (ABLoader loader in queue.loaders)
        {
            AssetBundle ab;
            if (!m_Bundles.TryGetValue(loader.name, out ab))
            {
                string file = BundleFile(loader.name);
                if (File.Exists(file))
                {
                    WWW www = new WWW("file://" + file);
                    // Each yield waits for one bundle, so loaders in a queue open strictly in
                    // order.
                    yield return www;

                    AssetBundle opened;
                    // While waiting, OpenBundleSync or another task may have opened the same name;
                    // that bundle is reused so the dictionary keeps one bundle per name.
                    if (m_Bundles.TryGetValue(loader.name, out opened) && opened != null)
                    {
                        ab = opened;
                    }
                    else if (string.IsNullOrEmpty(www.error))
                    {
                        ab = www.assetBundle;
                        m_Bundles[loader.name] = ab;
                    }
                    else
                    {
                        Log(string.Format("Open {0} FAILED: {1}", file, www.error));
                    }
                }
            }

            if (loader.onLoaded != null)
                loader.onLoaded(ab, loader.param);

            // Unloading with false releases the bundle but keeps objects already taken from it
            // alive.
            if (ab != null && loader.bUnload)
                UnloadAssetBundle(loader.name, false);
        }

        if (queue.onFinish != null)
            queue.onFinish(queue.param);
    }

    #endregion

    #region 启动与转存

    void Awake()
    {
        Singleton = this;
        // Kept across scene loads so running load coroutines are not stopped by a scene change.
        DontDestroyOnLoad(gameObject);
    }

    // 先让启动器按安装包的清单判断是否换了安装包 (Prepare), 再转存资源包, 然后通知启动器检查更新 (Ready)
    IEnumerator Start()
    {
        GameObject launcher = GameObject.Find(LAUNCHER);

        WWW list = new WWW(StreamingUrl(LIST_FILE));
        yield return list;
        // An unreadable packaged list gives an empty string, which is still sent to the launcher.
        string md5 = string.IsNullOrEmpty(list.error) ? ToolEncode.GetMd5(list.text) : string.Empty;
        if (launcher != null)
            launcher.SendMessage("Prepare", md5);

        // Ready goes out only after the transfer coroutine has finished.
        yield return StartCoroutine(TransferAll());

        if (launcher != null)
            launcher.SendMessage("Ready");
    }

    // 把安装包带的 (StreamingAssets 下) 资源包中 bundleRootPath 还没有的拷过去, 最后是清单
    public IEnumerator TransferAll()
    {
        // If another transfer holds the lock, this call returns at once without copying anything.
        if (AssetsTransfer.IsLock)
            yield break;
        AssetsTransfer.Lock();

        WWW list = new WWW(StreamingUrl(LIST_FILE));
        yield return list;
        if (string.IsNullOrEmpty(list.error))
        {
            string[] lines = list.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> missing = new List<string>();
            // Starts at 1 to skip the version line; for lines "3.2", "ini", "Audio" only ini and
            // Audio are checked.
            for (int i = 1; i < lines.Length; i++)
            {
                string name = lines[i].Trim();
                if (!File.Exists(BundleFile(name)))
                    missing.Add(name);
            }
            // Progress total is the count of missing bundles, stepped once per bundle whether its
            // copy succeeded or failed.
            AssetsTransfer.Begin(missing.Count);
            foreach (string name in missing)
            {
                string dest = BundleFile(name);
                WWW www = new WWW(StreamingUrl(name + BUNDLE_EXT));
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                    WriteFile(dest, www.bytes);
                else
                    Log(string.Format("Transfer {0} FAILED: {1}", name, www.error));
                AssetsTransfer.Step();
            }

            // The list is written after the bundles and never overwrites an existing one.
            if (!File.Exists(bundleListPath))
                WriteFile(bundleListPath, list.bytes);
        }

        AssetsTransfer.Unlock();
    }

    #endregion

    #region 预制件

    public static void LoadPrefab(string path, DelegateAdded onLoaded)
    {
        LoadAsset(path, delegate(Object asset)
        {
            if (onLoaded != null)
                onLoaded(asset as GameObject);
        });
    }

    // 立即取得预制件 (未载入的当场载入)
    public static GameObject GetPrefab(string path)
    {
        return LoadAssetSync(path) as GameObject;
    }

    // 载入后实例化到 parent 下, 向新物体发送 Ready(param), 再以新物体回调
    public static void AddChild(GameObject parent, string path, object param = null, DelegateAdded onAdded = null)
    {
        LoadPrefab(path, delegate(GameObject prefab)
        {
            // 没有这个预制件: 以 null 回调 (调用方据此提示)
            if (prefab == null)
            {
                if (onAdded != null)
                    onAdded(null);
                return;
            }
            // Ready is sent before onAdded, so the new object's scripts get param before the
            // caller sees the object.
            GameObject go = NGUITools.AddChild(parent, prefab);
            go.SendMessage("Ready", param, SendMessageOptions.DontRequireReceiver);
            if (onAdded != null)
                onAdded(go);
        });
    }

    public static void AddChild(GameObject parent, string path, DelegateAdded onAdded)
    {
        AddChild(parent, path, null, onAdded);
    }

    // 立即实例化 (预制件未载入的当场载入)
    public static GameObject AddChild(string path, GameObject parent)
    {
        return NGUITools.AddChild(parent, GetPrefab(path));
    }

    /// <summary>
    /// Loads the prefab once, instantiates count copies and returns each copy's T; a count of zero
    /// gives an empty array.
    /// </summary>
    public static T[] AddChildren<T>(GameObject parent, string path, int count) where T : Component
    {
        GameObject prefab = GetPrefab(path);
        T[] children = new T[count];
        for (int i = 0; i < count; i++)
            children[i] = NGUITools.AddChild(parent, prefab).GetComponent<T>();
        return children;
    }

    #endregion

    #region 图集与声音

    // 载入图集预制件; 给了 sp 则换上这个图集, 然后回调
    public static void LoadAtlas(string path, UISprite sp = null, DelegateAtlas onLoaded = null)
    {
        LoadAsset(path, delegate(Object asset)
        {
            GameObject go = asset as GameObject;
            UIAtlas atlas = go != null ? go.GetComponent<UIAtlas>() : null;
            // ReferenceEquals separates "no sprite passed" from "sprite passed but since
            // destroyed", because Unity's == reports a destroyed object as null.
            if (!ReferenceEquals(sp, null))
            {
                if (sp == null)
                    return;     // 图集到达之前精灵已随界面销毁
                sp.atlas = atlas;
            }
            if (onLoaded != null)
                onLoaded(atlas, sp);
        });
    }

    // 声音在启动时打开的 "Audio" 包里 (路径的第一段是包名), 没有这个包时从 Resources 载入
    public static AudioClip LoadAudio(string path)
    {
        Object asset;
        if (m_Assets.TryGetValue(path, out asset) && asset != null)
            return asset as AudioClip;

        // Example: "Audio/ui/click" gives bundle "Audio" and asset name "click"; a path with no
        // slash is used whole for both.
        int slash = path.IndexOf('/');
        string bundleName = slash > 0 ? path.Substring(0, slash) : path;
        AssetBundle ab;
        if (m_Bundles.TryGetValue(bundleName, out ab) && ab != null)
            asset = ab.Load(path.Substring(path.LastIndexOf('/') + 1), typeof(AudioClip));
        else
            asset = Resources.Load(path, typeof(AudioClip));

        if (asset == null)
            Log("Audio NOT FOUND: " + path);
        // Misses are stored as null too, but the non-null check above makes a later call try
        // again.
        m_Assets[path] = asset;
        return asset as AudioClip;
    }

    #endregion

    #region 卸载

    public static void UnloadAssetBundle(string name, bool unloadAllLoadedObjects = false)
    {
        AssetBundle ab;
        if (m_Bundles.TryGetValue(name, out ab))
        {
            m_Bundles.Remove(name);
            // Single-asset bundles are named by asset path, so the cached asset shares this key
            // with its bundle.
            m_Assets.Remove(name);
            if (ab != null)
                ab.Unload(unloadAllLoadedObjects);
        }
    }

    /// <summary>
    /// Unloads with false so instantiated objects survive; clearing the asset cache forces every
    /// later request to reload.
    /// </summary>
    public static void UnloadAll()
    {
        foreach (AssetBundle ab in m_Bundles.Values)
        {
            if (ab != null)
                ab.Unload(false);
        }
        m_Bundles.Clear();
        m_Assets.Clear();
    }

    #endregion

    #region 内部

    // 有资源包文件就排队打开它取主资源, 否则从 Resources 载入; 同一路径同时只载入一次
    private static void LoadAsset(string path, Action<Object> onLoaded)
    {
        Object asset;
        // A cache hit runs the callback before LoadAsset returns.
        if (m_Assets.TryGetValue(path, out asset) && asset != null)
        {
            onLoaded(asset);
            return;
        }

        List<Action<Object>> waiting;
        // A request already in flight for this path: the callback joins its list and receives the
        // same asset.
        if (m_Waiting.TryGetValue(path, out waiting))
        {
            waiting.Add(onLoaded);
            return;
        }

        // With no Singleton or no bundle file, loading is synchronous and the callback runs before
        // return.
        if (Singleton == null || !File.Exists(BundleFile(path)))
        {
            onLoaded(LoadAssetSync(path));
            return;
        }

        waiting = new List<Action<Object>>();
        waiting.Add(onLoaded);
        // Registered before the task starts, so requests arriving meanwhile join this list instead
        // of starting a second load.
        m_Waiting[path] = waiting;

        // The bundle name is the asset path, which also travels as param; bUnload false leaves the
        // bundle open in m_Bundles.
        Singleton.StartTask(new ABLoadQueue(null, null, new ABLoader(path, OnAssetBundle, path, false)));
    }

    private static void OnAssetBundle(AssetBundle ab, object param)
    {
        string path = (string)param;
        // A null bundle falls back to Resources under the same path.
        Object asset = ab != null ? ab.mainAsset : Resources.Load(path);
        if (asset == null)
            Log("Asset NOT FOUND: " + path);
        m_Assets[path] = asset;

        List<Action<Object>> waiting = m_Waiting[path];
        // Removed before the callbacks run, so a callback asking for this path again gets the
        // cache or a fresh load, not this finished list.
        m_Waiting.Remove(path);
        foreach (Action<Object> onLoaded in waiting)
            onLoaded(asset);
    }

    private static Object LoadAssetSync(string path)
    {
        Object asset;
        if (m_Assets.TryGetValue(path, out asset) && asset != null)
            return asset;

        AssetBundle ab = OpenBundleSync(path);
        asset = ab != null ? ab.mainAsset : Resources.Load(path);
        if (asset == null)
            Log("Asset NOT FOUND: " + path);
        m_Assets[path] = asset;
        return asset;
    }

    private static AssetBundle OpenBundleSync(string name)
    {
        AssetBundle ab;
        // A stored entry is returned even when null, so a bundle that failed to open is not
        // retried until it is unloaded.
        if (m_Bundles.TryGetValue(name, out ab))
            return ab;

        string file = BundleFile(name);
        if (!File.Exists(file))
            return null;

        ab = AssetBundle.CreateFromFile(file);
        m_Bundles[name] = ab;
        return ab;
    }

    private static string BundleFile(string name)
    {
        // Example: "ini" becomes persistentDataPath + "/AssetBundles/ini.unity3d".
        return bundleRootPath + "/" + name + BUNDLE_EXT;
    }

    // 安装包里的文件: Android 上 streamingAssetsPath 已是 jar:file:// 地址, 其他平台是目录
    private static string StreamingUrl(string file)
    {
        string path = Application.streamingAssetsPath + "/" + file;
        return path.Contains("://") ? path : "file://" + path;
    }

    private static void WriteFile(string path, byte[] bytes)
    {
        // Bundle names such as DynamicPrefabs/UIToolTip/ItemTip contain folders, which must exist
        // before writing.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }

    private static void Log(string log)
    {
        Debug.Log(string.Format("[LOADER] >> {0}", log));
    }

    #endregion
}
