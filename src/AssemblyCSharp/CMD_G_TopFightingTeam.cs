/*
 * Team ranking row giving the team ID, rank, team and captain names, member count and total power.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 发送战队榜
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TopFightingTeam
{
    public uint dwFightingTeamID;					/// 战队ID
    public int iTopFightingTeam;					/// 排名
    /// <summary>
    /// The team and captain names take 32 bytes each inline, so longer names are cut to 31
    /// characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightingTeamName;			/// 战队名称	
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cMasterName;				/// 队长名称	
    public int iPlayerNum;				/// 成员数
    public int iFightingPower;			/// 总战力
};
