// 资源场生产项的产出道具ID (G_BuildingProductInfo.iItemID), ResourceFieldPanel 按它排生产项的位置
public enum Resource_ITEM
{
    COIN = 0,       //产金币的生产项没有道具(iItemID 为 0, 产出在 iGold)
    WOOD = 12003,   //木材 (同 BuildingDefine.m_ItemToProduct / PropItem.m_costItemName)
    OIL = 1,        //代码和表里没有这种道具, 值没有定出, 取一个不会与道具ID重合的 1
}
