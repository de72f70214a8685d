// 工人派工时目的建筑的类型标记（Worker.GoToBuilding 用）；eRandom 的建筑类型值代码里没有出处，保持默认值
public enum E_BUILDING_TYPE
{
    eRandom,    // 随机建筑：非建造任务时工人不去
}
