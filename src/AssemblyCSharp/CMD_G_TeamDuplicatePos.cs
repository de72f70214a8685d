using System.Runtime.InteropServices;

/// <summary>
/// 玩家请求修改阵型
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicatePos
{
    public uint dwUserID;		    /// 玩家ID
    public int iRoomID;         /// 房间ID
    /// <summary>
    /// Exactly three position slots of user IDs, always marshaled in full.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public uint[] dwUserPos;    /// 玩家ID
};

/// <summary>
/// 玩家修改阵型回馈
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicatePosInfo
{
    /// <summary>
    /// 8 bytes: user, then an int change code.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public int iChangeInfo; /// 信息
};
