/*
 * Update message giving a subtask ID and its iTime value for a player.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TaskUpdate
{
    public uint dwUserID;		/// 玩家ID
    public int iSubTaskID;		/// 子任务ID
    public int iTime;		/// 人物状态
}
