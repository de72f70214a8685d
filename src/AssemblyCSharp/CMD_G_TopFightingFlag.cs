/*
 * Prestige ranking row with the player ID, name, grade, occupation, prestige value and team name.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 发送声望榜
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TopFightingFlag
{
    public uint dwUserID;					/// 玩家ID
    /// <summary>
    /// The name and the team name are each 32-byte ANSI buffers that keep at most 31 characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cName;				/// 名字	
    public int iGrade;					/// 等级
    public int iOccupation;				/// 职业
    public int iFightingFlagPower;		/// 声望
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightingTeam;		/// 所属战队名
};
