// 任务相关的取值：建筑任务的动作（G_TaskSystem.iParameter[MissionParameter.MAX]，GuideConfig.GuideBuildingUpgradeNew 用）
public static class Task
{
    public enum BUILDING_ACT
    {
        /// <summary>
        /// As the first member, UPGRADE equals 0.
        /// </summary>
        UPGRADE,    // 升级到指定等级：取值代码里没有出处，保持默认值
    }
}
