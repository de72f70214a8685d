/*
 * Boots the game. Awake and Start set device options, read the APK version code and build the
 * persistent-data paths, then an optional splash leads either to SDK login or to spawning an
 * AssetBundleLoader. Prepare wipes cached and extracted data when a new MD5 differs from the
 * stored one, and Ready reads the resource versions and adds a PatchChecker. A pack name put in
 * strReadyForUnpack is unpacked from Update once AssetsTransfer is idle, after which the patch
 * check runs again. Launch extracts five text bundles to folders, loads eight asset bundles with
 * progress, and opens the Login level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;


public class GameLauncher : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key under which the last accepted MD5 is stored; Prepare compares against it.
	/// </summary>
	private const string MD5_KEY = "MD5-V";
    /// <summary>
    /// Suffix of the sidecar file beside a pack that holds its resume state as
    /// "total|current|offset".
    /// </summary>
    private const string PACK_INFO_EXT = ".info";

    /// <summary>
    /// Parsed from the first line of the bundle list written as "res.ext", so "12.3" gives resV 12
    /// and extV 3; static so ResourceVer and ExtraVer can be read without an instance, and 0 until
    /// refreshVersion runs.
    /// </summary>
    private static int resV = 0;
    private static int extV = 0;

    public PatchUI uiPatch = null;
    public UpdateReport Reporter;

    [HideInInspector]
    public string dirApkToInstall = string.Empty;
    [HideInInspector]
    public string PathLocalPatches = string.Empty;
    /// <summary>
    /// Works as a request flag: any non-empty pack name makes Update start unpacking it and then
    /// clear it.
    /// </summary>
    [HideInInspector]
    public string strReadyForUnpack = string.Empty;

    /// <summary>
    /// Folders that hold text assets extracted from bundles; they are deleted on an MD5 change or
    /// when their bundle is unpacked, so the next Launch writes them again.
    /// </summary>
    private string PathConfigIni = string.Empty;
    private string PathBattleIni = string.Empty;
    private string PathNameFont = string.Empty;
    private string PathStory = string.Empty;
    private string PathLocalize = string.Empty;

    public static bool IsDebug = false;

    public static int ResourceVer { get { return resV; } }
    public static int ExtraVer { get { return extV; } }

    void Log(string log)
    {
        Debug.Log(string.Format("[LAUNCHER] >> {0}", log));
    }

    void Awake()
    {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = true;
        Application.targetFrameRate = 25;

		string appInfo = SetupApk.GetAppInfo();
		Log(appInfo);
		// The app info must be JSON containing an integer "versionCode", which the explicit cast
		// requires.
		JsonData jd = JsonMapper.ToObject(appInfo);
		VersionDefine.APK_VER = (int)jd["versionCode"];

        UCCallbackMessage.Init();
    }

    void Start()
    {
    	Log(GetPhoneInfo.GetPhoneOSInfo());
		// These paths are only set here, so Prepare, Launch and the unpack callbacks depend on
		// Start having run first.
		PathLocalPatches = Application.persistentDataPath + "/patches";
		PathConfigIni = Application.persistentDataPath + "/config";
		PathBattleIni = Application.persistentDataPath + "/config_bs";
		PathNameFont = Application.persistentDataPath + "/NameFont";
        PathStory = Application.persistentDataPath + "/story";
        PathLocalize = Application.persistentDataPath + "/localize";
		dirApkToInstall = Application.persistentDataPath;

        if (SdkControl.NeedSlpash())
            StartSplash();
        else
            FinishSplash(null);
    }

    void Update()
    {
        // While another transfer holds AssetsTransfer, only its progress is shown; the unpack
        // waits until the lock and transfer both end.
        if (!string.IsNullOrEmpty(strReadyForUnpack))
        {
            if (AssetsTransfer.IsLock || AssetsTransfer.IsTransfering)
            {
                uiPatch.SetStatus(PatchChecker.UIStatus.UPDATE_DECOMPRESS);
                uiPatch.lbDetail.text = string.Empty;
                uiPatch.SetProgress((float)AssetsTransfer.Count / (float)AssetsTransfer.Total);
            }
            else
            {
                UnpackAssetBundles(strReadyForUnpack);
                // Cleared right after starting so the same pack is not unpacked again on the next
                // frame.
                strReadyForUnpack = string.Empty;
            }
        }
    }

	void StartSplash()
    {
	    uiPatch.spSplash.alpha = 1f;
	    // Holds the splash fully visible for 2 seconds (alpha 1 to 1), then EndSplash fades it out
	    // over 0.5 seconds and hands over to FinishSplash.
	    TweenAlpha ta = TweenAlpha.Begin(uiPatch.spSplash.gameObject, 2f, 1f);
	    ta.onFinished = EndSplash;
    }
    
    void EndSplash(UITweener tween)
    {
	    TweenAlpha ta = TweenAlpha.Begin(uiPatch.spSplash.gameObject, 0.5f, 0f);
	    ta.onFinished = FinishSplash;
    }
    
    void FinishSplash(UITweener tween)
    {
    	GameObject.Destroy(tween);
        // A "login" setting routes through SDK login; any other value or a missing key starts the
        // bundle loader directly.
        if (ResData.getString("setting.afterSplash", string.Empty) == "login")
            SdkControl.Login();
        else
            LuanchLoader();
	}

	void LuanchLoader()
    {
        NGUITools.AddChild<AssetBundleLoader>(null);
    }
    
    public void Prepare(string md5Save)
    {
        System.DateTime time = DateTime.Now;
        // Notification ids are year*1000 + day of year, so day 45 of year Y gives Y*1000+45; this
        // cancels the reminder scheduled for today.
        OneNotification.Unregist(time.Year*1000 + time.DayOfYear);

        string strMD5Cur = PlayerPrefs.GetString(MD5_KEY);
        Log(string.Format("PREF:{0}; SAVE:{1}", strMD5Cur, md5Save));

        // PlayerPrefs.GetString returns an empty string when the key is absent, so a first run
        // with a non-empty MD5 also takes this branch and wipes caches.
        if (strMD5Cur != md5Save)
        {
            // delete shader
            string shaderPath = Path.Combine(Application.persistentDataPath, "shader");
            if (Directory.Exists(shaderPath))
                Directory.Delete(shaderPath, true);

            // delete cache
            string unitycachePath = Path.Combine(Application.persistentDataPath, "UnityCache");
            if (Directory.Exists(unitycachePath))
                Directory.Delete(unitycachePath, true);

            if (Directory.Exists(PathConfigIni))
                Directory.Delete(PathConfigIni, true);

            if (Directory.Exists(PathBattleIni))
                Directory.Delete(PathBattleIni, true);

            if (Directory.Exists(PathNameFont))
                Directory.Delete(PathNameFont, true);

            if (Directory.Exists(PathStory))
                Directory.Delete(PathStory, true);

            if (Directory.Exists(PathLocalize))
                Directory.Delete(PathLocalize, true);

            // The whole bundle root goes too, so every bundle must be fetched again by the patch
            // step.
            if (Directory.Exists(AssetBundleLoader.bundleRootPath))
                Directory.Delete(AssetBundleLoader.bundleRootPath, true);

            // Nulled so the check below stores the new MD5; when the values already match,
            // strMD5Cur is only rewritten if both are empty.
            strMD5Cur = null;

            // Schedules reminders at 11:00 on the next day and six days later, using the same id
            // formula so a later Prepare on that day unregisters it.
            System.DateTime ntime = time.AddDays(1);
            ntime = new System.DateTime(ntime.Year, ntime.Month, ntime.Day, 11, 00, 0);
            OneNotification.RegistOnce(ntime.Year*1000 + ntime.DayOfYear, ntime, "部落需要您", "亲，部落需要您，快上来看看吧。");
            ntime = time.AddDays(6);
            ntime = new System.DateTime(ntime.Year, ntime.Month, ntime.Day, 11, 00, 0);
            OneNotification.RegistOnce(ntime.Year * 1000 + ntime.DayOfYear, ntime, "部落需要您", "亲，部落需要您，快上来看看吧。");


            //first report
            Reporter.Report(VersionDefine.hostPlatform, (int)VersionDefine.m_dwPlatPort, "FIRST");
        }

        if (string.IsNullOrEmpty(strMD5Cur))
            PlayerPrefs.SetString(MD5_KEY, md5Save);
    }
    
    void refreshVersion()
    {
        string[] verLines = File.ReadAllLines(AssetBundleLoader.bundleListPath);
        // The first line must have at least two dot-separated integers; otherwise the indexing or
        // int.Parse throws.
        string[] vers = verLines[0].Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
        resV = int.Parse(vers[0]);
        extV = int.Parse(vers[1]);
        Log(string.Format("Refresh VER: Res={0};Ext={1};Apk={2}", resV, extV, VersionDefine.APK_VER));
        
        uiPatch.SetVersion(resV);
    }

    public void Ready()
    {
        Log(VersionDefine.m_SDKApp.ToString());
		Log(string.Format("\nSERVICE QQ:\t{0}\nSERVICE TEL:\t{1}\nSDK NAME:\t{2}\nVANDOR:\t{3}\nHOST:\t{4}:{5}",
        	VersionDefine.m_strQQ,VersionDefine.m_strTEL,VersionDefine.sdkName,VersionDefine.m_vandorID, VersionDefine.hostPlatform, VersionDefine.m_dwPlatPort));
        // Without a bundle list the versions keep their current values, which are 0 on a first
        // run.
        if (File.Exists(AssetBundleLoader.bundleListPath))
        {
        	refreshVersion();
        }
        else
            Log(string.Format("{0} NOT FOUND!!", AssetBundleLoader.bundleListPath));
        
        // Version checking and any downloads continue inside PatchChecker.
        gameObject.AddComponent<PatchChecker>();
    }

    public void UnpackAssetBundles(string path)
    {
		uiPatch.sliderUpdate.gameObject.SetActive(true);
		uiPatch.sliderUpdate.sliderValue = 0f;
		uiPatch.nextStatus = PatchChecker.UIStatus.UPDATE_DECOMPRESS;
		uiPatch.lbDetail.text = string.Empty;

		CLZMA.PackInfo pi = new CLZMA.PackInfo();
		// The PackInfo, including any resume state read below, is only used by the default branch;
		// the lzf and lzma branches extract by pack name alone.
		pi.packName = string.Copy(path);

		// The info file is looked up under PathLocalPatches, and must hold three '|'-separated
		// integers when present, or parsing throws.
		string infoPath = Path.Combine(PathLocalPatches, path + PACK_INFO_EXT);
        if (File.Exists(infoPath))
        {
            string[] str = File.ReadAllText(infoPath).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            pi.nTotal = int.Parse(str[0]);
            pi.nCurrent = int.Parse(str[1]);
            pi.offset = int.Parse(str[2]);
        }
    	
        // The extension picks the decoder: ".lzf" and ".lzma" are whole-file extracts, anything
        // else is a resumable CLZMA unpack.
        string ext = Path.GetExtension(pi.packName).TrimStart('.');
        switch (ext)
        {
            case "lzf":
                StartCoroutine(CLZF2.Extract(pi.packName, AssetBundleLoader.bundleRootPath, onUnpacking, doneUnpacking));
                break;
            case "lzma":
                StartCoroutine(CLZMA.Extract(pi.packName, AssetBundleLoader.bundleRootPath, onUnpacking, doneUnpacking));
                break;
            default:
                StartCoroutine(CLZMA.Unpack(pi, AssetBundleLoader.bundleRootPath, onUnpacking, doneUnpacking, infoPath));
                break;
        }
	}

    void onUnpacking(long current, long total, string fileName, long fileSize)
    {
        // Deleting an extracted text folder when its bundle is replaced matters because
        // OnByteAssets skips folders that already exist; this check runs on every progress
        // callback.
        if (fileName == "ini.unity3d")
        {
            if (Directory.Exists(PathConfigIni))
                Directory.Delete(PathConfigIni, true);
        }

        if (fileName == "BattleSceneIni.unity3d")
        {
            if (Directory.Exists(PathBattleIni))
                Directory.Delete(PathBattleIni, true);
        }
        
        if (fileName == "NameFont.unity3d")
        {
            if (Directory.Exists(PathNameFont))
                Directory.Delete(PathNameFont, true);
        }

        if (fileName == "Story.unity3d")
        {
            if (Directory.Exists(PathStory))
                Directory.Delete(PathStory, true);
        }
		
        if (fileName == "Localize.unity3d")
        {
            if (Directory.Exists(PathLocalize))
                Directory.Delete(PathLocalize, true);
        }

		// Stores a 0 to 1 fraction for the UI to move toward, e.g. 30 of 120 gives 0.25.
		uiPatch.nextProgress = (float)current / (float)total;
    }

    void doneUnpacking(string srcFile)
    {
        // Version is reread from the updated bundle list before the pack and its resume file are
        // removed, then the patch check runs again, reusing an existing PatchChecker if there is
        // one.
        refreshVersion();
        File.Delete(srcFile);
        File.Delete(srcFile + PACK_INFO_EXT);
        
        PatchChecker pc = GetComponent<PatchChecker>();
        if (pc) pc.Check(null);
        else gameObject.AddComponent<PatchChecker>();
    }

    static Dictionary<string, int> ud = null;
    public void Launch()
    {
        Log("Start launching game");
        // Each loader's parameter is the folder its text assets go to; OnByteFinish runs after all
        // five have been handled.
        AssetBundleLoader.ABLoadQueue init = new AssetBundleLoader.ABLoadQueue(OnByteFinish, null,
            new AssetBundleLoader.ABLoader("ini", OnByteAssets, PathConfigIni, true),
            new AssetBundleLoader.ABLoader("BattleSceneIni", OnByteAssets, PathBattleIni, true),
            new AssetBundleLoader.ABLoader("NameFont", OnByteAssets, PathNameFont, true),
            new AssetBundleLoader.ABLoader("Story", OnByteAssets, PathStory, true),
            new AssetBundleLoader.ABLoader("Localize", OnByteAssets, PathLocalize, true));
        AssetBundleLoader.Singleton.StartTask(init);
    }

    void OnByteAssets(AssetBundle ab, object param)
    {
        string dest = param as string;
        if (ab != null)
        {
            UnityEngine.Object[] objects = ab.LoadAll();
            // An existing folder counts as already synced, so only missing folders are created and
            // filled, each TextAsset becoming "<name>.bytes".
            if (!Directory.Exists(dest))
            {
                Log("Sync " + ab.mainAsset.name);
                Directory.CreateDirectory(dest);
                foreach (UnityEngine.Object o in objects)
                {
                    TextAsset txt = o as TextAsset;
                    if (txt != null)
                        File.WriteAllBytes(Path.Combine(dest, txt.name + ".bytes"), txt.bytes);
                }
            }
        }
    }

    void OnByteFinish(object param)
    {
    	uiPatch.SetProgress(0f);
        // The text bundles are unloaded before the asset bundles load.
        AssetBundleLoader.UnloadAll();
        // Each of the eight bundles adds 0.125 through OnBundleLoading, so progress reaches 1.0
        // when all have loaded.
        AssetBundleLoader.ABLoadQueue init = new AssetBundleLoader.ABLoadQueue(OnBundleFinish, null,
            new AssetBundleLoader.ABLoader("Audio", OnBundleLoading, 0.125f, false),
            new AssetBundleLoader.ABLoader("AllMaterial", OnBundleLoading, 0.125f, false),
            new AssetBundleLoader.ABLoader("AllAtlas", OnBundleLoading, 0.125f, false),
            new AssetBundleLoader.ABLoader("AllFonts", OnBundleLoading, 0.125f, false),
            new AssetBundleLoader.ABLoader("AllPrefabs", OnBundleLoading, 0.125f, false),
            new AssetBundleLoader.ABLoader("fzcy_0.Texture", OnBundleLoading, 0.125f, false),
            new AssetBundleLoader.ABLoader("Scenes", OnBundleLoading, 0.125f, false),
            new AssetBundleLoader.ABLoader("BGLoading.Texture", OnBundleLoading, 0.125f, false));
        AssetBundleLoader.Singleton.StartTask(init);
    }

    void OnBundleLoading(AssetBundle ab, object param)
    {
        uiPatch.AddProgress((float)param);
    }

    void OnBundleFinish(object param)
    {
        // Hands control to the Login level once every asset bundle is loaded.
        Loading.LoadLevel("Login");
    }

}
