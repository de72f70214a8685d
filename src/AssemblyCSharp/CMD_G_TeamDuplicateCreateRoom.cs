using System.Runtime.InteropServices;

/// <summary>
/// 玩家请求创建房间
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateCreateRoom
{
    /// <summary>
    /// Same scene and difficulty order as the change-room request.
    /// </summary>
    public uint dwUserID;	/// 玩家ID
    public int iSceneID;	/// 场景ID
    public int iDifficulty;	/// 副本难度
};
