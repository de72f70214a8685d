/*
 * Plain structs with sequential, 4-byte-packed layouts and fixed-size string and array fields, so
 * the interop marshaller can map each one onto a byte block of constant size. They hold no methods
 * or shared state: each one only fixes the byte layout of one message, with field order giving
 * byte order. Several structs embed others inline, such as CMD_G_Forge inside the equipment and
 * forge results, and CMD_G_NormalReward and CMD_MemberName inside reward and team messages.
 * Reordering, adding or resizing any field, or changing an embedded struct, shifts every later
 * offset and the total size.
 */
using System;
using System.Runtime.InteropServices;
/// <summary>
/// Pack = 4 limits field alignment to 4 bytes. It only changes offsets where an 8-byte or 1-byte
/// field appears. Under the default ANSI character set, each ByValTStr string occupies exactly
/// SizeConst bytes, so this struct is 4+32+4+32+32+256 = 360 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EmailUser
{
    public uint dwAimUserID;
    /// <summary>
    /// The marshaller writes at most SizeConst-1 characters plus a terminating null, so a name
    /// longer than 31 characters is cut short rather than rejected.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cAimUserName;
    public uint dwUserID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cUserName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cEmailTitle;
    /// <summary>
    /// The body gets the same truncation rule: up to 255 characters survive, and anything beyond
    /// that is dropped silently.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string cEmailContent;
};
/// <summary>
/// This struct is also 360 bytes (4+4+32+32+32+256), but the two user IDs are adjacent here. Its
/// offsets therefore differ from CMD_G_EmailUser even though the fields are similar.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EmailUserSendBack
{
    public uint dwAimUserID;
    public uint dwUserID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cUserName;
    /// <summary>
    /// Despite its prefix, this field is a fixed 32-byte text block, not an integer. Read it as a
    /// string.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string iSendTime;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cEmailTitle;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string cEmailContent;
};
/// <summary>
/// Every field is 4 bytes wide, so no padding is inserted and the struct is 16 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EmbedEquip
{
    public uint dwUserID;
    public int index;
    public int iGemID;
    public int iSlot;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EmbedEquipFail
{
    public uint dwUserID;
    /// <summary>
    /// An enum field takes the size of its underlying type, which is declared with the enum.
    /// Changing that type changes the size of every struct that carries it.
    /// </summary>
    public ENUM_EmbedEquipFail enFail;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EmbedEquipSuc
{
    public uint dwUserID;
    public uint key;
    public int iGemID;
    public int iSlot;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Enchant
{
    public uint dwUserID;
    public int iBID;
    public int iIDX;
    public int iItemID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantData
{
    public int iBID;
    public int iIDX;
    public int iGrade;
    public int iFailCount;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantFail
{
    public uint dwUserID;
    public int iBID;
    public int iIDX;
    public ENUM_EnchantFail enFail;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantReward
{
    public uint dwUserID;
    public uint iIndex;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantReward_Attr
{
    public uint dwUserID;
    public int iIndex;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantReward_Fail
{
    public uint dwUserID;
    public int iIndex;
    public ENUM_EnchantRewardFail enFail;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantReward_Suc
{
    public uint dwUserID;
    public int iIndex;
    /// <summary>
    /// The reward is stored inline, not by reference. Its whole layout counts toward this struct's
    /// size, so a change to CMD_G_NormalReward alters the total here.
    /// </summary>
    public CMD_G_NormalReward resReward;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantSuc
{
    public uint dwUserID;
    public int iBID;
    public int iIDX;
    public int iGrade;
    public int iGold;
    public int iDiamond;
    public int iTalentNum;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnterFail
{
    public ENUM_EnterFail efReason;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnterGame
{
    public uint dwUserID;
    /// <summary>
    /// With Pack = 4 the two 64-bit fields sit at offsets 4 and 12, giving 20 bytes. Default 8-byte
    /// alignment would move highValidate to offset 8 and make the struct 24 bytes.
    /// </summary>
    public long highValidate;
    public long lowvalidate;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnterScene
{
    public int iWorldSceneID;
    public int iSceneID;
    public int iDifficulty;
    public uint dwUserID;
    public int iDiamon;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EquipData
{
    public uint key;
    public int iLevel;
    public int nSlot;
    /// <summary>
    /// A ByValArray is laid out as SizeConst consecutive elements, so the managed array should hold
    /// exactly 6 ints before the struct is marshalled out. Unmarshalling produces a new 6-element
    /// array.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public int[] Gem;
    /// <summary>
    /// Two CMD_G_Forge entries of 8 bytes each follow the gems. The struct totals 4+4+4+24+16 = 52
    /// bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public CMD_G_Forge[] Forge;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EquipElm
{
    public uint dwUserID;
    public int iType;
    public int iSlotFrom;
    public int iSlotTo;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EquipElmFail
{
    public uint dwUserID;
    public ENUM_UseItemFail enFail;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EquipSkill
{
    public uint dwUserID;
    /// <summary>
    /// Exactly three skill IDs are sent. Allocate the array with three elements before marshalling.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public int[] iSkillID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EquipSkillFail
{
    public uint dwUserID;
    public ENUM_EquipSkillFail enFail;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EquipSkillSuc
{
    public uint dwUserID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public int[] iSkillID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ErrorBattleArray
{
    public uint dwUserID;
    public ErrorBattleArray iErrorBattleArray;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ErrorScene
{
    public uint dwUserID;
    /// <summary>
    /// The single byte is followed by three padding bytes, so iDiamod starts at offset 8 and the
    /// struct is 16 bytes.
    /// </summary>
    public byte cbErrorScene;
    public int iDiamod;
    public int iTaskID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Event
{
    public uint dwUserID;
    public int iIndex;
    public ENUM_EventType et;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EventTimeOut
{
    public uint dwUserID;
    public int iIndex;
    public ENUM_EventType et;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamBase
{
    public uint dwFTID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightTeamName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cDescription;
    public uint dwBossUID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cBossName;
    public int iFightingPower;
    public int iTop;
    public int iPrevTop;
    public int iResource;
    public int iIcon;
    /// <summary>
    /// Three elite user IDs are stored inline as 12 bytes between iIcon and iResCount.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public uint[] dwElite;
    public int iResCount;
    public int iGrade;
    public int iItemCount;
    public int iSummonCount;
    public int iBossMaxIndex;
    public int nMember;
};
/// <summary>
/// Internal visibility only limits which assemblies can use the type. The layout rules are the same
/// as for the public structs.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct CMD_G_FightTeamCSFail
{
    public int iStatus;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamEventLog
{
    /// <summary>
    /// The 64-bit date comes first at offset 0, iReport at 8 and the 64-byte description from 12,
    /// for 76 bytes in total.
    /// </summary>
    public Int64 lDate;
    public int iReport;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cEventDesc;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct CMD_G_FightTeamFighting
{
    public uint dwFTID;
    public uint dwUserID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct CMD_G_FightTeamFightingInfo
{
    public uint dwUserID;
    public int iErrorID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct CMD_G_FightTeamHelpSummon
{
    public uint dwUserID;
    public uint dwFTID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamHelpSummonInfo
{
    public uint dwUserID;
    /// <summary>
    /// Six helper IDs occupy 24 bytes ahead of the boss index.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public uint[] dwHelpSummonID;
    public int iBossIndex;
    public int iErrorID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct CMD_G_FightTeamHelpSummonLeave
{
    public uint dwUserID;
    public uint dwFTID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamInfo
{
    public uint dwFTID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightTeamName;
    public int iFightingPower;
    public int iCount;
    public int iTop;
    public int iResCount;
    public int iGrade;
    public int iIcon;
    public int iOccupation;
    /// <summary>
    /// Thirty-two CMD_MemberName values are embedded one after another. This struct's size
    /// therefore depends directly on that struct's layout.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public CMD_MemberName[] cMember;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cDescription;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct CMD_G_FightTeamInvit
{
    public uint dwFTID;
    public uint dwUserID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamMember
{
    public uint dwFTID;
    public uint dwUserID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;
    public int iFightingPower;
    public int iOccupation;
    public int iGrade;
    public int iRank;
    public int iContribution;
    public int iStatus;
    /// <summary>
    /// The offsets work out as 8 bytes of IDs, a 32-byte name and six ints, which puts this 64-bit
    /// value at offset 64, already 8-aligned.
    /// </summary>
    public Int64 iTime;
    public int iTowerCPID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public int[] iContributeCount;
    public int iContributeGross;
    /// <summary>
    /// After iTowerCPID at 72 and the three contribution counts at 76 to 88, iContributeGross sits
    /// at 88. Pack = 4 places this 64-bit value at 92 instead of 96, giving 100 bytes rather than
    /// 104.
    /// </summary>
    public Int64 iLastExitTime;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamMemberRef
{
    public uint dwUserID;
    public int iFightingPower;
    public int iGrade;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamMember_ARG
{
    public uint dwUserID;
    public uint dwFTID;
    public uint dwPlayerID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamMember_Disagree
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightTeamName;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamMember_Fire
{
    public uint dwUserID;
    public uint dwFTID;
    public uint dwPlayerID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamMember_Transfer
{
    public uint dwUserID;
    public uint dwFTID;
    public uint dwPlayerID;
};
/// <summary>
/// The leading fields repeat the layout of CMD_G_FightTeamInfo, followed by a recruit text and
/// iNew. The two types share no definition, so an edit to one does not carry over to the other.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamRecruit
{
    public uint dwFTID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightTeamName;
    public int iFightingPower;
    public int iCount;
    public int iTop;
    public int iResCount;
    public int iGrade;
    public int iIcon;
    public int iOccupation;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public CMD_MemberName[] cMember;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cDescription;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cRecruit;
    public int iNew;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamResume
{
    public uint dwPlayerID;
    public int iLevel;
    public int iClass;
    public int iRank;
    public int iPower;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cPlayerName;
};
/// <summary>
/// This struct has no StructLayout attribute, but C# structs default to sequential layout. Because
/// every field is 4 bytes wide, the 16-byte result matches the attributed structs.
/// </summary>
public struct CMD_G_FightTeamScienceUpGrade
{
    public uint dwUserID;
    public uint dwFTID;
    public int iScienceID;
    public int iItemCount;
};
public struct CMD_G_FightTeamScienceUpGradeReturn
{
    public uint dwUserID;
    public int iErrorID;
};
public struct CMD_G_FightTeamScienceUpGradeSuc
{
    public uint dwUserID;
    public int iContribution;
    public int iScienceStatus;
    public int iScienceID;
    public int iScienceGrade;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct CMD_G_FightTeamSummonBoss
{
    public uint dwUserID;
    public uint dwFTID;
    public int iBossIndex;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct CMD_G_FightTeamSummonBossInfo
{
    public uint dwUserID;
    public int iBossIndex;
    public int iErrorID;
};
/// <summary>
/// This struct also has no attribute, and it relies on the same default sequential layout. Its four
/// 4-byte fields give 16 bytes with no padding.
/// </summary>
internal struct CMD_G_FightTeamSummonReward
{
    public uint dwUserID;
    public uint dwFTID;
    public int iUserIndex;
    public int iChestIndex;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct CMD_G_FightTeamSummonRewardFail
{
    public uint dwUserID;
    public int iIndex;
    public int iErrorID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct CMD_G_FightTeamSummonRewardInfo
{
    public uint dwUserID;
    public int iChestIndex;
    /// <summary>
    /// The reward is embedded inline after the chest index, so its size counts toward this struct.
    /// </summary>
    public CMD_G_NormalReward Res;
};
public struct CMD_G_FightTeamUpGradeReturn
{
    public uint dwUserID;
    public int iErrorID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_ARG
{
    public uint dwUserID;
    public uint dwFTID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightTeamName;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Announce
{
    public uint dwUserID;
    public uint dwFTID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cAnnounce;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Announce_Suc
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cAnnounce;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Browse
{
    public uint dwUserID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_CommonArg
{
    public uint dwUserID;
    public uint dwFTID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Create
{
    public uint dwUserID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightTeamName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cDescription;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Crusade
{
    public uint dwUserID;
    public uint dwFTID;
    /// <summary>
    /// Exactly three player IDs are carried, 12 bytes, and the array must be sized to match.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public uint[] dwPlayerID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Disagree
{
    public uint dwUserID;
    public uint dwFTID;
    public uint dwPlayerID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Dismiss
{
    public uint dwUserID;
    public uint dwFTID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Donate
{
    public uint dwUserID;
    public uint dwFTID;
    public int iFood;
    public int iDiamod;
    public int iItemID;
    public int iItemNum;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_DonateRet
{
    public int iResource;
    public int iItemRes;
    public uint dwPlay;
    public int iContribution;
    public int iFood;
    public int iDiamond;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Donate_Suc
{
    public uint dwUserID;
    public int iFood;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Employ
{
    public uint dwUserID;
    public uint dwFTID;
    public uint dwPlayerID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Fight
{
    public uint dwUserID;
    public uint dwFTID;
    public int iReport;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Line
{
    public uint dwUserID;
    public int iLine;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Quit
{
    public uint dwUserID;
    public uint dwFTID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Recruit
{
    public uint dwUserID;
    public int iDuration;
    public uint dwFTID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cAnnounce;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Reject
{
    public uint dwUserID;
    public uint dwFTID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct CMD_G_FightTeam_RetCode
{
    public int iCode;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Seek
{
    public uint dwUserID;
    public uint dwFITD;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightTeamName;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Served
{
    public uint dwUserID;
    public uint dwFTID;
};
/// <summary>
/// Default sequential layout with two 4-byte fields gives 8 bytes, the same as with Pack = 4.
/// </summary>
public struct CMD_G_FightTeam_UpGrade
{
    public uint dwUserID;
    public uint dwFTID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightingInfo
{
    public int iLen;
    public int iWiner;
    /// <summary>
    /// Three trailing padding bytes follow this byte so the size is a multiple of the 4-byte
    /// packing: 4+4+1 = 9 becomes 12.
    /// </summary>
    public byte bCompression;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightingMark
{
    public int iUserGrade;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cUserName;
    public int iUserFaceID;
    public int iUserScore;
    public int iFightingSceneID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightingReward
{
    public int iExperience;
    public int iGold;
    public int iDiamond;
    public int iPotential;
    public int iSkillPoint;
    /// <summary>
    /// Both goods arrays hold 16 ints. Together with the five leading ints and iStarCount, the
    /// struct is 20+64+64+4 = 152 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public int[] iGoods;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public int[] iGoodsCount;
    public int iStarCount;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Forge
{
    /// <summary>
    /// An int followed by a float, both 4 bytes, so each entry is 8 bytes with no padding wherever
    /// it is embedded.
    /// </summary>
    public int iAID;
    public float fValue;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ForgeEquip
{
    public uint dwUserID;
    public int index;
    public int iForgeType;
    /// <summary>
    /// Two ints, 8 bytes in total, regardless of the flag-like name. The array must have two
    /// elements.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public int[] bLock;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ForgeEquipConfirm
{
    public uint dwUserID;
    public int index;
    public ENUM_ForgeEquipConfirm confirmFlag;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ForgeEquipFail
{
    public uint dwUserID;
    public ENUM_ForgeEquipFail enFail;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ForgeEquipSuc
{
    public uint dwUserID;
    public uint key;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public CMD_G_Forge[] Forge;
    public ENUM_ForgeEquipConfirm confirmFlag;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FriendData
{
    public uint dwUserID;
    public uint dwF_UID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cF_NickName;
    public int iF_Occupation;
    public int iF_Grade;
    public int iF_Status;
    public int iF_FightingPower;
    /// <summary>
    /// The fields before this one end at offset 56, so this 64-bit value occupies 56 to 64 and the
    /// struct is 64 bytes.
    /// </summary>
    public Int64 iLastExitTime;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FriendDataLine
{
    public uint dwUserID;
    public uint dwF_UID;
    public int iF_Grade;
    public int iF_Status;
    public int iF_FightingPower;
    /// <summary>
    /// Five 4-byte fields end at offset 20, and Pack = 4 lets this 64-bit value start there, giving
    /// 28 bytes. Default alignment would start it at 24 and make the struct 32 bytes.
    /// </summary>
    public Int64 iLastExitTime;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Friend_ARG
{
    public uint dwUserID;
    public uint dwF_UID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cF_NickName;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Friend_Push
{
    public uint dwUserID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Friend_RSP
{
    public uint dwUserID;
    public uint dwF_UID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cF_NickName;
    public int iResult;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FunctionOpen
{
    public int iType;
    public int iTaskID;
    public int iGrade;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_GMMessage
{
    /// <summary>
    /// A 4-byte ID plus a 256-byte text gives 260 bytes. Messages longer than 255 characters are
    /// truncated.
    /// </summary>
    public uint iMesID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string cGMMes;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_GetElmAttr
{
    public uint dwUserID;
    /// <summary>
    /// This key is a signed int, unlike the uint keys elsewhere. The width is the same 4 bytes, but
    /// values above int.MaxValue read back as negative.
    /// </summary>
    public int key;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public float[] attrs;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_GetReward
{
    /// <summary>
    /// Three 4-byte fields, so the struct is 12 bytes with no padding.
    /// </summary>
    public int iWorldSceneID;
    public uint dwUserID;
    public int iRewardID;
};
