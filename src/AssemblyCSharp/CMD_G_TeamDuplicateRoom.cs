/*
 * Room list entry for a team instance giving the room number, owner, player count, scene,
 * difficulty and owner nickname.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateRoom
{
    public int iRoomID;     /// 房间号
    public uint dwUserID;   /// 房主玩家ID
    public int iCount;      /// 玩家数量
    public int iSceneID;    /// 场景id
    public int iDifficulty; /// 副本难度
    /// <summary>
    /// A 32-byte ANSI buffer, so a nickname keeps at most 31 characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cName;	/// 房主昵称
};
