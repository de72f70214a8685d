// 场景切换: 记下要去的场景 (NextLevelName) 并载入它; 各场景的背景音乐
using UnityEngine;

public static class Loading
{
    // 正在去的 (载入完之后即当前的) 场景
    public static string NextLevelName = string.Empty;

    // 场景在本帧结束时载入 (同一帧里又要求了别的场景时以最后一次为准); 载入前暂停取网络数据,
    // 新场景的处理者 (如城镇的 PetMain) 注册之后再继续 (HandleGameNetMessage.OnLevelWasLoaded)
    public static void LoadLevel(string levelName)
    {
        NextLevelName = levelName;
        if (HandleGameNetMessage.HInstance != null)
            HandleGameNetMessage.HInstance.SendMessage("Pause");
        Application.LoadLevel(levelName);
    }

    // 场景的背景音乐 (Audio/BGM/LoginBGM, TownBGM, WorldBGM, BattleBGM), 先载入备用
    public static AudioClip PreloadSceneMusic(string sceneName)
    {
        return AssetBundleLoader.LoadAudio(string.Format("Audio/BGM/{0}BGM", sceneName));
    }
}
