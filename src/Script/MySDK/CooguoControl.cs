/*
 * Implements SdkControl for a native SDK whose login result carries a user id, a timestamp and a
 * sign. On code 0, OnLoginResult keeps those three values and sets bLogin. SendSdkLogin packs them
 * into CMD_PS_CooGuoLogin for the platform server, and RecvSdkLogin takes the account from the
 * reply. The sub-channel id is read once from metadata and then fixed in PlayerPrefs.
 */
using UnityEngine;
using System;
using LitJson;

public class CooguoControl : SdkControl
{
    /// <summary>
    /// Filled by a code-0 login result and sent unchanged by SendSdkLogin; before that, uid is 0
    /// and both strings are null.
    /// </summary>
    private int uid = 0;
    private string timestamp;
    private string sign;

    /// <summary>
    /// Set on a successful native result and cleared by SendSdkLogin; sdkLogin uses it to skip a
    /// second native login.
    /// </summary>
    private bool bLogin = false;
    public override string strWelcome
    {
        get
        {
            return "谷果玩家";
        }
    }

    public override bool ownSplash
    {
        get
        {
            return true;
        }
    }

    public override int subVandor
    {
        get
        {
            // The first read copies COOGUO_CHANNEL_ID (0 if absent) into the SUB-CH preference.
            // Later reads return the stored value even if the metadata changes, so metadata 7 and
            // then 9 still yields 7.
            if (PlayerPrefs.HasKey("SUB-CH"))
            {
                return PlayerPrefs.GetInt("SUB-CH");
            }
            int id = MetaData.getInt("COOGUO_CHANNEL_ID", 0);
            PlayerPrefs.SetInt("SUB-CH", id);
            return id;
        }
    }

    protected override string strPayParams
    {
        get
        {
            // Rebuilt on every read from the current server and master data, so it needs a
            // selected server and loaded master info.
            LiteJson lit = new LiteJson();
            lit["serverID"] = ValidateServer.mGameServer.iSid;
            lit["serverName"] = ValidateServer.mGameServer.cRoomName;
            lit["roleID"] = PlayerInfo.m_dwGameID;
			CMD_G_MasterData mstDat = TownMain.GetMasterInfo();
            lit["roleName"] = mstDat.cNickName;
            return lit.ToString();
        }
    }

    protected override void sdkLogin()
    {
        if (bLogin)
        {
            // Reuses the stored result: sets the status to Game and passes the base an empty
            // string instead of calling the native login.
            SDKStat = Status.Game;
            base.OnLoginResult(string.Empty);
        }
        else
        {
            base.sdkLogin();
        }
    }

    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData jdInfo = JsonMapper.ToObject(info);
            int code = (int)jdInfo["code"];
            // Here success is code 0; any other code leaves the stored values and bLogin as they
            // were and only goes on to the scene handling.
            if (code == 0)//登陆成功
            {
                uid = (int)jdInfo["userId"];
                timestamp = (string)jdInfo["timestamp"];
                sign = (string)jdInfo["sign"];
                bLogin = true;
            }
            // In the update scene a missing launcher object is logged only when bLogin is true;
            // outside it the base gets the result whatever the code.
            if (Application.loadedLevelName == "UpdateScene")
            {
                const string luanchloader = "/GameLauncher";
                GameObject go = GameObject.Find(luanchloader);
                if (go)
                {
                    go.SendMessage("LuanchLoader");
                }
                else if (bLogin)
                {
                    Debug.LogError(luanchloader + " NOT Found!");
                }
            }
            else
            {
                base.OnLoginResult(info);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    protected override void SendSdkLogin()
    {
        // Cleared before sending, so the next sdkLogin asks the native SDK again.
        bLogin = false;
        CMD_PS_CooGuoLogin submitData = new CMD_PS_CooGuoLogin();
        submitData.iUserID = uid;
        submitData.cTimeStamp = timestamp;
        submitData.cSign = sign;
        PlatformServer.SetLoginInfo(ref submitData.Logininfo);
        PlatformServer.SendRequst<CMD_PS_CooGuoLogin>(((uint)MainCmdPS.MDM_PS_MOBILESDK),
                ((uint)SubCmdPS.SUB_PS_COOGUOLOGIN),
                submitData);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        // The reply is decoded without a length check, and a fixed toast is shown before the
        // account is taken.
        CMD_PS_CooGuoReturn result = Converter.Bytes2Struct<CMD_PS_CooGuoReturn>(nm.byteData);
        Toast.Show("谷果登录", null, "DynamicPrefabs/UIToast/Toast");
        account = result.cAccount;
    }

    protected override void ValidatedUser(string name = null)
    {
        // Tells the current Android activity SetValidatedUser(1) before the base handling; the
        // name argument is not passed on to the base.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SetValidatedUser", 1);
            }
        }
        base.ValidatedUser();
    }
}
