/*
 * Team-instance scene entry listing a scene ID with two difficulties and a win flag for each.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 副本场景数据
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateScene
{
    public int iSceneID;    /// 场景ID
    /// <summary>
    /// Both this array and iWin are fixed at two entries inline.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public int[] iDifficulty;   /// 难度列表
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public int[] iWin;	/// 涉及改副本难度玩家是否全部胜利
};
