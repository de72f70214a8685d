/*
 * Routes world-boss network messages to handlers that copy their payloads into the shared
 * WorldBossData at PlayerData.GlobalData[27] and per-activity entries in PlayerData.MyData[27],
 * then refresh windows. Start registers each main/sub pair with the base class and stores its
 * handler in MesParser under one long key, with main in the high 32 bits and sub in the low;
 * HandleNetMsg rebuilds that key to dispatch. Activity open and close handlers reset timers, queue
 * countdown chat broadcasts as coroutines and add the world-boss function to building type 108.
 * Update polls the shared data each frame for prompts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldBossMessage : GameMsgHandler 
{
    delegate void ReceiveMsg(CMD_Net_Mes nm);

    /// <summary>
    /// Seconds before the next start at which countdown broadcasts fire; WaitTimeBroadNotice turns
    /// the first three into minutes (30, 5, 1) and gives the 20-second one its own text.
    /// </summary>
    const int FIRST_BROAD = 1800;
    const int SCONDE_BROAD = 300;
    const int THIRD_BROAD = 60;
    const int FOUR_BROAD = 20;

    /// <summary>
    /// Keys are boxed longs built by Regist; a boxed key matches only a boxed value of the same
    /// type, so lookups must also use long.
    /// </summary>
    Dictionary<System.ValueType, object> MesParser = new Dictionary<System.ValueType, object>();
    /// <summary>
    /// Toast texts keyed by boxed int failure codes 1 to 10, read by BossRequestError with the
    /// server's fail code.
    /// </summary>
    Dictionary<System.ValueType, object> errorTips;
    public WorldBossMessage()
    {
        errorTips = new Dictionary<System.ValueType, object>() 
        {
            {(System.ValueType)1,"活动已关闭"},
            {(System.ValueType)2,"激励冷却中"},
            {(System.ValueType)3,"钻石不足"},
            {(System.ValueType)4,"缺少道具"},
            {(System.ValueType)5,"未复活"},
            {(System.ValueType)6,"奖励无效"},
            {(System.ValueType)7,"BOSS已经被击杀"},
            {(System.ValueType)8,"背包已满"},
            {(System.ValueType)9,"配置错误"},
            {(System.ValueType)10,"激励已达上限"},
        };
    }

    void Start()
    {
        RegisterMsg();
    }

    void Update()
    {
        // Runs every frame but does nothing until the city is initialised and the shared
        // world-boss data exists.
        if (CityMain.IsCityInit())
        {
            WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
            if (wbd != null)
            {
                if (wbd.bActivityExit) 
                {
                    // Prompt while the activity is open and the boss alive, or while closed with
                    // the next start 300 seconds or less away; e.g. 250 s remaining gives 250 -
                    // 300 = -50, which shows the tip.
                    if ((wbd.isActivityOpen && !wbd.IsBossDead()) ||
                        (!wbd.isActivityOpen && wbd.startTime.GetRemaingTime() - SCONDE_BROAD <= 0))
                    {
                        SetBossWndTips();
                    }
                }
                if (wbd.bBuffer)
                {
                    GuidePrompt.PromptBossBuff();
                }
            }
        }
    }

    //网络消息注册 ---------------------------------------------
    void RegisterMsg()
    {
        // Unregisters and empties the table first, because Dictionary.Add throws on a key already
        // present, so registering twice would fail without it.
        ClearMessage();
        // Open and close are registered under both MAIN_G_ENTER_ENV and MAIN_G_WORLD_BOSS, giving
        // distinct keys that call the same handlers.
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, 
            CMD_GAME.SUB_G_WORLD_BOSS_ACTIVE_OPEN, new ReceiveMsg(SUB_G_WORLD_BOSS_ACTIVE_OPEN));
        Regist(CMD_GAME.MAIN_G_ENTER_ENV,
            CMD_GAME.SUB_G_WORLD_BOSS_ACTIVE_CLOSE, new ReceiveMsg(SUB_G_WORLD_BOSS_ACTIVE_CLOSE));
         

        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_INFO_UPDATE, new ReceiveMsg(WorldBossInfoUpdate));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_JOIN_ACTIVE_SUC, new ReceiveMsg(SUB_G_WORLD_BOSS_JOIN_ACTIVE_SUC));
        // Every *_FAIL sub ID shares BossRequestError, which reads a fail code from the payload.
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_JOIN_ACTIVE_FAIL, new ReceiveMsg(BossRequestError));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE_SUC, new ReceiveMsg(SUB_G_WORLD_BOSS_ENCOURAGE_SUC));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE_FAIL, new ReceiveMsg(BossRequestError));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_BATTLE_SUC, new ReceiveMsg(SUB_G_WORLD_BOSS_BATTLE_SUC));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_BATTLE_FAIL, new ReceiveMsg(BossRequestError));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_REWARD, new ReceiveMsg(SUB_G_WORLD_BOSS_REWARD));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_REWARD_SUC, new ReceiveMsg(SUB_G_WORLD_BOSS_REWARD_SUC));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_REWARD_FAIL, new ReceiveMsg(BossRequestError));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_REVIVE, new ReceiveMsg(SUB_G_WORLD_BOSS_REVIVE));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_CURR_INFO, new ReceiveMsg(SUB_G_WORLD_BOSS_CURR_INFO));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE_COOL, new ReceiveMsg(SUB_G_WORLD_BOSS_ENCOURAGE_COOL));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_ACTIVE_OPEN, new ReceiveMsg(SUB_G_WORLD_BOSS_ACTIVE_OPEN));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_ACTIVE_CLOSE, new ReceiveMsg(SUB_G_WORLD_BOSS_ACTIVE_CLOSE));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_BUFF, new ReceiveMsg(SUB_G_WORLD_BOSS_BUFF));
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS,
            CMD_GAME.SUB_G_WORLD_BOSS_DIE, new ReceiveMsg(SUB_G_WORLD_BOSS_DIE));

        Regist(CMD_GAME.MAIN_G_ENTER_ENV,
            CMD_GAME.SUB_G_WORLD_BOSS_RECORD, new ReceiveMsg(SUB_G_WORLD_BOSS_RECORD));
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT,
            CMD_GAME.SUB_G_WORLD_BOSS_FIGHTINGINFO, new ReceiveMsg(SUB_G_WORLD_BOSS_FIGHTINGINFO));
    }

    void Regist(CMD_GAME main, CMD_GAME sub, ReceiveMsg parser)
    {
        
        RegisterNetEvent(main, sub);
        // Packs main into the high 32 bits and adds sub: main 5, sub 3 gives 5 * 2^32 + 3.
        // ClearMessage unpacks it with a shift and a 0xFFFFFFFF mask, which round-trips only while
        // sub is non-negative and below 2^32.
        MesParser.Add((((long)main) << 32) + (long)sub, parser);
    }

    void ClearMessage()
    {
        foreach (var entry in MesParser)
        {
            // Unboxing to long works because Regist stored every key as a boxed long.
            long main = (long)entry.Key >> 32;
            long sub = (long)entry.Key & 0xFFFFFFFF;
            UnregisterNetEvent((CMD_GAME)main, (CMD_GAME)sub);
        }
        MesParser.Clear();
    }


    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Builds the same packed key from the incoming IDs; pairs with no registered handler are
        // ignored.
        long mark = (((long)netData.dwMainID) << 32) + netData.dwSubID;
        if (MesParser.ContainsKey(mark))
        {
            ((ReceiveMsg)MesParser[mark])(netData);
        }
    }
    
    //发送消息 ----------------------------------------------------------

    void SendUpdataCurInfo()
    {
        CMD_G_BossARG barg = new CMD_G_BossARG();
        barg.dwUserID = PlayerInfo.m_dwGameID;

        byte[] pData = Converter.Struct2Bytes(barg);
        HandleGameNetMessage.SendNetData(pData, CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_CURR_INFO);
    }

    
    
    void WorldBossInfoUpdate(CMD_Net_Mes nm)
    {
        // Parses an array of infos from offset 0 and stores each under its activity ID, replacing
        // earlier entries, before refreshing the info window and flagging the data as received.
        CMD_G_WorldBossInfo[] info = Converter.Bytes2Structs<CMD_G_WorldBossInfo>(nm.byteData, 0);
        for (int i = 0; i < info.Length; i++)
        {
            PlayerData.MyData[27, info[i].iActivityID] = info[i];
        }
        MasterWnd.UpdateDisplay<WndWorldBossInfo>(null);

        WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
        wbd.bBosInfoInit = true;

    }

    void SUB_G_WORLD_BOSS_JOIN_ACTIVE_SUC(CMD_Net_Mes nm)
    {
        CMD_G_WorldBossOtherInfo otherInfo = Converter.Bytes2Struct<CMD_G_WorldBossOtherInfo>(nm.byteData);
        WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
        Debug.Log("server :" + otherInfo.iBattleTime);
        // Server-supplied countdowns seed the revive and encourage timers, and the activity is
        // recorded as joined in joinStateMap.
        wbd.reviveTime.SetRemaingTime(otherInfo.iBattleTime);
        wbd.encourageTime.SetRemaingTime(otherInfo.iActCoolTime);
        wbd.iEncourageCount = otherInfo.iEncourageCount;
        wbd.bJoniInit = true;
        wbd.joinStateMap[wbd.iActivityID] = true;

        // The battle window is refreshed only if it is already open.
        WndWorldBossBattle wb = WndWorldBossBattle.GetInstance<WndWorldBossBattle>();
        if (wb != null)
        {
            wb.InterfaceInit();
        }
    }

    void BossRequestError(CMD_Net_Mes nm)
    {
        // Resets the status to town before showing the toast for the failure code.
        MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
        CMD_G_WorldBossFail fail = Converter.Bytes2Struct<CMD_G_WorldBossFail>(nm.byteData);
        Toast.Show((string)errorTips[fail.iFailCode]);
    }

    void SUB_G_WORLD_BOSS_ENCOURAGE_SUC(CMD_Net_Mes nm)
    {
        CMD_G_WorldBossEncourageResult encour = Converter.Bytes2Struct<CMD_G_WorldBossEncourageResult>(nm.byteData);
        WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
        // Treated as success only if the server count exceeds the local one: local 2, server 3
        // succeeds and stores 3; local 3, server 3 shows the failure toast.
        if (wbd.iEncourageCount < encour.iEncourageCount)
        {
            wbd.iEncourageCount = encour.iEncourageCount;
            Toast.Show("激励成功");
            WndWorldBossBattle wb = WndWorldBossBattle.GetInstance<WndWorldBossBattle>();
            if (wb != null) 
            {
                wb.CourageValue();
            }
        }
        else
        {
            Toast.Show("激励失败");
        }

        // Only encourage type 1 restarts the local cooldown, using the cool time looked up from
        // the configured act for that type.
        if (encour.iEncourageType == 1)
        {
            G_BossAct bossAct = new G_BossAct();
            WorldBossStruct.GetBossAct(encour.iEncourageType, ref bossAct);
            wbd.encourageTime.SetRemaingTime(bossAct.iCoolTime);
        }
    }

    void SUB_G_WORLD_BOSS_REWARD(CMD_Net_Mes nm)
    {
        WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
        CMD_G_WorldBossActiveReward reward = Converter.Bytes2Struct<CMD_G_WorldBossActiveReward>(nm.byteData);
        wbd.reward = reward;
        wbd.bRewardGet = false;
        // During battle the reward window is deferred by setting bPopupRewardWnd instead of
        // showing it.
        if (MasterData.Status != MasterData.MasterStatus.STAT_BATTLE)
        {
            WndBossReward.Show();
        }
        else
        {
            wbd.bPopupRewardWnd = true;
        }
        
    }

    void SUB_G_WORLD_BOSS_REWARD_SUC(CMD_Net_Mes nm)
    {
        WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
        // Clears the pending reward and hides the claim button if the current popup is the reward
        // window.
        wbd.reward = default(CMD_G_WorldBossActiveReward);
        wbd.bRewardGet = true;

        WndBossReward wbr = PopupWnd.Instance as WndBossReward;
        if (wbr != null) 
        {
            wbr.HideButton();
        }
    }

    void SUB_G_WORLD_BOSS_REVIVE(CMD_Net_Mes nm)
    {
        WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
        wbd.reviveTime.SetRemaingTime(0);
    }

    void SUB_G_WORLD_BOSS_CURR_INFO(CMD_Net_Mes nm)
    {
        CMD_G_WorldBossCurrInfo curr = Converter.Bytes2Struct<CMD_G_WorldBossCurrInfo>(nm.byteData);
        WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
        // Delta is taken before overwriting the stored info: HP 1000 to 850 passes 150 to the
        // battle window.
        int delta = wbd.curBossInfo.iHP - curr.iHP;
        wbd.curBossInfo = curr;
        WndWorldBossBattle.UpdateDisplay<WndWorldBossBattle>(delta);
    }

    void SUB_G_WORLD_BOSS_ENCOURAGE_COOL(CMD_Net_Mes nm)
    {
        WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
        wbd.encourageTime.SetRemaingTime(0);
    }

    void SUB_G_WORLD_BOSS_ACTIVE_OPEN(CMD_Net_Mes nm)
    {
        // Creates the shared containers first, so GlobalData[27] is set before the cast below.
        WorldBossDataInit();
        CMD_G_BossActive active = Converter.Bytes2Struct<CMD_G_BossActive>(nm.byteData);
        WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
        wbd.bActivityExit = true;
        wbd.isActivityOpen = true;
        wbd.iActivityID = active.iAEID;
        wbd.bossHPmax = active.iHPMax;
        wbd.curBossInfo.iHP = active.iHP;
        wbd.bossGrade = active.iBossGrade;
        wbd.sustainedTime.SetRemaingTime(active.iTime);
        Debug.Log("boss max hp =========" + active.iHPMax + ",,curhp = " + active.iHP);

        MasterWnd.UpdateDisplay<WndWorldBossInfo>(active.iTime);

        wbd.activityStae = WorldBossActivityState.Open;
        AddWndEntry();
        // The open broadcast is skipped when the boss is already dead.
        if (!wbd.IsBossDead())
        {
            BroadNotice(WorldBossActivityState.Open);
        }


    }

    void SUB_G_WORLD_BOSS_ACTIVE_CLOSE(CMD_Net_Mes nm)
    {
        WorldBossDataInit();
        CMD_G_BossActive active = Converter.Bytes2Struct<CMD_G_BossActive>(nm.byteData);
        WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
        // Announces the end only when moving from Open, so a close received while already waiting
        // says nothing.
        if (wbd.activityStae == WorldBossActivityState.Open)
        {
            BroadNotice(WorldBossActivityState.Close);
        }
        wbd.activityStae = WorldBossActivityState.Waiting;
        // Cancels countdowns queued by an earlier close so they don't repeat; the wait for each is
        // iTime minus its threshold, e.g. iTime 2000 waits 200 s for the 30-minute notice and 1700
        // s for the 5-minute one, while a negative wait ends that coroutine at once.
        StopAllCoroutines();
        StartCoroutine(WaitTimeBroadNotice(FIRST_BROAD, active.iTime - FIRST_BROAD));
        StartCoroutine(WaitTimeBroadNotice(SCONDE_BROAD, active.iTime - SCONDE_BROAD));
        StartCoroutine(WaitTimeBroadNotice(THIRD_BROAD, active.iTime - THIRD_BROAD));
        StartCoroutine(WaitTimeBroadNotice(FOUR_BROAD, active.iTime - FOUR_BROAD));

        // bActivityExit is set for a non-zero activity ID and left unchanged otherwise.
        if (active.iAEID != 0) 
        {
            wbd.bActivityExit = true;
        }
        wbd.isActivityOpen = false;
        wbd.bBosInfoInit = false;
        wbd.iActivityID = active.iAEID;
        wbd.bossHPmax = active.iHPMax;
        wbd.curBossInfo.iHP = active.iHP;
        wbd.bossGrade = active.iBossGrade;
        wbd.startTime.SetRemaingTime(active.iTime);

        // ActivityClose runs after the fields above are written, then the building entry is
        // ensured again.
        wbd.ActivityClose();
        AddWndEntry();

        //只有众神关闭时，才关闭战斗界面
        if (nm.dwMainID == 32700) 
        {
            wbd.bReOpenBattleInterface = false;
            if (WndWorldBossBattle.GetInstance<WndWorldBossBattle>() != null)
            {
                WndWorldBossBattle.Destroy();
            }
        }
    }

    void SUB_G_WORLD_BOSS_BUFF(CMD_Net_Mes nm)
    {
        Debug.LogError("全服BUFFER");
    }

    void SUB_G_WORLD_BOSS_DIE(CMD_Net_Mes nm)
    {
        WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
        // Sets HP to zero and clears the info and reopen flags before destroying any open battle
        // window.
        wbd.curBossInfo.iHP = 0;
        wbd.bBosInfoInit = false;
        wbd.bReOpenBattleInterface = false;

        if (WndWorldBossBattle.GetInstance<WndWorldBossBattle>() != null)
        {
            WndWorldBossBattle.Destroy();
        }

    }

    void SUB_G_WORLD_BOSS_RECORD(CMD_Net_Mes nm)
    {
        // An empty payload leaves joinStateMap as it was; otherwise the map is rebuilt from
        // scratch with one true entry per listed activity.
        if (nm.dwDataSize > 0)
        {
            WorldBossDataInit();
            WorldBossData wbd = (WorldBossData)PlayerData.GlobalData[27];
            wbd.joinStateMap = new XMap<int, System.ValueType>();
            record[] records = Converter.Bytes2Structs<record>(nm.byteData);
            foreach (record r in records)
            {
                wbd.joinStateMap.Add(r.iActivity, true);
            }
        }   
    }

    void SUB_G_WORLD_BOSS_FIGHTINGINFO(CMD_Net_Mes nm)
    {
        // Switches to battle status before handing the whole message to BattleMultiplayer.
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
        BattleMultiplayer.SetWorldBossPVE(nm);
    }

    void SUB_G_WORLD_BOSS_BATTLE_SUC(CMD_Net_Mes nm)
    {
        CMD_G_WorldBossBattleReward reward = Converter.Bytes2Struct<CMD_G_WorldBossBattleReward>(nm.byteData);
        BattleMain.SetResultData(reward);
        // Total HP comes from the stored maximum and current HP from the reward, both set before
        // LoadBattle.
        BattleMain.m_TotalHp = ((WorldBossData)PlayerData.GlobalData[27]).bossHPmax;
        BattleMain.m_CurHp = reward.iCurHp;
        DuplicateMessage.LoadBattle();

        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;

        G_ValueRange reviveVR = new G_ValueRange();
        // The revive countdown starts at the configured range maximum, truncated from float to
        // long.
        ScriptInfo.GetValueRange(4005, ref reviveVR);
        ((WorldBossData)PlayerData.GlobalData[27]).reviveTime.SetRemaingTime((long)reviveVR.fMaxVal);
        
    }

    public static void SendBossInfoUpdate()
    {
        CMD_G_BossARG bossARC = new CMD_G_BossARG();
        bossARC.dwUserID = PlayerInfo.m_dwGameID;

        byte[] pData = Converter.Struct2Bytes(bossARC);
        HandleGameNetMessage.SendNetData(pData, CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_INFO_UPDATE);
    }

    /// <summary>
    /// Unlike the other requests, exit goes through PostNetData rather than SendNetData.
    /// </summary>
    public static void SendExitActivity()
    {
        CMD_G_BossARG bossARC = new CMD_G_BossARG();
        bossARC.dwUserID = PlayerInfo.m_dwGameID;

        byte[] pData = Converter.Struct2Bytes(bossARC);
        HandleGameNetMessage.PostNetData(pData, CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_EXIT_ACTIVE);
    }

    public static void SendJoinBossBattle()
    {
        CMD_G_BossARG bossARC = new CMD_G_BossARG();
        bossARC.dwUserID = PlayerInfo.m_dwGameID;

        byte[] pData = Converter.Struct2Bytes(bossARC);
        HandleGameNetMessage.SendNetData(pData, CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_JOIN_ACTIVE);
    }

    void AddWndEntry()
    {
        // Adds eWorldBoss to building type 108's function list only if absent, so repeated open
        // and close messages leave one entry.
        if (!((BuildingTypeEx)BuildingDefine.m_typeDefine[108]).funList.Contains(E_BuildingFunctionType.eWorldBoss))
        {
            ((BuildingTypeEx)BuildingDefine.m_typeDefine[108]).funList.Add(E_BuildingFunctionType.eWorldBoss);
        }
    }

    public void BroadNotice(WorldBossActivityState state, float leftTime = 0f)
    {
        string txt = string.Empty;
        switch (state)
        {

            case WorldBossActivityState.Open:
                txt = "[ff0000]" + "神明已下界，请大家赶紧出击！" + "[-]";
                break;
            case WorldBossActivityState.Close:
                txt = "[ff0000]" + "众神之战活动已结束" + "[-]";
                break;

            case WorldBossActivityState.Waiting:

                break;

        }
        ChatMessage.BroadSystemMsg(txt);
    }

    /// <summary>
    /// leftTime is the threshold in seconds announced, and waitTime the delay in seconds before
    /// announcing it.
    /// </summary>
    IEnumerator WaitTimeBroadNotice(int leftTime, float waitTime)
    {
        Debug.Log(leftTime + "时间。" + waitTime);
        if (BuildingManager.GetBuildingData(108).iBuildingGrade > 0) yield return 0;
        if (waitTime < 0f) yield break;
        yield return new WaitForSeconds(waitTime);
        string txt = string.Empty;
        if (leftTime != FOUR_BROAD)
        {
            // Whole minutes, at least 1: 1800 gives 30, 300 gives 5, 60 gives 1.
            int min = leftTime / 60;
            min = min > 0 ? min : 1;
            txt = "[ff0000]" + "距众神之战开启还有" + min + "分钟，请大家做好准备!" + "[-]";
        }
        else
        {
            txt = "[ff0000]" + "众神之战活动即将开启，请大家做好准备！" + "[-]";
        }
        ChatMessage.BroadSystemMsg(txt);
    }

    void SetBossWndTips()
    {
        // Prompts only once building type 108 has a grade above zero.
        if (BuildingManager.GetBuildingData(108).iBuildingGrade <= 0)
            return;
        GuidePrompt.PromptBossWnd();
    }


    /// <summary>
    /// Creates each container only when missing, so calling it repeatedly keeps existing data.
    /// </summary>
    public static void WorldBossDataInit()
    {
        if (PlayerData.MyData[27] == null)
            PlayerData.MyData[27] = new XMap<long, System.ValueType>();
        if (PlayerData.GlobalData[27] == null)
            PlayerData.GlobalData[27] = new WorldBossData();
    }

    /// <summary>
    /// One int per entry, matching the layout parsed from the record payload.
    /// </summary>
    struct record
    {
        public int iActivity;
    }
}
