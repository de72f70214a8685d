using System.Runtime.InteropServices;

/// <summary>
/// 据点生产数据
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotProduct
{
    public uint dwUserID;		/// 玩家ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    /// <summary>
    /// Same status enum as in the harvest result message.
    /// </summary>
    public ENUM_RES_SPOT_STATUS iStatuts;   /// 1为占领结算,0为占领保护过渡
    public int iResType;    /// 资源类型
    public int iResID;      /// 资源ID
    /// <summary>
    /// A per-second rate; for example, 4 per second for 30 seconds gives 120.
    /// </summary>
    public int iOutput;     /// 产出数量(1秒)
    public int iLeftProductTime;    /// 据点生产剩余时间
    public int iWorker;     /// 目前工人数
    public int iMaxWorker;  /// 总工人数
};
