/*
 * Drives one channel's native SDK through the UCGameSdk wrapper instead of the base class's
 * activity calls. sdkInit starts the SDK once, and the static callbacks OnInitResult,
 * OnLoginResult and OnLogout update the singleton's m_bInit and m_bLogin flags. A successful login
 * callback passes its message to ParseLogin, which reaches the instance OnLoginResult. That method
 * reads the session id from the SDK and lets the base class connect to the platform server. There,
 * SendSdkLogin sends the id, and RecvSdkLogin keeps the reply, which supplies the nickname and the
 * account.
 */
using System;
using LitJson;
using UnityEngine;

public class UCLoginControl : SdkControl
{
    public const bool UC_DEBUG = false;
    public const int UC_CP_ID = 0;
    public const int UC_GAME_ID = 0;
    public const int UC_SERVER_ID = 2341;
    public const string UC_SERVER_NAME = "进击的部落";

    // 运行标志
    private bool m_bLogin;				// 登录
    /// <summary>
    /// Set before initSDK is called so that a repeated sdkInit does nothing; OnInitResult then
    /// overwrites it with the real outcome, and sdkExit clears it so the SDK can be started again.
    /// </summary>
    private bool m_bInit;					// 初始化

    /// <summary>
    /// Holds default values until RecvSdkLogin fills it, so strWelcome has no real nickname before
    /// login.
    /// </summary>
    public CMD_PS_UCReturn m_ucReturn;				// 用户信息

    private string m_strUcUserSid;			// uc登录票据

    #region LoginControl

    public override string strWelcome
    {
        get { return m_ucReturn.cNickName; }
    }
    
    // for splash
    public override bool ownSplash
    {
        // Returning true makes SdkControl.NeedSlpash report true for this channel, whatever the
        // SPLASH metadata says.
        get
        {
            return true;
        }
    }

    protected override void OnLoginResult(string info)
    {
        // 取得uc用户登录票据
        m_strUcUserSid = UCGameSdk.getSid();
        // 向SDK平台服务器发送登录请求
        base.OnLoginResult(info);
    }

    protected override void SendSdkLogin()
    {
        CMD_PS_UCLogin request = new CMD_PS_UCLogin();
        // m_strUcUserSid was read by OnLoginResult before the platform connection began.
        request.cSid = m_strUcUserSid;
        PlatformServer.SetLoginInfo(ref request.loginInfo);
        PlatformServer.SendRequst(20001u, 70u, request);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        // The whole reply is kept for strWelcome, and its account field is saved for relogin.
        m_ucReturn = Converter.Bytes2Struct<CMD_PS_UCReturn>(nm.byteData);
        account = m_ucReturn.cAccount;
    }

    protected override void sdkInit()
    {
        if (!m_bInit)
        {
            UCGameSdk.setOrientation(1);       
            UCCallbackMessage.Init();
            m_bInit = true;
            UCGameSdk.initSDK(UC_DEBUG, 2, UC_CP_ID, UC_GAME_ID, UC_SERVER_ID, UC_SERVER_NAME, false, false);
        }
    }
    protected override void sdkLogin()
    {
        // A user who is already logged in is logged out before the new login starts; OnLogout
        // clears m_bLogin only when that logout succeeds.
        if (m_bLogin)
        {
            UCGameSdk.logout();
        }
        UCGameSdk.login(UC_DEBUG, string.Empty);
    }
    protected override void sdkPay(int iPID, string OrderNo, string exData = "")
    {
        G_ChargeData chargeData = new G_ChargeData();
        if (ScriptInfo.G_GetChargeData(iPID, ref chargeData) <= 0)
        {
            Debug.LogError("Erro PID = " + iPID);
            return;
        }
        // Instead of the base StartPay call, the price goes to the SDK together with the server id
        // and the player's id, nickname and grade from TownMain's master data; strPayParams is not
        // sent.
        CMD_G_MasterData cMasterData = TownMain.GetMasterInfo();
        UCGameSdk.pay(UC_DEBUG, chargeData.iRMB, UC_SERVER_ID, cMasterData.dwUserID.ToString(), cMasterData.cNickName, cMasterData.iGrade.ToString(), OrderNo);
    }
    protected override void sdkLogout()
    {
        UCGameSdk.logout();
    }
    protected override void sdkExit()
    {
        m_bInit = false;
        UCGameSdk.exitSDK();
    }
    #endregion

    #region UC Callback

    public static void OnInitResult(int code, string msg)
    {
        Debug.Log(string.Format("Initing UC game sdk, code={0}, msg={1}", code, msg));

        // Static because the SDK calls back without an instance, so the result is written to the
        // singleton, which must be this class.
        if (code == 0)
        {
            (SdkControl.singleton as UCLoginControl).m_bInit = true;
            UCGameSdk.createFloatButton();
        }
        else
        {
            (SdkControl.singleton as UCLoginControl).m_bInit = false;
        }
    }
    public static void OnLoginResult(int code, string msg)
    {
        Debug.Log(string.Format("Login UC game sdk, code={0}, msg={1}", code, msg));

        // Only code 0 sets the logged-in flag, shows the float button and forwards msg into the
        // normal ParseLogin path; code -600 is left silent, and any other failure shows a toast.
        if (code == 0)
        {
            (SdkControl.singleton as UCLoginControl).m_bLogin = true;
            UCGameSdk.showFloatButton(100f, 20f, true);
            ParseLogin(msg);
        }
        else if (code != -600)
        {
            Toast.Show(string.Format("登录失败({0}), {1}", code, msg));
        }

        // Reached for every result, so the status returns to Game after success and after failure
        // alike.
        SDKStat = SdkControl.Status.Game;
    }
    public static void OnLogout(int code, string msg)
    {
        // A failed logout leaves m_bLogin true, so the next sdkLogin tries to log out again first.
        if (code == 0)
        {
            (SdkControl.singleton as UCLoginControl).m_bLogin = false;
        }
        else
        {
            Toast.Show(string.Format("登出失败({0}), {1}", code, msg));
        }
    }
    public static void OnFloatMenu(int code, string msg)
    {
        Debug.Log(string.Format("FloatMenu UC game sdk, code={0}, msg={1}", code, msg));
    }

    public static void OnUserCenter(int code, string msg)
    {

    }

    public static void OnEnterUI(int code, string msg)
    {
    }

    public static void OnIsUCVipResult(int code, bool isUCVip)
    {

    }

    public static void OnGetUCVipInfoResult(int code, JsonData jsonUCVipInfo)
    {

    }

    #endregion 

    #region property

    public string strSID { get { return m_strUcUserSid; } }
    public bool bLoginStatus { get { return m_bLogin; } }
    #endregion
}
