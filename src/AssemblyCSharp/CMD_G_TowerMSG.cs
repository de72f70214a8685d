/*
 * Tower text message whose long time field sits at offset 8 under Pack = 4, with the 255-byte text
 * at offset 16, for 272 bytes in all.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TowerMSG
{
    public uint dwUserID;               //玩家ID;
    public int iType;                   //消息类型
    public long iTime;                  //信息生成时间
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
    public string cMSG;				    //玩家信息内容

};
