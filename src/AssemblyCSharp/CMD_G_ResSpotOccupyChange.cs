using System.Runtime.InteropServices;

/// <summary>
/// 据点占领队伍改变签名数据
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotOccupyChange
{
	public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    /// <summary>
    /// The nested struct is laid out inline; its size shifts the offset of the reason field.
    /// </summary>
    public ResFightTeamInfo teamInfo; /// 玩家队伍基本信息
    public ENUM_RES_SPOT_OCCUPY_CHANGE iChangeReaSon; //改变队伍的原因
};
