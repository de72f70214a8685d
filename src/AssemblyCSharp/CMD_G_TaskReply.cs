/*
 * Reply pairing a task ID with its current status value.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TaskReply
{
    public int iTaskID;     /// 任务ID
    public int iStatus;     /// 任务状态
}
