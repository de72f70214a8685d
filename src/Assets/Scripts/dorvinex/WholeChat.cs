/*
 * Plain data for one chat message: its text, the two names and IDs, the channel type, and a flag
 * choosing the private or world window.
 */
using UnityEngine;

public struct WholeChat
{

    //聊天消息内容
    public string chatTxt;

    public string userName;

    public string aimName;
    //发信者or喇叭信息
    public uint userID;
    //收信者
    public uint aimID;
    //true双方聊天窗口,false世界聊天窗口
    public bool privateFlag;
    //聊天的类型
    public ChatChannelType type;
}
