/*
 * Handles a channel whose native side is reached through the base Call helper, with Init receiving
 * the channel number and Logout and Exit taking no arguments. The login result JSON gives a sid
 * and a token, and the sid goes to the platform server in the login request.
 */
using System;
using LitJson;
using UnityEngine;

public class VGControl : SdkControl
{
    private string sid;
    private string token;

    public override string strWelcome
    {
        get { return "微讯玩家"; }
    }

    public override int subVandor
    {
        get
        {
            // The first read copies CHANNEL_ID from the app metadata into the PlayerPrefs key
            // SUB-CH, and later reads use the stored value, so a changed metadata value is not
            // seen once a value is stored. Missing metadata gives 0.
            if (PlayerPrefs.HasKey("SUB-CH"))
            {
                return PlayerPrefs.GetInt("SUB-CH");
            }
            int iVendor = MetaData.getInt("CHANNEL_ID", 0);

			PlayerPrefs.SetInt ("SUB-CH", iVendor);
			return iVendor;
        }
    }

    protected override void sdkInit()
    {
        Call("Init", subVandor.ToString());
    }

    protected override void OnLoginResult(string info)
    {
        Debug.Log(info);
        try
        {
            JsonData rJson = JsonMapper.ToObject(info);
            sid = (string)rJson["sid"];
            token = (string)rJson["token"];
            // A sid equal to "-1" marks a failed login: it is logged with the token and no
            // platform request is made. Exceptions from parsing are caught and logged.
            if (!sid.Equals("-1"))
            {
                base.OnLoginResult(info);
            }
            else
            {
                Debug.LogError(string.Format("VG Login Err:sid={0};token={1}", sid, token));
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    protected override void SendSdkLogin()
    {
        CMD_PS_WeiXunGameLogin send = new CMD_PS_WeiXunGameLogin();
        send.cLoginID = sid;
        PlatformServer.SetLoginInfo(ref send.loginInfo);
        PlatformServer.SendRequst(20001u, 92u, send);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_WeiXunReturn rec = Converter.Bytes2Struct<CMD_PS_WeiXunReturn>(nm.byteData);
        Toast.Show("微讯登录");
        account = rec.cAccount;                         // 记录登录的账号，重连用
    }

    protected override void sdkExit()
    {
        Call("Exit");
    }

    protected override void sdkLogout()
    {
        Call("Logout");
    }
}
