/*
 * Handles a channel that answers login with a code, a token, a sign and an app id, all forwarded
 * to the platform server. The chosen server name becomes an id that is passed to the activity and
 * also used as the pay parameter, so SetServer must run before Pay for that id to be included.
 * Both logout and exit end in the activity's Logout method.
 */
using System;
using LitJson;
using UnityEngine;

public class WugwanControl : SdkControl
{
    /// <summary>
    /// Failure codes the SDK may return in place of 0; they are only logged.
    /// </summary>
    private enum ErrorCode
    {
        NotLogin = 201,
        TimeOutOrLogout = 202,
        NetError = 203,
        ParamError = 204,
        CanleLogin = 205,
    }

    private string tokenId;
    private string signId;
    private string serverId;
    private string appId;

    public override string strWelcome
    {
        get { return "5gwan玩家"; }
    }

    protected override string strPayParams
    {
        // Null until SetEnterServer runs; the base sdkPay passes this value to StartPay.
        get { return serverId; }
    }

    protected override void OnLoginResult(string info)
    {
        Debug.Log(info);
        try
        {
            JsonData rJson = JsonMapper.ToObject(info);
            // Any nonzero code is cast to ErrorCode and logged, and the enum prints its name for
            // the listed codes and the plain number for any other.
            int code = (int)rJson["code"];
            if (code == 0)
            {
                tokenId = (string)rJson["token"];
                signId = (string)rJson["sign"];
                appId = (string)rJson["appid"];
                base.OnLoginResult(info);
            }
            else
            {
                ParseErrorCode((ErrorCode)code);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    private void ParseErrorCode(ErrorCode code)
    {
        Debug.Log("5gwan callback:" + code);
    }
    protected override void SendSdkLogin()
    {
        CMD_PS_5GWanLogin send = new CMD_PS_5GWanLogin();
        send.cToken = tokenId;
        send.cSign = signId;
        send.cAppID = appId;
        PlatformServer.SetLoginInfo(ref send.Logininfo);
        PlatformServer.SendRequst(20001u, 102u, send);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_5GWanReturn rec = Converter.Bytes2Struct<CMD_PS_5GWanReturn>(nm.byteData);
        Toast.Show("5gwan登录");
        account = rec.cAccount;                         // 记录登录的账号，重连用
    }

    protected override void sdkLogout()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Logout");
            }
        }
        base.sdkLogout();
    }
    protected override void sdkExit()
    {
        // Goes through the static Logout, which calls sdkLogout on the singleton, so an exit also
        // runs the activity's Logout.
        Logout();
    }
    protected override void SetEnterServer(string serverName)
    {
        // For example, the server name "12" becomes "S12", and that same id is later sent as the
        // pay parameter.
        serverId = "S" + serverName;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SetServer", new AndroidJavaObject("java.lang.String", serverId));
            }
        }
        base.SetEnterServer(serverId);
    }
}
