// 城镇中枢：领主数据(CMD_G_MasterData)的存取入口，数据来自进入游戏/城镇消息，存放在 PlayerData.MyData 中

public static class TownMain
{
    // 领主数据在 PlayerData 中的位置(MasterEnterParser 收到 SUB_G_MASTER_INFO 时写入, MainUI 也从这里读)
    private const int MASTER_DATA = PlayerData.BASE;

    /// <summary>
    /// 领主数据.
    /// </summary>
    public static CMD_G_MasterData MasterInfo
    {
        // Each read goes back to PlayerData, so the value reflects the latest SetMasterInfo;
        // nothing is cached here.
        get { return GetMasterInfo(); }
    }

    /// <summary>
    /// 领主名字.
    /// </summary>
    public static string MasterName
    {
        get { return GetMasterInfo().cNickName; }
    }

    /// <summary>
    /// 领主所在的游戏服ID.
    /// </summary>
    public static int GameServerID
    {
        get { return GetMasterInfo().iGameServerID; }
    }

    /// <summary>
    /// 国内生产率: 当前文明等级的内政收益加成.
    /// </summary>
    public static float DomesticRat
    {
        get
        {
            // GetCiviliUpgrade fills this by ref from the master's current civilisation grade, and
            // the bonus is read from that row.
            G_CivilUpgrade civilInfo = new G_CivilUpgrade();
            ScriptInfo.GetCiviliUpgrade(GetMasterInfo().iCiviliGrade, ref civilInfo);
            return civilInfo.fDomesticRat;
        }
    }

    /// <summary>
    /// 获取领主数据.
    /// </summary>
    public static CMD_G_MasterData GetMasterInfo()
    {
        // Reads the slot that SetMasterInfo writes and ResetMasterInfo clears.
        return PlayerData.MyData.GetData<CMD_G_MasterData>(MASTER_DATA);
    }

    /// <summary>
    /// 保存服务器返回的领主数据并刷新主界面.
    /// </summary>
    /// <param name="masterData">新的领主数据</param>
    /// <param name="bShowTips">是否在系统消息里提示获得的金币、粮食、经验、潜能</param>
    public static void SetMasterInfo(CMD_G_MasterData masterData, bool bShowTips = false)
    {
        // The previous record is taken before the overwrite so the reward tips can compare the old
        // and new values.
        CMD_G_MasterData oldData = GetMasterInfo();
        // The new record replaces the slot as a whole; fields are not merged from the old one.
        PlayerData.MyData[MASTER_DATA] = masterData;

        if (bShowTips)
        {
            ChatMessage.UserTipsReward(oldData, masterData);
        }
        // The refresh is skipped when no MainUI instance is set; the new data is still stored.
        if (MainUI.Singleton)
        {
            // Runs after the slot is written, so the main UI reads the new values.
            MainUI.Singleton.UpdateDisplay();
        }
    }

    /// <summary>
    /// 登出/断线时清除领主数据.
    /// </summary>
    public static void ResetMasterInfo()
    {
        // Guards against MyData being null, in which case there is nothing to clear.
        if (PlayerData.MyData != null)
        {
            // Stores null in the slot that GetMasterInfo reads.
            PlayerData.MyData[MASTER_DATA] = null;
        }
    }

    /// <summary>
    /// 按资源类型(ScriptInfo.VALUE_TYPE_*)读取领主数据中的数值.
    /// </summary>
    public static int GetDataByType(ref CMD_G_MasterData masterData, int iType)
    {
        // Only reads masterData; an unknown type yields 0, the same as a field that holds zero.
        switch (iType)
        {
            case ScriptInfo.VALUE_TYPE_GOLD:
                return masterData.iGold;
            case ScriptInfo.VALUE_TYPE_DIAMOND:
                return masterData.iDiamond;
            case ScriptInfo.VALUE_TYPE_WORKER:
                return masterData.iWorker;
            case ScriptInfo.VALUE_TYPE_FOOD:
                return masterData.iFood;
            case ScriptInfo.VALUE_TYPE_STAMINA:
                return masterData.iStamina;
            case ScriptInfo.VALUE_TYPE_TALENTNUM:
                return masterData.iPotential;
            case ScriptInfo.VALUE_TYPE_MASTERLEVEL:
                return masterData.iGrade;
            case ScriptInfo.VALUE_TYPE_RANKLEVEL:
                return masterData.iRank;
            case ScriptInfo.VALUE_TYPE_CIVILILEVEL:
                return masterData.iCiviliGrade;
            case ScriptInfo.VALUE_TYPE_MASTERXP:
                return masterData.iGradeXp;
            case ScriptInfo.VALUE_TYPE_RANKXP:
                return masterData.iRankXp;
            case ScriptInfo.VALUE_TYPE_CIVILIXP:
                // Civilisation experience is kept in iCiviliNum.
                return masterData.iCiviliNum;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 按资源类型把服务器给的新数值写进领主数据.
    /// </summary>
    /// <returns>新数值与原数值之差(本次获得的数量)</returns>
    public static int SetDataByType(int iType, int iValue, ref CMD_G_MasterData masterData)
    {
        // The old value is read before the switch so the difference can be returned; GetDataByType
        // and this switch must cover the same types.
        int iOld = GetDataByType(ref masterData, iType);
        switch (iType)
        {
            case ScriptInfo.VALUE_TYPE_GOLD:
                masterData.iGold = iValue;
                break;
            case ScriptInfo.VALUE_TYPE_DIAMOND:
                masterData.iDiamond = iValue;
                break;
            case ScriptInfo.VALUE_TYPE_WORKER:
                masterData.iWorker = iValue;
                break;
            case ScriptInfo.VALUE_TYPE_FOOD:
                masterData.iFood = iValue;
                break;
            case ScriptInfo.VALUE_TYPE_STAMINA:
                masterData.iStamina = iValue;
                break;
            case ScriptInfo.VALUE_TYPE_TALENTNUM:
                masterData.iPotential = iValue;
                break;
            case ScriptInfo.VALUE_TYPE_MASTERLEVEL:
                masterData.iGrade = iValue;
                break;
            case ScriptInfo.VALUE_TYPE_RANKLEVEL:
                masterData.iRank = iValue;
                break;
            case ScriptInfo.VALUE_TYPE_CIVILILEVEL:
                masterData.iCiviliGrade = iValue;
                break;
            case ScriptInfo.VALUE_TYPE_MASTERXP:
                masterData.iGradeXp = iValue;
                break;
            case ScriptInfo.VALUE_TYPE_RANKXP:
                masterData.iRankXp = iValue;
                break;
            case ScriptInfo.VALUE_TYPE_CIVILIXP:
                masterData.iCiviliNum = iValue;
                break;
            default:
                // An unknown type changes nothing and reports a gain of 0.
                return 0;
        }
        // E.g. gold 500 set to 800 returns 300; a lower new value returns a negative difference.
        return iValue - iOld;
    }
}
