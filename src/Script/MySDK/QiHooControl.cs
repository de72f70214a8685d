/*
 * Implements SdkControl login and payment for a native SDK that returns an authorization code.
 * OnLoginResult keeps the code on errno 0 and continues in the base, and SendSdkLogin sends it in
 * CMD_PS_QHLogin. RecvSdkLogin stores the access token and user id, which strPayParams later puts
 * into the payment JSON with the master's name and game id. Test builds a sample payment string
 * and logs each parsed field.
 */
using UnityEngine;
using System;
using LitJson;

public class QiHooControl : SdkControl
{
	/// <summary>
	/// Empty strings until the matching step runs: the code after login, the token and user id
	/// after the server reply.
	/// </summary>
	string mAuthorizationCode = string.Empty;
	string mAccessToken = string.Empty;
	string mQihooUserID = string.Empty;
	protected override string strPayParams
	{
		get
		{
			// Built by joining strings with PackJsonString, so values such as the nickname go in
			// as they are; master info must be loaded.
			CMD_G_MasterData pMaster = TownMain.GetMasterInfo();
			string exp = "{"
				+PackJsonString("AccessToken", mAccessToken)+","
					+PackJsonString("QihooUserID", mQihooUserID)+","
					+PackJsonString("appUserName", pMaster.cNickName)+","
					+PackJsonString("appUserID", PlayerInfo.m_dwGameID.ToString())+","
					+PackJsonString("notifyUri", "http://qhplat.example:8000")
					+"}";
			return exp;
		}
	}
	
	public override string strWelcome
    {
        get
        {
            return "360玩家";
        }
    }
	
	
	protected override void OnLoginResult(string info)
	{
		// A null or empty result is taken as a return from the login screen and only shows a
		// toast.
		if ( info == null || string.IsNullOrEmpty(info) )
		{
			Toast.Show( "从360登录界面返回。", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}

		try
		{
			JsonData jdInfo = JsonMapper.ToObject(info);
			int iErrorCode = (int)jdInfo["errno"];
			JsonData jdDataInfo = jdInfo["data"];
			
			// Only errno 0 stores the code and reaches the base; any other value shows the code in
			// a toast.
			if ( iErrorCode == 0)
			{
				
				mAuthorizationCode = (string)jdDataInfo["code"];	
				base.OnLoginResult(info);
			}
			else
			{
				Toast.Show( "登录失败，错误码="+iErrorCode, null, "DynamicPrefabs/UIToast/Toast");
			}
			
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
	}
	
	protected override void SendSdkLogin()
	{
		   CMD_PS_QHLogin submitData = new CMD_PS_QHLogin();
	   submitData.cCode= mAuthorizationCode;
	   PlatformServer.SetLoginInfo(ref submitData.Logininfo);
	   PlatformServer.SendRequst<CMD_PS_QHLogin>(((uint)MainCmdPS.MDM_PS_MOBILESDK),
			                     ((uint)SubCmdPS.SUB_PS_QHLOGIN),
			                     submitData);
	}
	
	protected override void RecvSdkLogin(CMD_Net_Mes nm)
	{
		CMD_PS_QHReturn result = Converter.Bytes2Struct<CMD_PS_QHReturn>(nm.byteData);
		Toast.Show("360登录", null, "DynamicPrefabs/UIToast/Toast");
		mAccessToken=result.cAccessToken;
		mQihooUserID = result.cID;
		account = result.cAccount;
	}

	protected override void sdkLogout()
	{
		// Adds nothing to the base logout; the stored token and user id are kept.
		base.sdkLogout();
	}

	private static string PackJsonString(string name, string value)
	{
		return "\"" + name + "\":\"" + value + "\"";
	}

	public static void Test()
	{
		// Round-trips a sample payment string through JsonMapper and logs each field, showing that
		// PackJsonString output with these values parses.
		string exp = "{"
			+PackJsonString("AccessToken", "33333")+","
				+PackJsonString("QihooUserID", "333111")+","
				+PackJsonString("appUserName", "测试啊")+","
				+PackJsonString("appUserID", "223311")+","
				+PackJsonString("notifyUri", "http://test.example:8000")
				+"}";
		
		JsonData jd = JsonMapper.ToObject(exp);
		Debug.LogError(jd["AccessToken"]);
		Debug.LogError(jd["QihooUserID"]);
		Debug.LogError(jd["appUserName"]);
		Debug.LogError(jd["appUserID"]);
		Debug.LogError(jd["notifyUri"]);
	}
}
