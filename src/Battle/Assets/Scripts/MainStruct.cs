using System.Runtime.InteropServices;

/// <summary>
/// 世界副本结构体
/// </summary>
[StructLayout(LayoutKind.Sequential,CharSet = CharSet.Ansi,Pack = 4)] 
public struct WorldSceneInof
{
    public int iDuplicateID;		//!< 副本结构的ID
    public int iSceneID;//本大区内的世界ID	//!< 世界ID
    public uint dwUserID;			//!< 用户ID
    public byte bOpenScene;			//!< 此场景是否开启
    /// <summary>
    /// Marshals as exactly eight inline bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)] 
    public byte[] bReward;			//!< 领取每大区世界的首杀奖条件
};

/// <summary>
/// 准备地图UserReadyInfo结构体
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct UserReadyInfo
{
    public int iPersonPowerId;		//!<玩家战力排名
    public int iPersonPowerGrade;	//!<玩家战力等级
    public int iPersonPowerXp;		//!<玩家战力经验
    public uint dwUserID;			//!< 用户ID
    /// <summary>
    /// Fixed 33-byte ANSI buffer including the terminating null, so at most 32 characters survive
    /// marshalling.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cUserName;	//!< 名字
    public int iGameServerID;		//!< 游戏服ID

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cFightTeamName; // 军团名字

};
