using System.Runtime.InteropServices;

/// <summary>
/// 玩家放弃据点成功
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotGiveUpSuc
{
    public uint dwUserID;		/// 玩家ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    /// <summary>
    /// Amount comes before its type here, the reverse of the order in the harvest message.
    /// </summary>
    public int iRes;        /// 资源数
    public int iResType;    /// 资源类型
    public int iWorker;     /// 目前工人数
    public int iMaxWorkers; /// 总工人数
};
