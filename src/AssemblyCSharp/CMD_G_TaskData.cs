/*
 * Progress record for one player, giving a subtask ID and how many times it was completed.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TaskData
{
    public uint dwUserID;		/// 玩家id
    public int iSubTaskID; 	/// 子任务id
    public int iDoneTime;	/// 子任务完成次数
};
