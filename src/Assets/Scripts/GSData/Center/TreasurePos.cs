/// <summary>
/// 记录藏宝图中钥匙的位置信息
/// </summary>
public struct TreasurePosition
{
    /// <summary>
    /// Value type: copies are independent, so edits must be written back to the stored entry.
    /// </summary>
    public Treasure treasure;
    public int iEventID;
}
