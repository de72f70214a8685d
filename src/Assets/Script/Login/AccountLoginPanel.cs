/*
 * Drives the account-and-password login window. Start wires the buttons, fills the account box and
 * the remember tick from PlayerInfo's saved data, and loads the saved accounts into the dropdown.
 * Picking a dropdown entry copies that account and its stored password hash into PlayerInfo. Login
 * checks the input, reopens the platform connection and hands SendLoginInfo to it as the callback.
 * SendLoginInfo sends either the stored hash or the MD5 of the typed password, depending on
 * whether the password box still holds DEFALT_PASSWORD. The remember flag lives in
 * PlayerInfo.m_bRemenberPassword, and the m_spRight tick mirrors it.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 账号登录窗口
/// </summary>
public class AccountLoginPanel : MasterWnd
{
    public const string WIN_PATH = "Login/AccountLoginPanel";

    public GameObject m_btLogin;
    public GameObject m_btBack;
    public GameObject m_btRegister;
    public GameObject m_btFastLogin;
    public GameObject m_btRemenber;

    public UIInput m_inputAccount;
    public UIInput m_inputPassword;
    public UISprite m_spRight;
    public UIPopupList m_btDown;

    /// <summary>
    /// Text put in the password box when a saved password exists. SendLoginInfo compares the box
    /// against it so it can send PlayerInfo.m_strPasswordMD5 instead of hashing the box.
    /// </summary>
    private const string DEFALT_PASSWORD = "~!@#$%";

    private struct AccountPassword
    {
        /// <summary>
        /// Both values pass through RealTrim, so the dropdown labels and the names compared in
        /// OnAccountChange are the trimmed forms.
        /// </summary>
        public AccountPassword(string bName,string bPassword)
        {
            strAccount = bName.RealTrim();
            strPassword = bPassword.RealTrim();
        }

        public string strAccount;
        public string strPassword;
    };
    private List<AccountPassword> m_accountList = new List<AccountPassword>();

    void Start()
    {
        InitLoginScenes.SetVasion(true);

        GlobalMethod.RegistObjectMessage(m_btLogin, this.gameObject, "ClickLogin", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btRegister, this.gameObject, "ClickRegister", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btFastLogin, this.gameObject, "ClickFastLogin", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btBack, this.gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btRemenber, this.gameObject, "ClickRemenber", UIButtonMessage.Trigger.OnClick);

        PlayerInfo.m_loginType = E_LoginType.NomalLogin;

        // There are three start states. A saved account with a saved password ticks remember and
        // shows DEFALT_PASSWORD. A saved account alone unticks remember and clears the password.
        // No saved account ticks remember and leaves the password empty.
        if (PlayerInfo.HasSavedAccount())
        {
            m_inputAccount.text = PlayerInfo.m_strAccount;
            if (PlayerInfo.HasSavedPsw())
            {
                //登录界面默认保存时,显示你上次保存的用户名
                SetRemenberAndPassward(true, DEFALT_PASSWORD);
            }
            else
            {
                //登录界面默认取消时,记住用户名,不存在的话为空
                SetRemenberAndPassward(false);
            }
        }
        else {
            SetRemenberAndPassward(true);
        }

        InitPopupList();
    }

	/// <summary>
	/// 初始化下拉列表帐号
	/// </summary>
    private void InitPopupList()
    {
        // Entries are added in the order of PlayerInfo.m_saveAccountInfo, so each dropdown label
        // lines up with an m_accountList entry.
        List<string> s = new List<string>();

        foreach (var item in PlayerInfo.m_saveAccountInfo)
        {
            AccountPassword info = new AccountPassword(item.cUserAccount,item.cUserPassWord);
            m_accountList.Add(info);
            s.Add(info.strAccount);
        }

        m_btDown.onSelectionChange = OnAccountChange;
        m_btDown.items = s;
        
    }

	/// <summary>
	/// 当账号列表改变
	/// </summary>
	/// <param name="item">Item.</param>
    private void OnAccountChange(string item)
    {
        // A linear search: if account names repeat, the break means only the first match is used.
        // The stored password is copied in as PlayerInfo's MD5, so a later login with
        // DEFALT_PASSWORD in the box sends it unchanged.
        foreach (var item2 in m_accountList)
        {
            if (item == item2.strAccount)
            {
                PlayerInfo.m_strAccount = item2.strAccount;
                PlayerInfo.m_strPasswordMD5 = item2.strPassword;
                m_inputAccount.text = PlayerInfo.m_strAccount;
                 if (PlayerInfo.HasSavedPsw())
                {
                    //登录界面默认保存时,显示你上次保存的用户名
                    SetRemenberAndPassward(true, DEFALT_PASSWORD);
                }
                else
                {
                    //登录界面默认取消时,记住用户名,不存在的话为空
                    SetRemenberAndPassward(false);
                }
                break;
            }
        }
    }

	/// <summary>
	/// 点击--登录按钮
	/// </summary>
    private void ClickLogin()
    {
        // 检查输入参数是否有效
        E_AccountPasswordError eError = PlayerInfo.CheckAccountPassword(m_inputAccount.text, m_inputPassword.text);
        // The error value is used as an index into PlayerInfo.m_AccountPasswordTip, so the tip
        // array must follow the enum's order.
        if (eError != E_AccountPasswordError.eNormal)
        {
            // 提示用户
            Toast.Show(PlayerInfo.m_AccountPasswordTip[(int)eError]);
            return;
        }

        // 连接登录平台
        PlatformServer.Close();
        // Any open platform connection is closed first, and SendLoginInfo is passed to
        // ConnectPlatform as its callback.
        PlatformServer.ConnectPlatform(SendLoginInfo);
    }

    /// <summary>
    /// Sets the remember state and then overwrites the password box; the default empty string
    /// clears it.
    /// </summary>
    void SetRemenberAndPassward(bool bRemenber,string strPassword="")
    {
        SetRemenber(bRemenber);
        m_inputPassword.text = strPassword;
    }

	/// <summary>
	/// 发送登录信息
	/// </summary>
    private void SendLoginInfo()
    {
        // Example: remember on with a saved password leaves DEFALT_PASSWORD in the box, so the
        // saved hash is sent. Typing anything else sends ToolEncode.GetMd5 of the new text.
        if (m_inputPassword.text == DEFALT_PASSWORD)
        {
            PlatformServer.SendLoginInfo(m_inputAccount.text, PlayerInfo.m_strPasswordMD5);
        }
        else
        {
            string strPasswordMD5 = ToolEncode.GetMd5(m_inputPassword.text);
            PlatformServer.SendLoginInfo(m_inputAccount.text, strPasswordMD5);
        }
       
        
    }

	/// <summary>
	/// 点击--返回按钮
	/// </summary>
    private void ClickBack()
    {
        StartLoginPanel.BackHere();
    }

	/// <summary>
	/// 点击--注册
	/// </summary>
    private void ClickRegister()
    {
        RegisterPanel.Create();
    }

	/// <summary>
	/// 点击--快速登录
	/// </summary>
    private void ClickFastLogin()
    {
        PlatformServer.Close();
        PlatformServer.ConnectPlatform(PlatformServer.SendFastLoginInfo);
    }

    public static void Create()
    {
        // Without a valid SDK the normal account window is opened from WIN_PATH. With one,
        // StartLoginPanel is shown instead.
        if (!SdkControl.IsValid())
        {
            Create(WIN_PATH, null);
        }
        else
        {
            StartLoginPanel.Create();
        }
    }

	/// <summary>
	/// 记住帐户
	/// </summary>
    private void ClickRemenber()
    {
        // Toggles the shared remember flag; SetRemenber keeps PlayerInfo and the tick sprite in
        // step.
        if (PlayerInfo.m_bRemenberPassword)
        {
            SetRemenber(false);
        }
        else
        {
            SetRemenber(true);
        }
    }

    void SetRemenber(bool bRemenber)
    {
        PlayerInfo.m_bRemenberPassword = bRemenber;
        m_spRight.gameObject.SetActive( bRemenber );
    }
}
