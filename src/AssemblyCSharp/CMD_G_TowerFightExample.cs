/*
 * Tower stage sample entry giving the stage ID, the challenge time, and the player's ID and
 * nickname.
 */
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TowerFightExample
{
    public int iCPID;               /// 关卡ID
    public int iTime;               /// 挑战时间
    public uint dwUserID;		    /// 玩家ID
    /// <summary>
    /// A 32-byte ANSI buffer, so at most 31 characters survive.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;		/// 玩家姓名
}
