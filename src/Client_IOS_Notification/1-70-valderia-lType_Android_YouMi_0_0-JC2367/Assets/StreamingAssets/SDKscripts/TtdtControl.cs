/*
 * Handles one channel's login. It parses the native login result JSON, keeps the uid, sends the
 * uid to the platform server in the platform login request, and records the returned account for
 * relogin.
 */
using System;
using LitJson;
using UnityEngine;

public class TtdtControl : SdkControl
{
    private const int RETCODE_SUCCESS = (0x8846);//TTPMExitCode
    private const int RETCODE_FAIL = (0x887);
    private const int RETCODE_CANCEL = (0x888);

    #region variable

    private string strUid = string.Empty;
    private string strName = string.Empty;

    #endregion

    #region property

    public override string strWelcome
    {
        get { return strName; }
    }

    #endregion

    #region protected method

    protected override void SendSdkLogin()
    {
        CMD_PS_AiBeiLogin send = new CMD_PS_AiBeiLogin();
        send.cUserID = strUid;
        PlatformServer.SetLoginInfo(ref send.Logininfo);
        PlatformServer.SendRequst(20001u, 106u, send);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_AiBeiReturn rec = Converter.Bytes2Struct<CMD_PS_AiBeiReturn>(nm.byteData);
        account = rec.cAccount;                         // 记录登录的账号，重连用
        // account is stored even when iState is not 1; a failed state is only logged.
        if (rec.iState != 1)
        {
            Debug.LogError("Server return Login Fail");
        }
    }

    protected override void OnLoginResult(string info)
    {
        try
        {
            // Empty info, the fail code and the cancel code each become a ToastException, which is
            // handled by its Handle method; other errors, such as bad JSON or a code that is not a
            // numeric string, are only logged.
            if (string.IsNullOrEmpty(info))
            {
                throw new ToastException("登录失败");
            }
            JsonData rJson = JsonMapper.ToObject(info);
            int code = int.Parse((string)rJson["code"]);
            // Only RETCODE_FAIL and RETCODE_CANCEL are checked, so any other code is treated as
            // success.
            if (code == RETCODE_FAIL)
            {
                throw new ToastException("登录失败");
            }
            else if (code == RETCODE_CANCEL)
            {
                throw new ToastException("取消登录");
            }

            // strUid must be set before base.OnLoginResult, because SendSdkLogin reads it once the
            // platform connection is made.
            strUid = (string)rJson["uid"];
            base.OnLoginResult(info);
        }
        catch (ToastException te)
        {
            te.Handle();
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    protected override void OnPayResult(string info)
    {
    }

    #endregion
}
