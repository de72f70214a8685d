/*
 * Handles a channel whose login result JSON carries a numeric code, a uid string and a token. On
 * success, uid and token go to the platform server in the login request, and the reply's account
 * is kept for relogin.
 */
using System;
using LitJson;
using UnityEngine;

public class WDJControl : SdkControl
{
    private long uid;
    private string token;

    public override string strWelcome
    {
        get { return "豌豆荚玩家"; }
    }
    protected override void OnLoginResult(string info)
    {
        Debug.Log(info);
        try
        {
            JsonData rJson = JsonMapper.ToObject(info);
            // code is read as a JSON number here, while uid arrives as a string.
            int code = (int)rJson["code"];
            if (code == 0)
            {
                string strUid = (string)rJson["uid"];
                // TryParse leaves uid at 0 when the string is not a number, and a uid of 0 skips
                // the platform login but still reaches the log line below.
                long.TryParse(strUid, out uid);
                token = (string)rJson["token"];
                if (uid != 0)
                {
                    base.OnLoginResult(info);
                }
                Debug.Log("wdj login:" + uid + ", " + token);
            }
            else
            {
                string strInfo = (string)rJson["info"];
                Debug.LogError("wdj login error: code = " + code + ", info = " + strInfo);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    protected override void SendSdkLogin()
    {
        CMD_PS_WDJLogin send = new CMD_PS_WDJLogin();
        send.llid = uid;
        send.cToken = token;
        PlatformServer.SetLoginInfo(ref send.Logininfo);
        PlatformServer.SendRequst(20001u, 94u, send);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_WDJReturn rec = Converter.Bytes2Struct<CMD_PS_WDJReturn>(nm.byteData);
        Toast.Show("豌豆荚登录");
        account = rec.cAccount;                         // 记录登录的账号，重连用
    }
}
