using System.Runtime.InteropServices;

/// <summary>
/// 重置技能点成功
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResetSkillSuc
{
    public uint dwUserID;		/// 玩家ID
    public int iSkillID;    /// 技能ID
    /// <summary>
    /// 12 bytes: user, skill and spent points, 4 bytes each.
    /// </summary>
    public int iSkillSoul;  /// 重置技能点后消耗的技能点
};
