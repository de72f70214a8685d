using System.Runtime.InteropServices;

/// <summary>
/// 请求锻造装备
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_SmithingEquip
{
    public uint dwUserID;		/// 玩家ID
    /// <summary>
    /// Two 4-byte fields; the index is signed, unlike the user ID.
    /// </summary>
    public int index;       /// 装备拥有者
};	
