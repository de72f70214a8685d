/*
 * Holds two length values, one for scene data and one for room data.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 玩家进入房间
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateEnterRoom
{
    public int iSceneLen;
    public int iRoomLen;
};
