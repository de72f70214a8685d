using System.Runtime.InteropServices;

/// <summary>
/// 技能属性
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_SkillData
{
	public int iID;		/// 技能ID
    public int iSkillSoul;	/// 技能灵魂
    /// <summary>
    /// Kept as a 4-byte int flag; 12 bytes per skill record.
    /// </summary>
    public int Used;	/// 是否使用
};
