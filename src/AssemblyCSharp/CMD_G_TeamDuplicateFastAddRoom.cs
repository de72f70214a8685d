/*
 * Carries only the player ID to ask to join a room quickly.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 玩家请求快速进入房间
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateFastAddRoom
{
    public uint dwUserID;	/// 玩家ID
};
