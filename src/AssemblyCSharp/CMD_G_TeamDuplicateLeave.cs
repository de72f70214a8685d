using System.Runtime.InteropServices;

/// <summary>
/// 玩家请求离开房间
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateLeave
{
    /// <summary>
    /// 8 bytes: the acting user, then the target user, both unsigned.
    /// </summary>
    public uint dwUserID;	/// 玩家ID
    public uint dwDstID;	/// 被剔出玩家ID
};
