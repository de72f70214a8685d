/*
 * Implements SdkControl login for a native SDK that returns a uid string and a session id.
 * OnLoginResult stops on code 0; otherwise it stores both values and passes the result to the base
 * when a session exists. SendSdkLogin forwards them in CMD_PS_DJLogin, and RecvSdkLogin keeps the
 * returned account.
 */
using UnityEngine;
using System;
using LitJson;

public class DianJinControl : SdkControl
{
    long uid = 0;
    string sessionId = null;

    public override string strWelcome
    {
        get
        {
            return "点金玩家";
        }
    }
    protected override void OnLoginResult(string info)
    {
		try
        {
           JsonData jdInfo = JsonMapper.ToObject(info);

           int code = (int)jdInfo["code"];

		   if ( code == 0 )
		   {
				Debug.LogWarning("not login");
				return;
		   }
		   string nuid = (string)jdInfo["uid"];
		   // A uid that does not parse as a long leaves uid at 0 through TryParse, so "abc" gives
		   // 0 and is still sent.
		   long.TryParse(nuid, out uid);
		   sessionId = (string)jdInfo["session"];
		   if ( sessionId != null)
		   {
				base.OnLoginResult(info);
		   }
        }
        catch(Exception ex)
        {
           Debug.LogError(ex);
        }
    }

    protected override void SendSdkLogin()
    {
        CMD_PS_DJLogin submitData = new CMD_PS_DJLogin();
        submitData.llID = uid;
        submitData.cSessionId = sessionId;
        PlatformServer.SetLoginInfo(ref submitData.Logininfo);
        PlatformServer.SendRequst<CMD_PS_DJLogin>(((uint)MainCmdPS.MDM_PS_MOBILESDK),
                ((uint)SubCmdPS.SUB_PS_DJLOGIN),
                submitData);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_DJReturn result = Converter.Bytes2Struct<CMD_PS_DJReturn>(nm.byteData);
        Toast.Show("点金登录", null, "DynamicPrefabs/UIToast/Toast");
        account = result.cAccount;
    }
}
