/*
 * Handles the worship network messages from the server and sends the client's worship requests.
 * Each (main, sub) command pair is packed into one long key that maps to a handler delegate. Start
 * calls RegisterMsg, which clears old entries before registering, and HandleNetMsg rebuilds the
 * same key to dispatch each message. The handlers write into the static SacrificeData tables and
 * refresh whichever window m_interfaceType names, either the sub or the main window. The static
 * senders serialize request structs and send them under MAIN_G_WORSHIP_EVENT_CITY.
 */
using UnityEngine;
using System.Collections.Generic;

public class SacrificeMessage : GameMsgHandler
{
    public SacrificeMessage()
    {
    }

    private delegate void ReceiveMsg(CMD_Net_Mes nm);

    /// <summary>
    /// The keys are boxed long values built as (main &lt;&lt; 32) + sub, and the values are
    /// ReceiveMsg delegates. HandleNetMsg must build its key the same way, as a long, for the
    /// lookup to match.
    /// </summary>
    Dictionary<System.ValueType, System.Object> MesParser = new Dictionary<System.ValueType, System.Object>();

    // Use this for initialization
    void Start()
    {
        RegisterMsg();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /*
     * 注册
     */
    void Regist(CMD_GAME main, CMD_GAME sub, ReceiveMsg parser)
    {
        RegisterNetEvent(main, sub);

        // Main goes in the high 32 bits and sub in the low ones. For example, main 5 and sub 3
        // give 5 * 4294967296 + 3 = 21474836483. Dictionary.Add throws on a repeated key, which is
        // why RegisterMsg clears the table first.
        MesParser.Add(((long)main << 32) + (int)sub, parser);
    }

    /*
     * 清除登记
     */
    void ClearMessage()
    {
        foreach (var pair in MesParser)
        {
            // Unpacks the key by shifting out main and masking the low 32 bits for sub, which
            // reverses what Regist packed.
            long main = (long)pair.Key >> 32;
            long sub = (long)pair.Key & 0xffffffff;
            UnregisterNetEvent((CMD_GAME)main, (CMD_GAME)sub);
        }

        MesParser.Clear();
    }

    /*
     * 注册
     */
    void RegisterMsg()
    {
        // Unregisters and empties every earlier entry, so calling RegisterMsg again does not hit
        // duplicate-key errors.
        ClearMessage();

        Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_STATUS_UPDATE, SacrificeStatusUpdate);
        Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_REWARD, SacrificeReward);
        Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_DATA_ERROR, SacrificeError);
        Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_BAG_FULL, SacrificeBagFull);
        Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_NO_DIAMOND, SacrificeDiamond);
        Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_NO_VIPTIME, SacrificeVip);
        Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_COUNT_UPDATE, SacrificeVipStatusUpdate);//VIP次数已用完更新
    }

    /*
     * 接受
     */
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // A command with no registered handler is ignored without error.
        long cmd = ((long)netData.dwMainID << 32) + netData.dwSubID;
        if (MesParser.ContainsKey(cmd))
        {
            ((ReceiveMsg)MesParser[cmd]).Invoke(netData);
        }
    }

    /*
     * 祭祀进度数据更新
     */
    void SacrificeStatusUpdate(CMD_Net_Mes nm)
    {
        // The payload may hold several records, one for each worship type.
        CMD_G_WorshipStatusUpdate[] dataArr = Converter.Bytes2Structs<CMD_G_WorshipStatusUpdate>(nm.byteData, 0);

        foreach (CMD_G_WorshipStatusUpdate data in dataArr)
        {
            Debug.Log("祭祀：" + data.iType + "," + data.iXp);

            // A type that is already known has its stored record replaced and the open window
            // refreshed: the sub window redraws its progress, and the main window updates the one
            // SacrificeInfo with the matching iType. A new type is only stored, with no UI
            // refresh.
            if (SacrificeData.m_SacrificeData.ContainsKey(data.iType))
            {
                SacrificeData.m_SacrificeData[data.iType] = data;

                if (SacrificeData.m_interfaceType == SacrificeInterfaceType.SUB)
                {
                    WndSacrificeSub wss = WndBase.GetInstance<WndSacrificeSub>();
                    if(wss != null)
                        wss.gameObject.GetComponent<WndSacrificeSub>().ProgressUpdate(data);
                }
                else if(SacrificeData.m_interfaceType == SacrificeInterfaceType.MAIN)
                {
                    WndSacrificeMain wsm = MasterWnd.GetInstance<WndSacrificeMain>();
                    if (wsm != null)
                    {
                        foreach (SacrificeInfo si in wsm.gameObject.GetComponent<WndSacrificeMain>().sacrificeInfoList)
                        {
                            if (si.m_data.iType == data.iType)
                            {
                                si.SacrificeInit(data);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                SacrificeData.m_SacrificeData.Add(data.iType, data);
            }

        }

        //开启大墙祭祀入口
        if (!((BuildingTypeEx)BuildingDefine.m_typeDefine[100]).funList.Contains(E_BuildingFunctionType.eSacrifice))
        {
            ((BuildingTypeEx)BuildingDefine.m_typeDefine[100]).funList.Add(E_BuildingFunctionType.eSacrifice);
        }
    }

    /*
     * 祭祀领取奖励
     */
    void SacrificeReward(CMD_Net_Mes nm)
    {
        // The server sends absolute values, so the master's diamond, food, gold, potential and
        // grade XP are overwritten rather than increased.
        CMD_G_WorshipReward data = Converter.Bytes2Struct<CMD_G_WorshipReward>(nm.byteData);
        CMD_G_MasterData m = TownMain.GetMasterInfo();
        m.iDiamond = data.iDiamod;
        m.iFood = data.iFood;
        m.iGold = data.iGold;
        m.iPotential = data.iTalent;
        m.iGradeXp = data.iXp;

        TownMain.SetMasterInfo(m, false);

    }

    /*
     *祭祀错误
     */
    void SacrificeError(CMD_Net_Mes nm)
    {
        Debug.LogError("祭祀错误");
    }

    /*
     * 祭祀背包已满
     */
    void SacrificeBagFull(CMD_Net_Mes nm)
    {
        Toast.Show("背包已满",null,"DynamicPrefabs/UIToast/Toast");
    }

    /*
     * 钻石不足
     */
    void SacrificeDiamond(CMD_Net_Mes nm)
    {
        PopUpWindow.PopUpDiamondAskBuy();
    }

    /*
     * VIP次数已用完
     */
    void SacrificeVip(CMD_Net_Mes nm)
    {
        Toast.Show("钻石祭祀次数已达上限", null, "DynamicPrefabs/UIToast/Toast");
    }

    /*
     * VIP祭祀更新
     */
    void SacrificeVipStatusUpdate(CMD_Net_Mes nm)
    {
        // Inserts or replaces the diamond-worship count record for each type in
        // SacrificeData.m_DiamondData.
        CMD_G_WorshipCountUpdate[] dataArr = Converter.Bytes2Structs<CMD_G_WorshipCountUpdate>(nm.byteData, 0);

        foreach (CMD_G_WorshipCountUpdate data in dataArr)
        {
            if (SacrificeData.m_DiamondData.ContainsKey(data.iType))
            {
                SacrificeData.m_DiamondData[data.iType] = data;
            }
            else
            {
                SacrificeData.m_DiamondData.Add(data.iType, data);
            }

            if (SacrificeData.m_interfaceType == SacrificeInterfaceType.SUB)
            {
                GameObject go = GameObject.Find("WndSacrificeSub");
                if (go != null)
                {
                }
            }
        }
    }

    /*
     * 发送祭祀消息
     */
    public static void SendMessage(CMD_GAME msg)
    {
        // Only SUB_G_WORSHIP_COST and SUB_G_WORSHIP_REWARD send anything, and any other value does
        // nothing. Both use the currently selected worship type.
        switch (msg)
        {
            case CMD_GAME.SUB_G_WORSHIP_COST:
                {
                    CMD_G_WorshipCost data = new CMD_G_WorshipCost();
                    data.dwUserID = PlayerInfo.m_dwGameID;
                    data.iType = SacrificeData.m_SeleteSacrificeType;
                    // This cost request carries item 0 and count 0. The item-based request with a
                    // real item ID and count is built in WndChangeNum.
                    data.iItemID = 0;
                    data.iNum = 0;
                    byte[] bytes = Converter.Struct2Bytes<CMD_G_WorshipCost>(data);
                    HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_COST);
                }
                break;
            case CMD_GAME.SUB_G_WORSHIP_REWARD:
                {
                    CMD_G_WorshipRewardRequest data = new CMD_G_WorshipRewardRequest();
                    data.dwUserID = PlayerInfo.m_dwGameID;
                    data.iType = SacrificeData.m_SeleteSacrificeType;
                    byte[] bytes = Converter.Struct2Bytes<CMD_G_WorshipRewardRequest>(data);
                    HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_REWARD);

                }
                break;

            default:
                break;
        }
    }

    /*
     * 发送祭祀物品
     */
    public static void SendSacrificeReward(int type)
    {
        // Same request as the SUB_G_WORSHIP_REWARD case of SendMessage, but with the worship type
        // passed in instead of the selected one.
        CMD_G_WorshipRewardRequest data = new CMD_G_WorshipRewardRequest();
        data.dwUserID = PlayerInfo.m_dwGameID;
        data.iType = type;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_WorshipRewardRequest>(data);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_REWARD);
    }
}
