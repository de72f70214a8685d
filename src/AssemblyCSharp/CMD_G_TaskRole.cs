using System.Runtime.InteropServices;

/// <summary>
/// 详细信息和建议
/// </summary> 
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TaskRole
{
    public uint dwUserID;		/// 玩家ID
    /// <summary>
    /// 8 bytes: user ID, then the role type code.
    /// </summary>
    public int iRoleType;		/// 主角类型
};
