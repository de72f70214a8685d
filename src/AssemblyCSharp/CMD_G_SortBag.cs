using System.Runtime.InteropServices;

/// <summary>
/// 玩家整理背包
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_SortBag
{
    /// <summary>
    /// Only the user ID is sent; the message is 4 bytes.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
};
