using System.Runtime.InteropServices;

/// <summary>
/// 玩家请求准备或取消准备
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateReady
{
    public uint dwUserID;   /// 玩家ID
    /// <summary>
    /// Same 8-byte user-then-room layout as the begin request.
    /// </summary>
    public int  iRoomID;    /// 房间ID
};
