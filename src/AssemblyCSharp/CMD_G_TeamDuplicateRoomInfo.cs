/*
 * Full state of a team-instance room: its owner, scene and difficulty, followed by three
 * three-entry arrays stored inline.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 发送房间信息
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TeamDuplicateRoomInfo
{
    public uint dwUserID;       /// 用户ID
    public uint dwRoomMasterID; /// 房主ID
    public int iRoomID;         /// 房间号
    public int iSceneID;        /// 场景ID
    public int iDifficulty;     /// 难度
    /// <summary>
    /// Each of the three arrays that follow must hold exactly three entries when the struct is
    /// marshaled.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public PVPUserInfo[] UserInfo;	/// 信息
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public int[] iStatus;		/// 状态
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public int[] iFightingTime; /// 可挑战次数
};
