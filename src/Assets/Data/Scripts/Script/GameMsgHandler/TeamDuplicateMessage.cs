/*
 * Handles the team dungeon network messages: it creates and updates rooms, tracks ready states,
 * relays invites and failures, and starts battles. Start stores the host object and registers each
 * (main, sub) command pair with a handler. HandleNetMsg then routes every incoming message to the
 * matching handler. Room data lives in the static TeamDuplicateData. The statics mInviteState,
 * mReopen, mIsBattle and mInvitePlayer carry invite and battle progress across windows and scene
 * loads. OnDestroy resets those statics.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class TeamDuplicateMessage : GameMsgHandler
{
    private delegate void ReceiveMsg(CMD_Net_Mes nm);
    private Dictionary<System.ValueType, object> MesParser = new Dictionary<System.ValueType, object>();

    public static CMD_G_TeamDuplicateInvitePlayer mInvitePlayer = new CMD_G_TeamDuplicateInvitePlayer();//用于记录邀请时，传来的房间ID
    public static int mInviteState = 0;//0 未处于邀请中，1 邀请中，2 重开消息框中，3 切换到主城准备加入房间
    public static int mReopen = 0; //0 刷新，1 副本战斗  ，2 被踢出
    /// <summary>
    /// Host object of this handler, set in Start. The static MessageBoxInvite needs it as the
    /// target for the RespondInvite and RefuseInvite callbacks.
    /// </summary>
    public static GameObject mGo = null;
    private void Start()
    {
        mGo = this.gameObject;
        RegisterMsg();
    }

    void Update()
    {
    }

    /// <summary>
    /// Resets the shared statics so that a handler created later starts with no pending invite or
    /// reopen mode.
    /// </summary>
    void OnDestroy()
    {
        mGo = null;
        mReopen = 0;
        mInviteState = 0;
        mInvitePlayer = new CMD_G_TeamDuplicateInvitePlayer();
    }
    
    /// <summary>
    /// In this file it is only ever set to true, in FightingInfo. While it is true, RoomInfo stops
    /// refreshing the room window and InviteInfo stops showing invite boxes.
    /// </summary>
    public static bool mIsBattle = false;
    #region 消息注册
    private void RegisterMsg()
    {
        // Regist uses Dictionary.Add, which throws on a duplicate key, so old entries are
        // unregistered and cleared before registering again.
        ClearMessage();
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_CREATEINFO, RoomCreateInfo);//创建房间
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_ROOMINFO, RoomInfo);//房间信息
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_ADDINFO, AddInfo);//加入房间
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_POSINFO, PostionInfo);//位置调整
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_READY, ReadyInfo);//自动准备开始游戏
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_BEGININFO, BeginInfo);//开始游戏
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_CHANGEINFO, RoomChangeInfo);//房主游戏改变
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_INVITEINFO, InviteInfo);//邀请
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_REFUSE, InviteRefuse);//拒绝邀请
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVEINFO, LeaveInfo);//离开房间
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_ROOMLIST, RoomListInfo);//进入游戏列表
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_UPDATROOMINFO, RefreshRoomInfo);//刷新游戏列表房间数据
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_DATAERROR, DataError);//数据错误，强制客户端刷新数据
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_AUTOMATCH, AutoMatch);//一键创建房间
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_FIGHTINGTIMES, FightingTimesUpdate);//更新副本战斗次数
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TEAMDUPLICATE_FIGHTING, FightingInfo);//玩家战斗信息
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TEAMDUPLICATE_REWARD, FightingReward);//玩家奖励信息
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_AUTOMATCHFAIL, AutoMatchFail);//匹配失败（匹配不到玩家）
    }

    /// <summary>
    /// Subscribes to the network event and stores the handler under a 64-bit key, with main in the
    /// high 32 bits and sub in the low 32. For example, main 3 and sub 5 give 3 × 2^32 + 5 =
    /// 12884901893.
    /// </summary>
    private void Regist(CMD_GAME main, CMD_GAME sub, ReceiveMsg parser)
    {
        RegisterNetEvent(main, sub);
        MesParser.Add(((long)(int)main << 32) + (int)sub, parser);
    }

    /// <summary>
    /// Reverses the key packing from Regist. A right shift by 32 recovers main, and masking with
    /// 0xffffffff recovers sub, so each stored pair is unsubscribed. The unboxing cast to long
    /// works because Regist always boxes a long.
    /// </summary>
    private void ClearMessage()
    {
        foreach (KeyValuePair<System.ValueType, object> kp in MesParser)
        {
            long main = ((long)kp.Key) >> 32;
            long sub = ((long)kp.Key) & 0x00000000ffffffff;
            UnregisterNetEvent((CMD_GAME)main, (CMD_GAME)sub);
        }
        MesParser.Clear();
    }
    #endregion
    #region 消息回调
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // The key is built the same way as in Regist, so it only matches when the main and sub
        // values equal a registered pair. Messages with no handler are ignored.
        long key = ((long)netData.dwMainID << 32) + netData.dwSubID;//通过key 值找到对应的消息，然后通过ReceiveMsg 找到对应回调函数，所返回的netData 就是服务器传回来的数据
        if (MesParser.ContainsKey(key))
        {
            ((ReceiveMsg)MesParser[key])(netData);
        }
    }
    #region 消息处理函数
    /// <summary>
    /// The server sends this message only for the failure codes handled below. Any other code is
    /// logged and shows no toast.
    /// </summary>
    void RoomCreateInfo(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateCreateInfo data = Converter.Bytes2Struct<CMD_G_TeamDuplicateCreateInfo>(nm.byteData);
        Debug.LogError("创建房间失败，错误码=" + (ENUM_TeamDuplicate)data.iCreateInfo);
        switch ((ENUM_TeamDuplicate)data.iCreateInfo)
        {
            case ENUM_TeamDuplicate.TEAMDUPLICATE_CREATE_NOFREE: //已在房间
                Toast.Show("已创建房间");
                break;
            case ENUM_TeamDuplicate.TEAMDUPLICATE_CREATE_FAIL://创建失败
                Toast.Show("创建房间失败");
                break;
        }
    }
 
    /// <summary>
    /// 删除阵型中不应该存在的玩家
    /// </summary>
    void SelectUserDelect()
    {
        if (!TeamDuplicateData.mTeamRoomData.UserInRoom(TeamUserSlot.mSrcID))
        {
            Debug.LogError(Unit.goTemp);
            if (Unit.goTemp != null)
            {
                TeamUser tu = Unit.goTemp.GetComponentInChildren<TeamUser>();
                if (tu != null)
                {
                    WndTeamRoom wr = MasterWnd.GetInstance<WndTeamRoom>();
                    if (wr!=null)
                    {
                        wr.mUserInfoList[TeamUserSlot.selectID].Reset();
                        wr.mUserInfoList[TeamUserSlot.selectID].RemoveObj(null);
                    }
                    Object.Destroy(tu.gameObject);
                }
                TeamUserSlot.mSrcID = 0;
                TeamUserSlot.selectID = -1;
            }
        }
    }

    void RoomInfo(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateRoomInfo data = Converter.Bytes2Struct<CMD_G_TeamDuplicateRoomInfo>(nm.byteData);
        TeamDuplicateData.mTeamRoomData.mRoomInfo = data;
        // Carries the dragged user's id into WndTeamRoom's refresh in the default branch below.
        SelectUser user = new SelectUser();
        user.userID = TeamUserSlot.mSrcID;
        Debug.Log(TeamUserSlot.mSrcID + ",,,"+TeamUserSlot.selectID);
        SelectUserDelect();
        Debug.LogError(TeamDuplicateData.mRoomState);
        // mRoomState records the local request that is waiting for an answer. CREATE and JOIN open
        // the room window, and POSITION refreshes it. Any other state, including SCENE_CHANGE set
        // by TeamRoomInfo, falls to the default branch.
        switch (TeamDuplicateData.mRoomState)
        {
            case TeamRoomEnum.CREATE://创建
            case TeamRoomEnum.JOIN://加入
                MasterWnd.Create("TeamDuplicate/WndTeamRoom");
                break;
            case TeamRoomEnum.POSITION://位置变动
                MasterWnd.UpdateDisplay<WndTeamRoom>(null);
                break;
            default:
                // If the map window is open and this update concerns the local player, the current
                // window is exited through WndBase.wnd.
                if (WndBase.GetInstance<WndTeamMap>() != null && data.dwUserID == PlayerInfo.m_dwGameID)//未知状况
                {
                    WndBase.wnd.OnButtonExit(null);
                }
                if (!mIsBattle)//战斗后返回后，会收到队友的RoomInfo
                    MasterWnd.UpdateDisplay<WndTeamRoom>(user);
                break;
        }

        // Only the update about the local player ends the pending request. Updates caused by
        // teammates leave mRoomState unchanged.
        if (data.dwUserID == PlayerInfo.m_dwGameID)
        {
            DestroyNetIcon();//关闭菊花
            TeamDuplicateData.mRoomState = TeamRoomEnum.NULL;
        }
    }

    void AddInfo(CMD_Net_Mes nm)
    {
        // Any answer to a join request clears the pending state, so the next RoomInfo is not
        // handled as a JOIN.
        TeamDuplicateData.mRoomState = TeamRoomEnum.NULL;
        CMD_G_TeamDuplicateAddInfo data = Converter.Bytes2Struct<CMD_G_TeamDuplicateAddInfo>(nm.byteData);
        Debug.LogError("加入房间错误，错误码=" + (ENUM_TeamDuplicate)data.iAddInfo);
        switch ((ENUM_TeamDuplicate)data.iAddInfo)
        {
            case ENUM_TeamDuplicate.TEAMDUPLICATE_ADD_NOFREE://已在房间
                Toast.Show("已在房间");
                break;
            case ENUM_TeamDuplicate.TEAMDUPLICATE_FASTADD_NOFREE://快速加入没有可用的房间
                Toast.Show("搜索不到合适的房间，加入失败");
                break;
            default:
            Toast.Show("加入房间失败");
                break;
        }
    }

    void PostionInfo(CMD_Net_Mes nm)
    {
        // Clears the pending POSITION state. Otherwise the next RoomInfo would take the POSITION
        // branch.
        TeamDuplicateData.mRoomState = TeamRoomEnum.NULL;
        CMD_G_TeamDuplicatePosInfo data = Converter.Bytes2Struct<CMD_G_TeamDuplicatePosInfo>(nm.byteData);
        Debug.LogError("阵位调整出错， 错误码=" + data.iChangeInfo);
        ENUM_TeamDuplicate type = (ENUM_TeamDuplicate)data.iChangeInfo;
        switch (type)
        {
            case ENUM_TeamDuplicate.TEAMDUPLICATE_CHANGEPOS_FAIL://换位置失败
                Toast.Show("换阵位失败");
                break;
        }
    }

    /// <summary>
    /// SetReady in TeamRoomData toggles the seat between ready and free, so each message flips that
    /// user's state. The seat display is then refreshed by its order (0 to 2). If the dragged
    /// temporary unit belongs to this user, ReadyInit is skipped.
    /// </summary>
    void ReadyInfo(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateReady data = Converter.Bytes2Struct<CMD_G_TeamDuplicateReady>(nm.byteData);
        // When the local player is the one who changed state, the waiting icon is hidden and the
        // own ready button is rebuilt first.
        if (data.dwUserID == PlayerInfo.m_dwGameID)
        {
            DestroyNetIcon();//刷新后无连接问题
            MasterWnd.GetInstance<WndTeamRoom>().SetReady();
            MasterWnd.GetInstance<WndTeamRoom>().ButtonInit();
        }
        TeamDuplicateData.mTeamRoomData.SetReady(data.dwUserID);
        int order = TeamDuplicateData.mTeamRoomData.GetPositionOrder(data.dwUserID);
        MasterWnd.GetInstance<WndTeamRoom>().mUserInfoList[order].SetReady(order);
        MasterWnd.GetInstance<WndTeamRoom>().onStateChange();
        if (Unit.goTemp!=null)
        {
            TeamUser tu = Unit.goTemp.GetComponentInChildren<TeamUser>();
            if (tu!=null)
            {
                if(tu.Data.dwUserID == data.dwUserID)
                    return;
            }
        }
        MasterWnd.GetInstance<WndTeamRoom>().mUserInfoList[order].ReadyInit();
    }

    void BeginInfo(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateBeginInfo data = Converter.Bytes2Struct<CMD_G_TeamDuplicateBeginInfo>(nm.byteData);
        // An empty prefix means the toast refers to the local player. For anyone else the seat
        // name from the room data is prefixed.
        string name = string.Empty;
        if (data.dwDstID == PlayerInfo.m_dwGameID)
            name = string.Empty;
        else
            name = "玩家" + TeamDuplicateData.mTeamRoomData.GetUserName(data.dwDstID);
        Debug.LogError(data.dwDstID + "------");
        switch (  (ENUM_TeamDuplicate)data.iBeginInfo)
        {
            case ENUM_TeamDuplicate.TEAMDUPLICATE_BEGIN_SCENE://地图尚未开放
                Toast.Show(name + "场景未开启");
                break;
            case ENUM_TeamDuplicate.TEAMDUPLICATE_BEGIN_STAMINA://体力不足
                Toast.Show(name + "体力不足");
                break;
            case ENUM_TeamDuplicate.TEAMDUPLICATE_BEGIN_STATUS://尚未准备
                Toast.Show(name + "未准备");
                break;
        }

    }

    void RoomChangeInfo(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateChangeInfo data = Converter.Bytes2Struct<CMD_G_TeamDuplicateChangeInfo>(nm.byteData);
        string name = string.Empty;
        if (data.dwDstUserID != PlayerInfo.m_dwGameID)
            name = "玩家" + TeamDuplicateData.mTeamRoomData.GetUserName(data.dwDstUserID);
        Toast.Show(name + "尚未开启该地图");
    }

    /// <summary>
    /// Does nothing unless MainUI.GetFunc reports the TeamDuplicate function as available.
    /// </summary>
    void InviteInfo(CMD_Net_Mes nm)
    {
        if (!MainUI.GetFunc(MainUI.FUNC.TeamDuplicate))
            return;
        CMD_G_TeamDuplicateInvitePlayer data = Converter.Bytes2Struct<CMD_G_TeamDuplicateInvitePlayer>(nm.byteData);
        // If the sender is the local player, the message is the result of their own invite.
        // Otherwise the local player has received an invite.
        if (data.dwUserID == PlayerInfo.m_dwGameID)
        {
            switch ((ENUM_TeamDuplicate)data.iType)
            {
                case ENUM_TeamDuplicate.TEAMDUPLICATE_INVAIT_SUC://邀请成功
                    DestroyNetIcon();
                    WndBase.UpdateDisplay<WndInvite>(data.dwFirendID);
                    break;
                case ENUM_TeamDuplicate.TEAMDUPLICATE_INVAIT_FAIL://邀请失败
                    DestroyNetIcon();
                    Toast.Show("邀请失败");
                    break;
            }
        }
        else
        {
            //被邀请
            mInviteState = 1;
            // The invite is stored even when no box can be shown yet. During battle, or while the
            // room window or ClanRelicFight is open, MessageBoxInvite is skipped here, and
            // mInviteState remains 1.
            mInvitePlayer = data;
            if (!mIsBattle)
                if (MasterWnd.GetInstance<WndTeamRoom>() == null && MasterWnd.GetInstance<ClanRelicFight>() == null)
                    MessageBoxInvite();
        }
    }

    /// <summary>
    /// Static so the invite box can be reopened from outside this handler, using the stored
    /// mInvitePlayer. State 2 tells LeaveInfo that the player is switching to the invited room.
    /// </summary>
    public static void MessageBoxInvite()
    {
        mInviteState = 2;
        string name = ChatMessage.GetUserName(mInvitePlayer.dwUserID);
        G_TeamDuplicate scene = new G_TeamDuplicate();
        ScriptInfo.GetTeamDuplicate(mInvitePlayer.iSceneID, mInvitePlayer.iDifficulty, ref scene);
        string sceneName = ChatInput.BytesToString(scene.cSceneName);
        MessageBox.Show(MessageBox.MB.F_CONFIRM, name + "邀请您打" + sceneName + "副本", mGo, "RespondInvite", null, mGo, "RefuseInvite");
    }

    /// <summary>
    /// Outside the room window, in Town, the social and current windows are closed and the join
    /// request is sent at once. Outside Town, the state becomes 3 and Town is loaded. Inside a
    /// room, only an exit request is sent. The join then happens in LeaveInfo when the server
    /// confirms the exit while mInviteState is 2.
    /// </summary>
    void RespondInvite()
    {
        if (TeamDuplicateData.mWindowState != TeamWindowEnum.Room)
        {
            if (Loading.NextLevelName == "Town")
            {
                SocialWnd.Destroy();
                if(WndBase.wnd!=null)
                    WndBase.wnd.OnButtonExit(null);
                TeamRoomList.SendAddRoomMessage(mInvitePlayer.iRoomID);
                mInviteState = 0;
                return;
            }
            else
            {
                mInviteState = 3;
                Loading.LoadLevel("Town");                
            }
        }
        else
        {
            WndTeamRoom.SendMessageExitRoom();//退出房间--发送消息
        }
    }

    void RefuseInvite()
    {
        mInviteState = 0;
    }

    void InviteRefuse(CMD_Net_Mes nm)	//被邀请方拒绝
    {
        CMD_G_TeamDuplicateRefuse data = Converter.Bytes2Struct<CMD_G_TeamDuplicateRefuse>(nm.byteData);
        string name = ChatMessage.GetUserName(data.dwUserID);
        Toast.Show(name + "拒绝了您的副本邀请");
    }

    /// <summary>
    /// dwUserID is the player who triggered the leave, and dwDstID is the player who left. The
    /// local player's own quick exit is consumed here and ends processing.
    /// </summary>
    void LeaveInfo(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateLeave data = Converter.Bytes2Struct<CMD_G_TeamDuplicateLeave>(nm.byteData);
        if (data.dwUserID == PlayerInfo.m_dwGameID)//自己主动发送或被踢--说明处于阵位房间中
        {
            DestroyNetIcon();
            if (WndTeamRoom.mIsQuickExit)//点击快速退出
            {
                WndTeamRoom.mIsQuickExit = false;
                return;
            }
        }

        // When the local player is the one removed and the room window is open, the room data is
        // reset and the main team window is opened. A pending invite (state 2) then joins the
        // invited room. A removal triggered by someone else sets mIsMessageBox, so RoomListInfo
        // shows the kicked notice.
        if (data.dwDstID == PlayerInfo.m_dwGameID)
        {
            if (MasterWnd.GetInstance<WndTeamRoom>() != null)
            {
                TeamDuplicateData.mTeamRoomData = new TeamRoomData();//自己--如果正在阵位中重置
                TeamDuplicateData.mTeamRoomData.mRoomInfo = new CMD_G_TeamDuplicateRoomInfo();

                if (mInviteState == 2)
                {
                    MasterWnd.Create("TeamDuplicate/WndTeamDuplicate");//主动回主界面
                    TeamRoomList.SendAddRoomMessage(mInvitePlayer.iRoomID);
                    mInviteState = 0;
                    return;
                }

                MasterWnd.Create("TeamDuplicate/WndTeamDuplicate");//主动回主界面
                if (data.dwUserID != PlayerInfo.m_dwGameID)//主动离开时不收Toast
                    mIsMessageBox = true;
            }
            else
            {
                // Without the room window, a removal by someone else still queues the kicked
                // notice and sets mReopen to 2.
                if (data.dwUserID != PlayerInfo.m_dwGameID)//玩家主动放弃时，会收到不在游戏中的消息
                {
                    mIsMessageBox = true;
                    mReopen = 2;
                }
            }
        }
        else
        {
            // Another player left, so only their seat is cleared and the room window is redrawn.
            TeamDuplicateData.mTeamRoomData.ClearUserData(data.dwDstID);
            MasterWnd.UpdateDisplay<WndTeamRoom>(null);
        }
    }

    /// <summary>
    /// One-shot flag set in LeaveInfo when the local player was removed by someone else. The next
    /// room list message shows the kicked box and clears it.
    /// </summary>
    private bool mIsMessageBox;
    void RoomListInfo(CMD_Net_Mes nm)
    {
        // Sets the refresh countdown state, then parses the list. The kicked notice comes after
        // the list is drawn.
        RefreshRoomList.mState = RefreshRoomState.CountTime;
        RefreshRoomInfo(nm);
        if (mIsMessageBox)
        {
            mIsMessageBox = false;
            MessageBox.Show(MessageBox.MB.OK, "您已被踢出房间");//被踢出要消息框
        }
    }

    /// <summary>
    /// The payload is a CMD_G_TeamDuplicateEnterRoom header, then iSceneLen bytes of scene structs,
    /// then iRoomLen bytes of room structs. For example, with a 16-byte header and iSceneLen 40,
    /// scenes occupy bytes 16 to 55 and rooms start at byte 56.
    /// </summary>
    void RefreshRoomInfo(CMD_Net_Mes nm)
    {
        int structLen = Marshal.SizeOf(typeof(CMD_G_TeamDuplicateEnterRoom));
        if (nm.byteData == null || nm.byteData.Length < structLen)
        {
            Debug.LogError("消息长度不一致");
            return;
        }
        // The header is copied into unmanaged memory so PtrToStructure can read it with its
        // marshalled layout. The memory is freed right after.
        System.IntPtr structPtr = Marshal.AllocHGlobal(structLen);
        Marshal.Copy(nm.byteData, 0, structPtr, structLen);
        CMD_G_TeamDuplicateEnterRoom firstStruct = (CMD_G_TeamDuplicateEnterRoom)Marshal.PtrToStructure(structPtr, typeof(CMD_G_TeamDuplicateEnterRoom));
        Marshal.FreeHGlobal(structPtr);//释放
        CMD_G_TeamDuplicateScene[] sceneList = UnpackTeamDuplicateSceneToStructs(nm.byteData, structLen, firstStruct.iSceneLen);//场景信息
        // The cached scenes and rooms are replaced only when unpacking succeeds. On a length
        // mismatch, the previous lists stay in place.
        if (sceneList != null)
        {
            TeamDuplicateData.mScenesInfo.Clear();
            foreach (CMD_G_TeamDuplicateScene s in sceneList)
            {
                TeamDuplicateSceneData sd = new TeamDuplicateSceneData();
                sd.mSceneInfo = s;
                if (!TeamDuplicateData.mScenesInfo.ContainsKey(s.iSceneID))
                    TeamDuplicateData.mScenesInfo.Add(s.iSceneID, sd);
                else
                    TeamDuplicateData.mScenesInfo[s.iSceneID] = sd;
            }
        }
        CMD_G_TeamDuplicateRoom[] roomList = UnpackDataToStructs<CMD_G_TeamDuplicateRoom>(nm.byteData, structLen + firstStruct.iSceneLen, firstStruct.iRoomLen);
        if (roomList != null)
        {
            TeamDuplicateData.mRoomList.Clear();
            foreach (CMD_G_TeamDuplicateRoom r in roomList)
            {
                if (!TeamDuplicateData.mScenesInfo.ContainsKey(r.iRoomID))
                    TeamDuplicateData.mRoomList.Add(r.iRoomID, r);
                else
                    TeamDuplicateData.mRoomList[r.iRoomID] = r;
            }
        }
        MasterWnd.UpdateDisplay<WndTeamDuplicate>(null);
    }

    /** 二进制数据转结构体 */
    public static CMD_G_TeamDuplicateScene[] UnpackTeamDuplicateSceneToStructs(byte[] data, int offset, int len)
    {
        int structLen = Marshal.SizeOf(typeof(CMD_G_TeamDuplicateScene));
        if ((len % structLen) != 0 || !IsRangeInBuffer(data, offset, len))
        {
            Debug.LogError("消息长度不一致");
            return null;
        }
        CMD_G_TeamDuplicateScene[] list = new CMD_G_TeamDuplicateScene[len / structLen];
        byte[] byListData = new byte[len];
        System.Array.Copy(data, offset, byListData, 0, len);
        list = StructTool.StructsFromBytes<CMD_G_TeamDuplicateScene>(byListData, 0);
        return list;
    }
    /// <summary>
    /// Slices len bytes from offset and converts them into an array of T. len must be an exact
    /// multiple of the marshalled size: for example, 60 bytes of 20-byte structs give 3 items,
    /// while 50 bytes returns null. A range outside the buffer also returns null.
    /// </summary>
    public static T[] UnpackDataToStructs<T>(byte[] data, int offset, int len) where T : struct
    {
        int structLen = Marshal.SizeOf(typeof(T));
        if ((len % structLen) != 0 || !IsRangeInBuffer(data, offset, len))
        {
            Debug.LogError("消息长度不一致");
            return null;
        }
        T[] list = new T[len / structLen];
        byte[] byListData = new byte[len];
        System.Array.Copy(data, offset, byListData, 0, len);
        list = StructTool.StructsFromBytes<T>(byListData, 0);
        return list;
    }

    /// <summary>
    /// The sum is computed as a long, so a huge offset plus len cannot wrap to a negative int and
    /// pass the check. For example, offset int.MaxValue plus len 1 is correctly rejected.
    /// </summary>
    private static bool IsRangeInBuffer(byte[] data, int offset, int len)
    {
        if (data == null || offset < 0 || len < 0)
            return false;
        return (long)offset + len <= data.Length;
    }

    void DataError(CMD_Net_Mes nm)
    {
        Toast.Show("数据错误");
    }

    void AutoMatch(CMD_Net_Mes nm)
    {
    }

    void AutoMatchFail(CMD_Net_Mes nm)
    {
        Toast.Show("匹配不到合适的玩家");
    }
    /// <summary>
    /// Reads the master data, replaces the fight count with the server value and writes it back
    /// through SetMasterInfo.
    /// </summary>
    void FightingTimesUpdate(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateUpdata data = Converter.Bytes2Struct<CMD_G_TeamDuplicateUpdata>(nm.byteData);
        CMD_G_MasterData md = TownMain.GetMasterInfo();
        md.iTeamDuplicateFightingTimes = data.iFightingTimes;
        TownMain.SetMasterInfo(md);
    }
    void FightingInfo(CMD_Net_Mes nm)
    {
        // The flag and mReopen value are set before LoadBattle, so room and invite messages that
        // arrive during the battle are suppressed.
        mIsBattle = true;
        BattleMultiplayer.SetTeamPVE(nm);
        mReopen = 1;//副本战斗
        DuplicateMessage.LoadBattle();
        //记录战斗场次
        if (BattleMain.m_iFinalWinner == 2)
        {
            CMD_G_MasterData md = TownMain.GetMasterInfo();
            md.iTeamDuplicateFightingTimes++;
            TownMain.SetMasterInfo(md);
        }
    }

    private void FightingReward(CMD_Net_Mes nm)
    {
        BattleMultiplayer.SetTeamReward(nm);
    }

    #endregion
    #endregion

    void DestroyNetIcon()
    {
        NetWaiting.Hide();
    }

}
