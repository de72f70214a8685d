using System.Runtime.InteropServices;

/// <summary>
/// 玩家解锁地区成功
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_RegionUnlockSuc
{
    public uint dwUserID;		/// 玩家ID
    public int iRegionID;   /// 地区ID
    /// <summary>
    /// Uses the same 1/2 type codes as the unlock request; 16 bytes in total.
    /// </summary>
    public int iReType;     /// 消耗产出类型（1=粮草，2=钻石）
    public int iReNum;      /// 消耗产出数量
};
