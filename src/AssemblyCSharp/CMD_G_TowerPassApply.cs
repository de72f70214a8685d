/*
 * A player's request concerning passing one tower stage, identified by stage ID.
 */
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TowerPassApply
{
    public uint dwUserID;               //玩家
    public int iCPID;				    //关卡ID
};
