// 五一活动（活动类型 41）显示活动特效的建筑类型（与 BuildingDataInfo.iBuildingType 比较）：酒馆、大厅在本城镇的建筑类型 E_BuildingType 里没有，代码里也没有它们的类型值，取不会与任何建筑类型相同的负值
public enum E_BuildType
{
    eBUILD_BAR  = -1,   // 酒馆
    eBUILD_HALL = -2,   // 大厅
}
