/*
 * Declares callback delegate signatures and the enums of status and failure codes. Many failure
 * enums share one numbering, with DATA_ERROR=-1, SUCCESS=0 and the reasons counting up from 1.
 * Several others start at 1 and have no success member, a few use 0 for a failure, and one skips a
 * value. Each enum therefore has to be read on its own, not assumed to mean success at zero.
 */
using UnityEngine;
/// <summary>
/// ClickContent and CallBackFun pass their argument as object, so handlers must cast it back, and a
/// value-type argument is boxed.
/// </summary>
public delegate void ClickContent( object iIndex );
public delegate void ClickMark( MarkItem item);

public delegate void CallBackFun( object param);
public delegate void CurveMovementMsg( CurveMovement param);
/// <summary>
/// Values run eNon=0, eMoving=1 and eEnd=2, so a default-initialised field of this type reads as
/// eNon.
/// </summary>
public enum CurveMoveState
{
    eNon,
    eMoving,
    eEnd, 
};

public enum CurveMoveType{
	eLocal,
	eWorld
};


/// <summary>
/// The last argument tells handlers whether a step ended (eStepEnd, 0) or a whole line ended
/// (eLineEnd, 1).
/// </summary>
public delegate void CityMoveEndMsg(int curID ,float  xSpeed , float ySpeed, CityMoveMsgType msgType);

public enum CityMoveMsgType
{
    eStepEnd,
    eLineEnd
};

/// <summary>
/// CreateLost is pinned to 0, and the next two follow as CreateFinish=1 and CreateSameName=2.
/// </summary>
public enum CreateRoleError
{
    　CreateLost=0,
    　CreateFinish,
    　CreateSameName,

};

public delegate void ConnectedCallBack();

/// <summary>
/// Zero is the success code and every other member is negative, so a result can be tested against 0
/// before it is matched to a specific failure.
/// </summary>
public enum ENUM_MI_LOGIN_ERROR
{
    MI_XIAOMI_GAMECENTER_SUCCESS = 0,
    MI_XIAOMI_GAMECENTER_ERROR_LOGINOUT_SUCCESS = -104,
    MI_XIAOMI_GAMECENTER_ERROR_LOGINOUT_FAIL = -103,
    MI_XIAOMI_GAMECENTER_ERROR_ACTION_EXECUTED = -18006,
};

 public enum ENUM_ADMIN
 {
     ADMIN_NULL = 0,
     ADMIN_ONE = 1,
 };




/// <summary>
/// ARMY_TYPE is an enum member, not a const, so code needs (int)ENUM_ARMY.ARMY_TYPE to get the
/// factor 4 as a number.
/// </summary>
public enum ENUM_ARMY
{
	ARMY_TYPE						= 4,//体力消耗与移速的倍数关系
}
public enum CostType{
	Res=1,
	Prop=2	
};
public enum DuplicateState{
	Map=0,
	Enemy
};

/// <summary>
/// Codes run from ERROR_FOOD=1 to ERROR_PASS_SCENE=14 in declaration order. No member has value 0,
/// and adding one in the middle renumbers every later code.
/// </summary>
public enum ENUM_DUPLICATE
{
	ERROR_FOOD = 1,
	ERROR_PPHYSICAL,
	ERROR_GOODS,
	ERROR_CONDITION,
	ERROR_PAYDIAMOD,
	ERROR_NO_NUM,
	ERROR_DATA,
	ERROR_WORLD_GRADE,
	ERROR_SCENE_GRADE,
	ERROR_DIAMOD,
	ERROR_TASK,
	ERROR_DIFFICULTY,
	ERROR_MAX_NUM,
	ERROR_PASS_SCENE,
};
	
public enum ENUM_ActiveRewardFail
{
	/// <summary>
	/// This enum uses the shared -1/0 pattern, with reasons counting up from 1, so EAR_NO_LEVEL is
	/// 3.
	/// </summary>
	EAR_DATA_ERROR = -1,
	EAR_SUCCESS = 0,
	EAR_NO_SLOT,
	EAR_RECIEVED,
	EAR_NO_LEVEL,
};
/// <summary>
/// Unlike its neighbours this enum is internal, so it is visible only inside its own assembly.
/// </summary>
internal enum ENUM_ActiveStatus
{
	ACTIVE_UNCOMPLETE = 0,
	ACTIVE_COMPLETED,
	ACTIVE_RECEVED,
};
public enum ENUM_BuyStatmina
{
	BUYSTATMINA_SUC = 0,
	BUYSTATMINA_NO_NUM,
	BUYSTATMINA_NO_DIAMOD,
};
public enum ENUM_ChargeFail
{
	ECH_DATA_ERROR	= -1,
	ECH_SUCCESS		= 0,
	ECH_TIMEOUT,
};
public enum ENUM_ClearCDFail
{
	ECC_DATA_ERROR = -1,
	ECC_SUCCESS = 0,
	ECC_NO_DIAMOND,
};
public enum ENUM_DragonBallFial
{
	DRAGONBALL_NO_ACCESS = 1,
	DRAGONBALL_CLOSE,
	DRAGONBALL_COMPLETE ,
	DRAGONBALL_NO_RES ,
	DRAGONBALL_NO_BAG ,
	DRAGONBALL_NO_ELM_BAG ,
	DRAGONBALL_SEVERN_FULL,
	DRAGONBALL_RECEIVED,
};

public enum ENUM_ElementFoorOccupyFail
{
	EEFOF_OCCUPY_ALEADY_FAIL=1,
	EEFOF_OCCUPY_FIGHT_FAIL,
	EEFOF_OCCUPY_NO_TOWER_FAIL,
	EEFOF_OCCUPY_NO_FOOR_FAIL,
	EEFOF_OCCUPY_SLOT_FAIL,
	EEFOF_OCCUPY_NO_RES,
	EEFOF_OCCUPY_NO_TIMES_FAIL,
	EEFOF_OCCUPY_RESTYPE_ERR,
};

public enum ENUM_ElementFoorHelpFail
{
	EEFHF_HELP_ALEADY_FAIL	=	1,
	EEFHF_NO_FRIEND_FAIL	,
	EEFHF_FRIEND_NO_SLOT_FAIL,
	EEFHF_HELP_FULL_FAIL,
	EEFHF_HELP_MAX_FAIL,
	EEFHF_HELP_NO_PASS,
	EEFHF_ONCE_A_DAY,
};

public enum ENUM_ElementTower
{
	/// <summary>
	/// Both limits are enum members, so each must be cast to int before it can serve as a count of
	/// 6 or 10.
	/// </summary>
	ELEMENT_TOWER_MAX_POSITION_NUM	= 6,
	ELEMENT_TOWER_MAX_FRIED_HELP_NUM= 10,
};
public enum ENUM_EmbedEquipFail
{
	EEE_DATA_ERROR	= -1,
	EEE_SUCCESS		= 0,
	EEE_NO_SLOT,
	EEE_SAME_GEM,
};

/// <summary>
/// 青铜一级为0，未激活为-1;
/// </summary>
public enum ENUM_EnchantLevel
{
    /// <summary>
    /// The thirty levels after 未激活 run 0..29 in tiers of ten. For any non-negative value v, v / 10
    /// is the matching ENUM_EnchantGrade and v % 10 + 1 is the step within that tier. For example,
    /// 白银三级 is 12, so 12 / 10 = 1 = 白银 and 12 % 10 + 1 = 3.
    /// </summary>
    未激活 = -1,
	青铜一级,
	青铜二级,
	青铜三级,
	青铜四级,
	青铜五级,
	青铜六级,
	青铜七级,
	青铜八级,
	青铜九级,
	青铜十级,
	白银一级,
	白银二级,
	白银三级,
	白银四级,
	白银五级,
	白银六级,
	白银七级,
	白银八级,
	白银九级,
	白银十级,
	黄金一级,
	黄金二级,
	黄金三级,
	黄金四级,
	黄金五级,
	黄金六级,
	黄金七级,
	黄金八级,
	黄金九级,
	黄金十级,
};
public enum ENUM_EnchantGrade
{
	青铜,
	白银,
	黄金,
};
public enum ENUM_EnchantFail
{
	EEN_DATA_ERROR			= -1,
	EEN_SUCCESS				= 0,
	EEN_NO_DIAMOND,	
	EEN_NO_TALENTNUM,		
	EEN_NO_GRADE,		
	EEN_NO_PREV,			
	EEN_NO_NEXT,		
	EEN_NO_GOLD,		
	EEN_NO_ITEM,
	EEN_FAIL,
	EEN_NO_RES,
};
public enum ENUM_EnchantRewardFail
{
	EER_DATA_ERROR	= -1,
	EER_SUCCESS		= 0,
	EER_RECEIVED,
	EER_FAIL	,
};
//1	失败原因：服务器拒绝接入	Integer
//2	失败原因：服务器网络错误	Integer
//3	失败原因：服务器未找到用户数据库	Integer

public enum ENUM_EnterFail
{
	EF_SERVER_REFUSE = 1,
	EF_SERVER_NET_ERROR = 2,
	EF_SERVER_DB_NO_USER = 3,
};

public enum ENUM_EquipSkillFail
{
	EES_DATA_ERROR	= -1,
	EES_SUCCESS		= 0,
	EES_NO_SKILL	,
	EES_NO_NEED		,
	EES_POS_ERROR	,
};
public enum ENUM_EventType
{
	EVENT_PET = 0,
	EVENT_BUILDING,
	EVENT_WORKER,
	EVENT_FIGHT,
	EVENT_TREASURE,
};
// 队伍操作失败原因id
public enum ENUM_FightTeamFail
{
	/// <summary>
	/// Values count up from FT_NO_GRADE=1 with no gaps, so FT_CS_FIGHT is 44. Success codes such as
	/// FT_UP_GRADE_SUC (16) and FT_SUMMON_SUC (25) sit among the failures, so a non-zero value does
	/// not by itself mean failure.
	/// </summary>
	FT_NO_GRADE = 1,	//等级不符
    FT_NO_GOLD,		// NO_GOLD,
    FT_NAME_INVALID,	//名字无效
    FT_HAS_EXIST,		//名称已存在
    FT_NO_FIND,		//没有这样的队伍
    FT_FULL,			//人数已满
    FT_HAVE_FT,		//已经有队伍
    FT_NO_PLAY,		//没有扮演角色
	FT_BOSS_ELITE,		//精英副本BOSS未开启
	FT_ELITE_DUP,		//精英副本报名过了	
    FT_MEMBER_INVALID,    //队员没有对应信息
    FT_NO_FOOD,		//食物不足
    FT_NO_DIAMOND,		//钻石不足
    FT_CANNOT_FIRE,    //不能踢队员
    FT_NO_ITEM,        //没有足够的道具
    FT_UP_GRADE_SUC,  //公会升级成功
    FT_DATA_ERROR,    //数值错误
    FT_NO_NUM,        //没有剩余次数
	FT_NO_BOSS,		//BOSS没开放	
    FT_SCIENCE_UP_GRADE_SUC,   //公会科技升级成功               
    FT_SCIENCE_UP_GRADE_FAIL, //失败
    FT_NO_SCIENCE,             //没有科技
	FT_GRADE_FAIL,			   //科技前置等级不足
	FT_NO_CONTRIB,			   //没有足够贡献

	FT_SUMMON_SUC,             ///召唤角色成功启动
    FT_SUMMON_NO_NUM,          //今日召唤次数已满
    FT_SUMMON_NO_BOSS,         //没有开启Boss战
    FT_SUMMON_NO_FREE,         //没有足够格子
	FT_SUMMON_REWARD,		   //本次召唤奖励领取失败
	FT_SUMMON_REWARD_SUC,	   //本次召唤奖励领取成功
	FT_SUMMON_REWARD_MAX,	   //最终奖励领取成功

	
	FT_SUMMON_HELP_SUC,        //召唤助力成功
	FT_SUMMON_MAX,			 //已经召唤了Boss
	FT_NO_SUMMON,				//还没有召唤

	FT_SUMMON_LEAVE_SUC,      //Boss增益失效成功

	FT_NO_BAG_ROOM,			  //背包空间不足

	FT_NO_SUMMON_NEMBER,      //没有剩余召唤玩家的位置

	FT_SUMMON_WIN ,          //挑战胜利

	FT_SCIENCE_OBJ_OWN,		 //该目标不可以增益

	FT_NO_VIP,				//vip等级不足
	FT_LEAVE_TIME ,          //重复离开公会了

	FT_NO_PASS_BOSS,		//副本boss没有通关

	FT_SCIENCE_MAX,		//科技已经达到最高级

	FT_CS_FIGHT,		//跨服活动中

};

public enum ENUM_ForgeEquipConfirm
{
	EFEC_TEMP_SUCCESS	= 0,//临时装备栏不为空，系统自动放入
	EFEC_CANCLE,			//背包和临时栏都满，并且取消
	EFEC_REPLACE,			//打造新的无法放入背包直接放入临时栏
	EFEC_DELETE,			//直接删除旧的装备
};
public enum ENUM_ForgeEquipFail
{
	EFE_DATA_ERROR	= -1,
	EFE_SUCCESS	= 0,
	EFE_NO_GOLD,
	EFE_NO_DIAMOND,
	EFE_NO_ITEM,
	EFE_CANNOT_FORGE,
};
public enum ENUM_IncBagSlotFail
{
	EIB_DATA_ERROR	= -1,
	EIB_SUCCESS		= 0,
	EIB_NO_DIAMOND,
	EIB_NO_MORE,
};
public enum ENUM_InheritEquipFail
{
	EIE_DATA_ERROR	= -1,
	EIE_SUCCESS		= 0,
	EIE_NO_SRC,
	EIE_NO_DIFF,
};
public enum ENUM_LearnSkillFail
{
	ELS_DATA_ERROR	= -1,
	ELS_SUCCESS		= 0,
	ELS_NO_POINT,
	ELS_NO_GRADE,	//用于检查其他红点不足
	ELS_NO_NEED,	
};

public enum ENUM_NOMAL_VALUE_TYPE
{
	/// <summary>
	/// These numbers differ from ENUM_CLIENT_OBJ_TYPE below, where a resource is 0 and an item is
	/// 3, so a direct cast between the two enums changes the meaning.
	/// </summary>
	VALUE_TYPE_RES = 1,//1 表示资源；非1表示道具选项,扩展字段为唯一值ecxodeid
	VALUE_TYPE_ITEM =2,
};
// for client only, they had to be in internaltable.txt
public enum ENUM_CLIENT_OBJ_TYPE
{
	CLIENT_OBJ_RES = 0,
	CLIENT_OBJ_ITEM  = 3,
};
public enum ENUM_LearnTalentFail
{
	ELT_DATA_ERROR	= -1,
	ELT_SUCCESS		= 0,
	ELT_NO_POINT,
	ELT_NO_PREV_TALENT,
	ELT_NO_MASTER_GRADE,
	ELT_NO_NEED,		
};
	
public enum ENUM_LevelUpgradeFail
{
	LUF_NO_XP = 1,
	LUF_NO_NEXT_UPGRADE
};

public enum ENUM_PunchEquipFail
{
	EPE_DATA_ERROR	= -1,
	EPE_SUCCESS		= 0,
	EPE_NO_GOLD,
	EPE_NO_DIAMOND,		
	EPE_NO_ITEM,
	EPE_MAX_SLOT,		//打孔已经达到最大数目
};

public enum ENUM_RegionUnlockFail
{
	ERU_REGION_UNLOCK = 0,    //成功解锁
	ERU_NO_REGION     = 1,    //不存在
	ERU_NO_LINK_REGION,       //不是直接相连区域
	ERU_MASTER_LEVEL,         //城主等级不符
	ERU_GLOD_LACK,            //金币不足
	ERU_DIAMOD_LACK,          //钻石不足
};
                
public enum ENUM_ResetSkillFail
{
	ERS_DATA_ERROR	= -1,
	/// <summary>
	/// ERS_SUCCESS has no explicit value, so it follows -1 and becomes 0.
	/// </summary>
	ERS_SUCCESS,
	ERS_NO_SKILL,		
};

//领取军衔俸禄失败
public enum ENUM_RankSalaryFail
{
	ERR_DATA_ERROR = -1,	//数据错误（不应该出现的逻辑）
	/// <summary>
	/// As in ENUM_ResetSkillFail, the implicit ERR_SUCCESS follows -1 and is therefore 0.
	/// </summary>
	ERR_SUCCESS,			//成功
	ERR_NO_RANK,			//没有军衔
	ERR_HAS_REQ,			//已领取
};


public enum ENUM_ProductBuildSpeedUpFail
{
	/// <summary>
	/// Here 0 is a failure, PBSUF_NO_DIAMOD, not success, so a zero result cannot be read as
	/// success.
	/// </summary>
	PBSUF_NO_DIAMOD = 0,		//没有足够的钻石
	PBSUF_NO_PRODUCTING_BUILD	= 1,	//没有正在工作的建筑
	PBSUF_CAN_NOT_PRODUCT_BUILD	= 2,
};


public enum ENUM_PVP_CHALLENG_STATUS
{
	STATUS_NULL	= 0,
	STATUS_WIN	= 1,
	STATUS_LOSE	= 2,
};
	
//处理建筑生产等操作的错误码
public enum ENUM_ProductFail
{
	PF_IN_EVENT   =  1,           //中断
	PF_IN_PRODUCT =  2,           //生产中
	PF_IN_NEED_WAIT =  3,         //生产完成后需要服务器反馈
	PF_NO_WORKER    =  4,         //没有入驻的工人
	PF_ERR_PRODUCT_TYPE = 5,      //生产类型错误
	PF_NO_STAMINA =    6,		  //没有体力
	PF_BUILDING_UPGRADE = 7,      //建筑升级中
	PF_BUINGING_EVENT = 8,		 //在战斗中不能进行生产
	PF_BAG_NO_SPACE = 9,         //背包不足
	PE_NO_DIAMOD					= 10,		// 钻石不够
	PE_NO_GOLD						= 11,		// 金币不够

};

public enum ENUM_RaidFail
{
	/// <summary>
	/// RAID_STOP=0 is a stop reason rather than success, and ENUM_RaidSpeed below likewise gives 0
	/// to a failure, RAIDSPEED_DIAMOD.
	/// </summary>
	RAID_STOP   = 0,         //扫荡被终止
	RAID_STAMINA = 1,        //扫荡因为体力不足终止
	RAID_BAG = 2,            //扫荡因为背包不足终止
	RAID_STATUS = 3,         //状态异常
	RAID_TIME = 4,           //扫荡时间未到
	RAID_DATA = 5,           //数据错误
};                       
	
public enum ENUM_RaidSpeed
{	
	RAIDSPEED_DIAMOD = 0,    //扫荡速度错误:钻石不足
	RAIDSPEED_BAG,           //扫荡速度错误:背包不够
	RAIDSPEED_STAMINA,       //扫荡速度错误:体力不足	
};

//元素资源点返回结果
public enum ENUM_RES_SPOT_STATUS
{
	SPOT_IDLE		= 0,	//据点是空闲状态，未产出
	SPOT_PRODUCTING				,	//据点产出状态
	SPOT_FULL						,	//据点满产状态
};
public enum ENUM_RES_SPOT_PRODUCT_LOSE
{
	/// <summary>
	/// Value 1 is skipped: pinning SPOT_PRODUCT_LOSE_USER_NOT_IN_TEAM to 2 makes
	/// SPOT_PRODUCT_LOSE_RES_NOT_FIND 3, and a received 1 matches no member.
	/// </summary>
	SPOT_PRODUCT_LOSE_TEAM					= 0,//该据点不是队伍占领
	SPOT_PRODUCT_LOSE_USER_NOT_IN_TEAM		= 2,//玩家没有加入任何队伍
	SPOT_PRODUCT_LOSE_RES_NOT_FIND					,//据点不存在
};
	
public enum ENUM_RES_SPOT_DEPEND_LOSE
{
	SPOT_DEPEND_LOSE_TEAM	= 0,//你的队伍没有领地权限
	SPOT_DEPEND_LOSE_SPOT			,//这个据点没有队伍占有
	SPOT_DEPEAD_LOSE_USER_DEPEND	,//没有占领权限
	SPOT_DEPEAD_LOSE_TEAMLEADER		,//不是队长
	SPOT_DEPEND_LOSE_USER_IN_TEAM	,//不属于这个队伍	
};
	
public enum ENUM_RES_SPOT_OCCUPY_LOST
{
	OCCUPY_LOST_LEVEL = 0,//等级不符合要求
	OCCUPY_LOST_TEAMLEADER	,//不是队伍长
	OCCUPY_LOST_PROTECTTIME	,//保护时间还没过
	OCCUPY_LOST_FULLLIMIT		,//退回去的元素资源已超过每日限制
	OCCUPY_LOST_RESLESS			,//背包中没有需要的资源
	OCCUPY_LOST_OCCUPY			,//该据点已有队伍占领
	OCCUPY_LOST_GRADE			,//等级
	OCCUPY_LOST_DIAMOD			,
	OCCUPY_LOST_RESTYPE_ERR		,//占领错误的资源类型
};
	
public enum ENUM_RES_SPOT_GIVEUP_FAIL
{
	SPOT_GIVEUP_LOSE_TEAMLEADER = 0,//不是队伍长
	SPOT_GIVEUP_LOSE_NO_TEAM		,//不属于这个队伍
	SPOT_GIVEUP_LOSE_SPOT			,//这个据点没有队伍占有
};
	
public enum ENUM_RES_SPOT_OCCUPY_CHANGE
{
	/// <summary>
	/// Counting starts at 1, so 0 is not a defined reason here.
	/// </summary>
	SPOT_OCCUPY_CHANGE_LOSE_TIMEOUT= 1,//超时
	SPOT_OCCUPY_CHANGE_LOSE_PLAYER,			//有玩家将资源挖走或者占领  
};
	
public enum ENUM_RANKING_LIST_TYPE{
	GRADE=0,
	POWER,           
	RANKING,
	WIN,    
	TEAM,
	FLAG,  
	/// <summary>
	/// MAX equals 6, the number of list types declared before it.
	/// </summary>
	MAX,
};

public enum  ENUM_CS_SEAT_FIGHT_ERROR
{
    SEAT_FIGHT_POS = 1,         //位置错误
    SEAT_FIGHT_SEAT	 ,          //阵法槽错误
    SEAT_FIGHT_CAPTAIN	 ,       //队长不能下阵
    SEAT_FIGHT_DATA		 ,      //数据错误
	SEAT_FIGHT_COOL_TIME,		//冷却时间没到
};

public enum ENUM_CS_SUPPORT_ERROR
{
    SUPPORT_ERROR_RES = 1,      //队伍资源不存在
    SUPPORT_ERROR_DATA,      //数据错误
    SUPPORT_ERROR_NO_NUM,    //已经补助过了
	SUPPORT_ERROR_REWARD,	//还没有领取上次的增益
    SUPPORT_ERROR_TEAM,     //没有队伍
};
public enum  ENUM_CS_REWARD
{
    REWARD_BEG = 1,        //开始领取奖励
    REWARD_DATA,      
};
public enum  ENUM_CS_INSPORE_ERROR
{
    INSPORE_DATA = 1,      //数据错误
    INSPORE_RES,      //队伍资源不存在
    INSPORE_ID,      //扩展ID 不是队伍资源，也不是建筑
    INSPORE_GRADE_MAX,      //已经升级到最高等级 
};
