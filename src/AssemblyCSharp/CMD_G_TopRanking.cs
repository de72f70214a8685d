using System.Runtime.InteropServices;

/// <summary>
/// 发送天榜排名数据
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TopRanking
{
    public uint dwUserID;					/// 玩家ID
    /// <summary>
    /// The name holds at most 31 ANSI characters; 60 bytes per entry.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cName;		/// 角色名称	
    public int iGrade;					/// 等级
    public int iOccupation;				/// 职业
    public int iRankingGrade;			/// 天榜等级
    public int iFightingPower;			/// 战力
    public int iWinTimes;				/// 战斗胜利次数
    public int iTopRanking;			/// 排名
};
