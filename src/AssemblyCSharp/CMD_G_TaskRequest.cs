/*
 * A player's request concerning a single task, identified by task ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TaskRequest
{
    public uint dwUserID;		/// 玩家id
    public int iTaskID;    /// 任务ID
}
