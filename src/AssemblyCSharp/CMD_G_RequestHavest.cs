using System.Runtime.InteropServices;

/// <summary>
/// 玩家领取建筑产出
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_RequestHavest
{
    /// <summary>
    /// Two 4-byte fields, 8 bytes; keep this order to match the peer.
    /// </summary>
    public uint dwUserID;			/// 玩家ID
    public int iBuildID;    /// 建筑ID
};
