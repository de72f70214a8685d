/*
 * Value types shaped for interop marshaling of network records. Types with StructLayout Pack = 4
 * align members to at most 4-byte boundaries. Each ByValTStr field becomes an inline buffer of
 * SizeConst chars that carries at most one fewer character plus a terminating null. Each
 * ByValArray field becomes an inline run of SizeConst elements in native form. Some types nest
 * others, for example SceneInfoEx wraps SceneInfo and SCPvPRecord wraps a CMD_G_CSFightRecord.
 */
using System.Runtime.InteropServices;

/// <summary>
/// With Pack = 4 and the default Ansi char set, members land at iAreaID 0, iSortID 4, wPort 8,
/// cbStateDB 10, cbStateNum 11, cAreaName 12, cRoomName 44, cAddr 76, iSid 140, cIP 144 and cProt
/// 400, for 656 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct Game_Server
{
    public int iAreaID;
    public int iSortID;
    public ushort wPort;
    public byte cbStateDB;
    public byte cbStateNum;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cAreaName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cRoomName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cAddr;
    public int iSid;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
	public string 		cIP;					//列表地址
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
	public string 		cProt;					//端口
}

/// <summary>
/// The odd string lengths leave gaps: cMachineID ends at byte 92, so iFormChanneID needs no
/// padding. cOS ends at 199 and cMac at 237, so one padding byte precedes iMemery at 200 and three
/// precede iNetType at 240, giving 244 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct LoginInfo
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
    public string cMobile;
    public byte iRpt;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
    public string cImsi;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
    public string cImei;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cMachineID;
    public int iFormChanneID;
    public int iSubChanneID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cMachineName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cResolutionRatio;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cOS;
    public int iMemery;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cMac;
    public int iNetType;
}

/// <summary>
/// Has no StructLayout attribute, so it uses sequential layout with default packing: the 8-byte
/// llTag comes first and six uints follow, 32 bytes with no padding.
/// </summary>
internal struct MES_NET_Head
{
    public long llTag;
    public uint dwDataSize;
    public uint dwTatolSize;
    public uint etSysEncryptType;
    public uint dwCRCCode;
    public uint dwReserve0;
    public uint dwReserve1;
}

public struct NumberScience
{
    public uint dwUserID;
    public int iScienceID;
    public int iScienceGrade;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct PVPFightingInfo
{
    public int iIndex;
    public uint dwChallengUserID;
    public uint dwUserID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cUserName;
    public int iWiner;
    public int iGold;
    public int iPrestige;
    /// <summary>
    /// iGoods and iCount are each four ints inline, at offsets 56 and 72, making the struct 88
    /// bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] iGoods;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] iCount;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct PVPUserInfo
{
    public uint dwUserID;
    public int iGrade;
    public int iOccupation;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cUserName;
    public byte bFightingStatus;
    public int iContinuousWin;
    public int iRanking;
    public int iPrestige;
    public int iMaxHP;
    public int iMaxMP;
    public int iAttack;
    public int iDefence;
    /// <summary>
    /// Each of these five arrays is six elements inline, and enchantData below is eighteen. Their
    /// byte size depends on the CMD_G_ element types, so every later offset here moves whenever one
    /// of those types changes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public CMD_G_ItemData[] EquipedItemData;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public CMD_G_EquipData[] EquipmentInfo;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public CMD_G_ItemData[] EquipedElmData;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public CMD_G_ElmAttr[] ElmAttrInfo;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public CMD_G_BattleFlag[] BattleFlag;
    public int iPetID;
    public int iPetGrade;
    public int iPetXp;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cPetName;
    public int iQuanlify;
    public int iFightingPower;
    public int iAllFightingPower;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
    public CMD_G_EnchantData[] enchantData;
    public int iVIPLevel;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightTeam;
    public int iRank;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct RankingInfo
{
    public uint dwDstUserId;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string CUserName;
    public int iGrade;
    public int iRank;
    public int iPrestige;
    public int iOccupation;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ResActive
{
    public int iSceneID;
    public int iSpot;
    public int iResEffect;
    public int iProductType;
    public int iResID;
    public int iProductNum;
    public int iProductTime;
    public int iProtectTime;
    public int iFocusOccupyACTVType;
    public int iFocusOccupyACTVNum;
    public float fProductMultiple;
}

/// <summary>
/// Lacks a StructLayout attribute, but C# structs default to sequential layout, so the 32-char
/// buffer still sits right after dwTeamID.
/// </summary>
public struct ResFightTeamInfo
{
    public uint dwTeamID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cName;
}

public struct ResFightTeamMemInfo
{
    public uint dwUserID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;
    public int iOccupation;
    public int iFightingPower;
}

public struct SCPvPRecord
{
    public CMD_G_CSFightRecord info;
    public uint dwFTID;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct SCPvPRecordIndex
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct SaveValidate
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cAddr;
    /// <summary>
    /// wPort takes two bytes at 64, then two padding bytes align iSid to 68, so the struct is 76
    /// bytes.
    /// </summary>
    public ushort wPort;
    public int iSid;
    public int iIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct SceneInfo
{
    public int iWorldSceneID;
    public int iSceneID;
    public int iDifficulty;
    public int iSceneStar;
    public int iFightingNum;
}

public struct SceneInfoEx
{
    public SceneInfo sceneInfo;
    public bool isOpen;
}

public struct TeamUserStruct
{
    public uint dwUserID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cUserName;
    public int iGrade;
    public int iOccupation;
    public int iFightingPower;
    public int status;
    /// <summary>
    /// A bool field marshals by default as a 4-byte value, not a single byte.
    /// </summary>
    public bool isRoomOnwer;
    public CMD_G_ItemData[] EquipedElmData;
}
