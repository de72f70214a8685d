// ValidateServer: 所选服务器的验证服务器: 连上后以平台发来的验证码请求进入游戏; 新账号在此创建角色; 通过后得到游戏服地址与游戏验证码, 交给 EnterGame 连接游戏服
using UnityEngine;
using System;
using System.Net;

/// <summary>
/// Drives the validate step of login through one shared CCSocket. Update polls the socket each
/// frame: on the first frame that sees NSConnected it starts receiving and sends the enter-game
/// request, and on later frames it drains and dispatches replies. A reply stores the game ID, opens
/// role creation, reports a failed creation, or hands the game server address to EnterGame.
/// </summary>
public class ValidateServer : MonoBehaviour
{
    /// <summary>
    /// Kept in static fields so ManageGameInfo can save this server's address and ID with the new
    /// validate values.
    /// </summary>
    public static string m_strIP = string.Empty;
    public static int m_iPort = 0;
    public static int m_iSid = 0;
    public static Game_Server mGameServer;      // 所选的服务器

    /// <summary>
    /// Static, so the connection outlives any component instance and GetNetState works without one.
    /// </summary>
    static CCSocket m_socket = new CCSocket();
    static ValidateServer m_instance = null;

    /// <summary>
    /// True from ConnectServer until the first frame that sees a final connect result, so the
    /// connected case sends once and the failure box shows once.
    /// </summary>
    bool m_bStartConnect = false;

    void Update()
    {
        // NSConnecting, NSNetClose and NSNull fall through the switch, so nothing happens on those
        // frames.
        switch (m_socket.GetNS())
        {
            case NetState.NSConnected:
                {
                    if (m_bStartConnect)
                    {
                        m_bStartConnect = false;
                        NetWaiting.Hide();
                        // Receive starts before the request is sent, so the reply is read into the
                        // queue.
                        m_socket.Receive();
                        SendEnterGame();
                        return;
                    }
                    AnalysisServerReply();
                }
                break;
            case NetState.NSNetError:
            case NetState.NSNetInvalid:
                {
                    // Only failure of the connect attempt itself shows the error box.
                    if (m_bStartConnect)
                    {
                        m_bStartConnect = false;
                        NetWaiting.Hide();
                        MessageBox.Show(MessageBox.MB.OK, GSTR.ERR_NetError);
                    }
                }
                break;
        }
    }

    public static NetState GetNetState()
    {
        return m_socket.GetNS();
    }

    //连接验证服务器
    public static void Connect(string strIP, int iPort, int iSid)
    {
        m_strIP = strIP;
        m_iPort = iPort;
        m_iSid = iSid;

        if (m_instance == null)
        {
            // One component is created on first use and reused by every later Connect.
            m_instance = InitLoginScenes.GetNetLogin().AddComponent<ValidateServer>();
        }
        m_instance.ConnectServer();
    }

    void ConnectServer()
    {
        Debug.Log("Connect to Validate >> " + m_strIP + ":" + m_iPort);

        try
        {
            IPAddress.Parse(m_strIP);
            m_socket.ConnectIP(m_strIP, m_iPort);
        }
        catch (FormatException ioe)
        {
            m_socket.ConnectHost(m_strIP, m_iPort);
            Debug.Log(ioe.Message + " Try Host.");
        }
        // Update runs on this same thread, so the flag is set before any frame can see the connect
        // result.
        m_bStartConnect = true;
        NetWaiting.Show(0, 0);
    }

    static void Send(uint subID, byte[] data)
    {
        // A request made while not connected is dropped with a log; nothing is queued for later.
        if (m_socket.GetNS() != NetState.NSConnected)
        {
            Debug.LogError("not connect !");
            return;
        }
        m_socket.Send(CMD_Validate.MAIN_V_CLIENT, subID, data, (uint)data.Length);
        Debug.Log("validate >> :" + CMD_Validate.MAIN_V_CLIENT + "," + subID);

        // The wait indicator is keyed by main and sub ID; AnalysisServerReply hides it with the
        // reply's IDs.
        NetWaiting.Show(CMD_Validate.MAIN_V_CLIENT, subID);
    }

    // 以平台的验证码请求进入所选服务器
    static void SendEnterGame()
    {
        CMD_V_EnterGame enterGame = new CMD_V_EnterGame();
        enterGame.dwUserID = PlayerInfo.m_validate.iUserID;
        enterGame.iSid = m_iSid;
        // The validate pair the platform issued at login, forwarded unchanged.
        enterGame.highValidate = PlayerInfo.m_validate.highValidate;
        enterGame.lowvalidate = PlayerInfo.m_validate.lowvalidate;

        Send(CMD_Validate.SUB_V_ENTER_GAME, Converter.Struct2Bytes(enterGame));
    }

    // 创建角色
    public static void SendCreateLordInfo(uint dwUserID, string strName, int iProfession)
    {
        CMD_V_CreateRole createRole = new CMD_V_CreateRole();
        createRole.dwUserID = dwUserID;
        // dwGameID is the value ManageValidateInfo stored from the validate reply.
        createRole.dwGameID = PlayerInfo.m_dwGameID;
        createRole.cUserName = strName;
        createRole.cProfession = (byte)iProfession;
        createRole.cImsi = GetPhoneInfo.GetIMSI();
        createRole.cImei = GetPhoneInfo.GetIMEI();

        Send(CMD_Validate.SUB_V_CREATE_ROLE, Converter.Struct2Bytes(createRole));
    }

    void AnalysisServerReply()
    {
        object cObj = null;
        while (m_socket.GetNetMes(ref cObj))
        {
            CMD_Net_Mes cMes = (CMD_Net_Mes)cObj;
            Debug.Log("validate <<: " + cMes.dwMainID + "," + cMes.dwSubID);

            // The indicator is hidden before dispatch, so it also closes for messages that are
            // logged as unhandled.
            NetWaiting.Hide(cMes.dwMainID, cMes.dwSubID);

            if (cMes.dwMainID != CMD_Validate.MAIN_V_CLIENT)
            {
                Debug.Log("未处理的消息：MainID =" + cMes.dwMainID + "\tSubID =" + cMes.dwSubID);
                continue;
            }

            switch (cMes.dwSubID)
            {
                case CMD_Validate.SUB_V_VALIDATE_INFO:
                    ManageValidateInfo(cMes.byteData);
                    break;
                case CMD_Validate.SUB_V_CREATE_ROLE:
                    ManageCreateRole();
                    break;
                case CMD_Validate.SUB_V_CREATE_LOST:
                    ManageCreateLost(cMes.byteData);
                    break;
                case CMD_Validate.SUB_V_GAME_INFO:
                    ManageGameInfo(cMes.byteData);
                    break;
                case CMD_Validate.SUB_V_TIME_OUT:
                    // After Close the state is NSNetClose, so Update stops dispatching and shows
                    // nothing.
                    m_socket.Close();
                    break;
                case CMD_Validate.SUB_REPEAT_LOGIN:
                    m_socket.Close();
                    StartLoginPanel.BackHere();
                    MessageBox.Show(MessageBox.MB.OK, GSTR.WRN_OtherClientLogin);
                    break;
                default:
                    Debug.Log("未处理的消息：MainID =" + cMes.dwMainID + "\tSubID =" + cMes.dwSubID);
                    break;
            }
        }
    }

    // 账号验证结果: 通过时记下角色ID
    void ManageValidateInfo(byte[] cData)
    {
        CMD_V_ValidateInfo info = Converter.Bytes2Struct<CMD_V_ValidateInfo>(cData);
        // Only ValidateLost fails. Any other value is accepted and the game ID is stored.
        if (info.cbValidatInfo == (byte)ValidateError.ValidateLost)
        {
            m_socket.Close();
            StartLoginPanel.BackHere();
            MessageBox.Show(MessageBox.MB.OK, GSTR.ERR_LoginFail_ValidateFail);
            return;
        }
        PlayerInfo.m_dwGameID = info.dwGameID;
    }

    // 该账号在此服务器还没有角色: 创角窗口已开着(断线重连)则补发创建请求, 否则进入开场剧情, 之后创角
    void ManageCreateRole()
    {
        CreateLordsPanel panel = MasterWnd.GetInstance<CreateLordsPanel>();
        // If the window is open but m_bClickCreate is false, nothing is done.
        if (panel == null)
        {
            OpeningStory.Create();
        }
        else if (CreateLordsPanel.m_bClickCreate)
        {
            CreateLordsPanel.m_bClickCreate = false;
            panel.SendLordInfo();
        }
    }

    void ManageCreateLost(byte[] cData)
    {
        CMD_V_CreateLost lost = Converter.Bytes2Struct<CMD_V_CreateLost>(cData);
        Debug.Log("创建角色失败,错误代码=" + lost.cbCreateLost);
        // Clearing the flag keeps a later SUB_V_CREATE_ROLE from resending the same name.
        CreateLordsPanel.m_bClickCreate = false;
        Toast.Show("角色创建失败，请换个名字");
    }

    // 验证通过: 游戏服地址与游戏验证码, 进入游戏
    void ManageGameInfo(byte[] cData)
    {
        CMD_V_GameInfo info = Converter.Bytes2Struct<CMD_V_GameInfo>(cData);
        PlayerInfo.m_dwGameID = info.dwGameID;
        PlayerInfo.m_highGameValidate = info.highValidate;
        PlayerInfo.m_lowGameValidate = info.lowvalidate;
        // The validate data is saved with this validate server's address and server ID.
        PlayerInfo.UpdateSaveValidate(m_strIP, m_iPort, m_iSid);

        EnterGame.m_szServerIp = info.GameServer.cAddr;
        EnterGame.m_iPort = info.GameServer.wPort;

        SdkControl.SetServer(m_iSid.ToString());
        SdkControl.SetValidatedUser();

        // The socket is closed before EnterGame.Create, so Update stops polling this connection
        // once the game server takes over.
        m_socket.Close();
        EnterGame.Create();
    }
}
