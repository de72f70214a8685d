using System.Runtime.InteropServices;

/// <summary>
/// 奖励信息
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_RewardInof
{
    /// <summary>
    /// Six 4-byte amounts, 24 bytes; position decides which value is which.
    /// </summary>
    public int iExperience; /// 经验
    public int iGold;       /// 游戏币
    public int iDiamond;    /// 钻石
    public int iPotential; /// 潜能 
    public int iPrestige;  /// 声望
    public int iMobility; /// 机动力
};
