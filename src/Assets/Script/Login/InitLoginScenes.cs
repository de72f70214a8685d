/*
 * Sets up the login scene. Awake clears old data, applies the frame rate, background and screen
 * settings, starts audio, caches the version label and makes sure a persistent NetLogin object
 * exists. Start shows the version, closes the game socket, loads PlayerInfo and picks the next
 * step. A change-server flag reconnects the platform with fast or normal re-login. A
 * change-account flag opens account or SDK login. Otherwise StartLoginPanel is shown. Each flag is
 * cleared before it is acted on, so it is handled once.
 */
using UnityEngine;


public class InitLoginScenes : MonoBehaviour
{
    public UILabel m_lbVasion = null;

    /// <summary>
    /// Static so that other panels can reach the label through SetVasion. It is set in Awake and
    /// cleared in OnDestroy, so SetVasion needs this scene to be alive.
    /// </summary>
    public static GameObject m_objVasion;
    // Use this for initialization
    void Awake()
    {
        GameExit.ClearData();       // 清除数据

        Application.targetFrameRate = 25;       // 控制帧率为25帧, 省电
        Application.runInBackground = true;    // 后台继续运行
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep; // 屏幕常亮
        AudioMain.InitSetting();                // 声音
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_LOGINSUC, AudioMain.STYLE.New);
        AudioMain.PlayMusicAudio(Loading.PreloadSceneMusic("Login"));  // 预加载所需音乐
        m_objVasion = m_lbVasion.gameObject;
        GetNetLogin();      // 网络登陆之网缘
        UCCallbackMessage.Init();       // UC回调
        GuideStoryChapter.Init();       // 章节ID
    }

    public static GameObject GetNetLogin()
    {
        // Reuses an existing NetLogin object or creates one with ScriptInfo; either way it is kept
        // across scene loads.
        GameObject initObject = GameObject.Find("NetLogin");
        if (initObject == null)
        {
            initObject = new GameObject("NetLogin");
            initObject.AddComponent<ScriptInfo>();
        }
        DontDestroyOnLoad(initObject);
        return initObject;
    }

    void Start()
    {
        SetVasion(true);

        // The upper bits hold the main version and the low 16 bits the build. For example,
        // 0x0001000C shows as "v1.012", with the build padded to three digits.
        long nVersionMain = VersionDefine.APK_VER >> 16;         // 主版本号
        long nVersionBuild = VersionDefine.APK_VER & 0x0000FFFF; // 子版本号
        m_lbVasion.text = string.Format("v{0}.{1:000}", nVersionMain, nVersionBuild); // 版本展示
        HandleGameNetMessage.Socket.Close();
        PlayerInfo.LoadAllInfo();
        CheckStatus();
    }

    void CheckStatus()
    {
        if (PlayerInfo.m_bChangeServer)
        {
            PlayerInfo.m_bChangeServer = false;
            if (PlayerInfo.m_loginType == E_LoginType.FastLogin)
            {
                PlatformServer.ConnectPlatform(PlatformServer.SendFastLoginInfo);
            }
            else
            {
                PlatformServer.ConnectPlatform(SendReLoginInfo);
            }
        }
        else if (PlayerInfo.m_bChangeAccount)
        {
            PlayerInfo.m_bChangeAccount = false;
            if (!SdkControl.IsValid())
            {
                AccountLoginPanel.Create();
            }
            else
            {
                //SDk登录需要创建普通登录框和一个ui回掉响应的接口 如果SDk调用失败可以显示普通登录框
                StartLoginPanel.Create();
                SdkControl.Login();
            }
        }
        else
        {
            StartLoginPanel.Create();
        }
    }

    void CheckLoginStatus()
    {
        if ((PlatformServer.GetNS() != NetState.NSNull) &&
            (PlatformServer.GetNS() != NetState.NSConnected))
        {
            if (PlayerInfo.m_bChangeServer)
            {
                PlayerInfo.m_bChangeServer = false;
                if (PlayerInfo.m_loginType == E_LoginType.FastLogin)
                {
                    PlatformServer.ConnectPlatform(PlatformServer.SendFastLoginInfo);
                }
                else
                {
                    PlatformServer.ConnectPlatform(SendReLoginInfo);
                }
            }
            else
            {
                PlatformServer.ConnectPlatform(null);
            }
        }
    }

    public static void ChangeLoginType()
    {
       
    }

    void OnDestroy()
    {
        m_objVasion = null;
    }

    void SendReLoginInfo()
    {
        if (SdkControl.singleton == null)
        {
            // Without an SDK singleton, the saved account and MD5 are sent again; otherwise the
            // SDK does the resend.
            PlatformServer.SendLoginInfo(PlayerInfo.m_strAccount, PlayerInfo.m_strPasswordMD5);
        }
        else
        {
            SdkControl.singleton.SendReLoginInfo();
        }
    }

    public static void SetVasion(bool bActive)
    {
        // Calls SetActive only when the state actually differs.
        if (bActive != m_objVasion.activeSelf)
        {
            m_objVasion.SetActive(bActive);
        }   
    }
}
