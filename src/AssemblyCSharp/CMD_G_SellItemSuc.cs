using System.Runtime.InteropServices;

/// <summary>
/// 出售成功
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_SellItemSuc
{
    public uint dwUserID;		/// 玩家ID
    /// <summary>
    /// A delta; for example, a balance of 500 plus 120 becomes 620.
    /// </summary>
    public int iGold;	    /// 金币增量
};
