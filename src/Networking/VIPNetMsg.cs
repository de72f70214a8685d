// VIP消息：开通/续费、领取每日礼包、一键收获的请求，服务器下发的会员信息

public class VIPNetMsg : GameMsgHandler
{
    /// <summary>
    /// All seven VIP messages share one main ID; HandleNetMsg switches on the sub ID alone.
    /// </summary>
    void Start()
    {
        RegisterNetEvent(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_RENEWALS_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_TIME_EXPIRE);
        RegisterNetEvent(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_GIFT_PUSH);
        RegisterNetEvent(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_GIFT_SEND_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_BAG_FULL);
        RegisterNetEvent(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_DATA_ERROR);
    }

    void OnDestroy()
    {
        UnregisterNetEventSelf();
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        switch ((CMD_GAME)netData.dwSubID)
        {
            case CMD_GAME.SUB_G_VIP_INFO:
                RecvVipInfo(netData.byteData);
                break;
            case CMD_GAME.SUB_G_VIP_RENEWALS_SUC:
                RecvRenewalSuc(netData.byteData);
                break;
            case CMD_GAME.SUB_G_VIP_TIME_EXPIRE:
                RecvTimeExpire(netData.byteData);
                break;
            case CMD_GAME.SUB_G_VIP_GIFT_PUSH:
                // A gift push sets gift state 0, a successful claim sets 1, and both then refresh
                // the display.
                VIPData.SetGiftState(0);
                UpdateVipDisplay();
                break;
            case CMD_GAME.SUB_G_VIP_GIFT_SEND_SUC:
                VIPData.SetGiftState(1);
                UpdateVipDisplay();
                break;
            case CMD_GAME.SUB_G_VIP_BAG_FULL:
                // A full bag or a config error only shows a toast; no VIP state changes.
                Toast.Show("背包已满，请先清理背包", null, "DynamicPrefabs/UIToast/Toast");
                break;
            case CMD_GAME.SUB_G_VIP_DATA_ERROR:
                Toast.Show("VIP配置错误", null, "DynamicPrefabs/UIToast/Toast");
                break;
        }
    }

    void RecvVipInfo(byte[] bData)
    {
        CMD_G_VipInfo info = Converter.Bytes2Struct<CMD_G_VipInfo>(bData);
        // Grade, time and gift state from the server replace the local values.
        VIPData.SetVipInfo(info.iGrade, info.iTime, info.iGift);
        UpdateVipDisplay();
    }

    void RecvRenewalSuc(byte[] bData)
    {
        CMD_G_VipRenewalSuc suc = Converter.Bytes2Struct<CMD_G_VipRenewalSuc>(bData);
        // Read before SetVipInfo so Toast.VIP can tell a first activation from a renewal.
        bool bWasVip = VIPData.IsVIP();
        VIPData.SetVipInfo(suc.iGrade, suc.iTime, suc.iGift);

        // 开通扣除的钻石
        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        // Assigned, not subtracted: the local diamond count becomes exactly the value in the
        // message.
        masterData.iDiamond = suc.iDiamod;
        TownMain.SetMasterInfo(masterData, false);

        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_VIP_SUC);
        Toast.VIP(bWasVip);
        UpdateVipDisplay();
        // 购买界面开通后关闭
        MasterWnd.UpdateDisplay<VIPBuyPanel>(null);
    }

    void RecvTimeExpire(byte[] bData)
    {
        CMD_G_VipExpire expire = Converter.Bytes2Struct<CMD_G_VipExpire>(bData);
        // The chat tip gets the raw payload and the grade read before SetTimeOver runs.
        ChatMessage.UserTipsVipTimeExpire(bData, VIPData.GetGrade());
        // Only a remaining time of zero or less ends membership; a positive time just shows the
        // tip.
        if (expire.iTime <= 0)
        {
            VIPData.SetTimeOver();
            UpdateVipDisplay();
        }
    }

    // 会员状态改变后刷新主界面与打开的窗口
    static void UpdateVipDisplay()
    {
        // MainUI.Singleton may be null when the main UI is absent; UpdateLayout is static and runs
        // either way.
        if (MainUI.Singleton != null)
        {
            MainUI.Singleton.UpdateDisplay();
        }
        MainUI.UpdateLayout();
        // Each open window is asked to refresh with a null argument.
        MasterWnd.UpdateDisplay<VIPTimePanel>(null);
        MasterWnd.UpdateDisplay<VIPUpgradePanel>(null);
        MasterWnd.UpdateDisplay<RewardVipWnd>(null);
        MasterWnd.UpdateDisplay<MasterDaily>(null);
    }

    /// <summary>
    /// 开通或续费VIP
    /// </summary>
    /// <param name="iType">VIP类型（等级）</param>
    /// <param name="iItemID">续费道具ID，用钻石时为0</param>
    /// <param name="bSelf">为自己开通（为好友开通尚未开放，消息中没有对象）</param>
    public static void SendVIPRequest(int iType, int iItemID = 0, bool bSelf = true)
    {
        CMD_G_VipRenewal request = new CMD_G_VipRenewal();
        // Requests carry the game ID from validation.
        request.dwUserID = PlayerInfo.m_dwGameID;
        request.iType = iType;
        request.iItemID = iItemID;
        byte[] sendData = Converter.Struct2Bytes(request);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_RENEWALS_REQUEST);
    }

    /// <summary>
    /// 领取每日VIP礼包
    /// </summary>
    public static void SendVIPGiftRequest()
    {
        CMD_G_VipRequest request = new CMD_G_VipRequest();
        request.dwUserID = PlayerInfo.m_dwGameID;
        byte[] sendData = Converter.Struct2Bytes(request);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_GIFT_RECEIVE_REQUEST);
    }

    /// <summary>
    /// 一键收获
    /// </summary>
    public static void SendHarvestOnceRequest()
    {
        // Same request struct as the gift claim; only the sub ID differs.
        CMD_G_VipRequest request = new CMD_G_VipRequest();
        request.dwUserID = PlayerInfo.m_dwGameID;
        byte[] sendData = Converter.Struct2Bytes(request);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_HARVEST_ONCE_REQUEST);
    }
}
