using System.Runtime.InteropServices;

/// <summary>
/// 玩家收获据点失败
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotHarvestLost
{
    public uint dwUserID;		/// 玩家ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    /// <summary>
    /// A plain int code here, while the other spot failures use dedicated enums.
    /// </summary>
    public int iLostCode;   /// 失败错误码
};
