using System.Runtime.InteropServices;

/// <summary>
/// 玩家申请征服据点失败
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
struct CMD_G_ResSpotDependFail
{
    /// <summary>
    /// Internal type (no access modifier); layout is user, scene, spot, team, then code.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    public uint dwTeamID;   /// 队伍ID
    public ENUM_RES_SPOT_DEPEND_LOSE iLoseCode; /// 错误码
};
