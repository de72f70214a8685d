/*
 * Two team-instance invitation messages: a short reply with an info code, and an invite naming a
 * friend, room, scene, difficulty and type.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateInviteInfo
{
    public uint dwUserID;						/// 玩家ID
    public int iInviteInfo;				/// 信息
};

/// <summary>
/// Invitation sent for a friend; six 4-byte fields, 24 bytes when marshaled.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateInvitePlayer
{
    public uint dwUserID;						/// 玩家ID
    public uint dwFirendID;                      /// 好友ID
    public int iRoomID;                         /// 房间ID
    public int iSceneID;                        /// 场景ID
    public int iDifficulty;                     /// 难度
    public int iType;                           /// 类型
    
};
