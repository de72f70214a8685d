using System.Runtime.InteropServices;

/// <summary>
/// 出售失败
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_SellItemFail
{
    public uint dwUserID;		/// 玩家ID
    /// <summary>
    /// Reuses the use-item failure enum rather than a sell-specific one.
    /// </summary>
    public ENUM_UseItemFail enFail;     /// 出售失败原因
};
