/*
 * Runs the client side of a cross-server clan PvP activity. The static Send methods fill a request
 * struct with the player's game ID and any target, serialize it with Converter.Struct2Bytes, and
 * hand it to HandleGameNetMessage, mostly under MAIN_G_CROSS_SERVER. On Start, the component
 * registers each (main, sub) pair it handles and stores the handler in MesParser under a packed
 * long key; HandleNetMsg rebuilds the same key to dispatch each incoming message. Handlers decode
 * the payload, write results into the shared ServerClanPvPData.myData (or LastData), then open or
 * refresh windows, or show toasts and message boxes. recordNum carries a record count across
 * successive fight-record messages.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
public class ServerClanPvPMessage : GameMsgHandler
{

    #region  -------发送列表-------
    /// <summary>
    /// 请求领取战报 => SUB_G_SCHEDULE_REVIEW_APPLY
    /// </summary>
	public static void SendScheduleReview()
	{
		// The request carries only the user ID; SUB_G_SCHEDULE_REVIEW is parsed by ParseFinalEight
		// into ServerClanPvPData.LastData rather than myData.
		CMD_G_CSScheduleReviewApply info = new CMD_G_CSScheduleReviewApply ();
		info.dwUserID = PlayerInfo.m_dwGameID;
		// Struct2Bytes turns the struct into the byte layout sent on the wire, so field order and
		// sizes in CMD_G_CSScheduleReviewApply decide what the server reads.
		byte[] data = Converter.Struct2Bytes<CMD_G_CSScheduleReviewApply> (info);
		HandleGameNetMessage.SendNetData (data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_SCHEDULE_REVIEW_APPLY);
	}

    /// <summary>
    /// 请求领取奖励 => SUB_G_CS_REWARD_APPLY
    /// </summary>
    public static void SendRewardGet()
    {
        CMD_G_CSRewardApply info = new CMD_G_CSRewardApply();
        info.dwUserID = PlayerInfo.m_dwGameID;
        byte[] data = Converter.Struct2Bytes<CMD_G_CSRewardApply>(info);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_REWARD_APPLY);
    }

    /// <summary>
    /// 请求进入抢夺席位赛 => SUB_G_CS_SEAT_FIGHT_APPLY
    /// </summary>
    /// <param name="seatID">申请战队部署的目标席位</param>
    public static void SendSeatFighting( int seatID )
    {
        CMD_G_CSSeatFightApply info = new CMD_G_CSSeatFightApply();
        info.dwUserID = PlayerInfo.m_dwGameID;
        // The team ID is read from ClanData.MyData's entry fetched with key 2; it is sent together
        // with this game server's ID, the same pair used elsewhere in this class to recognise the
        // player's own team.
        CMD_G_FightTeamBase fightTeam = ClanData.MyData.GetData<CMD_G_FightTeamBase>(2);
        info.dwFTID = fightTeam.dwFTID;
        info.iGameServerID = TownMain.GameServerID;
        info.iSeatID = seatID;
        byte[] data = Converter.Struct2Bytes<CMD_G_CSSeatFightApply>(info);
        HandleGameNetMessage.SendNetData( data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_SEAT_FIGHT_APPLY );
    }
    /// <summary>
    /// 请求查看战队 => SUB_G_CS_READY_INFO_APPLY
    /// </summary>
    public static void SendSeatFightReady()
    {
        // This uses the same sub ID as SendBattleReady but packs the user ID with the
        // CMD_G_CSRewardApply struct layout.
        CMD_G_CSRewardApply info = new CMD_G_CSRewardApply();
        info.dwUserID = PlayerInfo.m_dwGameID;
        byte[] data = Converter.Struct2Bytes<CMD_G_CSRewardApply>(info);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_READY_INFO_APPLY);
    }

    /// <summary>
    /// 请求查看支持排行榜 => SUB_G_CS_POP_TOP_APPLY
    /// </summary>
    public static void SendPopularRank(bool bSend = true, int status = 0)
    {
        CMD_G_CSPopTopApply sendInfo = new CMD_G_CSPopTopApply();
        sendInfo.dwUserID = PlayerInfo.m_dwGameID;
        sendInfo.status = status;
        byte[] data = Converter.Struct2Bytes(sendInfo);
        // Both branches send the same bytes under the same main and sub IDs; only the
        // HandleGameNetMessage method called differs.
        if (bSend)
        {
            HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_POP_TOP_APPLY);
        }
        else
        {
            HandleGameNetMessage.PostNetData(data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_POP_TOP_APPLY);
        }
    }

    /// <summary>
    /// Maps an activity state to system chat text. The base-info handler broadcasts each entry
    /// except Final_One. The Final_One text is a format string whose {0} is filled with the
    /// champion team name in SUB_G_CS_FIGHT_RECORD.
    /// </summary>
    XMap<ServerClanPvPState, string> broadcastTxt = new XMap<ServerClanPvPState, string>
    {
        { ServerClanPvPState.Seat_Fight ,"席位争夺赛已经开始，有资格参赛的队长点击8个位置就可以进行席位争夺。"},
        { ServerClanPvPState.Final_Four ,"第一轮晋级赛已经结束，请参赛队员在活动页面查看结果。" },
        { ServerClanPvPState.Final_Two ,"第二轮晋级赛已经结束，请参赛队员在活动页面查看结果。"},
        { ServerClanPvPState.Final_One ,"经过激烈的角逐，{0}战队所向披靡，赢得了冠军。他的战队成员将获得丰厚的奖励，同时战队所在的服务器每个人也有一份额外的礼物。"},
    };
    /// <summary>
    /// 请求支持其他战队 => SUB_G_CS_SUPPORT_APPLY
    /// </summary>
    /// <param name="index">SUB_G_CS_SUPPORT_APPLY，请求支持的参战战队数据索引</param>
    public static void SendSupport(uint iFTID, int iGameServerID, int index)
    {
        // The team is identified by team ID plus game server ID, because team IDs alone are only
        // meaningful within one server; index is passed through unchanged.
        CMD_G_CSSupportApply info = new CMD_G_CSSupportApply();
        info.dwUserID = PlayerInfo.m_dwGameID;
        info.iFightTeamID = iFTID;
        info.iGameServerID = iGameServerID;
        info.iIndex = index;
        byte[] data = Converter.Struct2Bytes<CMD_G_CSSupportApply>(info);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_SUPPORT_APPLY);
    }
    /// <summary>
    /// 请求查看战报 => SUB_G_CS_LOOK_FIGHT_RECORD
    /// </summary>
    public static void SendFightRecord(string index)
    {
        CMD_G_CSLookFightRecord info = new CMD_G_CSLookFightRecord();
        info.dwUserID = PlayerInfo.m_dwGameID;
        // Fight records are addressed by a string index, the same kind of value stored in
        // seatRecord and finalEightRecordIndexs; SUB_G_CS_LOOK_FIGHT_FAIL answers with an expiry
        // toast.
        info.index = index;
        byte[] data = Converter.Struct2Bytes<CMD_G_CSLookFightRecord>(info);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_LOOK_FIGHT_RECORD);
    }
    /// <summary>
    /// 请求获取战前准备界面鼓舞 => SUB_G_CS_INSPIRE_APPLY
    /// </summary>
    /// <param name="id">要鼓舞的对象ID SUB_G_CS_INSPIRE_APPLY</param>
    public static void SendInspire(int id)
    {
        CMD_G_CSInsporeApply info = new CMD_G_CSInsporeApply();
        info.dwUserID = PlayerInfo.m_dwGameID;
        info.iPersonPowerId = 1;
        byte[] data = Converter.Struct2Bytes<CMD_G_CSInsporeApply>(info);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_INSPIRE_APPLY);
    }
    /// <summary>
    /// 进入战前准备 => SUB_G_CS_READY_INFO_APPLY
    /// </summary>
    public static void SendBattleReady()
    {
        // Shares SUB_G_CS_READY_INFO_APPLY with SendSeatFightReady; here the payload is
        // CMD_G_CSReadyInfoApply.
        CMD_G_CSReadyInfoApply info = new CMD_G_CSReadyInfoApply();
        info.dwUserID = PlayerInfo.m_dwGameID;
        byte[] data = Converter.Struct2Bytes<CMD_G_CSReadyInfoApply>(info);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_READY_INFO_APPLY);
    }
    /// <summary>
    /// 请求刷新数据 => SUB_G_CS_UPDATE_USER_DATA
    /// </summary>
    public static void SendUpdateUserData()
    {
        // SUB_G_CS_UPDATE_USER_SUC only shows a toast.
        CMD_G_CSUpdateUserData info = new CMD_G_CSUpdateUserData();
        info.dwUserID = PlayerInfo.m_dwGameID;
        byte[] data = Converter.Struct2Bytes<CMD_G_CSUpdateUserData>(info);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_UPDATE_USER_DATA);
    }

    /// <summary>
    /// 请求查看资格赛 => SUB_G_CS_SEAT_BEFOR_APPLY
    /// </summary>
    public static void SendSeatBeforApply()
    {
        // Uses the same CMD_G_CSLookActive payload as SendLookActive; the two differ only in sub
        // ID.
        CMD_G_CSLookActive info = new CMD_G_CSLookActive();
        info.dwUserID = PlayerInfo.m_dwGameID;
        byte[] data = Converter.Struct2Bytes<CMD_G_CSLookActive>(info);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_SEAT_BEFOR_APPLY);
    }
    #endregion
    #region  -------GSid和战报处理-------
    /// <summary>
    /// Counts fight records seen in the current final round across SUB_G_CS_FIGHT_RECORD messages.
    /// It is reset to 0 in the seat-fight states and when a round is judged complete.
    /// </summary>
    int recordNum;

    #endregion

    /// <summary>
    /// Handlers receive nothing until Start has run and registered them.
    /// </summary>
    private void Start()
    {
        RegisterMsg();
    }
    private void Update()
    {
    }

    /// <summary>
    /// ClearMessage runs first so that calling this again unregisters and empties the table,
    /// instead of hitting Dictionary.Add with keys that already exist. Base info is registered
    /// twice, under MAIN_G_ENTER_ENV and under MAIN_G_CROSS_SERVER, and both routes end in the same
    /// parser. The battle-start message is the only one registered under MAIN_G_FIGHTING_EVENT.
    /// </summary>
    private void RegisterMsg()
    {
        ClearMessage();
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_CROSS_SERVER_BASEINFO, SUB_G_CROSS_SERVER_BASEINFO_Enter);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CROSS_SERVER_BASEINFO, SUB_G_CROSS_SERVER_BASEINFO);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_SCHEDULE_REVIEW, SUB_G_SCHEDULE_REVIEW);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_REWARD_INFO, SUB_G_CS_REWARD_INFO);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_REWARD_FAIL, SUB_G_CS_REWARD_FAIL);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_SEAT_FIGHT_READY, SUB_G_CS_SEAT_FIGHT_READY);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_SEAT_FIGHT_INFO, SUB_G_CS_SEAT_FIGHT_INFO);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_FIGHT_RECORD, SUB_G_CS_FIGHT_RECORD);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_POP_TOP_INFO, SUB_G_CS_POP_TOP_INFO);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_SUPPORT_SUC, SUB_G_CS_SUPPORT_SUC);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_SUPPORT_FAIL, SUB_G_CS_SUPPORT_FAIL);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_FINAL_EIGHT, SUB_G_CS_FINAL_EIGHT);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_INSPIRE_INFO, SUB_G_CS_INSPIRE_INFO);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_INSPIRE_FAIL, SUB_G_CS_INSPIRE_FAIL);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_READY_INFO, SUB_G_CS_READY_INFO);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_UPDATE_USER_SUC, SUB_G_CS_UPDATE_USER_SUC);
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_CS_FIGHTIN, SUB_G_CS_FIGHTIN);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_SEAT_FIGHT_RETURN, SUB_G_CS_SEAT_FIGHT_RETURN);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_ACTIVE_END, SUB_G_CS_ACTIVE_END);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_SEAT_FIGHT_SYN_POS, SUB_G_CS_SEAT_FIGHT_SYN_POS);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_LOOK_FIGHT_FAIL, SUB_G_CS_LOOK_FIGHT_FAIL);
        Regist(CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_REWARD, SUB_G_CS_REWARD);
    }

    /// <summary>
    /// The key puts main in the upper 32 bits and adds sub below it; for example main 5 and sub 3
    /// give (5 &lt;&lt; 32) + 3 = 21474836483. The key is boxed as a long, so lookups must also use
    /// long keys: a boxed int with the same value is not equal to it.
    /// </summary>
    void Regist(CMD_GAME main, CMD_GAME sub, ReceiveMsg parser)
    {
        RegisterNetEvent(main, sub);
        MesParser.Add(((long)main << 32) + (int)sub, parser);
    }

    /// <summary>
    /// Reverses the packing from Regist: shifting right by 32 recovers main, and masking with
    /// 0xffffffff recovers sub. Each pair is unregistered before the dictionary is emptied. The
    /// (long) unboxing cast works because Regist only ever stores long keys.
    /// </summary>
    void ClearMessage()
    {
        foreach (KeyValuePair<ValueType, object> item in MesParser)
        {
            long main = (long)item.Key >> 32;
            long sub = (long)item.Key & 0xffffffff;
            UnregisterNetEvent((CMD_GAME)main, (CMD_GAME)sub);
        }
        MesParser.Clear();
    }

    /// <summary>
    /// Builds the key the same way Regist does; messages with no registered parser are dropped
    /// silently.
    /// </summary>
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        long key = ((long)netData.dwMainID << 32) + netData.dwSubID;
        if (MesParser.ContainsKey(key))
        {
            ((ReceiveMsg)MesParser[key])(netData);
        }
    }
    #region   *****消息处理*****
    /// <summary>
    /// Handlers are stored as object and cast back to ReceiveMsg in HandleNetMsg, so every value
    /// added to MesParser must be a ReceiveMsg.
    /// </summary>
    delegate void ReceiveMsg(CMD_Net_Mes nm);
    Dictionary<ValueType, object> MesParser = new Dictionary<ValueType, object>();
    /// <summary>
    /// Turns the status code from SUB_G_CS_REWARD_FAIL, cast to ENUM_CS_REWARD, into toast text.
    /// </summary>
    public static XMap<ENUM_CS_REWARD, string> rewardString = new XMap<ENUM_CS_REWARD, string> {
        { ENUM_CS_REWARD.REWARD_BEG , "背包位置" },
        { ENUM_CS_REWARD.REWARD_DATA,"数据错误" }
    };
    /// <summary>
    /// Looked up by SUB_G_CS_SEAT_FIGHT_RETURN only when the returned status is non-zero.
    /// </summary>
    public static XMap<ENUM_CS_SEAT_FIGHT_ERROR, string> statusString = new XMap<ENUM_CS_SEAT_FIGHT_ERROR, string>
    {
        { ENUM_CS_SEAT_FIGHT_ERROR.SEAT_FIGHT_POS,"已有席位"},
        { ENUM_CS_SEAT_FIGHT_ERROR.SEAT_FIGHT_SEAT,"没有资格"},
        { ENUM_CS_SEAT_FIGHT_ERROR.SEAT_FIGHT_CAPTAIN,"不是队长"},
        { ENUM_CS_SEAT_FIGHT_ERROR.SEAT_FIGHT_DATA,"数据错误"},
        { ENUM_CS_SEAT_FIGHT_ERROR.SEAT_FIGHT_COOL_TIME,"冷却时间"}
    };
    /// <summary>
    /// Looked up by SUB_G_CS_INSPIRE_FAIL with the returned error status.
    /// </summary>
    public static XMap<ENUM_CS_INSPORE_ERROR, string> insporeString = new XMap<ENUM_CS_INSPORE_ERROR, string>
    {
        { ENUM_CS_INSPORE_ERROR.INSPORE_DATA,"数据错误"},
        { ENUM_CS_INSPORE_ERROR.INSPORE_RES,"资源不足"},
        { ENUM_CS_INSPORE_ERROR.INSPORE_ID,"没此威能"},
        { ENUM_CS_INSPORE_ERROR.INSPORE_GRADE_MAX,"该威能已达到最大等级"}
    };

    /// <summary>
    /// Used by SUB_G_CS_SUPPORT_FAIL for every status except 4, which opens a confirm box instead.
    /// </summary>
    public static XMap<ENUM_CS_SUPPORT_ERROR, string> supportString = new XMap<ENUM_CS_SUPPORT_ERROR, string>
    {
        { ENUM_CS_SUPPORT_ERROR.SUPPORT_ERROR_RES ,"资源不足"},
        { ENUM_CS_SUPPORT_ERROR.SUPPORT_ERROR_DATA ,"数据错误"},
        { ENUM_CS_SUPPORT_ERROR.SUPPORT_ERROR_NO_NUM ,"已经没有支持次数了"},
        { ENUM_CS_SUPPORT_ERROR.SUPPORT_ERROR_REWARD,string.Empty},
        { ENUM_CS_SUPPORT_ERROR.SUPPORT_ERROR_TEAM,"该战队不能被支持"}
    };
    #region

    /// <summary>
    /// Entering the environment and the cross-server push share one parser, so the state, rewards
    /// and windows are brought up to date on both paths.
    /// </summary>
    void SUB_G_CROSS_SERVER_BASEINFO_Enter(CMD_Net_Mes nm)
    {
        SUB_G_CROSS_SERVER_BASEINFO(nm);
    }
    void SUB_G_CROSS_SERVER_BASEINFO(CMD_Net_Mes nm)
    {
        // The fixed-size base-info struct is marshalled from the first len bytes through an
        // unmanaged buffer; byteData must hold at least that many bytes. The bytes after it form
        // an array of reward structs.
        int len = Marshal.SizeOf(typeof(CMD_G_CrossBaseInfo));
        IntPtr ptr = Marshal.AllocHGlobal(len);
        Marshal.Copy(nm.byteData, 0, ptr, len);
        CMD_G_CrossBaseInfo crossInfo = (CMD_G_CrossBaseInfo)Marshal.PtrToStructure(ptr, typeof(CMD_G_CrossBaseInfo));
        Marshal.FreeHGlobal(ptr);

        // The new state is stored first, because every check below reads it back through GetState.
        ServerClanPvPData.myData.SetState((ServerClanPvPState)crossInfo.iStatus);
        Debug.LogError("跨服战阶段：" + (ServerClanPvPState)crossInfo.iStatus);
        // In any of the four final states, if the seat window is open or a battle is set to reopen
        // it, the reopen name is cleared and the active view is requested again.
        switch (ServerClanPvPData.myData.GetState())
        {
            case ServerClanPvPState.Final_Eight:
            case ServerClanPvPState.Final_Four:
            case ServerClanPvPState.Final_Two:
            case ServerClanPvPState.Final_One:
                {
                    WndSCPvPSeat wndSeat = MasterWnd.GetInstance<WndSCPvPSeat>() as WndSCPvPSeat;
                    if (wndSeat != null || BattleMain.GetReOpenWndName() == "WndSCPvPSeat")
                    {
                        BattleMain.SetReOpenWndName(string.Empty);
                        SendLookActive();
                    }
                }
                break;
            default:break;
        }

        ServerClanPvPState _state = ServerClanPvPData.myData.GetState();
        // Final_One is skipped here because its text needs the champion name, which is broadcast
        // from the fight-record handler.
        if (broadcastTxt.ContainsKey(_state)&& _state != ServerClanPvPState.Final_One)
        {
            ChatMessage.BroadSystemMsg(broadcastTxt[_state], 1, 1);
        }
        
         // The trailing bytes must be a whole number of reward structs. For example, with a
         // 40-byte base struct and 12-byte rewards, a 76-byte payload leaves 36 bytes, which is 3
         // rewards. A 70-byte payload leaves 30 bytes, so the method logs and returns before the
         // UI refresh and window cleanup below.
         int len1 = nm.byteData.Length - len;
        int len2 = Marshal.SizeOf(typeof(CMD_G_CSRewardInfo));
        if (len1 % len2 != 0)
        {
            Debug.LogError("解释数据错误, leftLen = " + len1 + ",structLen=" + len2);
            return;
        }
        // With no trailing bytes, rewardList is left as it was; otherwise it is replaced. One
        // unmanaged buffer is reused for every element and freed once after the loop.
        if (len1 != 0)
        {
            ptr = Marshal.AllocHGlobal(len2);
            ServerClanPvPData.myData.rewardList.Clear();
            for (int i = 0; i < len1 / len2; i++)
            {
                Marshal.Copy(nm.byteData, len + len2 * i, ptr, len2);
                CMD_G_CSRewardInfo rewards = (CMD_G_CSRewardInfo)Marshal.PtrToStructure(ptr, typeof(CMD_G_CSRewardInfo));
                ServerClanPvPData.myData.rewardList.Add(rewards);
            }
            Marshal.FreeHGlobal(ptr);
        }
        MasterWnd.UpdateDisplay<WndServerClanPvPActivity>(null);
        // When a new round reaches Seat_Fight_Before while the final-eight window shows current
        // data (bLastActivity false), that window is closed, a toast is shown and the activity
        // window is opened. A window showing LastData stays open.
        if (ServerClanPvPData.myData.GetState() == ServerClanPvPState.Seat_Fight_Before)
        {
            WndSCPvPFinalEight wndFinalEight = MasterWnd.GetInstance<WndSCPvPFinalEight>() as WndSCPvPFinalEight;
            if (wndFinalEight != null)
            {
                if (!wndFinalEight.SCPvPData.bLastActivity)
                {
                    wndFinalEight.OnButtonExit(null);
                    Toast.Show("新的一轮活动已开启", null, "DynamicPrefabs/UIToast/Toast");
                    WndServerClanPvPActivity.Create();
                }
            }
        }
        // Any open battle-ready window is destroyed on every base-info message that passes the
        // reward-length check.
        if (WndSCPvPBattleReady.mInstance != null)
        {
            Destroy(WndSCPvPBattleReady.mInstance.gameObject);
        }
    }
    void SUB_G_CS_REWARD(CMD_Net_Mes nm)//获得奖励
    {
        // The pushed list replaces rewardList entirely, even when it is empty, and then the
        // activity window is refreshed.
        CMD_G_CSRewardInfo[] _rewards = Converter.Bytes2Structs<CMD_G_CSRewardInfo>(nm.byteData);
        Debug.LogError("奖励推送=======个数"+ _rewards.Length);
        ServerClanPvPData.myData.rewardList.Clear();
        foreach (CMD_G_CSRewardInfo item in _rewards)
        {
            Debug.LogError(item.iResType + ", " + item.iResID + ",, " + item.iNum);
            ServerClanPvPData.myData.rewardList.Add(item);
        }
        MasterWnd.UpdateDisplay<WndServerClanPvPActivity>(null);
    }

    void SUB_G_SCHEDULE_REVIEW(CMD_Net_Mes nm)
    {
        // ParseFinalEight fails when eight team slots have ID 0; the window opens only on success.
        // The review copy is flagged as last activity so that the Seat_Fight_Before check in the
        // base-info handler does not close it.
        if (ParseFinalEight(nm, "尚没有数据", ServerClanPvPData.LastData))
        {
            ServerClanPvPData.LastData.bLastActivity = true;
            WndSCPvPFinalEight.Create(ServerClanPvPData.LastData);
        }
    }
    void SUB_G_CS_REWARD_INFO(CMD_Net_Mes nm)//领取结果
    {
        // Only entries with iResType 0 are applied to the master data here, each through its own
        // get, modify and set; other types are skipped. The reward list is then cleared because
        // the rewards have been claimed.
        CMD_G_CSRewardInfo[] _rewards = Converter.Bytes2Structs<CMD_G_CSRewardInfo>(nm.byteData);
        foreach (CMD_G_CSRewardInfo item in _rewards)
        {
            if (item.iResType != 0)
            {
                continue;
            }
            CMD_G_MasterData _masterInfo = TownMain.GetMasterInfo();
            TownMain.SetDataByType(item.iResID, item.iNum, ref _masterInfo);
            TownMain.SetMasterInfo(_masterInfo);
        }
        ServerClanPvPData.myData.rewardList.Clear();
        MasterWnd.UpdateDisplay<WndServerClanPvPActivity>(null);
    }
    void SUB_G_CS_REWARD_FAIL(CMD_Net_Mes nm)
    {
        // The failure status is cast to ENUM_CS_REWARD to pick the toast text.
        CMD_G_CSRewardFail rewardFail = Converter.Bytes2Struct<CMD_G_CSRewardFail>(nm.byteData);
        Toast.Show(rewardString[(ENUM_CS_REWARD)rewardFail.iStatus], null, "DynamicPrefabs/UIToast/Toast");
    }
    void SUB_G_CS_SEAT_FIGHT_READY(CMD_Net_Mes nm)//抢占对手
    {
        // The whole team array goes to SetSeatFightClanData, and the window is built from the
        // clanData that call leaves in seatFightInfo.
        CMD_G_CSSeatFightReady[] teams = Converter.Bytes2Structs<CMD_G_CSSeatFightReady>(nm.byteData);
        ServerClanPvPData.myData.SetSeatFightClanData(teams);
        WndSCClanInfo.Create(Unit.goTemp, ServerClanPvPData.myData.seatFightInfo.clanData);
    }
    void SUB_G_CS_SEAT_FIGHT_INFO(CMD_Net_Mes nm)
    {
        // Copies the seat positions, cool time and qualification (any value above 0 counts as
        // qualified). seatRecord is then rebuilt from only the entries whose index is non-empty,
        // and the null check on csfr covers payloads with no records.
        CMD_G_CSSeatFightInfo seatInfo = Converter.Bytes2Struct<CMD_G_CSSeatFightInfo>(nm.byteData);
        ServerClanPvPData.myData.seatFightInfo.iPos = seatInfo.iPos;
        Debug.LogError(seatInfo.iQualification + "===================================================================, cooltime=" + seatInfo.lTime);
        Debug.LogError(seatInfo.lTime);
        ServerClanPvPData.myData.seatFightInfo.coolTime.SetRemaingTime(seatInfo.lTime);
        ServerClanPvPData.myData.SetSeatQualification(seatInfo.iQualification > 0 ? true : false);
        ServerClanPvPData.myData.seatRecord.Clear();
        for (int i = 0; seatInfo.csfr != null && i < seatInfo.csfr.Length; i++)
        {
            if (!string.IsNullOrEmpty(seatInfo.csfr[i].index))
            {
                ServerClanPvPData.myData.seatRecord.Add(seatInfo.csfr[i]);
            }
        }
        // The window is created after the data is filled so it reads the new state. The log loop
        // below reads eight seat entries, so iPos must hold at least 8.
        WndSCPvPSeat.Create();
        string bitStr = "位置：";
        for (int i = 0; i < 8; i++)
        {
            bitStr += ServerClanPvPData.myData.seatFightInfo.iPos[i] + ", ";
        }
        Debug.LogError(bitStr);
    }
    /// <summary>
    /// 所有战队战报处理
    /// </summary>
    void SUB_G_CS_FIGHT_RECORD(CMD_Net_Mes nm)
    {
        Debug.LogError("战报推送==============================================================+" + recordNum);
        CMD_G_CSFightRecord[] records = Converter.Bytes2Structs<CMD_G_CSFightRecord>(nm.byteData);
        // bEnd marks the current final round as complete; only then does the final-eight window
        // refresh and recordNum reset.
        bool bEnd = false;
        foreach (CMD_G_CSFightRecord item in records)
        {
            recordNum++;
            ServerClanPvPState state = ServerClanPvPData.myData.GetState();
            switch (state)
            {
                // In the seat-fight states, seatRecord keeps at most five records by dropping the
                // oldest before adding. The counter is reset, and the method returns after
                // handling the first record, so later records in the same message are not
                // processed in these states.
                case ServerClanPvPState.Seat_Fight:
                case ServerClanPvPState.Seat_Fight_Before:
                    {
                        if (ServerClanPvPData.myData.seatRecord.Count >= 5)
                        {
                            ServerClanPvPData.myData.seatRecord.RemoveAt(0);
                        }
                        ServerClanPvPData.myData.seatRecord.Add(item);
                        recordNum = 0;
                        // flag reads as two digits: the tens digit picks the case and the ones
                        // digit the outcome. For example, 12 gives 12/10 = 1 and 12%10 = 2, which
                        // shows the seat-won box; 11 shows the failed box and 21 the seat-lost
                        // box. Any other non-zero value shows nothing.
                        int flag = ServerClanPvPData.myData.CheckMyClanRecordWin(item);
                        if (flag != 0)
                        {
                            if (flag / 10 == 1)
                            {
                                switch (flag % 10)
                                {
                                    case 2:
                                        {
                                            MessageBox.Show(MessageBox.MB.OK, "恭喜你获得了一个席位，请保持到下一个活动开启");
                                        }
                                        break;
                                    case 1:
                                        {
                                            MessageBox.Show(MessageBox.MB.OK, "抢夺席位失败，请继续努力！");
                                        }
                                        break;
                                }
                            }
                            else if (flag / 10 == 2)
                            {
                                switch (flag % 10)
                                {
                                    case 1:
                                        {
                                            MessageBox.Show(MessageBox.MB.OK, "你的席位被其他战队抢占了，赶快抢回来吧");
                                        }
                                        break;
                                }
                            }
                        }
                        return;
                    }
                case ServerClanPvPState.Final_Four:
                    {
                        // A round ends when the count reaches 8 shifted right by the state's
                        // underlying value; for example, a value of 1 would need 4 records and a
                        // value of 2 would need 2.
                        if (recordNum == (8 >> (int)state))
                        {
                            bEnd = true;
                        }
                    }
                    break;
                case ServerClanPvPState.Final_Two:
                    {
                        if (recordNum == (8 >> (int)state))
                        {
                            bEnd = true;
                        }
                    }
                    break;
                default:
                    // In any other state, every record ends the round immediately.
                    bEnd = true;
                    break;

            }
            // Until finalEightInfo holds eight entries, the method returns here, which also skips
            // the bEnd refresh below.
            if (ServerClanPvPData.myData.finalEightInfo.Count < 8)
            {
                return;
            }
            Debug.LogError(item.index + ",," + item.cLeftFightTeamName + "...." + item.cRightFightTeamName);
            ServerClanPvPData.myData.UpdateFinalEightInfo(item);
            // When the record involves the player's own team, matched by team ID and game server
            // ID, the popup flag is cleared. The result is then shown directly if the final-eight
            // window is open; otherwise a guide prompt is shown.
            if (ServerClanPvPData.myData.CheckClanInRecord(item, ServerClanPvPData.GetFightTeamBase().dwFTID, TownMain.GameServerID))
            {
                ServerClanPvPData.myData.bPopupBattleInfo = false;
                if (MasterWnd.GetInstance<WndSCPvPFinalEight>() != null)
                {
                    WndSCBattleResult.Create(item);
                }
                else
                {
                    GuidePrompt.PromptSCPvPWnd();
                }
            }
            // A record index that fails to parse leaves index at 0. The champion broadcast fires
            // in Final_One or for record index 7.
            int index = 0;
            int.TryParse(item.index, out index);
            if (ServerClanPvPData.myData.GetState() == ServerClanPvPState.Final_One || index == 7)
            {
                ChatMessage.BroadSystemMsg(string.Format(broadcastTxt[ServerClanPvPState.Final_One], ServerClanPvPData.myData.GetChampionClanName()), 1, 1);
            }
        }
        if (bEnd)
        {
            MasterWnd.UpdateDisplay<WndSCPvPFinalEight>(ServerClanPvPData.myData);
            recordNum = 0;
        }
        return;
    }
    /// <summary>
    /// Fills finalEightInfo with keys 1 to N in array order while counting slots whose team ID is
    /// 0. On the eighth such slot it shows errorTxt and returns false, leaving finalEightInfo
    /// partly filled and the other collections untouched. On success, record indexes are keyed from
    /// 1, support info is set, and seatRecord keeps at most the first non-empty record because the
    /// loop breaks after adding it.
    /// </summary>
    bool ParseFinalEight(CMD_Net_Mes nm, string errorTxt, ServerClanPvPData SCPvPData)
    {
        CMD_G_CSFinalEight _finalEight = Converter.Bytes2Struct<CMD_G_CSFinalEight>(nm.byteData);
        SCPvPData.finalEightInfo.Clear();
        int count = 0;
        int count1 = 0;
        foreach (FinalEight item in _finalEight.fe)
        {
            if (item.FightTeamInfo.dwFTID == 0)
            {
                count1++;
                if (count1 >= 8)
                {
                    Toast.Show(errorTxt, null, "DynamicPrefabs/UIToast/Toast");
                    return false;
                }
            }
            SCPvPData.finalEightInfo.Add(count + 1, item);
            count++;
        }
        SCPvPData.finalEightRecordIndexs.Clear();
        Debug.LogError(_finalEight.recordIndex.Length + ", 战报长度");
        for (int i = 0; i < _finalEight.recordIndex.Length; i++)
        {
            SCPvPData.finalEightRecordIndexs.Add(i + 1, _finalEight.recordIndex[i].cIndex);
        }
        for (int i = 0; i < _finalEight.dwFTID.Length; i++)
        {
            SCPvPData.SetSupportClanInfo(_finalEight.dwFTID, _finalEight.iGameServerID);
            Debug.LogError("支持战队：ftid = " + _finalEight.dwFTID[i] + ", GSID = " + _finalEight.iGameServerID[i]);
        }
        SCPvPData.seatRecord.Clear();
        for (int i = 0; i < _finalEight.seatRecord.Length; i++)
        {
            if (!string.IsNullOrEmpty(_finalEight.seatRecord[i].index))
            {
                Debug.LogError("资格赛战报：" + i);
                SCPvPData.seatRecord.Add(_finalEight.seatRecord[i]);
                break;
            }
        }
        return true;
    }
    void SUB_G_CS_FINAL_EIGHT(CMD_Net_Mes nm)
    {
        // On success, the window shows the current data and LastData is marked as not being the
        // last activity.
        if (ParseFinalEight(nm, "活动未开启", ServerClanPvPData.myData))
        {
            WndSCPvPFinalEight.Create(ServerClanPvPData.myData);
            ServerClanPvPData.LastData.bLastActivity = false;
        }
    }
    /// <summary>
    /// Builds a new struct holding only these five fields; any other fields of CMD_G_CSPopTopInfo
    /// get default values.
    /// </summary>
    CMD_G_CSPopTopInfo CMD_G_CSPopTopInfoInit(CMD_G_CSPopTopInfo info)
    {
        return new CMD_G_CSPopTopInfo
        {
            status = info.status,
            iNum = info.iNum,
            iGameServerID = info.iGameServerID,
            FightTeamName = info.FightTeamName,
            dwFTID = info.dwFTID
        };
    }
    void SUB_G_CS_POP_TOP_INFO(CMD_Net_Mes nm)
    {
        CMD_G_CSPopTopInfo[] tops = Converter.Bytes2Structs<CMD_G_CSPopTopInfo>(nm.byteData);
        // Sorts the array in descending order of iNum by exchanging each later entry that is
        // larger. For example, [3,7,5] becomes [7,3,5] at i=0 and then [7,5,3] at i=1. Equal
        // counts are not kept in arrival order.
        for (int i = 0; i < tops.Length - 1; i++)
        {

            for (int k = i + 1; k < tops.Length; k++)
            {
                if (tops[i].iNum < tops[k].iNum)
                {
                    // Swapped entries are rebuilt through CMD_G_CSPopTopInfoInit, so only its five
                    // fields survive the swap.
                    CMD_G_CSPopTopInfo temp = CMD_G_CSPopTopInfoInit(tops[i]);
                    CMD_G_CSPopTopInfo temp1 = CMD_G_CSPopTopInfoInit(tops[k]);
                    tops[i] = temp1;
                    tops[k] = temp;
                }
            }
        }
        WndSCPvPSupportRanking.Create(Unit.goTemp, tops);
    }
    void SUB_G_CS_SUPPORT_SUC(CMD_Net_Mes nm)
    {
        // The returned resource change is applied to the master data, and the supported team is
        // recorded, before the support window closes and the final-eight window refreshes with the
        // new support state.
        CMD_G_CSSupportSuc info = Converter.Bytes2Struct<CMD_G_CSSupportSuc>(nm.byteData);
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
        TownMain.SetDataByType(info.iResID, info.iNum, ref masterInfo);
        TownMain.SetMasterInfo(masterInfo);
        ServerClanPvPData.myData.SetSupportClanInfo(info.iFTID, info.iGameServerID);
        if (WndSCPVPSupport.mInstance != null)
        {
            Destroy(WndSCPVPSupport.mInstance.gameObject);
        }
        MasterWnd.UpdateDisplay<WndSCPvPFinalEight>(ServerClanPvPData.myData);
        Toast.Show("支持成功!", null, "DynamicPrefabs/UIToast/Toast");
    }
    void SUB_G_CS_SUPPORT_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_CSSupportReturn support = Converter.Bytes2Struct<CMD_G_CSSupportReturn>(nm.byteData);
        // Status 4 opens a confirm box whose button is routed to this gameObject under
        // "ButtonReward"; every other status is turned into toast text through supportString.
        if (support.iErrorStatus == 4)
        {
            MessageBox.Show(MessageBox.MB.F_CONFIRM, "存在奖励未领取，是否现在领取？", gameObject, "ButtonReward");
        }
        else
        {
            Toast.Show(supportString[(ENUM_CS_SUPPORT_ERROR)support.iErrorStatus], null, "DynamicPrefabs/UIToast/Toast");
        }
    }
    void SUB_G_CS_INSPIRE_INFO(CMD_Net_Mes nm)
    {
        CMD_G_CSInspireInfo info = Converter.Bytes2Struct<CMD_G_CSInspireInfo>(nm.byteData); // 鼓舞信息，以及鼓舞所得奖励
        // The reward and person-power data are stored first; then the battle-ready window, which
        // must already exist because mInstance is used without a check, is redrawn and animated.
        TowerNetMsg.SetNomalReward(info.reward);
        ServerClanPvPData.myData.SetPersonPowerInfo(info.iPersonPowerId, info.iPersonPowerGrade, info.iExp);
        Debug.LogError(info.iExp + ", " + info.iPersonPowerGrade);
        WndSCPvPBattleReady.mInstance.UpdateDisplay(null);
        WndSCPvPBattleReady.mInstance.PlayAnimation();
    }
    void SUB_G_CS_INSPIRE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_CSInspireFail fail = Converter.Bytes2Struct<CMD_G_CSInspireFail>(nm.byteData);
        Toast.Show(insporeString[(ENUM_CS_INSPORE_ERROR)fail.iErrorStatus], null, "DynamicPrefabs/UIToast/Toast");
    }
    void SUB_G_CS_READY_INFO(CMD_Net_Mes nm)
    {
        CMD_G_CSReadyInfo readyInfo = Converter.Bytes2Struct<CMD_G_CSReadyInfo>(nm.byteData);
        // The data is stored before the window is created so the new window can read it. The log
        // loop reads six FightNumber entries, so the array must hold at least six.
        ServerClanPvPData.myData.battleReadyInfo = readyInfo;
        WndSCPvPBattleReady.Create(Unit.goTemp);
        Debug.LogError(readyInfo.iPersonPowerGrade + ",," + readyInfo.iPersonPowerId + ",," + readyInfo.iPersonPowerXp);
        for (int i = 0; i < 6; i++)
        {
            Debug.LogError("战前准备信息：server id = " + ServerClanPvPData.myData.battleReadyInfo.FightNumber[i].iGameServerID + ", name=" + readyInfo.FightNumber[i].cUserName);
        }
    }
    void SUB_G_CS_UPDATE_USER_SUC(CMD_Net_Mes nm)
    {
        Toast.Show("同步数据成功", null, "DynamicPrefabs/UIToast/Toast");
    }
    void SUB_G_CS_SEAT_FIGHT_RETURN(CMD_Net_Mes nm)//不是队长不能抢夺席位，联盟赛过了冷却时间才能进入抢夺席位
    {
        CMD_G_CSSeatFightReturn seatingFailed = Converter.Bytes2Struct<CMD_G_CSSeatFightReturn>(nm.byteData);
        // The cool time is updated on every reply; a status of 0 shows no toast.
        ServerClanPvPData.myData.seatFightInfo.coolTime.SetRemaingTime(seatingFailed.iCoolTime);
        Debug.LogError("冷却时间 = " + seatingFailed.iCoolTime);
        if (seatingFailed.iStatus != 0)
        {
            Toast.Show(statusString[(ENUM_CS_SEAT_FIGHT_ERROR)seatingFailed.iStatus], null, "DynamicPrefabs/UIToast/Toast");
        }
    }
    void SUB_G_CS_FIGHTIN(CMD_Net_Mes nm)
    {
        // The current window's name is saved so it can be reopened after the battle; the base-info
        // handler compares it with "WndSCPvPSeat".
        BattleMultiplayer.SetTeamPVP(nm);
        DuplicateMessage.LoadBattle();// 这里把加载的部分分离出来
        BattleMain.SetReOpenWndName(MasterWnd.Wnd.gameObject.name);
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
    }
    void SUB_G_CS_ACTIVE_END(CMD_Net_Mes nm)//活动结束
    {
        // Only the stored state changes; no window is refreshed here.
        ServerClanPvPData.myData.SetState(ServerClanPvPState.Close);
    }
    void SUB_G_CS_SEAT_FIGHT_SYN_POS(CMD_Net_Mes nm)
    {
        CMD_G_CSSeatFightSynPos SeatFightSynPos = Converter.Bytes2Struct<CMD_G_CSSeatFightSynPos>(nm.byteData);
        CMD_G_FightTeamBase fightTeamBase = ServerClanPvPData.GetFightTeamBase();
        // Each of the eight seats is classified as follows: Empty if either ID is 0, MyOccupy if
        // both IDs match this server and the player's team, and Occupy otherwise. The result is
        // stored in iPos as the SeatState value before the seat window refreshes.
        for (int i = 0; i < 8; i++)
        {
            SeatState state;
            if (SeatFightSynPos.iGSID[i] == 0 || SeatFightSynPos.dwFTID[i] == 0)
            {
                state = SeatState.Empty;
            }
            else if (SeatFightSynPos.iGSID[i] == TownMain.GameServerID && SeatFightSynPos.dwFTID[i] == fightTeamBase.dwFTID)
            {
                state = SeatState.MyOccupy;
            }
            else
            {
                state = SeatState.Occupy;
            }
            ServerClanPvPData.myData.seatFightInfo.iPos[i] = (int)state;
        }
        MasterWnd.UpdateDisplay<WndSCPvPSeat>(null);
        string bitStr = "位置：";
        for (int i = 0; i < 8; i++)
        {
            bitStr += ServerClanPvPData.myData.seatFightInfo.iPos[i] + ", ";
        }
        Debug.LogError(bitStr);
    }
    void SUB_G_CS_LOOK_FIGHT_FAIL(CMD_Net_Mes nm)
    {
        // The payload is ignored; any reply under this sub ID shows the same expiry toast.
        Toast.Show("战报已过期", null, "DynamicPrefabs/UIToast/Toast");
    }

    #endregion
    #endregion

    public static void SendLookActive()
    {
        // The base-info handler calls this in the final states to refresh the activity view; the
        // payload carries only the user ID.
        CMD_G_CSLookActive info = new CMD_G_CSLookActive();
        info.dwUserID = PlayerInfo.m_dwGameID;
        byte[] data = Converter.Struct2Bytes<CMD_G_CSLookActive>(info);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_CROSS_SERVER, CMD_GAME.SUB_G_CS_LOOK_ACTIVE);
    }
}
