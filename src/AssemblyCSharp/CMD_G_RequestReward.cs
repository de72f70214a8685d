/*
 * Request naming a world, scene and difficulty for a player; four 4-byte fields, 16 bytes in all.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_RequestReward
{
    public uint dwUserID;		/// 玩家ID
    public int iWorldID;    /// 世界ID
    public int iSceneID;    /// 场景ID
    public int iDifficulty; /// 副本难度
};
