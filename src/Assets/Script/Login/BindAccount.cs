/*
 * Lets a fast-login machine account be bound to a chosen account name and password. Start sets the
 * login type to BindAccountLogin, hides the three check marks, and reconnects the platform when
 * its state is neither NSNull nor NSConnected. Binding is refused once PlayerInfo reports the
 * account as bound. Otherwise the inputs are checked, the platform is connected, and
 * SendFastLoginInfo sends the machine code, the new account and the MD5 of the first password.
 * SaveBindPlayerInfo stores the new details and closes the window.
 */
using UnityEngine;

public class BindAccount : MasterWnd
{
    public UIInput m_inputAccount;
    public UIInput m_inputPassword1;
    public UIInput m_inputPassword2;

    public UISprite m_spriteAccountTip;
    public UISprite m_spritePassword1Tip;
    public UISprite m_spritePassword2Tip;

    public GameObject m_btBack;
    public GameObject m_btBind;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btBind, this.gameObject, "ClickBind", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btBack, this.gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick);

        m_spriteAccountTip.enabled = false;
        m_spritePassword1Tip.enabled = false;
        m_spritePassword2Tip.enabled = false;
        PlayerInfo.m_loginType = E_LoginType.BindAccountLogin;

        if ((PlatformServer.GetNS() != NetState.NSNull) &&
           (PlatformServer.GetNS() != NetState.NSConnected))
        {
            PlatformServer.ConnectPlatform(null);
        }
    }

    void ClickBind()
    {
        // The bound state returns before any check marks are touched.
        if (PlayerInfo.GetFastLoginState() == E_FastLoginState.eBinded)
        {
            Toast.Show("您暂时没有需要绑定的账号！");
            return;
        }

        if (CheckRegisterInfo(m_inputAccount.text, m_inputPassword1.text, m_inputPassword2.text))
        {
            // 连接登录平台
            PlatformServer.ConnectPlatform(SendFastLoginInfo);
        }
    }

    void SendFastLoginInfo()
    {
        string strMachineCode = string.Empty;
        string strMachinePassword = string.Empty;
        string strPasswordMD5 = ToolEncode.GetMd5(m_inputPassword1.text);
        
        // Fills both strings by ref. Only the machine code is sent, together with the typed
        // account and the hash of the first password box.
        PlayerInfo.CreateFastLoginInfo( ref strMachineCode,ref strMachinePassword);

        PlatformServer.SendBindAccountInfo( strMachineCode,m_inputAccount.text, strPasswordMD5);
    }

    void ClickBack()
    {
        PlatformServer.Close();
        OnClose();
    }

    //绑定帐号成功后,设置下次不询问是否绑定帐号了
    public void SaveBindPlayerInfo()
    {
        // Saves the first box's plain password, not its hash, along with the account and the
        // current remember flag.
        PlayerInfo.SavePlayerInfo1(m_inputAccount.text,m_inputPassword1.text,false,PlayerInfo.m_bRemenberPassword);
        OnClose();
    }
   
    bool CheckRegisterInfo(string strAccount, string strPassword1, string strPassword2)
    {
        bool bOK = true;
        // All three marks are shown as ticks first, then switched to the wrong sprite according to
        // the error.
        m_spriteAccountTip.enabled = true;
        m_spritePassword1Tip.enabled = true;
        m_spritePassword2Tip.enabled = true;

        string strWrong = "win_ cha";//x号在app目录下
        string strRight = "win_gou";

        m_spriteAccountTip.spriteName = strRight;
        m_spritePassword1Tip.spriteName = strRight;
        m_spritePassword2Tip.spriteName = strRight;

        // 检查输入参数是否有效
        E_AccountPasswordError eError = PlayerInfo.CheckAccountPassword(strAccount, strPassword1, strPassword2);
        if (eError != E_AccountPasswordError.eNormal)
        {
            // 提示用户
            Toast.Show(PlayerInfo.m_AccountPasswordTip[(int)eError]);

            // Relies on the numeric order of E_AccountPasswordError. Each check marks its field
            // wrong for every error at or below its threshold, so an error at or below all three
            // thresholds marks all three fields.
            if (eError <= E_AccountPasswordError.eReInputPasswordDifferent)
            {
                m_spritePassword2Tip.spriteName = strWrong;
            }
            if (eError <= E_AccountPasswordError.eReInputPasswordNoChinese)
            {
                m_spritePassword1Tip.spriteName = strWrong;
            }
            if (eError <= E_AccountPasswordError.eReInputAccountPasswordDifferent)
            {
                m_spriteAccountTip.spriteName = strWrong;
            }
            bOK = false; // 输入不合法
        }

        // The sprite names may have changed above, so each mark is resized to fit its new sprite.
        m_spriteAccountTip.MakePixelPerfect();
        m_spritePassword1Tip.MakePixelPerfect();
        m_spritePassword2Tip.MakePixelPerfect();

        return bOK;
    }

    public static void Create()
    {
        Create("Login/BindAccountWindow", null);
    }
}
