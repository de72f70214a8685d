using System.Runtime.InteropServices;

/// <summary>
/// 玩家退出资源副本场景
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResScencExit
{
    /// <summary>
    /// 8 bytes: user ID, then scene; the order must match the peer.
    /// </summary>
    public uint dwUserID;	/// 玩家ID
    public int iScenceID;	/// 场景ID
};
