using System.Runtime.InteropServices;

/// <summary>
/// 玩家解锁地区
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_RegionUnlock
{
    public uint dwUserID;		/// 玩家ID
    public int iRegionID;   /// 要解锁的地区ID
    /// <summary>
    /// Three 4-byte fields, so 12 bytes per message.
    /// </summary>
    public int iReType;     /// 解锁使用OC的类型（1=粮草，2=钻石）
};
