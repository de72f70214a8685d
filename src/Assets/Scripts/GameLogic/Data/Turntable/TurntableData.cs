/*
 * Keeps one client-side record per turntable: the server's CMD_G_TurntableInfo plus the
 * G_TurntableBase row that script data holds for the same turntable ID, with all records held in a
 * static map keyed by that ID. AddTurntable builds a record from network data and registers it,
 * and the Find methods search the map for a turntable that still has spins. Spins left are the
 * base count plus the VIP bonus minus iCount, the number already used. ReduseTime raises iCount
 * and stores the reward slot that was hit, which GetReward then reads. A static rolling string
 * collects the decoded lines of every broadcast.
 */
using UnityEngine;

public class TurntableData
{
    /// <summary>
    /// Sets the range of types that FindActiveTurnTable scans, IDs 1 to 3.
    /// </summary>
    const int MAX_TURNTABLE_NUM = 3;//默认最大个数
    const int MAX_REWARD_NUM = 8;   //奖励的个数
    public enum E_TurntableID
    {
        eNomal = 1, // 1 普通转盘
        eSilver, // 2 银转
        eGold, // 3 金转
    }

    // 网络数据
    private CMD_G_TurntableInfo m_netData = new CMD_G_TurntableInfo();//转盘数据
    // 转盘基本数据
    private G_TurntableBase m_baseInfo = new G_TurntableBase();

    /// <summary>
    /// Slot in m_netData.reward of the latest spin result. ReduseTime sets it and GetReward reads
    /// it; until then it is 0.
    /// </summary>
    private int m_iRewardIndex;

    private TurntableData(CMD_G_TurntableInfo param)
    {
        SetNewData(param);
    }

    /// <summary>
    /// Builds a record with no server data. iCount is set to base plus VIP, so GetLeftTime returns
    /// 0. Example: base 3 and VIP 2 give iCount 5 and 0 spins left. This record is not added to the
    /// map.
    /// </summary>
    public TurntableData(E_TurntableID eID)
    {
        CMD_G_TurntableInfo info = new CMD_G_TurntableInfo();
        info.iTurntableID = (int)eID;
        SetNewData(info);
        // 特殊情况，需要置成0次
        m_netData.iCount = m_baseInfo.iCountMax + GetVIPTime();
    }

    /************************************************************************/
    /* 类方法                                                               */
    /************************************************************************/
    // 广播内容
    static string m_strTurntableBroadcast = string.Empty;

    /// <summary>
    /// Keys come from MakeKey, which returns the turntable ID itself. Values are TurntableData
    /// stored as object.
    /// </summary>
    static XMap<int, object> m_turntableList = new XMap<int, object>();

    /// <summary>
    /// Returns the first record in the order of the map's Values that has spins left, or null when
    /// none has any.
    /// </summary>
    public static TurntableData FindHasCountTurntable()
    {
        foreach (TurntableData value in m_turntableList.Values)
        {
            if (value.GetLeftTime() > 0)
            {
                return value;
            }
        }
        return null;
    }

    // 根据类型查找转盘
    public static TurntableData FindTurnTableByType(int iID)
    {
        int iKey = MakeKey(iID);
        return FindTurnTableByKey(iKey);
    }

    // 根据索引查找转盘
    public static TurntableData FindTurnTableByKey(int iKey)
    {
        object value = null;
        // On a missing key, value stays null, so the cast below returns null instead of throwing.
        if (!m_turntableList.TryGetValue(iKey, out value))
        {
            // 默认是空的
        }
        return (TurntableData)value;
    }

    // 寻找一个可使用的转盘
    public static TurntableData FindActiveTurnTable()
    {
        TurntableData dit = null;
        // Checks types 1 to 3 in order. It returns the first one with spins left; failing that,
        // the last one that exists, even with 0 left; or null if none exists. Example: types 1 and
        // 2 exist with 0 left each, so type 2 is returned.
        for (int i = 1; i < MAX_TURNTABLE_NUM + 1; ++i)
        {
            TurntableData tdata = FindTurnTableByType(i);
            if (tdata != null)
            {
                dit = tdata;
                if (dit.GetLeftTime() > 0)
                {
                    break;
                }
            }
        }
        return dit;
    }

    // 想items中添加一个对象并返回
    public static TurntableData AddTurntable(CMD_G_TurntableInfo param)
    {
        // The private constructor calls SetNewData, so the base row is already loaded when the
        // record goes into the map.
        TurntableData dit = new TurntableData(param);
        int iKey = MakeKey(param.iTurntableID);
        m_turntableList.Add(iKey, dit);
        return dit;
    }

    // 返回转盘类型
    private static int MakeKey(int iType)
    {
        return iType;
    }

    
    /************************************************************************/
    /*  对象方法                                                            */
    /************************************************************************/

    // 设置新值
    public void SetNewData(CMD_G_TurntableInfo param)
    {
        // The base row is looked up again on every call, so a change of turntable ID also changes
        // m_baseInfo.
        m_netData = param;
        InitBaseInfo();
    }

    // 返回网络数据
    public CMD_G_TurntableInfo GetData()
    {
        return m_netData;
    }

    // 返回转盘基础数据
    public G_TurntableBase GetBase()
    {
        return m_baseInfo;
    }

    // 返回转盘的关系数据
    public G_TurntableRelation GetRelation()
    {
        G_TurntableRelation rel = new G_TurntableRelation();
        // A return of 0 counts as failure. The relation is returned anyway, in its default state,
        // after the error is logged.
        if (ScriptInfo.G_GetTurntableRelation(m_netData.iTurntableID, ref rel) == 0)
        {
            Debug.LogError("error id = " + m_netData.iTurntableID);
        }
        return rel;
    }

    public G_NomalValue[] GetRewards()
    {
        return m_netData.reward;
    }

    public G_NomalValue GetRewardByIndex(int iIndex)
    {
        // An index past the end logs an error and returns a default reward instead of throwing.
        if (iIndex >= m_netData.reward.Length)
        {
            Debug.LogError("error index = " + iIndex);
            return new G_NomalValue();
        }
        return m_netData.reward[iIndex];
    }
    // 初始化必要的物品数量
    void InitBaseInfo()
    {
        if (ScriptInfo.G_GetTurntableBase(m_netData.iTurntableID, ref m_baseInfo) == 0)
        {
            Debug.LogError("error type = " + m_netData.iTurntableID);
        }

    }

    // 减少剩余转盘数量 并记录转盘靠右坐标 方便CUI 检索
    public void ReduseTime(int iIndex)
    {
        // iCount counts used spins, so adding 1 lowers GetLeftTime by one. The slot index is
        // stored for GetReward and GetRewardIndex.
        m_iRewardIndex = iIndex;
        m_netData.iCount += 1;
    }

    public G_NomalValue GetReward()
    {

        return m_netData.reward[m_iRewardIndex];
    }

    // 返回基础的转盘次数
    public int GetBaseTime()
    {
        return m_baseInfo.iCountMax;
    }

    // 返回VIP的加成次数
    public int GetVIPTime()
    {
        return (int)VIPData.GetPrivilegeInfoByType(E_VIP_Define.VIP_PRIVILEGE_TURNTABLE);
    }

    // 返回剩余次数
    public int GetLeftTime()
    {
        // Example: base 3, VIP 1 and iCount 2 give 2 spins left. The result goes below zero if
        // iCount grows past base plus VIP.
        return GetBaseTime() + GetVIPTime() - m_netData.iCount;
    }

    public int GetTurntableType()
    {
        return MakeKey(m_netData.iTurntableID);
    }

    public int GetRewardIndex()
    {
        return m_iRewardIndex;
    }

    public static string AddBroadcast(CMD_G_TurntableBroadcast bd)
    {
        string strRtn = DecodeBroadcast(bd);
        // 缓存广播内容
        m_strTurntableBroadcast += strRtn + "\n";
        // Past 10*1024 characters, the cache drops everything up to the first newline at or after
        // position 1024, so only whole lines are lost. Example: a newline at 1040 keeps the text
        // from 1041 on. With no newline there, IndexOf returns -1 and Substring(0) keeps the whole
        // string.
        if (m_strTurntableBroadcast.Length > 10 * 1024)
        {
            // 删除头部1k字符
            int iCut = m_strTurntableBroadcast.IndexOf('\n', 1024);
            m_strTurntableBroadcast = m_strTurntableBroadcast.Substring(iCut + 1);
        }
        return strRtn;
    }

    // nick_name 获得某物品
    static string DecodeBroadcast(CMD_G_TurntableBroadcast bd)
    {
        // Player name, the word for turntable and the reward are each wrapped by SetStringColor in
        // a hex colour, then joined with fixed coloured text.
        string strName = GlobalMethod.SetStringColor(Converter.RealTrim(bd.cNickName), "fc7f00");
        string strType = GlobalMethod.SetStringColor("转盘", "fc7f00");
        string strReward = GlobalMethod.SetStringColor(DecodeReward(bd.reward), "ff20dc");
        return strName + "通过" + strType + GlobalMethod.SetStringColor("幸运地获得", "fee9a8") + strReward;
    }

    // 返回获得的物品
    static string DecodeReward(G_NomalValue reward)
    {
        string strRtn;
        // Type 1 takes its name from PropItem.m_itemName by ID. Type 2 reads the name from the
        // item table. Any other type gives a fixed error text.
        switch (reward.iType)
        {
            case 1: // 属性
                strRtn = PropItem.m_itemName[reward.iID] + "x" + reward.iCount;
                break;
            case 2: // 物品
                G_ItemBase itemBase = new G_ItemBase();
                if (!ScriptInfo.GetItemBase(reward.iID, ref itemBase))
                {
                    Debug.LogError("error item id = " + reward.iID);
                }
                strRtn = Converter.RealTrim(itemBase.szName) + "x" + reward.iCount;
                break;
            default:
                strRtn = "错误的配置！";
                break;
        }

        return strRtn;
    }

    public static string GetBroadcast()
    {
        return m_strTurntableBroadcast;
    }

    // 返回钻石花费
    public int GetDiamondCost()
    {
        // Price of the next spin. The number passed is iCount+1, the next draw's count, with the
        // base diamond price and its coefficient; GetGoldCost does the same with the gold values.
        return ScriptMethod.G_GetTurntableDraw(m_baseInfo.iDiamod, m_baseInfo.iDiamodCF, m_netData.iCount+1);
    }

    // 返回金币花费
    public int GetGoldCost()
    {
        return ScriptMethod.G_GetTurntableDraw(m_baseInfo.iGold, m_baseInfo.iGoldCF, m_netData.iCount+1);
    }

    // 返回转盘是否激活
    public bool GetActiveStatus()
    {
        return m_netData.iOpen != 0;
    }

}
