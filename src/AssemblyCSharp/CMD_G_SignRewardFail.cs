/*
 * Failure reply to a sign-in reward claim, carrying the player ID and an error code.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_SignRewardFail
{
    public uint dwUserID;		/// 玩家ID
    public ENUM_SignRewardFail enFail;  /// 失败错误码
}
