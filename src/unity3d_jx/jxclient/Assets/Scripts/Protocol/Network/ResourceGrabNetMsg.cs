/*
 * Handles the client side of the resource-spot contest. It registers for resource-grab,
 * enter-environment and fight-event messages and decodes each payload into a protocol struct with
 * Converter. The results go into ResourceSpotData, the clan data or the master info, and then the
 * open panels are refreshed, or a toast shows text looked up from the failure-code tables. Static
 * Send methods build request structs carrying the player's game ID and send them under
 * MAIN_G_RES_GRAB. The static m_iNoFightSlotID links a sent occupy request to the later
 * occupy-change reply. A timer chain, started by activity open and close messages, counts down to
 * the diamond-output activity in system chat.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>资源点消息</summary>
public class ResourceGrabNetMsg : GameMsgHandler
{
    /// <summary>
    /// Announcement thresholds in seconds. RecvActivityBroad passes differences of them straight to
    /// Unity's Invoke, which takes seconds, so 1800 s is 30 minutes, 300 s is 5 minutes and 60 s is
    /// 1 minute. THIRD_BROAD also serves as the seconds-per-minute divisor in BroadLeftTime.
    /// </summary>
    private const int FIRST_BROAD = 60 * 30;
    private const int SCONDE_BROAD = 60 * 5;
    private const int THIRD_BROAD = 1 * 60;

    /// <summary>
    /// Method names looked up by string through Invoke, InvokeRepeating and CancelInvoke. They must
    /// match BroadClockFun and BroadCheckFun exactly, or the timers stop firing.
    /// </summary>
    private const string BROAD_CLOCK_FUN = "BroadClockFun";
    private const string BROAD_CHECK_FUN = "BroadCheckFun";

    /// <summary>
    /// Interval in seconds at which BroadCheckFun is polled until the player is in the main scene.
    /// </summary>
    private const float BROAD_CHECK_TIME = 10;

    //阵容失败提示
    private XMap<int, string> m_dependLost = new XMap<int, string>()
    {
        { 0, "没有这个战队          " },
        { 1, "战队没有拥有这个资源点 " },
        { 2, "队员已经被布置防守     " },
        { 3, "不是首领              " },
        { 4, "战队中没有发现这个用户 " }
    };

    //攻击失败原因
    private XMap<int, string> m_occupyLost = new XMap<int, string>()
    {
        {0, "等级不满足要求"}, 
        { 1, "不是队长" }, 
        { 2, "保护时间内" }, 
        { 3, "已经达到最大资源限制 " }, 
        { 4, "消耗家族资源" }, 
        { 5, "已经占领了" }, 
        { 6, "战队等级不够" }, 
        { 7, "资源不足" }, 
        { 8, "资源类型错误" }
    };

    //放弃资源点失败原因
    private XMap<int, string> m_giveupLost = new XMap<int, string>()
    {
        {0, "不是首领          "}, 
        { 1, "没有这个战队      " }, 
        { 2, "不属于这个资源点  " }
    };

    //生产失败原因
    private XMap<int, string> m_productFale = new XMap<int, string>()
    {
        {0, "没有发现战队  "}, 
        { 2, "用户不在本战队" }, 
        { 3, "没有资源点    " }
    };

    /// <summary>
    /// Each (main, sub) pair that HandleNetMsg switches on is listed here. The scene-info and
    /// activity open and close sub IDs are registered under both MAIN_G_ENTER_ENV and
    /// MAIN_G_RES_GRAB.
    /// </summary>
    void Start()
    {
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_RESSPOT_SCENCE_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_RESSPOT_ACTIVE_OPEN);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_RESSPOT_ACTIVE_CLOSE);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_RESSPOT_SCENE_OPEN);

        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_OCCUPY_APPLY_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_OCCUPY_APPLY_FALSE);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_OCCUPY_CHANGE);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_PRODUCT_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_PROTECT_TIMEOUT);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_DEPEND_APPLY_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_HARVEST_APPLY_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_HARVEST_APPLY_LOST);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_OCCUPY_LOST);

        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_OCCUPY_APPLY_SUC_POST);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_DEPEND_APPLY_SUC_POST);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_PRODUCT_APPLY_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_GIVEUP_APPLY_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_GIVEUP_APPLY_SUC_POST);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_SCENCE_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_DEPEND_APPLY_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_GIVEUP_APPLY_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_PRODUCT_APPLY_LOST);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_SCENCE_EXIT_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_PROTECT_TIMEOUT_POST);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_ACTIVE_OPEN);
        RegisterNetEvent(CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_ACTIVE_CLOSE);


        // 打资源点返回战斗数据
        RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_RESROBBERY_TEAMPVP);
        RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_RESROBBERY_TEAMPVE);
    }

    /// <summary>
    /// Undoes the registrations made in Start.
    /// </summary>
    void OnDestroy()
    {
        UnregisterNetEventSelf();
    }

    /// <summary>
    /// Dispatches on main ID, then sub ID. The same sub ID can lead to different handlers per main
    /// ID: SUB_G_RESSPOT_SCENCE_INFO under MAIN_G_ENTER_ENV only stores the spots through
    /// RecvEntrySpotsInfo, while under MAIN_G_RES_GRAB it also refreshes ResourceScencePanel
    /// through RecvScenceInfo.
    /// </summary>
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        switch ((CMD_GAME)netData.dwMainID)
        {
            case CMD_GAME.MAIN_G_ENTER_ENV:
                {
                    switch ((CMD_GAME)netData.dwSubID)
                    {
                        case CMD_GAME.SUB_G_RESSPOT_SCENCE_INFO: RecvEntrySpotsInfo(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_ACTIVE_OPEN: RecvActivityOpen(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_ACTIVE_CLOSE: RecvActivityClose(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_SCENE_OPEN: SUB_G_RESSPOT_SCENE_INFO(netData.byteData); break;

                        default: Debug.LogError("error"); break;
                    }
                    break;
                }
            case CMD_GAME.MAIN_G_FIGHTING_EVENT:
                {
                    switch ((CMD_GAME)netData.dwSubID)
                    {
                        case CMD_GAME.SUB_G_RESROBBERY_TEAMPVP: RecvPVPFightData(netData); break;
                        case CMD_GAME.SUB_G_RESROBBERY_TEAMPVE: RecvPVEFightData(netData); break;

                        // Unrecognised fight-event sub IDs pass without logging, unlike the other
                        // two groups, which log an error.
                        default: break;
                    }
                    break;
                }
            case CMD_GAME.MAIN_G_RES_GRAB:
                {
                    switch ((CMD_GAME)netData.dwSubID)
                    {
                        //主动发起
                        case CMD_GAME.SUB_G_RESSPOT_OCCUPY_APPLY_SUC: RecvOccupyApplySuc(netData.byteData, false); break;
                        // The _POST variant shares the handler; the flag makes it skip the diamond
                        // update, which only the plain reply applies.
                        case CMD_GAME.SUB_G_RESSPOT_OCCUPY_APPLY_SUC_POST: RecvOccupyApplySuc(netData.byteData, true); break;
                        case CMD_GAME.SUB_G_RESSPOT_OCCUPY_APPLY_FALSE: RecvOccupyApplyLost(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_OCCUPY_CHANGE: RecvOccupyChange(netData.byteData); break;
                        // The product-apply success reply and the product info message are both
                        // decoded as CMD_G_ResSpotProduct by one handler.
                        case CMD_GAME.SUB_G_RESSPOT_PRODUCT_APPLY_SUC:
                        case CMD_GAME.SUB_G_RESSPOT_PRODUCT_INFO: RecvProductInfo(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_PROTECT_TIMEOUT_POST: RecvProtectTimeoutPost(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_PROTECT_TIMEOUT: RecvProtectTimeout(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_DEPEND_APPLY_SUC: RecvDependApplySuc(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_DEPEND_APPLY_SUC_POST: RecvDependApplySucPost(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_HARVEST_APPLY_SUC: RecvHarvestApplySuc(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_HARVEST_APPLY_LOST: RecvHarvestApplyLost(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_OCCUPY_LOST: RecvOccupyLost(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_GIVEUP_APPLY_SUC: RecvGiveUpSuc(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_GIVEUP_APPLY_SUC_POST: RecvGiveUpSucPost(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_GIVEUP_APPLY_FAIL: RecvGiveUpLost(netData.byteData); break;

                        //被动发起
                        case CMD_GAME.SUB_G_RESSPOT_SCENCE_INFO: RecvScenceInfo(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_DEPEND_APPLY_FAIL: RecvDependApplyFail(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_PRODUCT_APPLY_LOST: RecvProductApplyLost(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_SCENCE_EXIT_SUC: RecvScenceExitSuc(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_ACTIVE_OPEN: RecvActivityOpen(netData.byteData); break;
                        case CMD_GAME.SUB_G_RESSPOT_ACTIVE_CLOSE: RecvActivityClose(netData.byteData); break;

                        default: Debug.LogError("error"); break;
                    }
                    break;
                }
        }
    }

    //登陆后发来的资源点信息
    private void RecvEntrySpotsInfo(byte[] bData)
    {
        // A null payload is ignored. Otherwise the buffer is read as an array of CMD_G_ResSpotInfo
        // and stored without touching any panel.
        if (bData != null)
        {
            CMD_G_ResSpotInfo[] infos = Converter.Bytes2Structs<CMD_G_ResSpotInfo>(bData);
            ResourceSpotData.UpdateSpots(infos);
        }
    }

    private void RecvActivityOpen(byte[] bData)
    {
        // Payload layout is a 4-byte int holding the left time, then zero or more ResActive
        // structs. The check refuses buffers shorter than the int or whose tail is not a whole
        // number of structs; for example, if ResActive were 12 bytes, a 28-byte buffer gives 2
        // entries and a 27-byte one is refused.
        int iIntSize = 4;
        if (bData.Length < iIntSize || (bData.Length - iIntSize) % Marshal.SizeOf(typeof(ResActive)) != 0)
        {
            Debug.LogError("error size = " + bData.Length);
            return;
        }

        byte[] byTime = new byte[iIntSize];
        Array.Copy(bData, byTime, iIntSize);
        int leftTime = Converter.Bytes2Int(byTime);

        int iLeftLen = bData.Length - iIntSize;
        // A buffer holding only the time passes the size check but returns here, so neither the
        // activity data nor the announcement polling is updated.
        if (iLeftLen <= 0) return;
        byte[] byActive = new byte[iLeftLen];
        Array.Copy(bData, iIntSize, byActive, 0, iLeftLen);
        ResActive[] actives = Converter.Bytes2Structs<ResActive>(byActive, 0);

        ResourceSpotData.SetActivityOpen(leftTime, actives);
        UpdatePanelActivity();

        // Starts polling BroadCheckFun at once and then every 10 s. The poll cancels itself once
        // the player is in the main scene.
        InvokeRepeating(BROAD_CHECK_FUN, 0, BROAD_CHECK_TIME);
    }

    //资源点活动结束
    private void RecvActivityClose(byte[] bData)
    {
        int iIntSize = 4;
        // A wrong length is only logged; the buffer is still read as the left time and applied.
        if (bData.Length != iIntSize)
        {
            Debug.LogError("error size = " + bData.Length);
        }

        int leftTime = Converter.Bytes2Int(bData);
        ResourceSpotData.SetActivityClose(leftTime);

        UpdatePanelActivity();

        // Same polling as on open, so the ended or countdown message is shown once the player
        // reaches the main scene.
        InvokeRepeating(BROAD_CHECK_FUN, 0, BROAD_CHECK_TIME);
    }

    private void SUB_G_RESSPOT_SCENE_INFO(byte[] bData)
    {
        // The payload is a bare int array of open scene IDs. The open set is stored first, then
        // the region spots are reinitialised.
        int[] ids = Converter.Bytes2Structs<int>(bData, 0);
        ResourceSpotData.SetOpenDic(ids);
        ResourceRegionData.InitAllSpots();
    }

    private void BroadCheckFun()
    {
        // Does nothing until the player is in the main scene. The first poll that finds the player
        // there cancels the repeat and makes one announcement that depends on the activity status.
        if (CityMain.InMainScence())
        {
            CancelInvoke(BROAD_CHECK_FUN);
            ENUM_SpotActivityStatus status = ResourceSpotData.GetActivityStatus();
            // Open status broadcasts that spots are producing extra diamonds and shows the guide
            // prompt.
            if (status == ENUM_SpotActivityStatus.eOpen)
            {
                string strInfo = "[ff0000]资源点受神秘力量影响，正在产出大量钻石，大家抓紧时间啊！[-]";
                ChatMessage.BroadSystemMsg(strInfo, 1, 2, 0);
                GuidePrompt.PromptSpotActivity();
            }
            else if (status == ENUM_SpotActivityStatus.eWaiting)
            {
                int leftTime = ResourceSpotData.GetActivityTime();
                // In waiting status, the current minutes are announced only inside the 30-minute
                // window. Further away nothing is said now, and RecvActivityBroad schedules the
                // first clock call at the 30-minute mark. For example, 2000 s left gives no
                // message now and a clock call in 200 s.
                if (leftTime < FIRST_BROAD)
                {
                    BroadLeftTime(leftTime);
                }
                RecvActivityBroad(leftTime);
            }
            else
            {
                // Any other status gets the activity-ended message.
                string strInfo = "[ff0000]此次矿点资源爆发活动结束了！[-]";
                ChatMessage.BroadSystemMsg(strInfo, 1, 1, 0);
            }
        }
    }

    private void BroadLeftTime(int iTime)
    {
        // Converts seconds to whole minutes, rounding down, with a floor of 1 so the last minute
        // never reads 0. For example, 1500 s gives 25, and 59 s gives 0, which is shown as 1.
        iTime /= THIRD_BROAD;
        if (iTime <= 0) { iTime = 1; }
        string strInfo = "[ff0000]距矿点资源爆发还有" + iTime + "分钟，请大家做好准备！[-]";
        ChatMessage.BroadSystemMsg(strInfo, 1, 1, 0);
    }

    private void RecvActivityBroad(int iLeftTime)
    {
        // Cancels any pending clock call so that only one is queued, then schedules the next one
        // at the nearest threshold still ahead. With 1000 s left, 1000 is over 300, so the call
        // comes in 700 s at the 5-minute mark. With 200 s left, the delay is 140 s to the 1-minute
        // mark. At 60 s or less, nothing is scheduled.
        CancelInvoke(BROAD_CLOCK_FUN);
        if (iLeftTime > FIRST_BROAD)
        {
            int delayTime = iLeftTime - FIRST_BROAD;
            Invoke(BROAD_CLOCK_FUN, delayTime);
        }
        else if (iLeftTime > SCONDE_BROAD)
        {
            int delayTime = iLeftTime - SCONDE_BROAD;
            Invoke(BROAD_CLOCK_FUN, delayTime);
        }
        else if (iLeftTime > THIRD_BROAD)
        {
            int delayTime = iLeftTime - THIRD_BROAD;
            Invoke(BROAD_CLOCK_FUN, delayTime);
        }
    }

    private void BroadClockFun()
    {
        // Re-reads the left time from ResourceSpotData on each call. Above 60 s it announces the
        // minutes and chains the next threshold. At exactly 1800 s the strict > tests send the
        // next call to the 5-minute mark, 1500 s later. At 60 s or less the chain ends with the
        // coming-soon message.
        int leftTime = ResourceSpotData.GetActivityTime();
        if (leftTime > THIRD_BROAD)
        {
            BroadLeftTime(leftTime);
            RecvActivityBroad(leftTime);
        }
        else
        {
            string strInfo = "[ff0000]矿点资源爆发期马上就要来了，请大家做好准备！[-]";
            ChatMessage.BroadSystemMsg(strInfo, 1, 1, 0);
        }
    }

    /*************************主动请求服务器********************************/
    private void RecvOccupyApplySuc(byte[] bData, bool bPost)
    {
        // GetSpotData is dereferenced without a null check, so the scene and spot IDs must already
        // be known locally.
        CMD_G_ResSpotOccupyApplySuc suc = Converter.Bytes2Struct<CMD_G_ResSpotOccupyApplySuc>(bData);
        ResourceSpotData spotData = ResourceSpotData.GetSpotData(suc.iScenceID, suc.iSpotID);
        spotData.SetSpotInfo(suc);
        //军团资源
        CMD_G_FightTeamBase teamData = ClanData.MyData.GetData<CMD_G_FightTeamBase>(2);
        teamData.iResource = suc.iFood;
        ClanData.MyData[2] = teamData;
        //主角钻石
        if (!bPost)
        {
            // Only the requester's own reply updates diamonds; the _POST copy leaves them alone.
            CMD_G_MasterData master = TownMain.GetMasterInfo();
            master.iDiamond = suc.iDiamod;
            TownMain.SetMasterInfo(master);
        }
    }

    private void RecvOccupyApplyLost(byte[] bData)
    {
        CMD_G_ResSpotOccupyApplyLost lost = Converter.Bytes2Struct<CMD_G_ResSpotOccupyApplyLost>(bData);
        // The failure code is mapped through m_occupyLost for the toast text.
        Toast.Show("资源点攻打申请失败：[ff0000]" + m_occupyLost[(int)lost.iLostCode] + "[-]");
    }

    private void RecvOccupyChange(byte[] bData)
    {
        CMD_G_ResSpotOccupyChange change = Converter.Bytes2Struct<CMD_G_ResSpotOccupyChange>(bData);
        ResourceSpotData spotData = ResourceSpotData.GetSpotData(change.iScenceID, change.iSpotID);
        spotData.SetSpotInfo(change);

        // When this player leads the owning team, a nonzero m_iNoFightSlotID (set by
        // SendOccupyApply for an undefended, non-monster spot) is cleared and triggers a full
        // refresh. Otherwise only the settings panel, clan view and door are refreshed. All other
        // viewers get the full refresh.
        if (spotData.IsMine() && spotData.IsLeader())
        {
            if (m_iNoFightSlotID != 0)
            {
                m_iNoFightSlotID = 0;
                UpdatePanel(spotData);
            }
            else
            {
                UpdatePanelEx(spotData);
            }
        }
        else
        {
            UpdatePanel(spotData);
        }
        // Remembers this spot state in SpotSettingPanel; a later defence-setting success clears it
        // to null.
        SpotSettingPanel.m_spotDataOld = spotData;
    }

    private void RecvProductInfo(byte[] bData)
    {
        CMD_G_ResSpotProduct product = Converter.Bytes2Struct<CMD_G_ResSpotProduct>(bData);
        ResourceSpotData spotData = ResourceSpotData.GetSpotData(product.iScenceID, product.iSpotID);
        // Unlike most handlers here, this one tolerates an unknown spot; then only the worker
        // counts below are applied.
        if (spotData != null)
        {
            spotData.SetSpotInfo(product);

            // The product tip appears only for positive output, showing the spot's product value
            // with its current count.
            if (product.iOutput > 0)
            {
                G_NomalValue tValue = spotData.GetProductValue();
                tValue.iCount = spotData.GetProductCount();
                SpotProductTip.Create(tValue);
            }

            UpdatePanel(spotData);
        }

        // Worker counts are applied whether or not the spot was found.
        CMD_G_MasterData master = TownMain.GetMasterInfo();
        master.iWorker = product.iWorker;
        master.iMaxWorker = product.iMaxWorker;
        TownMain.SetMasterInfo(master);
    }

    private void RecvProtectTimeout(byte[] bData)
    {
        // The plain and _POST timeout messages use different structs, but both end the protection
        // of the spot they name.
        CMD_G_ResSpotApply apply = Converter.Bytes2Struct<CMD_G_ResSpotApply>(bData);
        ResourceSpotData spotData = ResourceSpotData.GetSpotData(apply.iScenceID, apply.iSpotID);
        spotData.SetSpotProtectTimeout();
    }

    private void RecvProtectTimeoutPost(byte[] bData)
    {
        CMD_GesSpotBase apply = Converter.Bytes2Struct<CMD_GesSpotBase>(bData);
        ResourceSpotData spotData = ResourceSpotData.GetSpotData(apply.iScenceID, apply.iSpotID);
        spotData.SetSpotProtectTimeout();
    }

    private void RecvDependApplySuc(byte[] bData)
    {
        // Stores the new defenders, refreshes the panels and clears the setting-panel state
        // remembered in RecvOccupyChange.
        CMD_G_ResSpotDepend depend = Converter.Bytes2Struct<CMD_G_ResSpotDepend>(bData);
        ResourceSpotData spotData = ResourceSpotData.GetSpotData(depend.iScenceID, depend.iSpotID);
        spotData.SetSpotInfo(depend);
        UpdatePanel(spotData);
        SpotSettingPanel.m_spotDataOld = null;
    }

    private void RecvDependApplySucPost(byte[] bData)
    {
        // The broadcast copy of a defence change is applied the same way as the requester's own
        // reply.
        CMD_G_ResSpotDependPost depend = Converter.Bytes2Struct<CMD_G_ResSpotDependPost>(bData);
        ResourceSpotData spotData = ResourceSpotData.GetSpotData(depend.iScenceID, depend.iSpotID);
        spotData.SetSpotInfo(depend);
        UpdatePanel(spotData);
        SpotSettingPanel.m_spotDataOld = null;
    }

    private void RecvHarvestApplySuc(byte[] bData)
    {
        CMD_G_ResSpotHarvestSuc harvest = Converter.Bytes2Struct<CMD_G_ResSpotHarvestSuc>(bData);
        ResourceSpotData spotData = ResourceSpotData.GetSpotData(harvest.iScenceID, harvest.iSpotID);
        spotData.SetSpotInfo(harvest);

        CMD_G_MasterData master = TownMain.GetMasterInfo();

        // SetDataByType writes the harvested output into the master data by resource type. The
        // worker counts are set on the same value, and then everything is stored at once by
        // SetMasterInfo.
        TownMain.SetDataByType(harvest.iResType, harvest.iOutput, ref master);

        master.iWorker = harvest.iWorker;
        master.iMaxWorker = harvest.iMaxWorkers;
        TownMain.SetMasterInfo(master);
        UpdatePanel(spotData);
    }

    private void RecvHarvestApplyLost(byte[] bData)
    {
        CMD_G_ResSpotHarvestLost lost = Converter.Bytes2Struct<CMD_G_ResSpotHarvestLost>(bData);
        // Harvest failures have no code table, so the raw numeric code is shown.
        Toast.Show("收获失败\n[ff0000]" + lost.iLostCode + "[-]");
    }

    private void RecvOccupyLost(byte[] bData)
    {
        CMD_G_ResSpotOccupyLost lost = Converter.Bytes2Struct<CMD_G_ResSpotOccupyLost>(bData);

        // Records the failed attack on the spot before telling the player.
        ResourceSpotData spotData = ResourceSpotData.GetSpotData(lost.iScenceID, lost.iSpotID);
        spotData.SetSpotInfo(lost);

        Toast.Show("资源点攻打失败");
    }

    private void RecvGiveUpSuc(byte[] bData)
    {
        CMD_G_ResSpotGiveUpSuc suc = Converter.Bytes2Struct<CMD_G_ResSpotGiveUpSuc>(bData);
        ResourceSpotData spotData = ResourceSpotData.GetSpotData(suc.iScenceID, suc.iSpotID);
        // Clears ownership on the spot, then credits the returned resource by type and applies the
        // worker counts before refreshing.
        spotData.GiveUp();

        CMD_G_MasterData master = TownMain.GetMasterInfo();
        TownMain.SetDataByType(suc.iResType, suc.iRes, ref master);

        master.iWorker = suc.iWorker;
        master.iMaxWorker = suc.iMaxWorkers;
        TownMain.SetMasterInfo(master);

        UpdatePanel(spotData);
    }

    private void RecvGiveUpSucPost(byte[] bData)
    {
        CMD_GesSpotBase suc = Converter.Bytes2Struct<CMD_GesSpotBase>(bData);
        ResourceSpotData spotData = ResourceSpotData.GetSpotData(suc.iScenceID, suc.iSpotID);
        // The broadcast copy only clears and refreshes the spot; the player's own resources are
        // untouched.
        spotData.GiveUp();
        UpdatePanel(spotData);
    }

    private void RecvGiveUpLost(byte[] bData)
    {
        CMD_G_ResSpotGiveUpFaiL lost = Converter.Bytes2Struct<CMD_G_ResSpotGiveUpFaiL>(bData);
        // The failure text comes from m_giveupLost, keyed by the code.
        Toast.Show("资源点放弃失败\n[ff0000]" + m_giveupLost[(int)lost.iLoseCode] + "[-]");
    }

    /**************************被动接收数据，不用主动请求***********************************/
    private void RecvScenceInfo(byte[] bData)
    {
        // There is no null check here, unlike RecvEntrySpotsInfo. UpdateSpots returns the scene
        // that ResourceScencePanel is then refreshed with.
        CMD_G_ResSpotInfo[] infos = Converter.Bytes2Structs<CMD_G_ResSpotInfo>(bData);
        ResourceScenceData scenceData = ResourceSpotData.UpdateSpots(infos);
        MasterWnd.UpdateDisplay<ResourceScencePanel>(scenceData);
    }

    private void RecvDependApplyFail(byte[] bData)
    {
        CMD_G_ResSpotDependFail lost = Converter.Bytes2Struct<CMD_G_ResSpotDependFail>(bData);
        // The failure text comes from m_dependLost, keyed by the code.
        Toast.Show("防御设置失败\n[ff0000]" + m_dependLost[(int)lost.iLoseCode] + "[-]");
    }

    private void RecvProductApplyLost(byte[] bData)
    {
        CMD_G_ResSpotApplyLost lost = Converter.Bytes2Struct<CMD_G_ResSpotApplyLost>(bData);
        // m_productFale holds text for codes 0, 2 and 3.
        Toast.Show("生产请求失败\n[ff0000]" + m_productFale[(int)lost.iLostCode] + "[-]");
    }

    private void RecvScenceExitSuc(byte[] bData)
    {

    }

    /*****************************************************/
    /// <summary>打pve战斗信息</summary>
    private void RecvPVEFightData(CMD_Net_Mes netMsg)
    {
        // The team fight data is stored first, then the battle is loaded.
        BattleMultiplayer.SetTeamPVE(netMsg);

        DuplicateMessage.LoadBattle();
    }

    /// <summary>打PVP战斗信息</summary>
    private void RecvPVPFightData(CMD_Net_Mes netMsg)
    {
        // Same order as the PVE case: store the fight data, then load the battle.
        BattleMultiplayer.SetTeamPVP(netMsg);

        DuplicateMessage.LoadBattle();
    }

	/// <summary>
	/// Static so that the static SendOccupyApply and the instance handler RecvOccupyChange share
	/// it. It holds the spot ID of a pending attack that needs no fight, or 0 otherwise.
	/// </summary>
	public static int m_iNoFightSlotID = 0;

    public static void SendOccupyApply(int iScenceID, int iSpotID, uint iTeamID, int iResType)
    {
        CMD_G_ResSpotOccupyApply apply = new CMD_G_ResSpotOccupyApply();
        apply.dwUserID = PlayerInfo.m_dwGameID;
        apply.dwTeamID = iTeamID;
        apply.iScenceID = iScenceID;
        apply.iSpotID = iSpotID;
        apply.iResType = iResType;

        ResourceSpotData spotData = ResourceSpotData.GetSpotData(iScenceID, iSpotID);
        // A target that is neither a monster nor defended marks the request as fightless; any
        // other target resets the marker. The spot must exist locally, since its data is read
        // without a null check.
        if(!spotData.IsMonster() && spotData.GetDependPlayerNum() <= 0)
        {
			m_iNoFightSlotID = iSpotID;
        }
        else
        {
			m_iNoFightSlotID = 0;
        }

        byte[] bData = Converter.Struct2Bytes<CMD_G_ResSpotOccupyApply>(apply);
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_OCCUPY_APPLY);
    }

    public static void SendProductApply(uint dwTeamID, int iScenceID, int iSpotID)
    {
        // Production, harvest and give-up requests all use CMD_G_ResSpotApply and differ only in
        // the sub ID they are sent under.
        CMD_G_ResSpotApply product = new CMD_G_ResSpotApply();
        product.dwUserID = PlayerInfo.m_dwGameID;
        product.iScenceID = iScenceID;
        product.iSpotID = iSpotID;
        product.dwTeamID = dwTeamID;

        byte[] bData = Converter.Struct2Bytes<CMD_G_ResSpotApply>(product);
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_PRODUCT_APPLY);
    }

    public static void SendDependApply(CMD_G_ResSpotDependApply dependApply)
    {
        dependApply.dwUserID = PlayerInfo.m_dwGameID;
        // A null defender list is replaced by three zeros before serialization.
        if (dependApply.iDependPlayers == null)
        {
            dependApply.iDependPlayers = new int[3];
        }
        byte[] bData = Converter.Struct2Bytes<CMD_G_ResSpotDependApply>(dependApply);
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_DEPEND_APPLY);
    }

    public static void SendDependApply(int iScenceID, int iSpotID, uint iTeamID, int[] iDependPlayers, string strVectory)
    {
        CMD_G_ResSpotDependApply dependApply = new CMD_G_ResSpotDependApply();
        dependApply.cVictorySign = strVectory;
        dependApply.dwUserID = PlayerInfo.m_dwGameID;
        dependApply.iDependPlayers = new int[3];
        // Copies at most three IDs, and the remaining slots stay 0. With 5 IDs, the first 3 are
        // sent; with 2 IDs, the third slot is 0. iDependPlayers must not be null, since its Length
        // is read.
        int LeftLen = (iDependPlayers.Length < dependApply.iDependPlayers.Length) ? iDependPlayers.Length : dependApply.iDependPlayers.Length;
        for (int i = 0; i < LeftLen; ++i)
        {
            dependApply.iDependPlayers[i] = iDependPlayers[i];
        }
        dependApply.iScenceID = iScenceID;
        dependApply.iSpotID = iSpotID;
        dependApply.dwTeamID = iTeamID;

        byte[] bData = Converter.Struct2Bytes<CMD_G_ResSpotDependApply>(dependApply);
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_DEPEND_APPLY);
    }

    public static void SendHarvestApply(uint dwTeamID, int iScenceID, int iSpotID)
    {
        CMD_G_ResSpotApply harvest = new CMD_G_ResSpotApply();
        harvest.dwUserID = PlayerInfo.m_dwGameID;
        harvest.iScenceID = iScenceID;
        harvest.iSpotID = iSpotID;
        harvest.dwTeamID = dwTeamID;
        byte[] bData = Converter.Struct2Bytes<CMD_G_ResSpotApply>(harvest);
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_HARVEST_APPLY);
    }

    public static void SendGiveUpApply(uint dwTeamID, int iScenceID, int iSpotID)
    {
        CMD_G_ResSpotApply giveup = new CMD_G_ResSpotApply();
        giveup.dwUserID = PlayerInfo.m_dwGameID;
        giveup.iScenceID = iScenceID;
        giveup.iSpotID = iSpotID;
        giveup.dwTeamID = dwTeamID;
        byte[] bData = Converter.Struct2Bytes<CMD_G_ResSpotApply>(giveup);
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_GIVEUP_APPLY);
    }

    public static void SendOutScence(int iScenceID)
    {
        CMD_G_ResScencExit exit = new CMD_G_ResScencExit();
        exit.dwUserID = PlayerInfo.m_dwGameID;
        exit.iScenceID = iScenceID;
        byte[] bData = Converter.Struct2Bytes<CMD_G_ResScencExit>(exit);
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_SCENCE_EXIT);
    }

    public static void SendScenceApply(int iRegionID, int iScenceID)
    {
        // The region's cached scene data is cleared before the request goes out.
        ResourceRegionData.ClearScence(iRegionID, iScenceID);
        CMD_G_ResSenceApply apply = new CMD_G_ResSenceApply();
        apply.dwUserID = PlayerInfo.m_dwGameID;
        apply.iAreaID = iRegionID;
        apply.iSceneID = iScenceID;
        byte[] bData = Converter.Struct2Bytes<CMD_G_ResSenceApply>(apply);
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_RES_GRAB, CMD_GAME.SUB_G_RESSPOT_SCENCE_APPLE);
    }

    private static void UpdatePanel(ResourceSpotData spotData)
    {
        // A full refresh covers the scene and spot panels, then everything in UpdatePanelEx.
        ResourceScencePanel.UpdateSpot(spotData);
        ResourceSpotPanel.UpdateSpot(spotData);
        UpdatePanelEx(spotData);
    }

    private static void UpdatePanelEx(ResourceSpotData spotData)
    {
        SpotSettingPanel.UpdateDisplay(spotData);
        // The as cast yields null when the current window is not a ClanViewInfo, and the Unity
        // object test then skips the dialog update.
        ClanViewInfo viewInfo = MasterWnd.Wnd as ClanViewInfo;
        if (viewInfo)
        {
            viewInfo.UpdateDialog();
        }
        BuildingModel.SDoorUpdateState();
        MasterWnd.UpdateDisplay<ClanViewInfo>(null);
    }

    private static void UpdatePanelActivity()
    {
        // Refreshes the views that show the activity state, including the door model.
        MasterWnd.UpdateDisplay<ResourceScencePanel>(null);
        BaseResourceGrabPopup.UpdateDisplay();
        BaseResourceGrabPopup.UpdateDisplay();
        BuildingModel.SDoorUpdateState();
    }
}
