/*
 * Request to replay a player's tower stage challenge, identified by stage ID and challenge time.
 */
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TowerLookFight
{
    public uint dwUserID;               //玩家
    public int iCPID;				    //回看挑战的关卡ID
    public int iTime;                   //挑战当前关卡的时间
};
