/*
 * Handles the Baifubao SDK login on top of SdkControl. OnLoginResult parses the SDK's JSON reply
 * and maps its ret code onto ILoginCallback. It passes to the base class only on success with a
 * sign of "true", and shows a toast in every other case. SendSdkLogin sends the stored uid as a
 * number with the common login info, and RecvSdkLogin keeps the account from the server's reply.
 */
using System;
using LitJson;
using UnityEngine;

public class BaifubaoControl : SdkControl
{
	private string baifubaoAcc;
	private string baifubaoUid;
	
	/// <summary>
	/// Codes the SDK returns in the ret field, compared after int.Parse.
	/// </summary>
	private enum ILoginCallback
	{	
		RETCODE_SUCCESS = 0x8886,
		RETCODE_FAIL = 0x0887,
		RETCODE_CANCEL = 0x0888
	};
	
	public override string strWelcome { get { return "百度玩家"; } }

	public override bool ownSplash
	{
		get
		{
			return true;
		}
	}

	protected override string strPayParams
	{
		get
		{
			return "http://platform-a.example:8000";
		}
	}
	
	protected override void OnLoginResult(string info)
	{
		try
		{
			JsonData jsonData = JsonMapper.ToObject(info);
			string strRet = (string) jsonData["ret"];
			string strSign = (string)jsonData["sign"];
			//流水号 后续付款时，需要作为付款参数上传 “不可缺少”
			baifubaoAcc = (string)jsonData["account"];
			//用户bdid
			baifubaoUid = (string)jsonData["uid"];
			// account and uid are stored before the code is checked, so they are kept even when
			// the login fails; a non-numeric ret makes int.Parse throw into the catch block.
			ILoginCallback loginCallback = (ILoginCallback)int.Parse(strRet);
			if(loginCallback == ILoginCallback.RETCODE_SUCCESS)
			{
				if(strSign != "true")
				{
					Toast.Show("签名错误");
				}
				else
				{
					base.OnLoginResult(info);
				}
			}
			else if (loginCallback == ILoginCallback.RETCODE_CANCEL)
			{
                Toast.Show("取消登录");
			}
			else if (loginCallback == ILoginCallback.RETCODE_FAIL)
			{
                Toast.Show("登录失败");
			}
			else
			{
                Toast.Show("未知错误: " + loginCallback);
			}
		}
		catch (Exception ex)
		{
			Debug.Log(baifubaoAcc);
			Debug.LogError(ex);
		}
	}

	protected override void SendSdkLogin ()
	{
		CMD_PS_BaiDuHelpLogin baiLogin;
		baiLogin = new CMD_PS_BaiDuHelpLogin();
		// baifubaoUid must hold a decimal number that fits a uint, or uint.Parse throws.
		baiLogin.dwBaiDuUID = uint.Parse(baifubaoUid);
		PlatformServer.SetLoginInfo(ref baiLogin.Logininfo);
        PlatformServer.SendRequst(20001, 82, baiLogin);
	}

	protected override void RecvSdkLogin(CMD_Net_Mes nm)
	{
		CMD_PS_BaiDuHelpReturn baiDuReturn = Converter.Bytes2Struct<CMD_PS_BaiDuHelpReturn>(nm.byteData);
		account = baiDuReturn.cAccount;
	}
}
