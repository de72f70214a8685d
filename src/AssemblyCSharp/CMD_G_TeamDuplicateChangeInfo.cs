using System.Runtime.InteropServices;

/// <summary>
/// 副本状态变化信息
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateChangeInfo
{
    public uint dwUserID;					/// 玩家ID
    public int iChangeInfo;			/// 改变原因
    /// <summary>
    /// The target user ID comes after the code here, unlike the begin-info order.
    /// </summary>
    public uint dwDstUserID;			/// 副本信息
};
