/*
 * Row types for data tables, each a flat list of ints, floats and fixed-size byte or int buffers.
 * Without a StructLayout attribute these structs still lay out sequentially with default packing.
 * Every member is 4 bytes or a byte block sized in multiples of 32, so no padding appears between
 * fields under marshaling. Text columns are raw byte arrays rather than strings, so decoding them
 * falls to whoever reads the field. Reordering, inserting or resizing a field shifts every later
 * offset in that row.
 */
using System.Runtime.InteropServices;

/// <summary>
/// All 54 members are 4-byte ints or floats, so a row is 216 bytes. The ally and enemy slot fields
/// run 1 to 5 as Front1, Front2, Middle3, Back4 and Back5.
/// </summary>
public struct G_SkillAffect
{
    public int iID;
    public int iRounds;
    public int iSelf;
    public int iFriendLeastHp;
    public int iAllyFront1;
    public int iAllyFront2;
    public int iAllyMiddle3;
    public int iAllyBack4;
    public int iAllyBack5;
    public int iRandomEnemy;
    public int iEnemyFront1;
    public int iEnemyFront2;
    public int iEnemyMiddle3;
    public int iEnemyBack4;
    public int iEnemyBack5;
    public float fAimBasic;
    public float fAimPercentage;
    public float fCriticalHitBasic;
    public float fCriticalHitPercentage;
    public float fCriticalHitValue;
    public int iAttackBasic;
    public float fAttackVariable1;
    public float fAttackVariable2;
    public float fAttackVariable3;
    public float fDefenceVariable1;
    public float fDefenceVariable2;
    public float fRange;
    public int iHealBasic;
    public float fHealVariable;
    public float fEndureVariable;
    public int iMpIncrease;
    public int iSubEffectID;
    public int iAttackIncrease;
    public int iDefenceIncrease;
    public int iStrengthIncrease;
    public int iDexterityIncrease;
    public int iIntelligenceIncrease;
    public int iSpiritIncrease;
    public float fAimIncrease;
    public float fDodgeIncrease;
    public float fCriticalHitIncrease;
    public float fConstitutionIncrease;
    public float fDamageIncrease;
    public float fAbsorbDamageIncrease;
    public float fOneSelfDamagepercent;
    public float fTargetDamagepercent;
    public int iIsAbsorbDamage;
    public int iFaint;
    public int iExpire;
    public int iVisualEffect;
    public int iSceneEffect;
    public int iAudioEffect;
    public float fAudioEffectDelay;
    public float fRoleHitSfxDelay;
}

/// <summary>
/// Under marshaling, szName fills bytes 4 to 35 and the 21 numeric fields after it run to offset
/// 120. szDesc takes the last 256 bytes, for 376 in all.
/// </summary>
public struct G_SkillMain
{
    public int iID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szName;
    public int iIcon;
    public int iMpCost;
    public float fTouchPro;
    public int iRounds;
    public int iSkillTime;
    public float fResidueHPPercent;
    public int iAffectID1;
    public int iAffectID2;
    public int iAffectID3;
    public int iAffectID4;
    public int iRoleSound;
    public float fRoleSoundDelay;
    public int iSkillSound;
    public float fSkillSoundDelay;
    public int iMovement;
    public int iMovementEffect;
    public int iSkillAction;
    public int iSkillEffect;
    public int iBulletType;
    public int iBulletOrbit;
    public int iSkillPos;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] szDesc;
}

public struct G_SkillStar
{
    public int iLevel;
    public int iValue;
}

public struct G_SoldierType
{
    public int iTypeID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cType;
    public int iOpenGrade;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDescription;
}

public struct G_SummonAttr
{
    public int iPeopleNum;
    public int iAttrID;
}

/// <summary>
/// Row is 116 bytes: two ints, the 32-byte strName, then nineteen 4-byte fields.
/// </summary>
public struct G_TalentGroup
{
    public int iGroupID;
    public int iTargetID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] strName;
    public int iPrevID;
    public int iSkillID;
    public int iStrength;
    public int iAgility;
    public int iIntellect;
    public int iSpirit;
    public int iHealth;
    public float fHealthPercent;
    public int iMana;
    public int iAttack;
    public int iDefence;
    public float fHitRate;
    public float fDodgeRate;
    public float fCritRate;
    public float fResilient;
    public float fDmgIncPercent;
    public float fDmgDecPercent;
    public int iHPRecover;
    public int iMPRecover;
}

/// <summary>
/// Shares the run from iSkillID through iMPRecover, in the same order, with G_TalentGroup. Here
/// four ints come before that run, against one (iPrevID) there, so each shared stat sits 12 bytes
/// later; the row is 128 bytes.
/// </summary>
public struct G_TalentStatus
{
    public int iTalentID;
    public int iTargetID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] strName;
    public int iGroupID;
    public int iPrevID;
    public int iMasterGrade;
    public int iTalentNum;
    public int iSkillID;
    public int iStrength;
    public int iAgility;
    public int iIntellect;
    public int iSpirit;
    public int iHealth;
    public float fHealthPercent;
    public int iMana;
    public int iAttack;
    public int iDefence;
    public float fHitRate;
    public float fDodgeRate;
    public float fCritRate;
    public float fResilient;
    public float fDmgIncPercent;
    public float fDmgDecPercent;
    public int iHPRecover;
    public int iMPRecover;
}

public struct G_TameDragon
{
    public int iBuildGrade;
    public int iExperience;
    public int iPosition;
}

public struct G_TaskArena
{
    public int iSubTaskID;
    public int iFight;
    public int iChest;
    public int iTime;
}

public struct G_TaskCity
{
    public int iSubTaskID;
    public int iRegion;
    public int iOwnBuilding;
    public int iEvent;
    public int iHavest;
    public int iProduct;
    public int iWorship;
    public int iRole;
    public int iTime;
}

public struct G_TaskDuplicate
{
    public int iSubTaskID;
    public int iMonster;
    public int iCheckP;
    public int iTime;
    public int iLevel;
}

public struct G_TaskFight
{
    public int iSubTaskID;
    public int iBatter;
    public int iFormation;
    public int iSkill;
    public int iTime;
}

public struct G_TaskFrontTask
{
    public int iTaskID1;
    public int iTaskID2;
    public int iTaskID3;
    public int iTaskID4;
}

public struct G_TaskItem
{
    public int iSubTaskID;
    public int iSubmitItem;
    public int iOwnItem;
    public int iUseItem;
    public int iEnlargeItem;
    public int iEnchant;
    public int iTime;
    public int iLevel;
}

/// <summary>
/// iTaskList holds 32 ints inline, 132 bytes with iTaskNum. iTaskNum is a separate field, so valid
/// indices into iTaskList stay within 0 to 31 whatever it holds.
/// </summary>
public struct G_TaskList
{
    public int iTaskNum;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public int[] iTaskList;
}

public struct G_TaskPotential
{
    public int iSubTaskID;
    public int iLearn;
    public int iStrength;
    public int iTime;
}

/// <summary>
/// Row is 352 bytes: cTaskName at 4, then four sub-task ints and three more ints up to 64,
/// cTaskDesc to 320, and cPicture last.
/// </summary>
public struct G_TaskRelation
{
    public int iTaskID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cTaskName;
    public int iSubTaskID1;
    public int iSubTaskID2;
    public int iSubTaskID3;
    public int iSubTaskID4;
    public int iFastComplete;
    public int iDiamod;
    public int iRewardGet;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cTaskDesc;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cPicture;
}

/// <summary>
/// Eighteen ints, 72 bytes, with item IDs and counts alternating as four pairs, iItemID1/iNum1
/// through iItemID4/iNum4.
/// </summary>
public struct G_TaskReward
{
    public int iTaskID;
    public int iGold;
    public int iDiamod;
    public int iXp;
    public int iFood;
    public int iPotential;
    public int iSoul;
    public int iPrestige;
    public int iCiviliNum;
    public int iStamina;
    public int iItemID1;
    public int iNum1;
    public int iItemID2;
    public int iNum2;
    public int iItemID3;
    public int iNum3;
    public int iItemID4;
    public int iNum4;
}

public struct G_TaskSmithy
{
    public int iSubTaskID;
    public int iStrenth;
    public int iMix;
    public int iMosaic;
    public int iPunch;
    public int iRefine;
    public int iInherit;
    public int iTime;
}

/// <summary>
/// Row is 336 bytes: three ints, then the 32-, 256- and 32-byte text blocks, with iTime at offset
/// 332.
/// </summary>
public struct G_TaskSubTask
{
    public int iSubTaskID;
    public int iTaskID;
    public int iTaskType;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cTaskName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cTaskDesc;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cTaskPic;
    public int iTime;
}

/// <summary>
/// iParameter is four ints inline between iType and iTime, so iTime sits at offset 24 and the row
/// is 28 bytes.
/// </summary>
public struct G_TaskSystem
{
    public int iSubID;
    public int iType;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] iParameter;
    public int iTime;
}

public struct G_TaskUpgrade
{
    public int iSubTaskID;
    public int iMaster;
    public int iCivil;
    public int iRank;
    public int iPet;
    public int iBuild;
    public int iArm;
    public int iArmAdv;
    public int iTime;
    public int iLevel;
}

/// <summary>
/// Row is 84 bytes: cSceneName at 4 to 35, then twelve ints from iDifficulty to iPowerValue.
/// </summary>
public struct G_TeamDuplicate
{
    public int iSceneID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cSceneName;
    public int iDifficulty;
    public int iOpenGrade;
    public int iOpenTask;
    public int iOpenSceneID;
    public int iOpenDifficulty;
    public int iResID;
    public int iMosterGroup1;
    public int iMosterGroup2;
    public int iMosterGroup3;
    public int iCostStamina;
    public int iRewardID;
    public int iPowerValue;
}

/// <summary>
/// cName at 8 and cDesc at 40 put iGrade at 296, and the row ends at 308 bytes.
/// </summary>
public struct G_TowerArea
{
    public int iAreaID;
    public int iCPID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDesc;
    public int iGrade;
    public int iStartCPID;
    public int iEndCPID;
}

/// <summary>
/// cName at 8 pushes the eleven ints after it to offsets 40 to 83. iSlot, six ints at 84, closes
/// the row at 108 bytes.
/// </summary>
public struct G_TowerCheckPoint
{
    public int iCPID;
    public int iAreaID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    public int iType;
    public int iMonsterGroupID;
    public int iPersonRewardID;
    public int iTeamRewardID;
    public float fTreasurePro;
    public int iTreasureGroupID;
    public int iProductID;
    public int iHelpRewardID;
    public int iFightPower;
    public int iFirstWin;
    public int iNomalWin;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public int[] iSlot;
}

/// <summary>
/// iList holds 100 ints inline, so the row is 404 bytes whatever iCount holds.
/// </summary>
public struct G_TowerCheckPointList
{
    public int iCount;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
    public int[] iList;
}

public struct G_TowerHelpReward
{
    public int iHelpID;
    public int iSlotID;
    public int iGetGroupID;
}

public struct G_TowerProductReward
{
    public int iProductID;
    public int iSlotID;
    public int iGetGroupID;
    public int iProductTime;
    public int iOccupyTime;
    public int iCostGroupID;
    public int iHelpNum;
}

public struct G_TowerTeamReward
{
    public int iRewardID;
    public int iNum;
    public int iAttributesID;
}

public struct G_TowerTreasureBase
{
    public int iTreasureID;
    public int iType;
    public int iCostGroup1;
    public int iCostGroup2;
    public int iGetGroup;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szName;
}

/// <summary>
/// Three ID/weight pairs stored as interleaved ints, 28 bytes with iGroupID.
/// </summary>
public struct G_TowerTreasureGroup
{
    public int iGroupID;
    public int iTreasureID1;
    public int iWight1;
    public int iTreasureID2;
    public int iWight2;
    public int iTreasureID3;
    public int iWight3;
}

public struct G_TowerTreasureType
{
    public int iTypeID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szIcon;
}

/// <summary>
/// cDescript follows seven ints: 28 + 256 = 284 bytes.
/// </summary>
public struct G_TurntableBase
{
    public int iTurntableID;
    public int iGold;
    public int iGoldCF;
    public int iDiamod;
    public int iDiamodCF;
    public int iCountMax;
    public int iGrade;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDescript;
}

public struct G_TurntableRelation
{
    public int iIndex;
    public int iTurnTableID;
    public int iPosID;
    public int iWeights;
    public int iRewardID;
}

public struct G_TurntableReward
{
    public int iRewardID;
    public int iWeights;
    public int iType;
    public int iID;
    public int iCount;
    public int iFakeProID;
}

/// <summary>
/// fMinVal and fMaxVal are floats between iIndex and a 256-byte strIntro, so the row is 268 bytes.
/// </summary>
public struct G_ValueRange
{
    public int iIndex;
    public float fMinVal;
    public float fMaxVal;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] strIntro;
}

/// <summary>
/// iGradeList is 16 ints inline, 68 bytes with iGradeNum.
/// </summary>
public struct G_VipGradeList
{
    public int iGradeNum;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public int[] iGradeList;
}

public struct G_VipItem
{
    public int iItemId;
    public int iGrade;
    public int iTime;
}

/// <summary>
/// iPriList is 256 ints, 1 KB inline, so a row is 1028 bytes. Copying this struct in managed code
/// copies only the array reference.
/// </summary>
public struct G_VipPriList
{
    public int iPriNum;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public int[] iPriList;
}

public struct G_VipPrivilege
{
    public int iPriID;
    public int iPriType;
    public float fPriProperty;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cPrides;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cPicName;
}

public struct G_VipRoleAdd
{
    public int iPriID;
    public int iStrength;
    public int iAgility;
    public int iIntellect;
    public int iSpirit;
    public float fLifeCF;
    public float fDamage;
    public float fDamageReduce;
    public float fProductFactor;
    public float fBattleFactor;
}

/// <summary>
/// Row is 96 bytes: four ints, cName at 16, iEffect/iR/iG/iB at 48 to 63, and cPicName at 64.
/// </summary>
public struct G_VipType
{
    public int iGrade;
    public int iTime;
    public int iDiamod;
    public int iGiftID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    public int iEffect;
    public int iR;
    public int iG;
    public int iB;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cPicName;
}

public struct G_Warehouse
{
    public int iBuildGrade;
    public int iGoldMax;
    public int iFoodMax;
}

public struct G_WorldScene
{
    public int iSceneID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cSceneName;
    public int iEnterGroup;
    public int iWorldCondition;
    public int iSubCondition;
    public int iSceneReward;
    public int iSceneNum;
}

/// <summary>
/// Twelve ints, 48 bytes, with two goods ID/count pairs in the middle.
/// </summary>
public struct G_WorldSceneReward
{
    public int iWorldSceneID;
    public int iRewardID;
    public int iExperience;
    public int iGold;
    public int iScore;
    public int iGoodsID1;
    public int iCount1;
    public int iGoodsID2;
    public int iCount2;
    public int iPotential;
    public int iDiamond;
    public int iSkillPrint;
}

/// <summary>
/// Six rewards come as an int base followed by a float, from iGoldCostBase/fGoldCost to
/// iDiamodBase/fDiamod. The row is 64 bytes.
/// </summary>
public struct G_WorshipReward
{
    public int iType;
    public int iGoldCostBase;
    public float fGoldCost;
    public int iGoldBase;
    public float fGold;
    public int iFoodBase;
    public float fFood;
    public int iTalentBase;
    public float fTalent;
    public int iXpBase;
    public float fXp;
    public int iDiamodBase;
    public float fDiamod;
    public int iItemGroupID1;
    public int iItemGroupID2;
    public int iMaxGrade;
}

/// <summary>
/// Row is 76 bytes: three ints, then two 32-byte name blocks.
/// </summary>
public struct G_WorshipType
{
    public int iType;
    public int iXpUp;
    public int iLevel;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cPicName;
}
