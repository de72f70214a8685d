/*
 * Reply pairing a player ID with an integer code describing the room change.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateCreateInfo
{
    public uint dwUserID;					/// 玩家ID
    public int iCreateInfo;			/// 修改后的信息
};
