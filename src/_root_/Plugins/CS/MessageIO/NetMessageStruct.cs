/*
 * Defines fixed-layout value types for game messages. Each one is a flat record whose fields are
 * marshaled in declaration order, so reordering, adding or retyping a field changes the byte image
 * that the other side must match. Pack = 4 caps field alignment at four bytes. MarshalAs turns
 * strings and arrays into fixed-size inline buffers, so every struct has one constant marshaled
 * size. Related structs share a name prefix with plain, Suc or Fail endings, and most begin with a
 * uint user id at offset 0.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Six four-byte ints at offsets 0, 4, 8, 12, 16 and 20, giving a marshaled size of 24 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_GetRewardFinish
{
    public int iReward;
    public int iExperience;
    public int iGold;
    public int iPotential;
    public int iDiamond;
    public int iSkillPrint;
}
/// <summary>
/// This struct has no StructLayout attribute, but C# structs default to sequential layout. The
/// embedded CMD_G_NormalReward fills offsets 0 to 35 and dwF_ID lands at offset 36, for 40 bytes in
/// total. Every field underneath is four bytes wide, so the default packing gives the same offsets
/// as Pack = 4.
/// </summary>
public struct CMD_G_HelpReward
{
    public CMD_G_NormalReward normalReward;
    public uint dwF_ID;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_IncBagSlot
{
    public uint dwUserID;
    public int iCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_IncBagSlotFail
{
    public uint dwUserID;
    /// <summary>
    /// The width of enFail follows the underlying type of ENUM_IncBagSlotFail. The struct's size
    /// therefore depends on that enum, not only on the fields written here.
    /// </summary>
    public ENUM_IncBagSlotFail enFail;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_IncBagSlotSuc
{
    public uint dwUserID;
    public int nSlot;
    public int iDiamond;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_InheritEquip
{
    public uint dwUserID;
    public int idxSrc;
    public int idxDst;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_InheritEquipFail
{
    public uint dwUserID;
    public ENUM_InheritEquipFail enFail;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_InheritEquipSuc
{
    public uint dwUserID;
    public uint keySrc;
    public int iLvSrc;
    public uint keyDst;
    public int iLvDst;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ItemData
{
    public uint key;
    public int iIndex;
    public int iID;
    public int iCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LearnSkill
{
    public uint dwUserID;
    public int iSkillID;
    public int iSkillSoul;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LearnSkillFail
{
    public uint dwUserID;
    public ENUM_LearnSkillFail enFail;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LearnSkillSuc
{
    public uint dwUserID;
    public int iSkillID;
    public int iSkillLevel;
    public int iSkillSoul;
    public int iUsed;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LearnTalent
{
    public uint dwUserID;
    public int iTalentID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LearnTalentFail
{
    public uint dwUserID;
    public ENUM_LearnTalentFail enFail;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LearnTalentSuc
{
    public uint dwUserID;
    public int iTalentID;
    public int iTalentNum;
};

// 离开游戏
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LeaveGame
{
    public uint dwUserID;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LevelUpgrade
{
    public uint dwUserID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LevelUpgradeFail
{
    public uint dwUser;
    public ENUM_LevelUpgradeFail ucf;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LevelUpgradeSuc
{
    public uint dwUser;
    public int iLevel;
    public int iXp;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LookFighting
{
    public uint dwUserID;
    public int iWorldSceneID;
    public int iSceneID;
    public int iMarkID;
    public int iDifficulty;

};
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
public struct CMD_G_MarkInfo
{
    /// <summary>
    /// ByValArray stores the three bytes inline instead of as a pointer. An instance built in
    /// managed code must hold an array of exactly three elements before it is marshaled, or the
    /// marshaler rejects it. Reading it back allocates a fresh three-element array.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[] bLookFighting;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MarketBlackRefreshTime
{
    public uint dwUserID;
    public int iTime;

};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MarketGoodsInfo
{
    public int iMarketType;
    public int iGoodsID;
    public int iNum;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MarketMaster
{
    public uint dwUserID;
    public int iGold;
    public int iDiamond;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MarketPersonalInfo
{
    public int iGoodsID;
    public int iGoodsCount;
    public int iType;
    public int iNum;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MarketRefreshBlack
{
    /// <summary>
    /// The six goods ids are separate int fields at offsets 8, 12, 16, 20, 24 and 28, after the
    /// user id and iNum. The struct is 32 bytes.
    /// </summary>
    public uint dwUserID;
    public int iNum;
    public int iGoodsID1;
    public int iGoodsID2;
    public int iGoodsID3;
    public int iGoodsID4;
    public int iGoodsID5;
    public int iGoodsID6;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MarketRequestFail
{
    public uint dwUserID;
    public MARKET_FAIL enFail;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MarketShoppingInfo
{
    public uint dwUserID;
    public int iMarketType;
    public int iGoodsID;
    public int iNum;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MasterData
{
    public uint dwUserID;

    /// <summary>
    /// ByValTStr reserves 32 inline bytes. The struct uses the default Ansi character set, so that
    /// is one byte per character. The marshaler keeps room for a terminating null, so at most 31
    /// characters survive and a longer nickname is cut off. The ints that follow start at offset
    /// 36.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;

    public int iCiviliNum;
    public int iCiviliGrade;
    public int iGrade;
    public int iGradeXp;
    public int iRank;
    public int iRankXp;
    public int iGold;
    public int iDiamond;
    public int iMaxWorker;
    public int iWorker;
    public int iFood;
    public int iPotential;
    public int iSkillSoul;
    public int iStamina;
    public int iCurrentHP;
    public int iCurrentMP;
    public int iOccupation;
    public int iBagSlot;
    public int iSkillSlot;
    public int iElmSlot;

    public int iVictoryTimes;
    public int iFightTimes;
    public int iVictoryRate;
    public int iRanking;
    public int iCurrentContinuousWin;
    public int iFightingPower;
    public int iTeamDuplicateFightingTimes;

    /// <summary>
    /// Worked offsets: the 20 ints from iCiviliNum to iElmSlot span 36 to 115, and the seven battle
    /// counters span 116 to 143. bTalk therefore sits at 144, and three padding bytes push
    /// iMaxContinuousWin to 148, because an int must start on a four-byte boundary.
    /// </summary>
    public byte bTalk;

    public int iMaxContinuousWin;
    /// <summary>
    /// Under Pack = 4 an eight-byte field only needs a four-byte boundary. Here iLeaveTeamTime
    /// happens to fall at 152 anyway. iTowerHelpTime and iGameServerID follow at 160 and 164, so
    /// the struct totals 168 bytes.
    /// </summary>
    public long iLeaveTeamTime;
    public int iTowerHelpTime;
    public int iGameServerID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
public struct CMD_G_MasterInfo
{
    /// <summary>
    /// Each ByValArray is marshaled as exactly its SizeConst elements laid end to end. iHpMax fills
    /// 0 to 19, iMpMax 20 to 39, iMP 40, iPosition 44, the three skill ids 48 to 59, iArmyID 60 to
    /// 79, iGrade 80 and iOccupation 84.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public int[] iHpMax;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public int[] iMpMax;
    public int iMP;
    public int iPosition;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public int[] iSkillID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public int[] iArmyID;
    public int iGrade;
    public int iOccupation;
    /// <summary>
    /// Because CharSet.Ansi is set on this struct, the 32-character buffer takes 32 bytes. It
    /// starts at offset 88 and ends at 119.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;
    /// <summary>
    /// Pack = 4 never requires more than a four-byte boundary, so the five EnuipSkillInfo records
    /// begin at offset 120. Their total length depends on that type's own layout.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public EnuipSkillInfo[] iSkillEquip;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MasterResourceData
{
    public int iCiviliNum;
    public int iCiviliGrade;
    public int iGrade;
    public int iGradeXp;
    public int iRank;
    public int iRankXp;
    public int iGold;
    public int iDiamond;
    public int iFood;
    public int iTalentNum;
    public int iSkillSoul;
    public int iStamina;
    public int iFightingPower;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MasterSkillSlot
{
    public uint dwUserID;
    public int iSkillSlot;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MasterStamina
{
    public uint dwUserID;
    public int iStamina;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MasterSyncData
{
    public uint dwUserID;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MonsterInfo
{
    /// <summary>
    /// The three int arrays take 20 bytes each, at offsets 0, 20 and 40. iSkillEquip therefore
    /// starts at offset 60, and each managed array must have exactly five elements before
    /// marshaling.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public int[] iMonsterID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public int[] iMaxHP;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public int[] iMaxMP;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public EnuipSkillInfo[] iSkillEquip;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MoveItem
{
    public uint dwUserID;
    public int iSlotFrom;
    public int iSlotTo;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MoveItemFail
{
    public uint dwUserID;
    public ENUM_UseItemFail enFail;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MoveItemSuc
{
    public uint dwUserID;
    public int iIdxSrc;
    public int iIdxDst;
};
/// <summary>
/// Without a StructLayout attribute this is still a sequential struct. Its single uint makes it
/// four bytes, the same as the attributed single-id structs around it.
/// </summary>
public struct CMD_G_NoFightingRecord
{
    public uint dwUserID;
}
/// <summary>
/// Four type-and-count int pairs follow the user id, filling offsets 4 to 35 for a 36-byte struct.
/// The struct has no attribute, but all its fields are four bytes, so the default sequential layout
/// matches Pack = 4.
/// </summary>
public struct CMD_G_NormalReward
{
    public uint dwUserID;
    public int iResType0;
    public int iResNum0;
    public int iResType1;
    public int iResNum1;
    public int iResType2;
    public int iResNum2;
    public int iResType3;
    public int iResNum3;
}
// 打开部队
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_OpenBattleArray
{
    public uint dwUserID;
}
// 打开副本
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_OpenDuplicate
{
    public uint dwUserID;
}
// 打开关卡
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_OpenMark
{
    public uint dwUserID;
    public int iWorldSceneID;
    public int iSceneID;
}
// 打开竞技场
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_OpenPVP
{

    public uint dwUserID;
};
// 打开竞技场挑战记录
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_OpenPVPFightingRecord
{
    public uint dwUserID;
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PVPDegree
{
    public uint dwUserID;
    public int iPVPDegree;
    public int iDiamod;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PVPErrorInfo
{
    public uint dwUserID;
    public int iErrorInfo;
    public int iPayDiamond;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PVPFighting
{
    public uint dwUserID;
    public uint dwDstUserID;
    public int iIndex;
    public int iDiamond;
};
// 收取竞技场挑战记录数据信息
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PVPFightingRecord
{
    public uint dwUserID;

    /// <summary>
    /// Two inline arrays of five records each follow the user id at offset 4. UserData starts right
    /// after the last PVPFightingInfo, so its offset depends on that type's size, and both managed
    /// arrays must hold exactly five elements.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public PVPFightingInfo[] PVPFightinginfo;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public PVPUserInfo[] UserData;
}

// 竞技场挑战奖励
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PVPFightingReward
{
    public uint dwUserID;
    public int iGold;
    public int iCurrentExp;
    public int iRankExp;
    public int iPvpPoint;
    /// <summary>
    /// iGoods occupies offsets 20 to 35 and iCount occupies 36 to 51, giving a 52-byte struct. Each
    /// array must hold exactly four elements when the struct is built for marshaling.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] iGoods;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] iCount;
};

// 收取竞技场数据信息
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PVPInfo
{
    public uint dwUserID;
    public int iRanking;

    /// <summary>
    /// The eight PVPUserInfo records start at offset 8. The message always carries eight slots'
    /// worth of bytes, whatever number of them the receiver treats as filled.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public PVPUserInfo[] ChallengUserInfo;

    public int iFightingCount;
    public int iPVPDegree;
    public int iDiamod;
    /// <summary>
    /// With Pack = 4, lRefreshTime needs only a four-byte boundary. Its offset therefore depends on
    /// PVPUserInfo's size, rounded up to a multiple of four, not eight.
    /// </summary>
    public long lRefreshTime;
};
/// <summary>
/// 查看竞技场挑战数据信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PVPLookFighting
{
    public uint dwUserID;
    /// <summary>
    /// 记录在竞技场挑战记录的索引
    /// </summary>
    public int iIndex;
};

/// <summary>
/// 打开竞技场排名列表
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PVPRanking
{
    public uint dwUserID;
};

/// <summary>
/// 收取竞技场挑战排名数据
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PVPRankingInfo
{
    public uint dwUserID;

    /// <summary>
    /// The 25 PVPUserInfo records sit inline from offset 4. The struct's size is fixed at 4 bytes
    /// plus 25 times that record size, however many ranks are meaningful.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
    public PVPUserInfo[] Ranking;
};
/// <summary>
/// 宠物孵化结束
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetBornOver
{
    public uint dwUserID;
    public int iIndex;
};
/// <summary>
/// 请求蛋孵化
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetBornRequest
{
    public uint dwUserID;
    public int iEggID;
    public int iType;
};
/// <summary>
/// 孵化返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetBornSuc
{
    public uint dwUserID;
    public int iIndex;
    public int iPetID;
    public int iGold;
    public int iDiamod;
    public int iNeedTime;
};
/// <summary>
/// 宠物出战
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetFight
{
    public uint dwUserID;
    public int iIndex1;
    public int iIndex2;
};
/// <summary>
/// 成长结束CMD
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetGrowOver
{
    public uint dwUserID;
    public int iIndex;
    public int iQualify;
};
/// <summary>
/// 饥饿完成
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetHungerOver
{
    public uint dwUserID;
    public int iIndex;
    public int iHunger;
    public int iFood;
    public int iDiamod;
    public int iGrade;
    public int iXp;
};
/// <summary>
/// 宠物饥饿值刷新
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetHungerRefresh
{
    public uint dwUserID;
    public int iIndex;
    public int iHunger;
    public int iDiamod;
}
/// <summary>
/// 宠物喂养
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetHungerRequest
{
    public uint dwUserID;
    public int iIndex;
    public int iType;
};
/// <summary>
/// 单个宠物信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetInfo
{
    /// <summary>
    /// Worked layout: five four-byte fields take offsets 0 to 19. The 32-byte cName buffer spans 20
    /// to 51 and holds at most 31 characters. The seven ints from iQuantify to iFight then fill 52
    /// to 79, so the struct is 80 bytes.
    /// </summary>
    public uint dwUserID;
    /// <summary>
    /// 宠物位置
    /// </summary>
    public int iIndex;
    /// <summary>
    /// 宠物ID
    /// </summary>
    public int iPetID;
    /// <summary>
    /// 等级
    /// </summary>
    public int iGrade;
    /// <summary>
    /// 经验
    /// </summary>
    public int iXp;
    /// <summary>
    /// 名字
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cName;
    /// <summary>
    /// 资质
    /// </summary>
    public int iQuantify;
    /// <summary>
    /// 饥饿值 0-100
    /// </summary>
    public int iHunger;
    /// <summary>
    /// 状态
    /// </summary>
    public int iStatus;
    /// <summary>
    /// 结束时间 过多少时间到 ­1为无结束
    /// </summary>
    public int iLastTime;
    /// <summary>
    /// 需要总结束时间
    /// </summary>
    public int iNeedTime;
    /// <summary>
    /// 宠物战斗属性 
    /// </summary>
    public int iFight;
};
/// <summary>
/// 宠物资质重生
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetReborn
{
    public uint dwUserID;
    /// <summary>
    /// 宠物位置
    /// </summary>
    public int iIndex;
    /// <summary>
    /// 重生石头ID
    /// </summary>
    public int iStoneID;
};
/// <summary>
/// 宠物四项资质总值最大值都为插入数据表
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetRebornNewQT
{
    public uint dwUserID;
    public int iIndex;
    public int iPowerCF;
    public int iAgileCF;
    public int iIntelligenceCF;
    public int iSpiritCF;
};
/// <summary>
/// 宠物放生
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetRelease
{
    public uint dwUserID;
    public int iIndex;
    public int iGold;
};
/// <summary>
/// 宠物重命名结果
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetRename
{
    public uint dwUserID;
    public int iIndex;
};
/// <summary>
/// 宠物重命名
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetRenameRequest
{
    public uint dwUserID;
    public int iIndex;
    /// <summary>
    /// The new name gets a 32-byte inline buffer at offset 8, so the struct is 40 bytes. A name
    /// longer than 31 characters is truncated when it is marshaled.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string iName;
};
/// <summary>
/// 宠物详细信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetRequest
{
    public uint dwUserID;
    /// <summary>
    /// 宠物位置
    /// </summary>
    public int iIndex;
};
/// <summary>
/// 宠物训练时间到，返回资源数值
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetTrainOver
{
    public uint dwUserID;
    public int iIndex;
    public int iGold;
    public int iDiamod;
    public int iGrade;
    public int iXp;
    public int iCivilGrade;
    public int iCivil;
    public int iWorker;
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetTrainRequest
{
    public uint dwUserID;
    public int iIndex;
    public int iTrainType;
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetTrainSpeedDiamod
{
    public uint dwUserID;
    public int iIndex;
    public int iNeedDiamod;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]

public struct CMD_G_PetTrainSuc
{
    public uint dwUserID;
    public int iIndex;
    public int iWorker;
    public int iFood;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]

public struct CMD_G_PlayerData
{
    public uint dwUserID;
    public uint dwPlayerID;
    /// <summary>
    /// Offsets: the two ids take 0 and 4, the name 8 to 39, and the three F_ fields plus
    /// iF_FightingPower 40 to 55. iLastExitTime fills 56 to 63, for a 64-byte struct.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cF_NickName;
    public int iF_Occupation;
    public int iF_Grade;
    public int iF_Status;
    public int iF_FightingPower;
    public long iLastExitTime;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Present
{
    public uint dwUID;

    public int iIndex;
    public int iP_ID;
    public int iP_Count;
    public int iSLotID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PresentAdd
{
    public uint dwUID;
    public int iIndex;
    public int iP_ID;
    public int iP_Count;
    public int iSLotID;
    /// <summary>
    /// cDesc takes 255 inline bytes at offset 20 and so holds at most 254 characters. The 275 bytes
    /// of fields round up to 276 so that the struct size is a multiple of its four-byte alignment.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
    public string cDesc;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PresentDesc
{
    public int iSLotID;
    /// <summary>
    /// Four bytes of iSLotID plus the 255-byte description make 259 bytes, which pads to 260.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
    public string cDesc;
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PrivateChat
{
    public uint dwUserID;
    /// <summary>
    /// Layout: dwUserID 0, cUserNickName 4 to 35, dwAimID 36, cAimNickName 40 to 71, and cChat 72
    /// to 327, giving 328 bytes. Each nickname keeps at most 31 characters and the chat text at
    /// most 255.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cUserNickName;
    public uint dwAimID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cAimNickName;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string cChat;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PrivateChatFail
{
    public uint dwAimID;
    /// <summary>
    /// A four-byte id followed by a 32-byte name buffer gives a 36-byte struct.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cAimNickName;
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Product
{
    public uint dwUserID;
    public int iBID;
    public int iType;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductBuildSpeedUp
{
    public uint dwUserID;
    public int iBuildID;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductBuildSpeedUpFail
{
    public uint dwUserID;
    public int iBuildID;
    public ENUM_ProductBuildSpeedUpFail pbsf;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductBuildSpeedUpSuc
{
    public uint dwUserID;
    public int iBuildID;
    public int iDiamod;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductFail
{
    public uint dwUserID;
    public int iBID;
    public ENUM_ProductFail pf;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductHarvest
{
    public uint dwUserID;
    public int iBuildID;
    public int iWorker;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductSuc
{
    public uint dwUserID;
    public int iWorker;
    public int iBID;
    public int iStamina;
    public int iGold;
    public int iFood;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductingBuildingData
{
    public uint iBID;
    public int iNeedTime;
    public int iProductType;
};

// 装备打孔
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PunchEquip
{
    public uint dwUserID;
    public int index;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PunchEquipFail
{
    public uint dwUserID;
    public ENUM_PunchEquipFail enFail;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PunchEquipSuc
{
    public uint dwUserID;
    public uint key;
    public int nSlot;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RaidsFail
{
    public uint dwUserID;
    public int iFailReason;
    /// <summary>
    /// lTime falls at offset 8, which is already eight-aligned, so this struct is 16 bytes under
    /// any packing.
    /// </summary>
    public long lTime;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RaidsInfo
{
    public uint dwUserID;
    public int iSpeedInfo;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RaidsRecord
{
    public uint dwUserID;
    public int iWorldID;
    public int iSceneID;
    public int iDifficulty;
    public int iAllTime;
    public int iCurrentTime;
    /// <summary>
    /// Five ints after the user id end at offset 23, so lTime sits at 24 and the struct totals 32
    /// bytes.
    /// </summary>
    public long lTime;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RaidsReward
{
    public uint dwUserID;
    public int iExperience;
    public int iGold;
    public int iDiamond;
    public int iPotential;
    public int iSkillPoint;
    /// <summary>
    /// The two 16-int arrays span offsets 24 to 87 and 88 to 151, and iCurrentTime sits at 152.
    /// Pack = 4 then lets lTime start at 156, not 160, making the struct 164 bytes; the other
    /// side's layout must match that.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public int[] iGoods;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public int[] iGoodsCount;
    public int iCurrentTime; // 扫荡时间
    public long lTime;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RaidsSpeed
{
    public uint dwUserID;
    public int iDiamod;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RaidsSpeedDiamod
{
    public uint dwUserID;
    public int iDiamod;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RaidsSuc
{
    public uint dwUserID;
    /// <summary>
    /// Worked example of the packing rule: with Pack = 4, lTime follows the four-byte user id at
    /// offset 4 and the struct is 12 bytes. Default eight-byte packing would pad it to offset 8 and
    /// 16 bytes.
    /// </summary>
    public long lTime;
};
// 排名工资
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RankSalary
{
    public uint dwUserID;
    public int iGold;
    public int iFood;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RankSalaryFail
{
    public uint dwUserID;
    public ENUM_RankSalaryFail enFail;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RankSalaryReq
{
    public uint dwUserID;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RankingListStatus
{
    /// <summary>
    /// iRankingCur sits at offset 4 only if ENUM_RANKING_LIST_TYPE's underlying type is four bytes
    /// wide. Changing that enum's base type shifts both int fields.
    /// </summary>
    public ENUM_RANKING_LIST_TYPE iType;
    public int iRankingCur;
    public int iRankingChange;
}
