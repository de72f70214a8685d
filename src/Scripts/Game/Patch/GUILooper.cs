// GUILooper: 调试用, 补丁检查时 (调试模式下) 每个 GUI 循环在屏幕上显示更新状态和本地、服务器的版本
using UnityEngine;

public class GUILooper : MonoBehaviour
{
    private PatchChecker m_checker = null;

    void Start()
    {
        // PatchChecker must sit on the same GameObject, because OnGUI reads its uiStatus on every
        // GUI pass.
        m_checker = GetComponent<PatchChecker>();
    }

    void OnGUI()
    {
        // Outside debug mode nothing is drawn, but OnGUI is still called each GUI event.
        if (!Test.IsDebug())
        {
            return;
        }

        GUILayout.Label("Status: " + m_checker.uiStatus);
        // The major version is in the high 16 bits and the minor version in the low 16 bits. For
        // example, 0x00020005 prints as "2.5(131077)".
        GUILayout.Label(string.Format("Local: {0}.{1}({2}) Extra: {3} Apk: {4}",
            (GameLauncher.ResourceVer >> 16) & 0xFFFF, GameLauncher.ResourceVer & 0xFFFF, GameLauncher.ResourceVer,
            GameLauncher.ExtraVer, VersionDefine.APK_VER));
        GUILayout.Label(string.Format("Remote: {0}.{1}({2})",
            (PatchChecker.remoteInfo.iVersion >> 16) & 0xFFFF, PatchChecker.remoteInfo.iVersion & 0xFFFF, PatchChecker.remoteInfo.iVersion));
    }
}
