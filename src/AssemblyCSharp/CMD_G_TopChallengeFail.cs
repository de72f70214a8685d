/*
 * Failure reply to a ranking challenge giving the target, an error code, the remaining time and
 * diamonds.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TopChallengeFail
{
    public uint dwDstUserID;		/// 目标玩家ID
    public int iErrorCode;			/// 错误码
    /// <summary>
    /// With Pack = 4 this 8-byte field sits at offset 8, so the struct is 20 bytes.
    /// </summary>
    public long lLeftTime;		    /// 剩余时间
    public int iDiamond;			/// 钻石
};
