// 任务参数下标：G_TaskSystem.iParameter 的四个参数（GuideConfig 按任务参数引导）
public enum MissionParameter
{
    MIN = 0,    // 第一个参数：建筑类型、起始楼层、宝箱类型等（TowerNetMsg.GoToHelpFriend 在 [0] 放关卡ID）
    MID = 1,    // 第二个参数：建筑ID、结束楼层等（TowerNetMsg.GoToHelpFriend 在 [1] 放占领位）
    MAX = 2,    // 第三个参数：生产项、建筑动作等
    EXT = 3,    // 第四个参数：等级、加速等（GuideBuildingProductNew 直接取 iParameter[3]）
}
