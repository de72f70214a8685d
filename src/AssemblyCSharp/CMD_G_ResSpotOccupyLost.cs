using System.Runtime.InteropServices;

/// <summary>
/// 占领的据点被占领
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotOccupyLost
{
    /// <summary>
    /// 16 bytes: user, scene, spot and team, 4 bytes each.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    public uint dwTeamID;   /// 队伍ID
};
