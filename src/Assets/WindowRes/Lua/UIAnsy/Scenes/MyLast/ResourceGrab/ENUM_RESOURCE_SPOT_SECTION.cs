// 资源据点的产出类别(G_ResourceActive.iResEffect), SpotItem 按它选据点特效
public enum ENUM_RESOURCE_SPOT_SECTION
{
    GOLD = 1,           //金矿 (SpotItem 找不到类别时用 1 号特效, 即第一项)
    PASSMINERAL,        //通行矿   值没有在代码或表里定出, 按顺序排
    SKILLMINERAL,       //技能矿
    MAGICMINERAL,       //魔法矿
}
