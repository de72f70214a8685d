using System.Runtime.InteropServices;

/// <summary>
/// 玩家申请占领失败
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotOccupyApplyLost
{
    public uint dwUserID;		/// 玩家ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    public uint dwTeamID;   /// 队伍ID
    /// <summary>
    /// The team ID is echoed back before the failure code; keep this order.
    /// </summary>
    public ENUM_RES_SPOT_OCCUPY_LOST iLostCode; /// 失败错误码
};
