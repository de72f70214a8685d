/*
 * Failure reply to a smithing request, carrying the player ID and the failure reason.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 装备锻造失败
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_SmithingEquipFail
{
    public uint dwUserID;		/// 玩家ID
    public ENUM_SmithingEquipFail enFail;   /// 失败原因
};
