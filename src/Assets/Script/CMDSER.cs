/*
 * Defines fixed-layout value types that mirror the binary messages exchanged with the game server,
 * so each one can be copied to or from a raw byte buffer through System.Runtime.InteropServices
 * marshalling. Most are declared sequential with 4-byte packing, which makes field order plus
 * field size the whole wire format. Requests usually carry the sender's dwUserID, and many replies
 * come as paired ...Suc and ...Fail shapes. Larger messages embed other message structs or
 * fixed-length arrays of them inline, so a change to one struct's size shifts every struct that
 * contains it.
 */
using UnityEngine;
using System.Runtime.InteropServices;


/// <summary>
/// Pack=4 caps field alignment at 4 bytes, so with seven 4-byte fields this struct is exactly 28
/// bytes with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_GCaveProductFinish
{
    /// <summary>
    /// Declaration order is the byte order on the wire: moving, inserting or retyping any field
    /// changes the offsets of every field after it.
    /// </summary>
    public uint dwUserID;
    public uint iBuildID;
    public int iWorker;
    public int iGold;
    public int iFood;
    public int iGoods;
    public int iCount;
};
/// <summary>
/// Shares its first five fields with CMD_GCaveProductFinish and differs only in the last two, so
/// both are 28 bytes yet cannot be read as each other past offset 20.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_GProductFinish
{
    public uint dwUserID;
    public uint iBuildID;
    public int iWorker;
    public int iGold;
    public int iFood;
    public int iCivil;
    public int iExperience;
};
/// <summary>
/// Two 4-byte ids, 8 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ANOTHER_ARG
{
    public uint dwUserID;
    public uint dwAnotherID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ActiveEventReward
{
    public int iAEID;
    public int iGold;
    public int iFood;
    public int iXP;
    public int iTalent;
    public int iPrestige;
    public int iStamina;
    public int iDiamod;
};
/// <summary>
/// The four item rewards are spread over iPropID/iPropNum pairs rather than held in an array, so
/// each pair sits at a fixed offset: the first pair at 28 and 32, the fourth at 52 and 56, leaving
/// iDiamod at 60 for 64 bytes total.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ActiveEventRewardEx
{
    public int iRewardID;
    public int iGold;
    public int iFood;
    public int iXP;
    public int iTalent;
    public int iPrestige;
    public int iStamina;
    public int iPropID1;
    public int iPropNum1;
    public int iPropID2;
    public int iPropNum2;
    public int iPropID3;
    public int iPropNum3;
    public int iPropID4;
    public int iPropNum4;
    public int iDiamod;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ActiveEventRewardRequest
{
    public uint dwUserID;
    public int iActiveID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ActiveEventRewardUpdate
{
    public int iActiveID;
    public int iActiveStatus;
    public int iActiveQuanity;
    public int iTimeStatus;
    /// <summary>
    /// Four ints fill offsets 0 to 15, so this 8-byte value starts at offset 16 and the struct is
    /// 24 bytes.
    /// </summary>
    public long iTime;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ActiveReward
{
    public uint dwUserID;
    public int iLevel;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ActiveRewardFail
{
    public uint dwUserID;
    /// <summary>
    /// The size of this field depends on the underlying type of ENUM_ActiveRewardFail, which
    /// decides this struct's total size.
    /// </summary>
    public ENUM_ActiveRewardFail enFail;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ActiveRewardSuc
{
    public uint dwUserID;
    public int iLevel;
    public int iGold;
    public int iFood;
    public int iStamina;
    public int iTalent;
    public int iPrestige;
};
/// <summary>
/// With the default ANSI character set this struct is 4 bytes of index plus a 4096-byte text
/// buffer, 4100 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4)]
internal struct CMD_G_Announcement
{
    public int iIndex;
    /// <summary>
    /// ByValTStr reserves a fixed 4096 bytes including the terminating null, so at most 4095
    /// characters are sent and longer strings are cut off.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=4096)]
    public string cContent;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ApplyAwardEvent
{
    public uint dwUserID;
    public int iIndex;
    public int iAwardID;
    public ENUM_EventType et;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ArmyAdvanced
{
    public uint dwUserID;
    public int iArmyTypeID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ArmyInfo
{
    public int iArmyID;
    public int iArmyGrade;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ArmyReturnInfo
{
    public uint dwUserID;
    public int iArmyInfo;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ArmyUpGrade
{
    public uint dwUserID;
    public int iArmyTypeID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_AwardEvent
{
    public uint dwUserID;
    public int iIndex;
    public int et;
    public int iAwardID;
    public int iGold;
    public int iCiviliNum;
    public int iXp;
    public int iFood;
    public int iProp1;
    public int iProp2;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BattleArrayInfo
{
    public uint dwUserID;
    /// <summary>
    /// The array must hold exactly 5 elements when this struct is marshalled out; a shorter array
    /// makes Marshal.StructureToPtr throw ArgumentException. The struct is 4 + 20 = 24 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray,SizeConst = 5)]
    public int[] iPosition;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BattleFlag
{
    public int iType;
    public int iLevel;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BattleFlagUpgrade
{
    public uint dwUserID;
    public int iType;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BattleFlagUpgradeFail
{
    public uint dwUserID;
    public ENUM_UseItemFail enFail;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BattleFlagUpgradeSuc
{
    public uint dwUserID;
    public int iType;
    public int iFlagLevel;
};
/// <summary>
/// Eighteen 4-byte fields, ints and floats mixed, give 72 bytes; the floats are IEEE single
/// precision, so the peer must read those six slots as floats, not ints.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BattleStatusData
{
    public uint dwUser;
    public int iMaxHP;
    public int iMaxMP;
    public int iCurrentHP;
    public int iCurrentMP;
    public int iStrenth;
    public int iAgility;
    public int iIntellent;
    public int iSpirit;
    public float fHitRate;
    public float fDodgeRate;
    public float fCritRate;
    public float fResilient;
    public float fDmgIncPercent;
    public float fDmgDecPercent;
    public int iAttack;
    public int iDefence;
    public int iFightingPower;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BossARG
{
    public uint dwUserID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BossActive
{
    /// <summary>
    /// The 8-byte value comes first at offset 0, followed by four ints at 8 to 23, for 24 bytes.
    /// </summary>
    public long iTime;
    public int iAEID;
    public int iHPMax;
    public int iHP;
    public int iBossGrade;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BroadCastMes
{
    public uint dwUserID;
    public int iMainType;
    public int iSubType;
    public int iQuality;
    public int iItemID;
    /// <summary>
    /// Fixed 32-byte buffer, at most 31 characters plus null; after five 4-byte fields it starts at
    /// offset 20, making the struct 52 bytes.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=32)]
    public string cName;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BuffData
{
    public int iGroup;
    public int iID;
    /// <summary>
    /// Two ints occupy offsets 0 to 7, so this value sits at offset 8 and the struct is 16 bytes.
    /// </summary>
    public long leftTime;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BuildingData
{
    public int iID;
    public int iGrade;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BuyStatmina
{
    public uint dwUserID;
    public int iDiamod;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_BuyStatminaSuc
{
    public uint dwUserID;
    public int iDiamod;
    /// <summary>
    /// A single byte at offset 8; because iStatmina is aligned to 4, three padding bytes follow and
    /// iStatmina lands at offset 12, for a total of 16 bytes.
    /// </summary>
    public byte cbBuySuc;
    public int iStatmina;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CDKEYReward
{
    public uint dwUserID;
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=32)]
    public string cCDKEY;
};
/// <summary>
/// Three 33-byte text fields take 99 bytes; one padding byte aligns iWiner to offset 100, and five
/// ints bring the struct to 120 bytes. Each text field carries up to 32 characters.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSFightRecord
{
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=33)]
    public string index;
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=33)]
    public string cLeftFightTeamName;
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=33)]
    public string cRightFightTeamName;
    public int iWiner;
    public int iLeftGameServerID;
    public int iRightGameServerID;
    public int iLeftPos;
    public int iRightPos;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSFinalEight
{
    /// <summary>
    /// Each fixed array must be filled to its exact declared length before marshalling out. The
    /// five seat records alone take 5 × 120 = 600 bytes of this message.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValArray,SizeConst = 8)]
    public FinalEight[] fe; 
    [MarshalAs (UnmanagedType.ByValArray,SizeConst = 3)]
    public int[] iGameServerID;
    [MarshalAs (UnmanagedType.ByValArray,SizeConst = 3)]
    public uint[] dwFTID;
    [MarshalAs (UnmanagedType.ByValArray,SizeConst = 7)]
    public SCPvPRecordIndex[] recordIndex;
    [MarshalAs (UnmanagedType.ByValArray,SizeConst = 5)]
    public CMD_G_CSFightRecord[] seatRecord;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSInspireFail
{
    public int iErrorStatus;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSInspireInfo
{
    public int iPersonPowerId;
    public int iPersonPowerGrade;
    public int iExp;
    /// <summary>
    /// The reward struct is embedded inline, not referenced, so its full byte size sits at offset
    /// 12 here.
    /// </summary>
    public CMD_G_NormalReward reward;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSInsporeApply
{
    public uint dwUserID;
    public int iPersonPowerId;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSLookActive
{
    public uint dwUserID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSLookFightRecord
{
    public uint dwUserID;
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=33)]
    public string index;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSPopTopApply
{
    public uint dwUserID;
    public int status;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSPopTopInfo
{
    public uint dwFTID;
    /// <summary>
    /// At most 32 characters; the uint and this 33-byte buffer end at offset 37, padding aligns
    /// iGameServerID to 40, and the struct is 52 bytes.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=33)]
    public string FightTeamName;
    public int iGameServerID;
    public int iNum;
    public int status;

};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSReadyInfo
{
    public int iPersonPowerId;
    public int iPersonPowerGrade;
    public int iPersonPowerXp;
    /// <summary>
    /// Six UserReadyInfo entries are stored inline back to back after the three leading ints.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValArray,SizeConst=6)]
    public UserReadyInfo[] FightNumber;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSReadyInfoApply
{
    public uint dwUserID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSRewardApply
{
    public uint dwUserID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSRewardFail
{
   public int iStatus;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSRewardInfo
{
    public int iResType;
    public int iResID;
    public int iNum;

};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSScheduleReviewApply
{
    public uint dwUserID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSSeatFightApply
{
    public uint dwUserID;
    public uint dwFTID;
    public int iGameServerID;
    public int iSeatID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSSeatFightInfo
{
    /// <summary>
    /// Eight positions take 32 bytes, iQualification sits at 32, the five fight records fill 36 to
    /// 635, and lTime follows at offset 636, giving 644 bytes.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValArray,SizeConst = 8)]
    public int[] iPos;
    public int iQualification;
    [MarshalAs (UnmanagedType.ByValArray,SizeConst = 5)]
    public CMD_G_CSFightRecord[] csfr;
    public long lTime;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSSeatFightReady
{
    public uint dwFTID;
    /// <summary>
    /// Up to 32 characters; padding after this buffer puts iGameServerID at offset 40 and the
    /// struct at 44 bytes.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=33)]
    public string FightTeamName;
    public int iGameServerID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSSeatFightReturn
{
    public int iStatus;
    /// <summary>
    /// Pack=4 lets this 8-byte value start at offset 4 rather than 8, so the struct is 12 bytes; a
    /// peer using natural 8-byte alignment would expect 16.
    /// </summary>
    public long iCoolTime;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSSeatFightSynPos
{
    /// <summary>
    /// Two eight-element arrays of 4-byte values, 32 bytes each, so the message is 64 bytes and
    /// both arrays must be exactly length 8 when sent.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValArray,SizeConst = 8)]
    public int[] iGSID;
    [MarshalAs (UnmanagedType.ByValArray,SizeConst = 8)]
    public uint[] dwFTID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSSupportApply
{
    public uint dwUserID;
    public uint iFightTeamID;
    public int iGameServerID;
    public int iIndex;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSSupportFail
{
    public int iStatus;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSSupportReturn
{
    public int iErrorStatus;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSSupportSuc
{
    public int iResID;
    public int iNum;
    public uint iFTID;
    public int iGameServerID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CSUpdateUserData
{
    public uint dwUserID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CaveProductSuc
{
    public uint dwUserID;
    public int iWorker;
    public int iBID;
    public int iStamina;
    public int iDiamod;
    public int iGold;
    public int iTime;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_Charge
{
    public uint dwUserID;
    /// <summary>
    /// Fixed 16-byte and 24-byte buffers hold at most 15 and 23 characters; with the uint before
    /// and the int after, the struct is 48 bytes.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=16)]
    public string cImsi;
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=24)]
    public string cImei;
    public int iPID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ChargeEx
{
    public uint dwUserID;
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=16)]
    public string cImsi;
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=24)]
    public string cImei;
    public int iPID;
    /// <summary>
    /// Same leading layout as CMD_G_Charge, so the first 48 bytes match, and this 32-byte name
    /// extends it to 80 bytes.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=32)]
    public string sdkName;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ChargeFail
{
    public uint dwUserID;
    public ENUM_ChargeFail enFail;

};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ChargeFailDesc
{
    /// <summary>
    /// A single 255-byte text buffer, carrying at most 254 characters of description.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
    public string cFailDesc;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ChargeOrder
{
    public uint dwUserID;
    public int iPID;
    /// <summary>
    /// Up to 64 characters; the two ints and 65 bytes end at 73, and the struct is padded to 76
    /// bytes.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=65)]
    public string cOrder;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ChargeSuc
{
    public uint dwUserID;
    public int iDiamond;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_Chest
{
    public uint dwUserID;

};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ChestInfo
{
    public uint dwUserID;
    public int iGold;
    public int iPrestige;
    public int iTalentNum;
    public int iGoodsID1;
    public int iCount1;
    public int iGoodsID2;
    public int iCount2;
    public int iGoodsID3;
    public int iCount3;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ClearCD
{
    public uint dwUserID;
    public int iType;
};
/// <summary>
/// Without a StructLayout attribute, this struct still lays out sequentially but with default
/// packing rather than Pack=4.
/// </summary>
public struct CMD_G_ClearCDFail
{
    public uint dwUserID;
    public ENUM_ClearCDFail enFail;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ClearCDSuc
{
    public uint dwUserID;
    public int iType;
    public int iDiamond;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CooldownData
{
    public int iType;
    /// <summary>
    /// The 8-byte value starts at offset 4 under Pack=4, giving a 12-byte struct.
    /// </summary>
    public long leftTime;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CrossBaseInfo
{
    public int iStatus;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_CustomerFeedback 
{
    /// <summary>
    /// Buffers of 16 and 256 bytes hold at most 15 and 255 characters, 272 bytes in all.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=16)]
    public string cMobile;
	[MarshalAs (UnmanagedType.ByValTStr,SizeConst=256)]
    public string cEmailContent;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_DailyLogin
{
    public uint dwUserID;
    public int iCurrent;
    public int iFinish;
    public int bReward;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_DailyQuest
{
    public uint dwUserID;
    public int iQuestID;
    public int iCurrent;
    public int iFinish;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_DailyQuestData
{
    public int iQuestID;
    public int iCurrent;
    public int iFinish;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_DailyQuestFinish
{
    public uint dwUserID;
    public int iQuestID;
    public int iActive;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_DragonBallFind
{
    public uint dwUID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_DragonBallFindFail
{
    public int iDragonBallID;
    public int enFail;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_DragonBallFindSuc 
{
    public int iDragonBallID;
    /// <summary>
    /// Exactly four G_NomalValue entries are carried inline; the array must have length 4 when
    /// marshalled out.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public G_NomalValue[] normalValue;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_DragonBallWish
{
    public uint dwUID;
    public int iRewordID;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_DragonBallWishFail
{
    public int enFail;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_DragonBallWishSuc
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public G_NomalValue[] normalValue;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_DuplicateMasterData
{
    public uint dwUserID;
    public int iExperience;
    public int iGold;
    public int iDiamond;
    public int iPotential;
    public int iSkillPoint;
    public int iStamina;
    public int iFood;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_DuplicateRaids
{
    public uint dwUserID;
    public int iRaidsCount;
    public int iWorldID;
    public int iSceneID;
    public int iDifficulty;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_EatElm
{
    public uint dwUserID;
    public int iIdxSrc;
    public int iIdxDst;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_EatElmFail
{
    public uint dwUserID;
    public ENUM_UseItemFail enFail;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_EatElmSuc
{
    public uint dwUserID;
    public uint key;
    public int iLevel;
    public int iExp;
    public int nCrit;
    public ENUM_UseItemFail enRet;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementEvent
{
    public uint dwUserID;
    public int iEventType;
    public int iFoor;
    public uint dwOID;
    /// <summary>
    /// Four 4-byte fields fill offsets 0 to 15, so this value sits at 16, cOName starts at 24, and
    /// the struct is 56 bytes.
    /// </summary>
    public long iFightingID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cOName;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementFloor
{
    public int iTower;
    public int iFoor;
    public int iSlotID;
    /// <summary>
    /// The slot info is embedded inline after the three ints, starting at offset 12.
    /// </summary>
    public ElemTowerSlotInfo slotInfo;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementFloorGiveupApply
{
    public uint dwUID;
    public int iTower;
    public int iFoor;
    public int iSlot;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementFloorHelpApply
{
    public uint dwUserID;
    public uint dwFriendID;
    public int iTower;
    public int iFoor;
    public int iSlot;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementFloorHelpFail
{
    public uint dwUserID;
    public uint dwFriendID;
    public int iTower;
    public int iFoor;
    public ENUM_ElementFoorHelpFail iErrorCode;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementFloorOccupyApply
{
    public uint dwUserID;
    public int iTower;
    public int iFoor;
    public int iSlotID;
    public int iType;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementFloorOccupyFail
{
    public uint dwUserID;
    public int iTower;
    public int iFoor;
    public int iSlot;
    public CMD_G_NormalReward costRes;
    public ENUM_ElementFoorOccupyFail iErrorCode;
};


/// <summary>
/// Declared without StructLayout, so it uses default sequential layout and default packing.
/// Embedded structs and fields are aligned by their natural sizes, which can differ from the Pack=4
/// structs around it.
/// </summary>
public struct CMD_G_ElementFloorOccupySuc
{
    public uint dwUserID;
    public int iTower;
    public int iFoor;
    public int iSlot;
    public ElemTowerSlotInfo slotInfo;
    public CMD_G_NormalReward costRes;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementLookFighting
{
    public uint dwUserID;
    public long iFightingID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementTowerExitApply
{
    public uint dwUserID;
    public int iTower;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementTowerInfoApply
{
    public uint dwUserID;
    public int iTowerID;
    public int iFloorLow;
    public int iFloorHigh;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_ElmAttr
{
    public int key;
    public int iLevel;
    public int iExp;
    /// <summary>
    /// Two 4-byte floats follow three ints, making 20 bytes; the array must have exactly 2 elements
    /// when sent.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValArray,SizeConst = 2)]
    public float[] attrs;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_G_EmailGM
{
    /// <summary>
    /// Despite its prefix, the send time travels as text in a 32-byte buffer of at most 31
    /// characters; with the title and content buffers, the struct is 320 bytes.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=32)]
    public string iSendTime;
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=32)]
    public string cEmailTitle;
    [MarshalAs (UnmanagedType.ByValTStr,SizeConst=256)]
    public string cEmailContent;
};
