// 场景切换: 记下要去的场景 (NextLevelName), 载入画面留到新场景载入完, 其间释放旧场景的资源; 各场景的背景音乐
using System.Collections;
using UnityEngine;

public class Loading : MonoBehaviour
{
    // 正在去的 (载入完之后即当前的) 场景
    public static string NextLevelName = string.Empty;

    private static Loading mInstance = null;

    public static void LoadLevel(string levelName)
    {
        NextLevelName = levelName;
        if (mInstance == null)
        {
            GameObject go = new GameObject("Loading");
            DontDestroyOnLoad(go);
            mInstance = go.AddComponent<Loading>();
        }
    }

    // 场景的背景音乐 (Audio/BGM/LoginBGM, TownBGM, WorldBGM, BattleBGM), 先载入备用
    public static AudioClip PreloadSceneMusic(string sceneName)
    {
        return AssetBundleLoader.LoadAudio(string.Format("Audio/BGM/{0}BGM", sceneName));
    }

    // 载入画面显示一帧之后, 释放旧场景不再用的资源, 再载入场景 (载入时以最后一次要求的场景为准)
    IEnumerator Start()
    {
        yield return null;
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Application.LoadLevel(NextLevelName);
    }

    // 载入期间又要求了别的场景: 接着载入它
    void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == NextLevelName)
            Destroy(gameObject);
        else
            Application.LoadLevel(NextLevelName);
    }

    void OnDestroy()
    {
        if (mInstance == this)
            mInstance = null;
    }
}
