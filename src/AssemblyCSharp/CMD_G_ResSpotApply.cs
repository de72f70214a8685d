using System.Runtime.InteropServices;

/// <summary>
/// 玩家申请据点
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotApply
{
    /// <summary>
    /// Team ID comes before scene and spot here; 16 bytes in total.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public uint dwTeamID;   /// 队伍ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
};
