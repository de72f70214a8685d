/*
 * A player's request to join a team-instance room, identified by room ID.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 玩家请求添加房间
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateAddRoom
{
    public uint dwUserID;	    /// 玩家ID
    public int  iRoomID;	    /// 添加的房间ID
};
