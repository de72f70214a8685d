/*
 * Request to enter a team instance, identified only by the player's ID.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 玩家请求进入副本,原来版本(有无阵型)
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateEnter
{
    public uint dwUserID;	/// 玩家ID
};
