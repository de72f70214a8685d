/*
 * Handles the Baidu SDK login on top of SdkControl. OnLoginResult reads the SDK's JSON reply and,
 * when code is "1", keeps uid, session and timestamp before handing on to the base class.
 * SendSdkLogin sends the stored session with the common login info to PlatformServer, and
 * RecvSdkLogin takes cmflag and the account from the server's reply. Identify asks the current
 * Android activity to start identification.
 */
using System;
using LitJson;
using UnityEngine;

public class BaiduControl : SdkControl
{
	private uint uid;
	private string strUID;
	private string session;
	private string timeStamp;
	private string cmflag;

	public override string strWelcome { get { return "百度玩家"; } }

	public override bool ownSplash
	{
		get
		{
			return true;
		}
	}
	
	protected override void OnLoginResult(string info)
	{
		try
		{
			JsonData jsonData = JsonMapper.ToObject(info);
			// Fields are cast to string, so a missing or non-string field throws and lands in the
			// catch block, which logs the values gathered so far.
			string strRet = (string) jsonData["code"];
			if (strRet == "1")
			{
				strUID = (string) jsonData["uid"];
				session = (string) jsonData["session"];
				timeStamp = (string) jsonData["timestamp"];
				base.OnLoginResult(info);
			}
			else
			{
				Toast.Show(string.Format("登录失败！{0}", strRet));
			}
		}
		catch (Exception ex)
		{
			Debug.Log(string.Format("{0}-{1}-{2}", strUID, timeStamp, cmflag));
			Debug.LogError(ex);
		}
	}

	protected override void SendSdkLogin ()
	{
        CMD_PS_BaiDuLogin baiduLogin;
        baiduLogin = new CMD_PS_BaiDuLogin();
        baiduLogin.cSessionID = session;
        PlatformServer.SetLoginInfo(ref baiduLogin.Logininfo);
        // This must follow a successful OnLoginResult, because the session sent is the one stored
        // there.
        PlatformServer.SendRequst(20001, 80, baiduLogin);
	}

	protected override void RecvSdkLogin(CMD_Net_Mes nm)
	{
		CMD_PS_BaiReturn baiRet = Converter.Bytes2Struct<CMD_PS_BaiReturn>(nm.byteData);
        cmflag = baiRet.cCmFlag;
        account = baiRet.cAccount;
	}

	public void Identify()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			jo.Call("StartIdentify");
		}
	}
}
