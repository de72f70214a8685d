/*
 * Implements SdkControl login for a native SDK that returns a name and a ticket. OnLoginResult
 * passes the result to the base only when the ticket is non-empty. SendSdkLogin sends that ticket
 * in CMD_PS_IFengLogin, and RecvSdkLogin replaces the name and reads the adult flag from the
 * reply.
 */
using UnityEngine;
using System;
using LitJson;

public class IFengControl : SdkControl
{
    /// <summary>
    /// Shown as the welcome text; set first by the native result and then replaced by the server's
    /// user name.
    /// </summary>
    private string name = null;
    private string ticket = null;
    private bool mAdult = false;

    public IFengControl()
    {

    }

    public bool bAdult
    {
        get
        {
            return mAdult;
        }
    }

    public override string strWelcome
    {
        get
        {
            return name;
        }
    }

    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData jdInfo = JsonMapper.ToObject(info);
            name = (string)jdInfo["name"];
            ticket = (string)jdInfo["ticket"];

            if (!string.IsNullOrEmpty(ticket))
            {
                base.OnLoginResult(info);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(string.Format("{0}:{1}-{2}", ex.Message, name, ticket));
        }
    }

    protected override void SendSdkLogin()
    {
        CMD_PS_IFengLogin submitData = new CMD_PS_IFengLogin();
        submitData.cTicket = ticket;

        PlatformServer.SetLoginInfo(ref submitData.loginInfo);
        PlatformServer.SendRequst<CMD_PS_IFengLogin>(((uint)MainCmdPS.MDM_PS_MOBILESDK),
                ((uint)SubCmdPS.SUB_PS_IFENGLOGIN),
                submitData);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_IFengReturn result = Converter.Bytes2Struct<CMD_PS_IFengReturn>(nm.byteData);
        account = result.cAccount;
        name = result.cUserName;
        // Only an iAdult of exactly 1 counts as adult; 0, 2 or any other value gives false.
        mAdult = result.iAdult == 1;
    }
}
