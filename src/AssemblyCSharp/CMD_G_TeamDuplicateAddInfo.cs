using System.Runtime.InteropServices;

/// <summary>
/// 请求用户列表
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateAddInfo
{
    public uint dwUserID;					/// 玩家ID
    /// <summary>
    /// A plain int info code; 8 bytes together with the user ID.
    /// </summary>
    public int iAddInfo;			/// 申请信息
};
