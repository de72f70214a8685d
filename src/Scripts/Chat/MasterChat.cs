// 聊天窗口(WndChat)：显示的频道、发言的快捷类型、私聊对象，窗口打开时接收新的聊天内容
using UnityEngine;

/// <summary>
/// The channel, private-chat name and speaking type are static, so they outlive the window.
/// ShowChannel applies them on Start, and again whenever SetChatType runs while the window is open.
/// </summary>
public class MasterChat : MasterWnd2
{
    // 聊天内容列表
    public UITextListEx m_textList;

    // 当前显示的频道
    public static ChatChannelType channelType = ChatChannelType.TOTAL;

    // 私聊对象的名字
    public static string privateName = string.Empty;

    /// <summary>
    /// 聊天窗口是否打开
    /// </summary>
    public static bool IsExit
    {
        get { return InstanceEx is MasterChat; }
    }

    /// <summary>
    /// 打开的聊天窗口的内容列表
    /// </summary>
    public static UITextListEx textList
    {
        // Callers must check IsExit first. If InstanceEx is not a MasterChat, the cast fails.
        get { return ((MasterChat)InstanceEx).m_textList; }
    }

    /// <summary>
    /// 发言的类型（世界、私聊、战队），与窗口中的类型选择(PopupList)一致
    /// </summary>
    public static ChatShortCutType shortCutType
    {
        get { return PopupList.curChatType; }
    }

    void Start()
    {
        ShowChannel();
    }

    /// <summary>
    /// 设置显示的频道（调用方只给私聊、战队），同时切换发言类型
    /// </summary>
    /// <param name="name">私聊对象，空时保留上一个</param>
    public static void SetChatType(ChatChannelType type, string name = "")
    {
        channelType = type;
        // Any other channel type, such as TOTAL, only changes channelType and leaves
        // PopupList.curChatType as it was.
        switch (type)
        {
            case ChatChannelType.PRIVATE:
                PopupList.curChatType = ChatShortCutType.PRIVATE;
                // With an empty name the previous privateName is kept, so switching back to
                // private chat continues with the last partner.
                if (!string.IsNullOrEmpty(name))
                {
                    privateName = name;
                }
                break;
            case ChatChannelType.TEAM:
                PopupList.curChatType = ChatShortCutType.TEAM;
                break;
        }

        // While the window is closed only the statics change. Start shows them when the window is
        // next opened.
        if (IsExit)
        {
            ((MasterChat)InstanceEx).ShowChannel();
        }
    }

    /// <summary>
    /// 窗口已打开时，转为与弹出菜单所选玩家私聊
    /// </summary>
    public static void ChatPrivateChange()
    {
        SetChatType(ChatChannelType.PRIVATE, PopupButtons.mUserData.cF_NickName);
    }

    private void ShowChannel()
    {
        // The list is refilled with the stored chat for channelType before the type button and
        // input box are synced.
        ChatInput.SetChatTxtToTextList(m_textList, channelType);

        PopupList popupList = GetComponentInChildren<PopupList>();
        // shortCutType reads PopupList.curChatType, so the button sprite and input follow the type
        // that SetChatType just chose.
        PopupList.ChangeButtonSprite(popupList.chatTypeButton, shortCutType);
        popupList.ChangeInput(shortCutType);
    }
}
