using System.Runtime.InteropServices;

/// <summary>
/// 玩家放弃据点失败
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotGiveUpFaiL
{
    /// <summary>
    /// 16 bytes if the enum is int-based: user, scene, spot, then code.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    public ENUM_RES_SPOT_GIVEUP_FAIL iLoseCode; /// 失败原因
};
