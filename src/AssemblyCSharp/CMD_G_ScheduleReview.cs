/*
 * Schedule review message holding eight final-eight entries followed by five elimination fight
 * records, all stored inline.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ScheduleReview
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public FinalEight[] fe;	//赛程回顾信息
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public CMD_G_CSFightRecord[] csfr;	//淘汰赛记录
};
