/*
 * Declares plain value types with a fixed binary layout, so that the interop marshaler
 * (System.Runtime.InteropServices) can copy each one to or from a contiguous block of unmanaged
 * memory. The types hold no state, have no methods and do not refer to each other, apart from the
 * few that embed arrays of other struct types. C# lays a struct out in the order its fields are
 * declared, so that order is the layout. Inserting, removing or reordering a field moves the
 * offset of every field after it. Most fields are 4-byte Int32 or float values. Text-like and
 * list-like members are inline arrays, or one inline string, whose length is set by SizeConst.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Marshaled size is 312 bytes. The three Int32 fields and two floats take 20 bytes, cDesc adds 256
/// to reach 276, iRewardID reaches 280, and cBossName ends the struct at 312. Every field starts on
/// a 4-byte boundary, so no padding is inserted.
/// </summary>
public struct G_BossBase
{
    public Int32 iAEID;
    public Int32 iBossID;
    public Int32 iMonsterGroupID;
    public float fPlayerArg;
    public float fGradeArg;
    /// <summary>
    /// A ByValArray byte field is stored inline as exactly SizeConst raw bytes, with no character
    /// conversion by the marshaler. Anything that shows these bytes as text has to decode them
    /// itself. When a struct is read with Marshal.PtrToStructure, each ByValArray field is filled
    /// with a new array of SizeConst elements.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)256)]
        public byte[] cDesc;
    public Int32 iRewardID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cBossName;
};

public struct G_BossGradeRule
{
    public Int32 iGradeRuleID;
    public Int32 iTime;
    public Int32 iAddGrade;
};

public struct G_BossReward
{
    public Int32 iRewardID;
    public Int32 iType;
    public Int32 iTopBegin;
    public Int32 iTopEnd;
    public Int32 iPropID;
    public Int32 iPropNum;
};

public struct G_BossSkillRule
{
    public Int32 iSkillID;
    public Int32 iTargetID;
    public float fGain;
};

/// <summary>
/// Marshaled size is 516 bytes: iNum plus 128 Int32 entries of 4 bytes each (512). The inline array
/// always takes all 128 slots, whatever value iNum holds, and nothing in the struct ties iNum to
/// the array length.
/// </summary>
public struct G_BuildTypeProductType
{
    public Int32 iNum;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public Int32[] iProductList;
};

/// <summary>
/// Size is 52 bytes. Five Int32 fields fill offsets 0 to 19, and the 32-byte strName follows at
/// offset 20.
/// </summary>
public struct G_Building
{
    public Int32 iID;
    public Int32 iBT;
    public Int32 iMasterGrade;
    public Int32 iCivilGrade;
    public Int32 iTaskID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] strName;
};

public struct G_BuildingEventProbability
{
    public Int32 iIndex;
    public Int32 iEventID;
    public float fProbability;
    public Int32 iBuildID;
};

public struct G_BuildingProduct
{
    public Int32 iBuildType;
    public Int32 iBuildGrade;
    public Int32 iProductType;
};

public struct G_BuildingProductInfo
{
    public Int32 iID;
    public Int32 iTime;
    public Int32 iWorkerCount;
    public Int32 iGold;
    public float fGoldCF;
    public Int32 iFood;
    public float fFoodCF;
    public Int32 iItemID;
    public Int32 iItemNum;
    public Int32 iStamina;
    public Int32 iCivil;
};

/// <summary>
/// Offsets are iID 0, strName 4 to 35, iMaxGrade 36 and strDescr 40 to 295, for 296 bytes in all.
/// Any byte array inserted before iMaxGrade would shift both later fields.
/// </summary>
public struct G_BuildingType
{
    public Int32 iID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] strName;
    public Int32 iMaxGrade;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] strDescr;
};

/// <summary>
/// Has 17 Int32 fields and nothing else, so it is blittable and 68 bytes long. The four item and
/// count pairs are separate named fields rather than an array, so they sit as eight consecutive
/// Int32 values from offset 28 to 59.
/// </summary>
public struct G_BuildingUpgrade
{
    public Int32 iBT;
    public Int32 iGrade;
    public Int32 iNeedTime;
    public Int32 iGold;
    public Int32 iDiamond;
    public Int32 iWorker;
    public Int32 iFood;
    public Int32 iProp1;
    public Int32 iPropNum1;
    public Int32 iProp2;
    public Int32 iPropNum2;
    public Int32 iProp3;
    public Int32 iPropNum3;
    public Int32 iProp4;
    public Int32 iPropNum4;
    public Int32 iCiliviNum;
    public Int32 iXp;
};

public struct G_BuildingUpgrdeEffect
{
    public Int32 iType;
    public Int32 iGrade;
    public Int32 iWorkers;
};

/// <summary>
/// cDes is 257 bytes, an odd length. iActiveID (4) plus cDes gives 261 bytes, which the marshaler
/// pads to 264 because the struct aligns to 4 bytes on its Int32 field.
/// </summary>
public struct G_CSActivityInfo
{
    public Int32 iActiveID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 257)]
    public byte[] cDes;
};

public struct G_CSFightBet
{
    public Int32 iRound;
    public Int32 iIndex;
    public Int32 iResID;
    public Int32 iNum;
    public float fOdds;
    public Int32 iRewardID;
};

/// <summary>
/// Layout: four Int32 values at 0 to 15, iPowerID at 16 to 31, iNum at 32 to 47, and the 33-byte
/// cIcon at 48 to 80. The 81 bytes are padded to 84. iPowerID and iNum are two separate 4-element
/// arrays, not interleaved pairs.
/// </summary>
public struct G_CSFightInspire
{
    public Int32 iInspireID;
    public Int32 iGrade;
    public Int32 iCostID;
    public Int32 iExp;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public Int32[] iPowerID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public Int32[] iNum;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
    public byte[] cIcon;
};

public struct G_CSFinalEightReward
{
    public Int32 iRound;
    public Int32 iWin;
    public Int32 iRewardID;
};

public struct G_ChargeData
{
    public Int32 iPID;
    public Int32 iRMB;
    public Int32 iDiamond;
    public Int32 iExtern;
    /// <summary>
    /// ByValTStr writes the string inline into a 64-byte buffer. The struct sets no CharSet, so the
    /// default Ansi conversion applies, and the last byte holds the null terminator. That leaves at
    /// most 63 bytes of converted text, and a longer string is cut off. The total struct size is 80
    /// bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    private string cProductID;
};

/// <summary>
/// Size is 48 bytes: two Int32, two floats, then the 32-byte cCivilName.
/// </summary>
public struct G_CivilUpgrade
{
    public Int32 iCivilGrade;
    public Int32 iCivilDegree;
    public float fDomesticRat;
    public float fWarRat;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cCivilName;
};

/// <summary>
/// Size is 336 bytes. iClassID is 4 bytes, the 32- and 256-byte buffers bring it to 292, six Int32
/// fields to 316, and five floats to 336.
/// </summary>
public struct G_ClassStatus
{
    public Int32 iClassID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] strName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] strIntro;
    public Int32 iHitSound;
    public Int32 iStrength;
    public Int32 iAgility;
    public Int32 iIntellect;
    public Int32 iSpirit;
    public Int32 iMana;
    public float fHitRate;
    public float fDodgeRate;
    public float fCritRate;
    public float fResilient;
    public float fCritPower;
};

public struct G_CostRewardGroup
{
	public int iGroupID;
	/// <summary>
	/// A ByValArray of struct type embeds SizeConst copies of TeamResoure inline, here 4, and then
	/// 2 copies of TeamItem. The byte size of this struct therefore depends on the layouts of those
	/// types. `int` is the same type as Int32.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public TeamResoure[] res;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public TeamItem[] item;
    public int iItemGroup1;
    public int iItemGroup2;
}

public struct G_DailyQuest
{
    // 军衔俸禄这一项日常任务的ID (MasterWnd.CheckRewardFunc、MainUI 按 99 取它的 CMD_G_DailyQuestData; 活跃度任务列表跳过它)
    public const int RankSalary = 99;

    /// <summary>
    /// A const is not an instance field, so RankSalary takes up no space in the marshaled layout.
    /// Instance layout is iQuestId 0, szSubQuestName 4 to 35, iCompleteTimes 36, iActiveReward 40,
    /// szSubQuestDesc 44 to 299 and iIconID 300, for 304 bytes in all.
    /// </summary>
    public Int32 iQuestId;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szSubQuestName;
    public Int32 iCompleteTimes;
    public Int32 iActiveReward;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] szSubQuestDesc;
    public Int32 iIconID;
};

/// <summary>
/// Holds 15 Int32 fields, so it is 60 bytes. Item slot 1 has a type and value pair, and slots 2 to
/// 4 have type and count pairs, all as separate consecutive fields.
/// </summary>
public struct G_DailyQuestReward
{
    public Int32 iLevel;
    public Int32 iActiveValue;
    public Int32 iGold;
    public Int32 iFood;
    public Int32 iStamina;
    public Int32 iTalent;
    public Int32 iPrestige;
    public Int32 iItem1Type;
    public Int32 iItem1Value;
    public Int32 iItem2Type;
    public Int32 iItem2Num;
    public Int32 iItem3Type;
    public Int32 iItem3Num;
    public Int32 iItem4Type;
    public Int32 iItem4Num;
};

/// <summary>
/// Also holds 15 Int32 fields (60 bytes), with the same five resource fields and four item slots as
/// G_DailyQuestReward. Here they are preceded by iDate instead of iLevel and iActiveValue, and
/// followed by iDiamonCost.
/// </summary>
public struct G_DailySignIn
{
    public Int32 iDate;
    public Int32 iGold;
    public Int32 iFood;
    public Int32 iStamina;
    public Int32 iTalent;
    public Int32 iPrestige;
    public Int32 iItem1Type;
    public Int32 iItem1Value;
    public Int32 iItem2Type;
    public Int32 iItem2Num;
    public Int32 iItem3Type;
    public Int32 iItem3Num;
    public Int32 iItem4Type;
    public Int32 iItem4Num;
    public Int32 iDiamonCost;
};

public struct G_DragonBall
{
    public Int32 iDBID;
    public Int32 iCostID;
    public Int32 iRewardID;
};

/// <summary>
/// Size is 340 bytes: 12 bytes of Int32 before cSceneName, 32 plus 256 bytes of buffers up to
/// offset 300, then ten Int32 fields.
/// </summary>
public struct G_DuplicateScene
{
    public Int32 iWorldSceneID;
    public Int32 iSceneID;
    public Int32 iEntranceResID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cSceneName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDescription;
    public Int32 iMosterGroupID;
    public Int32 iOpenCondition;
    public Int32 iFood;
    public Int32 iPphysical;
    public Int32 iGoods;
    public Int32 iCount3;
    public Int32 iStarLevelID;
    public Int32 iReward;
    public Int32 iScenePlotID;
    public Int32 iPowerValue;
};

public struct G_ElmMarrow
{
    public Int32 iID;
    public Int32 iType;
    public Int32 iBaseExp;
    public float fExtraExpRate;
    /// <summary>
    /// Two ElmAttr values are embedded inline. iRule follows at an offset that depends on ElmAttr's
    /// marshaled size, starting from offset 16.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public ElmAttr[] elmAttr;
    public Int32 iRule;
};

public struct G_ElmRubble
{
    public Int32 iID;
    public Int32 iBaseExp;
};

public struct G_ElmUpgrade
{
    public Int32 iQuality;
    public Int32 iLevel;
    public Int32 iUpgradeExp;
    public Int32 iCostResID;
    public Int32 iCostResCnt;
};

public struct G_EnchantData
{
    public Int32 iBID;
    public Int32 iIDX;
    public Int32 iAID;
    public Int32 iGrade;
    public Int32 iRuleID;
};

/// <summary>
/// cEnchantGroup is 18 bytes, at offsets 16 to 33. The marshaler inserts 2 padding bytes so that
/// iBID lands on offset 36. cDes then runs from 40 to 295, for 296 bytes in all.
/// </summary>
public struct G_EnchantReward
{
    public Int32 iIndex;
    public Int32 iFront;
    public Int32 iRewardType;
    public Int32 iRewardID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
    public byte[] cEnchantGroup;
    public Int32 iBID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDes;
};

public struct G_EnchantUpgrade
{
    public Int32 iRID;
    public Int32 iGrade;
    public float fAttrValue;
    public float fSucPresent;
    public float fAddPresent;
    public Int32 iMinTry;
    public Int32 iMaxTry;
    public Int32 iCostID;
};

public struct G_EquipForge
{
    public Int32 iLevel;
    public Int32 iAID;
    public Int32 iWeighting;
    public float fLower;
    public float fUpper;
    public float fVIPLower;
    public float fVIPUpper;
};

public struct G_EquipPunch
{
    public Int32 iIndex;
    public Int32 iGold;
    public Int32 iDiamond;
    public Int32 iItemID;
    public Int32 iItemNum;
};

public struct G_EquipSkill
{
    public Int32 iID;
    public Int32 iMinLevel;
    public Int32 iMaxLevel;
    public Int32 iSkill;
};

public struct G_Equipment
{
    public Int32 iID;
    public Int32 iEID;
    public Int32 iSlot;
    /// <summary>
    /// Status embeds two tagStatus values inline. The two float coefficients and two Int32 fields
    /// follow them, so their offsets depend on tagStatus's size.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public tagStatus[] Status;
    public float fGoldCoefficient1;
    public float fGoldCoefficient2;
    public Int32 iGoods;
    public Int32 iCount;
};

/// <summary>
/// The largest struct here, at 1096 bytes. iID and cName end at 36, cDes at 292, iLasting at 296,
/// the three 256-byte dialog and choice buffers at 1064, and cIcon at 1096.
/// </summary>
public struct G_Event
{
    public Int32 iID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDes;
    public Int32 iLasting;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDialog;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cChoice1;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cChoice2;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cIcon;
};

public struct G_EventAward
{
    public Int32 iEventID;
    public Int32 iAwardID;
    public float fGold;
    public Int32 iCivi;
    public float fFood;
    public float fXp;
    public Int32 iProp1;
    public Int32 iPropNum1;
    public Int32 iProp2;
    public Int32 iPropNum2;
};

public struct G_FightEventProbablity
{
    public Int32 iIndex;
    public Int32 iEventID;
    public float fProbability;
    public Int32 iMosterGroup;
    public Int32 iMosterFace;
    public float fScale;
};

/// <summary>
/// Size is 356 bytes. Three text buffers (32, 256 and 32 bytes) follow iBlessID, ending at 324.
/// Eight 4-byte fields, seven Int32 and one float, then add 32 bytes.
/// </summary>
public struct G_FightTeamBless
{
    public Int32 iBlessID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDescribe;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cPicName;
    public Int32 iMaxGrade;
    public Int32 iTeamGrade;
    public Int32 iPreBless;
    public Int32 iAdditionType;
    public Int32 iAdditionObj;
    public Int32 iAttrID;
    public float fAttrVal;
    public Int32 iUpGradeRule;
};

public struct G_FightTeamDonate
{
    public Int32 iIndex;
    public Int32 iDonateID;
    public Int32 iDonateType;
    public float fDonateDeg;
    public float fFightTeamRes;
    public Int32 iDailyLimit;
};

public struct G_FightTeamRecruit
{
    public Int32 iIndex;
    public Int32 iDiamod;
    public Int32 iDuration;
};

public struct G_FightTeamResCount
{
    public Int32 iGrade;
    public Int32 iResCount;
};

/// <summary>
/// Nine Int32 fields (36 bytes) come before the 256-byte cBossDes, for a size of 292.
/// </summary>
public struct G_FightTeamUpgrade
{
    public Int32 iTeamGrade;
    public Int32 iKillBoss;
    public Int32 iItemGroupID;
    public Int32 iPeopleNum;
    public Int32 iResoureSpot;
    public Int32 iOpenBoss;
    public Int32 iRecommendFight;
    public Int32 iBossReward;
    public Int32 iBossExpend;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cBossDes;
};

public struct G_FightingMark
{
    public Int32 iUserGrade;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cUserName;
    public Int32 iUserFaceID;
    public Int32 iUserScore;
    public Int32 iFightingSceneID;
};

public struct G_FightingScene
{
    public Int32 iWorldSceneID;
    public Int32 iSceneID;
    public Int32 iDifficultyNum;
    public Int32 iDifficultyCurrent;
    public Int32 iEntranceResID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cSceneName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDescription;
    public Int32 iMosterGroupID;
    public Int32 iOpenCondition;
    public Int32 iOpenGrade;
    public Int32 iOpenTask;
    public Int32 iFood;
    public Int32 iPphysical;
    public Int32 iGoods;
    public Int32 iCount;
    public Int32 iStarLevelID;
    public Int32 iMaxStar;
    public Int32 iReward;
    public Int32 iScenePlotID;
    public Int32 iFreeNum;
    public Int32 iMaxNum;
    public Int32 iPowerValue;
};

public struct G_ForgeData
{
    /// <summary>
    /// An unsigned 32-bit field, the only uint in these types. Values above Int32.MaxValue stay
    /// positive here.
    /// </summary>
    public uint key;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public CMD_G_Forge[] Forge;
};

public struct G_FunctionOpen
{
    public Int32 iIndex;
    public Int32 iOpenType;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    public Int32 iOpenGrade;
    public Int32 iOpenTask;
};

/// <summary>
/// G_GoodsCount, G_GoodsGroup and G_GoodsWeights each carry iGoodsGroupID and a 16-entry Int32
/// array. The first two are 68 bytes. G_GoodsWeights adds iDropCount before its array and iFakePro
/// after it, for 76 bytes.
/// </summary>
public struct G_GoodsCount
{
    public Int32 iGoodsGroupID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Int32[] Count;
};

public struct G_GoodsGroup
{
    public Int32 iGoodsGroupID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Int32[] iGoodsID;
};

public struct G_GoodsWeights
{
    public Int32 iGoodsGroupID;
    public Int32 iDropCount;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Int32[] Weights;
    public Int32 iFakePro;
};

public struct G_GradeStatus
{
    public Int32 iClassID;
    public Int32 iLevel;
    public Int32 iHealth;
    public Int32 iAttack;
    public Int32 iDefence;
    public Int32 iStrength;
    public Int32 iAgility;
    public Int32 iIntellect;
    public Int32 iSpirit;
};

public struct G_Hunt
{
    public Int32 iBuildGrade;
    public Int32 iResources;
    public Int32 iHuntCount;
};

/// <summary>
/// Size is 360 bytes. Four Int32 fields (16 bytes) come first, then szIcon, szName and szDesc (32,
/// 32 and 256 bytes) end at 336, and six Int32 fields finish the struct.
/// </summary>
public struct G_ItemBase
{
    public Int32 iID;
    public Int32 iTID;
    public Int32 iClass;
    public Int32 iLevel;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szIcon;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] szDesc;
    public Int32 iQuality;
    public Int32 iStackNum;
    public Int32 iMaxNum;
    public Int32 iEquipSkill;
    public Int32 iBackup;
    public Int32 iSellPrice;
};

public struct G_ItemBuff
{
    public Int32 iID;
    public Int32 iGroup;
    public Int32 iPriority;
    public Int32 iDuration;
    /// <summary>
    /// Four tagAttr values are inline after four Int32 fields (16 bytes). G_ItemGem below embeds
    /// two of the same type, also after 16 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public tagAttr[] Attr;
};

public struct G_ItemChest
{
    public Int32 iID;
    public Int32 iType;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public ResAmount[] stRes;
    public Int32 iGoods1;
    public Int32 iGoods2;
};

public struct G_ItemChip
{
    public Int32 iID;
    public Int32 iCount;
    public Int32 iItemID;
    public Int32 iCostGold;
};

public struct G_ItemDesign
{
    public Int32 iID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public tagMaterial[] materials;
    public Int32 iItemID;
    public Int32 iCostGold;
};

public struct G_ItemEffect
{
    public Int32 iID;
    public Int32 iFunction;
    public Int32 iObject;
    public Int32 iLimit;
    public float fValue;
};

public struct G_ItemGem
{
    public Int32 iID;
    public Int32 iType;
    public Int32 iLevel;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public tagAttr[] Attr;
};

public struct G_ItemResource
{
    public Int32 iID;
    public Int32 iRID;
    public Int32 iValue;
};

public struct G_MarketBlackGoods
{
    public Int32 iGoodsID;
    public Int32 iGoodsStatus;
    public Int32 iGold;
    public Int32 iDiamod;
    public Int32 iOnceNum;
    public Int32 iWeight;
    public Int32 iMinGrade;
    public Int32 iMaxGrade;
};

public struct G_MarketLimit
{
    public Int32 iGoodsID;
    public Int32 iNum;
};

public struct G_MarketMallGoods
{
    public Int32 iGoodsID;
    public Int32 iGoodsStatus;
    public Int32 iDiamod;
    public Int32 iOnceNum;
    public Int32 iDayNum;
};

public struct G_MarketNormalGoods
{
    public Int32 iGoodsID;
    public Int32 iGoodsStatus;
    public Int32 iGold;
    public Int32 iDiamod;
    public Int32 iItemID;
    public Int32 iNum;
    public Int32 iOnceNum;
    public Int32 iDayNum;
};

public struct G_MasterExperience
{
    public Int32 iLevel;
    public Int32 iMaxExp;
};

/// <summary>
/// Size is 144 bytes. cName runs from 4 to 35, a mix of Int32 and float stats runs to 96, the four
/// skill IDs to 112, iXP and iMoney to 120, the two damage percentages to 128, and four Int32
/// fields close at 144.
/// </summary>
public struct G_MonsterBaseInfo
{
    public Int32 iID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    public Int32 iType;
    public Int32 iGrade;
    public Int32 iBaseHP;
    public float fHpCeiling;
    public Int32 iBaseMP;
    public Int32 iBasePower;
    public Int32 iBaseAgile;
    public Int32 iBaseIntelligence;
    public Int32 iBaseSprite;
    public Int32 iBaseAttack;
    public Int32 iBaseDefense;
    public float fHitRate;
    public float fDodgeRate;
    public float fToughness;
    public float fCritRate;
    public Int32 iSkill1;
    public Int32 iSkill2;
    public Int32 iSkill3;
    public Int32 iSkill4;
    public Int32 iXP;
    public Int32 iMoney;
    public float fDmgIncPercent;
    public float fDmgDecPercent;
    public Int32 iRewardID;
    public Int32 iRewardRate;
    public Int32 iEffectID;
    public Int32 iHitSound;
};

public struct G_MonsterGroup
{
    public Int32 iDuplicateID;
    public Int32 iMonsterContingent;
    public Int32 iBeforeMoster1;
    public Int32 iBeforeMoster2;
    public Int32 iMediumMoster;
    public Int32 iAfterMoster1;
    public Int32 iAfterMoster2;
    public Int32 iHPStrengthen;
    public Int32 iPowerStrengthen;
    public Int32 iDropGroupID;
    public Int32 iDropProbability;
};

public struct G_MonsterType
{
    public Int32 iTypeID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cTypeName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDescription;
};

/// <summary>
/// Pack = 4 caps field alignment at 4 bytes. With only three Int32 fields this gives the same
/// 12-byte layout as the default, and only a wider field added later would be aligned differently.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_NomalValue
{
    public Int32 iType;
    public Int32 iID;
    public Int32 iCount;
};

public struct G_NormalEventProbability
{
    public Int32 iIndex;
    public Int32 iEventID;
    public float fProbability;
};

/// <summary>
/// Also packed to 4 bytes and made only of Int32 fields: four resource pairs, two item pairs and
/// two item-group pairs, 16 fields and 64 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_NormalReward
{
    public Int32 iGetResType1;
    public Int32 iGetResNum1;
    public Int32 iGetResType2;
    public Int32 iGetResNum2;
    public Int32 iGetResType3;
    public Int32 iGetResNum3;
    public Int32 iGetResType4;
    public Int32 iGetResNum4;
    public Int32 iGetItemID1;
    public Int32 iGetItemNum1;
    public Int32 iGetItemID2;
    public Int32 iGetItemNum2;
    public Int32 iGetItemGroupID1;
    public Int32 iGetItemGroupNum1;
    public Int32 iGetItemGroupID2;
    public Int32 iGetItemGroupNum2;
};

public struct G_PVPReward
{
    public Int32 iDuplicateID;
    public Int32 iExperience;
    public Int32 iGold;
    public Int32 iDiamond;
    public Int32 iPotential;
    public Int32 iPrestige;
    public Int32 iMobility;
    public Int32 iDropGroupID;
    public Int32 iDropProbability;
};

/// <summary>
/// Size is 300 bytes: iDuplicateID, the 32- and 256-byte buffers, and two Int32 grade bounds.
/// </summary>
public struct G_PVPScene
{
    public Int32 iDuplicateID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cSceneName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDescription;
    public Int32 iEnterMinGrade;
    public Int32 iEnterMaxGrade;
};

/// <summary>
/// Size is 116 bytes. Two Int32 fields and szName reach 40, eleven Int32 fields reach 84, and
/// szIcon ends at 116.
/// </summary>
public struct G_PetBase
{
    public Int32 iID;
    public Int32 iTypeID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szName;
    public Int32 iRareID;
    public Int32 iAptitudeMax;
    public Int32 iBasePower;
    public Int32 iPowerMax;
    public Int32 iBaseAgile;
    public Int32 iAgileMax;
    public Int32 iBaseIntelligence;
    public Int32 iIntelligenceMax;
    public Int32 iBaseSprite;
    public Int32 iSpriteMax;
    public Int32 iReleasePrice;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szIcon;
};

public struct G_PetCave
{
    public Int32 iID;
    public Int32 iGrade;
    public Int32 iCostGold;
    public Int32 iCostDiamond;
    public Int32 iCostTime;
    public Int32 iCostWorker;
    public Int32 iCostPower;
    public Int32 iGetGold1;
    public Int32 iGetGoldWight1;
    public Int32 iGetGold2;
    public Int32 iGetGoldWight2;
    public Int32 iGetFood1;
    public Int32 iGetFoodWight1;
    public Int32 iGetFood2;
    public Int32 iGetFoodWight2;
    public Int32 iPropGroupeID;
    public Int32 iPropWight;
};

public struct G_PetEgg
{
    public Int32 iEggID;
    public Int32 iGroupeID1;
    public Int32 iGroupeID2;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szIcon;
    public Int32 iTime;
};

/// <summary>
/// Eight pet and weight pairs as separate Int32 fields after iGroupeID: 17 fields, 68 bytes.
/// </summary>
public struct G_PetEggGroupe
{
    public Int32 iGroupeID;
    public Int32 iPetID1;
    public Int32 iPetID1Wight;
    public Int32 iPetID2;
    public Int32 iPetID2Wight;
    public Int32 iPetID3;
    public Int32 iPetID3Wight;
    public Int32 iPetID4;
    public Int32 iPetID4Wight;
    public Int32 iPetID5;
    public Int32 iPetID5Wight;
    public Int32 iPetID6;
    public Int32 iPetID6Wight;
    public Int32 iPetID7;
    public Int32 iPetID7Wight;
    public Int32 iPetID8;
    public Int32 iPetID8Wight;
};

public struct G_PetEggQuality
{
    public Int32 iQualityID;
    public Int32 iTime;
};

public struct G_PetField
{
    public Int32 iTrainID;
    public Int32 iGrade;
    public Int32 iTime;
    public Int32 iWorker;
    public Int32 iFood;
    public float fFoodCoefficient;
    public Int32 iGold;
    public float fGoldCoefficient;
    public Int32 iXP;
    public Int32 fXPCoefficient;
    public Int32 iCivili;
    public float fCiviliCoefficient;
};

/// <summary>
/// iList always occupies 8 Int32 slots (32 bytes) after iCount, for 36 bytes, whatever iCount
/// holds.
/// </summary>
public struct G_PetInfoList
{
    public Int32 iCount;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public Int32[] iList;
};

/// <summary>
/// The three single-byte color fields sit at offsets 40, 41 and 42, after iRareID, fCoefficient and
/// the 32-byte szName. The 43 bytes are padded to 44 to keep the 4-byte alignment set by the Int32
/// and float fields.
/// </summary>
public struct G_PetRare
{
    public Int32 iRareID;
    public float fCoefficient;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szName;
    public byte cColorR;
    public byte cColorG;
    public byte cColorB;
};

public struct G_PetSkillOpen
{
    public Int32 iOpenID;
    public Int32 iGrade;
};

public struct G_PetType
{
    public Int32 iTypeID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] szDes;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szIcon;
};

public struct G_PetUpgrade
{
    public Int32 iGrade;
    public Int32 iXP;
};

public struct G_PetWash
{
    public Int32 iGrade;
    public Int32 iPropID;
    public Int32 iPropCount;
};

/// <summary>
/// Size is 116 bytes. iLevel and strName end at 36, and the rest are 20 fields of 4 bytes each,
/// Int32 and float mixed.
/// </summary>
public struct G_RankStatus
{
    public Int32 iLevel;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] strName;
    public Int32 iMaxExp;
    public Int32 iSalaryGold;
    public Int32 iSalaryTalentNum;
    public Int32 iSalaryRankXp;
    public float fFoodCoefficient;
    public Int32 iStrength;
    public Int32 iAgility;
    public Int32 iIntellect;
    public Int32 iSpirit;
    public Int32 iHealth;
    public float fHealthPercent;
    public Int32 iMana;
    public Int32 iAttack;
    public Int32 iDefence;
    public float fHitRate;
    public float fDodgeRate;
    public float fCritRate;
    public float fResilient;
    public float fDmgIncPercent;
    public float fDmgDecPercent;
};

/// <summary>
/// Like G_PetInfoList but with a 16-entry array: 4 plus 64 gives 68 bytes, and the array length
/// does not depend on iNum.
/// </summary>
public struct G_RegionList
{
    public Int32 iNum;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public Int32[] iRegionList;
};

public struct G_RegionResource
{
    public Int32 iID;
    public Int32 iMaterL;
    public Int32 iItemID1;
    public Int32 iNum1;
    public Int32 iItemID2;
    public Int32 iNum2;
};

public struct G_ResActiveTypeChose
{
    public Int32 iTypeID;
    public float fPercent;
    public Int32 iArea;
};

public struct G_Residential
{
    public Int32 iBuildGrade;
    public Int32 iPopulation;
    public Int32 iResources;
};

public struct G_Resource
{
    public Int32 iID;
    public Int32 iCount;
};

public struct G_ResourceActive
{
    public Int32 iArea;
    public Int32 iTypeID;
    public Int32 iResEffect;
    public Int32 iProductType;
    public float fProductMultiple;
    public Int32 iResID;
    public Int32 iItemNum;
    public Int32 iProductTime;
    public Int32 iProtectTime;
    public Int32 iFocusOccupyACTVType;
    public Int32 iFocusOccupyACTVNum;
    public Int32 iResMin;
    public Int32 iResMax;
    public float fResMinPercent;
    public float fResMaxPercent;
    public float fAppearProbability;
};

/// <summary>
/// Size is 80 bytes: iAreaID, the 32-byte cName, then eleven Int32 fields.
/// </summary>
public struct G_ResourceArea
{
    public Int32 iAreaID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    public Int32 iLevel;
    public Int32 iMaxLevel;
    public Int32 iExpend;
    public Int32 iGrabRate;
    public Int32 iProtectTime;
    public Int32 iLimit;
    public Int32 iFocusOccupyNomal;
    public Int32 iProtectTimeACTV;
    public Int32 iFocusOccupyACTV;
    public Int32 iFocusOccupyNomalFood;
    public Int32 iFocusOccupyACTVFood;
};

/// <summary>
/// Size is 92 bytes. cName ends at 36, and the 14 fields after it, Int32 and float mixed, add 56
/// bytes.
/// </summary>
public struct G_ResourceQuality
{
    public Int32 iQuality;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    public Int32 iMonsterID1;
    public Int32 iMonsterID2;
    public Int32 iMonsterID3;
    public Int32 iBaseNum;
    public float fLevelRatio;
    public float fTimeRatio;
    public Int32 iInterval;
    public Int32 iResType;
    public Int32 iActiveBaseNum;
    public float fActiveLevelRatio;
    public float fActiveTimeRatio;
    public float fActiveProbability;
    public Int32 iActiveInterval;
    public Int32 iActiveResType;
};

public struct G_ResourceScene
{
    public Int32 iSceneID;
    public Int32 iAreaID;
};

public struct G_ResourceSpot
{
    public Int32 iSpotID;
    public Int32 iSceneID;
    public Int32 iQuality;
};

public struct G_SceneReward
{
    public Int32 iWorldSceneID;
    public Int32 iSceneID;
    public Int32 iExperience;
    public Int32 iGold;
    public Int32 iGoodsID;
    public Int32 iGoodsID2;
    public Int32 iPotential;
    public Int32 iDiamond;
    public Int32 iSkillPrint;
};

/// <summary>
/// iOpenID is a fixed 8-entry Int32 array after iWorldSceneID and iShadeNum, for 40 bytes. The
/// struct does not tie iShadeNum to the array length.
/// </summary>
public struct G_SceneShadeOpen
{
    public Int32 iWorldSceneID;
    public Int32 iShadeNum;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public Int32[] iOpenID;
};
