/*
 * Drives the registration window. Start wires the register and back buttons to ClickRegister and
 * ClickBack and hides the three check-mark sprites. ClickRegister validates the inputs through
 * PlayerInfo.CheckAccountPassword and shows a mark beside each field. Only on success does it
 * reconnect PlatformServer, with SendRegisterInfo as the callback, which sends the account with
 * the MD5 of the password. ClickBack opens AccountLoginPanel.
 */
using UnityEngine;

public class RegisterPanel : MasterWnd
{
    private const string WIN_PATH = "Login/RegisterPanel";

    public UISprite m_okName;
    public UISprite m_okPSW1;
    public UISprite m_okPSW2;
    public UIInput m_inputAccount;
    public UIInput m_inputPassword1;
    public UIInput m_inputPassword2;
    public GameObject m_btRegister;
    public GameObject m_btBack;

    void Start () 
    {
        GlobalMethod.RegistObjectMessage(m_btRegister, gameObject, "ClickRegister", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btBack, gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick, true);
        m_okName.gameObject.SetActive(false);
        m_okPSW1.gameObject.SetActive(false);
        m_okPSW2.gameObject.SetActive(false);
    }
    
    void Update () 
    {
    }

    //UI接口
    public static void Create()
    {
        MasterWnd.Create(WIN_PATH);
    }

    void ClickRegister()
    {
        if(CheckRegisterInfo(m_inputAccount.text, m_inputPassword1.text, m_inputPassword2.text))
		{
            // The platform connection is closed and reopened, and the registration is sent from
            // the connect callback instead of here.
            PlatformServer.Close();
            PlatformServer.ConnectPlatform(SendRegisterInfo);
		}
        
    }

    void SendRegisterInfo()
    {
        string password = ToolEncode.GetMd5(m_inputPassword1.text);
        PlatformServer.SendRegisterInfo(m_inputAccount.text, password);                        
    }

    void ClickBack()
    {
        AccountLoginPanel.Create();
    }


	/// <summary>
	/// All three markers are first shown as passed. On an error, a toast shows the matching tip and
	/// crosses are set cumulatively, which relies on the error values being ordered account,
	/// password, confirmation, as in the tip table. Example: an account error crosses all three,
	/// ePasswordFail crosses both password fields, and ePasswordDiffrent crosses only the
	/// confirmation.
	/// </summary>
	bool CheckRegisterInfo(string strAccount, string strPassword1, string strPassword2)
    {
		bool bSecceed = true;
	    string strOK = "win_gou";
	    string strNot = "win_ cha";
	    m_okName.gameObject.SetActive(true);
	    m_okPSW1.gameObject.SetActive(true);
	    m_okPSW2.gameObject.SetActive(true);
	    m_okName.spriteName = strOK;
	    m_okPSW1.spriteName = strOK;
	    m_okPSW2.spriteName = strOK;
		E_AccountPasswordError eError = PlayerInfo.CheckAccountPassword(strAccount, strPassword1, strPassword2);
        if(eError != E_AccountPasswordError.eNoError)
        {
			Toast.Show(PlayerInfo.m_AccountPasswordTip[(int)eError]);
		    //设置提示对应提示标志    
		    if(eError <= E_AccountPasswordError.ePasswordDiffrent)
		    {
			    m_okPSW2.spriteName = strNot;
		    }
		    if(eError <= E_AccountPasswordError.ePasswordFail)
		    {
			    m_okPSW1.spriteName = strNot;
		    }
		    if(eError <= E_AccountPasswordError.eAccountFail)
		    {
			    m_okName.spriteName = strNot;
		    }
			bSecceed = false;
        }
	    
	    // Resizes each marker to the size of its new sprite.
	    m_okName.MakePixelPerfect();
	    m_okPSW1.MakePixelPerfect();
	    m_okPSW2.MakePixelPerfect();
		return bSecceed;
    }
}
