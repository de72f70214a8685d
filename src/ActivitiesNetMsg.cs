/*
 * Client-side handler for activity network messages. Start registers main/sub command pairs, and
 * HandleNetMsg sends each incoming packet, by main ID and then sub ID, to a receiver. The receiver
 * decodes the bytes with Converter, updates ActivitiesData, TurntableData, master resources or
 * dragon-ball state, then refreshes the windows involved or shows a toast. Static Send methods
 * build request structs and send them through HandleGameNetMessage. ManagerStatusChange turns
 * activity status transitions into effects in the town, such as worker runs, dinner updates,
 * countdowns and building effects. The turntable draw ID is static state shared between
 * SendTurntableDraw and the later reward reply.
 */
using UnityEngine;

public class ActivitiesNetMsg : GameMsgHandler
{
    /// <summary>
    /// Pseudo-status passed to ManagerStatusChange when a known activity is refreshed without
    /// crossing the open boundary; 4 lies outside the E_Status values 0 to 2, so it never matches
    /// one of them.
    /// </summary>
    private const int STATUS_UPDATE = 4;
    private const int STATUS_OPEN = 1;
    private const int STATUS_CLOSE = 2;
    private const int STATUS_WEIT = 0;

    public ActivitiesNetMsg()
    { 
    }
    /// <summary>
    /// Toast text for each dragon-ball failure code; both SUB_G_DRAGONBALL_FAIL and
    /// SUB_G_DRAGONBALL_WISHING_FAIL look up the server's enFail value here.
    /// </summary>
    XMap<ENUM_DragonBallFial, string> dragonBallString = new XMap<ENUM_DragonBallFial,string>()
    {
        {ENUM_DragonBallFial.DRAGONBALL_NO_ACCESS,"领主没有达到开启条件"},
        {ENUM_DragonBallFial.DRAGONBALL_CLOSE,"龙珠活动关闭"},
        {ENUM_DragonBallFial.DRAGONBALL_COMPLETE,"当天龙珠活动已完成"},
        {ENUM_DragonBallFial.DRAGONBALL_NO_RES,"资源不足"},
        {ENUM_DragonBallFial.DRAGONBALL_NO_BAG,"背包空间不足"},
        {ENUM_DragonBallFial.DRAGONBALL_NO_ELM_BAG,"纹章包空间不足"},
        {ENUM_DragonBallFial.DRAGONBALL_RECEIVED,"龙珠许愿奖励已领取"},
        {ENUM_DragonBallFial.DRAGONBALL_SEVERN_FULL,"已集齐七颗"},
    };

    /// <summary>
    /// Turntable ID of the last draw sent by SendTurntableDraw; RcvTurntableReward reads it to find
    /// which turntable a reward reply belongs to, so a reply is matched to the most recent request,
    /// and the value stays 0 until a first draw is sent.
    /// </summary>
    static protected int m_iApplyTurntableID = 0;

    /// <summary>
    /// Each pair registered here needs a matching case in HandleNetMsg; OnDestroy undoes the
    /// registrations.
    /// </summary>
    void Start()
    {
        //注册活动的推送消息
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_UPDATE);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_REWARD);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_DEL);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_DATA_ERROR);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_BAG_FULL);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_NO_DIAMOND);
        //转盘活动
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_UPDATE);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_NO_DIAMOND);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_NO_GOLD);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_NO_TIMES);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_REWARD);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_BROADCAST);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_CDKEY_INVALID);
        //礼包活动
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ACTIVE_PRESENT);       
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ACTIVE_PRESENT_DESC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ACTIVE_DEC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ACTIVE_REWARD_UPDATE);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_PRESENT_ERROR);        
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_PRESENT_SUC);

        //新增活动
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_PRESENT_ADD); 
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_DRAGONBALL_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_DRAGONBALL_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_DRAGONBALL_WISHING_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_DRAGONBALL_WISHING_FAIL);

    }




    /// <summary>
    /// The main ID picks the group and the sub ID picks the receiver, which gets the raw payload.
    /// An unknown sub ID under MAIN_G_ENTER_ENV falls through silently, while an unknown sub ID
    /// under MAIN_G_ACTIVE_EVENT_CITY, or an unknown main ID, logs an error.
    /// </summary>
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        Debug.Log((CMD_GAME)netData.dwSubID);
        switch ((CMD_GAME)netData.dwMainID)
        {
            case CMD_GAME.MAIN_G_ENTER_ENV :
                {
                    switch ((CMD_GAME)netData.dwSubID )
                    {
                        case CMD_GAME.SUB_G_ACTIVE_PRESENT:
                            {
                                RecvActivePresent(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_ACTIVE_PRESENT_DESC:
                            {
                                SUB_G_ACTIVE_PRESENT_DESC(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_ACTIVE_DEC:
                            {
                                SUB_G_ACTIVE_DEC(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_ACTIVE_REWARD_UPDATE:
                            {
                                SUB_G_ACTIVE_REWARD_UPDATE(netData.byteData);
                            }
                            break;
                    }
                }
                break;
            case CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY :
                {
                    switch ((CMD_GAME)netData.dwSubID)
                    {
                        case CMD_GAME.SUB_G_ACTIVE_UPDATE:
                            {
                                RcvActiveUpdate(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_ACTIVE_REWARD:
                            {
                                RcvActiveReward(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_ACTIVE_DEL:
                            {
                                RcvActiveDel(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_ACTIVE_DATA_ERROR:
                            {
                                Toast.Show("活动配置错误",null,"DynamicPrefabs/UIToast/Toast");
                            }
                            break;
                        case CMD_GAME.SUB_G_ACTIVE_BAG_FULL:
                            {
                                RcvActiveBagFull(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_ACTIVE_NO_DIAMOND:
                            {
                                RcvActiveNoDiamond(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_TURNTABLE_UPDATE :
                            {
                                RcvTurntableUpdate(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_TURNTABLE_NO_DIAMOND:
                            {
                                RcvTurntableNoDiamond(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_TURNTABLE_NO_GOLD:
                            {
                                RcvTurntableNoGold(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_TURNTABLE_NO_TIMES :
                            {
                                RcvTurntableNoTimes(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_TURNTABLE_REWARD :
                            {
                                RcvTurntableReward(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_CDKEY_INVALID :
                            {
                                RcvCDKeyInValid(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_TURNTABLE_BROADCAST :
                            {
                                RcvTurntableBroadcast(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_ACTIVE_PRESENT_SUC:
                            {
                                RecvPresentSuc(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_ACTIVE_PRESENT_ERROR:
                            {
                                RecvPresentError(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_ACTIVE_PRESENT_ADD:
                            {
                                SUB_G_ACTIVE_PRESENT_ADD(netData.byteData);
                            }
                            break;
                       case CMD_GAME.SUB_G_DRAGONBALL_SUC:
                            {
                                SUB_G_DRAGONBALL_SUC(netData.byteData);
                            }
                            break;
                       case CMD_GAME.SUB_G_DRAGONBALL_FAIL:
                            {
                                SUB_G_DRAGONBALL_FAIL(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_DRAGONBALL_WISHING_SUC:
                            {
                                SUB_G_DRAGONBALL_WISHING_SUC(netData.byteData);
                            }
                            break;
                        case CMD_GAME.SUB_G_DRAGONBALL_WISHING_FAIL:
                            {
                                SUB_G_DRAGONBALL_WISHING_FAIL(netData.byteData);
                            }
                            break;
                        default :
                            Debug.LogError("error msg !");
                            break;
                    }   
                }
                break;
            default :
                Debug.LogError("error msg !");
                break;
        }
    }

    void OnDestroy()
    {
        UnregisterNetEventSelf();
    }

    /// <summary>
    /// The payload is an array of present records decoded from offset 0 and handed to
    /// ActivitiesData in one call.
    /// </summary>
    void RecvActivePresent(byte[] bData)
    {
        CMD_G_Present[] data = Converter.Bytes2Structs<CMD_G_Present>(bData, 0);
        ActivitiesData.AddPresentData(data);
    }

    void SUB_G_ACTIVE_PRESENT_DESC(byte[] bData)
    {
        CMD_G_PresentDesc[] data =  Converter.Bytes2Structs<CMD_G_PresentDesc>(bData, 0);
        ActivitiesData.AddPresentDesc(data);
    }

    /// <summary>
    /// Each activity description in the payload updates that activity's time data, one entry at a
    /// time.
    /// </summary>
    void SUB_G_ACTIVE_DEC(byte[] bData)
    {
        ActiveDsc[] data = Converter.Bytes2Structs<ActiveDsc>(bData, 0);
        foreach (ActiveDsc one in data)
        {
            ActivitiesData.ChangeActivitesTime(one);
        }
    }

    void SUB_G_ACTIVE_REWARD_UPDATE(byte[] bData)
    {
        G_ActiveEventReward[] data = Converter.Bytes2Structs<G_ActiveEventReward>(bData,0);
        foreach (G_ActiveEventReward one in data)
        {
            ActivitiesData.ChangeActivitesReward(one);
        }
    }

    /// <summary>
    /// Applies a batch of activity updates. For each entry a negative time becomes 0 with status
    /// eWeit. The activity is then added if unknown or updated if known, and ManagerStatusChange is
    /// told what kind of transition happened. After the loop every activity-related view is
    /// refreshed once.
    /// </summary>
    void RcvActiveUpdate(byte[] bData)
    {
        CMD_G_ActiveEventRewardUpdate[] data = Converter.Bytes2Structs<CMD_G_ActiveEventRewardUpdate>(bData, 0);
        CMD_G_ActiveEventRewardUpdate one = new CMD_G_ActiveEventRewardUpdate();
        foreach (CMD_G_ActiveEventRewardUpdate a in data)
        {
            Debug.Log(a.iTimeStatus + ":" + a.iTime + ":" + a.iActiveQuanity + ":" + a.iActiveID);
            one = a;
            if (one.iTime < 0)//服务器发的-1东西，是用于按任意键领取，此处用于客户端活动界面也允许领取
            {
                one.iTime = 0;
                one.iTimeStatus = (int)ActivityStatusControl.E_Status.eWeit;
            }
            // A null result means the client holds no activity with this ID yet.
            ActivitiesData activityData = ActivitiesData.GetByID(one.iActiveID);
            if (activityData == null)
            {
                bool isFinish = false;
                activityData = ActivitiesData.AddData(one, ref isFinish);
                if (isFinish)//如果该条数据是直接插进来的，则让他状态为close，这样才能发生状态变化
                {
                    one.iTimeStatus = (int)ActivityStatusControl.E_Status.eClose;
                }
                // For a new activity the reported transition is the incoming status itself, or
                // eClose when isFinish was set; for example, an incoming 1 for an unknown type-32
                // ID reports eOpen and starts the worker run.
                ManagerStatusChange(activityData.GetActivityType(), one.iTimeStatus);
            }
            else
            {
                // The transition comes from comparing the stored status with the incoming one.
                // Stored eOpen with incoming 2 gives eClose, and stored eClose with incoming 1
                // gives eOpen. Stored eWeit with incoming 2, or open staying open, gives
                // STATUS_UPDATE.
                int iType = 0;
                //活动数据原先开启，现在关闭了
                if (activityData.GetOpenStatus() == ActivityStatusControl.E_Status.eOpen && one.iTimeStatus != (int)ActivityStatusControl.E_Status.eOpen)
                {
                    iType = (int)ActivityStatusControl.E_Status.eClose;
                }
                else if (activityData.GetOpenStatus() != ActivityStatusControl.E_Status.eOpen && one.iTimeStatus == (int)ActivityStatusControl.E_Status.eOpen)
                {
                    iType = (int)ActivityStatusControl.E_Status.eOpen;
                }
                else
                {
                    iType = STATUS_UPDATE;
                }

                // The state is stored before ManagerStatusChange runs, so handlers that read
                // ActivitiesData back, such as the type-33 countdown and the type-41 building
                // effects, see the new values.
                activityData.UpdateState(one);
                ManagerStatusChange(activityData.GetActivityType(), iType);
            }
            // Extra per-entry refresh keyed by activity type; only type 39 has one.
            switch(activityData.GetActivityType())
            {
                case 39:
                    {
                        MasterWnd.UpdateDisplay<WndSCPvPFinalEight>(ServerClanPvPData.myData);
                    }
                    break;
                default :
                    break;
            }
        }

        //刷新UI
        MasterWnd.UpdateDisplay<ActivitiesMainPanel>(new CMD_G_ActiveEventRewardUpdate());
        MasterWnd.UpdateDisplay<AccumulateChargePanel>(null);
        FamilyReunionDinner.UpdateDinner();
        MainUI.UpdateLayout();
        ActivityButtonList.UpdateDisplay();

    }

    /// <summary>
    /// Handles a reward grant. The packet carries new resource totals that overwrite the master
    /// data. The matching activity's stored net data is then marked closed, except for type 32,
    /// which closes only when its last claim was used.
    /// </summary>
    void RcvActiveReward(byte[] bData)
    {
        CMD_G_ActiveEventReward data = Converter.Bytes2Struct<CMD_G_ActiveEventReward>(bData);
        //资源更新
        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        // These values replace the current totals rather than adding to them; several fields are
        // cast to int.
        masterData.iGold = (int)data.iGold;
        masterData.iFood = (int)data.iFood;
        masterData.iGradeXp = (int)data.iXP;
        masterData.iPotential = data.iTalent;
        masterData.iRankXp = (int)data.iPrestige;
        masterData.iStamina = data.iStamina;
        masterData.iDiamond = data.iDiamod;
        TownMain.SetMasterInfo(masterData, false);

        //数据走向
        ActivitiesData activitiesData = ActivitiesData.GetByID(data.iAEID);
        // For an unknown activity the resources above are already applied, and no view is
        // refreshed.
        if (activitiesData == null)
        {
            return;
        }
        CMD_G_ActiveEventRewardUpdate updateData = activitiesData.GetNetData();
        updateData.iActiveID = data.iAEID;
        // Example for type 32: with GetLeftTimes() at 3 the status is left as it is; at 1 this
        // reward used the last claim, so the quantity is raised by one and the activity is closed.
        if (activitiesData.GetActivityType() != 32)
        {
            updateData.iActiveStatus = (int)ActivityStatusControl.E_Status.eClose;
        }
        else
        {
            if (activitiesData.GetLeftTimes() <= 1)//如果红包已经领完，则变成领取次数加1已达上限，则变成关闭状态
            {
                updateData.iActiveQuanity++;
                updateData.iActiveStatus = (int)ActivityStatusControl.E_Status.eClose;
            }  
        }
        activitiesData.UpdateState(updateData);

        //刷新UI
        MasterWnd.UpdateDisplay<ActivitiesMainPanel>(updateData);
        MasterWnd.UpdateDisplay<BuyGiftBagPanel>(null);
        FamilyReunionDinner.UpdateDinner();
        MainUI.UpdateLayout();
        ActivityButtonList.UpdateDisplay();
    }


    /// <summary>
    /// Layout of one deleted activity ID; the SUB_G_ACTIVE_DEL payload is an array of these.
    /// </summary>
    struct delActiveStruct
    {
        public int id;
    }
    void RcvActiveDel(byte[] bData)
    {
        delActiveStruct[] delData = Converter.Bytes2Structs<delActiveStruct>(bData, 0);
        ActivitiesData activityData = null;
        foreach (delActiveStruct a in delData)
        {
            // Remove returns the removed activity or null, so only activities that existed send an
            // eClose transition and have their type-specific effects shut down.
            activityData = ActivitiesData.Remove(a.id);
            if (activityData != null)
            {
                ManagerStatusChange(activityData.GetActivityType(), (int)ActivityStatusControl.E_Status.eClose);
            }
        }
        MasterWnd.UpdateDisplay<ActivitiesMainPanel>(new CMD_G_ActiveEventRewardUpdate());
        MainUI.UpdateLayout();
    }


    void RcvActiveBagFull(byte[] bData)
    {
        Toast.Show("背包已满，请先清理背包",null, "DynamicPrefabs/UIToast/Toast");
    }

    void RcvActiveNoDiamond(byte[] bData)
    {
        Toast.Show("您的钻石不足，请充值",null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// Each entry either creates a turntable or overwrites the one with the same ID; turntables
    /// missing from the payload are left untouched.
    /// </summary>
    void RcvTurntableUpdate(byte[] bData)
    {
        CMD_G_TurntableInfo[] data = Converter.Bytes2Structs<CMD_G_TurntableInfo>(bData, 0);
        TurntableData _data = null;
        foreach (CMD_G_TurntableInfo a in data)
        {
            Debug.LogError("——————————————收到转盘数据 ："+a.iTurntableID + ":" + a.reward.Length + ":" + a.iOpen);
            _data = TurntableData.FindTurnTableByType(a.iTurntableID);
            if (_data == null)
            {
                _data = TurntableData.AddTurntable(a);
            }
            else
            {
                _data.SetNewData(a);
            }
        }
    }

    /// <summary>
    /// Each turntable failure reply first calls LotteryActivitiesPanel.TurntableError and then
    /// shows its own toast; the payload is not read.
    /// </summary>
    void RcvTurntableNoDiamond(byte[] bData)
    {
        LotteryActivitiesPanel.TurntableError();
        Toast.Show("您的钻石不足，请充值！", null, "DynamicPrefabs/UIToast/Toast");
    }

    void RcvTurntableNoGold(byte[] bData)
    {
        LotteryActivitiesPanel.TurntableError();
        Toast.Show("您的金币不足，请去淘金！",null, "DynamicPrefabs/UIToast/Toast");
    }

    void RcvTurntableNoTimes(byte[] bData)
    {
        LotteryActivitiesPanel.TurntableError();
        Toast.Show("您的次数已用完！",null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// Handles the reward for the most recent draw. The turntable is found by m_iApplyTurntableID,
    /// not by anything in the payload, and its count is reduced using the packet's iAEID. Resource
    /// totals then overwrite the master data, as in RcvActiveReward, before the wheel animation
    /// starts.
    /// </summary>
    void RcvTurntableReward(byte[] bData)
    {
        CMD_G_ActiveEventReward data = Converter.Bytes2Struct<CMD_G_ActiveEventReward>(bData);
        TurntableData _turntable = TurntableData.FindTurnTableByType(m_iApplyTurntableID);
        if (_turntable == null)
        {
            Debug.LogError("error type = " + m_iApplyTurntableID);
            return;
        }
        Debug.Log("Turn: " + data.iAEID);
        _turntable.ReduseTime(data.iAEID);

        //资源更新
        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        masterData.iGold = (int)data.iGold;
        masterData.iFood = (int)data.iFood;
        masterData.iGradeXp = (int)data.iXP;
        masterData.iPotential = data.iTalent;
        masterData.iRankXp = (int)data.iPrestige;
        masterData.iStamina = data.iStamina;
        masterData.iDiamond = data.iDiamod;
        MasterData.Status = MasterData.MasterStatus.STAT_TURNTABLE;
        TownMain.SetMasterInfo(masterData, false);
        LotteryActivitiesPanel.TurntalbeRun();

        // The activity button list is refreshed only when the normal turntable has no draws left,
        // for example after its last draw.
        if (TurntableData.FindTurnTableByType((int)TurntableData.E_TurntableID.eNomal).GetLeftTime() <= 0)
        {
            ActivityButtonList.UpdateDisplay();
        }

    }
    void RcvCDKeyInValid(byte[] bData)
    {
        Toast.Show("无效的CDKEY！,请确认输入正确！",null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// AddBroadcast stores the broadcast and returns the text, which is posted to chat for every
    /// broadcast; the turntable panel is refreshed only when the winner's nickname differs from the
    /// local player's.
    /// </summary>
    void RcvTurntableBroadcast(byte[] bData)
    {
        CMD_G_TurntableBroadcast data = Converter.Bytes2Struct<CMD_G_TurntableBroadcast>(bData);
        string res = TurntableData.AddBroadcast(data);
        if (TownMain.MasterInfo.cNickName != data.cNickName)
        {
            MasterWnd.UpdateDisplay<TurntablePanel>(null);
        }
        ChatMessage.BroadSystemMsg(res, 3, 1, 0);
    }


    /// <summary>
    /// The payload is a single int index of the claimed present, which is removed locally before
    /// the compensation panel and the main layout are refreshed.
    /// </summary>
    void RecvPresentSuc(byte[] bData)
    {
        int index = Converter.Bytes2Int(bData);
        Toast.Show("奖励领取成功!", null, "DynamicPrefabs/UIToast/Toast");
        ActivitiesData.DeleteOne(index);
        MasterWnd.UpdateDisplay<CompensationPanel>(null);
        MasterWnd.Wnd.UpdateDisplay(null);
        MainUI.UpdateLayout();                    
        
    }
    void RecvPresentError(byte[] bData)
    {
        
        Toast.Show("该奖励已领取过了!",null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// One added present arrives as a single struct. It is split into a present record and a
    /// description, both keyed by the same iSLotID, and they go through the same ActivitiesData
    /// paths as the bulk SUB_G_ACTIVE_PRESENT and SUB_G_ACTIVE_PRESENT_DESC messages.
    /// </summary>
    void SUB_G_ACTIVE_PRESENT_ADD(byte[] bData)
    {
        CMD_G_PresentAdd pre = Converter.Bytes2Struct<CMD_G_PresentAdd>(bData);
        ActivitiesData.AddPresentData(new CMD_G_Present()
        {
            dwUID = pre.dwUID,
            iIndex = pre.iIndex,
            iP_Count = pre.iP_Count,
            iP_ID = pre.iP_ID,
            iSLotID = pre.iSLotID,
        });

        ActivitiesData.AddPresentDesc(new CMD_G_PresentDesc()
        {
            iSLotID = pre.iSLotID,
            cDesc = pre.cDesc,
        });
        MasterWnd.UpdateDisplay<CompensationPanel>(null);
        MasterWnd.Wnd.UpdateDisplay(null);
        MainUI.UpdateLayout();                    

    }


    /// <summary>
    /// Applies the dragon-ball find rewards, then plays the multi-find animation on the find window
    /// and shows the result for iDragonBallID when it ends.
    /// </summary>
    void SUB_G_DRAGONBALL_SUC(byte[] bData)
    {
        CMD_G_DragonBallFindSuc rewardData = Converter.Bytes2Struct<CMD_G_DragonBallFindSuc>(bData);
        //Resource and other
        foreach(G_NomalValue info in rewardData.normalValue)
        {
            // Only resource-type values are applied. Each one reads, modifies and writes back the
            // master info, so later entries build on earlier ones.
            if (info.iType ==  (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES)
            {
                Debug.LogError("=========="+info.iID+"..."+info.iCount);
                CMD_G_MasterData masMsg = TownMain.GetMasterInfo();
                TownMain.SetDataByType(info.iID, info.iCount, ref masMsg);
                TownMain.SetMasterInfo(masMsg, false);
            }
        }

        //UI
        MasterWnd.UpdateDisplay<WndDragonBall>(null);
        // The animation count comes from DragonBallData.myData.GetBallNum(); the callback captures
        // rewardData and reads WndDragonBallFind.mIntance again when the animation ends.
        MultipleAnimation.Create(WndDragonBallFind.mIntance.gameObject, DragonBallData.myData.GetBallNum(), delegate()
           {
               WndDBFindResult.Create(WndDragonBallFind.mIntance.gameObject, rewardData.iDragonBallID);
           });
    }


    void SUB_G_DRAGONBALL_FAIL(byte[] bData)
    {
        // enFail is cast to ENUM_DragonBallFial, and its text is looked up in dragonBallString.
        CMD_G_DragonBallFindFail fail = Converter.Bytes2Struct<CMD_G_DragonBallFindFail>(bData);
        Toast.Show(dragonBallString[(ENUM_DragonBallFial)fail.enFail], null, "DynamicPrefabs/UIToast/Toast");
    }


    void SUB_G_DRAGONBALL_WISHING_SUC(byte[] bData)
    {
        // Applies resources the same way as SUB_G_DRAGONBALL_SUC; afterwards only the wishing
        // button is refreshed, and only if the dragon-ball window instance exists.
        CMD_G_DragonBallWishSuc rewardData = Converter.Bytes2Struct<CMD_G_DragonBallWishSuc>(bData);
        //Resource and other
        foreach(G_NomalValue info in rewardData.normalValue)
        {
            if (info.iType ==  (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES)
            {
                CMD_G_MasterData masMsg = TownMain.GetMasterInfo();
                TownMain.SetDataByType(info.iID, info.iCount, ref masMsg);
                TownMain.SetMasterInfo(masMsg, false);
            }
        }
        WndDragonBall dragonBallWnd = MasterWnd.GetInstance<WndDragonBall>();
        if(dragonBallWnd != null)
        {
            dragonBallWnd.UpdateWishingButton();
        }
    }


    void SUB_G_DRAGONBALL_WISHING_FAIL(byte[] bData)
    {
        CMD_G_DragonBallWishFail fail = Converter.Bytes2Struct<CMD_G_DragonBallWishFail>(bData);
        Toast.Show(dragonBallString[(ENUM_DragonBallFial)fail.enFail], null, "DynamicPrefabs/UIToast/Toast");
    }








    /// <summary>
    /// Client-side checks before claiming: the activity must exist, have completion state
    /// ACTIVE_COMPLETED, have at least one claim left and be open. The first failing check shows
    /// its toast and returns false; otherwise the request is sent and true is returned.
    /// </summary>
    public static bool SendActiveRequest(ActivitiesData data)
    {
        if (data == null)
        {
            Toast.Show("此活动未开启或已关闭！",null, "DynamicPrefabs/UIToast/Toast");
            return false;
        }
        if(data.GetCompeleteState() != (int)ENUM_ActiveStatus.ACTIVE_COMPLETED)
        {
            Toast.Show("点你妹啊，我的红包早被你抢走了！",null, "DynamicPrefabs/UIToast/Toast");
            return false;
        }
        if (data.GetLeftTimes() <= 0)
        {
            Toast.Show("点你妹啊，我的红包早被你抢走了！",null, "DynamicPrefabs/UIToast/Toast");
            return false;
        }
        if (data.GetOpenStatus() != ActivityStatusControl.E_Status.eOpen )
        {
            Toast.Show("此活动未开启或已关闭！",null, "DynamicPrefabs/UIToast/Toast");
            return false;
        }
        SendActiveRequest(data.GetID());
        return true;
    }

    public static void SendActiveRequest(int iID)
    {
        // The request carries only the player's game ID and the activity ID.
        CMD_G_ActiveEventRewardRequest request = new CMD_G_ActiveEventRewardRequest();
        request.dwUserID = PlayerInfo.m_dwGameID;
        request.iActiveID = iID;
        byte[] sendData = Converter.Struct2Bytes(request);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_REWARD_REQUEST);
    }

    public static void SendVerficationApply(string strTel)
    {
    }

    public static void SendVerficationConfirm(string strVerfication)
    {
    }

    /// <summary>
    /// Records iID in m_iApplyTurntableID before sending, so RcvTurntableReward applies the reply
    /// to this turntable; a second draw sent before the reply arrives changes that target.
    /// </summary>
    public static void SendTurntableDraw(int iID)
    {
        CMD_G_TurntableDrawRequest request = new CMD_G_TurntableDrawRequest();
        request.dwUserID = PlayerInfo.m_dwGameID;
        request.iTurntableID = iID;
        m_iApplyTurntableID = iID;
        byte[] sendData = Converter.Struct2Bytes(request);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_DRAW);
    }

    public static void SendCDKeyRequest(string strKey)
    {
        CMD_G_CDKEYReward data = new CMD_G_CDKEYReward();
        data.cCDKEY = strKey;
        data.dwUserID = PlayerInfo.m_dwGameID;
        byte[] sendData = Converter.Struct2Bytes(data);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_CDKEY_REWARD);
    }

	public static void SendPresentApply(int iIndex)
	{
        // Looks up the stored present by index, writes the current player's game ID into dwUID and
        // sends the record back under SUB_G_ACTIVE_PRESENT.
        CMD_G_Present pres = ActivitiesData.GetPresentData(iIndex);
        pres.dwUID = PlayerInfo.m_dwGameID;
        byte[] sendData = Converter.Struct2Bytes(pres);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_PRESENT);
	}

    /// <summary>
    /// Maps an activity type and a transition (an E_Status value or STATUS_UPDATE) to effects in
    /// the town. Types without a case, and statuses without a branch, do nothing.
    /// </summary>
    static void ManagerStatusChange(int iType, int iStatus)
    {
        switch(iType)
        {
            // Type 32: STATUS_UPDATE calls WorkerMain.DeleteRedBag(1); eOpen starts workers up to
            // the master's iMaxWorker in the eRedBag state and posts a chat notice; eClose or
            // eWeit stops all of them.
            case 32 :
                {
                    if (iStatus == STATUS_UPDATE)
                    {
                        WorkerMain.DeleteRedBag(1);
                    }
                    else if (iStatus == (int)ActivityStatusControl.E_Status.eOpen)
                    {
                        WorkerMain.StartWork(null, 0, TownMain.GetMasterInfo().iMaxWorker, E_WorkerMainState.eRedBag);
                        ChatMessage.BroadSystemMsg("[ff0000]有些不守规矩的工人拿了加班费不加班，正在城里乱跑呢，领主大人赶紧揪出这些懒惰的家伙吧。[-]");
                    }
                    else if(iStatus == (int)ActivityStatusControl.E_Status.eClose || iStatus == (int)ActivityStatusControl.E_Status.eWeit)
                    {
                        WorkerMain.AllStopRedBag();
                    }
                }
                break;
            // Type 31: every transition except eWeit refreshes the dinner, and eOpen also posts a
            // chat notice.
            case 31 :
                {
                    if (iStatus != (int)ActivityStatusControl.E_Status.eWeit)
                    {
                        FamilyReunionDinner.UpdateDinner();
                    }
                    if (iStatus == (int)ActivityStatusControl.E_Status.eOpen)
                    {
                        ChatMessage.BroadSystemMsg("[ff0000]年夜饭已经全部上桌了，小伙伴们赶紧坐好大吃大喝吧。（除夕，19:00~22:00和元宵节19:00~22:00可以免费领取年夜饭！）[-]");
                    }
                }
                break;
            // Type 33: on eOpen a countdown is created from the status time of the first type-33
            // activity, which RcvActiveUpdate has already stored.
            case 33 :
                {
                    if (iStatus == (int)ActivityStatusControl.E_Status.eOpen)
                    {
                        ActivitiesData _data = ActivitiesData.GetFirstDataByType(iType);
                        TimeCountDown.Create((int)_data.GetStatusTime());
                    }
                }
                break;
            // Type 41: the status value is ignored, and every known building is checked again by
            // SetBuildingActivity.
            case 41:
                {
                    Debug.LogError("51活动");
                    foreach ( BuildingDataInfo data in BuildingManager.m_buildingDataList.Values)
                    {
                        SetBuildingActivity(data);
                    }
                }
                break;
            default:
                break;
        }

    }


   //set活动
    public static void SetBuildingActivity( BuildingDataInfo buildData)
    {
        // Only bar and hall buildings are affected. The effect is 41 when the first type-41
        // activity has iActiveStatus above 0, and 0 otherwise, including when no such activity
        // exists; for example, status 1 gives 41 and status 0 gives 0.
        if (buildData.iBuildingType == (int)E_BuildType.eBUILD_BAR || buildData.iBuildingType == (int)E_BuildType.eBUILD_HALL)
        {
            // Buildings of grade 0 or lower return early, so their activityEffect keeps whatever
            // value it had.
            if (buildData.iBuildingGrade <= 0)//对不存在的建筑取消显示特效
            {
                return;
            }
            bool bActivity = false;
            ActivitiesData _data =  ActivitiesData.GetFirstDataByType(41);
            if (_data != null)
            {
                bActivity = (_data.GetNetData().iActiveStatus > 0) ? true : false;
            }
            buildData.activityEffect = (bActivity) ? 41 : 0;
            //刷新建筑显示
            if (buildData.buildingModel != null)
            {
                // A building without a loaded model stores the value only in buildData.
                buildData.buildingModel.activityEffect = buildData.activityEffect;
                buildData.buildingModel.SetActivityEffect(bActivity);
            }
        }
    }
}
