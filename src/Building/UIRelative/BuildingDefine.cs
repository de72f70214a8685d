// 建筑定义：建筑类型(E_BuildingType)到客户端表现数据(BuildingTypeEx)的对照表，以及建筑相关的编号
using System.Collections.Generic;

/// <summary>
/// All static fields are set up before the static constructor body runs, so AddType can write into
/// m_typeDefine and the loop can fill m_InitList.
/// </summary>
public static class BuildingDefine
{
    /// <summary>
    /// 界面直接用到的建筑(建筑ID, 见 E_BuildingID).
    /// </summary>
    public enum E_TYPE
    {
        E_CIVILI = (int)E_BuildingID.图腾,     // 文明: 图腾
        E_FARM = (int)E_BuildingID.农田,       // 农田
    }

    /// <summary>
    /// 祭祀类型(G_WorshipType 的 ID, 见 SacrificeType).
    /// </summary>
    public enum E_SACRIFY
    {
        E_MONEY = (int)SacrificeType.FengShouNvShen,          // 第一种祭祀
        E_HIGH_SPLENDID = (int)SacrificeType.XinYunNvShen,    // 最高一种祭祀
    }

    /// <summary>
    /// 建筑用到的 ValueRange 编号(见 ScriptInfo.VALUE_TYPE_*).
    /// </summary>
    public enum E_VALUE_RANGE_BUILDDING
    {
        E_PRODUCE_BASE = ScriptInfo.VAULE_TYPE_HOUSEINTERVAL,   // 民居产出间隔,秒
    }

    // 建筑类型 -> BuildingTypeEx
    public static XMap<int, object> m_typeDefine = new XMap<int, object>();

    // 文明等级 -> 建筑皮肤序号(皮肤图集序号 = 皮肤序号 + 2, 0~2 为建造中的三个阶段), 文明最高 BuildingManager.MAX_CIVILI_GRADE 级
    public static XMap<int, int> m_CiviliAndBuildingSkin = new XMap<int, int>()
    {
        {1, 1},
        {2, 2},
        {3, 3},
    };

    // 资源场产出的道具ID -> 收获图标(即 PropItem.m_costItemName)
    public static XMap<int, string> m_ItemToProduct = PropItem.m_costItemName;

    // 城镇里所有建筑的ID(E_BuildingID), BuildingManager.InitAllBuilding 依此创建建筑数据
    public static List<int> m_InitList = new List<int>();

    /// <summary>
    /// This runs once, before the first use of any static member of BuildingDefine, and builds both
    /// the ID list and the type table.
    /// </summary>
    static BuildingDefine()
    {
        // Enum.GetValues returns the IDs sorted by underlying value, and every ID except eNon is
        // added in that order.
        foreach (E_BuildingID id in System.Enum.GetValues(typeof(E_BuildingID)))
        {
            if (id != E_BuildingID.eNon)
            {
                m_InitList.Add((int)id);
            }
        }

        // 皮肤名为建筑名的拼音(同城镇 BuildingList 下的物件名); 祭祀、世界BOSS功能由 SacrificeMessage/WorldBossMessage 开放时加入
        AddType(E_BuildingType.图腾, string.Empty, "Tuteng", E_BuildingFunctionType.eErrorType,
            E_BuildingFunctionType.eSeeCivili);
        // 民居 gets only the eUpgrade entry, because no extra functions are passed. Its production
        // function type is eErrorType.
        AddType(E_BuildingType.民居, CityResourceInfo.UI_ICON_XP, "Minju", E_BuildingFunctionType.eErrorType);
        // Example: 农田 stores UI_ICON_FOOD as both icons, eProductFood as the production type, and
        // the function list [eUpgrade, eProductFood].
        AddType(E_BuildingType.农田, CityResourceInfo.UI_ICON_FOOD, "Nongtian", E_BuildingFunctionType.eProductFood,
            E_BuildingFunctionType.eProductFood);
        AddType(E_BuildingType.淘金场, CityResourceInfo.UI_ICON_GOLD, "Taojinchang", E_BuildingFunctionType.eProductGold,
            E_BuildingFunctionType.eProductGold);
        AddType(E_BuildingType.兵营, string.Empty, "Binying", E_BuildingFunctionType.eErrorType,
            E_BuildingFunctionType.eTrainSoldier);
        AddType(E_BuildingType.洞穴, CityResourceInfo.UI_ICON_HARVEST, "Dongxue", E_BuildingFunctionType.eCaveSearch,
            E_BuildingFunctionType.eCaveSearch);
        // 驯龙场 ends up with [eUpgrade, ePetHatch, ePetTrain], while its production type is
        // ePetHatch.
        AddType(E_BuildingType.驯龙场, string.Empty, "Xunlongchang", E_BuildingFunctionType.ePetHatch,
            E_BuildingFunctionType.ePetHatch, E_BuildingFunctionType.ePetTrain);
        AddType(E_BuildingType.科技馆, string.Empty, "Kejiguan", E_BuildingFunctionType.eErrorType);
        // With three functions passed, 铁匠铺's list becomes eUpgrade, then strengthen, wash and
        // inherit, in that order.
        AddType(E_BuildingType.铁匠铺, string.Empty, "Tiejiangpu", E_BuildingFunctionType.eErrorType,
            E_BuildingFunctionType.eItemStrenght, E_BuildingFunctionType.eItemWash, E_BuildingFunctionType.eItemInherit);
        AddType(E_BuildingType.集市, string.Empty, "Jishi", E_BuildingFunctionType.eErrorType,
            E_BuildingFunctionType.eEntryShop);
        AddType(E_BuildingType.竞技场, string.Empty, "Jinjichang", E_BuildingFunctionType.eErrorType,
            E_BuildingFunctionType.eFight);
        AddType(E_BuildingType.副本, string.Empty, "Fuben", E_BuildingFunctionType.eErrorType);
        AddType(E_BuildingType.伐木场, CityResourceInfo.UI_ICON_WOOD, "Famuchang", E_BuildingFunctionType.eProductWood,
            E_BuildingFunctionType.eProductWood);
        AddType(E_BuildingType.采石场, CityResourceInfo.UI_ICON_STONE, "Caishichang", E_BuildingFunctionType.eProductStone,
            E_BuildingFunctionType.eProductStone);
        AddType(E_BuildingType.采矿场, CityResourceInfo.UI_ICON_IRON, "Caikuangchang", E_BuildingFunctionType.eProductOre,
            E_BuildingFunctionType.eProductOre);
        // 资源场的收获图标按产出道具取 m_ItemToProduct
        AddType(E_BuildingType.资源场, CityResourceInfo.UI_ICON_HARVEST, "Ziyuanchang", E_BuildingFunctionType.eProductOre,
            E_BuildingFunctionType.eProductOre);
        AddType(E_BuildingType.传送门, string.Empty, "Chuansongmen", E_BuildingFunctionType.eErrorType);
        AddType(E_BuildingType.元素塔, string.Empty, "Yuanshuzhita", E_BuildingFunctionType.eErrorType);
        AddType(E_BuildingType.造物主遗迹, string.Empty, "Zaowuzhuyiji", E_BuildingFunctionType.eErrorType);
        AddType(E_BuildingType.附魔神殿, string.Empty, "Fumoshendian", E_BuildingFunctionType.eErrorType,
            E_BuildingFunctionType.eEnchat);
    }

    // 每种建筑都可升级, 其后是它自己的功能; 生产图标同收获图标
    static void AddType(E_BuildingType eType, string strIcon, string strSkinName,
        E_BuildingFunctionType eProductFunType, params E_BuildingFunctionType[] funs)
    {
        // eUpgrade always goes first, followed by funs in the order given. The separate
        // eProductFunType argument is not added to this list.
        List<E_BuildingFunctionType> funList = new List<E_BuildingFunctionType>();
        funList.Add(E_BuildingFunctionType.eUpgrade);
        funList.AddRange(funs);

        // eType.ToString() gives the enum member's own identifier as the name, and strIcon fills
        // both icon parameters.
        m_typeDefine.Add((int)eType, new BuildingTypeEx(eType.ToString(), strIcon, strIcon, strSkinName, eProductFunType, funList));
    }

    /// <summary>
    /// 获取建筑类型的定义.
    /// </summary>
    public static BuildingTypeEx GetTypeDefine(int iType)
    {
        // AddType stores BuildingTypeEx values, so the cast holds for the types registered in the
        // static constructor.
        return (BuildingTypeEx)m_typeDefine[iType];
    }
}
