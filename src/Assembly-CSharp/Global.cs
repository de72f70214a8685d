/*
 * Shared client definitions with no methods: one caption constant, two callback delegate types
 * that take a UInt32 id, many enums for UI, worker, building, task and server result codes, and
 * structs for config records and network payloads. Most result-code enums set some numbers
 * explicitly, so unnamed gaps and values shared by two names sit next to plain sequential runs.
 * Structs marked with MarshalAs ByValArray or ByValTStr have inline buffers of fixed size when
 * marshalled through interop. In managed code those array fields start as null and must be
 * allocated before use.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Because the caption is a const, its text is copied into each referencing assembly at compile
/// time, so editing it only takes effect in assemblies that are rebuilt.
/// </summary>
public static class GText
{
    public const string txtClanCreateCaption = "创建战队";
}

/// <summary>
/// The callback receives only an unsigned 32-bit id, the same type as the user id fields such as
/// ElemTowerUserInfo.dwUser below.
/// </summary>
public delegate void FunApply(UInt32 id);
/// <summary>
/// The signature differs from FunApply by the added string, so a method written for one delegate
/// type cannot be assigned to the other.
/// </summary>
public delegate void FunApplyName(UInt32 id, string strName);

/// <summary>
/// No explicit values are given, so Inherit is 0 and Build is 4, and reordering the members
/// renumbers them.
/// </summary>
public enum SmithyPanelType
{
    Inherit,
    strength,
    Wash,
    Mosaic,
    Build,
};

//服务器状态，0表示正常
public enum ENUM_ServerState
{
    /// <summary>
    /// Numbering starts at 1, so 0 has no member and a default-initialised field of this type
    /// prints as 0; SMOOTH is 4 and BUSY is 5.
    /// </summary>
    SERVER_STATE_MAINTAIN = 1,//维护
    SERVER_STATE_HOT,//火爆
    SERVER_STATE_NEW,//新开
    SERVER_STATE_SMOOTH,//流畅
    SERVER_STATE_BUSY,//繁忙
}

//msg类型
public enum ENUM_TowerMsgType
{
	/// <summary>
	/// TOWER is 1 and ARENA is 2, so a zero value matches neither member.
	/// </summary>
	TOWER = 1,
	ARENA,
}

public enum EnemyState
{
    /// <summary>
    /// The values are written out, so a default-initialised EnemyState is INVISIBLE because it is
    /// 0.
    /// </summary>
    INVISIBLE = 0,
    VISIBLE = 1,
    VISIBLE_CAN_FIGHTING = 2,
    VISIBLE_AND_FOUGHT = 3,
};

public enum E_PanelType
{
    eStatic,
    eMove,
};

public enum E_PositionType
{
    eWorld,
    eLocal,
};

public enum E_DropDirection
{
    /// <summary>
    /// The members run clockwise from up, 0 to 3, so (value + 1) % 4 gives the next direction
    /// clockwise, for example eLeft 3 becomes eUP 0.
    /// </summary>
    eUP,
    eRight,
    eDown,
    eLeft,
};

public enum E_GoToWorkType
{
    eNomal,
    eImmediate,
};

public enum E_SpriteStateType
{
    /// <summary>
    /// The values are 0 to 3, and eNomal is the default for a new field.
    /// </summary>
    eNomal,
    ePress,
    eDisable,
    eSelected,
};

public enum E_TimeType
{
    ehh_mm_ss,
    ehh_mm,
    ett_ss_ff,
};

public enum E_PetWindowType
{
    eFeed,
    eWash,
};

public enum E_LoginType
{
    /// <summary>
    /// None is 4, not 0, so a default E_LoginType reads as NomalLogin; any "not logged in" state
    /// must be assigned None explicitly.
    /// </summary>
    NomalLogin,
    FastLogin,
    RegisterLogin,
    BindAccountLogin,
    None,//未登录
};

//财产类型enum
public enum E_PropItemType
{
    /// <summary>
    /// 7, 8, 9 and 11 have no member, so integers in those slots cast to this type have no name;
    /// eItem is 15.
    /// </summary>
    eGold = 1,
    eDiamond = 2,
    eWorker = 3,
    eFood = 4,
    eStamina = 5,
    eTalent = 6,
    eMasterXP = 10,
    ePrestige = 12,
    eCivil = 13,
    eSoul = 14,
    eItem = 15,
};


public enum E_WorkerType
{
    /// <summary>
    /// ePermanent is 0, so a new worker value is permanent unless it is set otherwise.
    /// </summary>
    ePermanent,
    eTemporary,
};
public enum E_WorkerMainState
{
    /// <summary>
    /// Main states are grouped in bands: 0 and 1, then 10, then 20 to 25, then 30. eCreateBuild
    /// here is 25, while E_WorkerSubState.eCreateBuild is 4, so the shared name does not mean a
    /// shared number.
    /// </summary>
    eNoJob,
    eBackHome,
    eEvent = 10,
    eProductStone = 20,
    eProductFood = 21,
    eProductWood = 22,
    eProductOre = 23,
    eTrainPet = 24,
    eCreateBuild = 25,
    eRedBag = 30,
};
public enum E_WorkerSubState
{
    /// <summary>
    /// Sub states run 0 to 9 in order; eWalk is 2 and eRun is 3, one higher than the same names in
    /// E_BaseMoveState.
    /// </summary>
    eNon,
    eSit,
    eWalk,
    eRun,
    eCreateBuild,
    eApllying,
    eApllyed,
    eHavesting,
    eProduct,
    eAdjust,
};
public enum E_BaseMoveState
{
    /// <summary>
    /// eWalk is 1 and eRun is 2, so casting these to E_WorkerSubState gives different states (eSit
    /// and eWalk).
    /// </summary>
    eStay,
    eWalk,
    eRun,
};
public enum E_BaseState
{
    eFree,
    eBusy,
};
public enum E_PetMainState
{
    /// <summary>
    /// eNon is 0 in both pet enums, but eFight is 2 here while eFighting is 3 in E_PetSubState, so
    /// the two do not line up past eTrain and eBackHome.
    /// </summary>
    eNon,
    eTrain,
    eFight,
};
public enum E_PetSubState
{
    eNon,
    eBackHome,
    eTraining,
    eFighting,
};


public enum E_EmailPanelState
{
    /// <summary>
    /// eShowRecive is 0 and eShowWrite is 1.
    /// </summary>
    eShowRecive,
    eShowWrite,
};
public enum E_EmailType
{
    eNomal,
    eGM,
};

public enum E_BuildingFunctionType
{
    /// <summary>
    /// eErrorType is 0 and is the value a default field takes; nothing occupies 1 to 9.
    /// </summary>
    eErrorType,

    /// <summary>
    /// Each following member counts up from 10, so eUpgrade is 11 and eWorldBoss ends at 33.
    /// Inserting a member anywhere in this run shifts every later value.
    /// </summary>
    eSeeDetails = 10,
    eUpgrade,
    eProductFood,
    eProductWood,
    eProductOre,
    eProductStone,
    eProductGold,
    eTrainSoldier,
    eAdvancedSoldier,
    eSacrifice,
    eCaveSearch,
    eItemStrenght,
    eItemWash,
    eItemInherit,
    eItemMosaic,
    eItemMix,
    eFight,
    eEntryShop,
    eCreateBuilding,
    eSeeCivili,
    ePetHatch,
    ePetTrain,
    eEnchat,
    eWorldBoss,
};

public enum E_BuildingID
{
	/// <summary>
	/// 3 and 4 are unused. The numbered 民居 entries sit at 2, 15, 18 and 21, and from the second set
	/// on each is followed by the matching 农田 and 淘金场 one and two higher, for example 15, 16, 17.
	/// </summary>
	eNon = 0,
	图腾 = 1,
	民居1 = 2,
	副本 = 5,
	农田 = 6,
	淘金场 = 7,
	兵营 = 8,
	科技馆 = 9,
	洞穴 = 10,
	驯龙场 = 11,
	铁匠铺 = 12,
	竞技场 = 13,
	集市 = 14,
	民居2 = 15,
	农田2 = 16,
	淘金场2 = 17,
	民居3 = 18,
	农田3 = 19,
	淘金场3 = 20,
	民居4 = 21,
	农田4 = 22,
	淘金场4 = 23,
	/// <summary>
	/// From 101 to 108 these ids equal the E_BuildingType values of the same names. Below 101 they
	/// differ, for example 铁匠铺 is 12 here and 8 there, so a cast between the two enums is only
	/// valid in that upper range.
	/// </summary>
	伐木场 = 101,
	采石场 = 102,
	采矿场 = 103,
	资源场 = 104,
	传送门 = 105,
	元素塔 = 106,
	造物主遗迹 = 107,
    附魔神殿 = 108,
};

public enum E_BuildingType
{
	eNon = 0,
	/// <summary>
	/// 图腾 is listed first but is 100; the values below it are 1 to 10 and 12, with no 11.
	/// </summary>
	图腾 = 100,
	民居 = 1,
	副本 = 12,
	农田 = 2,
	淘金场 = 3,
	兵营 = 4,
	洞穴 = 5,
	驯龙场 = 6,
	铁匠铺 = 8,
	竞技场 = 10,
	集市 = 9,
	科技馆 = 7,
	伐木场 = 101,
	采石场 = 102,
	采矿场 = 103,
	资源场 = 104,
	传送门 = 105,
	元素塔 = 106,
	造物主遗迹 = 107,
    附魔神殿 = 108,
}


public enum E_TaskMsgType
{
    /// <summary>
    /// eError is 0, the only value outside the grouped ranges below.
    /// </summary>
    eError = 0,
    //玩家升级
    eBuildingUpgrade = 1,
    eMasterUpgrade = 2,
    eCiviliUpgrade = 3,
    eRandUpgrade = 4,
    ePetUpgrade = 5,
    eArmUpgrade = 6,
    eArmAdv = 7,

    //pve
    eDuplicateMonster = 10,
    eDuplicateCheckP = 11,
    eDuplicateRaids = 12,
    eTeamDuplicate = 13,

    //神树
    eSmithyStrenth = 20,
    eSmithyMix = 21,
    eSmithyBuild = 22,
    eSmithyRefine = 23,
    eSmithyInherit = 24,
    eSmithyMosaic = 25,

    //物品
    eItemSubmit = 30,
    eItemOwn = 31,
    eItemUse = 32,
    eItemEnlarge = 33,
    eItemEnchant = 34,

    //专长
    ePotentialLearn = 40,
    ePotentialStrength = 41,

    //城镇
    eCityRegion = 51,
    eCityOwnBuilding = 52,
    eCityEvent = 53,
    eCityHavest = 54,
    eCityProduct = 55,
    eCityWorship = 56,
    eCityRole = 57,

    //竞技场
    eArenaFight = 60,
    eArenaChest = 61,

    //战斗      
    eFightBatter = 70,
    eFightFormation = 71,
    eFightSkill = 72,

    //军队战队
    eClanJoin = 80,
    eClanDonate = 81,
    eClanProduct = 82,
}


//统计大类
public enum E_TaskType
{
    /// <summary>
    /// Category codes are multiples of 1000 from 1000 to 9000, while every E_TaskMsgType code stays
    /// below 100.
    /// </summary>
    eUpgradeTask = 1000, //升级
    eCopyTask = 2000,//副本
    eGoodsTask = 3000, //物品
    eSmithyTask = 4000, //神树
    eProficiencyTask =5000, //专长
    eCityTask = 6000, //城镇
    eArenaTask = 7000, //竞技场
    eBattleTask = 8000, //战斗
    eSYSTask = 9000, //系统
};


public enum E_TASK_TYPE_SYSTEM
{
    /// <summary>
    /// Sub types skip 6-10, 15-20, 26-30 and 33-40; the later groups begin at 11, 21, 31 and 41.
    /// </summary>
    TASK_SUB_TYPE_SYSTEM_POINTOR = 1, //占卜
    TASK_SUB_TYPE_SYSTEM_CHALLENGE = 2, //成就挑战
    TASK_SUB_TYPE_SYSTEM_FIGHT = 3, //战斗
    TASK_SUB_TYPE_SYSTEM_BLESS = 4, //祝福
    TASK_SUB_TYPE_SYSTEM_CHEST = 5, //神殿
    TASK_SUB_TYPE_SYSTEM_GETELM = 11,//获得元素
    TASK_SUB_TYPE_SYSTEM_EQUIPELM = 12,//装备元素
    TASK_SUB_TYPE_SYSTEM_FLAG = 13,//战旗
    TASK_SUB_TYPE_SYSTEM_SWALLOW = 14,//元素吞噬
    TASK_SUB_TYPE_SYSTEM_DONATE = 21,//捐赠战队
    TASK_SUB_TYPE_SYSTEM_UPGRADE = 22, //升级战队
    TASK_SUB_TYPE_SYSTEM_CALLBOSS = 23, //召唤BOSS
    TASK_SUB_TYPE_SYSTEM_FITBOSS = 24, //挑战BOSS
    TASK_SUB_TYPE_SYSTEM_TEAMLEVEL = 25,//战队等级

    TASK_SUB_TYPE_SYSTEM_PRODUCT_SPEED = 31, //产能加速
    TASK_SUB_TYPE_SYSTEM_GRADE_SPEED = 32, //升级加速
    TASK_SUB_TYPE_SYSTEM_WORN_EQUIPMENT = 41, //穿戴装备 
}


public enum E_SpeedType
{
    eProduct,
    eUpgrade,
}


public enum E_PropertyID
{
    /// <summary>
    /// The four stats are numbered 0 to 3 in order.
    /// </summary>
    ePower, //力量
    eAgile, //敏捷
    eIntell, //智力
    eSprite, //精神
    /// <summary>
    /// eProperMax is 4, equal to the number of stats above it, so it can size an array indexed by
    /// the others. A stat added before it keeps that true; one added after it does not.
    /// </summary>
    eProperMax,
}

public enum E_AccountPasswordError
{
    /// <summary>
    /// The real codes run 0 to 7, with ePasswordDiffrent at 7.
    /// </summary>
    eNoError, //没有错误,正确的账号密码通过正则表达式验证
    eAccountToShort, //账号长度不足3
    eAccountToLong, //账号长度超过15	
    eAccountFail,//账号(数字+字母)验证失败
    ePasswordToShort, //密码长度不足6
    ePasswordToLong, //密码长度超过15
    ePasswordFail, //密码验证失败
    ePasswordDiffrent, //两次密码不一样, 只有注册时会出现这个错误
    /// <summary>
    /// These four aliases reuse existing values, for example eNormal is 0 like eNoError. A switch
    /// cannot list an alias beside its original, and Enum.ToString on a shared value may return
    /// either name.
    /// </summary>
    eNormal = eNoError,
    eReInputAccountPasswordDifferent = eAccountFail,
    eReInputPasswordNoChinese = ePasswordFail,
    eReInputPasswordDifferent = ePasswordDiffrent,
};

//每日签到奖励不满足条件返回
public enum ENUM_SignRewardFail
{
    /// <summary>
    /// The underlying type is int, so -1 is a valid member here; success is 0 and the failures are
    /// 1 to 3.
    /// </summary>
    ESR_DATA_ERROR = -1,	//数据错误
    ESR_SUCCESS = 0,            //成功
    ESR_NO_SLOT = 1,            //非vip玩家当月签到次数过多
    ESR_RECIEVED = 2,           //今日已领取
    ESR_EXPIRED = 3,            //奖励已过期
};

//战旗等级提升没有成功返回错误类型
public enum ENUM_BattleFlagInitFail
{
    /// <summary>
    /// The numbering starts at 0, so here 0 is an error (EBFI_LEVEL_NOEXIST) rather than success;
    /// EBFI_INFO_ERR is 5.
    /// </summary>
    EBFI_LEVEL_NOEXIST,         //战旗等级不存在
    EBFI_GRID_MAX,              //格子已满
    EBFI_BOX_FULL,              //背包已满
    EBFI_EQUIP_NOEXIST,         //此格子没有装备
    EBFI_ITEM_LACK,             //物品不足
    EBFI_INFO_ERR               //信息错误
    
};


//战旗使用，吞噬，摘取没有成功返回错误类型
public enum ENUM_ElementOperateFail
{

	/// <summary>
	/// Although SUCCESS is declared first, the values run -1, 0, 1 and upward, because DATA_ERROR
	/// is -1 and NO_EXIST restarts at 1.
	/// </summary>
	EEO_SUCCESS = 0,             //成功
	EEO_DATA_ERROR = -1,
	EEO_NO_EXIST = 1, //物品不存在
	/// <summary>
	/// The implicit members after NO_EXIST run 2 to 18, ending at EEO_ELM_TYPE_ERROR = 18, so the
	/// explicit 19 below continues with no gap or overlap.
	/// </summary>
	EEO_ERR_INFO, //信息错误
	EEO_UNUSABLE, //不可用的物品
	EEO_NO_SLOT, //无摆放位置
	EEO_NO_COUNT, //该物品数量不足
	EEO_CANNOT_USE, //该物品不能使用
	EEO_CANNOT_EQUIP, //该物品不能装备
	EEO_MAX_HP, //生命值已满
	EEO_MAX_MP, //精神值已满
	EEO_NO_PRIORITY, //权限不足
	EEO_NO_TYPE, //类型错误
	EEO_NO_INBAG, //不在背包中
	EEO_NO_GOLD, //铜币不足
	EEO_NO_SELL, //出售失败
	EEO_ELM_LEVEL_MAX, //元素已经是最高级
	EEO_ELM_LEVEL_LOW, //元素等级过低
	EEO_ELM_TYPE_CONFLICT, //元素之间类型有冲突不能吞噬
	EEO_ELM_TYPE_ERROR, //元素类型不匹配
	EEO_BATTLE_FLAG_UNEXIST = 19, //战旗等级不存在
	EEO_BATTLE_FLAG_SLOT_ERR=20, //此格子没有装备
	EEO_BATTLE_FLAG_MAX = 21, //格子已满
	EEO_BATTLE_FLAG_NO_ITEM = 22,   //物品不足
	EEO_NOT_FOUND_ELM = 23,            //没有这个元素
	EEO_ELM_RUBBLE=24,            //元素变碎片
	EEO_ELM_LACK_OF_COST=25,        //消耗的物品不足
	EEO_ELM_UNDEFINE_COST=26,       //未知的消耗类型
	EEO_ELM_NO_EAT=27,              //不能吞噬
	EEO_ELM_EAT_CONFLICT=28,        //吞噬冲突
	EEO_ELM_NO_PRIORITY=29	,         //没权限装备
	EEO_NO_ELM_SLOT=30	,         //没元素槽
	EEO_MORE_BAG_FOR_MAGIC_BOX=31,     //魔法盒太多
	EEO_NOT_ACTIVE =32,             //该物品不可用
	EEO_INVALID_USE =33,             //物品不能直接使用
	EEO_USE_NO_EFFECT =34,             //物品使用没有效果

	/// <summary>
	/// 101 and 102 form a separate band, and nothing is defined from 35 to 100.
	/// </summary>
	EEO_DIFF_ID = 101,//服务器和数据库的物品ID不一致
	EEO_DIFF_EXIST = 102, //服务器存在，数据库不存在		
};

//部队条件
public enum ErrorBattleArray
{
    /// <summary>
    /// Codes run 1 to 5, with BATTLEARRAY_ERROR_MAX at 5.
    /// </summary>
    BATTLEARRAY_ERROE_ARMYID = 1,		//兵营和士兵不匹配
    BATTLEARRAY_ERROE_ARMY_CAMP,		//士兵条件不符合
    BATTLEARRAY_ERROE_MASTER,			//大将条件不符合
    BATTLEARRAY_ERROE_SAME,			//部队士兵不可以相同
    BATTLEARRAY_ERROR_MAX,				//数据有误
};

//军队建筑升级错误返回值
public enum ENUM_UpgradeBuildingFail
{
    /// <summary>
    /// 3 and 9 have no member, so casting those integers here gives an unnamed value.
    /// </summary>
    CBF_CIVILI_GRADE_LOW_FAIL = 1,  //角色等级等级大于等于建筑等级
    CBF_MASTER_GRADE_LOW_FAIL = 2,  //大师等级等级大于等于建筑等级
    CBF_WORKER_LACK_FAIL = 4,		//角色空闲工人不足
    CBF_DIAMOD_LACK_FAIL = 5,		//角色钻石余额不足
    CBF_FOOD_LACK_FAIL = 6,		//角色食物余额不足
    CBF_GOLD_LACK_FAIL = 7,		//角色金币余额不足
    CBF_DB_NET_FAIL = 8,            //数据库参数
    CBF_TOP_GRADE_FAIL = 10,		//答题建筑已是顶级
    CBF_UPGRADING_FAIL = 11,		//建筑正在升级
    CBF_PRODUCTING_FAIL = 12,	//正在生产物品
    CBF_EVENTING_FAIL = 13,	//正在触发事件
    CBF_PROP_LACK_FAIL = 14,   //缺触发事件使用物品
    CBF_TOTEM_FAIL = 15,    //当前图腾等级以满
    CBF_MASTER_FAIL = 16,   //没有导师
    CBF_TASK_FAIL = 17, //部分建筑需要任务完成   
    
};

//建筑加速错误返回值
public enum ENUM_UpgradeBuildSpeedUpFail
{
    /// <summary>
    /// Zero here is a failure, UBSF_NO_DIAMOD, and the only other code is 1.
    /// </summary>
    UBSF_NO_DIAMOD = 0,  //没钻石
    UBSF_NO_UPGRADING_BUILD, //无正在升级的建筑
};

//战队捐献错误返回值
public enum ENUM_ClanDonateFail
{
    /// <summary>
    /// CDF_Success is 0 implicitly; the three failures are 1 to 3.
    /// </summary>
    CDF_Success,
    CDF_NotEnoughDiamond,//钻石不足
    CDF_BUILDING_UPGRADING,//建筑正在建造
    CDF_CONTRIBUTION_EXCEED_LIMIT,//功勋值超过上限
};


public enum ENUM_PrizeInfo
{

	/// <summary>
	/// With no explicit numbers, the members keep declaration order from PRIZE_ID 0 to COUNT 7.
	/// </summary>
	PRIZE_ID,	///中奖序号
	USER_ID,	//玩家iD 

	USER_NAME,	//玩家昵称 
	SERVER_NAME,	//玩家所在服务器 

	USER_LEVEL,	//玩家等级 
	PRIZE_DATE,    //中奖日期 

	PRIZE_ITEM,	//中奖物品 
	COUNT,	//数量
};


//英雄池使用钻石返回值
public enum ENUM_HeroPoolDiamondFail
{ 
	/// <summary>
	/// Codes 1 and 2 only; 0 has no name.
	/// </summary>
	EHPDF_NO_POOL = 1,   //英雄水晶不存在
	EHPDF_DIAMOND_LES = 2,   //钻石不足
}


//抽奖错误
public enum ENUM_OpenRewardFail
{
	/// <summary>
	/// Codes 1 to 3, with EORF_BOX_FULL at 3.
	/// </summary>
	EORF_TIMEOUT = 1, //抽奖已过时
	EORF_ALREADY = 2, //已参与
	EORF_BOX_FULL = 3,//背包已满
}


public enum ENUM_TowerPassApplyFail
{
    /// <summary>
    /// Starting at 1 and counting up, the last member, ETPF_BAG_FULL, is 12.
    /// </summary>
    ETPF_INI_DATA_ERROR = 1,
    ETPF_PRE_NO_PASS, //前置关卡未通过
    ETPF_NO_GRADE, //不可挑战
    ETPF_BEGIN_HAS_PASS, //挑战的小关已经通过
    ETPF_NO_SLOTAWARD,   //小关奖励中无要求抽的奖励
    ETPF_CPID_INVALID,   //通过的选串不存在
    ETPF_TREASURE_INVALID, //挑战的宝藏类型错误
    ETPF_USETYPE_INVALID,//挑战的类型错误
    ETPF_CREC_RES_FAIL, //crec为空
    ETPF_HAVE_TREASURE, //已拥有宝藏
    ETPF_PASS_LOSE, //挑战失败
    ETPF_BAG_FULL, //背包已满
}

public enum ENUM_TowerRecodeType
{
    /// <summary>
    /// Five record kinds numbered 1 to 5.
    /// </summary>
    I_OCCUPY_O_SUC = 1,
    I_OCCUPY_O_FAIL = 2,
    O_OCCUPY_I_SUC = 3,
    O_OCCUPY_I_FAIL = 4,
    I_OCCUPY_SUC = 5,
}


public enum ServerStatus
{
    /// <summary>
    /// The names and values match ENUM_ServerState exactly, but the two are distinct types, so
    /// moving a value between them needs an explicit cast.
    /// </summary>
    SERVER_STATE_MAINTAIN = 1,//维护
    SERVER_STATE_HOT,//火爆
    SERVER_STATE_NEW,//新开
    SERVER_STATE_SMOOTH,//流畅
    SERVER_STATE_BUSY,//繁忙
};


//神树建造错误返回值
public enum ENUM_SmithingEquipFail
{
    /// <summary>
    /// -1 and 0 are set explicitly; the rest follow 0, so ESE_NO_GOLD is 1 and ESE_COOLDOWN is 5.
    /// </summary>
    ESE_DATA_ERROR = -1,
    ESE_SUCCESS = 0,        //成功
    ESE_NO_GOLD,            //金币不足
    ESE_NO_DIAMOND,         //钻石不足
    ESE_NO_ITEM,            //物品不足
    ESE_MAX_LEVEL,          //已达最高等级
    ESE_COOLDOWN,			//冷却未完
}

//使用物品错误
public enum ENUM_UseItemFail
{
    /// <summary>
    /// Members from -1 up to 102 carry the same values as the matching EEO_ members of
    /// ENUM_ElementOperateFail, so a cast between the two keeps the meaning in that range.
    /// </summary>
    EUI_DATA_ERROR = -1,
    EUI_SUCCESS = 0,             //成功
    EUI_NO_EXIST, //物品不存在
    EUI_ERR_INFO, //信息错误
    EUI_UNUSABLE, //不可用的物品
    EUI_NO_SLOT, //无摆放位置
    EUI_NO_COUNT, //该物品数量不足
    EUI_CANNOT_USE, //该物品不能使用
    EUI_CANNOT_EQUIP, //该物品不能装备
    EUI_MAX_HP, //生命值已满
    EUI_MAX_MP, //精神值已满
    EUI_NO_PRIORITY, //权限不足
    EUI_NO_TYPE, //类型错误
    EUI_NO_INBAG, //不在背包中
    EUI_NO_GOLD, //铜币不足
    EUI_NO_SELL, //出售失败
    EUI_ELM_LEVEL_MAX, //元素已经是最高级
    EUI_ELM_LEVEL_LOW, //元素等级过低
    EUI_ELM_TYPE_CONFLICT, //元素之间类型有冲突不能吞噬
    EUI_ELM_TYPE_ERROR, //元素类型不匹配
    EUI_BATTLE_FLAG_UNEXIST = 19, //战旗等级不存在
    EUI_BATTLE_FLAG_SLOT_ERR = 20, //此格子没有装备
    EUI_BATTLE_FLAG_MAX = 21, //格子已满
    EUI_BATTLE_FLAG_NO_ITEM = 22,   //物品不足
    EUI_NOT_FOUND_ELM = 23,            //没有这个元素
    EUI_ELM_RUBBLE = 24,            //元素变碎片
    EUI_ELM_LACK_OF_COST = 25,        //消耗的物品不足
    EUI_ELM_UNDEFINE_COST = 26,       //未知的消耗类型
    EUI_ELM_NO_EAT = 27,              //不能吞噬
    EUI_ELM_EAT_CONFLICT = 28,        //吞噬冲突
    EUI_ELM_NO_PRIORITY = 29,         //没权限装备
    EUI_NO_ELM_SLOT = 30,         //没元素槽
    EUI_MORE_BAG_FOR_MAGIC_BOX = 31,     //魔法盒太多
    EUI_NOT_ACTIVE = 32,             //该物品不可用
    EUI_INVALID_USE = 33,             //物品不能直接使用
    EUI_USE_NO_EFFECT = 34,             //物品使用没有效果

    EUI_DIFF_ID = 101,//服务器和数据库的物品ID不一致
    EUI_DIFF_EXIST = 102, //服务器存在，数据库不存在
	/// <summary>
	/// This run continues from EUI_DIFF_EXIST = 102, so UseItemFail_Sucess is 103 and
	/// UseItemFail_VipLevelNotEnough is 112. Success in this run is 103, not the 0 of EUI_SUCCESS.
	/// </summary>
	UseItemFail_Sucess,			// 使用道具成功
	UseItemFail_NotExist,		// 道具不存在
	UseItemFail_NotUse,			// 该道具不允许使用
	UseItemFail_CountNotEnough,	// 数量不够
	UseItemFail_LevelNotEnough,	// 级别不够
	UseItemFail_BagFull,		// 背包空间不够
	UseItemFail_UniqueNum,		// 物品超过唯一上限
	UseItemFail_PlayerQuestInfo,// 玩家副本数据有误
	UseItemFail_Info,			// 物品信息读取错误
	UseItemFail_VipLevelNotEnough,	// VIP等级不足
};

//任务请求错误
public enum ENUM_TaskRequestFail
{
    /// <summary>
    /// Zero here means a full bag, not success; ERU_UNCOMPLETED_TASK is 2.
    /// </summary>
    ERU_BAG_FULL_TASK = 0, //背包已满
    ERU_DIAMOD_LACK_TASK, //钻石不足
    ERU_UNCOMPLETED_TASK, //任务未完成
};



/// <summary>
/// There is no layout attribute, but a C# struct is laid out sequentially by default, so field
/// order still sets the marshalled order.
/// </summary>
public struct G_ActiveEventData
{
    public int iAEID;
    public int iType;
    public int iProperty1;
    public float fProperty2;
}

/// <summary>
/// The four item rewards are separate id and count field pairs, not arrays, so iPropID1 goes with
/// iPropNum1 and so on by suffix.
/// </summary>
public struct G_ActiveEventReward
{
    public int iAEID;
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
}

/// <summary>
/// When marshalled, the byte buffers are fixed at 32, 256, 256 and 32 bytes. In managed code these
/// fields are null until arrays are assigned.
/// </summary>
public struct G_ActiveEventType
{
    public int iType;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDescript;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDescript2;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cPicName;
    public int iVipGrade;
    public int iGradeDown;
    public int iGradeUp;
    public int iSortID;
}

/// <summary>
/// iItemID and iItemNum are both two-element arrays when marshalled, paired by index.
/// </summary>
public struct G_Army
{
    public int iArmyID;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cArmyName;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cDescription;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cResource;
    public int iArmyCampGrade;
    public int iAdvancedGrade;
    public int iAdcancedSoldier;
    public int iGold;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
    public int[] iItemID;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
    public int[] iItemNum;
};

/// <summary>
/// Stats mix int bases with float rates; the field order is the marshalled order, so reordering
/// changes the layout.
/// </summary>
public struct G_ArmyFighting
{
    public int iID;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    public int iType;
    public int iGrade;
    public int iBaseHP;
    public float fHpCeiling;
    public int iBaseMP;
    public int iBasePower;
    public int iBaseAgile;
    public int iBaseIntelligence;
    public int iBaseSprite;
    public int iBaseAttack;
    public int iBaseDefense;
    public float fHitRate;              //命中率
    public float fDodgeRate;            //闪避率
    public float fToughness;            //韧性
    public float fCritRate;             //暴击率
    public int iSkill1;
    public int iSkill2;
    public int iSkill3;
    public int iSkill4;
    public int iXP;
    public int iMoney;
    public float fDmgIncPercent;//伤害提升百分比
    public float fDmgDecPercent;//伤害降低百分比
    public int iRewardID;//掉落奖励id
    public int iRewardRate;//掉落三倍概率
    public int iEffectID;//音效
}

public struct G_ArmyGrade
{
    public int iArmyID;
    public int iArmyGrade;
    public int iGold;
    public int iFood;
    public int iGoods;
    public int iCount;
}

/// <summary>
/// Four resource slots, each a type id with a float amount, paired by the digit suffix.
/// </summary>
public struct G_AttributesReward
{
    public int iID;
    public int iResType1;
    public float fResNum1;
    public int iResType2;
    public float fResNum2;
    public int iResType3;
    public float fResNum3;
    public int iResType4;
    public float fResNum4;
};

public struct G_Barrack
{
    public int iBuildGrade;
    public int iSupplyMax; //补给营的补给上限
}

/// <summary>
/// The int fields and the float fields are set apart by the i and f prefixes of their names.
/// </summary>
public struct G_BattleArray
{
    public int iBattleArrayID;
    public float fHpCeiling;
    public int iStrengthIncrease;//力量提升
    public int iDexterityIncrease;//敏捷提升
    public int iIntelligenceIncrease;//智力提升
    public int iSpiritIncrease;//精神提升
    public float fAimIncrease;//命中率提升
    public float fDodgeIncrease;//闪避率提升
    public float fCriticalHitIncrease;//暴击率提升
    public float fConstitutionIncrease;//体质提升
    public float fDamageIncrease;//伤害提升
    public float fAbsorbDamageIncrease;//格挡概率提升
    public float fHpReply;
    public float fMpReply;
}

/// <summary>
/// Fields are marshalled in declaration order: level, slot count, cost item and count, then a float
/// factor.
/// </summary>
public struct G_BattleFlag
{
    public int iLevel;
    public int nSlot;
    public int iCostItemID;
    public int iCostItemCnt;
    public float fSlotFator;
}

public struct G_BlessUpgrade
{
    public int iBlessID;
    public int iGrade;
    public int iExpend;
    public float fSuccessPer;
    public int iTeamGrade; //需要战队32级
}

/// <summary>
/// Cost is described by a type, an id and a count, and success is a float rate.
/// </summary>
public struct G_BossAct
{
    public int iActType;
    public int iLimit;
    public int iCoolTime;
    public int iConsumeType;
    public int iConsumeID;
    public int iConsumeNum;
    public float fSucRate;
    public int iActNum;
}

/// <summary>
/// fSucRate is a 32-element float array when marshalled, 128 bytes.
/// </summary>
public struct G_BossActEffect
{
    public int iActNum;
    public int iShowID;
    public float iAttack;
    public int iCourage;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
    public float[] fSucRate;
}

/// <summary>
/// Pack = 4 caps field alignment at 4 bytes. iLen and iWiner hold 5 ints each, and MasterInfo and
/// RivalInfo hold 3 CMD_G_MasterInfo entries each, all inline.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
public struct FightingTeamPVP
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
    public int[] iLen;//战斗数据长度
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
    public int[] iWiner;//1:找回了场子
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 3)]
    public CMD_G_MasterInfo[] MasterInfo;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 3)]
    public CMD_G_MasterInfo[] RivalInfo;
}

/// <summary>
/// The first three fields match FightingTeamPVP; the last array holds CMD_G_MonsterInfo entries
/// instead of a second CMD_G_MasterInfo array.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
public struct FightingTeamPVE
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
    public int[] iLen;//战斗数据长度
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
    public int[] iWiner;//1:找回了场子
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 3)]
    public CMD_G_MasterInfo[] MasterInfo;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 3)]
    public CMD_G_MonsterInfo[] MonsterInfo;
}

/// <summary>
/// Codes 1 to 6; 0 has no name.
/// </summary>
public enum ENUM_TopChallenge
{
    TOPCHALLENGE_TIME = 1,
    TOPCHALLENGE_MAX_NUM = 2,
    TOPCHALLENGE_DATA = 3,
    TOPCHANLLENGE_USERID = 4,
    TOPCHALLENGE_DIAMOND = 5,
    TOPCHANLLENGE_PAY = 6,
}

public enum E_VIP_Define
{
    /// <summary>
    /// -1 marks a missing privilege, and the privileges are numbered 1 to 14.
    /// </summary>
    VIP_NOT_THIS_PRI = -1,   //没有此特权
    VIP_PRIVILEGE_BUILD = 1,//建造队列特权
    VIP_PRIVILEGE_ONCE = 2,//一键物品特权
    VIP_PRIVILEGE_DUPLICATE = 3, //cs副本特权
    VIP_PRIVILEGE_ARENA = 4, //竞技场免费挑战特权
    VIP_PRIVILEGE_CHEST = 5, //神殿开启特权
    VIP_PRIVILEGE_STATMINA = 6, //体力恢复特权
    VIP_PRIVILEGE_CLODDOWN = 7, //换副本冷却特权
    VIP_PRIVILEGE_TASK = 8, //完成任务奖励翻倍
    VIP_PRIVILEGE_LOGIN = 9, //登录领取钻石
    VIP_PRIVILEGE_PETFEED = 10, //喂养宠物特权
    VIP_PRIVILEGE_ROLE = 11, //角色属性提升
    VIP_PRIVILEGE_SACRIFICE = 12,//祭天祭祖2次
    VIP_PRIVILEGE_TURNTABLE = 13,//转盘次数增加
    VIP_PRIVILEGE_CONTRIBUTE = 14 //神器捐赠次数增加
};

public enum E_FastLoginState
{
    /// <summary>
    /// eNever is 0, so a default-initialised value means the state was never set.
    /// </summary>
    eNever,//从来没设置过
    eFastLogin,//游客登录
    eBinded,//绑定账户
};

public enum FinalEightFightState
{
    /// <summary>
    /// FAIL is 1 and WIN is 2, so a zero result matches neither.
    /// </summary>
    FAIL = 1,//失败
    WIN = 2,//成功
};

/// <summary>
/// The CMD_G_FightTeamInfo field is embedded inline after the three ints, with alignment capped at
/// 4 bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
public struct FinalEight
{
    public int iPos;//战队位置
    public int iWiner;
    public int iGameServerID;
    public CMD_G_FightTeamInfo FightTeamInfo;
}

/// <summary>
/// Codes 1 to 10, ending at BOSS_ENCOURAGE_LIMIT.
/// </summary>
public enum ENUM_WorldBoss_TYPE
{
	BOSS_ACTIVE_CLOSE = 1, //活动未开启
	BOSS_ENCOURAGE_NO_COOL, //鼓舞冷却不满足
	BOSS_NO_DIAMOD, //钻石不足
	BOSS_NO_PROP, //道具不足
	BOSS_BATTLE_NO_COOL, //战斗冷却不满足
	BOSS_REWARD_INVALID, //奖励无效
	BOSS_HAS_DIE, //已经死亡
	BOSS_BAG_FULL, //包满
	BOSS_INI_ERROR, //传输数据错误
	BOSS_ENCOURAGE_LIMIT, //鼓舞次数限制
}

/// <summary>
/// userInfo is stored inline, so this struct's marshalled size includes the user info's fixed name
/// buffer; iHelpFriend adds 10 UInt32 values, 40 bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
public struct ElemTowerSlotInfo
{
	public ElemTowerUserInfo userInfo;
	public int iLeftTime;
	[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
	public UInt32[] iHelpFriend;//一个位置被十个不同的玩家占领中
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
public struct ElemTowerUserInfo
{
	public UInt32 dwUser;
	/// <summary>
	/// ByValTStr uses the struct's character set, Ansi by default, so the buffer is 32 bytes and
	/// holds at most 31 characters plus the terminating null.
	/// </summary>
	[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 32)]
	public string cNickName;
	public int iGrade;								// 玩家等级
	public int iFightPower;							// 战斗力(暂时没算)
	public int iOccupation;					// 职业
}

/// <summary>
/// There is no access modifier, so this struct is internal to its assembly, unlike the public
/// structs around it.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
struct FightTeamSummonItem
{
    // 玩家ID
    public UInt32 dwUserID;
	// 抽取道具位置
	public int iChestIndex;
    // 抽取道具ID
    public int iItemID;
    // 抽取道具数量
    public int iCount;
};

public enum ENUM_WorshipStatus   //膜拜目前状态
{
	/// <summary>
	/// Values 0 to 2, so WORSHIP_UNCOMPLETE is the default.
	/// </summary>
	WORSHIP_UNCOMPLETE = 0,  //未膜拜
	WORSHIP_COMPLETED,     //已膜拜
	WORSHIP_NONE,          //未开放（客户端用：SacrificeInfo.UnableInit 给未解锁的膜拜，不显示按钮）
};

public enum ENUM_SpotActivityStatus
{
	/// <summary>
	/// eClose is 0, so a default value reads as closed.
	/// </summary>
	eClose,                               // 活动不开启
	eWaiting,                             // 活动等待中
	eOpen,                                // 活动已开启
};

public enum ENUM_TeamDuplicate
{
	/// <summary>
	/// The status and result codes count up from 0 with no gaps, ending at
	/// TEAMDUPLICATE_AUTOMATCH_FALSE = 28.
	/// </summary>
	TEAMDUPLICATE_CREATE_SUC = 0,	// 创建单人房间成功
	TEAMDUPLICATE_CREATE_FAIL,		// 创建房间失败
	TEAMDUPLICATE_CREATE_NOFREE,	// 当前状态不允许创建房间

	TEAMDUPLICATE_ADD_SUC,		// 加入指定房间成功
	TEAMDUPLICATE_ADD_FAIL,		// 加入指定房间失败
	TEAMDUPLICATE_ADD_NOFREE,	// 当前状态不允许加入房间

	TEAMDUPLICATE_STATUS_FREE,	// 状态：自由
	TEAMDUPLICATE_STATUS_READY,	// 状态：准备中
	TEAMDUPLICATE_STATUS_FAIL,	// 状态：战斗失败，全体踢回战队房间，分出队长和队员
	TEAMDUPLICATE_STATUS_SUC,	// 状态：战斗成功，全体踢回战队房间

	TEAMDUPLICATE_FASTADD_SUC,	// 快速加入成功
	TEAMDUPLICATE_FASTADD_FAIL,	// 快速加入失败
	TEAMDUPLICATE_FASTADD_NOFREE,// 当前状态不允许快速加入

	TEAMDUPLICATE_CHANGEPOS_FAIL,	// 交换位置失败
	TEAMDUPLICATE_CHANGEPOS_SUC,	// 交换位置成功

	TEAMDUPLICATE_CHANGEROOM_FAIL,	// 换房失败
	TEAMDUPLICATE_CHANGEROOM_SUC,	// 换房成功
	TEAMDUPLICATE_CHANGEROOM_SCENE,	// 换房时系统选择目的房间

	TEAMDUPLICATE_LEAVE_FAIL,		// 离开战队副本房间失败
	TEAMDUPLICATE_LEAVE_SUC,		// 离开战队副本房间成功

	TEAMDUPLICATE_INVAIT_SUC,		// 邀请好友/战队成员加入房间成功，座位未知
	TEAMDUPLICATE_INVAIT_FAIL,		// 邀请好友/战队成员加入房间失败
	TEAMDUPLICATE_INVAIT_FIREND,	// 邀请好友加入房间失败，好友不在线
	TEAMDUPLICATE_INVAIT_TEAM,		// 邀请战队成员加入房间失败，不在线或已加入另外的房间

	TEAMDUPLICATE_BEGIN_SCENE,		// 开始时，当前状态的出战战队数不符合当前副本房间的副本需求
	TEAMDUPLICATE_BEGIN_STAMINA,	// 开始时，出战战队中存在体力不足者
	TEAMDUPLICATE_BEGIN_STATUS,		// 开始时，出战战队中并非战队成员者

	TEAMDUPLICATE_AUTOMATCH_TRUE,	// 自动匹配满足资格且出战
	TEAMDUPLICATE_AUTOMATCH_FALSE,	// 自动匹配不满足资格,应采用客户端搜索等机制,由玩家选择

	/// <summary>
	/// These size constants share numbers with the codes above: DIFFICULTY is 2 like
	/// TEAMDUPLICATE_CREATE_NOFREE, and SCENENUM and PLAYERCOUNT are both 40. So a switch on this
	/// enum cannot list them as separate cases beside those codes.
	/// </summary>
	TEAMDUPLICATE_DIFFICULTY = 2,	// 战队副本难度有：一星、二星
	TEAMDUPLICATE_SCENENUM = 40,	// 副本房间数
	TEAMDUPLICATE_PLAYERCOUNT = 40,	// 每个副本房间上限玩家数

};
