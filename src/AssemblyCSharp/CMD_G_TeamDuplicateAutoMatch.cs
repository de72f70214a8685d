/*
 * Carries only the player ID to ask for automatic team matching.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 玩家请求自动匹配
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateAutoMatch
{
    public uint dwUserID;	    /// 玩家ID
};
