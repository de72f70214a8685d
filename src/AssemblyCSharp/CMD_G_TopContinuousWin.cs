using System.Runtime.InteropServices;

/// <summary>
/// 发送连胜榜
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TopContinuousWin
{
    public uint dwUserID;					/// 玩家ID
    /// <summary>
    /// Holds at most 31 ANSI characters plus the terminator; 52 bytes per entry.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cName;				/// 名字	
    public int iGrade;					/// 等级
    public int iOccupation;				/// 职业
    public int iContinuousWinNum;		/// 连胜数
    public int iFightingPower;			/// 战力/敬请期待?
};
