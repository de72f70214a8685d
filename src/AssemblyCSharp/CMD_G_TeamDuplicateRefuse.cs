using System.Runtime.InteropServices;

/// <summary>
/// 请求拒绝添加好友
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateRefuse
{
    /// <summary>
    /// 8 bytes: two unsigned IDs, with the requester first.
    /// </summary>
    public uint dwUserID;	/// 玩家ID
    public uint dwDstID;	/// 被拒绝的好友ID
};
