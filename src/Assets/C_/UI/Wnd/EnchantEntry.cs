// 附魔界面里一个身体的一条附魔属性(单选框)：玩家的附魔数据、附魔表、幸运道具(附魔石)，以及附魔奖励与附魔道具的条件判断
using UnityEngine;

public class EnchantEntry : UICheckbox
{
    public UISprite spBack;     ///< 附魔背景，选中时界面用它作背景
    public UISprite spType;     ///< 属性类别名称图片，选中时界面用它作类别名称

    private CMD_G_EnchantData m_data;       ///< 玩家的附魔数据 (iGrade == -1: 未激活)
    private G_EnchantData m_base;           ///< 附魔表

    /// <summary>
    /// 设置这条附魔属性
    /// </summary>
    public void Init(CMD_G_EnchantData stData)
    {
        m_data = stData;
        m_base = new G_EnchantData();
        // Base, CurrUpgrade, NextUpgrade, getMaxGrade, LuckyItem and Active all read m_base or
        // m_data, so Init has to run before any of them; m_base is a fresh struct on each call,
        // and the lookup's return value is not checked.
        EnchantStructs.GetEnchantData(stData.iBID, stData.iIDX, ref m_base);
    }

    public CMD_G_EnchantData Data
    {
        get { return m_data; }
    }

    public G_EnchantData Base
    {
        get { return m_base; }
    }

    /// <summary>
    /// 已激活
    /// </summary>
    public bool isActive
    {
        // iGrade -1 means not yet active and 0 is the first active grade, so the level other code
        // shows is iGrade+1.
        get { return m_data.iGrade >= 0; }
    }

    /// <summary>
    /// 当前等级的附魔升级表
    /// </summary>
    public G_EnchantUpgrade CurrUpgrade
    {
        get
        {
            G_EnchantUpgrade stUpgrade = new G_EnchantUpgrade();
            EnchantStructs.GetEnchantUpgrade(m_base.iRuleID, m_data.iGrade, ref stUpgrade);
            return stUpgrade;
        }
    }

    /// <summary>
    /// 下一等级的附魔升级表 (未激活时是激活的消耗)
    /// </summary>
    public G_EnchantUpgrade NextUpgrade
    {
        get
        {
            G_EnchantUpgrade stUpgrade = new G_EnchantUpgrade();
            // For an entry that is not active, iGrade is -1, so this asks the table for grade 0.
            EnchantStructs.GetEnchantUpgrade(m_base.iRuleID, m_data.iGrade + 1, ref stUpgrade);
            return stUpgrade;
        }
    }

    /// <summary>
    /// 附魔表里这条属性的最高等级
    /// </summary>
    public int getMaxGrade()
    {
        G_EnchantUpgrade stUpgrade = new G_EnchantUpgrade();
        int iGrade = 0;
        // Counts up from grade 1 and stops at the first grade the table lacks, e.g. rows for
        // grades 0 to 5 give 1..5 found, 6 missing, result 5; a missing grade 1 gives 0.
        while (EnchantStructs.GetEnchantUpgrade(m_base.iRuleID, iGrade + 1, ref stUpgrade))
        {
            iGrade++;
        }
        return iGrade;
    }

    /// <summary>
    /// 连续失败次数 (达到 iMaxTry 时必定成功)
    /// </summary>
    public int iFailCount()
    {
        return m_data.iFailCount;
    }

    /// <summary>
    /// 属性类别名称的图片名
    /// </summary>
    public string strTypeName()
    {
        return spType.spriteName;
    }

    /// <summary>
    /// 这条属性的幸运道具(附魔石)ID，表里没有时为0
    /// </summary>
    public int LuckyItem
    {
        get
        {
            int itemID, num;
            findLuckyItem(out itemID, out num);
            return itemID;
        }
    }

    /// <summary>
    /// 找这条属性的幸运道具：附魔道具的效果对象是 身体*10+属性序号 (序号0: 该身体的全部属性)
    /// </summary>
    /// <param name="itemID">道具ID，表里没有时为0</param>
    /// <param name="num">背包里的数量</param>
    public void findLuckyItem(out int itemID, out int num)
    {
        itemID = 0;
        num = 0;

        int[] items = new int[100];
        // n is the count GetItemList returns, and only the first n slots of the 100-slot buffer
        // are read.
        int n = ScriptInfo.GetItemList(ScriptInfo.ITEM_TYPE_ENCHANTITEM, ref items);
        for (int i = 0; i < n; i++)
        {
            G_ItemEffect itEff = new G_ItemEffect();
            // An item whose effect lookup returns 0 is skipped.
            if (ScriptInfo.GetItemEffect(items[i], ref itEff) == 0)
            {
                continue;
            }

            // iObject 23 gives body 2, attribute 3; iObject 20 gives body 2, index 0, which
            // matches every attribute of body 2. The first match in list order wins.
            int eBID = itEff.iObject / 10;
            int eIdx = itEff.iObject % 10;
            if (eBID == m_data.iBID && (eIdx == m_data.iIDX || eIdx == 0))
            {
                itemID = items[i];
                num = MasterItem.GetItemCount(itemID);
                return;
            }
        }
    }

    /// <summary>
    /// 激活这条属性
    /// </summary>
    /// <param name="iItemID">使用的幸运道具，不用时为0</param>
    public void Active(int iItemID)
    {
        // The cost checked is NextUpgrade, which is grade 0 (the activation cost) while the entry
        // is inactive; the message is sent only when CalcLackResource returns true.
        if (GlobalMethod.CalcLackResource(NextUpgrade.iCostID, true) == true)
        {
            CMD_G_Enchant stMsg = new CMD_G_Enchant() { dwUserID = PlayerData.MyData.UserID, iBID = m_data.iBID, iIDX = m_data.iIDX, iItemID = iItemID };
            MasterMessage.Send("SendActiveEnchant", stMsg);
        }
    }

    /// <summary>
    /// 玩家的附魔数据，没有时为未激活 (iGrade = -1)
    /// </summary>
    public static CMD_G_EnchantData GetData(int iBID, int iIDX)
    {
        CMD_G_EnchantData stData;
        // Entries are keyed by body and attribute index packed into one int.
        if (PlayerData.MyData.tryGetData<CMD_G_EnchantData>(PlayerData.ENCHANT, GlobalMethod.CombineInt32(iBID, iIDX), out stData) == false)
        {
            stData.iBID = iBID;
            stData.iIDX = iIDX;
            stData.iGrade = -1;
            stData.iFailCount = 0;
        }
        return stData;
    }

    /// <summary>
    /// 附魔奖励是否达到领取条件
    /// </summary>
    public static bool CalRewardCanGet(int iIndex)
    {
        G_EnchantReward stReward = new G_EnchantReward();
        if (!EnchantStructs.GetEnchantReward(iIndex, ref stReward))
        {
            return false;
        }
        return CalRewardCanGet(stReward);
    }

    /// <summary>
    /// 附魔奖励是否达到领取条件：cEnchantGroup 按 (身体-1)*3+(属性序号-1) 排列，
    /// 大于0的一项要求该属性的等级(激活为1级)达到这个值 (同 MasterEnchantAddtion 的显示)
    /// </summary>
    public static bool CalRewardCanGet(G_EnchantReward stReward)
    {
        // Slot i belongs to body i/3+1, attribute i%3+1, so i=4 is body 2, attribute 2. The level
        // compared is iGrade+1, so an inactive attribute counts as 0 and fails any positive
        // requirement.
        for (int i = 0; i < stReward.cEnchantGroup.Length; ++i)
        {
            if (stReward.cEnchantGroup[i] > 0)
            {
                CMD_G_EnchantData stData = GetData(i / 3 + 1, i % 3 + 1);
                if (stData.iGrade + 1 < stReward.cEnchantGroup[i])
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 附魔道具的使用条件：道具作用于身体 iBID 的属性 iIdx (0: 该身体的全部属性)，
    /// 属性等级达到 iLimit 才算达到条件
    /// </summary>
    /// <returns>-1: 没有一项达到条件; 否则为没有达到条件的项数</returns>
    public static int CheckLimit(int iBID, int iIdx, int iLimit)
    {
        int nReach = 0;
        int nLack = 0;
        // Only indices 1 to 3 are checked. iIdx 0 checks all three; any other value checks just
        // that index, and a value outside 1 to 3 checks none, so the result is -1.
        for (int idx = 1; idx <= 3; idx++)
        {
            if (iIdx != 0 && idx != iIdx)
            {
                continue;
            }

            if (GetData(iBID, idx).iGrade + 1 >= iLimit)
            {
                nReach++;
            }
            else
            {
                nLack++;
            }
        }
        // With iIdx 0 and iLimit 2, grades -1, 1, 2 give levels 0, 2, 3, so nReach is 2 and nLack
        // is 1, and the result is 1. A result of 0 means every checked attribute reached the
        // limit.
        return nReach == 0 ? -1 : nLack;
    }
}
