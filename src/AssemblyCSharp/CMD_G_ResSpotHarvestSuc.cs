using System.Runtime.InteropServices;

/// <summary>
/// 玩家收获据点
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotHarvestSuc
{
    public uint dwUserID;		/// 玩家ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    public ENUM_RES_SPOT_STATUS iStatuts; /// 1为结算，0为占领保护过渡
    public int iResType;    /// 资源类型
    /// <summary>
    /// A per-second rate; for example, 5 per second over 60 seconds yields 300.
    /// </summary>
    public int iOutput;     /// 产出数量(1秒)
    public int iWorker;     /// 目前工人数
    public int iMaxWorkers; /// 总工人数
};
