/*
 * Identifies a tower message by player, type and creation time; 16 bytes when marshaled.
 */
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TowerMSGRead
{
    public uint dwUserID;           //玩家ID;
    public int iType;               //消息类型
    public long iTime;              //信息生成时间
};
