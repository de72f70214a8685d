using System.Runtime.InteropServices;

/// <summary>
/// 玩家申请占领
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotOccupyApply
{
    /// <summary>
    /// 20 bytes: four 4-byte IDs, followed by the resource type code.
    /// </summary>
    public uint dwUserID;		/// 玩家ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    public uint dwTeamID;   /// 队伍ID
	/// 资源类型
	/// 粮食:	RES_TYPE_FOOD
	/// 木材:	RES_TYPE_WOOD
	/// 铁矿:	RES_TYPE_IRON
	/// 秘银:	RES_TYPE_SILVER
	/// 玄铁:	RES_TYPE_METEORIC
    public int iResType;
};
