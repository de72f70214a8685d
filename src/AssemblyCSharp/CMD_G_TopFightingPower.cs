/*
 * Fighting-power ranking row with player identity, team name, power and rank position.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 发送个人战斗力排名
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TopFightingPower
{
    public uint dwUserID;					/// 玩家ID
    /// <summary>
    /// Both string fields are 32-byte ANSI buffers that keep at most 31 characters each.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cName;				/// 名字	
    public int iGrade;					/// 等级
    public int iOccupation;				/// 职业
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightingTeam;		/// 战队
    public int iFightingPower;			/// 战斗力
    public int iTopFightingPower;		/// 战力排行
};
