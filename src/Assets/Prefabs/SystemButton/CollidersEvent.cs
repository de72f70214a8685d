// 界面碰撞事件的共用状态：聊天按钮打开聊天窗(WndChat)前记下是否要换界面
public static class CollidersEvent
{
    // 打开聊天窗时是否换界面：ButtonChat 在不挂到指定父节点(isChangeParent 为 false)时置为 true
    public static bool mChangeUI = false;
}
