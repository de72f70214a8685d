/*
 * Tower progress record for one stage, giving the player ID, stage ID, clear count and rating
 * level.
 */
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TowerData
{
	public uint dwUserID;           /// 玩家ID
    public int iCPID;		        /// 关卡ID
    public int iTime;               /// 当前关卡通关次数
    public int iTreasureID;		    /// 当前关卡评价等级
};
