/*
 * Pairs the sending player's ID with a target player's ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateClear
{
    public uint dwUserID;	/// 玩家ID
    public uint dwDstUserID;	/// 目标玩家ID
};
