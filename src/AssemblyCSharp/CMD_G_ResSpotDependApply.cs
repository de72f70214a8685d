/*
 * A player's request to conquer a resource spot with a team of three players and a victory
 * signature.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 玩家申请征服据点
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotDependApply
{
    public uint dwUserID;		/// 玩家ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    public uint dwTeamID;   /// 队伍ID
    /// <summary>
    /// Three signed player IDs are stored inline in the marshaled block.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public int[] iDependPlayers;	/// 征服据点的玩家
    /// <summary>
    /// A 64-byte ANSI buffer; longer signatures are cut to 63 characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cVictorySign;   /// 3位胜利标记
};
