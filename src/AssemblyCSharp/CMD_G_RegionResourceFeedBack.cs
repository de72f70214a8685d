using System.Runtime.InteropServices;

/// <summary>
/// 玩家领取每日版图资源结果
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_RegionResourceFeedBack
{
    /// <summary>
    /// Two resource grants as fixed type and amount pairs, in this order.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public int iRegionID;   /// 地图ID
    public int iReID1;      /// 资源类型1
    public int iReNum1;     /// 资源数量1
    public int iReID2;      /// 资源类型2
    public int iReNum2;     /// 资源数量2
};
