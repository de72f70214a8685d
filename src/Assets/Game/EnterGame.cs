/*
 * Builds the persistent network object that owns every message handler, then handles the
 * enter-environment replies that follow login. InitClientNetWork creates NetControl, points
 * HandleGameNetMessage at the server and attaches this and the other handler components. Once the
 * socket connects, HandleGameNetMessage calls RequestTownInfo, which sends the login packet.
 * Replies on MAIN_G_ENTER_ENV arrive in HandleNetMsg: function locks are applied, failures and
 * forced exits end in a dialog that calls OnLogout, and the finish message sends the player to the
 * town or the duplicate scene. EnterGuide later replays task progress into the guide, using the
 * static first-entry and reconnect flags kept here.
 */
using System;
using UnityEngine;

/// <summary>
/// 类的主要功能是进入游戏处理
/// </summary>
public class EnterGame : GameMsgHandler
{

    /// <summary>
    /// Passed to HandleGameNetMessage.ConnectServer in InitClientNetWork; true makes it connect to
    /// the local machine instead of m_szServerIp.
    /// </summary>
    static public bool m_bConnectSelf = false;
    /// <summary>
    /// Set when an enter-finish message arrives after the first entry; EnterGuide reads it and
    /// clears it once the guide has been replayed.
    /// </summary>
    private static bool m_ReconnectFlag = false;
    public static string m_szServerIp = "192.168.1.22";
    public static int m_iPort = 15000;

    /// <summary>
    /// Set to true at the end of every EnterGuide call, whether or not tasks were replayed.
    /// </summary>
    public static bool bGuideInit = false;
    public static bool Connected
    {
        get { return HandleGameNetMessage.Socket.GetNS() == NetState.NSConnected; }
    }

    /// <summary>
    /// Starts true; EnterGuide sets it to false after replaying tasks, and the setter logs every
    /// change.
    /// </summary>
    private static bool m_first = true;
    public static bool mIsFirstEntry
    {
        get { return m_first; }
        set
        {
            m_first = value;
            Debug.Log("Is FirstEntry : " + m_first);
        }
    }

    /// <summary>
    /// Delegates to CityMain.HasLogined; HandleGameNetMessage.Logout sends the leave message only
    /// while this is true.
    /// </summary>
    public static bool LoginSuc
    {
        get { return CityMain.HasLogined(); }
    }

    void Start()
    {
        // DateTime.Now.Millisecond lies in 0–999, so the seed varies between runs within that
        // range.
        UnityEngine.Random.seed = DateTime.Now.Millisecond;

        // Registers this handler for five enter-environment sub IDs so HandleGameNetMessage
        // dispatches them to HandleNetMsg.
        RNE();
    }

    void Update()
    {

    }
   
    void OnGUI()
    {

    }

    // 注册网络消息
    private void RNE()
    {
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_FUNCTION_OPEN);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ENTER_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ENTER_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ENTER_FINISH);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_FORCE_EXIT);
    }

    // 处理网络消息
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Only MAIN_G_ENTER_ENV messages are handled; other main IDs and unlisted sub IDs fall
        // through with no effect.
        if (netData.dwMainID == (uint)CMD_GAME.MAIN_G_ENTER_ENV )
        {
            switch ((CMD_GAME)(int)netData.dwSubID)
            {
                case CMD_GAME.SUB_G_FUNCTION_OPEN:
                    SUB_G_FUNCTION_OPEN(netData);
                    break;
                case CMD_GAME.SUB_G_ENTER_FAIL:			//进入服务器失败
                    SUB_G_ENTER_FAIL(netData);
                    break;
                case CMD_GAME.SUB_G_ENTER_SUC:			//当前用户发送给Client端消息
                    SUB_G_ENTER_SUC(netData);
                    break;
                case CMD_GAME.SUB_G_ENTER_FINISH:		//进入主场景完成
                    SUB_G_ENTER_FINISH(netData);
                    break;
                case CMD_GAME.SUB_G_FORCE_EXIT:
                    SUB_G_FORCE_EXIT(netData);
                    break;
                case CMD_GAME.SUB_G_PLAY_FULL:          //当前帐号已到上限
                    SUB_G_PLAY_FULL(netData);
                    break;
                default:
                    break;
            }
        }
    }

    // 功能关闭设置
    private void SUB_G_FUNCTION_OPEN(CMD_Net_Mes nm)
    {
        // The payload is decoded as a sequence of lock records starting at byte offset 0.
        CMD_G_FunctionOpen[] open = Converter.Bytes2Structs<CMD_G_FunctionOpen>(nm.byteData, 0);

        XMap<long, ValueType> xm = new XMap<long, ValueType>();

        foreach (CMD_G_FunctionOpen c in open)
        {
            Debug.Log("Func Lock: " + (MainUI.FUNC)c.iType + ", Task=" + c.iTaskID);
            // Every record is a lock: type 0 closes the town, any other type disables that MainUI
            // function. Nothing here turns a function back on or sets mTownOpen to true.
            if (c.iType == 0)// City Lock
                DuplicateData.mTownOpen = false;
            else
                MainUI.SetFunc((MainUI.FUNC)c.iType, false);
            // Records are keyed by iType, so each lock type is expected once per message.
            xm.Add(c.iType, c);
        }
        // The map replaces whatever PlayerData.MyData[20] held, so only the latest lock list is
        // kept.
        PlayerData.MyData[20] = xm;
    }

    // 登入失败
    private void SUB_G_ENTER_FAIL(CMD_Net_Mes nm)
    {
        // The reason code is only logged; the user sees the same expired-identity message whatever
        // it is, and confirming the box calls OnLogout on the network object.
        CMD_G_EnterFail enter_fail = Converter.Bytes2Struct<CMD_G_EnterFail>(nm.byteData);
        Debug.Log(" recive " + enter_fail.efReason);
        MessageBox.Show(MessageBox.MB.ERR, "身份验证过期，请重新登录！", HandleGameNetMessage.HInstance.gameObject, "OnLogout");
        
        Debug.Log("end SUB_G_ENTER_FAIL");
    }
    private void SUB_G_ENTER_SUC(CMD_Net_Mes nm)
    {
    }
    // 进入场景要求
    private void SUB_G_ENTER_FINISH(CMD_Net_Mes nm)
    {
        // NetWaiting.bCompleted must be true before entering; otherwise the player is offered
        // Reconnect or OnLogout on the network object and no scene change happens.
        if(!NetWaiting.bCompleted){
            Debug.LogError("MasterData NOT completed!!");
            GameObject Engine_ = HandleGameNetMessage.HInstance.gameObject;
            NetWaiting.Hide();
            MessageBox.Show(MessageBox.MB.CONFIRM, "登录失败\0\0重连\0退出", Engine_, "Reconnect", null, Engine_, "OnLogout", null);
            return;
        }

        // Reaching here means entry succeeded: building tasks are queried, a later entry is marked
        // as a reconnect for EnterGuide, and the scene switch runs directly with an empty message,
        // which that method ignores.
        BuildingManager.InquiryBuildingTask();
        if (!mIsFirstEntry)
            m_ReconnectFlag = true;
        SUB_G_TASK_COMPLETE_INQUIRY(new CMD_Net_Mes());
    }

    #region push message
    private void SUB_G_TASK_COMPLETE_INQUIRY(CMD_Net_Mes nm)
    {
        CityMain.SetLoginState(true);
        MasterWnd.lastWindow = string.Empty;
        // With the town open, the Town scene is loaded only when not already in the main scene; if
        // it is, an open DuplicateScenario window is told to enter the scene stored in
        // DuplicateWorldMap.entryIDTemp, and otherwise nothing changes.
        if (DuplicateData.mTownOpen)//进入城内
        {
            if (!CityMain.m_bInMainScence)
            {
                Loading.LoadLevel("Town");
            }
            else if (WndBase.GetInstance<DuplicateScenario>() != null)
            {
                DuplicateScenario.SendMessageEntryScene(DuplicateWorldMap.entryIDTemp);
            }
        }
        else//进入副本
        {
            // With the town locked, any open MasterWnd is closed through its exit button handler
            // before the duplicate scenario is created.
            if (MasterWnd.Wnd != null)
                MasterWnd.Wnd.OnButtonExit(null);
            DuplicateScenario.Create(null);
        }
    }
    #endregion
    // 强制退出游戏
    void SUB_G_FORCE_EXIT(CMD_Net_Mes nm)
    {
        // Both this and SUB_G_PLAY_FULL hide the waiting indicator and end with a dialog whose OK
        // calls OnLogout, returning to the login scene.
        NetWaiting.Hide();
        MessageBox.Show(MessageBox.MB.OK, "系统已强制您下线，请重新登录", HandleGameNetMessage.HInstance.gameObject, "OnLogout");
    }

    void SUB_G_PLAY_FULL(CMD_Net_Mes nm)
    {
        NetWaiting.Hide();
        MessageBox.Show(MessageBox.MB.OK, "当前服务器人数过多，请选择其他服务器", HandleGameNetMessage.HInstance.gameObject, "OnLogout");
    }

    public static bool RequestTownInfo()
    {
        // Works only on a live socket: it resets the main UI layout and the three message queues,
        // then sends the login packet through HandleGameNetMessage.Login and initialises tower
        // data. HandleGameNetMessage.OnNetConnected calls it on the first connected frame after
        // each ConnectServer.
        if (Connected)
        {
            MainUI.InitLayout();
            Toast.ClearQueue();
            PopupWnd.ClearQueue();
            ToastSingle.ClearQueue();
            HandleGameNetMessage.HInstance.Login();
            TowerAreaData.Init();
            return true;
        }

        // Without a connection nothing is reset or sent.
        Debug.LogError("No Connection!");
        return false;
    }

    // 初始化. 客户端所有的NET
    // 调用时机应该在登录成功之后
    public static void InitClientNetWork()
    {
        // Both root objects are created only when GameObject.Find does not already see them, so
        // repeated calls add nothing twice.
        if (GameObject.Find("/ChatEvent") == null)
        {
            GameObject go = new GameObject("ChatEvent");
            go.layer = 9;
            go.transform.localScale = Vector3.one;
            go.AddComponent<NoticeShow>();
            go.AddComponent<ChatMessage>();
        }
        // 如果网络控制物件已经创建就直接返回
        GameObject gameControl = GameObject.Find("/NetControl");
        // The frame rate, background running and sleep settings are applied only on the call that
        // creates NetControl.
        if (null == gameControl)
        {
            //帧率
            Application.targetFrameRate = 25;
            //当程序为后台运行时，继续运行游戏
            Application.runInBackground = true;
            //手机永不休眠
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            //如果网络控件物件没有创建
            gameControl = new GameObject("NetControl");
            // ScriptInfo is added only while its static bInit is still false.
            if (!ScriptInfo.bInit)
                gameControl.AddComponent<ScriptInfo>();

            // HandleGameNetMessage is added before the connection begins; SetServer must precede
            // ConnectServer, which reads the stored address and port.
            gameControl.AddComponent<HandleGameNetMessage>();
            HandleGameNetMessage.SetServer(m_szServerIp, m_iPort);
            HandleGameNetMessage.ConnectServer(m_bConnectSelf);
            // 各个功能的网络部分类
            gameControl.AddComponent<EnterGame>();
            gameControl.AddComponent<HeartTicks>();
            gameControl.AddComponent<VIPNetMsg>();
            gameControl.AddComponent<BuildingManager>();
            gameControl.AddComponent<EventNetMsg>();
            gameControl.AddComponent<TASKS>();
            gameControl.AddComponent<BattleEventManager>();
            gameControl.AddComponent<ActivitiesNetMsg>();
            gameControl.AddComponent<SacrificeMessage>();
            gameControl.AddComponent<DuplicateMessage>();
            gameControl.AddComponent<DuplicateData>();
            gameControl.AddComponent<CustomerServerNet>();
            gameControl.AddComponent<SocialMessage>();
            gameControl.AddComponent<ResourceGrabNetMsg>();
            gameControl.AddComponent<TeamDuplicateMessage>();
            gameControl.AddComponent<DataApplyNetMsg>();
            gameControl.AddComponent<BtPvp>();
            gameControl.AddComponent<WndPvpMsg>();
            gameControl.AddComponent<TowerNetMsg>();
            gameControl.AddComponent<WorldBossMessage>();
            gameControl.AddComponent<ServerClanPvPMessage>();

            BuildingManager.InitAllBuilding();

            MasterMessage mMsg = NGUITools.AddChild<MasterMessage>(null);
            mMsg.name = "MasterEvent";
            mMsg.gameObject.AddComponent<MasterEventSender>();
            mMsg.gameObject.AddComponent<ClanEventSender>();
            mMsg.gameObject.AddComponent<ElmPowerEventSender>();
            // The static parser table is emptied before the ten AddParser calls, each passing
            // gameControl and one main ID.
            MasterMessage.dictEventParser.Clear();
            MasterMessage.AddParser<MasterEnterParser>(gameControl, CMD_GAME.MAIN_G_ENTER_ENV);
            MasterMessage.AddParser<MasterEventParser>(gameControl, CMD_GAME.MAIN_G_MASTER_EVENT_CITY);
            MasterMessage.AddParser<MarketEventParser>(gameControl, CMD_GAME.MAIN_G_MARKET_EVENT_CITY);
            MasterMessage.AddParser<DailyEventParser>(gameControl, CMD_GAME.MAIN_G_DAILY_EVENT);
            MasterMessage.AddParser<FightingEventParser>(gameControl, CMD_GAME.MAIN_G_FIGHTING_EVENT);
            MasterMessage.AddParser<ClanEventParser>(gameControl, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT);
            MasterMessage.AddParser<ElmPowerEventParser>(gameControl, CMD_GAME.MAIN_G_ELEMENT_POWER);
            MasterMessage.AddParser<ChatEventParser>(gameControl, CMD_GAME.MAIN_G_CHAT_CITY);
            MasterMessage.AddParser<ClientDataParser>(gameControl, CMD_GAME.MAIN_G_SYNC_DATA);
            MasterMessage.AddParser<ClientUIParser>(gameControl, CMD_GAME.MAIN_G_CTRL_UI);
        }
    }

    public static void Create()
    {
        // Same as InitClientNetWork.
        InitClientNetWork();
    }

    public static void EnterGuide()
    {
        Debug.LogError(mIsFirstEntry + ":" + DuplicateData.mTownOpen + ":" + m_ReconnectFlag);
        // Tasks are replayed on the first entry, or on a reconnect while the town is locked; e.g.
        // mIsFirstEntry false, mTownOpen false, m_ReconnectFlag true replays them, while the same
        // reconnect with the town open skips the block and leaves the flag set.
        if (mIsFirstEntry || (!DuplicateData.mTownOpen && m_ReconnectFlag))
        {
            foreach (TaskData td in TASKS.m_taskData.Values)
            {
                // New tasks are accepted in the guide by main task ID; for the others, each
                // subtask whose iDoneTime equals iTotalTime is reported as done, e.g. 3 of 3
                // counts and 2 of 3 does not.
                if (td.isNew)
                {
                    GuideStory.AcceptTask(td.iMainTaskID);
                }
                else
                {
                    foreach (var subTask in td.subTaskList)
                    {
                        if (subTask.iDoneTime == subTask.iTotalTime)
                        {
                            GuideStory.AccomplishSubTask(subTask.iSubID);
                        }
                    }
                }
            }
            // Clearing both flags makes the replay happen once, until another entry-finish sets
            // the reconnect flag again.
            mIsFirstEntry = false;
            m_ReconnectFlag = false;
        }
        bGuideInit = true;
    }
}
