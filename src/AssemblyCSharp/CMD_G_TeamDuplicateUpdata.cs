/*
 * Sent when a player finishes a team instance, giving the player's remaining challenge count.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 玩家完成副本,更新副本界面
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateUpdata
{
    public uint dwUserID;		/// 玩家ID
    public int iFightingTimes;	/// 剩余挑战次数
};
