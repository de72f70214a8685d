/*
 * Implements SdkControl login for a native SDK that returns a user name, a sid and a time.
 * OnLoginResult stores them and sets bLogin. It then either restarts the launcher in the update
 * scene or passes a successful result to the base. SendSdkLogin sends the stored triple in
 * CMD_PS_PiPaWLogin, and RecvSdkLogin keeps the account. sdkLogin reuses the triple until
 * SendSdkLogin clears bLogin.
 */
using UnityEngine;
using System;
using LitJson;

public class PipawControl : SdkControl
{
    private string username = null;
    private string sid = null;
    private string time = null;
    private bool bLogin = false;

    public override string strWelcome
    {
        get
        {
            return username;
        }
    }

    protected override string strPayParams
    {
        get
        {
            // Rebuilt on every read, carrying the player's user id as payer.
            LiteJson lit = new LiteJson();
            lit["payer"] = PlayerData.MyData.UserID.ToString();
            return lit.ToString();
        }
    }
    protected override void OnLoginResult(string info)
    {
        try
        {
            // No result code is checked: bLogin is set once all three string fields have been
            // read, so any parsable result with these keys counts as a login.
            JsonData jdInfo = JsonMapper.ToObject(info);
            username = (string)jdInfo["username"];
            sid = (string)jdInfo["sid"];
            time = (string)jdInfo["time"];
            bLogin = true;
        }
        catch (Exception ex)
        {
            Debug.LogError(string.Format("{0}:{1}-{2}-{3}", ex.Message, username, sid, time));
        }
        // This runs outside the try, so it also runs after a parse failure; in that case bLogin
        // keeps its earlier value.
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

    protected override void SendSdkLogin()
    {
        // Cleared before sending, so the next sdkLogin asks the native SDK again.
        bLogin = false;
        CMD_PS_PiPaWLogin submitData = new CMD_PS_PiPaWLogin();
        submitData.cUserName = username;
        submitData.cSID = sid;
        submitData.cTime = time;

        PlatformServer.SetLoginInfo(ref submitData.loginInfo);
        PlatformServer.SendRequst<CMD_PS_PiPaWLogin>(((uint)MainCmdPS.MDM_PS_MOBILESDK),
                ((uint)SubCmdPS.SUB_PS_PPWLOGIN),
                submitData);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_PiPaWReturn result = Converter.Bytes2Struct<CMD_PS_PiPaWReturn>(nm.byteData);
        account = result.cAccount;
    }

    protected override void sdkLogin()
    {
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
}
