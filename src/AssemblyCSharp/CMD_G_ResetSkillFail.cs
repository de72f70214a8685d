using System.Runtime.InteropServices;

/// <summary>
/// 重置失败
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResetSkillFail
{
    public uint dwUserID;		/// 玩家ID
    /// <summary>
    /// Unlike the success message, no skill ID is included.
    /// </summary>
    public ENUM_ResetSkillFail enFail;  /// 重置失败原因
};
