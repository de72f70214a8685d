using System.Runtime.InteropServices;

/// <summary>
/// 重置技能点
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResetSkill
{
    /// <summary>
    /// Two 4-byte fields; the order must match the receiving side.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public int iSkillID;    /// 技能ID
};
