// 城市事件消息：登录时的事件列表、新事件、事件奖励与超时，分派给建筑、工人、宝箱与战斗事件；申请事件奖励
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the list of open city events and routes event messages to buildings, workers and
/// treasures. Award and timeout messages remove the matching entry by index and type, then notify
/// the same system. The login list is replayed through RecvEvent with bNew false, so worker events
/// are only listed for WorkerMain to take when it initialises.
/// </summary>
public class EventNetMsg : GameMsgHandler
{
    // 尚未领取也未超时的事件
    public static List<CMD_G_Event> m_EventList = new List<CMD_G_Event>();

    void Start()
    {
        // SUB_G_EVENTS arrives under MAIN_G_ENTER_ENV and the rest under MAIN_G_EVENT_CITY, but
        // HandleNetMsg switches on the sub ID alone.
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_EVENTS);
        RegisterNetEvent(CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_EVENT);
        RegisterNetEvent(CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_AWARD_EVENT);
        RegisterNetEvent(CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_TIMEOUT_EVENT);
    }

    void OnDestroy()
    {
        // Unregistering keeps a destroyed handler from receiving messages.
        UnregisterNetEventSelf();
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        switch ((CMD_GAME)netData.dwSubID)
        {
            case CMD_GAME.SUB_G_EVENTS:
                RecvEvents(netData.byteData);
                break;
            case CMD_GAME.SUB_G_EVENT:
                RecvEvent(Converter.Bytes2Struct<CMD_G_Event>(netData.byteData), true);
                break;
            case CMD_GAME.SUB_G_AWARD_EVENT:
                RecvAward(Converter.Bytes2Struct<CMD_G_AwardEvent>(netData.byteData));
                break;
            case CMD_GAME.SUB_G_TIMEOUT_EVENT:
                RecvTimeOut(Converter.Bytes2Struct<CMD_G_EventTimeOut>(netData.byteData));
                break;
        }
    }

    // 登录时的全部事件，工人事件由WorkerMain初始化时从列表中取
    void RecvEvents(byte[] bData)
    {
        // Offset 0 splits the whole payload into consecutive CMD_G_Event records.
        foreach (CMD_G_Event eventData in Converter.Bytes2Structs<CMD_G_Event>(bData, 0))
        {
            RecvEvent(eventData, false);
        }
    }

    void RecvEvent(CMD_G_Event eventData, bool bNew)
    {
        // Added before the type switch, so every type, fight and unknown ones included, stays
        // listed until its award or timeout.
        m_EventList.Add(eventData);

        switch (eventData.et)
        {
            case ENUM_EventType.EVENT_BUILDING:
                {
                    G_BuildingEventProbability info = new G_BuildingEventProbability();
                    // The index is looked up in the building event table to find the building ID
                    // and the event ID.
                    ScriptInfo.GetBuildingEvent(eventData.iIndex, ref info);
                    BuildingDataInfo building = BuildingManager.GetBuildingData(info.iBuildID);
                    if (building == null)
                    {
                        Debug.LogError("error building id = " + info.iBuildID);
                        // The event stays in m_EventList even when its building is missing.
                        break;
                    }
                    building.SetBuildingEvent(info.iEventID, eventData.iIndex);
                }
                break;
            case ENUM_EventType.EVENT_WORKER:
                {
                    // 城里的工人已初始化时直接派给工人，否则等WorkerMain初始化时处理
                    if (bNew && CityMain.InMainScence() && !WorkerMain.m_bNeedUpdate)
                    {
                        WorkerMain.WorkerEventHappen(eventData);
                    }
                }
                break;
            case ENUM_EventType.EVENT_TREASURE:
                {
                    // The index is recorded even before the city is set up, so CityMain can create
                    // the treasure later.
                    Treasure.AddEventIndex(eventData.iIndex);
                    // 城市未初始化时由CityMain初始化时生成
                    if (CityMain.IsCityInit())
                    {
                        G_NormalEventProbability info = new G_NormalEventProbability();
                        ScriptInfo.GetTreasueEvent(eventData.iIndex, ref info);
                        Treasure.CreateTreasure(info.iEventID, eventData.iIndex);
                    }
                }
                break;
            default:
                // 战斗事件由BattleEventManager处理，宠物事件已废弃
                break;
        }
    }

    void RecvAward(CMD_G_AwardEvent award)
    {
        // Removed before the switch, so the list is updated even when the building lookup below
        // fails.
        RemoveEvent(award.iIndex, (ENUM_EventType)award.et);

        switch ((ENUM_EventType)award.et)
        {
            case ENUM_EventType.EVENT_BUILDING:
                {
                    G_BuildingEventProbability info = new G_BuildingEventProbability();
                    ScriptInfo.GetBuildingEvent(award.iIndex, ref info);
                    BuildingDataInfo building = BuildingManager.GetBuildingData(info.iBuildID);
                    if (building == null)
                    {
                        Debug.LogError("error building id = " + info.iBuildID);
                        break;
                    }
                    // Built only after the building is found; a missing building logs and skips
                    // the completion.
                    AwardItemsInfo awardInfo = GetAwardInfo(award, info.iEventID);
                    building.SetEventComplete(ref awardInfo);
                }
                break;
            case ENUM_EventType.EVENT_WORKER:
                {
                    G_NormalEventProbability info = new G_NormalEventProbability();
                    ScriptInfo.GetWorkerEvent(award.iIndex, ref info);
                    WorkerMain.WorkerGetEventAward(info.iEventID);
                }
                break;
            case ENUM_EventType.EVENT_TREASURE:
                {
                    G_NormalEventProbability info = new G_NormalEventProbability();
                    ScriptInfo.GetTreasueEvent(award.iIndex, ref info);
                    // The index is removed from Treasure before the award is shown, mirroring
                    // AddEventIndex in RecvEvent.
                    Treasure.RemoveEventIndex(award.iIndex);
                    Treasure.GetTreasureAward(info.iEventID, award.iAwardID);
                }
                break;
            case ENUM_EventType.EVENT_FIGHT:
                {
                    // 战斗结束回到城里时由BattleEventManager显示
                    G_FightEventProbablity info = new G_FightEventProbablity();
                    ScriptInfo.GetFightEvent(award.iIndex, ref info);
                    // Stored for BattleEventManager; m_bReceivedReward tells it an award is
                    // waiting.
                    BattleEventManager.m_AwardItem = GetAwardInfo(award, info.iEventID);
                    BattleEventManager.m_bReceivedReward = true;
                }
                break;
        }
    }

    void RecvTimeOut(CMD_G_EventTimeOut timeOut)
    {
        // timeOut.et is already an ENUM_EventType, so no cast is needed, unlike the award message.
        RemoveEvent(timeOut.iIndex, timeOut.et);

        switch (timeOut.et)
        {
            case ENUM_EventType.EVENT_BUILDING:
                {
                    G_BuildingEventProbability info = new G_BuildingEventProbability();
                    ScriptInfo.GetBuildingEvent(timeOut.iIndex, ref info);
                    BuildingDataInfo building = BuildingManager.GetBuildingData(info.iBuildID);
                    // A missing building is ignored without logging on timeout, unlike the award
                    // path.
                    if (building != null)
                    {
                        building.SetBuildingEventTimeOut(info.iEventID);
                    }
                }
                break;
            case ENUM_EventType.EVENT_WORKER:
                {
                    G_NormalEventProbability info = new G_NormalEventProbability();
                    ScriptInfo.GetWorkerEvent(timeOut.iIndex, ref info);
                    WorkerMain.WokerEventTimeOut(info.iEventID, timeOut.iIndex);
                }
                break;
            case ENUM_EventType.EVENT_TREASURE:
                {
                    G_NormalEventProbability info = new G_NormalEventProbability();
                    ScriptInfo.GetTreasueEvent(timeOut.iIndex, ref info);
                    Treasure.RemoveEventIndex(timeOut.iIndex);
                    Treasure.EventTimeOut(info.iEventID);
                }
                break;
            default:
                // 战斗事件由BattleEventManager处理
                break;
        }
    }

    void RemoveEvent(int iIndex, ENUM_EventType et)
    {
        // RemoveAll drops every entry with this index and type, duplicates included. No match
        // leaves the list unchanged.
        m_EventList.RemoveAll(delegate(CMD_G_Event e) { return e.iIndex == iIndex && e.et == et; });
    }

    // 服务器发来的奖励，道具数量取自事件奖励表
    static AwardItemsInfo GetAwardInfo(CMD_G_AwardEvent award, int iEventID)
    {
        G_EventAward stAward = new G_EventAward();
        ScriptInfo.GetEventAward(iEventID, award.iAwardID, ref stAward);

        AwardItemsInfo awardInfo = new AwardItemsInfo();
        awardInfo.iGold = award.iGold;
        awardInfo.iCivi = award.iCiviliNum;
        awardInfo.iFood = award.iFood;
        awardInfo.iXp = award.iXp;
        awardInfo.iProp1 = award.iProp1;
        awardInfo.iPropNum1 = stAward.iPropNum1;
        awardInfo.iProp2 = award.iProp2;
        awardInfo.iPropNum2 = stAward.iPropNum2;
        return awardInfo;
    }

    /// <summary>
    /// 清除事件数据（退出登录）
    /// </summary>
    public static void ClearEventData()
    {
        m_EventList.Clear();
    }

    /// <summary>
    /// 申请事件奖励
    /// </summary>
    /// <param name="iIndex">事件序号</param>
    /// <param name="iAwardID">选择的奖励（0或1）</param>
    /// <param name="et">事件类型(ENUM_EventType)</param>
    public static void SendApplyEventAward(int iIndex, int iAwardID, int et)
    {
        CMD_G_ApplyAwardEvent apply = new CMD_G_ApplyAwardEvent();
        // Sent with the game ID from validation, not the platform user ID.
        apply.dwUserID = PlayerInfo.m_dwGameID;
        apply.iIndex = iIndex;
        apply.iAwardID = iAwardID;
        // The int is cast to the enum without a range check.
        apply.et = (ENUM_EventType)et;
        byte[] sendData = Converter.Struct2Bytes(apply);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_APPLY_AWARD_EVENT);
    }
}
