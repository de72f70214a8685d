using System.Runtime.InteropServices;


/// <summary>
/// 装备锻造成功
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_SmithingEquipSuc
{
    public uint dwUserID;		/// 玩家ID
    /// <summary>
    /// The key is unsigned, unlike the signed index used in the request.
    /// </summary>
    public uint key;            /// 装备主键
    public int iLevel;          /// 恢复后的新等级
};
