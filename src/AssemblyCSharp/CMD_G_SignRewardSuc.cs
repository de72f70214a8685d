/*
 * Success reply for a consecutive sign-in reward, listing the level reached and each resource
 * granted: eight 4-byte fields, 32 bytes in all.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_SignRewardSuc
{
    public uint dwUserID;		/// 玩家ID
    public int nSigned;		/// 玩家已经领取的连续签到等级
    public int iGold; 		/// 连续签到获得的金币
    public int iFood;       /// 连续签到获得的粮食
    public int iStamina;    /// 连续签到获得的体力
    public int iTalent;     /// 连续签到获得的潜能
    public int iPrestige;   /// 连续签到获得的声望
    public int iDiamond;    /// 属性提升获得的钻石
}
