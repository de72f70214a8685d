using System.Runtime.InteropServices;

/// <summary>
/// 玩家申请占领成功
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResSpotOccupyApplySuc
{
    public uint dwUserID;		/// 玩家ID
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
    public uint dwTeamID;   /// 队伍ID
    /// <summary>
    /// 28 bytes in total: four IDs, then three 4-byte cost fields.
    /// </summary>
    public int iFood;	    /// 粮食消耗
    public int iDiamod;     /// 钻石消耗
    public int iMFood;      /// 军粮消耗
};
