/*
 * Push message that a resource spot was occupied, carrying the team record, three member records
 * and a victory signature.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 據點被佔領推送
/// </summary>
public struct CMD_G_ResSpotDependPost
{
	public int iScenceID;   /// 場景ID
    public int iSpotID;     /// 據點ID
    /// <summary>
    /// The team record is embedded by value, so its size adds directly to this message's layout.
    /// </summary>
    public ResFightTeamInfo teamInfo; /// 玩家隊伍基本信息
    /// 佔領據點的玩家
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public ResFightTeamMemInfo[] dependPlayersInfo;
    /// 3位勝利簽名
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cVictorySign;
};
