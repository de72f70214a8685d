/*
 * Routes game-side SDK requests (init, login, pay, logout, exit, server choice) through one static
 * singleton to a per-channel subclass, and routes native callbacks back the same way. GetInstance
 * must run first, because it builds the subclass chosen by VersionDefine.m_SDKApp and then calls
 * Init. Until a subclass exists, the forwarding methods only log, AppExit shows its dialog
 * directly and the query methods return defaults. Login runs in two legs. First, sdkLogin asks the
 * Android activity to start the SDK login; ParseLogin receives the native result, and
 * OnLoginResult connects to the platform server with SendSdkLogin as the callback. Then
 * OnLoginReturn hands the server reply to RecvSdkLogin, which stores account for a later relogin.
 */
using UnityEngine;

public abstract class SdkControl
{
    public enum Status                  // SDK 当前操作状态
    {
        Game,
        Login,
        Pay,
    }
    public enum OrderType
    {
        ByCP,
        BySDK,
    }

    private const int defaultSubChannel = 0;

    /// <summary>
    /// Shared by every instance and by the static methods; Login and Pay write it directly,
    /// skipping the log line that the SDKStat setter adds.
    /// </summary>
    private static SdkControl.Status status;
    /// <summary>
    /// Filled by subclasses in RecvSdkLogin from the server reply, and read by SendReLoginInfo and
    /// the OnLoginReturn log, so it stays null until a platform login has completed.
    /// </summary>
    protected string account;

    public virtual string strWelcome
    {
        get { return "匿名玩家"; }
    }
    public virtual bool ownSplash
    {
        get { return false; }
    }
    public virtual SdkControl.OrderType orderType
    {
        get { return OrderType.ByCP; }
    }
    public virtual int subVandor
    {
        get { return defaultSubChannel; }
    }
    /// <summary>
    /// Extra string passed as the third argument of the native StartPay call; subclasses override
    /// it to add channel data, and the default sends an empty string.
    /// </summary>
    protected virtual string strPayParams
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// Ignores info and hands SendSdkLogin to PlatformServer.ConnectPlatform as the callback;
    /// subclasses parse info first and call this base only once the SDK reports success.
    /// </summary>
    protected virtual void OnLoginResult(string info)
    {
        PlatformServer.ConnectPlatform(SendSdkLogin);
    }
    protected virtual void OnPayResult(string info)
    {
    }

    /// <summary>
    /// Builds and sends the channel's login request to the platform server, using the credentials
    /// the subclass saved in OnLoginResult.
    /// </summary>
    protected abstract void SendSdkLogin();
    /// <summary>
    /// Decodes the platform server's login reply from nm.byteData; subclasses set account here.
    /// </summary>
    protected abstract void RecvSdkLogin(CMD_Net_Mes nm);

    protected virtual void sdkInit()
    {
    }
    protected virtual void sdkLogin()
    {
        Call("StartLogin");
    }
    /// <summary>
    /// Looks up the charge row for iPID; a lookup result of zero or less logs the PID and returns
    /// without calling the native side. Otherwise it calls StartPay with the price, the order
    /// number and strPayParams.
    /// </summary>
    protected virtual void sdkPay(int iPID, string OrderNo, string exData = "")
    {
        G_ChargeData chargeData = new G_ChargeData();
        if (ScriptInfo.G_GetChargeData(iPID, ref chargeData) <= 0)
        {
            Debug.LogError("Erro PID = " + iPID);
            return;
        }
        // Debug builds force the price to 1, so a test purchase of any product is sent to the SDK
        // as an amount of 1.
        if (GameLauncher.IsDebug)
        {
            chargeData.iRMB = 1;
        }
        Call("StartPay", chargeData.iRMB, OrderNo, singleton.strPayParams);
    }
    protected virtual void sdkLogout()
    {
    }
    protected virtual void sdkExit()
    {
    }

    protected virtual void appExit()
    {
        // The dialog text is one string whose four fields (title, message, confirm label, cancel
        // label) are split by NUL characters, and Quit is passed as the callback.
        AndroidDialog.Alert("退出游戏\0确认要退出游戏吗？\0确认\0取消", Quit);
    }
    protected virtual void SetEnterServer(string serverName)
    {
    }
    protected virtual void ValidatedUser(string name = null)
    {

    }

    // 重连
    public void SendReLoginInfo()
    {
        // Sends the stored account with its MD5 hash as the credential, so it only makes sense
        // after RecvSdkLogin has set account.
        Debug.Log(string.Format("ReLogin: {0}", account));
        PlatformServer.SendLoginInfo(account, ToolEncode.GetMd5(account));
    }

    public static void Call(string method, params object[] args)
    {
        // Each call looks up UnityPlayer.currentActivity afresh and disposes both Java handles
        // when done; the activity must define a method with this name and matching arguments.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call(method, args);
            }
        }
    }
    /// <summary>
    /// Same lookup as Call, but returns the Java method's result converted to T.
    /// </summary>
    public static T CallReturn<T>(string method, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<T>(method, args);
            }
        }
    }

    /// <summary>
    /// Set once by GetInstance through Get&lt;T&gt;; while it is null the static forwarders skip
    /// the subclass call.
    /// </summary>
    public static SdkControl singleton = null;

    public static Status SDKStat
    {
        get { return status; }
        set
        {
            status = value;
            Debug.Log("SDK STAT: " + status);
        }
    }

    public static void Init()
    {
        Debug.Log("SDK Init");
        if (singleton != null)
        {
            singleton.sdkInit();
        }
    }

    public static void Login()
    {
        Debug.Log("SDK Login");
        // The status changes to Login even when no subclass exists.
        status = Status.Login;
        if (singleton != null)
        {
            singleton.sdkLogin();
        }
    }

    public static void Pay(int iPID, string OrderNo, string exData = "")
    {
        // The log shows strPayParams rather than exData; exData is passed on to the subclass as
        // given.
        Debug.Log(string.Format("SDK Pay({0}, {1}, {2})", iPID, OrderNo, singleton != null ? singleton.strPayParams : string.Empty));
        status = Status.Pay;
        if (singleton != null)
        {
            singleton.sdkPay(iPID, OrderNo, exData);
        }
    }

    public static void Logout()
    {
        Debug.Log("SDK Logout");
        if (singleton != null)
        {
            singleton.sdkLogout();
        }
    }

    public static void Exit()
    {
        Debug.Log("SDK Exit");
        if (singleton != null)
        {
            singleton.sdkExit();
        }
    }

    public static void AppExit()
    {
        Debug.Log("APP Quit");
        if (singleton != null)
        {
            singleton.appExit();
        }
        else
        {
            // Without a subclass, the same confirmation dialog as the default appExit is shown.
            AndroidDialog.Alert("退出游戏\0确认要退出游戏吗？\0确认\0取消", Quit);
        }
    }

    public static void SetServer(string serverName)
    {
        Debug.Log("set server : " + serverName);
        if (singleton != null)
        {
            singleton.SetEnterServer(serverName);
        }
    }

    public static void SetValidatedUser(string name = null)
    {
        Debug.Log("set server : " + name);
        if (singleton != null)
        {
            singleton.ValidatedUser(name);
        }
    }

    public static void ParseLogin(string info)
    {
        Debug.Log("SDK Login Ret: " + info);
        if (singleton != null)
        {
            singleton.OnLoginResult(info);
        }
    }
    public static void ParsePay(string info)
    {
        Debug.Log("SDK Pay Ret: " + info);
        if (singleton != null)
        {
            singleton.OnPayResult(info);
        }
    }

    public static void OnLoginReturn(CMD_Net_Mes nm)
    {
        if (singleton != null)
        {
            singleton.RecvSdkLogin(nm);
        }
        // This runs after RecvSdkLogin, so the log shows the account that reply has just set.
        Debug.Log("Login Return: " + (singleton != null ? singleton.account : null));
    }

    public static bool NeedSlpash()
    {
        if (singleton != null)
        {
            return singleton.ownSplash;
        }
        // Without a subclass, the SPLASH metadata flag decides, defaulting to false.
        return MetaData.getBoolean("SPLASH", false);
    }

    // 取得渠道号
    public static int GetSubChannel()
    {
        // Subclasses may override subVandor; otherwise the channel number is 0.
        if (singleton != null)
        {
            return singleton.subVandor;
        }
        return defaultSubChannel;
    }

    public static void Get<T>() where T : new()
    {
        // The as cast yields null when T is not an SdkControl subclass, which leaves singleton
        // null.
        singleton = new T() as SdkControl;
    }

    public static void GetInstance()
    {
        // A second call keeps the first instance and does not run Init again.
        if (singleton != null)
        {
            Debug.LogError("SDK Control is already EXIST: " + singleton.GetType());
            return;
        }

        // An m_SDKApp value with no case here leaves singleton null, so the Init call below only
        // logs.
        switch (VersionDefine.m_SDKApp)
        {
            case ENUM_SDKAPP.UC:		//UC
                Get<UCLoginControl>();
                break;
            case ENUM_SDKAPP.Baifu:		//百付宝
                Get<BaifubaoControl>();
                break;
            case ENUM_SDKAPP.DU:		//百度
                Get<BaiduControl>();
                break;
            case ENUM_SDKAPP.MI:		//小米
                Get<MIControl>();
                break;
			case ENUM_SDKAPP.QiHoo:		//奇虎360
                Get<QiHooControl>();
                break;
            case ENUM_SDKAPP.DownJoy:	//当乐
                Get<DownJoyControl>();
                break;
            case ENUM_SDKAPP.VG:        // 微讯
                Get<VGControl>();
                break;
            case ENUM_SDKAPP.WDJ:       // wdj 豌豆荚
                Get<WDJControl>();
                break;
            case ENUM_SDKAPP.JiuYi:     // 九壹
                Get<JiuYiControl>();
                break;
            case ENUM_SDKAPP.BR:        // 暴软
                Get<BaoruanControl>();
                break;
            case ENUM_SDKAPP.DianJin:   // 锦州点金互动
                Get<DianJinControl>();
                break;
            case ENUM_SDKAPP.Fgwan:
                Get<WugwanControl>();
                break;
            case ENUM_SDKAPP.Cooguo:    // 酷果
                Get<CooguoControl>();
                break;
            case ENUM_SDKAPP.YYH:       // 应用汇
                Get<YyhControl>();
                break;
            case ENUM_SDKAPP.TTDT:      // 天天动听
                Get<TtdtControl>();
                break;
            case ENUM_SDKAPP.PipaW:     // 枇杷玩
                Get<PipawControl>();
                break;
            case ENUM_SDKAPP.IFeng:     // 凤凰
                Get<IFengControl>();
                break;
            case ENUM_SDKAPP.Common:
                Get<CommonControl>();
                break;
        }

        Init();
    }

    public static void Quit()
    {
        // The order matters: first the game connection is told to log out, then the channel SDK is
        // shut down through Exit, and only then does the application quit.
        if (HandleGameNetMessage.HInstance != null)
        {
            HandleGameNetMessage.HInstance.OnLogout();
        }
        Exit();
        Application.Quit();
    }

    public static bool IsValid<T>() where T: SdkControl
    {
        if (singleton == null)
        {
            return false;
        }
        // True for T itself or for any subclass of T, since the as cast succeeds for both.
        T t = singleton as T;

        return (t != null) ? true : false;
    }

    public static bool IsValid()
    {
        return (singleton != null) ? true : false;
    }
}
