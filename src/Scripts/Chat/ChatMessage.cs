/*
 * Receives game-server packets for chat and for in-game event notices, decodes their bytes and
 * sends the results to the chat channels, the town chat strip, notice banners and toasts; it also
 * builds outgoing chat packets. Each handler is stored in MesParser under its main and sub command
 * packed into one long, and HandleNetMsg rebuilds that key from an incoming packet to find the
 * handler. Registration runs in Start for the first instance only and again after every scene
 * load, and OnDestroy unregisters everything. The static helpers serve both these handlers and
 * outside callers. A static nickname-to-ID map, filled from received chat, lets private messages
 * be addressed by nickname.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using System.Text;

public class ChatMessage : GameMsgHandler
{
    /// <summary>
    /// Signature shared by every packet handler stored in MesParser.
    /// </summary>
    private delegate void ReceiveMsg(CMD_Net_Mes nm);
    /// <summary>
    /// Maps the combined key (main &lt;&lt; 32) + sub, boxed as a long, to a ReceiveMsg handler
    /// boxed as object. HandleNetMsg and ClearMessage both rely on the key being a boxed long,
    /// because they unbox it or compare it against a long built the same way.
    /// </summary>
    private Dictionary<ValueType, object> MesParser = new Dictionary<ValueType, object>();

    /// <summary>
    /// Static, so it spans all instances: it is true while one instance already owns the
    /// registrations.
    /// </summary>
    private static bool m_bLoaded = false;

    /// <summary>
    /// Maps a nickname string to a boxed uint user ID. The first ID seen for a name is kept.
    /// GetUserID and GetUserName unbox the value as uint, so only uint values may be stored here.
    /// </summary>
    private static Dictionary<object, ValueType> userInfo = new Dictionary<object, ValueType>();
    /// <summary>
    /// False while a TurntablePanel window exists. The reward tips pass this as the flag to
    /// SetStringToSystem, so during that window their lines reach the chat channel but not the town
    /// chat strip.
    /// </summary>
    public static bool IsUpdateTownChat
    {
        get
        {
            TurntablePanel win = MasterWnd.GetInstance<TurntablePanel>();
            if (win != null)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Only the first instance survives scene changes and registers handlers. Any later instance
    /// destroys its own GameObject, so handlers are never registered twice for one packet.
    /// </summary>
    void Start()
    {
        if (!m_bLoaded)
        {
            DontDestroyOnLoad(this);
            m_bLoaded = true;
            RegisterMsg();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Registers the handlers again after each scene load. RegisterMsg clears the old set first, so
    /// the repeated Add calls do not hit keys that already exist.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        Debug.Log("切换加载：注册消息, level = " + level);
        RegisterMsg();
    }

    /// <summary>
    /// Unregisters every network event this instance added, so no handler remains bound to a
    /// destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        ClearMessage();
    }

    /// <summary>
    /// Resets only the static flag. This allows the next instance's Start to register, but it does
    /// not unregister anything itself.
    /// </summary>
    public static void Destroy()
    {
        m_bLoaded = false;
    }

    void Update()
    {
    
    }

    /// <summary>
    /// Registers the pair with the base handler and stores the parser under (main &lt;&lt; 32) +
    /// sub. Dictionary.Add throws on a key that already exists, which is why RegisterMsg clears
    /// before it adds. Two sub commands may share one handler, as the team agree and accept entries
    /// do.
    /// </summary>
    void Regist(CMD_GAME main, CMD_GAME sub, ReceiveMsg parser)
    {
        RegisterNetEvent(main, sub);
        // Example: main 3, sub 7 gives the key 3 * 2^32 + 7; ClearMessage splits it back into 3
        // and 7.
        MesParser.Add((((long)main << 32) + (long)sub), parser);
    }

    /// <summary>
    /// Reverses each key into its main and sub parts, unregisters that pair from the base handler,
    /// then empties the table.
    /// </summary>
    void ClearMessage()
    {
        foreach (KeyValuePair<ValueType, object> pair in MesParser)
        {
            // The high 32 bits hold the main command.
            long main = (long)pair.Key >> 32;
            // The low 32 bits hold the sub command.
            long sub = (long)pair.Key & 0X00000000FFFFFFFF;
            UnregisterNetEvent((CMD_GAME)main, (CMD_GAME)sub);
        }
        MesParser.Clear();
    }

    /// <summary>
    /// Chat packets and event-tip packets are the two groups registered here. Each group maps one
    /// server command pair to one decoding handler below.
    /// </summary>
    void RegisterMsg()
    {
        //先清空旧的
        ClearMessage();

        #region 聊天
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_PRIVATE_CHAT, ChatNormalPrivateInfo);
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_WORLD_CHAT, ChatNormalWorldInfo);

        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_GM_MESSAGE, ChatGMInfo);
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_BROADCAST_CHAT, ChatBroadcastInfo);
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_SERVER_MESSAGE, ChatSystemInfo);
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_PRIVATE_CHAT_FAIL, ChatPrivateError);
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_FIGHTTEAM_CHAT, ChatFightTeamInfo);

        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_GMPRIVATE_CHAT, ChatGMPrivateInfo);
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_GMWORLD_CHAT, ChatGMWorldInfo);

        #endregion
        #region 提示
        Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_UPGRADE_SUC, UserTipsMasterUpgrade);
        Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_RANK_UPGRADE_SUC, UserTipsMasterRankUpgrade);
        Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_UPDATA_ARMY_INFO, UserTipsArmyUpgrade);
        //建筑
        Regist(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_CIVILUPGRADE_SUC, UserTipsCivilUpgrade);
        //任务
        Regist(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_RECEIVE, UserTipsTaskReceive);
        //物品
        Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_USE_ITEM_BUFF, UserTipsItemBuff);
        //技能
        Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_LEARN_SKILL_SUC, UserTipsSkillReceive);
        //黑市
        Regist(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_REFRESH_BLACK, UserTipsBlackMarketRefresh);
        //VIP
        Regist(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_RENEWALS_SUC, UserTipsVipRenewals);
        Regist(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_INFO, UserTipsVipInfo);
        //战队
        Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_CREATE_SUC, UserTipsFightTeamCreateSuc);      
        Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_BASE, UserTipsFightTeamBase);
        Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_AGREE, UserTipsFightTeamAgree);
        Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT_S, UserTipsFightTeamAgree);
        Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_ADD, UserTipsFightTeamMemberAdd);
        //祭祀
        Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_STATUS_UPDATE, SacrificeStatusUpdate);
        Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_COUNT_UPDATE, SacrificeVipStatusUpdate);        
        #endregion
    }

    /// <summary>
    /// Packets whose key has no registered parser are ignored without error.
    /// </summary>
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Must combine main and sub exactly as Regist does, or the lookup misses every time.
        long key = (((long)netData.dwMainID << 32) + (long)netData.dwSubID);
        if (MesParser.ContainsKey(key))
        {
            ((ReceiveMsg)MesParser[key])(netData);
        }
    }

    #region 信息收集
    /// <summary>
    /// Records the nickname-to-ID pair only when the name is new. A later packet carrying the same
    /// name with another ID does not replace the stored one.
    /// </summary>
    public static void CollectUserInfo(string name, uint ID)
    {
        if (!userInfo.ContainsKey(name))
        {
            userInfo.Add(name, ID);
        }
    }

    /// <summary>
    /// A plain private message, shown without extra color.
    /// </summary>
    void ChatNormalPrivateInfo(CMD_Net_Mes nm)
    {
        ChatPrivateInfo(nm);
    }

    /// <summary>
    /// A GM private message, tinted with the blue color tag and flagged as GM.
    /// </summary>
    void ChatGMPrivateInfo(CMD_Net_Mes nm)
    {
        ChatPrivateInfo(nm, "[2471C8]", true);
    }

    /// <summary>
    /// Decodes the private chat layout in order: a 4-byte sender ID, a 32-byte sender nickname, a
    /// 4-byte target ID, a 32-byte target nickname, then the text from offset 72 up to dwDataSize.
    /// For example, a dwDataSize of 80 leaves 8 bytes of text. This matches the layout that
    /// ChatSendMessage builds for SUB_G_PRIVATE_CHAT.
    /// </summary>
    void ChatPrivateInfo(CMD_Net_Mes nm, string txtColor = null, bool isGM = false)
    {
        CMD_G_PrivateChat privateChat = new CMD_G_PrivateChat();

        int startIndex = 0;

        // Each Unpack call returns the width it consumed, so startIndex always points at the next
        // field.
        startIndex += UnpackuInt(nm.byteData, startIndex, ref privateChat.dwUserID);
        startIndex += UnpackBytes(nm.byteData, startIndex, ref privateChat.cUserNickName, 32);
        startIndex += UnpackuInt(nm.byteData, startIndex, ref privateChat.dwAimID);
        startIndex += UnpackBytes(nm.byteData, startIndex, ref privateChat.cAimNickName, 32);

        // The text length is whatever remains of the declared payload size after the 72 header
        // bytes.
        startIndex += UnpackBytes(nm.byteData, startIndex, ref privateChat.cChat, (int)(nm.dwDataSize - startIndex));

        //聊天内容，请从下面的字段获取   privateChat.cChat

        string name = privateChat.cUserNickName;
        uint id = privateChat.dwUserID;
        string str = privateChat.cChat;

        // If a color is given, it opens before the text and "[-]" closes it after, so the tint
        // does not spread to the following chat.
        if (txtColor != null)
        {
            str = txtColor + str + "[-]";
        }

        Debug.Log("收到私聊聊天，name:" + name + ", ID = " + id);

        // Private entries pass the sender name and ID in the later argument pair, and world and
        // team entries use the earlier pair. The following lines treat the last entry of
        // ChatInput.wholeChat as the one ChatWholeInfo just built, so nothing may add to that list
        // between these calls.
        ChatInput.ChatWholeInfo(ChatChannelType.PRIVATE, str, null, 0, name, id, true, isGM);
        ChatInput.AddChatTxtToChannel((WholeChat)ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
        TownChat.UpdateTownChat(((WholeChat)ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]).chatTxt);

        // Storing the sender here is what later lets GetUserID resolve this nickname when the
        // player replies.
        CollectUserInfo(name, id);
        ChatRemind.UpdateRemindIcon(3, true);
        ButtonChat.SetRemind();

    }

    /// <summary>
    /// The payload is not read; any failure packet shows the same forced toast.
    /// </summary>
    void ChatPrivateError(CMD_Net_Mes nm)
    {
        Toast.ShowForce("私聊对象不存在或不在线", null, "DynamicPrefabs/UIToast/Toast");
    }


    /// <summary>
    /// A plain world message, shown without extra color.
    /// </summary>
    void ChatNormalWorldInfo(CMD_Net_Mes nm)
    {
        ChatWorldInfo(nm);
    }

    /// <summary>
    /// A GM world message, tinted blue and flagged as GM.
    /// </summary>
    void ChatGMWorldInfo(CMD_Net_Mes nm)
    {
        ChatWorldInfo(nm, "[2471C8]", true);
    }

    /// <summary>
    /// Uses the shorter world layout: a 4-byte sender ID, a 32-byte nickname, then the text from
    /// offset 36 up to dwDataSize.
    /// </summary>
    void ChatWorldInfo(CMD_Net_Mes nm, string txtColor = null, bool isGM = false)
    {
        Debug.Log("收到世界聊天");
        CMD_G_WorldChat worldChat = new CMD_G_WorldChat();

        int startIndex = 0;

        startIndex += UnpackuInt(nm.byteData, startIndex, ref worldChat.dwUserID);
        startIndex += UnpackBytes(nm.byteData, startIndex, ref worldChat.cUserNickName, 32);

        startIndex += UnpackBytes(nm.byteData, startIndex, ref worldChat.cChat, (int)(nm.dwDataSize - startIndex));

        //聊天内容，请从下面的字段获取   worldChat.cChat

        string name = worldChat.cUserNickName;
        string str = worldChat.cChat;

        if (txtColor != null)
        {
            str = txtColor + str + "[-]";
        }

        // As with private chat, this relies on the next two lines reading the entry just appended
        // to ChatInput.wholeChat.
        ChatInput.ChatWholeInfo(ChatChannelType.WORLD, str, name, worldChat.dwUserID, null, 0, false, isGM);
        ChatInput.AddChatTxtToChannel((WholeChat)ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);

        TownChat.UpdateTownChat(((WholeChat)ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]).chatTxt);

        CollectUserInfo(name, worldChat.dwUserID);
        ButtonChat.SetRemind();
    }

    /// <summary>
    /// Team chat has the same wire layout as world chat, so it decodes into a CMD_G_WorldChat. It
    /// differs in the channel used, in the formatting sent to town chat and in the remind icon it
    /// updates.
    /// </summary>
    void ChatFightTeamInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到战队聊天");
        CMD_G_WorldChat worldChat = new CMD_G_WorldChat();

        int startIndex = 0;

        startIndex += UnpackuInt(nm.byteData, startIndex, ref worldChat.dwUserID);
        startIndex += UnpackBytes(nm.byteData, startIndex, ref worldChat.cUserNickName, 32);

        startIndex += UnpackBytes(nm.byteData, startIndex, ref worldChat.cChat, (int)(nm.dwDataSize - startIndex));

        //聊天内容，请从下面的字段获取   worldChat.cChat

        string name = worldChat.cUserNickName;
        string str = worldChat.cChat;
         
		ChatInput.ChatWholeInfo(ChatChannelType.TEAM, str, name, worldChat.dwUserID, null, 0, false, false);
        ChatInput.AddChatTxtToChannel((WholeChat)ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);

        // Town chat gets text formatted by GetChatTeamTxt from the raw message, not the stored
        // entry's chatTxt.
        TownChat.UpdateTownChat(ChatInput.GetChatTeamTxt(str,name,worldChat.dwUserID, false));

        CollectUserInfo(name, worldChat.dwUserID);
        ChatRemind.UpdateRemindIcon(4, true);
        ButtonChat.SetRemind();
    }

    /// <summary>
    /// The whole payload is converted as one CMD_G_GMMessage struct. Its text is keyword-parsed,
    /// wrapped in red and sent as a notice with priority 0 and iTime 2.
    /// </summary>
    void ChatGMInfo(CMD_Net_Mes nm)
    {
        CMD_G_GMMessage SystemChat = Converter.Bytes2Struct<CMD_G_GMMessage>(nm.byteData);

        //聊天内容，请从下面的字段获取   SystemChat.cGMMes

        string str = SystemChat.cGMMes;
        BroadSystemMsg("[FF0000]" + ChatBroadcast.ParseTxt(str) + "[-]", 0, 2);
    }

    /// <summary>
    /// The broadcast layout is two Int32 values at offsets 0 and 4 (logged as priority and time),
    /// then text from offset 8 up to dwDataSize. For example, a dwDataSize of 20 leaves 12 text
    /// bytes. Each Int32 is copied through unmanaged memory and read with PtrToStructure, so it is
    /// read in the platform's native byte order.
    /// </summary>
    void ChatBroadcastInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到广播消息");
        #region 
        int size1 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Int32));
        IntPtr intPtr1 = System.Runtime.InteropServices.Marshal.AllocHGlobal(size1);
        System.Runtime.InteropServices.Marshal.Copy(nm.byteData, 0, intPtr1, size1);
        Int32 num1 = (Int32)System.Runtime.InteropServices.Marshal.PtrToStructure(intPtr1, typeof(Int32));
        // Each temporary buffer is freed right after it is read.
        System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtr1);

        int size2 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Int32));
        IntPtr intPtr2 = System.Runtime.InteropServices.Marshal.AllocHGlobal(size2);
        System.Runtime.InteropServices.Marshal.Copy(nm.byteData, size1, intPtr2, size2);
        Int32 num2 = (Int32)System.Runtime.InteropServices.Marshal.PtrToStructure(intPtr2, typeof(Int32));
        System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtr2);

        Debug.Log("公告：优先级=" + num1 + ",时间=" + num2);

        // The text starts right after the two integers, at offset 8.
        int index = size1 + size2;

        byte[] data = new byte[nm.dwDataSize - index];
        Array.Copy(nm.byteData, index, data, 0, nm.dwDataSize - index);

        // BytesToString stops at the first NUL byte, so padding after the text is dropped.
        string str = BytesToString(data);
        #endregion
        str = ChatBroadcast.ParseTxt(str);
        // The first Int32 becomes the priority and the second becomes the insertTime argument,
        // with iTime fixed at 1.
        BroadSystemMsg(str, num1, 1, num2);

    }

    /// <summary>
    /// Every notice banner from this class goes through here. The defaults are priority 0, iTime 1
    /// and insertTime 0.
    /// </summary>
    public static void BroadSystemMsg(string strTxt, int priority = 0, int iTime = 1, int insertTime = 0)
    {
        NoticeShow.SetNoticeEx(strTxt, priority, iTime, insertTime);
    }

    /// <summary>
    /// Uses the same struct as GM messages, but the text goes to the system chat channel instead of
    /// a notice banner.
    /// </summary>
    void ChatSystemInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到系统消息");
        CMD_G_GMMessage SystemChat = Converter.Bytes2Struct<CMD_G_GMMessage>(nm.byteData);

        //聊天内容，请从下面的字段获取   SystemChat.cGMMes
        
        string str = SystemChat.cGMMes;

        ChatInput.ChatWholeInfo(ChatChannelType.SYSTEM, str, null, 0, null, 0, false, false);
        ChatInput.AddChatTxtToChannel((WholeChat)ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);

        TownChat.UpdateTownChat(ChatInput.GetChatSystemTxt(str));
    }
    #endregion

    #region 提示
    //主公
    void UserTipsMasterUpgrade(CMD_Net_Mes nm)
    {
        // Posts the new level to the system channel. It also sets DuplicateScenario.isUpdate to 2
        // when the scene being loaded is named DuplicateScenario.
        CMD_G_LevelUpgradeSuc levelUpgradeSuc = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);
        string str = "您的等级达提升到" + levelUpgradeSuc.iLevel + "级!";
        SetStringToSystem(str);
        if (Loading.NextLevelName == "DuplicateScenario")
        {
            DuplicateScenario.isUpdate = 2;
        }
    }

    void UserTipsMasterRankUpgrade(CMD_Net_Mes nm)
    {
        // The rank packet reuses the level-upgrade struct, and its iLevel is used as the rank key
        // for the title lookup.
        CMD_G_LevelUpgradeSuc levelUpgradeSuc = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);

        G_RankStatus g_RankStatus = new G_RankStatus();
        ScriptInfo.GetRankStatus(levelUpgradeSuc.iLevel, ref g_RankStatus);
        string str = "您获得了新的称号：" + ChatInput.BytesToString(g_RankStatus.strName) + "!";

        SetStringToSystem(str);
    }

    //军队
    void UserTipsArmyUpgrade(CMD_Net_Mes nm)
    {
        // Looks up the army record for the old ID first, because both message forms begin with the
        // old army's name.
        CMD_G_UpdataArmyInfo updataArmyInfo = Converter.Bytes2Struct<CMD_G_UpdataArmyInfo>(nm.byteData);

        G_Army g_Army = new G_Army();
        ScriptInfo.GetArmyBase(updataArmyInfo.iOldArmyID, ref g_Army);
        string str = string.Empty;

        // The same ID before and after means only the grade rose. A different ID means the unit
        // advanced into another army type, so the new type's name is looked up as well.
        if (updataArmyInfo.iOldArmyID == updataArmyInfo.Armyinfo.iArmyID) //普通升级
        {
            str = BytesToString(g_Army.cArmyName) + "等级达到" + updataArmyInfo.Armyinfo.iArmyGrade + "!";
        }
        else //进阶
        {
            G_Army newArmy = new G_Army();
            ScriptInfo.GetArmyBase(updataArmyInfo.Armyinfo.iArmyID, ref newArmy);
            str = BytesToString(g_Army.cArmyName) + "进阶" + BytesToString(newArmy.cArmyName) + "成功!";
        }
        SetStringToSystem(str);
    }

    /// <summary>
    /// Called from outside this class. It posts a system line whose keyword link opens the barracks
    /// window.
    /// </summary>
    public static void UserTipsNewArmy()
    {
        string str = "您的" + PackKeyword("MainUI", "WndArmyTrain", "兵营", "00FF00") + "解锁了新兵种，赶快去看看吧！";
        SetStringToSystem(str);
    }

    //建筑
    public static void UserTipsBuildingUpgrade(byte[] byteData)
    {
        CMD_G_UpgradeBuildingFinish buildingRst = Converter.Bytes2Struct<CMD_G_UpgradeBuildingFinish>(byteData);

        G_Building buildingBase = new G_Building();
        ScriptInfo.GetBuildingData(buildingRst.iBID, ref buildingBase);

        G_BuildingType go_BuildType = new G_BuildingType();
        ScriptInfo.GetBuildingTypeData(buildingBase.iBT, ref go_BuildType);

        string str = "您的" + ChatInput.BytesToString(go_BuildType.strName) + "达到" + buildingRst.iGrade + "级!";
        SetStringToSystem(str);
    }

    void UserTipsCivilUpgrade(CMD_Net_Mes nm)
    {
        // Civil level packets reuse the level-upgrade struct and report only iLevel.
        CMD_G_LevelUpgradeSuc buildingRst = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);

        string str = "文明等级达到" + buildingRst.iLevel + "!";
        SetStringToSystem(str);
    }

    //任务
    void UserTipsTaskReceive(CMD_Net_Mes nm)
    {
        // The task ID is resolved through the sub-task table to get the task's name.
        CMD_G_TaskRequest TaskReceive = Converter.Bytes2Struct<CMD_G_TaskRequest>(nm.byteData);

        G_TaskSubTask TaskInfo = new G_TaskSubTask();
        ScriptInfo.GetSubTaskInfo(TaskReceive.iTaskID, ref TaskInfo);

        string str = "您接取了任务“" + BytesToString(TaskInfo.cTaskName) + "”!";

        SetStringToSystem(str);
    }

    /// <summary>
    /// Called from outside this class. Unlike UserTipsTaskReceive, it resolves the name through the
    /// task relation table.
    /// </summary>
    public static void UserTipsTaskReward(byte[] bData)
    {
        CMD_G_TaskReward taskRewardSuc = Converter.Bytes2Struct<CMD_G_TaskReward>(bData);

        G_TaskRelation finishedTask = new G_TaskRelation();
        ScriptInfo.GetTaskInfo(taskRewardSuc.iTaskID, ref finishedTask);

        string str = "您完成了任务" + BytesToString(finishedTask.cTaskName) + "!";

        SetStringToSystem(str);
    }

    /// <summary>
    /// Does nothing when addNum is zero or negative. Otherwise it posts an item line with a
    /// clickable keyword, shows a reward toast and then checks bag space.
    /// </summary>
    public static void UserTipsItemReceive(int itemID, int addNum)
    {
        string str = string.Empty;
        G_ItemBase item = new G_ItemBase();
        ScriptInfo.GetItemBase(itemID, ref item);

        if (addNum > 0)
        {
            // Item.ColorValue supplies the opening color tag and the trailing "[-]" closes it. The
            // keyword type "物品" carries the item ID so the link can find the item.
            str = "获得【" + Item.ColorValue(ref item) + PackKeyword("物品", item.iID.ToString(), ChatInput.BytesToString(item.szName), string.Empty) + "[-]】";

            if (addNum > 0)
            {
                str = str + "x" + addNum;
            }
            // The item line follows IsUpdateTownChat, while the bag warnings below always reach
            // town chat.
            SetStringToSystem(str, IsUpdateTownChat);


            Toast.Rewarded(item.iID, addNum);

            // Checks the empty slots after the item is added. Zero slots gives the bag-full
            // message, one to three gives the nearly-full warning, and more than three adds
            // nothing.
            int num = MasterItem.CalcEmptySlot(100);
            if (num == 0)
            {
                str = "您的背包已满，无法放置更多的物品！";
                SetStringToSystem(str);
            }
            else if (num <= 3)
            {
                str = "您的背包空间即将不足，请及时清理，满后将不会再获得奖励物品";
                SetStringToSystem(str);
            }
        }
    }

    //物品
    void UserTipsItemBuff(CMD_Net_Mes nm)
    {
        // The same iID is used to look up both the item's base record and its buff record.
        CMD_G_UserItemBuff userItemBuffInfo = Converter.Bytes2Struct<CMD_G_UserItemBuff>(nm.byteData);

        G_ItemBase g_ItemBase = new G_ItemBase();
        ScriptInfo.GetItemBase(userItemBuffInfo.iID, ref g_ItemBase);

        G_ItemBuff g_ItemBuff = new G_ItemBuff();
        ScriptInfo.GetItemBuff(userItemBuffInfo.iID, ref g_ItemBuff);

        string str = "获得";

        // Only the four attribute slots are read, and slots with a value of zero or less are
        // skipped.
        for (int i = 0; i < 4; i++)
        {
            float value = g_ItemBuff.Attr[i].fValue;
            if (value > 0)
            {
                G_ValueRange valueRange = new G_ValueRange();
                ScriptInfo.GetValueRange(g_ItemBuff.Attr[i].iAID, ref valueRange);

                // Values of 1 or more are shown as flat bonuses and smaller ones as percentages.
                // For example, values {5, 0.25, 0, 0} give "获得<attr>+5 <attr>+25% 效果". If no slot
                // is positive, the text is just "获得效果".
                if (g_ItemBuff.Attr[i].fValue >= 1f)
                {
                    str += (GWord.dictAttrType[g_ItemBuff.Attr[i].iAID] + "+" + g_ItemBuff.Attr[i].fValue + " ");
                }
                else
                {
                    str += (GWord.dictAttrType[g_ItemBuff.Attr[i].iAID] + "+" + (g_ItemBuff.Attr[i].fValue * 100) + "% ");
                }
            }
        }
        str += "效果";

        SetStringToSystem(str);
    }

    //技能
    void UserTipsSkillReceive(CMD_Net_Mes nm)
    {
        // Resolves the skill's name from its ID. The level field decides whether this is a new
        // skill or a level increase.
        CMD_G_LearnSkillSuc skillSuc = Converter.Bytes2Struct<CMD_G_LearnSkillSuc>(nm.byteData);

        G_SkillMain skillInfo = new G_SkillMain();
        ScriptInfo.GetSkillMain(skillSuc.iSkillID, ref skillInfo);
        string str = string.Empty;

        //skillSuc.iSkillLevel为0时表示学会了新技能
        if (skillSuc.iSkillLevel == 0)
        {
            str = "您学会了新技能-" + BytesToString(skillInfo.szName) + "，快去" + PackKeyword("MainUI", "WndSkill", "技能界面", "00FF00") + "查看吧！";
        }
        else
        {
            str = "技能" + BytesToString(skillInfo.szName) + "等级提升到" + skillSuc.iSkillLevel;
        }
        SetStringToSystem(str);
    }

    //黑市
    void UserTipsBlackMarketRefresh(CMD_Net_Mes nm)
    {
        // The payload is not read; every refresh packet posts the same fixed line.
        string str = "黑市内的物品已刷新";

        SetStringToSystem(str);
    }

    //宠物
    public static void UserTipsPetUpgrade(string name, int grade)
    {
        // Called from outside this class with the pet's name and new grade already decoded.
        string str = "宠物" + name + "等级提升到" + grade;

        SetStringToSystem(str);
    }

    public static void UserTipsPetReceive(string name)
    {
        // Called from outside this class when a pet is gained.
        string str = "获得宠物" + name;

        SetStringToSystem(str);
    }

    //VIP
    void UserTipsVipRenewals(CMD_Net_Mes nm)
    {
        // Posts the new VIP grade with a keyword link that opens the VIP time panel.
        CMD_G_VipRenewalSuc vipRenewalSuc = Converter.Bytes2Struct<CMD_G_VipRenewalSuc>(nm.byteData);

        string str = "您新开通了vip" + vipRenewalSuc.iGrade + "等级，激活了多项专属权限，" + PackKeyword("MainUI", "VIP/VIPTimePanel", "点击查看", "00FF00") + "！";

        SetStringToSystem(str);
    }
    /// <summary>
    /// The grade comes from the caller, not the packet. A line is posted only when the remaining
    /// time is zero or less.
    /// </summary>
    public static void UserTipsVipTimeExpire(byte[] bData, int vipGrade)
    {
        CMD_G_VipExpire vipExpire = Converter.Bytes2Struct<CMD_G_VipExpire>(bData);
        if (vipExpire.iTime <= 0)
        {
            string str = "您的vip" + vipGrade + "等级已到期，多项权限已失效，" + PackKeyword("MainUI", "VIP/VIPBuyPanel", "点击购买", "00FF00") + "！";

            SetStringToSystem(str);
        }
    }

    void UserTipsVipInfo(CMD_Net_Mes nm)
    {
        CMD_G_VipInfo vipExpire = Converter.Bytes2Struct<CMD_G_VipInfo>(nm.byteData);

        // iTime is in seconds, so dividing by 86400 gives days. For example, 100000 seconds is
        // about 1.16 days.
        float day = vipExpire.iTime / 86400f;

        // Only time left in the range (0, 3] days triggers a reminder.
        if (day <= 0 || day > 3) return;

        string deadline = string.Empty;
        // The day count is rounded up into three messages. For example, 1.16 days falls into the
        // "2天" branch.
        if (day <= 1)
            deadline = "不足1天";
        else if (day <= 2)
            deadline = "2天";
        else if (day <= 3)
            deadline = "3天";

        string str = "您的vip" + vipExpire.iGrade + "等级还有" + deadline + "就到期了，" + PackKeyword("MainUI", "VIP/VIPTimePanel", "点击续费", "00FF00") + "！";

        SetStringToSystem(str);
    }
    //战队
    void UserTipsFightTeamCreateSuc(CMD_Net_Mes nm)
    {
        // The payload is not read. The team name comes from ClanData.MyData, and nothing is posted
        // when that is null.
        if (ClanData.MyData != null)
        {
            CMD_G_FightTeamBase data = ClanData.MyData.GetData<CMD_G_FightTeamBase>(2);
            string str = "您成功创建了[00FF00]" + data.cFightTeamName + "[-]战队！";
            SetStringToSystem(str);
        }
    }

    void UserTipsFightTeamBase(CMD_Net_Mes nm)
    {
    }

    /// <summary>
    /// Handles both the agree and the accept sub commands, decoding each as a CMD_G_FightTeamBase.
    /// </summary>
    void UserTipsFightTeamAgree(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamBase data = Converter.Bytes2Struct<CMD_G_FightTeamBase>(nm.byteData);
        string str = "您的入队申请已通过，成功加入“[00FF00]" + data.cFightTeamName + "[-]”！";
        SetStringToSystem(str);
    }

    void UserTipsFightTeamMemberAdd(CMD_Net_Mes nm)
    {
        // Announces the new member's nickname in green.
        CMD_G_FightTeamMember data = Converter.Bytes2Struct<CMD_G_FightTeamMember>(nm.byteData);
        string str = "新成员[00FF00]" + data.cNickName + "[-]加入战队！";
        SetStringToSystem(str);
    }

    void SacrificeStatusUpdate(CMD_Net_Mes nm)
    {
        // Nothing is posted before login.
        if (!CityMain.HasLogined())
            return;
        // The payload is decoded as an array from offset 0, and only the first element is used.
        CMD_G_WorshipStatusUpdate[] recvSacrificeData = Converter.Bytes2Structs<CMD_G_WorshipStatusUpdate>(nm.byteData, 0);
        // Skipped when no local sacrifice data is loaded or when the first entry's iXp is nonzero.
        if (SacrificeData.m_SacrificeData.Count <= 0 || recvSacrificeData[0].iXp != 0)
            return;

        G_WorshipType WorshipData = new G_WorshipType();
        ScriptInfo.GetWorshipType(recvSacrificeData[0].iType, ref WorshipData);

        string str = "您执行了一次" + ChatInput.BytesToString(WorshipData.cName) + "祭祀";
        SetStringToSystem(str);
    }

    void SacrificeVipStatusUpdate(CMD_Net_Mes nm)
    {
        // Nothing is posted before login.
        if (!CityMain.HasLogined())
            return;
        CMD_G_WorshipCountUpdate[] recvSacrificeData = Converter.Bytes2Structs<CMD_G_WorshipCountUpdate>(nm.byteData, 0);
        // Skipped when no diamond sacrifice data is loaded or when the first entry's count is
        // zero.
        if (SacrificeData.m_DiamondData.Count <= 0 || recvSacrificeData[0].iCount == 0)
            return;

        G_WorshipType WorshipData = new G_WorshipType();
        ScriptInfo.GetWorshipType(recvSacrificeData[0].iType, ref WorshipData);

        string str = "您执行了一次" + ChatInput.BytesToString(WorshipData.cName) + "钻石祭祀!";
        SetStringToSystem(str);   
    }


    /// <summary>
    /// Compares two master data snapshots and posts one line for each resource that rose: gold,
    /// food, experience and potential. A decrease or no change posts nothing.
    /// </summary>
    public static void UserTipsReward(CMD_G_MasterData old, CMD_G_MasterData now)
    {
        if (!CityMain.HasLogined())
            return;
        string str = string.Empty;

        int _gold = now.iGold - old.iGold;
        if (_gold > 0)
        {
            str = "获得金币x" + _gold;
            SetStringToSystem(str,IsUpdateTownChat);
        }

        int _food = now.iFood - old.iFood;
        if (_food > 0)
        {
            str = "获得粮食x" + _food;
            SetStringToSystem(str,IsUpdateTownChat);
        }

        int _exp = 0;
        // Within one grade, experience gained is the plain difference of iGradeXp.
        if (old.iGrade == now.iGrade)
        {
            _exp = now.iGradeXp - old.iGradeXp;
        }
        else
        {
            // After a grade change, the gain is what was left to fill the old grade plus the new
            // grade's progress. For example, old grade max 100 with xp 80, then new xp 30, gives
            // 20 + 30 = 50.
            G_MasterExperience _oldge = new G_MasterExperience();
            ScriptInfo.GetMasterExperience(old.iGrade, ref _oldge);
            _exp = _oldge.iMaxExp - old.iGradeXp + now.iGradeXp;
        }
        if (_exp > 0)
        {
            str = "获得经验x" + _exp;
            SetStringToSystem(str,IsUpdateTownChat);
        }

        int _potential = now.iPotential - old.iPotential;
        if (_potential > 0)
        {
            str = "获得潜能x" + _potential;
            SetStringToSystem(str,IsUpdateTownChat);
        }
    }
    #endregion

    #region 发出聊天信息

    /// <summary>
    /// Builds and posts an outgoing chat packet in the same layouts the receive handlers decode.
    /// Any sub command other than private, world or team chat sends nothing.
    /// </summary>
    public static void ChatSendMessage(CMD_GAME sub, string chatTxt)
    {
        byte[] byteData;
        int index = 0;
        CMD_G_MasterData data = TownMain.GetMasterInfo();

        switch (sub)
        {
            case CMD_GAME.SUB_G_PRIVATE_CHAT:
                // The size is 4 + 32 + 4 + 32 header bytes plus the UTF-8 length of the text.
                byteData = new byte[72 + Encoding.UTF8.GetBytes(chatTxt).Length];
                index = 0;
                index += PackuInt(ref byteData, index, data.dwUserID);//自己ID
                // PackBytes copies at most 32 bytes of the nickname and leaves the rest of the
                // field zero.
                index += PackBytes(ref byteData, index, Encoding.UTF8.GetBytes(data.cNickName), 32);//自己name

                // The target ID comes from the nickname map. A name that was never collected
                // yields 0, and so does an ID equal to the player's own game ID.
                uint getId = GetUserID(MasterChat.privateName);
                if(getId == PlayerInfo.m_dwGameID)
                {
                    Debug.LogError("私聊ID为自己");
                    getId = 0;
                }
                index += PackuInt(ref byteData, index, getId);//私聊对象ID

                // The target name is copied into a zeroed 32-byte buffer. A name longer than 32
                // UTF-8 bytes makes Array.Copy throw before anything is sent.
                byte[] aimName = new byte[32];
                byte[] temp = Encoding.UTF8.GetBytes(MasterChat.privateName);
                Array.Copy(temp, aimName, temp.Length);
                index += PackBytes(ref byteData, index, aimName, 32);

                // The text fills the rest of the array exactly, since the array was sized from the
                // same encoding.
                index += PackBytes(ref byteData, index, Encoding.UTF8.GetBytes(chatTxt), Encoding.UTF8.GetBytes(chatTxt).Length);
                HandleGameNetMessage.PostNetData(byteData, CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_PRIVATE_CHAT);

                break;
            case CMD_GAME.SUB_G_WORLD_CHAT:
                // World and team packets use the 36-byte header: 4 bytes of ID and a 32-byte
                // nickname.
                byteData = new byte[36 + Encoding.UTF8.GetBytes(chatTxt).Length];
                index = 0;
                index += PackuInt(ref byteData, index, data.dwUserID);//自己ID
                index += PackBytes(ref byteData, index, Encoding.UTF8.GetBytes(data.cNickName), 32);//自己name
                index += PackBytes(ref byteData, index, Encoding.UTF8.GetBytes(chatTxt), Encoding.UTF8.GetBytes(chatTxt).Length);
                HandleGameNetMessage.PostNetData(byteData, CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_WORLD_CHAT);

                break;
            case CMD_GAME.SUB_G_FIGHTTEAM_CHAT:
                // Identical to the world packet except for the sub command it is posted under.
                byteData = new byte[36 + Encoding.UTF8.GetBytes(chatTxt).Length];
                index = 0;
                index += PackuInt(ref byteData, index, data.dwUserID);//自己ID
                index += PackBytes(ref byteData, index, Encoding.UTF8.GetBytes(data.cNickName), 32);//自己name
                index += PackBytes(ref byteData, index, Encoding.UTF8.GetBytes(chatTxt), Encoding.UTF8.GetBytes(chatTxt).Length);
                HandleGameNetMessage.PostNetData(byteData, CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_FIGHTTEAM_CHAT);

                break;
            default:
                break;
        }
    }
    #endregion

    #region 统一接口
    /// <summary>
    /// Returns the stored ID for a known nickname and 0 for an unknown one. If the stored ID equals
    /// the player's own game ID, it logs an error but still returns that ID.
    /// </summary>
    public static uint GetUserID(string name)
    {
        if (userInfo.ContainsKey(name))
        {
            Debug.Log("返回用户信息：name = " + name + ", ID = " + userInfo[name]);
            if ((uint)userInfo[name] == PlayerInfo.m_dwGameID)
            {
                Debug.LogError("用户ID相同，错误了？？？？？？？");
            }
            return (uint)userInfo[name];
        }
        Debug.Log("没有查找到合适用户名");
        
        return 0;
    }

    /// <summary>
    /// Scans the map in order and returns the first name whose ID matches, or an empty string when
    /// none does.
    /// </summary>
    public static string GetUserName(uint id)
    {
        foreach (KeyValuePair<object, ValueType> pair in userInfo)
        {
            if ((uint)pair.Value == id)
            {
                return (string)pair.Key;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Decodes the bytes as UTF-8 and keeps only the text before the first NUL. For example, the
    /// bytes "ab\0\0" give "ab".
    /// </summary>
    public static string BytesToString(byte[] data)
    {
        string[] str = Encoding.UTF8.GetString(data).Split('\x0');
        return str[0].TrimEnd('\x0');
    }

    #region 快捷
    //系统信息
    public static void SetStringToSystem(string txt,bool flag = true)
    {
        // The entry always goes to the system channel. The flag only decides whether the town chat
        // strip shows it too.
        ChatInput.ChatWholeInfo(ChatChannelType.SYSTEM, txt, null, 0, null, 0, false, false);
        ChatInput.AddChatTxtToChannel((WholeChat)ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
        if (flag)
        {
            TownChat.UpdateTownChat(ChatInput.GetChatSystemTxt(txt));
        }
    }

    
    /// <summary>
    /// Posts a team-channel entry and always mirrors it to town chat. isSystem is passed on to both
    /// the stored entry and the town chat formatting.
    /// </summary>
    public static void SetStringToTeam(string name,uint id,string txt,bool isSystem = false)
    {
        ChatInput.ChatWholeInfo(ChatChannelType.TEAM, txt, name, id, null, 0, isSystem, false);
        ChatInput.AddChatTxtToChannel((WholeChat)ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
        TownChat.UpdateTownChat(ChatInput.GetChatTeamTxt(txt,name,id,true,isSystem));
    }
    #endregion
    #region 取消息内变量
    /// <summary>
    /// Reads 4 bytes at startIndex through Converter.Bytes2Int and returns 4 so the caller can
    /// advance its offset. Fewer than 4 remaining bytes makes Array.Copy throw.
    /// </summary>
    static int UnpackuInt(byte[] Byte, int startIndex, ref uint value)
    {
        byte[] temp = new byte[4];
        Array.Copy(Byte, startIndex, temp, 0, 4);
        value = (uint)Converter.Bytes2Int(temp);
        return 4;
    }

    /// <summary>
    /// Always returns len, even when the text ends early at a NUL, so fixed-width fields keep the
    /// offsets after them aligned.
    /// </summary>
    static int UnpackBytes(byte[] Byte, int startIndex, ref string aimByte, int len)
    {
        byte[] temp = new byte[len];
        Array.Copy(Byte, startIndex, temp, 0, len);
        aimByte = ChatInput.BytesToString(temp);
        return len;
    }
    #endregion
    #region 发送消息内变量

    /// <summary>
    /// Writes the first 4 bytes of Converter.Int2Bytes at startIndex and returns 4 for the caller's
    /// offset.
    /// </summary>
    static int PackuInt(ref byte[] Byte, int startIndex, uint value)
    {

        byte[] temp = new byte[4];
        temp = Converter.Int2Bytes((int)value);
        Array.Copy(temp, 0, Byte, startIndex, 4);
        return 4;
    }

    /// <summary>
    /// Copies the shorter of len and the source length, but always returns len. For example, a
    /// 10-byte nickname in a 32-byte field copies 10 bytes, leaves bytes 10 to 31 at zero and
    /// advances 32.
    /// </summary>
    static int PackBytes(ref byte[] Byte, int startIndex, byte[] aimByte, int len)
    {
        Array.Copy(aimByte, 0, Byte, startIndex, len > aimByte.Length ? aimByte.Length : len);
        return len;
    }
    #endregion
    #region 关键字
    /// <summary>
    /// Builds "&lt;keyword&gt;&lt;sType,ID&gt;name&lt;-&gt;" and wraps it in a color tag when a
    /// color is given. For example, ("MainUI", "WndSkill", "X", "00FF00") gives
    /// "[00FF00]&lt;keyword&gt;&lt;MainUI,WndSkill&gt;X&lt;-&gt;[-]".
    /// </summary>
    public static string PackKeyword(string sType, string ID, string name, string color = "")
    {
        string str = "<keyword><" + sType + "," + ID + ">" + name + "<->";
        if (color != string.Empty)
        {
            str = "[" + color + "]" + str + "[-]";
        }
        return str;
    }

    #endregion
    #endregion
}
