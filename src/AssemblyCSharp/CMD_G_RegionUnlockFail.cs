using System.Runtime.InteropServices;

/// <summary>
/// 解锁地区失败
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_RegionUnlockFail
{
    public uint dwUserID;		/// 玩家ID
    public int iRegionID;    /// 地区ID
    /// <summary>
    /// The enum is marshaled at its base type's size; changing that type alters the layout.
    /// </summary>
    public ENUM_RegionUnlockFail enFail;  /// 失败原因
};
