// 建筑皮肤图集序号（BuildingDataInfo.GetBuildingAtlas 的 iIndex）：0~2 为建造中的三个阶段，文明皮肤 n 的图集序号为 n+2（见 BuildingDefine.m_CiviliAndBuildingSkin）
public enum E_BuildingImageGrade
{
    Grade1          = 3,    // 文明皮肤 1 的图集
    CanOpenButton   = 6,    // 图腾功能可开启时的图集：代码里没有出处，取皮肤图集（3~5）之后的下一个
}
