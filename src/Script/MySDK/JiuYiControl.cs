/*
 * Implements SdkControl login and payment for a native SDK that returns a session id and a numeric
 * uid. A code-0 login result is stored and sets bLogin; SendSdkLogin sends uid and session in
 * CMD_PS_91HelpLogin, and RecvSdkLogin keeps the account. sdkPay fills sPayParams with a
 * product-name JSON before calling the base, which reads it through strPayParams. Logout and app
 * exit go to the current Android activity.
 */
using UnityEngine;
using System;
using LitJson;

public class JiuYiControl : SdkControl
{
    string sessionId = null;
    long uid = 0;

    bool bLogin = false;

    /// <summary>
    /// Empty until sdkPay runs, then it holds the last product name, so strPayParams reflects the
    /// most recent sdkPay call.
    /// </summary>
    string sPayParams = string.Empty;

    protected override string strPayParams
    {
        get
        {
            return sPayParams;
        }
    }

    public override string strWelcome
    {
        get
        {
            return "91玩家";
        }
    }

    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData jdInfo = JsonMapper.ToObject(info);
            int code = (int)jdInfo["code"];
            if (code == 0)
            {
                //成功
                sessionId = (string)jdInfo["sessionId"];
                string uidStr = (string)jdInfo["uid"];
                // A uid that is not numeric leaves uid at 0.
                long.TryParse(uidStr, out uid);
                bLogin = true;
            }
            else if (code == -12)
            {
                Debug.Log("91 login cancel");
            }
            else
            {
                Debug.LogError("91 login error: code = " + code);
            }
            // The launcher restarts in the update scene for any code. Elsewhere the base is called
            // only when bLogin is set, which may be from an earlier success.
            if (Application.loadedLevelName == "UpdateScene")
            {
                const string luanchloader = "/GameLauncher";
                GameObject go = GameObject.Find(luanchloader);
                if (go)
                {
                    go.SendMessage("LuanchLoader");
                }
                else
                {
                    Debug.LogError(luanchloader + " NOT Found!");
                }
            }
            else if (bLogin)
            {
                base.OnLoginResult(info);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    protected override void sdkLogin()
    {
        if (bLogin)
        {
            // With a stored result, skips the native login and lets the base continue with an
            // empty info string.
            SDKStat = Status.Game;
            base.OnLoginResult(string.Empty);
        }
        else
        {
            base.sdkLogin();
        }
    }

    protected override void SendSdkLogin()
    {
        // Cleared before sending, so the next sdkLogin asks the native SDK again.
        bLogin = false;
        CMD_PS_91HelpLogin submitData = new CMD_PS_91HelpLogin();
        submitData.llID = uid;
        submitData.cSessionID = sessionId;
        PlatformServer.SetLoginInfo(ref submitData.loginInfo);
        PlatformServer.SendRequst<CMD_PS_91HelpLogin>(((uint)MainCmdPS.MDM_PS_MOBILESDK),
                ((uint)SubCmdPS.SUB_PS_91HLOGIN),
                submitData);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_91Return result = Converter.Bytes2Struct<CMD_PS_91Return>(nm.byteData);
        Toast.Show("91登录", null, "DynamicPrefabs/UIToast/Toast");
        account = result.cAccount;
    }

    protected override void sdkLogout()
    {
        // Notifies the activity first and then runs the base logout; bLogin is left as is.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Logout");
            }
        }
        base.sdkLogout();
    }

    protected override void appExit()
    {
        // Replaces the base app exit with a call to the activity's AppExit.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("AppExit");
            }
        }
    }

    protected override void sdkPay(int iPID, string OrderNo, string exData = "")
    {
        G_ChargeData data = new G_ChargeData();
        int iRetv = ScriptInfo.G_GetChargeData(iPID, ref data);
        // A lookup result of zero or less skips the payment without any log.
        if (iRetv <= 0)
        {
            return;
        }
        // The product name is diamonds plus bonus, so 60 and 6 give {"productName":"60+6钻石"}. The
        // caller's exData is replaced by an empty string when the base is called.
        sPayParams = "{" +
            PackJsonString("productName", data.iDiamond + "+" + data.iExtern + "钻石")
            + "}";
        base.sdkPay(iPID, OrderNo, string.Empty);
    }

    static string PackJsonString(string name, string value)
    {
        // Joins name and value into a quoted JSON pair, inserting the text as is; ("a","b") gives
        // "a":"b".
        return "\"" + name + "\":\"" + value + "\"";
    }
}
