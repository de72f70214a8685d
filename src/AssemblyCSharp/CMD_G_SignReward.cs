/*
 * Sign-in reward message giving the player ID, the remaining consecutive sign-in level and the
 * diamonds gained.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_SignReward
{
    public uint dwUserID;		/// 玩家ID
    public int iSigned;  	/// 剩余连续签到等级
    public int iDiamond;    /// 属性提升获得的钻石

};
