using System.Runtime.InteropServices;

/// <summary>
/// 玩家请求解锁地区
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_RegionUnlockRequest
{
    /// <summary>
    /// Two 4-byte fields give an 8-byte message; order must match the peer.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public int iRegionID;		/// 地图ID
};
