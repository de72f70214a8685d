/*
 * Adapts the shared SdkControl login and payment flow to a native SDK reached through
 * SdkControl.Call and MetaData settings. A native login result arrives as JSON in OnLoginResult,
 * which keeps the welcome text and an opaque info string and sets bLogin. SendSdkLogin later
 * appends the UTF-8 bytes of that info string after the packed CMD_PS_sdkLogin struct and sends
 * the whole buffer to the platform server. RecvSdkLogin then reads the reply into sWelcome and
 * account. bLogin lets a repeated sdkLogin skip the native login, and SendSdkLogin clears it so
 * that a later sdkLogin goes back to the native side.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using LitJson;
using System.Text;

public class CommonControl : SdkControl
{
	/// <summary>
	/// Set from the native login JSON, then overwritten by a non-empty user name from the server
	/// reply; it is null until one of those arrives.
	/// </summary>
	private string sWelcome = null;
    /// <summary>
    /// Opaque text from a code-1 native login result that SendSdkLogin sends after the fixed
    /// struct; it stays null until such a result arrives.
    /// </summary>
    private string sdkInfo = null;

    /// <summary>
    /// True after a successful native login result and cleared by SendSdkLogin; sdkLogin reads it
    /// to decide whether to reuse the stored result.
    /// </summary>
    public bool bLogin = false;
    public override string strWelcome
    {
        get
        {
            return sWelcome;
        }
    }

    public override int subVandor
    {
        get
        {
            // Asked from the native side on every read; nothing is cached here.
            return CallReturn<int>("getSubVandor");
        }
    }

    public override bool ownSplash
    {
        get
        {
            return MetaData.getBoolean("SPLASH", false);
        }
    }

    public override SdkControl.OrderType orderType
    {
        get
        {
            // With no ORDER-TYPE entry this falls back to ByCP; a value that names no OrderType
            // member makes Enum.Parse throw.
            return (OrderType)Enum.Parse(typeof(OrderType), MetaData.getString("ORDER-TYPE", "ByCP"));
        }
    }

    protected override void sdkLogin()
    {
        // With a stored native result, sets the status to Game and hands the base an empty info
        // string instead of opening the native login again.
        if (bLogin)
        {
            SDKStat = Status.Game;
            base.OnLoginResult(string.Empty);
        }
        else
        {
            base.sdkLogin();
        }
    }

    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData jdInfo = JsonMapper.ToObject(info);
            // The int cast throws if code is missing or not an integer; the catch below logs it,
            // and the scene handling is then skipped too.
            int code = (int)jdInfo["code"];
            if (code == 1)//登陆成功
            {
                sWelcome = (string)jdInfo["welcome"];
                sdkInfo = (string)jdInfo["info"];
                bLogin = true;
            }
            else if (code == 0)
            {
                //用户取消了登陆
                Debug.Log("取消登陆");
            }
            else
            {
                Debug.LogError("登陆失败, 错误码=" + code);
            }
            
            // This runs for every code, so a cancelled or failed login also restarts the launcher
            // in the update scene, or reaches the base in any other scene.
            if (Application.loadedLevelName == "UpdateScene")
            {
                const string luanchloader = "/GameLauncher";
                GameObject go = GameObject.Find(luanchloader);
                Debug.Log("Update scene luanchloader");
                if (go)
                {
                    go.SendMessage("LuanchLoader");
                }
                else
                {
                    Debug.LogError(luanchloader + " NOT Found!");
                }
            }
            else
            {
                base.OnLoginResult(info);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    protected override void sdkPay(int iPID, string OrderNo, string exData = "")
    {
        G_ChargeData data = new G_ChargeData();
        // A result of zero or less means no charge data for this product id, and the payment is
        // abandoned with only a log.
        int iRetv = ScriptInfo.G_GetChargeData(iPID, ref data);
        if (iRetv <= 0)
        {
            Debug.LogError("Erro PID = " + iPID);
            return;
        }
        // Wraps the caller's exData as the params field beside the user id, role name and server
        // id, so the native side gets one JSON object such as uid "123", role "name", server "5",
        // params "".
        JsonData jd = new JsonData();
        jd["uid"] = PlayerInfo.m_dwGameID.ToString();
        jd["role"] = TownMain.MasterName;
        jd["server"] = ValidateServer.mGameServer.iSid.ToString();
        jd["params"] = exData;
        exData = jd.ToJson();
        // In debug builds the amount sent is forced to 1 whatever the product price.
        if (GameLauncher.IsDebug)
        {
            data.iRMB = 1;
        }
        Debug.Log("ext = " + exData);
        SdkControl.Call("StartPay", data.iRMB, OrderNo, exData);
    }

    protected override void SendSdkLogin()
    {
        bLogin = false;
        CMD_PS_sdkLogin submitData = new CMD_PS_sdkLogin();
        submitData.cSdkName = VersionDefine.sdkName;
        PlatformServer.SetLoginInfo(ref submitData.loginInfo);

        byte[] buffers = Converter.Struct2Bytes(submitData);
        // Encoding.UTF8.GetBytes throws on null, so this needs an earlier code-1 native login that
        // set sdkInfo.
        byte[] extBytes = Encoding.UTF8.GetBytes(sdkInfo);

        // If the struct packs to 200 bytes and the info text is 50 UTF-8 bytes, total is 250
        // bytes, with the text starting at offset 200 and 250 passed as the length.
        byte[] total = new byte[buffers.Length + extBytes.Length];
        Array.Copy(buffers, total, buffers.Length);
        Array.Copy(extBytes, 0, total, buffers.Length, extBytes.Length);
        Debug.LogError("登陆消息: len = " + total.Length);
        PlatformServer.Send(((uint)MainCmdPS.MDM_PS_MOBILESDK), ((uint)SubCmdPS.SUB_PS_SDKLOGIN), total, (uint)total.Length);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        string welcome = string.Empty;
        // The reply layout is chosen by length: exactly the size of CMD_PS_sdkReturn selects that
        // struct, and any other length is read as CMD_PS_sdkReturnEx. In both branches an empty
        // user name keeps the earlier welcome text.
        if (nm.byteData.Length == Marshal.SizeOf(typeof(CMD_PS_sdkReturn)))
        {
            CMD_PS_sdkReturn retData = Converter.Bytes2Struct<CMD_PS_sdkReturn>(nm.byteData);
            welcome = retData.cUserName;
            if (!string.IsNullOrEmpty(welcome))
            {
                sWelcome = welcome;
            }
            account = retData.cAccount;
        }
        else
        {
            CMD_PS_sdkReturnEx retData = Converter.Bytes2Struct<CMD_PS_sdkReturnEx>(nm.byteData);
            welcome = retData.cUserName;
            if (!string.IsNullOrEmpty(welcome))
            {
                sWelcome = welcome;
            }
            account = retData.cAccount;
            Debug.Log("recvSdk login account:" + account);
        }
        Debug.Log(string.Format("Welcome[{0}]->[{1}]", welcome, sWelcome));
    }

    protected override void sdkExit()
    {
        // Exit and logout are only forwarded by name to the native side; bLogin and the stored
        // values stay as they were.
        SdkControl.Call("Exit");
    }

    protected override void sdkLogout()
    {
        SdkControl.Call("Logout");
    }
}
