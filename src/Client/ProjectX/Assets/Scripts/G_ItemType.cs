// 道具大类中本游戏没有的几种 (资源、任务、战斗道具): 本游戏的道具类型是 ScriptInfo.ITEM_TYPE_* (0~13), 这里的值不与其中任何一个相同
public enum G_ItemType
{
    /// <summary>
    /// The values run from -1 down to -4; a new kind takes the next negative value.
    /// </summary>
    ITT_SOURCE = -1,        //资源道具
    ITT_TASK = -2,          //任务道具
    ITT_BATTLE = -3,        //战斗道具
    ITT_NEW_BATTLE = -4,    //新战斗道具
}
