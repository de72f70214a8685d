using System.Runtime.InteropServices;

/// <summary>
/// 任务奖励
/// </summary> 
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TaskReward
{
    /// <summary>
    /// Eleven 4-byte fields, 44 bytes; the reward order must match the sender exactly.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public int iTaskID;		/// 任务ID
    public int iGold; 		/// 金币
    public int iDiamod;     /// 钻石

    public int iCiviliNum; /// 文明度
    public int iXp;         /// 经验
    public int iFood;       /// 粮草
    public int iPotential;  /// 潜能
    public int iPrestige;   /// 声望
    public int iSoul;       /// 软精
    public int iStamina;    /// 体力
};
