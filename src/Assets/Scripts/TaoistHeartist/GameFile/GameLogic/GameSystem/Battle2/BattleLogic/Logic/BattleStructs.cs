using UnityEngine;

//对应 TableStruct.h
public class BattleStructs
{
    /// <summary>
    /// Upper bound on the number of goods entries.
    /// </summary>
    public const int GOODS_COUNT = 16;//物品最大个数
}
