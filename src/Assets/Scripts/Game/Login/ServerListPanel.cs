/*
 * Drives the server picker on the login screen and the start screen that leads to it.
 * ServerListPanel.Start wires its buttons and builds two lists: all servers from the static
 * m_gameServerList, and nearest servers from saved login history or servers in state 3. It then
 * shows the chosen server's status and the broadcast notice. One selected ValidateServerButton is
 * tracked: SelectedValidate keeps its highlight and status label in step, and SelectedList swaps
 * it with the previous pick when the tab changes. StartLoginPanel sends login and back navigation
 * either to the SDK or to the account login panel, depending on SdkControl.IsValid.
 */
using UnityEngine;
using System.Collections.Generic;


public class ServerListPanel :MasterWnd
{
	private const string WIN_PATH = "Login/ServerListPanel";

	private const int AdminID =1000;

    /// <summary>
    /// The highlighted server, used by ClickLoginGame and the status label; null until one is
    /// chosen.
    /// </summary>
    private  ValidateServerButton        m_selectedValidate = null;
    /// <summary>
    /// The pick held for the other tab; SelectedList swaps it with m_selectedValidate.
    /// </summary>
    private ValidateServerButton        m_oldSelectedValidate =null;

    public  static bool m_bBack= false;

	public GameObject m_btLoginGame = null;
	public UILabel m_lbAccount = null;
	public UILabel m_lbServerState = null;
	public GameObject m_btUserProtocol = null;

	public GameObject m_objAllList =null;
    public GameObject m_objNearestList = null;
	public GameObject m_btAll = null;
    public GameObject m_btNearest = null;
	public GameObject m_panelAll = null;
    public GameObject m_panelNearest = null;

	public UITextListEx m_lbNotice = null;

    /// <summary>
    /// Static, and read by both list builders during Start, so it must hold the servers before this
    /// window starts.
    /// </summary>
    public static List<Game_Server> m_gameServerList = new List<Game_Server>();
	public GameObject m_btBack = null;

	public LoginButton m_btLogin = null;

	private GameObject m_curBtArea = null;
	private E_FastLoginState m_fastLoginType;

	void Start()
	{
		InitLoginScenes.SetVasion(false);
		Unit.CreateSubPanel(gameObject);
        GlobalMethod.RegistObjectMessage(m_btLoginGame, this.gameObject, "ClickLoginGame", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btAll, this.gameObject, "ClickAllList", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btNearest, this.gameObject, "ClickNearestList", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btBack, this.gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick, true);

		// ClickLoginGame is also called when the login button's effect finishes, besides the click
		// message registered above.
		m_btLogin.m_effectEnd = ClickLoginGame;

        // Without a valid SDK the user protocol button is shown and wired; otherwise it is left as
        // the prefab set it.
        if (!SdkControl.IsValid())
		{
            m_btUserProtocol.SetActive(true);
			GlobalMethod.RegistObjectMessage(m_btUserProtocol, this.gameObject, "ClickUserProtocol", UIButtonMessage.Trigger.OnClick, true);
		}
		PlatformServer.Close();
		m_fastLoginType = PlayerInfo.GetFastLoginState();

		LoadValidateItem();
        LoadNearestValidate();

		if(!SdkControl.IsValid())
		{
			// A fast login shows a fixed guest label instead of the account name.
			if(PlayerInfo.m_loginType == E_LoginType.FastLogin)
			{
				m_lbAccount.text = "游客";
			}
			else
			{
				m_lbAccount.text = PlayerInfo.m_strAccount;
			}
		}
		else
		{
			m_lbAccount.text = SdkControl.singleton.strWelcome;
		}


        // Called after LoadNearestValidate, whose selection path does not refresh the label.
        UpdateValidateState();
        InitNotice();
 
    }

    void UpdateValidateState()
    {
        if (m_selectedValidate == null)
        {
            m_lbServerState.text = string.Empty;
            return;
        }

        int iState = m_selectedValidate.GetValidateStateNum();
        // A load state of 5 shows a red busy label and any other value a green one; the database
        // check runs last, so state 1 overrides both with a grey maintenance label.
        if (iState == 5)
        {
            m_lbServerState.text = "忙碌";
            m_lbServerState.color = Color.red ;
        }
        else
        {
            m_lbServerState.text = "顺畅";
            m_lbServerState.color = Color.green ;
        }

        if (m_selectedValidate.GetValidateStateDB() == 1)
        {
            m_lbServerState.text = "维护";
            m_lbServerState.color = Color.grey;
        }
    }

	public static  void Create()
	{
		MasterWnd.Create(WIN_PATH,null,null);
	}

	void ClickBack()
	{
		StartLoginPanel.BackHere();
		SdkControl.Logout();
		PlayerInfo.m_bChangeAccount = true;
	}

    void InitNotice()
    {
        m_lbNotice.Add(PlatformServer.strBroadInfo);
        // A collider is added on the notice's parent, and its center is moved to z 0 while x and y
        // are kept.
        BoxCollider bc = NGUITools.AddWidgetCollider(m_lbNotice.transform.parent.gameObject);
        bc.center += new Vector3(0f, 0f, -bc.center.z);
    }

	void LoadValidateItem()
	{
        for (int i = 0; i < m_gameServerList.Count; i++)
        {
			// Each button loads through AssetBundleLoader; the callback initializes it from the
			// server at the same index and routes its clicks to ClickValidate.
			AssetBundleLoader.AddChild(m_objAllList,"DynamicPrefabs/Login/ValidateServerButton",null,
				delegate(GameObject go){
					ValidateServerButton vsb = go.GetComponent<ValidateServerButton>();
					vsb.ServerInit(m_gameServerList[i]);
					GlobalMethod.RegistObjectMessage(vsb.gameObject, this.gameObject, "ClickValidate", UIButtonMessage.Trigger.OnClick, true);
				});
        }
	}

    /// <summary>
    /// Returns the first server in database state 3; otherwise the last one not in state 1, or
    /// index 0 when every server is in state 1. States [1, 2, 1] give index 1, and an empty list
    /// makes the final lookup throw.
    /// </summary>
    Game_Server GetRecommendServer()
    {
        int test = 0;
        for (int i = 0; i < m_gameServerList.Count; i++)
        {
            Game_Server gameServer = m_gameServerList[i];
            if (gameServer.cbStateDB == 3)
            {
                return gameServer;
            }

            if (gameServer.cbStateDB != 1)
            {
                 test = i;
            }
            
        }
        return m_gameServerList[test];
    }
    /// <summary>
    /// Collects the servers in database state 3, in list order.
    /// </summary>
    List<Game_Server> GetNewServers()
    {
        List<Game_Server> servers  = new List<Game_Server>();

        for (int i = 0; i < m_gameServerList.Count; i++)
        {
            Game_Server gameServer = m_gameServerList[i];
            if (gameServer.cbStateDB == 3)
            {
                servers.Add(gameServer);
            }
        }
        return servers;
    }

	/// <summary>
	/// On a non-first login, each saved record with a nonzero iIndex adds a button for every server
	/// that matches its port, sid and address; the match with the highest iIndex becomes the
	/// selection. Otherwise, or when nothing matched, servers in state 3 are listed and the first
	/// one is selected. If there are none, the all-servers tab is shown.
	/// </summary>
	void LoadNearestValidate()
	{

        int validateNum = 0;
		int validateIndex = 0;
		ValidateServerButton vsbRecently=null;
		if(PlayerInfo.m_validate.iFirstLogin ==0)
		{
			foreach (SaveValidate item in PlayerInfo.m_savedValidate)
			{
				if (item.iIndex != 0)
				{
					foreach (Game_Server gameServer in m_gameServerList)
					{
						if (item.wPort == gameServer.wPort && item.iSid == gameServer.iSid && item.cAddr == gameServer.cAddr)
						{
							ValidateServerButton vsb = ValidateServerButton.Create(gameServer, m_objNearestList);
							GlobalMethod.RegistObjectMessage(vsb.gameObject, this.gameObject, "ClickValidate", UIButtonMessage.Trigger.OnClick, true);
							// validateIndex starts at 0 and only grows, so a nonzero value below
							// means at least one saved record matched.
							if (validateIndex < item.iIndex)
							{
								validateIndex = item.iIndex;
								vsbRecently = vsb;
							}
							validateNum++;
						}
					}
				}
			}
		}

        if (PlayerInfo.m_validate.iFirstLogin == 0 && validateIndex != 0)
        {
            vsbRecently.SetState(true);
            m_selectedValidate = vsbRecently;
            m_oldSelectedValidate = vsbRecently;
            // Both selection fields hold the same button here, so SelectedList leaves them
            // unchanged and only switches to the nearest tab.
            SelectedList(false);

        }
        else
        {
            List<Game_Server> newServers =GetNewServers();
            if (newServers.Count > 0)
            {
                ValidateServerButton serverBt = null;
                foreach (Game_Server gameServer in newServers)
                {
                    ValidateServerButton vsb = ValidateServerButton.Create(gameServer, m_objNearestList);
                    GlobalMethod.RegistObjectMessage(vsb.gameObject, this.gameObject, "ClickValidate", UIButtonMessage.Trigger.OnClick, true);
                    if (serverBt == null)
                    {
                        serverBt = vsb;
                    }
                }

                // newServers is not empty on this path, so serverBt holds the first new server's
                // button.
                serverBt.SetState(true);
                m_selectedValidate = serverBt;
                m_oldSelectedValidate = serverBt;
                SelectedList(false);
            }
            else
            {
                SelectedList(true);
            }
        }

	}

	void ClickLoginGame()
	{
        if (m_selectedValidate == null)
        {
            Toast.Show("请选择一个服务器！");
            return;
        }
        // A server in maintenance (state 1) blocks login unless iAdmin is nonzero; for an admin, a
        // toast shows the game id and the connection goes ahead.
        if (m_selectedValidate.GetValidateStateDB() == 1)
        {
            if (PlayerInfo.m_validate.iAdmin != 0)
            {
                Toast.Show("admin 账号登陆 id ="+PlayerInfo.m_dwGameID);
            }
            else
            {
                Toast.Show("服务器正在维护！");
                return;
            }
        }
        m_selectedValidate.ConnectValidate();
    }

    void ClickValidate(GameObject param)
    {
        ValidateServerButton svgb = param.GetComponent<ValidateServerButton>();
        SelectedValidate(svgb);
    }

    /// <summary>
    /// Returns the selection that was current before the call. Passing the current item changes
    /// nothing. Passing null clears the field without un-highlighting the old button. Otherwise the
    /// old button is un-highlighted, the new one highlighted, and the label refreshed.
    /// </summary>
    ValidateServerButton SelectedValidate(ValidateServerButton item)
    {
        ValidateServerButton backup = m_selectedValidate;
        if (item == m_selectedValidate)
        {
            return item;
        }

        if (item == null)
        {
            m_selectedValidate = item;
            return backup;
        }


        if (m_selectedValidate != null)
        {

            m_selectedValidate.SetState(false);
        }

        item.SetState(true);
        m_selectedValidate = item;
        UpdateValidateState();
        return backup;
    }

    /// <summary>
    /// Swaps the current and stored picks on every call: with A stored and B selected, A becomes
    /// selected and B is stored, so each tab keeps its own pick. Only the panels whose state
    /// differs from the target are toggled.
    /// </summary>
    void SelectedList(bool bAll)
    {
        m_oldSelectedValidate = SelectedValidate(m_oldSelectedValidate);

        if (m_panelAll.activeSelf != bAll)
        {
            m_panelAll.SetActive(bAll);
        }
        if (m_panelNearest.activeSelf != (!bAll))
        {
            m_panelNearest.SetActive(!bAll);
        }


    }

	/// <summary>
	/// Closing the window flags an account change, as ClickBack does.
	/// </summary>
	public override void  OnButtonExit(GameObject go)
	{
		base.OnButtonExit(go);
		PlayerInfo.m_bChangeAccount = true;
		
	}



    void ClickGameAnnouncement()
    {
        GameAnnouncementPanel.Create(false);
    }


    void ClickCustomerService()
    {
        // Only shows a toast; nothing else happens on the login screen.
        Toast.Show("游戏中才能使用此功能！");
    }

    void ClickUserProtocol()
    {
        UserProtocolPanel.Create(string.Empty);
    }
    void ClickAllList()
    {
        SelectedList(true);
    }
    void ClickNearestList()
    {
        SelectedList(false);
    }

}

public class StartLoginPanel :MasterWnd
{
	public GameObject m_btExit = null;

	public LoginButton m_btLogin = null;
	void Start()
	{

		GlobalMethod.RegistObjectMessage(m_btExit, this.gameObject, "ClickExit", UIButtonMessage.Trigger.OnClick, true);
		// The login button's effect-end callback enters the game, like ClickEnterGame.
		m_btLogin.m_effectEnd = EnterGame;

		UCCallbackMessage.TrySdkMethod();
	}
	void Update()
	{
	}
	void ClickEnterGame()
	{
		EnterGame();

	}

	/// <summary>
	/// Without a valid SDK the account login panel opens; otherwise the SDK handles login.
	/// </summary>
	public static void EnterGame()
	{
		if(!SdkControl.IsValid())
		{
			AccountLoginPanel.Create();
		}
		else
		{
			SdkControl.Login();
		}
	}

	void ClickExit()
	{
		SdkControl.Logout();
	}

	public static void Create()
	{
		Create("Login/StartLoginPanel");
	}

	/// <summary>
	/// With no SDK this goes to the account login panel, and otherwise recreates this start panel.
	/// </summary>
	public static void BackHere()
	{
		if(!SdkControl.IsValid())
		{
			AccountLoginPanel.Create();
		}
		else
		{
			Create();
		}
	}

	/// <summary>
	/// Compares the first 14 characters of the ID from GetPhoneInfo.GetIMEI with the first 14
	/// characters of each list entry, so anything past 14 characters is ignored. With no match, or
	/// an ID shorter than 14 characters, it calls Application.Quit.
	/// </summary>
	static void CheckMSEI()
	{
		List<string> numberList = new List<string>();
		numberList.Add("350000000000011/01");
		numberList.Add("350000000000029");
		numberList.Add("350000000000037");
		numberList.Add("350000000000045/01");
		numberList.Add("350000000000052");
		numberList.Add("350000000000060");
		numberList.Add("350000000000078");
		numberList.Add("350000000000086");
		numberList.Add("350000000000094");
		numberList.Add("350000000000102");
		numberList.Add("350000000000110");
		numberList.Add("350000000000128/01");
		numberList.Add("350000000000136");
		numberList.Add("350000000000144");
		numberList.Add("350000000000151");
		numberList.Add("350000000000169");
		numberList.Add("350000000000177");
		numberList.Add("350000000000185");
		numberList.Add("350000000000193");
		numberList.Add("350000000000037");
		numberList.Add("350000000000201");
		numberList.Add("350000000000219");
		numberList.Add("350000000000227");
        numberList.Add("A0000000000001");
		List<string> numberChecks = numberList;

		int strLength = 14;
		bool isPass = false;
		
		string micPhoneIMEI = GetPhoneInfo.GetIMEI();
		Debug.Log ("smei :" + micPhoneIMEI);
		if(micPhoneIMEI.Length<strLength)
			Application.Quit();
		
		micPhoneIMEI = micPhoneIMEI.Substring(0,strLength);
		foreach(string number in  numberChecks)
		{
			string check = number.Substring(0,strLength);
			if(micPhoneIMEI == check)
			{
				isPass = true;
				break;
			}
		}
		
		if(isPass == false)
		{
			Application.Quit();
		}
		else
		{
			NGUIDebug.Log("                     You can login！");
		}
	}

	void OnApplicationQuit()
	{
		// All asset bundles are released when the application quits.
		AssetBundleLoader.UnloadAll();
	}

}
