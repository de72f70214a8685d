using System.Runtime.InteropServices;

/// <summary>
/// 据点占领时间耗尽
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
struct CMD_G_ResSpotOccupyTimeout
{
    uint dwUserID;		/// 玩家ID
    int iScenceID;   /// 场景ID
    int iSpotID;     /// 据点ID
    uint dwTeamID;   /// 队伍ID
    int iWorker;     /// 工人数
    /// <summary>
    /// The worker cap follows the current count, as in the product message.
    /// </summary>
    int iMaxWorker;  /// 工人上限
    ENUM_RES_SPOT_OCCUPY_CHANGE iChangeReaSon; // 改变队伍的原因
};
