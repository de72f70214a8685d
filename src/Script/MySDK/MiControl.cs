/*
 * Implements SdkControl login for a native SDK whose result carries an error code, a uid and a
 * session, all as strings. On error code 0 the uid and session go into static fields and the base
 * continues; other codes become toasts through MILoginErrorCode. SendSdkLogin sends the stored
 * pair in CMD_PS_XMLogin, and RecvSdkLogin logs the reply message and keeps the account.
 */
using UnityEngine;
using System;
using LitJson;

public class MIControl : SdkControl
{
    /// <summary>
    /// Static, so every MIControl instance shares these values and they outlive any single
    /// instance.
    /// </summary>
    public static long m_uid = 0;
    public static string m_strSession = null;

    public override string strWelcome
    {
        get
        {
            return "小米玩家";
        }
    }

    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData jdInfo = JsonMapper.ToObject(info);
            // Int32.Parse and Int64.Parse throw on non-numeric text. All three fields are read
            // before the code is checked, so an error result without a numeric uid ends in the
            // catch with no toast.
            int iErrorCode = Int32.Parse((string)jdInfo["err"]);
            long uid = Int64.Parse((string)jdInfo["uid"]);
            string session = (string)jdInfo["session"];    
            
            Debug.Log(iErrorCode.ToString());
            Debug.Log(uid.ToString());

            if (iErrorCode == 0)
            {
                //成功
                m_uid = uid;
                m_strSession = session;
                base.OnLoginResult(info);
            }
            else
            {
                MILoginErrorCode(iErrorCode);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    protected override void SendSdkLogin()
    {
        CMD_PS_XMLogin submitData = new CMD_PS_XMLogin();
        submitData.iXMId = m_uid;
        // The session travels in the request's cErrcode field.
        submitData.cErrcode = m_strSession;
        PlatformServer.SetLoginInfo(ref submitData.loginInfo);
        PlatformServer.SendRequst<CMD_PS_XMLogin>(((uint)MainCmdPS.MDM_PS_MOBILESDK),
                ((uint)SubCmdPS.SUB_PS_XMLOGIN),
                submitData);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_XMReturn result = Converter.Bytes2Struct<CMD_PS_XMReturn>(nm.byteData);
        Toast.Show("小米登录", null, "DynamicPrefabs/UIToast/Toast");
        Debug.Log("xiaomi :" + result.cErrMsg);
        account = result.cAccount;
    }

    private void MILoginErrorCode(int iErrorCode)
    {
        // The success value shows nothing, the logout and in-progress values show fixed toasts,
        // and any code outside the named cases shows the raw number.
        switch ((ENUM_MI_LOGIN_ERROR)iErrorCode)
        {
            case ENUM_MI_LOGIN_ERROR.MI_XIAOMI_GAMECENTER_SUCCESS:
                break;
            case ENUM_MI_LOGIN_ERROR.MI_XIAOMI_GAMECENTER_ERROR_LOGINOUT_SUCCESS:
                Toast.Show("小米账号登出成功！", null, "DynamicPrefabs/UIToast/Toast");
                break;
            case ENUM_MI_LOGIN_ERROR.MI_XIAOMI_GAMECENTER_ERROR_LOGINOUT_FAIL:
                Toast.Show("小米账号登出失败！", null, "DynamicPrefabs/UIToast/Toast");
                break;
            case ENUM_MI_LOGIN_ERROR.MI_XIAOMI_GAMECENTER_ERROR_ACTION_EXECUTED:
                Toast.Show("小米账号正在登陆，请稍后···", null, "DynamicPrefabs/UIToast/Toast");
                break;
            default:
                Toast.Show("未处理错误代码：" + iErrorCode, null, "DynamicPrefabs/UIToast/Toast");
                break;
        }
    }
}
