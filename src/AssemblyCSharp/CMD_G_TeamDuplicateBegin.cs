using System.Runtime.InteropServices;

/// <summary>
/// 玩家开始战斗
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateBegin
{
    public uint dwUserID;	/// 玩家ID
    /// <summary>
    /// Same 8-byte user-then-room layout as the add-room request.
    /// </summary>
    public int iRoomID;	/// 添加的房间ID
};
