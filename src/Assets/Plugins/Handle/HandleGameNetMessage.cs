/*
 * Owns the single socket and the shared table that maps (main ID, sub ID) keys to handler
 * components. Each frame Update polls socket state: the first connected frame after ConnectServer
 * starts receiving and triggers login through EnterGame.RequestTownInfo, later frames drain queued
 * messages to every handler registered for the exact key, and errors feed a retry counter that
 * ends in a reconnect dialog. SendNetData pairs each request with a waiting indicator and a paused
 * guide arrow, which a non-push reply undoes. The instance survives scene loads until the login
 * scene is loaded.
 */
using System.Collections.Generic;
using System;
using System.Net;
using UnityEngine;

/// <summary>
/// 类的主要功能是网络的初始化、发送、接收、处理网路消息
/// </summary>
public class HandleGameNetMessage : MonoBehaviour
{
    private const int RECONNECT_TIME = 1;
    private const int RECONNECT_SPACE = 3;
    private static string m_szIp;
    private static int m_iPort;

    private static bool m_bLoaded = false;
    private static CCSocket m_socket = new CCSocket();
    /// <summary>
    /// Shared by every handler through RegisterEvent and UnregisterEvent; one key can hold several
    /// handlers, and all of them receive a matching message.
    /// </summary>
    private static MultiMap<NetKey, GameMsgHandler> m_MsgHandlers = new MultiMap<NetKey, GameMsgHandler>();
    //是否测试模式
    private static bool m_bConnectSelf = false;
    //网络状态
    private NetState m_NetState = NetState.NSNetClose;
    /// <summary>
    /// -1 means no error since the last successful connect; OnNetError and Reconnect move it
    /// between 0 and RECONNECT_TIME.
    /// </summary>
    private int m_iReconnectTime = -1;
    public static CCSocket Socket
    {
        get { return m_socket; }
    }

    private static bool mm_bStarted = false;
    /// <summary>
    /// Cleared by ConnectServer so the next connected frame runs the start-receive branch of
    /// OnNetConnected once.
    /// </summary>
    private static bool m_bStartedReceive
    {
        get { return mm_bStarted; }
        set { mm_bStarted = value; Debug.Log(value); }
    }
    private float m_fReconnectSpace;
    private static HandleGameNetMessage m_hInstance;
    public static HandleGameNetMessage HInstance { get { return m_hInstance; } }
    // 是否接收网络消息
    private bool allowGetData = true;

    void Start()
    {
        // 场景的连续性
        if (m_bLoaded == false)
        {
            //不销毁，该物件切场景时不被destory
            DontDestroyOnLoad(this);
            // Only the first instance is kept across scenes; a later copy clears the shared
            // handler table and destroys itself, so handlers must register again afterwards.
            m_bLoaded = true;
        }
        else
        {
            ClearRegisteredMessages();
            Destroy(gameObject);
            return;
        }

        m_hInstance = this;
    }

    // 暂停获取数据
    void Pause()
    {
        Debug.Log(" === Get Data Pause === ");
        allowGetData = false;
    }

    // 继续获取数据
    void Continue()
    {
        Debug.Log(" === Get Data Continue === ");
        allowGetData = true;
    }

    // 回到登录页时删除自身
    void OnLevelWasLoaded(int level)
    {
        // A scene load always resumes message handling; when the next scene is Login the object is
        // destroyed, and OnDestroy then sends the leave message and resets the statics.
        Continue();
        if (Loading.NextLevelName == "Login")
            Destroy(gameObject);
    }

    /// <summary>
    /// 设置网络参数
    /// </summary>
    /// <param name="szIP"></param>
    /// <param name="iPort"></param>
    public static void SetServer(string szIP, int iPort)
    {
        m_szIp = szIP;
        m_iPort = iPort;
    }
    /// <summary>
    /// 连接服务器
    /// </summary>
    /// <param name="bSelf">是否采用测试模式连接</param>
    public static void ConnectServer(bool bSelf)
    {
        m_bStartedReceive = false;
        // Trim removes NUL characters at both ends, e.g. padding left by a fixed-size buffer.
        m_szIp = bSelf ? "127.0.0.1" : m_szIp.Trim('\0');

        // IPAddress.Parse throws FormatException on text that is not a numeric address, so such
        // input falls through to a host-name connect.
        try
        {
            //IP格式连接
            IPAddress.Parse(m_szIp);
            m_socket.ConnectIP(m_szIp, m_iPort);
        }
        catch (System.FormatException fe)
        {
            //域名格式连接
            m_socket.ConnectHost(m_szIp, m_iPort);
            Debug.Log(fe);
        }
        Debug.Log("ip:" + m_szIp.TrimEnd('\0') + ":" + m_iPort);
    }

    // 删除自身时执行
    void OnDestroy()
    {
        // Only the live instance resets static state; a discarded duplicate from Start returns
        // here.
        if (m_hInstance != this)
            return;
        //设定 loaded 为 false 表明尚未加载
        m_bLoaded = false;
        m_bStartedReceive = false;
        ClearRegisteredMessages();
        Logout();
        m_hInstance = null;
    }

    //程序退出时卸载资源
    void OnApplicationQuit()
    {
        AssetBundleLoader.UnloadAll();
    }

    //清除所有注册的消息响应  
    public static void ClearRegisteredMessages()
    {
        m_MsgHandlers.ClearAll();
    }
    /// <summary>
    /// 注册消息响应
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="MainID"></param>
    /// <param name="SubID"></param>
    /// <returns></returns>
    public static bool RegisterEvent(GameMsgHandler obj, UInt32 MainID, UInt32 SubID)
    {
        NetKey key = new NetKey(MainID, SubID);
        m_MsgHandlers.Add(key, obj);

        return true;
    }
    /// <summary>
    /// 解注册消息响应
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="MainID"></param>
    /// <param name="SubID"></param>
    /// <returns></returns>
    public static bool UnregisterEvent(GameMsgHandler obj, UInt32 MainID, UInt32 SubID)
    {
        NetKey key = new NetKey(MainID, SubID);
        return m_MsgHandlers.Remove(key, obj);
    }
    //解注册所有
    public static bool UnregisterEventSelf(GameMsgHandler obj)
    {
        m_MsgHandlers.Remove( obj);
        return true;
    }
 
    void Update()
    {
        m_NetState = m_socket.GetNS();
        switch (m_NetState)
        {
            case NetState.NSConnected:
                OnNetConnected();
                break;
            case NetState.NSConnecting://连接中
                break;
            case NetState.NSNetClose:// 网络关闭
                break;
            case NetState.NSNetError://
                OnNetError();
                break;
            case NetState.NSNetInvalid://
                // This case runs every frame the state persists; the dialog is shown only while no
                // PopupWnd is open.
                if (!PopupWnd.Instance)
                {
                    NetWaiting.Hide();
                    MessageBox.Show(MessageBox.MB.CONFIRM, "网络错误\0无法建立网络连接，请检查你的网络后重试\0重试\0退出", gameObject, "Reconnect", null, gameObject, "OnLogout");                   
                }
                break;
            default:
                break;
        }
    }
    void OnNetConnected()
    {
        if (!m_bStartedReceive)
        {
            m_bStartedReceive = true;
            // Starting the gap at 4 seconds means the first error after a connect retries at once,
            // since 4 >= 3 in OnNetError.
            m_fReconnectSpace = RECONNECT_SPACE + 1f;     // 此处+1 避开重试与连接成功弹窗冲突
            m_iReconnectTime = -1;
            NetWaiting.Hide();
            m_socket.Receive();
            // Login is sent once per connection, on the first connected frame; following frames
            // only drain messages.
            EnterGame.RequestTownInfo();
        }
        else
        {
            HandleNetMessage();
        }
    }
    void OnNetError()
    {
        if (CityMain.m_bInMainScence == false)  // 如果上一页是登录页  此处不处理会使网络连接界面提示时做Host判断导致连接报错
            return;

        // 战报等界面由服务端请求得来的界面，网络断开时不会询问重连界面
        if (PopupWnd.Instance)
            return;

        // Worked cycle with RECONNECT_TIME 1: the first error moves the counter from -1 to 0, 0 <
        // 1 so Reconnect runs (gap already 4) and sets it to 1; a further error finds 1 >= 1,
        // shows the dialog and resets to 0, and choosing Reconnect there sets it to 1 again.
        if (m_iReconnectTime == -1)
            m_iReconnectTime = 0;

        if (m_iReconnectTime != -1)
        {
            if (m_iReconnectTime >= RECONNECT_TIME)
            {
                NetWaiting.Hide();
                m_iReconnectTime = 0;
                MessageBox.Show(MessageBox.MB.CONFIRM, "网络连接失败\0\0重连\0退出", gameObject, "Reconnect", null, gameObject, "OnLogout");
            }
            else
            {
                if (m_fReconnectSpace >= RECONNECT_SPACE)
                {
                    m_fReconnectSpace = 0;
                    Reconnect();
                }
                else
                {
                    m_fReconnectSpace += Time.deltaTime;
                }
            }
        }
    }
    public void Login()
    {
        // 发送玩家登录信息
        CMD_G_EnterGame enter_game = new CMD_G_EnterGame();

        // The enter packet carries the game user ID and the two validation values; its reply
        // arrives on MAIN_G_ENTER_ENV for EnterGame.
        enter_game.dwUserID = PlayerInfo.m_dwGameID;
        MasterData.InitClientPlayer(enter_game.dwUserID);
        enter_game.highValidate = PlayerInfo.m_highGameValidate;
        enter_game.lowvalidate = PlayerInfo.m_lowGameValidate;



        byte[] byData = Converter.Struct2Bytes<CMD_G_EnterGame>(enter_game);

        SendNetData(byData, CMD_GAME.MAIN_G_ENTER_ENV, 0);
        NetWaiting.Show(30001, 0, "正在登入");

        Debug.Log("Login [User ID :" + enter_game.dwUserID + "]");

    }

    public void Logout()
    {
        ClearRegisteredMessages();
        // 发送玩家登出
        if (EnterGame.LoginSuc)
        {
            CMD_G_LeaveGame leave_game = new CMD_G_LeaveGame();
            leave_game.dwUserID = PlayerInfo.m_dwGameID;
            byte[] byData = Converter.Struct2Bytes<CMD_G_LeaveGame>(leave_game);
            
            PostNetData(byData, CMD_GAME.MAIN_G_LEAVE_ENV, 0);
        }


    }
    public void Reconnect()
    {
        Debug.Log("Reconnect: " + m_iReconnectTime + "/" + RECONNECT_TIME);

        // A counter of 0 or at the limit jumps to RECONNECT_TIME; otherwise it is incremented, so
        // -1 becomes 0.
        if (m_iReconnectTime == 0 || m_iReconnectTime >= RECONNECT_TIME)
            m_iReconnectTime = RECONNECT_TIME;
        else
            m_iReconnectTime++;

        // An open socket is closed first and login state cleared, then ConnectServer starts a new
        // connection that Update picks up.
        if (m_socket != null && m_socket.GetNS() == NetState.NSConnected)
            m_socket.Close();
        CityMain.SetLoginState(false);

        ConnectServer(m_bConnectSelf);
        NetWaiting.Show(0, 0, "重连中~~~~ " + m_iReconnectTime + "/" + RECONNECT_TIME);
    }

    //重新登陆返回登陆界面
    public void OnLogout()
    {
        Logout();
        CityMain.SetLoginState(false);
        Loading.LoadLevel("Login");
    }


    void HandleNetMessage()
    {
        object oData = null;

        // Pause stops the loop before GetNetMes is called again, so no further message is taken
        // until Continue.
        while (allowGetData && m_socket.GetNetMes(ref oData))
        {
            CMD_Net_Mes nm = (CMD_Net_Mes)oData;
            NetKey key = new NetKey(nm.dwMainID, nm.dwSubID);

            NetWaiting.ResetCounter();
            if (nm.dwSubID != 51003 && nm.dwMainID != 30003)
            {
                string str = "[" + Time.time + "]<<< " + (CMD_GAME)nm.dwMainID + ", " + (CMD_GAME)nm.dwSubID;
                Debug.Log(str);

            }

            // Only replies that are not push messages hide the matching waiting indicator and
            // resume the guide arrow paused by SendNetData.
            if (!CmdPushMsg.IsPushMsg(nm.dwMainID, nm.dwSubID))
                NetWaiting.Hide(nm.dwMainID, nm.dwSubID);

            // Every handler registered for this exact (main, sub) pair gets the message.
            foreach (var p in m_MsgHandlers[key])
            {
                p.HandleNetMsg(nm);
            }

            if (!CmdPushMsg.IsPushMsg(nm.dwMainID, nm.dwSubID))
                GuideArrow.Continue();

            if (nm.dwSubID == 10010)//MAIN_G_USER、SUB_G_KICK_USER
            {
                MessageBox.Show(MessageBox.MB.F_OK, "你被残忍的踢下线了", gameObject, "OnLogout");
            }
        }
    }
    public static void Print(string str)
    {
        Debug.Log(str);
    }

    /// <summary>
    /// Use for requests that expect a reply; PostNetData alone sends without the waiting indicator
    /// or guide pause, as heartbeats and the leave message do.
    /// </summary>
    public static void SendNetData(byte[] bData, CMD_GAME mainID, CMD_GAME subID)
    {
        PostNetData(bData, mainID, subID);
        NetWaiting.Show((uint)mainID, (uint)subID, string.Empty);
        GuideArrow.Pause();
    }

    public static void PostNetData(byte[] bData, CMD_GAME mainID, CMD_GAME subID)
    {
        // 心跳消息不做处理
        if (mainID != CMD_GAME.MAIN_G_HEART_BEAT)
        {
            string str = "[" + Time.time + "]>>> " + mainID + ", " + subID;
            Debug.Log(str);
        }

        // Data is dropped with an error log when the socket is not connected.
        if (m_socket.GetNS() == NetState.NSConnected) 
            m_socket.Send((uint)mainID, (uint)subID, bData, (uint)bData.Length, true, false);
        else
            Debug.LogError("not connected");
    }

}
