using System.Runtime.InteropServices;

/// <summary>
/// 玩家申请进入资源副本场景
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSenceApply
{
    /// <summary>
    /// 12 bytes: user, scene and area, 4 bytes each, in this order.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public int iSceneID;    /// 场景ID
    public int iAreaID;     /// 区域ID
};
