using System.Runtime.InteropServices;

/// <summary>
/// 请求副本开始信息
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateBeginInfo
{
    /// <summary>
    /// 12 bytes: user, target user, then a 4-byte info code.
    /// </summary>
    public uint dwUserID;					/// 玩家ID
    public uint dwDstID;	/// 目标玩家ID
    public int iBeginInfo;			/// 副本开始信息
};
