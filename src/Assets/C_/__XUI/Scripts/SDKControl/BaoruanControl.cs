/*
 * Handles the Baoruan SDK on top of SdkControl. sdkInit passes app settings and the sub-channel to
 * the Android activity's Init. OnLoginResult keeps token, uid, name and gender from a non-empty
 * JSON reply, and SendSdkLogin sends the token to PlatformServer. RecvSdkLogin then replaces uid,
 * name, gender and the account with the server's values, and strPayParams builds the payment JSON
 * from the latest token.
 */
using System;
using LitJson;
using UnityEngine;

public class BaoruanControl : SdkControl
{
    private string token = string.Empty;
    private string uid = string.Empty;
	private string name = string.Empty;
	private string gender = string.Empty;


    public override string strWelcome { get { return "宝软玩家"; } }

    public override bool ownSplash
    {
        get
        {
            return false;
        }
    }

    public override int subVandor
    {
        get
        {
			// The channel is read from MetaData once and cached in PlayerPrefs under SUB-CH, so
			// later reads return the stored value even if the metadata changes; 0 is used when
			// CHANNEL is absent.
			if (PlayerPrefs.HasKey("SUB-CH")) { return PlayerPrefs.GetInt("SUB-CH"); }
			int subv = MetaData.getInt("CHANNEL", 0);
            PlayerPrefs.SetInt("SUB-CH", subv);
            return subv;
        }
    }
    
    protected override string strPayParams
	{
		get
		{
			// Built anew on each read, so it carries whatever token the last login stored, or an
			// empty token before any login.
			LiteJson subJson = new LiteJson();
            subJson["cid"] = "921";
			subJson["token"] = token;
			subJson["notifyUri"] = "http://platform-b.example:8000";
			subJson["key"] = "YOUR_PAY_KEY";
			return subJson.ToString();
		}
	}

    protected override void sdkInit()
    {
        //调用SDK的初始化方法
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            LiteJson json = new LiteJson();
            json["appId"] = "YOUR_APP_ID";
            json["uniqueKey"] = "YOUR_UNIQUE_KEY";
            json["channel"] = subVandor;

			// The settings go to Java as a single JSON string argument.
			jo.Call("Init", new object[] { json.ToString() });
        }
    }

    protected override void OnLoginResult(string info)
    {
        try
        {
            // An empty reply counts as a failed login; a reply missing a field throws and is
            // logged in the catch block.
            if (!string.IsNullOrEmpty(info))
            {
                JsonData jsonData = JsonMapper.ToObject(info);
                token = (string)jsonData["token"];
                uid = (string)jsonData["uid"];
				name = (string)jsonData["username"];
				gender = (string)jsonData["gender"];
                base.OnLoginResult(info);
            }
            else
            {
                Toast.Show("登录失败！");
            }
        }
        catch (Exception ex)
        {
            Debug.Log(string.Format("{0}-{1}-{2}", uid, name, gender));
            Debug.LogError(ex);
        }
    }

    protected override void SendSdkLogin()
    {
		CMD_PS_BRLogin brLogin;
		brLogin = new CMD_PS_BRLogin();
		brLogin.cToken = token;
		PlatformServer.SetLoginInfo(ref brLogin.Logininfo);
        PlatformServer.SendRequst(20001, 98, brLogin);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
	{
		// The server's reply overrides the uid, name and gender that came from the SDK.
		CMD_PS_BRReturn brRet = Converter.Bytes2Struct<CMD_PS_BRReturn>(nm.byteData);
        uid = brRet.cID;
        name = brRet.cName;
        gender = brRet.cGender;
        account = brRet.cAccount;
    }
}
