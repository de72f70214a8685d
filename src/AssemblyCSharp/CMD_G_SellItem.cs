using System.Runtime.InteropServices;

/// <summary>
/// 玩家出售道具
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_SellItem
{
    /// <summary>
    /// 12 bytes: user, slot, then count; the order must match the receiver.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public int iSlot;		/// 背包中的位置(0-99)
    public int iCount;	/// 出售数量
};
