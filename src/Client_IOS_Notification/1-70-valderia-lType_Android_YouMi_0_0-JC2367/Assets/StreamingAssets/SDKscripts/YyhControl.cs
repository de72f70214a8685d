/*
 * Gives this channel a fixed welcome name and empty login and pay hooks, so native results trigger
 * no platform login.
 */
using LitJson;

public class YyhControl : SdkControl
{
    public override string strWelcome
    {
        get { return "应用汇玩家"; }
    }

    protected override void SendSdkLogin()
    {

    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        
    }

    protected override void OnLoginResult(string info)
    {

    }

    protected override void OnPayResult(string info)
    {
    }
}
