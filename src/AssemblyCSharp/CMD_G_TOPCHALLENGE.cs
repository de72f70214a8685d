/*
 * Ranking challenge from one player to a target player, with a diamond amount.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TOPCHALLENGE
{
    public uint dwUserID;           /// 原玩家ID
    public uint dwDstUserID;		/// 目标玩家ID
    public int iDiamond;			/// 钻石
};
