/*
 * Keeps one live connection to the platform login server and turns its replies into UI actions. A
 * static reference to the current component lets static callers check state, send packets and
 * close the connection. ConnectPlatform adds a fresh component when none is connecting or
 * connected, and that component's Start replaces any earlier one and opens the socket. Update
 * polls the socket every frame: the first connected frame fires the queued callback, later frames
 * read one message and dispatch it by main and sub ID, and error states drive timed retries or a
 * retry/quit prompt. The static Send helpers build fixed-size structs, fill in device details and
 * record the login mode in PlayerInfo, and many reply handlers finish with Close.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Net;

public class PlatformServer : MonoBehaviour
{
    /// <summary>
    /// Number of timed retries made before the user is told the network is down; see the NSNetError
    /// branch of CheckNetState.
    /// </summary>
    private const int RECONNECT_TIME = 3;
    /// <summary>
    /// Seconds between retries, compared against the deltaTime accumulated in m_fReconnectSpace.
    /// </summary>
    private const int RECONNECT_SPACE = 3;
    /// <summary>
    /// Each component owns its own socket, so destroying the component and adding a new one is how
    /// a fresh connection is made.
    /// </summary>
    CCSocket m_socket = new CCSocket();
    /// <summary>
    /// Set by ConnectServer and cleared on the first connected frame, so Receive and the connected
    /// callback run once per connect attempt instead of every frame.
    /// </summary>
    bool m_bStartConnect=false;

    /// <summary>
    /// Static so it outlives component replacement: ConnectPlatform stores it before the new
    /// component exists, and CheckNetState runs it once and then sets it to null.
    /// </summary>
    public static ConnectedCallBack m_connectedCallBack;

    /// <summary>
    /// Raw broadcast payload from sub ID 74; it is static, so it stays readable through
    /// strBroadInfo after the connection is closed.
    /// </summary>
    static byte[] m_broadInfo = null;

    /// <summary>
    /// Retry counter used by CheckNetState; nothing shown here resets it, so it keeps counting
    /// across successive error spells on this component.
    /// </summary>
    int m_iReconnectTime = 0;
    float m_fReconnectSpace = 0.0f;

    /// <summary>
    /// The current live component; every static member goes through it, and null means no
    /// connection object exists.
    /// </summary>
    static PlatformServer m_oldConect = null;

    void Awake()
    {
    }
    
    //连接服务器
    void Start()
    {
        // ManageLoginFinish refills this shared list, and clearing it here drops entries left over
        // from an earlier session.
        ServerListPanel.m_gameServerList.Clear();
        // Only one component may be current, so the previous one is destroyed before this one
        // registers itself; later static calls then reach this component's socket.
        if (m_oldConect != null)
        {
            Destroy(m_oldConect);
            m_oldConect = null;
        }
        m_oldConect = this;

        // The socket is opened after this component has become current, so GetNS already reports
        // its connecting state to static callers.
        ConnectServer(GetPlatformIPAddr(),GetPlatformPort());

        // The waiting indicator stays up until CheckNetState sees the first connected frame or an
        // error path hides it.
        NetWaiting.Show(0, 0);
    }
	
	// Update is called once per frame
	void Update () 
    {
        
        // All connection handling and message dispatch for this component happen from this
        // per-frame poll.
        CheckNetState();
    }

    /// <summary>
    /// Shuts the socket and destroys the current component. After this, GetNS reports NSNetClose
    /// and Send refuses to send until ConnectPlatform creates a new component.
    /// </summary>
    public static void Close()
    {
        if(m_oldConect!=null)
        {
            m_oldConect.m_socket.Close();
        }
        Destroy(m_oldConect);
        m_oldConect = null;
        NetWaiting.Hide();
    }

    public static NetState GetNS()
    {
        // With no component there is no socket to ask, so the closed state is reported.
        if(m_oldConect==null)
        {
            return NetState.NSNetClose;
        }
        return m_oldConect.m_socket.GetNS();
    }

    /// <summary>
    /// Entry point for code that needs the platform connection. The callback runs once the
    /// connection is up, and runs at once if it already is.
    /// </summary>
    public static void ConnectPlatform(ConnectedCallBack callBack = null)
    {
        NetWaiting.Show(0, 0);
        NetState cState = PlatformServer.GetNS();
        if (cState == NetState.NSConnected)
        {
            if (callBack != null)
            {
                callBack();
            }
        }
        else if (cState == NetState.NSConnecting)
        {
            // A connect is already in flight, so the callback is queued for CheckNetState; this
            // replaces any earlier queued callback, even with null.
            m_connectedCallBack = callBack;
        }
        else
        {
            // Error, closed or invalid state: the old component is discarded and a new one is
            // added, and its Start opens a fresh socket. A null callback here leaves any earlier
            // queued callback in place.
            if (m_oldConect != null)
            {
                Destroy(m_oldConect);
                m_oldConect = null;
            }
            if (callBack != null)
            {
                m_connectedCallBack = callBack;
            }

            // The new component is hosted on the login scene's network object, and its Start runs
            // before its first Update.
            GameObject obj = InitLoginScenes.GetNetLogin();
            obj.AddComponent<PlatformServer>();
        }
    }

    void ConnectServer(string strIP, uint iPort)
    {
        Debug.Log("Connect to Platform >> " + strIP + ":" + iPort);

        // Numeric addresses go straight to ConnectIP. A host name makes IPAddress.Parse throw
        // FormatException, and the catch then falls back to ConnectHost, which accepts names too.
        // The parse result itself is not kept.
        try
        {
            IPAddress.Parse(strIP);              //不合法字符可能引发异常，如果容错率高，可用TryParse
            m_socket.ConnectIP(strIP, (int)iPort);//连接服务器，只使用IP地址
        }
        catch (FormatException ioe)
        {
            m_socket.ConnectHost(strIP, (int)iPort);//连接服务器，包括可以域名、IP地址 ，可用端口号
            Debug.Log(ioe.Message + " Try Host.");
        }
        // Arms the one-time connected handling in CheckNetState; ReConnect also passes through
        // here, so each successful retry runs that handling again.
        m_bStartConnect = true;
    }

    /// <summary>
    /// Drops the packet with an error log unless the current component is connected. Callers get no
    /// failure result, so the code after Send runs either way.
    /// </summary>
    public static void Send(uint mainID, uint subID, byte[] data, uint dataLen)
    {
        if (m_oldConect!=null)
        {
            if (m_oldConect.m_socket.GetNS() != NetState.NSConnected)
            {
                Debug.LogError("not connect !");
                return;
            }
            m_oldConect.m_socket.Send(mainID, subID, data, dataLen);
            Debug.Log("plat >> :" + mainID + "," + subID);

            // Shows the waiting indicator keyed by the request IDs; AnalysisServerReply calls Hide
            // with each reply's IDs.
            NetWaiting.Show(mainID, subID);

        }
        else
        {
            Debug.LogError("not connect !");
        }
    }

    static string GetPlatformIPAddr()
    {
        // PatchChecker.underVersion chooses between the two configured addresses, and
        // GetPlatformPort gives the same port for both.
        if (PatchChecker.underVersion)
        {
            return VersionDefine.m_platformServerIP;
        }
        return VersionDefine.m_strTestPlatformIP;
    }

    static uint GetPlatformPort()
    {
        return VersionDefine.m_dwPlatServerPort;
    }

    /// <summary>
    /// Sends an account login under main ID 20001 and sub ID 55, with the MD5 password string
    /// supplied by the caller.
    /// </summary>
    public static void SendLoginInfo(string strName, string strPasswordMD5)
    {
        CMD_PS_Login cLi = new CMD_PS_Login();

        LoginInfo cInfo = new LoginInfo();

        // Device details are filled in here instead of through SetLoginInfo, so mobile number,
        // IMSI, IMEI, sub-channel and network type keep their default values in this request.
        cInfo.iRpt = 0;
        cInfo.cMachineID = PlayerInfo.GetMachineAccount();
        cInfo.cMachineName = GetPhoneInfo.GetDeviceModel();
        cInfo.cResolutionRatio = PlatformServer.GetResolutionRatio();
        cInfo.cOS = GetPhoneInfo.GetSystemVersion();
        cInfo.iMemery = GetPhoneInfo.GetRamSize();
        cInfo.cMac = GetPhoneInfo.PublicGetMacAddress();
        cInfo.iFormChanneID = GetPhoneInfo.GetVandorID();

        // Names longer than 32 characters use the larger CMD_PS_LoginEx layout: a 33-character
        // name takes this branch, while a 32-character one uses CMD_PS_Login. Both go out under
        // the same IDs, with the length taken from the marshaled struct size.
        if (strName.Length > 32)
        {

            CMD_PS_LoginEx cLiex = new CMD_PS_LoginEx();
            cLiex.cUserAccount = strName;
            cLiex.cUserPassWord = strPasswordMD5;
            cLiex.loginInfo = cInfo;
            byte[] cSendData = Converter.Struct2Bytes(cLiex);

            PlatformServer.Send(20001, 55, cSendData, (uint)Marshal.SizeOf(cLiex));

        }
        else
        {
            cLi.cUserAccount = strName;
            cLi.cUserPassWord = strPasswordMD5;
            cLi.loginInfo = cInfo;
            byte[] cSendData = Converter.Struct2Bytes(cLi);

            PlatformServer.Send(20001, 55, cSendData, (uint)Marshal.SizeOf(cLi));
        }

        // The credentials are recorded even when Send dropped the packet, so PlayerInfo reflects
        // the attempt rather than a confirmed login.
        PlayerInfo.m_loginType = E_LoginType.NomalLogin;
        PlayerInfo.m_strAccount = strName;
        PlayerInfo.m_strPasswordMD5 = strPasswordMD5;
    }

    /// <summary>
    /// Sends a registration request with sub ID 52, with full device details from SetLoginInfo, and
    /// records RegisterLogin as the login type.
    /// </summary>
    public static void SendRegisterInfo(string strName, string strPasswordMD5)
    {

        CMD_PS_Register cRi = new CMD_PS_Register();
        // Null or empty input leaves these fields as empty strings instead of null, so the struct
        // has string values to marshal.
        cRi.cUserAccount = string.Empty;
        cRi.cUserPassWord = string.Empty;

        if (strName != null && strName != string.Empty)
        {
            cRi.cUserAccount = strName;
        }
        if (strPasswordMD5 != null && strPasswordMD5 != null)
        {
            cRi.cUserPassWord = strPasswordMD5;
        }
        // Passed by ref so the nested struct inside cRi is filled in place; a copy would leave the
        // sent struct without device details.
        PlatformServer.SetLoginInfo(ref cRi.loginInfo);
        byte[] cSendData = Converter.Struct2Bytes(cRi);

        PlatformServer.Send(20001, 52, cSendData, (uint)Marshal.SizeOf(cRi));
        PlayerInfo.m_loginType = E_LoginType.RegisterLogin;
        PlayerInfo.m_strAccount = strName;
        PlayerInfo.m_strPasswordMD5 = strPasswordMD5;
    }

    /// <summary>
    /// Sends a fast-login request with sub ID 61. A missing account or password is only logged, and
    /// the request still goes out with empty strings.
    /// </summary>
    public static void SendFastLoginInfo(string strAccount, string strPasswordMD5)
    {
        CMD_PS_FastLogin cFl = new CMD_PS_FastLogin();

        cFl.cUserAccount = string.Empty;
        cFl.cUserPassWord = string.Empty;

        byte[] cSendData = null;
        if (strAccount != null && strAccount != string.Empty)
        {
            cFl.cUserAccount = strAccount; 
        }
        else
        {
            Debug.Log("error machine :");
        }

        if (strPasswordMD5 != null && strPasswordMD5 != string.Empty)
        {
            cFl.cUserPassWord = strPasswordMD5;
        }
        else
        {
            Debug.Log("error password :");
        }
        PlatformServer.SetLoginInfo(ref cFl.loginInfo);
        cSendData = Converter.Struct2Bytes(cFl);

        PlatformServer.Send(20001, 61, cSendData, (uint)Marshal.SizeOf(cFl));
    }

    /// <summary>
    /// Fast login without given credentials: PlayerInfo.CreateFastLoginInfo supplies the account
    /// and password, and the login type is set after sending.
    /// </summary>
    public static void SendFastLoginInfo()
    {
        string Account = string.Empty;
        string Password = string.Empty;
        PlayerInfo.CreateFastLoginInfo(ref Account, ref Password);
        Debug.LogError(Account + ":");
        PlatformServer.SendFastLoginInfo(Account, Password);
        PlayerInfo.m_loginType = E_LoginType.FastLogin;
    }

    /// <summary>
    /// Sends sub ID 62 to bind an account. Unlike the login helpers it does not touch PlayerInfo;
    /// ManageReturnBind updates it on success.
    /// </summary>
    public static void SendBindAccountInfo(string strOldName, string strName, string strPasswordMD5)
    {
        CMD_PS_BindAccount sendData = new CMD_PS_BindAccount();
        sendData.cOldAccount = string.Empty;
        sendData.cNewAccount = string.Empty;
        sendData.cNewPassWord = string.Empty;

        sendData.cOldAccount = strOldName;
        sendData.cNewAccount = strName;
        sendData.cNewPassWord = strPasswordMD5;

        byte[] cSendData = Converter.Struct2Bytes(sendData);

        PlatformServer.Send(20001, 62, cSendData, (uint)Marshal.SizeOf(sendData));
    }

    /// <summary>
    /// Acts on the socket state each frame; the connecting and closed states do nothing.
    /// </summary>
    void CheckNetState()
    {
        NetState cState = m_socket.GetNS();
        switch (cState)
        {
            case NetState.NSConnecting:
                {
                }
                break;
            case NetState.NSConnected:
                {
                    // First connected frame of an attempt: hides the waiting indicator, calls
                    // Receive, runs and clears the queued callback, then returns, so message
                    // reading starts on the next frame.
                    if (m_bStartConnect)
                    {
                        m_bStartConnect = false;
                        NetWaiting.Hide();
                        m_socket.Receive();
                        if(m_connectedCallBack!=null)
                        {
                            m_connectedCallBack();
                            m_connectedCallBack = null;
                        }
                        return;
                    }
                    // Reads and dispatches at most one message per frame.
                    AnalysisServerReply();
                }
                break;
            // While the count is 0 to 3, each time more than 3 seconds of deltaTime have built up,
            // the count rises and ReConnect runs. That gives four retries about 3 seconds apart
            // while the state stays NSNetError.
            case NetState.NSNetError:
                {
                    // After four retries, the frame where the count equals 4 hides the waiting
                    // indicator and shows the network message once. From then on the count rises
                    // every frame and does not return to 4, while retries go on silently every 3
                    // seconds.
                    if (m_iReconnectTime > RECONNECT_TIME)
                    {
                        if (m_iReconnectTime == (RECONNECT_TIME + 1))
                        {
                            NetWaiting.Hide();
                            MessageBox.Show(MessageBox.MB.OK, "请确保网络正常后再登录游戏!");
                        }
                        else if (m_fReconnectSpace > RECONNECT_SPACE)
                        {
                            m_fReconnectSpace = 0;
                            ReConnect();
                        }
                        else
                        {
                            m_fReconnectSpace += Time.deltaTime;
                        }
                        m_iReconnectTime++;
                        return;
                    }
                    else if (m_fReconnectSpace > RECONNECT_SPACE)
                    {
                        m_iReconnectTime++;
                        m_fReconnectSpace = 0;
                        // Before each early retry the waiting text is shown, so the user sees that
                        // a reconnect is under way.
                        NetWaiting.Show(0, 0, "奋力连接中.....");
                        ReConnect();
                        return;
                    }
                    else
                    {
                        m_fReconnectSpace += Time.deltaTime;
                    }
                }
                break;
            case NetState.NSNetClose:
                {

                }
                break;
            case NetState.NSNetInvalid:
                {
                    // Offers retry or quit only while no popup is open. The handler names are
                    // passed as strings, so ReConnect and LoginOut must keep these exact names.
                    if (!PopupWnd.Instance)
                    {
                        NetWaiting.Hide();
                        MessageBox.Show(MessageBox.MB.CONFIRM, "网络错误\0无法建立网络连接，请检查你的网络后重试\0重试\0退出", this.gameObject, "ReConnect", null, this.gameObject, "LoginOut", null);

                    }
                }
                break;
        }
    }

    /// <summary>
    /// Button target for the quit choice in the invalid-network prompt.
    /// </summary>
    void LoginOut()
    {
        Application.Quit();
    }

    /// <summary>
    /// Uses the same address choice as Start on the existing socket object, and re-arms the
    /// connected handling through ConnectServer.
    /// </summary>
    void ReConnect()
    {
        ConnectServer(GetPlatformIPAddr(),GetPlatformPort());
    }

    void AnalysisServerReply()
    {

        System.Object cObj = null;
        // Takes one pending message from the socket; a null result means nothing arrived this
        // frame.
        m_socket.GetNetMes(ref cObj);
        if (cObj == null)
            return;

        // The message carries a main ID, a sub ID, the payload bytes and the payload size, which
        // every handler below receives.
        CMD_Net_Mes cMes = (CMD_Net_Mes)cObj;

        Debug.Log("plat <<: " + cMes.dwMainID + "," + cMes.dwSubID);

        // Each reply clears the waiting indicator for its IDs before dispatch, including replies
        // that no case handles.
        NetWaiting.Hide(cMes.dwMainID, cMes.dwSubID);

        // Main ID 20001 is split by sub ID below, while 50003 and 50004 handle only sub ID 0 and
        // log everything else.
        switch (cMes.dwMainID)
        {
            case 20001:
                {
                    switch (cMes.dwSubID)
                    {
                        case 60:
                            {
                                ManageValidate(cMes.byteData, cMes.dwDataSize);
                            }
                            break;
                        case 58:
                            {
                                ManageLoginFinish(cMes.byteData, cMes.dwDataSize);
                            }
                            break;
                        case 57:
                            {
                                ManageLoginLost(cMes.byteData, cMes.dwDataSize);
                            }
                            break;
                        case 53:
                            {
                                ManageRegisterFinish(cMes.byteData, cMes.dwDataSize);
                            }
                            break;
                        case 54:
                            {
                                ManageRegisterLost(cMes.byteData, cMes.dwDataSize);
                            }
                            break;
                        case 63:
                            {
                                ManageReturnBind(cMes.byteData, cMes.dwDataSize);
                            }
                            break;
                        case 64:
                            {
                                ManageVersion(cMes.byteData, cMes.dwDataSize);
                            }
                            break;

                        case 69:
                            {
                                ManageFastLoginServer(cMes.byteData, cMes.dwDataSize);
                            }
                            break;
                        case 66:
                            {
                                ManageOutTime(cMes.byteData, cMes.dwDataSize);
                            }
                            break;
                        case 65:
                            {
                                ManageServerMaintain(cMes.byteData, cMes.dwDataSize);
                            }
                            break;
                        // These sub IDs go whole to SdkControl.OnLoginReturn without any decoding
                        // here.
                        case 71:
                        case 73:
                        case 76:
                        case 81:
                        case 83:
                        case 91:
                        case 93:
                        case 95:
                        case 97:
                        case 99:
                        case 101:
                        case 103:
                        case 105:
                        case 107:
                        case 109:
                        case 111:
                        case 113:
                            {
                                SdkControl.OnLoginReturn(cMes);
                            }
                            break;

                        case 74:
                            {
                                ManegeGameBroad(cMes.byteData, cMes.dwDataSize);
                            }
                            break;
                        default:
                            {
                                Debug.Log("未处理的消息：MainID =" + cMes.dwMainID + "\tSubID =" + cMes.dwSubID);
                            }
                            break;
                    }
                }
                break;
            case 50003:
                {
                    switch (cMes.dwSubID)
                    {
                        case 0:
                            {
                                Debug.Log("处理消息：MainID =" + cMes.dwMainID + "\tSubID =" + cMes.dwSubID);

                                ManageDBDeviant(cMes.byteData, cMes.dwDataSize);
                            }
                            break;
                        default:
                            {
                                Debug.Log("未处理的消息：MainID =" + cMes.dwMainID + "\tSubID =" + cMes.dwSubID);
                            }
                            break;
                    }
                }break;
            case 50004:
                {
                    switch (cMes.dwSubID)
                    {
                        case 0:
                            {
                                ManageRepeatLogin(cMes.byteData, cMes.dwDataSize);
                            }break;
                        default :
                            Debug.Log("未处理消息");
                            break;
                    }

                }break;
            default:
                {
                    Debug.Log("未处理的消息：MainID =" + cMes.dwMainID + "\tSubID =" + cMes.dwSubID);
                }
                break;
        }

    }

    /// <summary>
    /// Any payload counts as malformed. Only a zero-length message sends the user back to the start
    /// panel with a notice and closes the connection.
    /// </summary>
    void ManageRepeatLogin(byte[] date,uint dateLen)
    {
        if (dateLen != 0)
        {
            Debug.Log("数据长度错误" + 0 + " " + dateLen);
            return;
        }
        StartLoginPanel.BackHere();
        MessageBox.Show(MessageBox.MB.OK, "账号在其他地方登陆");
        Close();
    }
    /// <summary>
    /// Same zero-length rule as ManageRepeatLogin; a valid notice returns to the start panel and
    /// closes the connection.
    /// </summary>
    void ManageDBDeviant(byte[] date,uint dateLen)
    {
        if (dateLen != 0)
        {
            Debug.Log("数据长度错误" + 0 + " " + dateLen);
            return;
        }
        StartLoginPanel.BackHere();
        MessageBox.Show(MessageBox.MB.OK, "数据库连接失败!");
        Close();
    }
    /// <summary>
    /// The payload must be exactly the marshaled size of CMD_PS_LoginLost before it is decoded; a
    /// mismatch is logged and the connection stays open.
    /// </summary>
    void ManageLoginLost(byte[] date, uint dateLen)
    {
        CMD_PS_LoginLost cLl = new CMD_PS_LoginLost();
        if (dateLen != Marshal.SizeOf(cLl))
        {
            Debug.Log("登陆失败消息错误  " + dateLen + "  " + Marshal.SizeOf(cLl));
            return;
        }
        cLl = Converter.Bytes2Struct<CMD_PS_LoginLost>(date);

        Debug.Log("登陆失败,错误代码=" + cLl.iLoginLost);

        // Maps the error code to a message. Codes 3 and 4 share one text that includes
        // VersionDefine.m_strTEL, and any unlisted code, such as 1, gets the generic text.
        switch (cLl.iLoginLost)
        {
            case 0:
                {
                    MessageBox.Show(MessageBox.MB.OK, "账户名已存在");
                }
                break;
            case 2:
                {
                    MessageBox.Show(MessageBox.MB.OK, "账户名尺寸错误");
                }
                break;
            case 3:
            case 4:
                {
                    MessageBox.Show(MessageBox.MB.OK, string.Format("账号若无法正常登陆请使用快速登陆，或联系客服{0}",VersionDefine.m_strTEL));
                }
                break;
            case 10:
                {
                    MessageBox.Show(MessageBox.MB.OK, "数据库错误");
                }
                break;
            default:
                {
                    MessageBox.Show(MessageBox.MB.OK, "未知错误");
                }
                break;
        }
        // After any decoded code the account login panel is reopened and this connection closed,
        // so the next attempt goes through ConnectPlatform again.
        AccountLoginPanel.Create();
        Close();
    }

    /// <summary>
    /// No length check is made. The decoded struct is stored in PlayerInfo.m_validate, and only a
    /// bFreeze of 1 ends the session.
    /// </summary>
    void ManageValidate(byte[] date, uint dateLen)
    {

        PlayerInfo.m_validate = Converter.Bytes2Struct<CMD_PS_Validate>(date);

        if (PlayerInfo.m_validate.bFreeze == 1)
        {
            MessageBox.Show(MessageBox.MB.OK, "账号已被封！");
            StartLoginPanel.BackHere();
            Close();
        }
    }

    void ManageLoginFinish(byte[] date,  uint dataLen)
    {
        // Saved validation data is loaded before the server list is decoded.
        PlayerInfo.LoadSaveValidate();

        // Decodes the payload as an array of Game_Server structs. An empty array still saves the
        // login info, shows a failure message and returns without closing.
        Game_Server[] cData = Converter.Bytes2Structs<Game_Server>(date, 0);

        if (cData.Length == 0)
        {
            PlayerInfo.SaveLoginInfo();
            MessageBox.Show(MessageBox.MB.OK,"加载游戏列表失败");
            return;
        }

        // The shared list is rebuilt from scratch so that servers from an earlier reply do not
        // remain.
        ServerListPanel.m_gameServerList.Clear();

        PlayerInfo.SaveLoginInfo();


        for (int i = 0; i < cData.Length; i++)
        {
            ServerListPanel.m_gameServerList.Add(cData[i]);
        }

        // The panel is created only after the list is filled, and then the platform connection is
        // closed.
        ServerListPanel.Create();

        
        Close();
    }

    /// <summary>
    /// A successful registration carries no payload. With zero length, the window found by the name
    /// RegisterWindow is destroyed and the connection stays open.
    /// </summary>
    void ManageRegisterFinish(byte[] cData, uint uiDataLen)
    {
        if (uiDataLen != 0)
        {
            Debug.Log("注册成功消息错误  " + uiDataLen);
            return;
        }
        Destroy(GameObject.Find("RegisterWindow"));
    }

    /// <summary>
    /// Uses the same CMD_PS_LoginLost layout and size check as ManageLoginLost, but reports codes 3
    /// and 4 separately and closes without reopening a panel.
    /// </summary>
    void ManageRegisterLost(byte[] cData, uint uiDataLen)
    {
        CMD_PS_LoginLost cLl = new CMD_PS_LoginLost();
        if (uiDataLen != Marshal.SizeOf(cLl))
        {
            Debug.Log("注册失败消息错误  " + uiDataLen + "  " + Marshal.SizeOf(cLl));
            return;
        }
        cLl = Converter.Bytes2Struct<CMD_PS_LoginLost>(cData);

        switch (cLl.iLoginLost)
        {
            case 0:
                {
                    MessageBox.Show(MessageBox.MB.OK, "账户名已存在");
                }
                break;
            case 2:
                {
                    MessageBox.Show(MessageBox.MB.OK, "账户名尺寸错误");
                }
                break;
            case 3:
                {
                    MessageBox.Show(MessageBox.MB.OK, "帐号错误");
                }
                break;
            case 4:
                {
                    MessageBox.Show(MessageBox.MB.OK, "帐号密码错误");
                }
                break;
            case 10:
                {
                    MessageBox.Show(MessageBox.MB.OK, "数据库错误");
                }
                break;
            default:
                {
                    MessageBox.Show(MessageBox.MB.OK, "未知错误");
                }
                break;
        }

        Close();
    }

    /// <summary>
    /// Size-checked like the failure replies; every decoded result, success or not, ends with
    /// Close.
    /// </summary>
    void ManageReturnBind(byte[] cData, uint uiDataLen)
    {
        CMD_PS_ReturnBind cRli = new CMD_PS_ReturnBind();
        if (uiDataLen != Marshal.SizeOf(cRli))
        {
            Debug.Log("注册失败消息错误  " + uiDataLen + "  " + Marshal.SizeOf(cRli));
            return;
        }
        cRli = Converter.Bytes2Struct<CMD_PS_ReturnBind>(cData);
        Debug.Log(cRli.cbReturnBind);
        switch (cRli.cbReturnBind)
        {
            // On success, the BindAccount window held in MasterWnd.Wnd saves the bound player,
            // then the fast-login state is saved as eBinded.
            case 0:
                {
                    (MasterWnd.Wnd as BindAccount).SaveBindPlayerInfo();
                    PlayerInfo.SaveFastLoginInfo(E_FastLoginState.eBinded);
                    MessageBox.Show(MessageBox.MB.OK, "账号绑定成功！");
                }
                break;
            case 1:
                {
                    MessageBox.Show(MessageBox.MB.OK, "没有需要绑定账号！");
                }
                break;
            case 2:
                {
                    MessageBox.Show(MessageBox.MB.OK, "账户名已存在");
                }
                break;
            case 5:
                {
                    MessageBox.Show(MessageBox.MB.OK, "账号绑定失败！");
                }
                break;
            default:
                {
                    MessageBox.Show(MessageBox.MB.OK, "未知错误");
                }
                break;
        }

        Close();
    }

    void ManageVersion(byte[] cData, uint uiDataLen)
    {
    }
    void ManageFastLoginServer(byte[] cData, uint uiDataLen)
    {
    }
    /// <summary>
    /// The payload is ignored: a toast is shown and the connection closed.
    /// </summary>
    void ManageOutTime(byte[] cData, uint uiDataLen)
    {
        Toast.Show("无服务器列表",null,"DynamicPrefabs/UIToast/Toast");
        Close();
    }

    /// <summary>
    /// Same toast-and-close pattern as ManageOutTime, with the payload ignored.
    /// </summary>
    void ManageServerMaintain(byte[] cData, uint uiDataLen)
    {
        Toast.Show("服务器正在维护！", null, "DynamicPrefabs/UIToast/Toast");
        Close();
    }

    /// <summary>
    /// Stores the raw bytes without decoding; strBroadInfo turns them into text each time it is
    /// read.
    /// </summary>
    void ManegeGameBroad(byte[] cData, uint uiDataLen)
    {
        if (cData == null)
        {
            Debug.LogError("broad = null");
            return;
        }
        m_broadInfo = cData;
    }

    void OnDestroy()
    {
    }

    public static string GetMobile()
    {
        return GetPhoneInfo.PublicGetPhoneNumber();
    }

    /// <summary>
    /// Returns a 17-byte buffer holding at most the first 16 UTF-8 bytes of the IMSI, so the last
    /// byte stays zero. A 15-character IMSI fills bytes 0 to 14 and leaves 15 and 16 zero. Cutting
    /// by bytes can split a multi-byte character.
    /// </summary>
    public static byte[] GetImsi()
    {
        byte[] cData = new byte[17];
        string strImsi = GetPhoneInfo.GetIMSI();
        if (strImsi != null && strImsi != string.Empty)
        {
            byte[] cImsi = System.Text.Encoding.UTF8.GetBytes(strImsi);
            Array.Copy(cImsi, cData, cImsi.Length < 16 ? cImsi.Length : 16);
        }
        else Debug.Log("GetImsi error ");
        return cData;
    }

    /// <summary>
    /// Same 17-byte buffer and 16-byte limit as GetImsi, applied to the IMEI.
    /// </summary>
    public static byte[] GetImei()
    {
        byte[] cData = new byte[17];
        string strImei = GetPhoneInfo.GetIMEI();
        if (strImei != null && strImei != string.Empty)
        {
            byte[] cImei = System.Text.Encoding.UTF8.GetBytes(strImei);
            Array.Copy(cImei, cData, cImei.Length < 16 ? cImei.Length : 16);
        }
        else Debug.Log("GetImei error ");
        return cData;
    }

    /// <summary>
    /// 33-byte buffer with at most 32 UTF-8 bytes copied, so a 40-byte ID keeps its first 32 bytes
    /// and byte 32 stays zero. Empty input returns the buffer unfilled.
    /// </summary>
    public static byte[] GetMachineID()
    {
        byte[] cData = new byte[33];
        string strMachineID = PlayerInfo.GetMachineAccount();
        if (strMachineID != null && strMachineID != string.Empty)
        {
            byte[] cMachineID = System.Text.Encoding.UTF8.GetBytes(strMachineID);
            Array.Copy(cMachineID, cData, cMachineID.Length < 32 ? cMachineID.Length : 32);
        }
        else Debug.Log("GetMachineID error ");
        Debug.Log("Machine ID :" + strMachineID);
        return cData;
    }
    /// <summary>
    /// Same 33-byte layout as GetMachineID, for the device model.
    /// </summary>
    public static byte[] GetMachineName()
    {
        byte[] cData = new byte[33];
        string strMachineName = GetPhoneInfo.GetDeviceModel();
        if (strMachineName != null && strMachineName != string.Empty)
        {
            byte[] cMachineName = System.Text.Encoding.UTF8.GetBytes(strMachineName);
            Array.Copy(cMachineName, cData, cMachineName.Length < 32 ? cMachineName.Length : 32);
        }
        else Debug.Log("GetMachineName error ");
        return cData;
    }

    public static string GetResolutionRatio()
    {

        return GetPhoneInfo.GetScreenResolution();
    }

    /// <summary>
    /// Same 33-byte layout as GetMachineID, for the system version.
    /// </summary>
    public static byte[] GetOS()
    {
        byte[] cData = new byte[33];
        string strOS = GetPhoneInfo.GetSystemVersion();
        if (strOS != null && strOS != string.Empty)
        {
            byte[] cOs = System.Text.Encoding.UTF8.GetBytes(strOS);
            Array.Copy(cOs, cData, cOs.Length < 32 ? cOs.Length : 32);
        }
        else Debug.Log("GetOS error ");
        return cData;
    }

    /// <summary>
    /// Same 33-byte layout as GetMachineID, for the MAC address string.
    /// </summary>
    public static byte[] GetMac()
    {
        byte[] cData = new byte[33];
        string strMac = GetPhoneInfo.PublicGetMacAddress();
        if (strMac != null && strMac != string.Empty)
        {
            byte[] cMac = System.Text.Encoding.UTF8.GetBytes(strMac);
            Array.Copy(cMac, cData, cMac.Length < 32 ? cMac.Length : 32);
        }
        else Debug.Log("GetMac error ");
        return cData;
    }

    /// <summary>
    /// Fills every device field that register and fast login send, including the sub-channel from
    /// SdkControl and the network type; iRpt is set to 0.
    /// </summary>
    public static void SetLoginInfo(ref LoginInfo info)
    {
        info.cMobile = PlatformServer.GetMobile();
        info.iRpt = 0;
        info.cImsi = GetPhoneInfo.GetIMSI();
        info.cImei = GetPhoneInfo.GetIMEI();
        info.cMachineID = PlayerInfo.GetMachineAccount();
        info.iFormChanneID = GetPhoneInfo.GetVandorID();

        // 获取子渠道的id
        info.iSubChanneID = SdkControl.GetSubChannel();

        info.cMachineName = GetPhoneInfo.GetDeviceModel();
        info.cResolutionRatio = PlatformServer.GetResolutionRatio();
        info.cOS = GetPhoneInfo.GetSystemVersion();
        info.iMemery = GetPhoneInfo.GetRamSize();
        info.cMac = GetPhoneInfo.PublicGetMacAddress();
        info.iNetType = GetPhoneInfo.GetNetworkType();
    }

    /// <summary>
    /// Decodes the stored broadcast as UTF-8 on each read and returns an empty string before any
    /// broadcast arrives. The value survives Close because the field is static.
    /// </summary>
    public static string strBroadInfo
    {
        get
        {
            if (m_broadInfo == null)
            {
                return string.Empty;
            }
            return System.Text.Encoding.UTF8.GetString(m_broadInfo);
        }
    }

    /// <summary>
    /// Generic send for any struct: the bytes come from Converter.Struct2Bytes and the length from
    /// Marshal.SizeOf, under the same connected-only rule as Send.
    /// </summary>
    public static void SendRequst<T>(uint main , uint sub, T st)
        where T:struct
    {
        Send(main, sub, Converter.Struct2Bytes(st), (uint)Marshal.SizeOf(st));
    }
}
