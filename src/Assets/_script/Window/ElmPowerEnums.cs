// 英灵战旗界面(ElmWndPower)用到的几个服务器枚举: 代码里只定出了 EQUIPCLASS 的值, 其余取枚举的缺省值 0

// 战旗开启门槛读的建筑 (ScriptInfo.GetBuildingData 的建筑ID): 代码里没有出处
public enum EClassBuildingType
{
    EBUILDINGTYPE_SELECT,
}

// 纹章类型: 查找纹章时表示"不限类型"
public enum EELMTYPE
{
    ELMTYPE_REDWITHME,
}

// 战旗属性列表里不显示的属性ID
public enum EATTRL
{
    ATTR_BATTERY_RIGHTITEM,
}

// 职业(兵种)类型数: 职业为 0~4 (ScriptInfo.UNIT_TYPE_PLAYER~UNIT_TYPE_ASSASSIN), 这几个职业的战旗可免费开启
public enum EQUIPCLASS
{
    TOLALEQUIPCLASS = 5,
}
