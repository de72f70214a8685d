/// <summary>
/// 玩家信息提示类型
/// </summary>
public enum UserTipsType
{
    /// <summary>
    /// 军衔等级提升后提示
    /// </summary>
    MASTER_GRADE_UPGRADE,
    /// <summary>
    /// 军衔转生级别提升后提示
    /// </summary>
	MASTER_RANK_UPGRADE,
    /// <summary>
    /// 医院、试炼场等建筑等级提升后提示
    /// </summary>
    BUILDING_UPGRADE,
}
