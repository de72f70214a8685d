using System.Runtime.InteropServices;

/// <summary>
/// 玩家加速建筑请求
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_SpeedUpNeedResource
{
    /// <summary>
    /// 12 bytes: user, building, then diamond cost, 4 bytes each.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public int iBuildID;		/// 建筑ID
    public int iDiamod;			/// 要消耗的钻石数
};
