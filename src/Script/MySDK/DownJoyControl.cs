/*
 * Implements SdkControl login for a native SDK that reports errno, a member id and a token. A
 * successful result is stored and sets bLogin. SendSdkLogin parses the member id into
 * CMD_PS_DangLeLogin together with the token, and RecvSdkLogin keeps the account. sdkLogin reuses
 * a stored result until SendSdkLogin clears bLogin, and logout calls the current Android activity
 * directly.
 */
using UnityEngine;
using System;
using LitJson;

public class DownJoyControl :SdkControl
{
    private string memberId = null;
    private string tokenId = null;

    private bool bLogin = false;
    public override string strWelcome
    {
        get
        {
            return "当乐玩家";
        }
    }

    public override bool ownSplash
    {
        get
        {
            return true;
        }
    }

    protected override void OnLoginResult(string info)
    {
        // An empty or null result is logged and dropped before parsing, so neither the launcher
        // nor the base hears of it.
        if (string.IsNullOrEmpty(info))
        {
            Debug.LogError("当乐登录返回子串为空");
            return;
        }
        try
        {
            JsonData jdInfo = JsonMapper.ToObject(info);
            int code = (int)jdInfo["errno"];
            // errno 0 stores the credentials, -1 shows the SDK's errorMsg in a toast, and any
            // other value only logs it.
            switch (code)
            {
                case 0:
                    //成功
                    memberId = (string)jdInfo["memberId"];
                    tokenId = (string)jdInfo["token"];
                    bLogin = true;
                    break;
                case -1:
                    //sdk异常
                    string sdkErrorMsg = (string)jdInfo["errorMsg"];
                    Toast.Show("SDK错误:" + sdkErrorMsg, null, "DynamicPrefabs/UIToast/Toast");
                    break;
                default:
                    //登录异常, 要么网络问题, 要么服务器问题
                    string errorMsg = (string)jdInfo["errorMsg"];
                    Debug.LogError("登录错误， 错误码=" + code + ", " + errorMsg);
                    break;
            }
            // In the update scene the launcher is restarted whatever the errno. Elsewhere only a
            // set bLogin reaches the base, and that includes a flag left from an earlier success.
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
        catch (Exception e)
        {
            Debug.LogError(e);
        }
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

    protected override void SendSdkLogin()
    {
        bLogin = false;
        CMD_PS_DangLeLogin submitData = new CMD_PS_DangLeLogin();
        // TryParse leaves llMid at 0 when memberId is null or not numeric.
        long.TryParse(memberId, out submitData.llMid);
        submitData.cToken = tokenId;
        PlatformServer.SetLoginInfo(ref submitData.loginInfo);
        PlatformServer.SendRequst<CMD_PS_DangLeLogin>(((uint)MainCmdPS.MDM_PS_MOBILESDK),
                ((uint)SubCmdPS.SUB_PS_DLLOGIN),
                submitData);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_DangLeReturn result = Converter.Bytes2Struct<CMD_PS_DangLeReturn>(nm.byteData);
        Toast.Show("当乐登录", null, "DynamicPrefabs/UIToast/Toast");
        account = result.cAccount;
    }

    protected override void sdkLogout()
    {
        // Only tells the activity to log out; bLogin is not cleared here and the base sdkLogout is
        // not called.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Logout");
            }
        }
    }
}
