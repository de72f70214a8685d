/*
 * Keeps the client's static state for the local player and works out combat power from it.
 * InitClientPlayer clears the PlayerData and ClanData stores and installs the player's own store,
 * which the item queries and attribute calculations then read through mPlayer or
 * PlayerData.MyData. Each Calc…BattleStatus method adds one source of attributes into a shared
 * attribute map made by ResetFightingPower. The matching Calc…FightingPower methods create that
 * map, fill it and reduce it with CalcFightingPower or CalcFlagFightingPower. The rest looks up
 * items, equipment and shop stock, and works out which required resources are short.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class MasterData : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Size of the ID buffers handed to the ScriptInfo market list calls; only the first count
    /// entries they report are read.
    /// </summary>
    private const int MAX_SHOP_GOODS = 1000;

    /// <summary>
    /// Shared by all instances, since Status is static; it starts in the town state.
    /// </summary>
    private static MasterStatus mStatus = MasterStatus.STAT_TOWN;

    public MasterData() : base() { }

    private void Start()
    {

    }

    private void Update()
    {

    }

    /// <summary>
    /// True once PlayerData.MyData has been set, for example by InitClientPlayer, so callers can
    /// check it before any method that reads mPlayer.
    /// </summary>
    public static bool IsReady
    {
        get
        {
            return mPlayer != null;
        }
    }

    /// <summary>
    /// 当前玩家类指针
    /// </summary>
    protected static PlayerData mPlayer
    {
        get
        {
            return PlayerData.MyData;
        }
        set
        {
            PlayerData.MyData = value;
        }
    }

    /// <summary>
    /// 主控数据当前状态
    /// </summary>
    public static MasterStatus Status
    {
        get
        {
            return mStatus;
        }
        // Every change is written to the Unity log, which shows the order of state transitions.
        set
        {
            mStatus = value;
            UnityEngine.Debug.Log("MASTER STAT: " + mStatus);
        }
    }

    /// <summary>
    /// 主控数据枚举类
    /// </summary>
    public enum MasterStatus
    {
        STAT_TOWN,
        STAT_BATTLE,
        STAT_TURNTABLE
    }

    /// <summary>
    /// Builds a three-slot array indexed by each entry's Used value minus one, so Used 1 fills
    /// ret[0] and Used 3 fills ret[2]. Entries with Used of zero or less are left out, and any
    /// empty slot stays 0.
    /// </summary>
    public static int[] getEquipedSkill()
    {
        XMap<long, ValueType> talents = mPlayer.GetDict(5);
        int[] ret = new int[3];
        foreach (CMD_G_SkillData talent in talents.Values)
        {
            if (talent.Used > 0)
            {
                ret[talent.Used - 1] = talent.iID;
            }
        }
        return ret;
    }

    /// <summary>
    /// The order matters: both stores are emptied first, then fresh global stores are created with
    /// 0, and only then is the player's own store built. Shop data added to PlayerData.GlobalData
    /// before this call would be thrown away, so the market init methods need to run after it.
    /// </summary>
    public static void InitClientPlayer(UInt32 dwUserID)
    {
        PlayerData.CleanAll();
        ClanData.CleanAll();
        PlayerData.GlobalData = new PlayerData(0);
        ClanData.GlobalData = new ClanData(0);
        mPlayer = new PlayerData(dwUserID);
    }

    /// <summary>
    /// 初始化商店物品数据-普通商店
    /// </summary>
    public static void InitMarketNormalData()
    {
        int[] GoodsIDs = new int[MAX_SHOP_GOODS];
        int id;
        G_MarketNormalGoods good;

        // count is the number of IDs the script call wrote into GoodsIDs; the loop reads no
        // further than that.
        int count = ScriptInfo.GetMarketNormalList(ref GoodsIDs);
        for (int i = 0; i < count; i++)
        {
            good = new G_MarketNormalGoods();
            ScriptInfo.GetMarketNormalGood(GoodsIDs[i], ref good);
            id = good.iGoodsID;
            // Only missing entries are added, so calling this again does not reset counts already
            // stored for goods that are present.
            if (PlayerData.GlobalData[101, id] == null)
            {
                //新增道具
                CMD_G_ItemData ItemData = new CMD_G_ItemData();
                ItemData.iIndex = (int)ShopWnd.ShopType.Normal;
                ItemData.iID = id;
                ItemData.iCount = good.iDayNum;
                PlayerData.GlobalData[101, ItemData.iID] = ItemData;
            }
        }

    }

    /// <summary>
    /// 初始化商店物品数据-商城商店
    /// </summary>
    public static void InitMarketMallData()
    {
        int[] GoodsIDs = new int[MAX_SHOP_GOODS];
        int id;
        G_MarketMallGoods good;
        int count = ScriptInfo.GetMarketMallList(ref GoodsIDs);
        for (int i = 0; i < count; i++)
        {
            good = new G_MarketMallGoods();
            ScriptInfo.GetMarketMallGood(GoodsIDs[i], ref good);
            id = good.iGoodsID;
            if (PlayerData.GlobalData[102, id] == null)
            {
                //新增道具
                CMD_G_ItemData ItemData = new CMD_G_ItemData();
                ItemData.iIndex = (int)ShopWnd.ShopType.Mall;
                ItemData.iID = id;
                ItemData.iCount = good.iDayNum;
                PlayerData.GlobalData[102, good.iGoodsID] = ItemData;
            }
        }
    }

    /// <summary>
    /// 黑市物品数据转化为基础物品数据
    /// </summary>
    /// <param name="good"></param>
    /// <param name="itData"></param>
    /// <returns></returns>
    public static bool BlackGoodDataToItemData(ref G_MarketBlackGoods good, ref CMD_G_ItemData itData, int iGoodsID = 0)
    {
        if (ScriptInfo.GetMarketBlackGood(iGoodsID, ref good))
        {
            itData.iIndex = (int)ShopWnd.ShopType.Black;
            itData.iID = good.iGoodsID;
            itData.iCount = good.iOnceNum;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 读取对应ID物品的个数
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static CMD_G_ItemData ReadItemOfID(int id, bool bBagOnly = true)
    {
        CMD_G_ItemData idata = new CMD_G_ItemData();
        XMap<long, ValueType> items = mPlayer.GetDict(PlayerData.ITEM);
        foreach (CMD_G_ItemData item in items.Values)
        {
            // With bBagOnly set, entries whose iIndex is 100 or less are skipped, so only indexes
            // above 100 are searched.
            if (bBagOnly && item.iIndex <= 100) continue;
            if (item.iID == id)
            {
                idata = item;
                break;
            }
        }

        return idata;
    }

    /// <summary>
    /// 读取对应类型物品的个数
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static CMD_G_ItemData ReadItemOfType(int type, bool bBagOnly = true)
    {
        CMD_G_ItemData idata = new CMD_G_ItemData();
        XMap<long, ValueType> items = mPlayer.GetDict(PlayerData.ITEM);
        foreach (CMD_G_ItemData item in items.Values)
        {
            if (bBagOnly && item.iIndex <= 100) continue;
            G_ItemBase _base = new G_ItemBase();
            if (ScriptInfo.GetItemBase(item.iID, ref _base) && _base.iTID == type)
            {
                idata = item;
                break;
            }
        }

        return idata;
    }

    /// <summary>
    /// 装备打孔物品查询
    /// </summary>
    /// <returns></returns>
    public static CMD_G_ItemData ReadPunchItem()
    {
        CMD_G_ItemData idata = new CMD_G_ItemData();
        XMap<long, ValueType> items = mPlayer.GetDict(PlayerData.ITEM);

        foreach (CMD_G_ItemData item in items.Values)
        {
            G_ItemBase _base = new G_ItemBase();
            if (ScriptInfo.GetItemBase(item.iID, ref _base) &&
                _base.iTID == ScriptInfo.ITEM_TYPE_EQUIPMENT)
            {
                //看是否是最高打孔数
                ValueType v = mPlayer[PlayerData.EQUIP, item.key];
                // An item with no EQUIP record counts as punchable. A record whose nSlot has
                // reached InfoDefine.GEM_COUNTS is full and is skipped.
                if (v != null && ((CMD_G_EquipData)v).nSlot >= InfoDefine.GEM_COUNTS)
                    continue;
                idata = item;
                break;
            }
        }

        return idata;
    }

    /// <summary>
    /// 装备镶嵌物品查询
    /// </summary>
    /// <returns></returns>
    public static CMD_G_ItemData ReadEmbedItem()
    {
        CMD_G_ItemData idata = new CMD_G_ItemData();
        XMap<long, ValueType> items = mPlayer.GetDict(PlayerData.ITEM);

        foreach (CMD_G_ItemData item in items.Values)
        {
            G_ItemBase _base = new G_ItemBase();
            if (ScriptInfo.GetItemBase(item.iID, ref _base) &&
                _base.iTID == ScriptInfo.ITEM_TYPE_EQUIPMENT)
            {
                CMD_G_EquipData eq = mPlayer.GetData<CMD_G_EquipData>(PlayerData.EQUIP, item.key);
                if (eq.nSlot > 0)
                {
                    for (int i = 0; i < eq.nSlot; ++i)
                    {
                        if (eq.Gem[i] == 0)
                        {
                            return item;
                        }
                    }
                }
            }
        }

        return idata;
    }

    /// <summary>
    /// 判断是否拥有某种物品
    /// </summary>
    /// <param name="type"></param>
    /// <param name="quality"></param>
    /// <returns></returns>
    public static int HasItemOfType(int type, int quality = 1)
    {
        XMap<long, ValueType> items = mPlayer.GetDict(PlayerData.ITEM);
        foreach (CMD_G_ItemData item in items.Values)
        {
            G_ItemBase _base = new G_ItemBase();
            if (ScriptInfo.GetItemBase(item.iID, ref _base) && _base.iTID == type)
            {
                if (_base.iQuality >= quality)
                    return item.iIndex;
            }
        }

        return 0;
    }

    /// <summary>
    /// Works like HasItemOfType, but also requires iIndex above 100, the same range ReadItemOfID
    /// searches when bBagOnly is set.
    /// </summary>
    public static int HasItemOfTypeInBag(int type, int quality = 1)
    {
        XMap<long, ValueType> items = mPlayer.GetDict(PlayerData.ITEM);
        foreach (CMD_G_ItemData item in items.Values)
        {
            G_ItemBase _base = new G_ItemBase();
            if (item.iIndex > 100 && ScriptInfo.GetItemBase(item.iID, ref _base) && _base.iTID == type && _base.iQuality >= quality)
            {
                return item.iIndex;
            }
        }

        return 0;
    }

    /// <summary>
    /// 判断是否拥有炼魂装备
    /// </summary>
    /// <param name="bHas"></param>
    /// <returns></returns>
    public static int HasSmithingEquipment(bool bHas)
    {
        XMap<long, ValueType> items = mPlayer.GetDict(PlayerData.ITEM);
        XMap<long, ValueType> equipments = mPlayer.GetDict(PlayerData.EQUIP);

        foreach (CMD_G_EquipData eq in equipments.Values)
        {
            bool ok = bHas ? eq.iLevel > 0 : eq.iLevel == 0;
            if (ok)
            {
                //根据key获取iID
                foreach (CMD_G_ItemData item in items.Values)
                {
                    if (item.key == eq.key) return item.iID;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// True as soon as any EQUIP record has iLevel above zero.
    /// </summary>
    public static bool HasSmithingEquipment()
    {
        XMap<long, ValueType> equipments = mPlayer.GetDict(PlayerData.EQUIP);

        foreach (CMD_G_EquipData eq in equipments.Values)
        {
            if (eq.iLevel > 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Checks the first InfoDefine.FORGE_ATTRS forge entries of each equipment record and returns
    /// true at the first nonzero attribute ID.
    /// </summary>
    public static bool HasForgeEquipment()
    {
        XMap<long, ValueType> equipments = mPlayer.GetDict(PlayerData.EQUIP);

        foreach (CMD_G_EquipData eq in equipments.Values)
        {
            for (int i = 0; i < InfoDefine.FORGE_ATTRS; ++i)
            {
                if (eq.Forge[i].iAID != 0)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when any equipment record has at least one opened slot.
    /// </summary>
    public static bool HasPunchEquipment()
    {
        XMap<long, ValueType> equipments = mPlayer.GetDict(PlayerData.EQUIP);

        foreach (CMD_G_EquipData eq in equipments.Values)
        {
            if (eq.nSlot > 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// True when any of the first InfoDefine.GEM_COUNTS gem entries on any equipment record holds a
    /// gem ID above zero.
    /// </summary>
    public static bool HasEmbedEquipment()
    {
        XMap<long, ValueType> equipments = mPlayer.GetDict(PlayerData.EQUIP);

        foreach (CMD_G_EquipData eq in equipments.Values)
        {
            for (int i = 0; i < InfoDefine.GEM_COUNTS; ++i)
            {
                if (eq.Gem[i] > 0)
                    return true;
            }
        }

        return false;
    }


    #region 战力计算相关



    /// <summary>
    /// Adds Value only when iAID is already a key in the map, and logs an error otherwise, so the
    /// map never gains keys it did not start with.
    /// </summary>
    private static void UpdateAttrValue(XMap<int, float> dictAttrValue, int iAID, float Value)
    {
        if (dictAttrValue.ContainsKey(iAID))
        {
            dictAttrValue[iAID] += Value;
        }
        else
        {
            UnityEngine.Debug.LogError("Unkonw Attr ID: " + iAID);
        }
    }

    /// <summary>
    /// 初始化玩家资源参数
    /// </summary>
    /// <returns></returns>
    public static XMap<int, int> ResetPlayerRes()
    {
        XMap<int, int> dictAttrValue = new XMap<int, int>()
        {
            {0         ,0},
            {ScriptInfo.VALUE_TYPE_GOLD         ,0},
            {ScriptInfo.VALUE_TYPE_DIAMOND      ,0},
            {ScriptInfo.VALUE_TYPE_FOOD         ,0},
            {ScriptInfo.VALUE_TYPE_TALENTNUM    ,0},
            {ScriptInfo.VALUE_TYPE_VIP_UPGRADE      ,0},
            {ScriptInfo.VALUE_TYPE_STAMINA      ,0},
            {ScriptInfo.VALUE_TYPE_FT_DONATE      ,0},
            {ScriptInfo.VALUE_TYPE_FT_RES      ,0},
            {ScriptInfo.VALUE_TYPE_FT_ITEM         ,0},
        };
        return dictAttrValue;
    }

    /// <summary>
    /// 根据类型初始化战斗参数
    /// </summary>
    /// <returns></returns>
    public static XMap<int, float> ResetFightingPower()
    {
        XMap<int, float> dictAttrValue = new XMap<int, float>()
        {
            {0         ,0},
            {ScriptInfo.VALUE_TYPE_HEALTH       ,0},
            {ScriptInfo.VALUE_TYPE_HPPENCENT   ,0},
            {ScriptInfo.VALUE_TYPE_MANA     ,0},
            {ScriptInfo.VALUE_TYPE_ATTACK       ,0},
            {ScriptInfo.VALUE_TYPE_DEFENCE      ,0},
            {ScriptInfo.VALUE_TYPE_STRENTH     ,0},
            {ScriptInfo.VALUE_TYPE_AGILITY      ,0},
            {ScriptInfo.VALUE_TYPE_INTELLENT    ,0},
            {ScriptInfo.VALUE_TYPE_SPIRIT       ,0},
            {ScriptInfo.VAULE_TYPE_HITRATE          ,0},
            {ScriptInfo.VAULE_TYPE_DODGERATE        ,0},
            {ScriptInfo.VAULE_TYPE_CRITRATE         ,0},
            {ScriptInfo.VAULE_TYPE_RESILIENT    ,0},
            {ScriptInfo.VAULE_TYPE_DMGINCPERCENT    ,0},
            {ScriptInfo.VAULE_TYPE_DMGDECPERCENT  ,0},
            {ScriptInfo.VALUE_TYPE_HPRECOVER    ,0},
            {ScriptInfo.VALUE_TYPE_MPRECOVER    ,0},
            {ScriptInfo.VALUE_TYPE_EQUIPPERCENT       ,0},
        };
        return dictAttrValue;
    }

    /// <summary>
    /// 战斗属性DEBUG，输出战斗属性列表及总战力
    /// </summary>
    /// <param name="dictAttrValue"></param>
    public static void DebugAttrValue(XMap<int, float> dictAttrValue)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (KeyValuePair<int, float> kvp in dictAttrValue)
        {
            if (kvp.Key != 0)
            {
                sb.AppendFormat("{0}={1}\n", GWord.dictAttrType[kvp.Key], kvp.Value); 
            }
        }
        sb.AppendFormat("Power={0}", CalcFightingPower(dictAttrValue));
        UnityEngine.Debug.Log(sb.ToString());
    }

    /// <summary>
    /// 计算战斗属性值并加入特定的Key中
    /// </summary>
    /// <param name="dictAttrValue"></param>
    /// <param name="iAID"></param>
    /// <param name="fVal"></param>
    public static void AddBattleAttrs(XMap<int, float> dictAttrValue, int iAID, float fVal)
    {
        switch (iAID)
        {
            //整数项自动截断
            case ScriptInfo.VALUE_TYPE_HEALTH:
            case ScriptInfo.VALUE_TYPE_MANA:
            case ScriptInfo.VALUE_TYPE_ATTACK:
            case ScriptInfo.VALUE_TYPE_DEFENCE:
            case ScriptInfo.VALUE_TYPE_STRENTH:
            case ScriptInfo.VALUE_TYPE_AGILITY:
            case ScriptInfo.VALUE_TYPE_INTELLENT:
            case ScriptInfo.VALUE_TYPE_SPIRIT:
                dictAttrValue[iAID] += (int)fVal;
                break;
            default:
                dictAttrValue[iAID] += fVal;
                break;
        }
    }

    /// <summary>
    ///  根据战斗属性字典计算战力
    /// </summary>
    /// <param name="dictAttrValue"></param>
    /// <returns></returns>
    public static int CalcFightingPower(XMap<int, float> dictAttrValue)
    {
        return ScriptMethod.G_GetFightingPower(
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_HEALTH]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_MANA]) + GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_MPRECOVER]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_ATTACK]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_DEFENCE]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_STRENTH]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_AGILITY]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_INTELLENT]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_SPIRIT]),
                 dictAttrValue[ScriptInfo.VAULE_TYPE_HITRATE],
                 dictAttrValue[ScriptInfo.VAULE_TYPE_DODGERATE],
                 dictAttrValue[ScriptInfo.VAULE_TYPE_CRITRATE],
                 dictAttrValue[ScriptInfo.VAULE_TYPE_RESILIENT],
                 dictAttrValue[ScriptInfo.VAULE_TYPE_DMGINCPERCENT],
                 dictAttrValue[ScriptInfo.VAULE_TYPE_DMGDECPERCENT],
                 dictAttrValue[ScriptInfo.VALUE_TYPE_HPPENCENT],
                 0f);
    }

    /// <summary>
    ///  根据战斗属性字典计算战力
    /// </summary>
    /// <param name="dictAttrValue"></param>
    /// <returns></returns>
    public static int CalcFlagFightingPower(XMap<int, float> dictAttrValue)
    {
        return ScriptMethod.G_GetFightingFlagPower(
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_HEALTH]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_MANA]) + GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_MPRECOVER]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_ATTACK]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_DEFENCE]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_STRENTH]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_AGILITY]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_INTELLENT]),
                 GlobalMethod.RoundToInt(dictAttrValue[ScriptInfo.VALUE_TYPE_SPIRIT]),
                 dictAttrValue[ScriptInfo.VAULE_TYPE_HITRATE],
                 dictAttrValue[ScriptInfo.VAULE_TYPE_DODGERATE],
                 dictAttrValue[ScriptInfo.VAULE_TYPE_CRITRATE],
                 dictAttrValue[ScriptInfo.VAULE_TYPE_RESILIENT],
                 dictAttrValue[ScriptInfo.VAULE_TYPE_DMGINCPERCENT],
                 dictAttrValue[ScriptInfo.VAULE_TYPE_DMGDECPERCENT],
                 dictAttrValue[ScriptInfo.VALUE_TYPE_HPPENCENT]);
    }

    /// <summary>
    /// Adds the occupation's class-table values (mana, four primary stats and four rates), then the
    /// grade-table values for occupation and grade (health, attack, defence and the four
    /// primaries). Each table is applied only when its lookup succeeds.
    /// </summary>
    public static void CalcClassBattleStatus(XMap<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }
        CMD_G_MasterData md = mPlayer.GetData<CMD_G_MasterData>(PlayerData.BASE);

        G_ClassStatus cs = new G_ClassStatus();
        if (ScriptInfo.GetClassStatus(md.iOccupation, ref cs))
        {
            //通过职业获取角色基础属性战斗参数
            dictAttrValue[ScriptInfo.VALUE_TYPE_HEALTH] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_MANA] += cs.iMana;
            dictAttrValue[ScriptInfo.VALUE_TYPE_ATTACK] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_DEFENCE] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_STRENTH] += cs.iStrength;
            dictAttrValue[ScriptInfo.VALUE_TYPE_AGILITY] += cs.iAgility;
            dictAttrValue[ScriptInfo.VALUE_TYPE_INTELLENT] += cs.iIntellect;
            dictAttrValue[ScriptInfo.VALUE_TYPE_SPIRIT] += cs.iSpirit;
            dictAttrValue[ScriptInfo.VAULE_TYPE_HITRATE] += cs.fHitRate;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DODGERATE] += cs.fDodgeRate;
            dictAttrValue[ScriptInfo.VAULE_TYPE_CRITRATE] += cs.fCritRate;
            dictAttrValue[ScriptInfo.VAULE_TYPE_RESILIENT] += cs.fResilient;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DMGINCPERCENT] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DMGDECPERCENT] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_HPPENCENT] += 0;
        }

        G_GradeStatus gs = new G_GradeStatus();
        if (ScriptInfo.GetGradeStatus(md.iOccupation, md.iGrade, ref gs))
        {
            //通过等级获取角色基础属性战斗参数
            dictAttrValue[ScriptInfo.VALUE_TYPE_HEALTH] += gs.iHealth;
            dictAttrValue[ScriptInfo.VALUE_TYPE_MANA] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_ATTACK] += gs.iAttack;
            dictAttrValue[ScriptInfo.VALUE_TYPE_DEFENCE] += gs.iDefence;
            dictAttrValue[ScriptInfo.VALUE_TYPE_STRENTH] += gs.iStrength;
            dictAttrValue[ScriptInfo.VALUE_TYPE_AGILITY] += gs.iAgility;
            dictAttrValue[ScriptInfo.VALUE_TYPE_INTELLENT] += gs.iIntellect;
            dictAttrValue[ScriptInfo.VALUE_TYPE_SPIRIT] += gs.iSpirit;
            dictAttrValue[ScriptInfo.VAULE_TYPE_HITRATE] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DODGERATE] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_CRITRATE] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_RESILIENT] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DMGINCPERCENT] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DMGDECPERCENT] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_HPPENCENT] += 0;
        }
    }

    /// <summary>
    /// Adds every attribute from the rank table entry for the player's iRank. Nothing is added if
    /// the lookup fails.
    /// </summary>
    public static void CalcRankBattleStatus(XMap<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }
        CMD_G_MasterData md = mPlayer.GetData<CMD_G_MasterData>(PlayerData.BASE);

        G_RankStatus rk = new G_RankStatus();
        if (ScriptInfo.GetRankStatus(md.iRank, ref rk))
        {
            dictAttrValue[ScriptInfo.VALUE_TYPE_HEALTH] += rk.iHealth;
            dictAttrValue[ScriptInfo.VALUE_TYPE_MANA] += rk.iMana;
            dictAttrValue[ScriptInfo.VALUE_TYPE_ATTACK] += rk.iAttack;
            dictAttrValue[ScriptInfo.VALUE_TYPE_DEFENCE] += rk.iDefence;
            dictAttrValue[ScriptInfo.VALUE_TYPE_STRENTH] += rk.iStrength;
            dictAttrValue[ScriptInfo.VALUE_TYPE_AGILITY] += rk.iAgility;
            dictAttrValue[ScriptInfo.VALUE_TYPE_INTELLENT] += rk.iIntellect;
            dictAttrValue[ScriptInfo.VALUE_TYPE_SPIRIT] += rk.iSpirit;
            dictAttrValue[ScriptInfo.VAULE_TYPE_HITRATE] += rk.fHitRate;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DODGERATE] += rk.fDodgeRate;
            dictAttrValue[ScriptInfo.VAULE_TYPE_CRITRATE] += rk.fCritRate;
            dictAttrValue[ScriptInfo.VAULE_TYPE_RESILIENT] += rk.fResilient;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DMGINCPERCENT] += rk.fDmgIncPercent;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DMGDECPERCENT] += rk.fDmgDecPercent;
            dictAttrValue[ScriptInfo.VALUE_TYPE_HPPENCENT] += rk.fHealthPercent;
        }
    }

    /// <summary>
    /// A talent status applies only when its iTargetID matches one of targets, for example the
    /// occupation or 0 in CalcRoleBattleStatus. Group IDs are collected from every status, whether
    /// it matched or not, with each group kept once. The group bonuses are then applied in a second
    /// pass.
    /// </summary>
    public static void CalcTalentBattleStatus(XMap<int, float> dictAttrValue, params int[] targets)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        XMap<long, ValueType> talents = mPlayer.GetDict(PlayerData.TALENT);
        List<int> list = new List<int>();
        foreach (CMD_G_TalentData talent in talents.Values)
        {
            //计算单个天赋
            List<G_TalentStatus> TalentStatus = new List<G_TalentStatus>();
            if (ScriptInfo.GetTalentStatus(talent.iID, TalentStatus) > 0)
            {
                foreach (G_TalentStatus ts in TalentStatus)
                {
                    bool bEffect = false;
                    foreach (int tid in targets)
                    {
                        if (tid == ts.iTargetID)
                        {
                            bEffect = true;
                            break;
                        }
                    }
                    if (bEffect)
                    {
                        dictAttrValue[ScriptInfo.VALUE_TYPE_HEALTH] += ts.iHealth;
                        dictAttrValue[ScriptInfo.VALUE_TYPE_MANA] += ts.iMana;
                        dictAttrValue[ScriptInfo.VALUE_TYPE_ATTACK] += ts.iAttack;
                        dictAttrValue[ScriptInfo.VALUE_TYPE_DEFENCE] += ts.iDefence;
                        dictAttrValue[ScriptInfo.VALUE_TYPE_STRENTH] += ts.iStrength;
                        dictAttrValue[ScriptInfo.VALUE_TYPE_AGILITY] += ts.iAgility;
                        dictAttrValue[ScriptInfo.VALUE_TYPE_INTELLENT] += ts.iIntellect;
                        dictAttrValue[ScriptInfo.VALUE_TYPE_SPIRIT] += ts.iSpirit;
                        dictAttrValue[ScriptInfo.VAULE_TYPE_HITRATE] += ts.fHitRate;
                        dictAttrValue[ScriptInfo.VAULE_TYPE_DODGERATE] += ts.fDodgeRate;
                        dictAttrValue[ScriptInfo.VAULE_TYPE_CRITRATE] += ts.fCritRate;
                        dictAttrValue[ScriptInfo.VAULE_TYPE_RESILIENT] += ts.fResilient;
                        dictAttrValue[ScriptInfo.VAULE_TYPE_DMGINCPERCENT] += ts.fDmgIncPercent;
                        dictAttrValue[ScriptInfo.VAULE_TYPE_DMGDECPERCENT] += ts.fDmgDecPercent;
                        dictAttrValue[ScriptInfo.VALUE_TYPE_HPPENCENT] += ts.fHealthPercent;
                        dictAttrValue[ScriptInfo.VALUE_TYPE_HPRECOVER] += ts.iHPRecover;
                        dictAttrValue[ScriptInfo.VALUE_TYPE_MPRECOVER] += ts.iMPRecover;
                    }
                    if (!list.Contains(ts.iGroupID))
                    {
                        list.Add(ts.iGroupID);
                    }
                }
            }
        }

        //再进行组合天赋计算
        foreach (int gid in list)
        {
            List<G_TalentGroup> TalentAdd = new List<G_TalentGroup>();
            if (ScriptInfo.GetTalentGroup(gid, TalentAdd) > 0)
            {
                // 当1级条件满足时，才计算组合加成
                if (talents.ContainsKey(TalentAdd[0].iPrevID))
                {
                    foreach (G_TalentGroup tg in TalentAdd)
                    {
                        bool bEffect = false;
                        foreach (int tid in targets)
                        {
                            if (tid == tg.iTargetID)
                            {
                                bEffect = true;
                                break;
                            }
                        }
                        if (bEffect)
                        {
                            dictAttrValue[ScriptInfo.VALUE_TYPE_HEALTH] += tg.iHealth;
                            dictAttrValue[ScriptInfo.VALUE_TYPE_MANA] += tg.iMana;
                            dictAttrValue[ScriptInfo.VALUE_TYPE_ATTACK] += tg.iAttack;
                            dictAttrValue[ScriptInfo.VALUE_TYPE_DEFENCE] += tg.iDefence;
                            dictAttrValue[ScriptInfo.VALUE_TYPE_STRENTH] += tg.iStrength;
                            dictAttrValue[ScriptInfo.VALUE_TYPE_AGILITY] += tg.iAgility;
                            dictAttrValue[ScriptInfo.VALUE_TYPE_INTELLENT] += tg.iIntellect;
                            dictAttrValue[ScriptInfo.VALUE_TYPE_SPIRIT] += tg.iSpirit;
                            dictAttrValue[ScriptInfo.VAULE_TYPE_HITRATE] += tg.fHitRate;
                            dictAttrValue[ScriptInfo.VAULE_TYPE_DODGERATE] += tg.fDodgeRate;
                            dictAttrValue[ScriptInfo.VAULE_TYPE_CRITRATE] += tg.fCritRate;
                            dictAttrValue[ScriptInfo.VAULE_TYPE_RESILIENT] += tg.fResilient;
                            dictAttrValue[ScriptInfo.VAULE_TYPE_DMGINCPERCENT] += tg.fDmgIncPercent;
                            dictAttrValue[ScriptInfo.VAULE_TYPE_DMGDECPERCENT] += tg.fDmgDecPercent;
                            dictAttrValue[ScriptInfo.VALUE_TYPE_HPPENCENT] += tg.fHealthPercent;
                            dictAttrValue[ScriptInfo.VALUE_TYPE_HPRECOVER] += tg.iHPRecover;
                            dictAttrValue[ScriptInfo.VALUE_TYPE_MPRECOVER] += tg.iMPRecover;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 计算加成类状态加成
    /// </summary>
    /// <param name="dictAttrValue"></param>
    public static void CalcBuffBattleStatus(XMap<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }
        XMap<long, ValueType> buffs = PlayerData.MyData.GetDict(PlayerData.BUFF);
        foreach (CMD_G_BuffData buff in buffs.Values)
        {
            G_ItemBuff ib = new G_ItemBuff();
            if (ScriptInfo.GetItemBuff(buff.iID, ref ib))
            {
                foreach (tagAttr ta in ib.Attr)
                {
                    if (dictAttrValue.ContainsKey(ta.iAID))
                    {
                        dictAttrValue[ta.iAID] += ta.fValue;
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("Fight Attr " + ta.iAID + " NOT calc");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each enchant adds the upgrade value read at iGrade + 1, so an enchant at grade 2 reads the
    /// row for 3. Then each enchant reward whose reward type is 1 adds its four attribute-reward
    /// pairs. These adds do not check keys, so every resource type they name must already be a key
    /// in the map.
    /// </summary>
    public static void CalcEnchantBattleStatus(XMap<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }
        XMap<long, ValueType> dictEnchant = mPlayer.GetDict(PlayerData.ENCHANT);
        if (dictEnchant == null) return;

        foreach (CMD_G_EnchantData enchant in dictEnchant.Values)
        {
            G_EnchantData curData = new G_EnchantData();
            if (EnchantStructs.GetEnchantData(enchant.iBID, enchant.iIDX, ref curData))
            {
                G_EnchantUpgrade curUpgrade = new G_EnchantUpgrade();
                EnchantStructs.GetEnchantUpgrade(curData.iRuleID, enchant.iGrade + 1, ref curUpgrade);
                dictAttrValue[curData.iAID] += curUpgrade.fAttrValue;
            }
        }
        XMap<long, ValueType> dictReward = mPlayer.GetDict(PlayerData.ENCHANTRWD);
        foreach (int rewardID in dictReward.Values)
        {
            G_EnchantReward rd = new G_EnchantReward();
            EnchantStructs.GetEnchantReward(rewardID, ref rd);
            if (rd.iRewardType == 1)
            {
                G_AttributesReward attrReward = new G_AttributesReward();
                ScriptInfo.G_GetAttributesReward(rd.iRewardID, ref attrReward);

                dictAttrValue[attrReward.iResType1] += attrReward.fResNum1;
                dictAttrValue[attrReward.iResType2] += attrReward.fResNum2;
                dictAttrValue[attrReward.iResType3] += attrReward.fResNum3;
                dictAttrValue[attrReward.iResType4] += attrReward.fResNum4;
            }
        }
    }

    /// <summary>
    /// For each tower area, adds the personal attribute reward of every checkpoint from the area's
    /// start up to its end, but stopping at the highest checkpoint the player has reached. For
    /// example, an area spanning checkpoints 1 to 10 with currCP 7 adds checkpoints 1 to 7.
    /// </summary>
    public static void CalcElmTowerBattleStatus(XMap<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }
        int currCP = TowerAreaData.iMyMaxCPID;
        G_TowerAreaList areaList = new G_TowerAreaList(0);
        ScriptInfo.G_GetTowerAreaList(ref areaList);

        G_TowerArea area = new G_TowerArea();
        G_TowerCheckPoint cp = new G_TowerCheckPoint();
        G_AttributesReward attrReward = new G_AttributesReward();
        for (int i = 0; i < areaList.iCount; i++)
        {
            // The first area that fails to load logs an error and ends the method. Rewards added
            // for earlier areas stay in the map.
            if (ScriptInfo.G_GetTowerArea(areaList.iList[i], ref area) == 0)
            {
                UnityEngine.Debug.LogError("error id = " + areaList.iList[i]);
                return;
            }
            for (int j = area.iStartCPID; (j <= area.iEndCPID && j <= currCP); j++)
            {
                if(ScriptInfo.G_GetTowerCheckPoint(j, ref cp)==1 &&
                   ScriptInfo.G_GetAttributesReward(cp.iPersonRewardID, ref attrReward)==1)
                {
                    dictAttrValue[attrReward.iResType1] += attrReward.fResNum1;
                    dictAttrValue[attrReward.iResType2] += attrReward.fResNum2;
                    dictAttrValue[attrReward.iResType3] += attrReward.fResNum3;
                    dictAttrValue[attrReward.iResType4] += attrReward.fResNum4;
                }
            }        
        }
    }
    /// <summary>
    /// Reads the role-type VIP privilege and adds its four primary stats, damage increase, damage
    /// reduction and health percentage. Nothing is added when the lookup returns 0.
    /// </summary>
    public static void CalcVipBattleStatus(XMap<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        G_VipPrivilege pri = VIPData.GetPrivilegeByType(E_VIP_Define.VIP_PRIVILEGE_ROLE);
        G_VipRoleAdd role = new G_VipRoleAdd();
        if (ScriptInfo.GetVipRoleAdd(pri.iPriID, ref role) != 0)
        {
            dictAttrValue[ScriptInfo.VALUE_TYPE_HEALTH] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_MANA] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_ATTACK] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_DEFENCE] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_STRENTH] += role.iStrength;
            dictAttrValue[ScriptInfo.VALUE_TYPE_AGILITY] += role.iAgility;
            dictAttrValue[ScriptInfo.VALUE_TYPE_INTELLENT] += role.iIntellect;
            dictAttrValue[ScriptInfo.VALUE_TYPE_SPIRIT] += role.iSpirit;
            dictAttrValue[ScriptInfo.VAULE_TYPE_HITRATE] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DODGERATE] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_CRITRATE] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_RESILIENT] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DMGINCPERCENT] += role.fDamage;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DMGDECPERCENT] += role.fDamageReduce;
            dictAttrValue[ScriptInfo.VALUE_TYPE_HPPENCENT] += role.fLifeCF;
        }
    }

    /// <summary>
    /// Scales the fighting pet's four total stats by its rarity coefficient, so 200 strength at
    /// coefficient 1.5 adds 300. These values are not truncated here. Nothing is added when there
    /// is no fighting pet.
    /// </summary>
    public static void CalcPetBattleStatus(XMap<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }
        PetBaseInfo petInfo = PetMain.GetFightPet();
        if (petInfo != null)
        {
            G_PetRare rare = petInfo.petRare;
            dictAttrValue[ScriptInfo.VALUE_TYPE_HEALTH] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_MANA] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_ATTACK] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_DEFENCE] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_STRENTH] += petInfo.iTotalPower * rare.fCoefficient;
            dictAttrValue[ScriptInfo.VALUE_TYPE_AGILITY] += petInfo.iTotalAgile * rare.fCoefficient;
            dictAttrValue[ScriptInfo.VALUE_TYPE_INTELLENT] += petInfo.iTotalIntelligence * rare.fCoefficient;
            dictAttrValue[ScriptInfo.VALUE_TYPE_SPIRIT] += petInfo.iTotalSpirit * rare.fCoefficient;
            dictAttrValue[ScriptInfo.VAULE_TYPE_HITRATE] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DODGERATE] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_CRITRATE] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_RESILIENT] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DMGINCPERCENT] += 0;
            dictAttrValue[ScriptInfo.VAULE_TYPE_DMGDECPERCENT] += 0;
            dictAttrValue[ScriptInfo.VALUE_TYPE_HPPENCENT] += 0;
        }
    }

    /// <summary>
    /// Applies only while the player belongs to a clan. Only blessings with iAdditionType 2 whose
    /// iAdditionObj is one of targets are counted.
    /// </summary>
    public static void CalcClanScienceBattleStatus(XMap<int, float> dictAttrValue, params int[] targets)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }
        if (ClanData.MyData != null)
        {
            //战队科技
            XMap<long, ValueType> mapNumScience = mPlayer.GetDict(PlayerData.BLESS);
            foreach (NumberScience ns in mapNumScience.Values)
            {
                G_FightTeamBless bless = new G_FightTeamBless();
                FightTeamStructs.G_GetFightTeamBless(ns.iScienceID, ref bless);
                if (bless.iAdditionType == 2)
                {
                    bool bEffect = false;
                    foreach(int tid in targets)
                    {
                        if(tid == bless.iAdditionObj)
                        {
                            bEffect = true;
                            break;
                        }
                    }
                    if (bEffect)
                    {
                        //计算当前科技等级的祝福战斗参数
                        int iGrade = ns.iScienceGrade;
                        float dVal = 0;
                        // A blessing's value grows with each grade: a grade-g blessing adds
                        // fAttrVal × (1 + 2 + … + g). For example, grade 3 with fAttrVal 2 adds 2
                        // + 4 + 6 = 12.
                        for (int i = 0; i < iGrade; ++i)
                        {
                            dVal += bless.fAttrVal * (i + 1);
                        }
                        dictAttrValue[bless.iAttrID] += dVal;
                    }
                                        
                }
            }
        }
    }

    /// <summary>
    /// Adds one piece of equipment to the map: its base stats scaled by enhancement level, then
    /// gems in its opened slots, then forge attributes. It ends by truncating the whole-number
    /// attributes of the entire map. Nothing is added when the equipment ID is not found.
    /// </summary>
    public static void CalcEquipmentBattleStatus(XMap<int, float> dictAttrValue, int id, ref CMD_G_EquipData eqData)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        G_Equipment equipment = new G_Equipment();
        if (!ScriptInfo.GetEquipment(id, ref equipment))
        {
            return;
        }

        for (int i = 0; i < equipment.Status.Length; ++i)
        {
            if (dictAttrValue.ContainsKey(equipment.Status[i].iSID))
            {
                // Each base stat is fValue + fIncValue × iLevel, so 100 base and 5 per level at
                // level 3 gives 115.
                dictAttrValue[equipment.Status[i].iSID] +=
                    (equipment.Status[i].fValue + equipment.Status[i].fIncValue * eqData.iLevel);
            }
            else
            {
                UnityEngine.Debug.LogWarning("Fight Attr " + equipment.Status[i].iSID + " NOT calc");
            }
        }

        #region 初始穿孔宝石属性
        for (int i = 0; i < eqData.nSlot; ++i)
        {
            G_ItemGem gem = new G_ItemGem();
            if (ScriptInfo.GetItemGem(eqData.Gem[i], ref gem))
            {
                foreach (tagAttr attr in gem.Attr)
                {
                    if (dictAttrValue.ContainsKey(attr.iAID))
                    {
                        //全属性加成需要另外注意
                        if (attr.iAID == ScriptInfo.VALUE_TYPE_EQUIPPERCENT)
                        {
                            for (int j = 0; j < equipment.Status.Length; ++j)
                            {
                                if (dictAttrValue.ContainsKey(equipment.Status[j].iSID))
                                {
                                    dictAttrValue[equipment.Status[j].iSID] +=
                                        (equipment.Status[j].fValue + equipment.Status[j].fIncValue * eqData.iLevel) * attr.fValue;
                                }
                                else
                                {
                                    UnityEngine.Debug.LogWarning("Fight Attr " + equipment.Status[j].iSID + " NOT calc");
                                }
                            }
                        }
                        else
                        {
                            dictAttrValue[attr.iAID] += attr.fValue;
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("Fight Attr " + attr.iAID + " NOT calc");
                    }
                }
            }
        }
        #endregion

        #region 强化属性
        for (int i = 0; i < eqData.Forge.Length; ++i)
        {
            if (dictAttrValue.ContainsKey(eqData.Forge[i].iAID))
            {
                dictAttrValue[eqData.Forge[i].iAID] += eqData.Forge[i].fValue;
            }
            else
            {
                UnityEngine.Debug.LogWarning("Fight Attr " + eqData.Forge[i].iAID + " NOT calc");
            }
        }
        #endregion

        #region 强化百分比总成计算
        // The loop goes over a copy, so writing truncated values back into dictAttrValue does not
        // change the collection being enumerated. Because the map is shared, values added by
        // earlier calls are truncated as well: 10.7 health left by a previous source becomes 10
        // here.
        XMap<int, float> dictTemp = new XMap<int, float>(dictAttrValue);
        foreach (int key in dictTemp.Keys)
        {
            switch (key)
            {
                case ScriptInfo.VALUE_TYPE_HEALTH:
                case ScriptInfo.VALUE_TYPE_MANA:
                case ScriptInfo.VALUE_TYPE_ATTACK:
                case ScriptInfo.VALUE_TYPE_DEFENCE:
                case ScriptInfo.VALUE_TYPE_STRENTH:
                case ScriptInfo.VALUE_TYPE_AGILITY:
                case ScriptInfo.VALUE_TYPE_INTELLENT:
                case ScriptInfo.VALUE_TYPE_SPIRIT:                    
                    dictAttrValue[key] = (int)dictTemp[key];
                    break;
                default:
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// Sums the player's own non-equipment sources in a fixed order: class and grade, rank,
    /// occupation talents, enchants, the elemental tower and VIP. Each call adds into the same map.
    /// </summary>
    public static void CalcRoleBattleStatus(XMap<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }
        CMD_G_MasterData md = PlayerData.MyData.GetData<CMD_G_MasterData>();

        #region 基础职业等级属性加成(GradeStatus Class Status)
        CalcClassBattleStatus(dictAttrValue);
        CalcRankBattleStatus(dictAttrValue);
        #endregion

        #region 天赋属性加成(Talent Magic Professional)
        //职业天赋
        CalcTalentBattleStatus(dictAttrValue, new int[] { md.iOccupation, 0 });
        #endregion

        #region 附魔属性计算
        CalcEnchantBattleStatus(dictAttrValue);
        #endregion

        #region 元素塔属性计算
        CalcElmTowerBattleStatus(dictAttrValue);
        #endregion

        #region VIP属性计算
        CalcVipBattleStatus(dictAttrValue);
        #endregion
    }

    /// <summary>
    /// Gives the power of the role-only attributes on a fresh map, with equipment and the other
    /// sources left out.
    /// </summary>
    public static int CalcRoleFightingPower()
    {
        XMap<int, float> dictAttrValue = ResetFightingPower();
        CalcRoleBattleStatus(dictAttrValue);
        return CalcFightingPower(dictAttrValue);
    }

    /// <summary>
    /// 计算所有装备的基础战力（包含装备自生附加和宝石加成）
    /// </summary>
    /// <returns></returns>
    public static void CalcAllEquipmentBattleStatus(XMap<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }
        XMap<long, ValueType> items = mPlayer.GetDict(PlayerData.ITEM);
        XMap<long, ValueType> equipments = mPlayer.GetDict(PlayerData.EQUIP);

        foreach (CMD_G_ItemData item in items.Values)
        {
            if (item.iIndex < 100)
            {
                CMD_G_EquipData eqData;
                ValueType v;
                // An item with no EQUIP record is counted as plain level-zero equipment with no
                // slots. Its Gem and Forge arrays are allocated so CalcEquipmentBattleStatus can
                // loop over them.
                if (!equipments.TryGetValue(item.key, out v))
                {
                    //默认装备
                    eqData = new CMD_G_EquipData();
                    eqData.Gem = new int[InfoDefine.GEM_COUNTS];
                    eqData.Forge = new CMD_G_Forge[InfoDefine.FORGE_ATTRS];
                }
                else
                {
                    eqData = (CMD_G_EquipData)v;
                }

                CalcEquipmentBattleStatus(dictAttrValue, item.iID, ref eqData);
            }
        }
    }

    /// <summary>
    /// 计算指定装备的基础战力（包含装备自生附加和宝石加成）
    /// </summary>
    /// <param name="id"></param>
    /// <param name="eqData"></param>
    /// <returns></returns>
    public static int CalcEquipmentFightingPower(int id, ref CMD_G_EquipData eqData)
    {
        XMap<int, float> dictAttrValue = ResetFightingPower();
        CalcEquipmentBattleStatus(dictAttrValue, id, ref eqData);
        return CalcFightingPower(dictAttrValue);
    }


    /// <summary>
    /// 计算所有装备的基础战力（包含装备自生附加和宝石加成）
    /// </summary>
    /// <returns></returns>
    public static int CalcAllEquipmentFightingPower()
    {
        XMap<int, float> dictAttrValue = ResetFightingPower();
        CalcAllEquipmentBattleStatus(dictAttrValue);
        return CalcFightingPower(dictAttrValue);
    }

    /// <summary>
    /// Each attribute value is placed between the marrow's fMin and fMax by the stored fraction:
    /// min 10, max 20 and fraction 0.5 give 15. That value goes through G_CalcElmAttr for the
    /// marrow level and is multiplied by 1 + fSlotFator (0.2 gives ×1.2). AddBattleAttrs then
    /// truncates it if the attribute is a whole-number one. The loop runs over elmAttr.attrs, so
    /// marrow.elmAttr needs at least that many entries.
    /// </summary>
    public static void CalcElmMarrowBattleStatus(XMap<int, float> dictAttrValue, ref G_ElmMarrow marrow, ref CMD_G_ElmAttr elmAttr, ref G_BattleFlag flag)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }
        for (int i = 0; i < elmAttr.attrs.Length; ++i)
        {
            if (dictAttrValue.ContainsKey(marrow.elmAttr[i].iAID))
            {
                float faValue = marrow.elmAttr[i].fMin + (marrow.elmAttr[i].fMax - marrow.elmAttr[i].fMin) * elmAttr.attrs[i];
                AddBattleAttrs(dictAttrValue, marrow.elmAttr[i].iAID, ElmPowerStructs.G_CalcElmAttr(elmAttr.iLevel, faValue) * (1 + flag.fSlotFator));
            }
            else
            {
                UnityEngine.Debug.LogWarning("Fight Attr " + marrow.elmAttr[i].iAID + " NOT calc");
            }
        }
    }

    /// <summary>
    /// Extra power from G_CalcExFighting is added only when the marrow's iBaseExp is negative;
    /// otherwise the extra is 0.
    /// </summary>
    public static int CalcElmMarrowFightingPower(ref G_ElmMarrow marrow, ref CMD_G_ElmAttr elmAttr, ref G_BattleFlag flag)
    {
        XMap<int, float> dictAttrValue = ResetFightingPower();
        CalcElmMarrowBattleStatus(dictAttrValue, ref marrow, ref elmAttr, ref flag);

        int power = (marrow.iBaseExp < 0) ? (int)ElmPowerStructs.G_CalcExFighting(marrow.iBaseExp, elmAttr.iLevel) : 0;
        return CalcFlagFightingPower(dictAttrValue) + power;
    }

    /// <summary>
    /// Uses the battle flag of type iType, or a blank flag when includeFlag is false. Marrows are
    /// counted only when their index maps to iType and their attribute record has a nonzero key.
    /// Attributes go into the map, and the extra power is returned for the caller to add to the
    /// flag-formula result.
    /// </summary>
    public static int CalcAllElmMarrowBattleStatus(XMap<int, float> dictAttrValue, int iType, bool includeFlag = true)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }
        CMD_G_BattleFlag EMFlag = mPlayer.GetData<CMD_G_BattleFlag>(PlayerData.FLAG, iType);
        G_BattleFlag flag = includeFlag ? ElmPowerStructs.GetBattleFlag(EMFlag.iLevel) : new G_BattleFlag();

        int power = 0;
        XMap<long, ValueType> mEMarrow = mPlayer.GetDict(PlayerData.ELM);
        foreach (CMD_G_ItemData marrowItem in mEMarrow.Values)
        {
            if (ElmWndPower.GetFlagTypeByIndex(marrowItem.iIndex) == iType)
            {
                G_ElmMarrow marrow = ElmPowerStructs.GetElmMarrow(marrowItem.iID);
                CMD_G_ElmAttr attr = mPlayer.GetData<CMD_G_ElmAttr>(PlayerData.ELMATTR, marrowItem.key);
                if (attr.key != 0)
                {
                    CalcElmMarrowBattleStatus(dictAttrValue, ref marrow, ref attr, ref flag);
                    power += (marrow.iBaseExp < 0) ? (int)ElmPowerStructs.G_CalcExFighting(marrow.iBaseExp, attr.iLevel) : 0;
                }
            }
        }

        return power;
    }

    /// <summary>
    /// Combines the flag-formula power of the accumulated attributes with the extra power that
    /// CalcAllElmMarrowBattleStatus returns.
    /// </summary>
    public static int CalcAllElmMarrowFightingPower(int type)
    {
        XMap<int, float> dictAttrValue = ResetFightingPower();
        int power = CalcAllElmMarrowBattleStatus(dictAttrValue, type);
        return CalcFlagFightingPower(dictAttrValue) + power;
    }

    /// <summary>
    /// 计算其他部分对战斗数值的所有影响
    /// </summary>
    /// <param name="dictAttrValue"></param>
    public static void CalcOhterBattleStatus(XMap<int, float> dictAttrValue)
    {
        CMD_G_MasterData md = PlayerData.MyData.GetData<CMD_G_MasterData>();
        //Buff战斗属性(Buff)
        CalcBuffBattleStatus(dictAttrValue);

        //天赋(职业团队对战斗的影响)
        XMap<long, ValueType> teams = PlayerData.MyData.GetDict(PlayerData.ARRAY);
        // Stays -1 when the occupation is not in the formation, so only talent statuses whose
        // target is -1 would then match.
        int iComTargetID = -1; //团队技能绑定职业ID
        foreach (KeyValuePair<long, ValueType> team in teams)
        {
            if ((int)team.Value == md.iOccupation)
            {
                // Formation keys below PlayerData.TEAM_ID_HUNTER count as front, keys above it as
                // back, and the key equal to it as middle.
                if (team.Key < PlayerData.TEAM_ID_HUNTER)
                {
                    iComTargetID = ScriptInfo.UNIT_TYPE_ARRAY_FRONT;
                }
                else if (team.Key > PlayerData.TEAM_ID_HUNTER)
                {
                    iComTargetID = ScriptInfo.UNIT_TYPE_ARRAY_BACK;
                }
                else
                {
                    iComTargetID = ScriptInfo.UNIT_TYPE_ARRAY_MIDDLE;
                }
                break;
            }
        }
        CalcTalentBattleStatus(dictAttrValue, iComTargetID);

        //战队技能
        CalcClanScienceBattleStatus(dictAttrValue, 
            ScriptInfo.UNIT_TYPE_PLAYER, 
            md.iOccupation);
    }

    /// <summary>
    /// Gives the power of the sources in CalcOhterBattleStatus alone, on a fresh map.
    /// </summary>
    public static int CalcOtherFightingPower()
    {
        XMap<int, float> dictAttrValue = ResetFightingPower();
        CalcOhterBattleStatus(dictAttrValue);
        return CalcFightingPower(dictAttrValue);
    }

    /// <summary>
    /// 计算主控角色所有的影响战力参数
    /// </summary>
    /// <param name="dictAttrValue"></param>
    public static void CalcMasterBattleStatus(XMap<int, float> dictAttrValue)
    {
        CalcRoleBattleStatus(dictAttrValue);
        CalcAllEquipmentBattleStatus(dictAttrValue);
        CalcOhterBattleStatus(dictAttrValue);
    }

    /// <summary>
    /// 计算主控角色战斗力
    /// </summary>
    /// <returns></returns>
    public static int CalcMasterFightingPower()
    {
        CMD_G_MasterData m = PlayerData.MyData.GetData<CMD_G_MasterData>();
        XMap<int, float> dictAttrValue = ResetFightingPower();
        CalcMasterBattleStatus(dictAttrValue);
        return CalcFightingPower(dictAttrValue) + CalcAllElmMarrowFightingPower(m.iOccupation);
    }

    /// <summary>
    /// 计算援军组件对战斗参数的影响
    /// </summary>
    /// <param name="dictAttrValue"></param>
    /// <param name="iArmyID"></param>
    /// <param name="iArmyGrade"></param>
    public static void CalcArmyBattleStatus(XMap<int, float> dictAttrValue, int iArmyID, int iArmyGrade)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        G_ArmyFighting armyFight = new G_ArmyFighting();
        ScriptInfo.GetArmyBattle(iArmyID, iArmyGrade, ref armyFight);

        dictAttrValue[ScriptInfo.VALUE_TYPE_HEALTH] += armyFight.iBaseHP;
        dictAttrValue[ScriptInfo.VALUE_TYPE_MANA] += armyFight.iBaseMP;
        dictAttrValue[ScriptInfo.VALUE_TYPE_ATTACK] += armyFight.iBaseAttack;
        dictAttrValue[ScriptInfo.VALUE_TYPE_DEFENCE] += armyFight.iBaseDefense;
        dictAttrValue[ScriptInfo.VALUE_TYPE_STRENTH] += armyFight.iBasePower;
        dictAttrValue[ScriptInfo.VALUE_TYPE_AGILITY] += armyFight.iBaseAgile;
        dictAttrValue[ScriptInfo.VALUE_TYPE_INTELLENT] += armyFight.iBaseIntelligence;
        dictAttrValue[ScriptInfo.VALUE_TYPE_SPIRIT] += armyFight.iBaseSprite;
        dictAttrValue[ScriptInfo.VAULE_TYPE_HITRATE] += armyFight.fHitRate;
        dictAttrValue[ScriptInfo.VAULE_TYPE_DODGERATE] += armyFight.fDodgeRate;
        dictAttrValue[ScriptInfo.VAULE_TYPE_CRITRATE] += armyFight.fCritRate;
        dictAttrValue[ScriptInfo.VAULE_TYPE_RESILIENT] += armyFight.fToughness;
        dictAttrValue[ScriptInfo.VAULE_TYPE_DMGINCPERCENT] += armyFight.fDmgIncPercent;
        dictAttrValue[ScriptInfo.VAULE_TYPE_DMGDECPERCENT] += armyFight.fDmgDecPercent;
        dictAttrValue[ScriptInfo.VALUE_TYPE_HPPENCENT] += armyFight.fHpCeiling;
    }

    /// <summary>
    /// IDs above ARMY_MAX_ARMY_TYPE_NUM_INDEX are computed from the army's own table, the player's
    /// rank, talents and clan blessings. Lower IDs take the full player attribute map instead.
    /// </summary>
    public static void CalcArmyFinalBattleStatus(XMap<int, float> dictAttrValue, ref CMD_G_ArmyInfo army)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        if (army.iArmyID > (int)CMD_GAME.ARMY_MAX_ARMY_TYPE_NUM_INDEX)
        {
            CalcArmyBattleStatus(dictAttrValue, army.iArmyID, army.iArmyGrade);
            CalcRankBattleStatus(dictAttrValue);

            XMap<long, ValueType> teams = PlayerData.MyData.GetDict(PlayerData.ARRAY);
            int iComTargetID = -1; //团队技能绑定职业ID
            foreach (KeyValuePair<long, ValueType> team in teams)
            {
                // An army's formation position is found by comparing flag IDs, so any formation
                // entry that maps to the same flag ID as this army counts as its position.
                int t0 = ElmWndPower.UnitID2FlagID((int)team.Value);
                int t1 = ElmWndPower.UnitID2FlagID(army.iArmyID);
                if (t0 == t1)
                {
                    if (team.Key < PlayerData.TEAM_ID_HUNTER)
                    {
                        iComTargetID = ScriptInfo.UNIT_TYPE_ARRAY_FRONT;
                    }
                    else if (team.Key > PlayerData.TEAM_ID_HUNTER)
                    {
                        iComTargetID = ScriptInfo.UNIT_TYPE_ARRAY_BACK;
                    }
                    else
                    {
                        iComTargetID = ScriptInfo.UNIT_TYPE_ARRAY_MIDDLE;
                    }
                    break;
                }
            }
            CalcTalentBattleStatus(dictAttrValue, ScriptInfo.UNIT_TYPE_ARRAY_ALL, 
                ElmWndPower.UnitID2FlagID(army.iArmyID), iComTargetID);

            CalcClanScienceBattleStatus(dictAttrValue, 
                ScriptInfo.UNIT_ALL_ARMY, 
                ElmWndPower.UnitID2FlagID(army.iArmyID));
        }
        else
        {
            //凯尔苏加、凯恩、凯琳、凯特、凯拉
            CalcMasterBattleStatus(dictAttrValue);
        }
    }

    /// <summary>
    /// Attribute power plus the elemental-marrow power of the army's flag type.
    /// </summary>
    public static int CalcArmyFinalFightingPower(ref CMD_G_ArmyInfo info)
    {
        XMap<int, float> dictAttrValue = ResetFightingPower();
        CalcArmyFinalBattleStatus(dictAttrValue, ref info);
        int power = CalcFightingPower(dictAttrValue);
        power += CalcAllElmMarrowFightingPower(ElmWndPower.UnitID2FlagID(info.iArmyID));
        return power;
    }

    /// <summary>
    /// 计算总阵形组合战力
    /// </summary>
    /// <returns></returns>
    public static int CalcAllArrayFightingPower()
    {
        XMap<long, ValueType> mArmys = PlayerData.MyData.GetDict(PlayerData.ARMY);
        XMap<long, ValueType> mCombats = PlayerData.MyData.GetDict(PlayerData.ARRAY);
        int iTotal = 0;
        foreach (int armyID in mCombats.Values)
        {
            ValueType v;
            if (mArmys.TryGetValue(armyID, out v)) 
            {
                CMD_G_ArmyInfo info = (CMD_G_ArmyInfo)v;
                iTotal += CalcArmyFinalFightingPower(ref info);
            }
        }
        return iTotal;
    }

    #endregion

    /// <summary>
    /// 计算资源类型加成
    /// </summary>
    /// <param name="dictAttrValue"></param>
    /// <param name="rewardID"></param>
    public static void CalcAttrRewardBattleStatus(XMap<int, float> dictAttrValue, int rewardID)
    {
        G_AttributesReward attrReward = new G_AttributesReward();
        if (ScriptInfo.G_GetAttributesReward(rewardID, ref attrReward) != 0)
        {
            if (dictAttrValue.ContainsKey(attrReward.iResType1))
            {
                dictAttrValue[attrReward.iResType1] += attrReward.fResNum1;
            }
            if (dictAttrValue.ContainsKey(attrReward.iResType2))
            {
                dictAttrValue[attrReward.iResType2] += attrReward.fResNum2;
            }
            if (dictAttrValue.ContainsKey(attrReward.iResType3))
            {
                dictAttrValue[attrReward.iResType3] += attrReward.fResNum3;
            }
            if (dictAttrValue.ContainsKey(attrReward.iResType4))
            {
                dictAttrValue[attrReward.iResType4] += attrReward.fResNum4;
            }
        }
    }

	#region 引导-计算缺少物品接口 
	/// <summary>
	/// Each requirement's shortfall is the needed count minus what the player has: needing 500 gold
	/// with 320 gives 180. Only positive shortfalls are collected. Returns true when nothing is
	/// short.
	/// </summary>
	public static bool CalcLackResource(ref LackRes[] reses,bool showTip = true)
	{
		List<LackRes> lackReses = new List<LackRes>();
		CMD_G_MasterData mdata = mPlayer.GetData<CMD_G_MasterData>(PlayerData.BASE);
		CMD_G_FightTeamBase fbase = new CMD_G_FightTeamBase();
		CMD_G_FightTeamMember fmember = new CMD_G_FightTeamMember();
		// Without a clan, the clan base and member values stay as newly constructed ones, and the
		// clan resource checks compare against those.
		if (ClanData.MyData != null)
		{
			fbase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
			fmember = ClanData.MyData.GetData<CMD_G_FightTeamMember>(ClanData.MEMBER, mdata.dwUserID);
		}

		foreach(LackRes res in reses)
		{
			int value = 0;
			switch((GuideLack.ELackType)res.iType)
			{
				case GuideLack.ELackType.ELT_RES:
					switch(res.iID)
					{
						case ScriptInfo.VALUE_TYPE_GOLD:
							value = res.iCount - mdata.iGold;
							break;
						case ScriptInfo.VALUE_TYPE_DIAMOND:
							value = res.iCount - mdata.iDiamond;
							break;
						case ScriptInfo.VALUE_TYPE_WORKER:
							value = res.iCount - mdata.iWorker;
							break;
						case ScriptInfo.VALUE_TYPE_FOOD:
							value = res.iCount - mdata.iFood;
							break;
						case ScriptInfo.VALUE_TYPE_STAMINA:
							value = res.iCount - mdata.iStamina;
							break;
						case ScriptInfo.VALUE_TYPE_TALENTNUM:
							value = res.iCount - mdata.iPotential;
							break;
						case ScriptInfo.VALUE_TYPE_FT_DONATE:
							value = res.iCount - fmember.iContribution;
							break;
						case ScriptInfo.VALUE_TYPE_FT_RES:
							value = res.iCount - fbase.iResource;
							break;
						case ScriptInfo.VALUE_TYPE_FT_ITEM:
							value = res.iCount - fbase.iItemCount;
							break;
					}
					break;
				case GuideLack.ELackType.ELT_ITEM:
					value = res.iCount - MasterItem.GetItemCount(res.iID);
					break;
				case GuideLack.ELackType.ELT_BUILD:
					value = res.iCount - BuildingManager.GetBuildingData(res.iID).iBuildingGrade;
					break;
				// iID 1 compares against the player's grade and 2 against the clan's grade; any
				// other iID leaves value at 0, so it never counts as short.
				case GuideLack.ELackType.ELT_GRADE:
					if(res.iID == 1)
						value = res.iCount - mdata.iGrade;
					else if(res.iID == 2)
						value = res.iCount - fbase.iGrade;
					break;
				case GuideLack.ELackType.ELT_ARMY:
					value = res.iCount - mPlayer.GetData<CMD_G_ArmyInfo>(PlayerData.ARMY, res.iID).iArmyGrade;
					break;
				case GuideLack.ELackType.ELT_TALENT:
					// A missing talent counts as a shortfall of 1, and an owned one as none.
					if (mPlayer[PlayerData.TALENT, res.iID] == null)
						value = 1;
					break;
			}
			if(value > 0)
			{
				//钻石不足有特殊处理
				if(res.iType == (int)GuideLack.ELackType.ELT_RES && res.iID == ScriptInfo.VALUE_TYPE_DIAMOND)
				{
					MessageBox.ShosLackDiamond(value);
					return false;
				}
				lackReses.Add(new LackRes(res.iType, res.iID, value));
			}
		}
		// reses is replaced by the shortfall list only when something is short and showTip is set.
		// Otherwise the caller's array comes back unchanged.
		if (lackReses.Count > 0 && showTip)
		{
			reses = lackReses.ToArray();
			MessageBox.ShowLackPanel(ref reses);
		}
		return lackReses.Count == 0;		
	}
	#endregion
}
