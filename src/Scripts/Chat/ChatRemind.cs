// 聊天提醒：私聊、组队频道（ChatChannelType）有新消息时记下提醒，小镇聊天条（TownChat）据此显示快捷按钮
using System.Collections.Generic;

public static class ChatRemind
{
    // 频道(ChatChannelType) -> RemindData
    public static Dictionary<int, object> mRemindTypeMap = new Dictionary<int, object>();

    // 收到该频道的消息：打开提醒
    public static void UpdateRemindIcon(int iType, bool bRemind)
    {
        SetRemindState(iType, bRemind);
    }

    // 设置该频道的提醒（点了快捷按钮后关掉），刷新小镇聊天条上的快捷按钮
    public static void SetRemindState(int iType, bool bRemind)
    {
        object obj;
        // A channel seen for the first time gets a new RemindData, which the indexer write then
        // adds to the map.
        RemindData remind = mRemindTypeMap.TryGetValue(iType, out obj) ? (RemindData)obj : new RemindData();
        remind.flag = bRemind;
        mRemindTypeMap[iType] = remind;
        TownChat.UpdateQuickButtons();
    }
}
