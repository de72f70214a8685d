/*
 * Task event descriptor giving the task's main type and subtype, plus the event's own subtype and
 * level.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TaskEventInfo
{
    public int iTaskMainType;   /// 玩家任务主类型
    public int iTaskSubType;    /// 玩家任务子类型
    public int iSubType;        /// 事件子类型
    public int iLevel;          /// 事件等级
}
