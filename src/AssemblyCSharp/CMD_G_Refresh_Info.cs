/*
 * Carries a player's PVP opponents, two chest status bytes and a refresh countdown, laid out in
 * declaration order for marshaling.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_Refresh_Info	//玩家刷新PVP界面
{
    public uint dwUserID;			//玩家ID			
    /// <summary>
    /// Eight opponent records are stored inline, so the array should hold exactly eight entries
    /// when marshaled.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public PVPUserInfo[] ChallengUserInfo;	//对手信息
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public byte[] cbChestStatus;				//宝箱开启情况
    /// <summary>
    /// With Pack = 4, padding is added before this int so it starts on a 4-byte boundary after the
    /// 2-byte chest array.
    /// </summary>
    public int iRefreshTime;			//刷新倒数计时
    
};
