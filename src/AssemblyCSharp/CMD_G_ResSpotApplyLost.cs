using System.Runtime.InteropServices;

/// <summary>
/// 玩家申请据点失败
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotApplyLost
{
    public uint dwUserID;		/// 玩家ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    /// <summary>
    /// The enum field is sized by its base type; 16 bytes if that type is int.
    /// </summary>
    public ENUM_RES_SPOT_PRODUCT_LOSE iLostCode;  /// 失败错误码
};
