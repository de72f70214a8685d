using System.Runtime.InteropServices;

/// <summary>
/// 玩家请求修改房间信息
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateChangeRoomInfo
{
    /// <summary>
    /// 12 bytes: user, scene, then difficulty; no room ID is sent.
    /// </summary>
    public uint dwUserID;	/// 玩家ID
    public int iSceneID;	/// 副本场景ID
    public int iDifficulty;	/// 副本难度信息
};
