using UnityEngine;
using System.Collections.Generic;
using System;

using System.IO;
using System.Runtime.InteropServices;
using System.Text;

public class ScriptInfo : MonoBehaviour
{
    public const int CITY_TYPE_TOTEM = 0;
    public const int CITY_TYPE_RESIDENTIAL = 1;
    public const int CITY_TYPE_HUNT = 2;
    public const int CITY_TYPE_PANNING = 3;
    public const int CITY_TYPE_SOLDIER = 4;
    public const int CITY_TYPE_DRAGON = 5;
    public const int CITY_TYPE_TAMEDRAGON = 6;
    public const int CITY_TYPE_SCIENCE = 7;
    public const int CITY_TYPE_BLACKSMITH = 8;
    public const int CITY_TYPE_MARKET = 9;
    public const int CITY_TYPE_ARENA = 10;
    public const int CITY_TYPE_WAREHOUSE = 11;
    public const int CITY_TYPE_DUPLICATE = 12;
    public const int CITY_TYPE_FOREST = 101;
    public const int CITY_TYPE_STONEORE = 102;
    public const int CITY_TYPE_IRONORE = 103;
    public const int CITY_TYPE_PATCAVE = 5;

    public const int CLASS_TYPE_WARRIOR = 1;
    public const int CLASS_TYPE_MAGE = 2;
    public const int CLASS_TYPE_ARCHER = 3;
    public const int CLASS_TYPE_ASSASSIN = 4;

    public const int VALUE_TYPE_GOLD = 1;
    public const int VALUE_TYPE_DIAMOND = 2;
    public const int VALUE_TYPE_WORKER = 3;
    public const int VALUE_TYPE_FOOD = 4;
    public const int VALUE_TYPE_STAMINA = 5;
    public const int VALUE_TYPE_TALENTNUM = 6;
    public const int VALUE_TYPE_MASTERLEVEL = 7;
    public const int VALUE_TYPE_RANKLEVEL = 8;
    public const int VALUE_TYPE_CIVILILEVEL = 9;
    public const int VALUE_TYPE_MASTERXP = 10;
    public const int VALUE_TYPE_RANKXP = 11;
    public const int VALUE_TYPE_CIVILIXP = 12;
    public const int VALUE_TYPE_HEALTH = 13;
    public const int VALUE_TYPE_HPPENCENT = 14;
    public const int VALUE_TYPE_MANA = 15;
    public const int VALUE_TYPE_ATTACK = 16;
    public const int VALUE_TYPE_DEFENCE = 17;
    public const int VALUE_TYPE_STRENTH = 18;
    public const int VALUE_TYPE_AGILITY = 19;
    public const int VALUE_TYPE_INTELLENT = 20;
    public const int VALUE_TYPE_SPIRIT = 21;
    public const int VAULE_TYPE_HITRATE = 22;
    public const int VAULE_TYPE_DODGERATE = 23;
    public const int VAULE_TYPE_CRITRATE = 24;
    public const int VAULE_TYPE_RESILIENT = 25;
    public const int VAULE_TYPE_DMGINCPERCENT = 26;
    public const int VAULE_TYPE_DMGDECPERCENT = 27;
    public const int VAULE_TYPE_MAXSTAMINA = 28;
    public const int VAULE_TYPE_STAMINAINTERVAL = 29;
    public const int VAULE_TYPE_STAMINARESTOR = 30;
    public const int VAULE_TYPE_BUILDSPEEDUP = 31;
    public const int VAULE_TYPE_HOUSEINTERVAL = 32;
    public const int VAULE_TYPE_HOUSESTORE = 33;
    public const int VALUE_TYPE_PRODUCTFACTOR = 34;
    public const int VALUE_TYPE_BATTLEFACTOR = 35;
    public const int VALUE_TYPE_SKILLX1 = 36;
    public const int VALUE_TYPE_SKILLY1 = 37;
    public const int VALUE_TYPE_SKILLX2 = 38;
    public const int VALUE_TYPE_SKILLY2 = 39;
    public const int VALUE_TYPE_HPRECOVER = 41;
    public const int VALUE_TYPE_MPRECOVER = 42;
    public const int VALUE_TYPE_FT_DONATE = 43;
    public const int VALUE_TYPE_FT_RES = 44;
    public const int VALUE_TYPE_FT_ITEM = 45;
    public const int VALUE_TYPE_VIP_UPGRADE = 46;
    public const int VALUE_TYPE_EQUIPPERCENT = 47;
    public const int VALUE_TYPE_BAGSLOTS = 100;
    public const int VALUE_TYPE_ELMSLOTS = 101;
    public const int VALUE_TYPE_RESIDENTIALPRODUCT = 200;
    public const int VAULE_TYPE_FARMSPEEDUP = 201;
    public const int VAULE_TYPE_PANNINGSPEEDUP = 202;
    public const int VALUE_TYPE_FORESTSPEEDUP = 203;
    public const int VALUE_TYPE_STONESPEEDUP = 204;
    public const int VALUE_TYPE_IRONSPPEDUP = 205;
    public const int VALUE_TYPE_CAVESPPEDUP = 206;
    public const int VALUE_TYPE_TAMEDRAGONSPEEDUP = 207;
    public const int VALUE_TYPE_RESIDENTIALBASE = 208;
    public const int VALUE_TYPE_RESFIELDSPEEDUP = 209;
    public const int VALUE_TYPE_MAXEVENTNUM = 301;
    public const int VALUE_TYPE_EVENTNUMONCE = 302;
    public const int VALUE_TYPE_UPDATEEVENTTIME = 400;
    public const int VALUE_TYPE_DATABASERECONNECTTIME = 401;
    public const int VALUE_TYPE_HEARTBEATTIME = 402;
    public const int VALUE_TYPE_BUILDINGUPGRADETIME = 403;
    public const int VALUE_TYPE_BUILDINGPRODUCTTIME = 404;
    public const int VALUE_TYPE_DELETEVALIDATE = 405;
    public const int VALUE_TYPE_HEARTBEATVALUE = 406;
    public const int VALUE_TYPE_GMMESSAGETIME = 500;
    public const int VALUE_TYPE_PVPFIGHTINGCOUNT = 501;
    public const int VALUE_TYPE_PVPPOWER = 502;
    public const int VALUE_TYPE_PVPDEGREEMAX = 503;
    public const int VALUE_TYPE_PVPEVENTTIME = 504;
    public const int VALUE_TYPE_PVPSCENECOUNT = 505;
    public const int VALUE_TYPE_PVPRECEIVE = 506;
    public const int VALUE_TYPE_PVPDEGREEUP = 507;
    public const int VALUE_TYPE_PVPDEGREEUPTIME = 508;
    public const int VALUE_TYPE_PVPARWARD_L = 509;
    public const int VALUE_TYPE_PVPARWARD_H = 510;
    public const int VALUE_TYPE_PVPCHEST = 511;
    public const int VALUE_TYPE_PVPREFRESH = 512;
    public const int VALUE_TYPE_PVPFIGHTING = 513;
    public const int VALUE_TYPE_PVPFIGHTINGMAX = 514;
    public const int VALUE_TYPE_MARKET_REFRESHTIME = 601;
    public const int VALUE_TYPE_MALL_MASTER_LEVEL = 602;
    public const int VALUE_TYPE_BLACK_MASTER_LEVEL = 603;
    public const int VALUE_TYPE_BLACK_TASK = 604;
    public const int VALUE_TYPE_BALCK_REFRESH_DIAMOD = 605;
    public const int VALUE_TYPE_MARKET_NORMAL_CLOCK1 = 610;
    public const int VALUE_TYPE_MARKET_NORMAL_CLOCK2 = 611;
    public const int VALUE_TYPE_MARKET_NORMAL_CLOCK3 = 612;
    public const int VALUE_TYPE_MARKET_NORMAL_CLOCK4 = 613;
    public const int VALUE_TYPE_MARKET_NORMAL_CLOCK5 = 614;
    public const int VALUE_TYPE_MARKET_NORMAL_CLOCK6 = 615;
    public const int VALUE_TYPE_MARKET_NORMAL_CLOCK7 = 616;
    public const int VALUE_TYPE_MARKET_NORMAL_CLOCK8 = 617;
    public const int VALUE_TYPE_MARKET_NORMAL_CLOCK9 = 618;
    public const int VALUE_TYPE_MARKET_NORMAL_CLOCK10 = 619;
    public const int VALUE_TYPE_MARKET_BLACK_CLOCK1 = 620;
    public const int VALUE_TYPE_MARKET_BLACK_CLOCK2 = 621;
    public const int VALUE_TYPE_MARKET_BLACK_CLOCK3 = 622;
    public const int VALUE_TYPE_MARKET_BLACK_CLOCK4 = 623;
    public const int VALUE_TYPE_MARKET_BLACK_CLOCK5 = 624;
    public const int VALUE_TYPE_MARKET_BLACK_CLOCK6 = 625;
    public const int VALUE_TYPE_MARKET_BLACK_CLOCK7 = 626;
    public const int VALUE_TYPE_MARKET_BLACK_CLOCK8 = 627;
    public const int VALUE_TYPE_MARKET_BLACK_CLOCK9 = 628;
    public const int VALUE_TYPE_MARKET_BLACK_CLOCK10 = 629;
    public const int VALUE_TYPE_PET_BORN_GOLD = 701;
    public const int VALUE_TYPE_PET_BORN_DIAMOD = 702;
    public const int VALUE_TYPE_PET_BORN_TIME = 703;
    public const int VALUE_TYPE_PET_TRAIN_TIME = 704;
    public const int VALUE_TYPE_PETSPEEDUP = 705;
    public const int VALUE_TYPE_PET_COUNT_NOMAL = 706;
    public const int VALUE_TYPE_PET_COUNT_VIP = 707;
    public const int VALUE_TYPE_PET_NAME_CARD = 708;
    public const int VALUE_TYPE_PET_STONE_NORMAL = 709;
    public const int VALUE_TYPE_PET_STONE_ADVANCE = 710;
    public const int VALUE_TYPE_PET_FULL_DEGRESS = 711;
    public const int VALUE_TYPE_PET_FULL_TIME = 712;
    public const int VALUE_TYPE_PET_FEED_DIAMOD = 713;
    public const int VALUE_TYPE_PET_FEED_FOOD = 714;
    public const int VALUE_TYPE_WORSHIP_TIME = 715;
    public const int VALUE_TYPE_FIGHTING_ROUND = 801;
    public const int VALUE_TYPE_STATMINA_COST = 802;
    public const int VALUE_TYPE_DUPLICATE_NUM = 803;
    public const int VALUE_TYPE_STATMINA = 804;
    public const int VALUE_TYPE_STATMINA_TIME = 805;
    public const int VALUE_TYPE_DUPLICATE_BASENUM = 806;
    public const int VALUE_TYPE_VIP_TIME = 901;
    public const int VALUE_TYPE_VIP_EXPIRE_TIME = 902;
    public const int VALUE_TYPE_VIP_GIFT_CLOCK = 903;
    public const int VALUE_TYPE_ONLINE_STATISTIC_TIME = 904;
    public const int VALUE_TYPE_FIGHTTEAM_GRADE = 909;
    public const int VALUE_TYPE_FIGHTTEAM_GOLD = 910;
    public const int VALUE_TYPE_ENCHANT_GRADE = 1001;
    public const int VALUE_TYPE_ENCHANT_LEVEL = 1002;
    public const int VALUE_TYPE_PARAM_CLEAR_SMITHING_CD = 1003;
    public const int VALUE_TYPE_SMITHING_COOLDOWN = 1004;
    public const int VALUE_TYPE_ENCHANT_ACTIVE_ITEM = 1008;
    public const int VALUE_TYPE_FORGE_COST_ITEM = 1009;
    public const int VALUE_TYPE_FORGE_GOLD_BASE = 1010;
    public const int VALUE_TYPE_FORGE_GOLD_FACTOR = 1011;
    public const int VALUE_TYPE_FORGE_DIAMOND = 1012;
    public const int VALUE_TYPE_INC_BAG_DIAMOND = 1013;
    public const int VALUE_TYPE_INC_ELM_DIAMOND = 1014;
    public const int VALUE_TYPE_RAIDS_TIME = 1100;
    public const int VALUE_TYPE_RAIDS_SPEED = 1101;
    public const int VALUE_TYPE_TEAMDUPLICATE_FIGHTINGNUM = 1300;
    public const int VALUE_TYPE_TEAMDUPLICATE_REFRESH = 1302;
    public const int VALUE_TYPE_DIAMOND_DONATE_AMOUNT = 1400;
    public const int ITEM_PET_REBORN_STONE_NORMAL = 33001;
    public const int ITEM_PET_REBORN_STONE_ADVANCE = 33002;
    public const int VALUE_TYPE_TEAM_MAX_RES_PRODUCT_TIME = 3001;
    public const int VALUE_TYPE_TEAM_MAX_RES_KEEP_TIME = 3002;
    public const int VALUE_TYPE_TEAM_MAX_RES_WORKER_NUM = 3003;
    public const int VALUE_TYPE_TEAM_MAX_RES_ACCUMULATE_NUM = 3004;
    public const int VALUE_TYPE_TEAM_MEMBER_ELITE_PRODUCT_UP = 3005;
    public const int VALUE_TYPE_TEAM_MEMBER_BOSS_PRODUCT_UP = 3006;
    public const int VALUE_TYPE_TOWER_MAX_HELP_NUM = 3100;
    public const int VALUE_TYPE_TOWER_MAX_BE_HELPED_NUM = 3101;
    public const int VALUE_TYPE_TOWER_MAX_OCCUPY_NUM = 3102;
    public const int VALUE_TYPE_TOWER_GIVEUP_LOSE_RATE_NUM = 3105;
    public const int VALUE_TYPE_TOWER_OCCUPY_LOSE_RATE_NUM = 3106;
    public const int VALUE_TYPE_TOWER_PROTECT_TIME = 3107;
    public const int VALUE_TYPE_TOWER_FOCUSOCCUPY_COST = 3108;
    public const int VALUE_TYPE_ELMPOWER_EXTRA_EXP = 3200;
    public const int VALUE_TYPE_WORLD_BOSS_BUFFER = 4004;
    public const int VALUE_TYPE_WORLD_BOSS_REVIVE = 4005;
    public const int VALUE_TYPE_WORLD_BOSS_DIAMOND_BATTLE = 4006;

    public const int UNIT_TYPE_PLAYER = 0;
    public const int UNIT_TYPE_WARRIOR = 1;
    public const int UNIT_TYPE_MAGE = 2;
    public const int UNIT_TYPE_ARCHER = 3;
    public const int UNIT_TYPE_ASSASSIN = 4;
    public const int UNIT_TYPE_ARRAY_FRONT = 11;
    public const int UNIT_TYPE_ARRAY_MIDDLE = 12;
    public const int UNIT_TYPE_ARRAY_BACK = 13;
    public const int UNIT_TYPE_ARRAY_ALL = 21;
    public const int UNIT_ALL_ARMY = 99;
    public const int UNIT_ALL_UNIT = 999;

    public const int ITEM_TYPE_NONE = 0;
    public const int ITEM_TYPE_DESIGN = 1;
    public const int ITEM_TYPE_BUFF = 2;
    public const int ITEM_TYPE_CHIP = 3;
    public const int ITEM_TYPE_EQUIPMENT = 4;
    public const int ITEM_TYPE_GEM = 5;
    public const int ITEM_TYPE_CHEST = 6;
    public const int ITEM_TYPE_RESOURCE = 7;
    public const int ITEM_TYPE_EGG = 8;
    public const int ITEM_TYPE_ELMMARROW = 9;
    public const int ITEM_TYPE_ELMRUBBLE = 10;
    public const int ITEM_TYPE_ELMESSENCE = 11;
    public const int ITEM_TYPE_ENCHANTITEM = 12;
    public const int ITEM_TYPE_BROADCAST = 13;

    public const int ITEM_SLOT_AUTO = 0;
    public const int ITEM_SLOT_EQUIPMENT = 10;
    public const int ITEM_SLOT_CLOTH = 11;
    public const int ITEM_SLOT_MEDAL = 12;
    public const int ITEM_SLOT_NECK = 13;
    public const int ITEM_SLOT_RING = 14;
    public const int ITEM_SLOT_WEAPON = 15;
    public const int ITEM_SLOT_SHOE = 16;
    public const int ITEM_SLOT_BAG = 100;
    public const int ITEM_SLOT_ELM = 1000;
    public const int ITEM_SLOT_BATTLEFLAG = 65536;

    public const int ENCHANT_ZEUS = 1;
    public const int ENCHANT_POSEIDON = 2;
    public const int ENCHANT_ARES = 3;
    public const int ENCHANT_HARDESS = 4;
    public const int ENCHANT_HERA = 5;
    public const int ENCHANT_ATHENA = 6;

    public const int REWARD_USER_ATTR = 1;
    public const int REWARD_USER_WEALTH = 2;

    public const int ITEM_EFFECT_ENCHANT = 1;
    public const int ITEM_EFFECT_SCIENCE = 2;

    public const int ATTR_HEALTH = 13;
    public const int ATTR_HPPERCENT = 14;
    public const int ATTR_MANA = 15;
    public const int ATTR_ATTACK = 16;
    public const int ATTR_DEFENCE = 17;
    public const int ATTR_STRENGTH = 18;
    public const int ATTR_AGILITY = 19;
    public const int ATTR_INTELLECT = 20;
    public const int ATTR_SPIRIT = 21;
    public const int ATTR_HITRATE = 22;
    public const int ATTR_DODGERATE = 23;
    public const int ATTR_CRITRATE = 24;
    public const int ATTR_RESILIENT = 25;
    public const int ATTR_DMGINCPERCENT = 26;
    public const int ATTR_DMGDECPERCENT = 27;
    public const int ATTR_HPRECOVER = 41;
    public const int ATTR_MPRECOVER = 42;

    public const int BUFF_SLOTS = 8;
    public const int SKILL_COUNTS = 3;
    public const int EQUIP_COUNTS = 6;
    public const int STATUS_TYPES = 2;
    public const int MATERIAL_TYPES = 4;
    public const int ATTR_TYPES = 4;
    public const int GEM_ATTRS = 2;
    public const int CHEST_RES_CNT = 2;
    public const int CHEST_ITEM_CNT = 6;
    public const int ENCHANT_ATTR_CNT = 3;
    public const int ELM_ATTR_CNT = 2;
    public const int TEAM_ATTR_TYPES = 4;
    public const int TEAM_RES_CNT = 4;
    public const int TEAM_ITEM_CNT = 2;
    public const int TASK_PARAMETER_NUM = 4;
    public const int ENCHANT_COUNT = 18;

    public const int ITEM_QUALITY_LEVEL_0 = 0;
    public const int ITEM_QUALITY_LEVEL_1 = 1;
    public const int ITEM_QUALITY_LEVEL_2 = 2;
    public const int ITEM_QUALITY_LEVEL_3 = 3;
    public const int ITEM_QUALITY_LEVEL_4 = 4;
    public const int ITEM_QUALITY_LEVEL_5 = 5;

    public const int EQUIP_FORGE_TYPE_NORMAL = 1;
    public const int EQUIP_FORGE_TYPE_DIAMOND = 2;

    public const int MARKET_NORMAL_TYPE = 1;
    public const int MARKET_MALL_TYPE = 2;
    public const int MARKET_BLACK_TYPE = 3;
    public const int MARKET_BLACK_PAY_TYPE = 4;
    public const int MARKET_PARSONAL_TYPE = 5;

    public const int MARKET_GOODS_OFF_LINE = 0;
    public const int MARKET_GOODS_HOT = 1;
    public const int MARKET_GOODS_NEW = 2;
    public const int MARKET_GOODS_NORMAL = 3;
    public const int MARKET_GOODS_OUT = 4;
    public const int MARKET_GOODS_RECOMMEND = 5;
    public const int MARKET_GOODS_DISCOUNT = 6;

    public const int DAILY_QUEST_SINGIN = 1;
    public const int DAILY_BUILDIND_PRODUCT = 2;
    public const int DAILY_BUILDIND_UPGRADE = 3;
    public const int DAILY_COMPLETE_EVENT = 4;
    public const int DAILY_FINISH_DUNGEON = 5;
    public const int DAILY_ARENA_DUEL = 6;
    public const int DAILY_ARENA_CHEST = 7;
    public const int DAILY_SMITHING_EQUIPMENT = 8;
    public const int DAILY_PET_FEED = 9;
    public const int DAILY_FORGE_EQUIPMENT = 10;
    public const int DAILY_REQ_RANK_SALARY = 99;
    public const int DAILY_BUY_STAMINA = 100;

    public const int ACTIVE_RECHARGE_ADDUP = 1;
    public const int ACTIVE_RECHARGE_ONCE = 2;
    public const int ACTIVE_CONSUME_ADDUP = 3;
    public const int ACTIVE_CONSUME_ONCE = 4;
    public const int ACTIVE_LOGIN_DAYS = 5;
    public const int ACTIVE_MASTER_LEVEL = 6;
    public const int ACTIVE_PET_LEVEL = 7;
    public const int ACTIVE_ARM_LEVEL = 8;
    public const int ACTIVE_PET_GET = 9;
    public const int ACTIVE_ARM_GET = 10;
    public const int ACTIVE_RANK_LEVEL = 11;
    public const int ACTIVE_ARENA_RANKING = 12;
    public const int ACTIVE_GOLD_ADDUP = 13;
    public const int ACTIVE_FOOD_ADDUP = 14;
    public const int ACTIVE_CIVIL_ADDUP = 15;
    public const int ACTIVE_POTENTIAL_GET = 16;
    public const int ACTIVE_DUPLICATE_PASS = 17;
    public const int ACTIVE_MARKET_DISCOUNT = 18;
    public const int ACTIVE_RECHARGE_FIRST = 19;
    public const int ACTIVE_LIMITATION = 20;
    public const int ACTIVE_ONLINE_DUR = 21;
    public const int ACTIVE_TURNTABLE = 22;
    public const int ACTIVE_CDKEY = 23;
    public const int ACTIVE_PHONE_SEFICATION = 24;
    public const int ACTIVE_MARKET_PERSONAL = 25;
    public const int ACTIVE_RES = 26;
    public const int ACTIVE_VIP = 27;
    public const int ACTIVE_SMS_CHARGE = 28;
    public const int ACTIVE_DAILY_SIGNIN = 29;
    public const int ACTIVE_BOSS = 30;
    public const int ACTIVE_YEAR_DINNER = 31;
    public const int ACTIVE_RED_PACKET = 32;
    public const int ACTIVE_KUA_NIAN = 33;
    public const int ACTIVE_FESTIVAL_PACKET = 34;
    public const int ACTIVE_NEW_YEAR = 35;
    public const int ACTIVE_CITY_LIGHT = 37;
    public const int ACTIVE_SERVER_CLAN_PVP = 38;
    public const int ACTIVE_SCPVP_SUPPORT = 39;
    public const int ACTIVE_DRAGON_BALL = 40;
    public const int ACTIVE_51 = 41;
    public const int ACTIVE_TYPE_MAX = 35;

    public const int FT_SCIENCE_BUILD = 1;
    public const int FT_SCIENCE_FIGHTING = 2;

    private static G_BuildingType m_BuildingType;
    private static G_Building m_Building;
    private static G_BuildingUpgrade m_BuildingUpgrade;

	[DllImport("ScriptModule")]
	static extern int G_InitModule([In]byte[] pPath, int pathLen);
	
	[DllImport("ScriptModule")]
	static extern int G_ReadModule();

	[DllImport("ScriptModule")]
	static extern void G_ReleaseModule();

	[DllImport("ScriptModule")]
	static extern int G_GetBuildingTypeData(int iType, ref G_BuildingType pGBT);

	[DllImport("ScriptModule")]
	static extern int G_GetBuildingData(int iBuildID, ref G_Building pGB);
	
	[DllImport("ScriptModule")]
	static extern int G_GetBuildingUpgradeData(int iType, int iGrade, ref G_BuildingUpgrade pBu);
	
	[DllImport("ScriptModule")]
	public static extern int G_GetBuildingUpgradeEffectData(int iType, int iGrade, ref G_BuildingUpgrdeEffect pBUE);

	[DllImport("ScriptModule")]
	static extern int G_GetCivilUpgrade(int iGrade, ref G_CivilUpgrade pGc);

	[DllImport("ScriptModule")]
	static extern int G_GetWarehouse(int iBuildID, ref G_Warehouse pWh);
	
	[DllImport("ScriptModule")]
	static extern int G_GetBarrack(int iBuildID, ref G_Barrack pBarrack);

	[DllImport("ScriptModule")]
	static extern int G_GetSoldierType(int iType, ref G_SoldierType pSoldierType);

	[DllImport("ScriptModule")]
	static extern int G_GetProductTypeByBuildTypeGrade(int iBuildType, int iGrade, ref G_BuildingProduct pHunt);

    [DllImport("ScriptModule")]
    static extern int G_GetProductTypeByProductID(int productID, ref G_BuildingProduct pHunt);

    [DllImport("ScriptModule")]
	static extern int G_GetProductInfo(int ProductID, ref G_BuildingProductInfo pHuntInfo);

	[DllImport("ScriptModule")]
	static extern int G_GetTameDragon(int iBuildID, ref G_TameDragon pTameDragon);

	[DllImport("ScriptModule")]
	static extern int G_GetProductTypeByBuildType(int iBuildTypeID, ref G_BuildTypeProductType  pProductType);

    [DllImport("ScriptModule")]
    static extern int G_GetClassStatus(int iClass, ref G_ClassStatus pGCS);
    

    [DllImport("ScriptModule")]
    static extern int G_GetGradeStatus(int iClassID, int iLevel, ref G_GradeStatus pGWS);
  

    [DllImport("ScriptModule")]
    static extern int G_GetRankStatus(int iLevel, ref G_RankStatus pGRS);
 
    [DllImport("ScriptModule")]
    static extern int G_GetMasterExperience(int iLevel, ref G_MasterExperience pGME);
   
    [DllImport("ScriptModule")]
    static extern int G_GetTalentStatus(int iTalentID, int iTargetID, ref G_TalentStatus pGTS);

    [DllImport("ScriptModule")]
    static extern int G_GetSkillMainData(int iSkillID, ref G_SkillMain pGSM);
       
    [DllImport("ScriptModule")]
    static extern int G_GetSkillAffectData(int iSkillAffectID, ref G_SkillAffect pGSA);

    [DllImport("ScriptModule")]
    static extern int G_GetTalentGroup(int iGroupID, int iTargetID, ref G_TalentGroup pGTG);
    
    [DllImport("ScriptModule")]
    static extern int G_GetTalentList(int iGroupID, ref IntPtr pBuffer, int buffLen);

    [DllImport("ScriptModule")]
    static extern int G_GetTalentGroupList(ref IntPtr pBuffer, int buffLen);
    
    [DllImport("ScriptModule")]
    static extern int G_GetFightingScene(int iWorldSceneID, int iSceneID, int iDifficulty, ref G_FightingScene pFightingScene);

	[DllImport("ScriptModule")]
	static extern int G_GetSceneReward(int iSceneID, int iRewardID, ref G_SceneReward pSceneReward);

    [DllImport("ScriptModule")]
    static extern int G_GetTeamDuplicate(int iSceneID, int iDifficulty, ref G_TeamDuplicate pTeamDuplicate);

    [DllImport("ScriptModule")]
    static extern int G_GetMonsterGroup(int iDuplicateID, int iMonsterContingent, ref G_MonsterGroup pMonsterGroup);

    [DllImport("ScriptModule")]
    static extern int G_GetGoodsGroup(int iGoodsGroupID, ref G_GoodsGroup pGoodsGroup);

    [DllImport("ScriptModule")]
    static extern int G_GetGoodsWeights(int iGoodsGroupID, ref G_GoodsWeights pGoodsWeights);

    [DllImport("ScriptModule")]
    static extern int G_GetGoodsCount(int iGoodsGroupID, ref G_GoodsCount pGoodsCount);

    [DllImport("ScriptModule")]
    static extern int G_GetWorldScene(int iDuplicateID, ref G_WorldScene pWorldScene);

    [DllImport("ScriptModule")]
    static extern int G_GetWorldSceneReward(int iWorldSceneID, int iRewardID, ref G_WorldSceneReward pWorldSceneReward);

    [DllImport("ScriptModule")]
    static extern int G_GetSceneShadeOpen(int iWorldSceneID, ref G_SceneShadeOpen pSceneShadeOpen);

    [DllImport("ScriptModule")]
    static extern int G_GetMonsterTypeData(int iTypeID, ref G_MonsterType pGMT);

    [DllImport("ScriptModule")]
    static extern int G_GetMonsterBaseInfoData(int iMonsterID, ref G_MonsterBaseInfo pGMBI);

    [DllImport("ScriptModule")]
    static extern int G_GetValueRange(int iLevel, ref G_ValueRange pGVR);

    [DllImport("ScriptModule")]
    static extern int G_GetItemBase(int iID, ref G_ItemBase pGIB);

    [DllImport("ScriptModule")]
    static extern int G_GetItemGem(int iID, ref G_ItemGem pGEQ);

    [DllImport("ScriptModule")]
    static extern int G_GetItemDesign(int iID, ref G_ItemDesign pGID);

    [DllImport("ScriptModule")]
    static extern int G_GetEquipment(int iID, ref G_Equipment pGEQ);

    [DllImport("ScriptModule")]
    static extern int G_GetItemBuff(int iID, ref G_ItemBuff pGIB);

    [DllImport("ScriptModule")]
    public static extern int G_GetItemChip(int iID, ref G_ItemChip pGIC);
    
    [DllImport("ScriptModule")]
    public static extern int G_GetItemChest(int iID, ref G_ItemChest pGIC);

    [DllImport("ScriptModule")]
    public static extern int G_GetItemEffect(int iID, ref G_ItemEffect gie);

    [DllImport("ScriptModule")]
    public static extern int G_GetEquipSkill(int iID, int iLevel, ref int iSkill);

    [DllImport("ScriptModule")]
    public static extern int G_GetEquipSkillBySkill(int iSkill, ref G_EquipSkill pes);

    [DllImport("ScriptModule")]
    static extern int G_GetItemList(int iTID, ref IntPtr pBuffer, int buffLen);

    [DllImport("ScriptModule")]
    static extern int G_GetEvent(int eventID, ref G_Event pGE);

    [DllImport("ScriptModule")]
    static extern int G_GetEventAward(int eventID, int awardID, ref G_EventAward pEA);

    [DllImport("ScriptModule")]
    static extern int G_GetPetEvent(int iIndex, ref G_NormalEventProbability pPe);

    [DllImport("ScriptModule")]
    static extern int G_GetPetEventNum();

    [DllImport("ScriptModule")]
    static extern int G_GetWorkerEvent(int iIndex, ref G_NormalEventProbability pWe);

    [DllImport("ScriptModule")]
    static extern int G_GetWorkerEventNum();

    [DllImport("ScriptModule")]
    static extern int G_GetTreasueEvent(int iIndex, ref G_NormalEventProbability pNp);

    [DllImport("ScriptModule")]
    static extern int G_GetTreasureEventNum();

    [DllImport("ScriptModule")]
    static extern int G_GetFightEvent(int iIndex, ref G_FightEventProbablity pNp);

    [DllImport("ScriptModule")]
    static extern int G_GetFightEvntNum();

    [DllImport("ScriptModule")]
    static extern int G_GetEventMonsterGroup(int iMosterGroupID, ref G_MonsterGroup pMonsterGroup);

    [DllImport("ScriptModule")]
    static extern int G_GetBuildingEvent(int iIndex, ref G_BuildingEventProbability pGe);

    [DllImport("ScriptModule")]
    static extern int G_GetBuildingEventNum();

    [DllImport("ScriptModule")]
    static extern int G_GetRegionIDByBuildID(int iBuildID, ref int iRegionID);

    [DllImport("ScriptModule")]
    static extern int G_GetRegionResource(int iRegion, ref G_RegionResource pRegionResource);

	[DllImport("ScriptModule")]
	static extern int G_GetRegionLink(int iRegionID, ref G_RegionList pRegionLink);

    [DllImport("ScriptModule")]
    static extern void G_GetRegionList(ref G_RegionList pRegionList);

    [DllImport("ScriptModule")]
    static extern void G_GetTaskMasterLevel(int iMasterL, ref G_TaskList taskMasterLevel);

    [DllImport("ScriptModule")]
    static extern int G_GetTaskFrontTask(int iTaskID, ref G_TaskList taskList);

    [DllImport("ScriptModule")]
    static extern void G_GetSubTask(int iTaskID, ref G_TaskList taskList);

    [DllImport("ScriptModule")]
    static extern int G_GetSubTaskInfo(int iSubTaskID, ref G_TaskSubTask taskSubTask);

    [DllImport("ScriptModule")]
    static extern int G_GetUpgradeTaskInfo(int iSubTaskID, ref G_TaskUpgrade taskUpgrade);

    [DllImport("ScriptModule")]
    static extern int G_GetDuplicateTaskInfo(int iSubTaskID, ref G_TaskDuplicate taskDuplicate);

    [DllImport("ScriptModule")]
    static extern int G_GetItemTaskInfo(int iSubTaskID, ref G_TaskItem taskItem);

    [DllImport("ScriptModule")]
    static extern int G_GetSmithyTaskInfo(int iSubTaskID, ref G_TaskSmithy taskSmithy);
    
    [DllImport("ScriptModule")]
    static extern int G_GetPotentialTaskInfo(int iSubTaskID, ref G_TaskPotential taskPotential);

    [DllImport("ScriptModule")]
    static extern int G_GetCityTaskInfo(int iSubTaskID, ref G_TaskCity taskCity);

    [DllImport("ScriptModule")]
    static extern int G_GetArenaTaskInfo(int iSubTaskID, ref G_TaskArena taskArena);

    [DllImport("ScriptModule")]
    static extern int G_GetFightTaskInfo(int iSubTaskID, ref G_TaskFight taskFight);

    [DllImport("ScriptModule")]
    static extern int G_GetRewardTaskInfo(int iTaskID, ref G_TaskReward taskReward);

    [DllImport("ScriptModule")]
    static extern int G_GetMainTaskRewardType(int iTaskID, ref int iTaskRewardType);

    [DllImport("ScriptModule")]
    static extern int G_GetTaskInfo(int iTaskID, ref G_TaskRelation taskRelaltion);

    [DllImport("ScriptModule")]
    static extern int G_GetDailyQuestList(ref IntPtr pBuffer, int buffLen);

    [DllImport("ScriptModule")]
    static extern int G_GetDailyQuestData(int iQuestId, ref G_DailyQuest pDQ);

    [DllImport("ScriptModule")]
    static extern int G_GetDailyQuestRewardData(int iLevel, ref G_DailyQuestReward pDQR);

    [DllImport("ScriptModule")]
    static extern int G_GetDailySignInData(int iDate, int iDiamond, ref G_DailySignIn pDSI);

    [DllImport("ScriptModule")]
    static extern int G_GetArmy(int iID, ref G_Army pGA);

    [DllImport("ScriptModule")]
    static extern int G_GetArmyFighting(int iID, int iLevel, ref G_ArmyFighting pAF);

    [DllImport("ScriptModule")]
    static extern int G_GetArmyGrade(int iID, int iLevel, ref G_ArmyGrade pAG);

    [DllImport("ScriptModule")]
    static extern int G_GetArmyList(ref IntPtr pBuffer, int buffLen);

    [DllImport("ScriptModule")]
    static extern int G_GetPetBase(int iPetID, ref G_PetBase pGPB);

    [DllImport("ScriptModule")]
    static extern int G_GetPetType(int iType, ref G_PetType pGPT);

    [DllImport("ScriptModule")]
    static extern int G_GetPetUpgrade(int iGrade, ref G_PetUpgrade pGPU);

    [DllImport("ScriptModule")]
    static extern int G_GetPetSkillOpen(int iOpenID, ref G_PetSkillOpen pGPSO);

    [DllImport("ScriptModule")]
    static extern int G_GetPetEgg(int iEggID, ref G_PetEgg pGPE);

    [DllImport("ScriptModule")]
    static extern int G_GetPetEggGroupe(int iGroupeID, ref G_PetEggGroupe pGPEG);

    [DllImport("ScriptModule")]
    static extern int G_GetPetField(int iTrandID, ref G_PetField pGF);

    [DllImport("ScriptModule")]
    static extern int G_GetPetRare(int iRareID, ref G_PetRare pGR);

    [DllImport("ScriptModule")]
    static extern int G_GetPetFieldNum();

    [DllImport("ScriptModule")]
    static extern int G_GetPetSkillOpenNum();

    [DllImport("ScriptModule")]
    static extern void G_GetPetFieldList(ref G_PetInfoList pPIL);

    [DllImport("ScriptModule")]
    static extern void G_GetPetSkillOpenList(ref G_PetInfoList pPIL);

    [DllImport("ScriptModule")]
    static extern int G_GetPetCave(int iID, int iGrade, ref G_PetCave pGPC);

    [DllImport("ScriptModule")]
    static extern int G_GetPetWash(int iGrade, ref G_PetWash pGPW);

    [DllImport("ScriptModule")]
    static extern void G_GetPetCaveList(ref G_PetInfoList pPCL);

    [DllImport("ScriptModule")]
    static extern int G_GetMarketNormalList(ref IntPtr pBuffer, int bufflen);

    [DllImport("ScriptModule")]
    static extern int G_GetMarketNomalGoods(int iGoodID, ref G_MarketNormalGoods good);

    [DllImport("ScriptModule")]
    static extern int G_GetMarketMallList(ref IntPtr pBuffer, int bufflen);

    [DllImport("ScriptModule")]
    static extern int G_GetMarketMallGoods(int iGoodID, ref G_MarketMallGoods good);

    [DllImport("ScriptModule")]
    public static extern int G_GetMarketPersonal(int iGoodsID, ref G_MarketMallGoods good);

    [DllImport("ScriptModule")]
    static extern int G_GetMarketBlackGoods(int iGoodsID, int iPost, int iGrade, ref G_MarketBlackGoods good);

    [DllImport("ScriptModule")]
    static extern int G_GetMarketBlackPayGoods(int iGoodID, ref G_MarketBlackGoods good);

    [DllImport("ScriptModule")]
    public static extern int G_GetBattleArray(int iBattleArrayID, ref G_BattleArray pBA);

    [DllImport("ScriptModule")]
    static extern int G_GetVipTypeInfo(int iVipType, ref G_VipType vipType);

    [DllImport("ScriptModule")]
    static extern int G_GetVipItemInfo(int iVipItemID, ref G_VipItem vipItem);

    [DllImport("ScriptModule")]
    static extern int G_GetVipPriIDByBuildID(int iBuildID);

    [DllImport("ScriptModule")]
    static extern int G_GetVipPrivilege(int iPriID, ref G_VipPrivilege vipPri);

    [DllImport("ScriptModule")]
    static extern void G_GetVipPriList(int iGrade, ref G_VipPriList vipList);

    [DllImport("ScriptModule")]
    static extern void G_GetVipGrade(ref G_VipGradeList vipList);

    [DllImport("ScriptModule")]
    static extern int G_GetVipRoleAdd(int iPriID, ref G_VipRoleAdd vipRoleAdd);

    [DllImport("ScriptModule")]
    static extern int G_GetChargeList(ref IntPtr pBuffer, int buffLen);

    [DllImport("ScriptModule")]
    public static extern int G_GetChargeData(int iPID, ref G_ChargeData chargeData);

    [DllImport("ScriptModule")]
    public static extern int G_GetActiveEvent(int iAEID, ref G_ActiveEventData aed);

    [DllImport("ScriptModule")]
    public static extern int G_GetActiveEventReward(int iAEID, ref G_ActiveEventReward aer);    

    [DllImport("ScriptModule")]
    public static extern int G_GetActiveEventType(int iType, ref G_ActiveEventType aet);

    [DllImport("ScriptModule")]
    public static extern int G_GetTurntableBase(int iType, ref G_TurntableBase ttb);

    [DllImport("ScriptModule")]
    public static extern int G_GetTurntableRelation(int iTableID, ref G_TurntableRelation ttr);

    [DllImport("ScriptModule")]
    public static extern void G_GetTurntableRelationList(ref G_TurntableRelation pttrList, int iType);

    [DllImport("ScriptModule")]
    public static extern int G_GetTurntableReward(int iTableItem, ref G_TurntableReward ttr);

    [DllImport("ScriptModule")]
    public static extern int G_GetDragonBall(int iDBID, ref G_DragonBall gdb);

    [DllImport("ScriptModule")]
    public static extern int G_GetWorshipType(int iType, ref G_WorshipType wt);

    [DllImport("ScriptModule")]
    public static extern int G_GetWorshipReward(int iType, int iGrade, ref G_WorshipReward wr);

    [DllImport("ScriptModule")]
    public static extern int G_CheckItemForWorship(int iItemID, int iType);

    [DllImport("ScriptModule")]
    public static extern int G_GetResourceArea(int iAreaID, ref G_ResourceArea ra);

    [DllImport("ScriptModule")]
    public static extern int G_GetResourceScene(int iSceneID, ref G_ResourceScene rs);

    [DllImport("ScriptModule")]
    public static extern int G_GetResourceSpot(int iSceneID, int iSpotID, ref G_ResourceSpot rs);

    [DllImport("ScriptModule")]
    public static extern int G_HasResourceSpot(int iSceneID, int iSpotID);

    [DllImport("ScriptModule")]
    public static extern int G_HasResourceSpotKey(long key);

    [DllImport("ScriptModule")]
    public static extern int G_GetResourceQuality(int iQuality, ref G_ResourceQuality rq);

    [DllImport("ScriptModule")]
    public static extern int G_GetResoureAreaIDList(ref IntPtr pBuffer, int bufflen);

    [DllImport("ScriptModule")]
    public static extern int G_GetResoureSceneIDList(int iAreaID, ref IntPtr pBuffer, int bufflen);

    [DllImport("ScriptModule")]
    public static extern int G_GetResoureSpotIDList(int iSceneID, ref IntPtr pBuffer, int bufflen);

    [DllImport("ScriptModule")]
    public static extern int G_GetFunctionOpen(int iIndex, ref G_FunctionOpen fo);

    [DllImport("ScriptModule")]
    public static extern int G_GetTowerArea(int iAreaID, ref G_TowerArea pTA);

    [DllImport("ScriptModule")]
    public static extern int G_GetTowerCheckPoint(int iCPID, ref G_TowerCheckPoint pTC);

    [DllImport("ScriptModule")]
    public static extern int G_GetTowerTeamReward(int iRewardID, int iNum, ref G_TowerTeamReward pTTR);

    [DllImport("ScriptModule")]
    public static extern int G_GetTowerProductReward(int iProductID, int iSlotID, ref G_TowerProductReward pTPR);

    [DllImport("ScriptModule")]
    public static extern int G_GetTowerHelpReward(int iHelpID, int iSlotID, ref G_TowerHelpReward pTPR);

    [DllImport("ScriptModule")]
    public static extern int G_GetTowerTreasureGroup(int iGroupID, ref G_TowerTreasureGroup pTTG);

    [DllImport("ScriptModule")]
    public static extern int G_GetTowerTreasureBase(int iTreasureID, ref G_TowerTreasureBase pTTB);

    [DllImport("ScriptModule")]
    public static extern void G_GetTowerAreaList(ref G_TowerAreaList pTAL);

    [DllImport("ScriptModule")]
    public static extern void G_GetTowerCheckPointList(int iAreaID, ref G_TowerCheckPointList pTCPL);

    [DllImport("ScriptModule")]
    public static extern int G_GetAttributesReward(int iCPID, ref G_AttributesReward pTWR);

    [DllImport("ScriptModule")]
    public static extern int G_GetBossBase(int iAEID, ref G_BossBase pBossBase);

    [DllImport("ScriptModule")]
    public static extern int G_GetBossAEIDList(ref IntPtr pAEIDList, int bufflen);

    [DllImport("ScriptModule")]
    public static extern float G_GetBossSkillRule(int iSkillID, int iTargetID);

    [DllImport("ScriptModule")]
    public static extern int G_GetBossGradeRule(int iGradeRuleID, int iTime);

    [DllImport("ScriptModule")]
    public static extern int G_GetBossReward(int iType, int iTop, ref G_BossReward pBossReward);

    [DllImport("ScriptModule")]
    public static extern int G_GetBossAct(int iActType, ref G_BossAct pBossAct);

    [DllImport("ScriptModule")]
    public static extern int G_GetBossActEffect(int iActNum, ref G_BossActEffect pBAE);

    [DllImport("ScriptModule")]
    public static extern int G_GetBossActMax(ref int iActMaxNum, ref int iCourageMax);

    [DllImport("ScriptModule")]
    public static extern int G_GetCSFightBet(int iRound, int iIndex, ref G_CSFightBet pCSFightBet);

    [DllImport("ScriptModule")]
    public static extern int G_GetCSFinalEightReward(int iRound, int iWin, ref G_CSFinalEightReward pCSFinalEightReward);

    [DllImport("ScriptModule")]
    public static extern int G_GetCSFightInspire(int iInspireID, int iGrade, ref G_CSFightInspire pCSFightInspire);

    [DllImport("ScriptModule")]
    public static extern int G_GetCSFightBetList(int iRound, ref IntPtr pCSFightBetList, int buffLen);

    [DllImport("ScriptModule")]
    public static extern int G_GetCSActivityInfo(int iActiveID, ref G_CSActivityInfo pCSActivityInfo);

    [DllImport("ScriptModule")]
    public static extern int G_GetCSActivityList(ref IntPtr pActiveID, int buffLen);

    static bool m_bInit = false;
    bool m_bOwner = false;
    public static bool bInit
    {
        get{ return m_bInit; }
    }

	void Awake ()
	{
        if (!m_bInit) { m_bInit = true; m_bOwner = true; }
        else return;
        print("script started");

        string szPath = Application.persistentDataPath;
        OrganizeConfig("ini", Path.Combine(szPath, "config"));
        OrganizeConfig("Story", Path.Combine(szPath, "story"));
        OrganizeConfig("Localize", Path.Combine(szPath, "localize"));

        string path = Path.Combine(szPath, "config/");

		if (G_InitModule(System.Text.Encoding.ASCII.GetBytes(path), path.Length) != 1)
		{
			Debug.LogError("G_InitModule");
		}

        int r = G_ReadModule();
		if (r != 1)
		{
            print(path + ":" + r);
			Debug.LogError("G_ReadModule");
		}

#if !FULLSERVER
        UILabelEx.Localize("chinese");
#endif
        StructTool.InitStructMapFunc();
	}

    private void OrganizeConfig(string szConfigName, string szConfigPath)
    {
        if (!Directory.Exists(szConfigPath))
        {
            Directory.CreateDirectory(szConfigPath);
            UnityEngine.Object[] texts = Resources.LoadAll(szConfigName);
            foreach (TextAsset item in texts)
            {
                File.WriteAllBytes(Path.Combine(szConfigPath,item.name) + ".bytes", item.bytes);
            }
        }
    }

	public static void GetBuildingTypeData(int iType, ref G_BuildingType pGBT)
	{
		G_GetBuildingTypeData(iType, ref pGBT);
	}

	public static void GetBuildingData(int iBuildID, ref G_Building pGB)
	{
		G_GetBuildingData(iBuildID, ref pGB);
	}
	
	public static void GetBuildingUpgradeData(int iType, int iGrade, ref G_BuildingUpgrade pBu)
	{
		G_GetBuildingUpgradeData(iType, iGrade, ref pBu);
	}
	
	public static void GetCiviliUpgrade(int iLevel, ref G_CivilUpgrade pCU)
	{
		G_GetCivilUpgrade(iLevel, ref pCU);
	}

	public static void GetWarehouse(int iBuildID, ref G_Warehouse pWh)
	{
		G_GetWarehouse(iBuildID, ref pWh);
	}

	public static void GetBarrack(int iBuildID, ref G_Barrack pBarrack)
	{
		G_GetBarrack(iBuildID, ref pBarrack);
	}

	public static void GetSoldierType(int iType, ref G_SoldierType pSoldierType)
	{
		G_GetSoldierType(iType, ref pSoldierType);
	}

	public static void GetProductTypeByBuildTypeGrade(int iBuildType, int iGrade, ref G_BuildingProduct pHunt)
	{
		G_GetProductTypeByBuildTypeGrade(iBuildType, iGrade, ref pHunt);
	}

	public static void GetProductTypeByProductID(int productID, ref G_BuildingProduct pHunt)
	{
		G_GetProductTypeByProductID(productID, ref pHunt);
	}
	
	public static void GetProductInfo(int ProductID, ref G_BuildingProductInfo pHuntInfo)
	{
		G_GetProductInfo(ProductID, ref pHuntInfo);
	}
	
	public static void GetTameDragon(int iBuildID, ref G_TameDragon pTameDragon)
	{
		G_GetTameDragon(iBuildID, ref pTameDragon);
	}

	public static int GetProductTypeByBuildType(int iBuildTypeID, ref G_BuildTypeProductType pProductType)
	{
		return G_GetProductTypeByBuildType(iBuildTypeID, ref pProductType);
	}

	public static bool GetValueRange(int iLevel, ref G_ValueRange pGVR)
	{
		return 1 == G_GetValueRange( iLevel, ref pGVR);
	}
    public static bool GetClassStatus(int iClass, ref G_ClassStatus pGCS)
    {
        return 1 == G_GetClassStatus(iClass, ref pGCS);
    }
    public static bool GetGradeStatus(int iClassID, int iLevel, ref G_GradeStatus pGWS)
    {
        return 1 == G_GetGradeStatus(iClassID, iLevel, ref pGWS);
    }
    public static bool GetRankStatus(int iLevel, ref G_RankStatus pGRS)
    {
        return 0 != G_GetRankStatus(iLevel, ref pGRS);
    }

    public static bool GetMasterExperience(int iLevel, ref G_MasterExperience pGME)
    {
        return 0 != G_GetMasterExperience(iLevel, ref pGME);
    }

    public static int GetTalentStatus(int iTalentID, List<G_TalentStatus> pGTS)
    {
        int[] iTargetIDList = { 0, 1, 2, 3, 4, 11, 12, 13, 21 }; 
        G_TalentStatus gts;
        int size = 0;
        foreach (int iTmpTargetID in iTargetIDList)
        {
            gts = new G_TalentStatus();
            if (G_GetTalentStatus(iTalentID, iTmpTargetID, ref gts) == 1)
            {
                pGTS.Add(gts);
                size++;
            }
        }

        return size;
    }

    public static int GetSkillMain(int iSkillID, ref G_SkillMain pGSM)
    {
        return G_GetSkillMainData(iSkillID, ref pGSM);
    }

    public static int GetSkillAffectData(int iSkillAffectID, ref G_SkillAffect pGSA)
    {
        return G_GetSkillAffectData(iSkillAffectID, ref pGSA);
    }

	public static int GetFightingScene(int iWorldSceneID, int iSceneID, int iDifficulty, ref G_FightingScene pFightingScene)
    {
        return G_GetFightingScene( iWorldSceneID, iSceneID, iDifficulty + 1, ref pFightingScene);
    }

	public static int GetWorldSceneReward(int iWorldSceneID, int iRewardID, ref G_WorldSceneReward pWorldSceneReward)
	{
		return G_GetWorldSceneReward(iWorldSceneID, iRewardID, ref pWorldSceneReward);
	}

	public static int GetSceneShadeOpen(int iWorldSceneID, ref G_SceneShadeOpen pSceneShadeOpen)
	{
		return G_GetSceneShadeOpen(iWorldSceneID, ref pSceneShadeOpen);
	}

	public static int GetSceneReward(int iSceneID, int iRewardID, ref G_SceneReward pSceneReward)
	{
		return G_GetSceneReward(iSceneID + 1, iRewardID, ref pSceneReward);
	}

    public static int GetTeamDuplicate(int iSceneID, int iDifficulty, ref G_TeamDuplicate pTeamDuplicate)
    {
        return G_GetTeamDuplicate(iSceneID, iDifficulty, ref pTeamDuplicate);
    }

    public static int GetMonsterGroup(int iDuplicateID, int iMonsterContingent, ref G_MonsterGroup pMonsterGroup)
    {
        return G_GetMonsterGroup(iDuplicateID, iMonsterContingent, ref pMonsterGroup);
    }

    public static int GetGoodsGroup(int iGoodsGroupID, ref G_GoodsGroup pGoodsGroup)
    {
        return G_GetGoodsGroup(iGoodsGroupID, ref pGoodsGroup);
    }

    public static int GetGoodsWeights(int iGoodsGroupID, ref G_GoodsWeights pGoodsWeights)
    {
        return G_GetGoodsWeights(iGoodsGroupID, ref pGoodsWeights);
    }

    public static int GetGoodsCount(int iGoodsGroupID, ref G_GoodsCount pGoodsCount)
    {
        return G_GetGoodsCount(iGoodsGroupID, ref pGoodsCount);
    }

	public static int GetWorldScene(int iDuplicateID, ref G_WorldScene pWorldScene)
    {
		return G_GetWorldScene(iDuplicateID, ref pWorldScene);
    }

    public static int GetMonsterTypeData(int iTypeID, ref G_MonsterType pGMT)
    {
        return G_GetMonsterTypeData(iTypeID, ref pGMT);
    }

    public static int GetMonsterBaseInfoData(int iMonsterID, ref G_MonsterBaseInfo pGMBI)
    {
        return G_GetMonsterBaseInfoData(iMonsterID, ref pGMBI);
    }

    public static int GetMonsterGroupBossInfo(int iGroupID, ref G_MonsterBaseInfo pGMBI)
    {
        G_MonsterGroup monsterGroup = new G_MonsterGroup();
        if (GetMonsterGroup(1, iGroupID, ref monsterGroup) > 0)
        {
            int iGrade = 0;
            List<int> monsterList = new List<int>() { monsterGroup.iBeforeMoster1,monsterGroup.iBeforeMoster2,monsterGroup.iMediumMoster,monsterGroup.iAfterMoster1,monsterGroup.iAfterMoster2 };
            G_MonsterBaseInfo tmpBaseInfo = new G_MonsterBaseInfo();
            foreach (int item in monsterList)
            {
                if (GetMonsterBaseInfoData(item,ref tmpBaseInfo) > 0)
                {
                    if (iGrade < tmpBaseInfo.iGrade)
                    {
                        iGrade = tmpBaseInfo.iGrade;
                        pGMBI = tmpBaseInfo;
                    }
                }
            }

            return 1;
        }

        return 0;
    }

    public static bool GetItemBase(int iItemID, ref G_ItemBase pGIB)
    {
        return 0 != G_GetItemBase(iItemID, ref pGIB);
    }

    public static bool GetItemGem(int iItemID, ref G_ItemGem pGIG)
    {
        return 0 != G_GetItemGem(iItemID, ref pGIG);
    }

    public static bool GetItemDesign(int iItemID, ref G_ItemDesign pGIG)
    {
        return 0 != G_GetItemDesign(iItemID, ref pGIG);
    }

    public static bool GetEquipment(int iItemID, ref G_Equipment pGEQ)
    {
        return 0 != G_GetEquipment(iItemID, ref pGEQ);
    }

    public static int GetEvent(int eventID, ref G_Event pGE)
    {
        return G_GetEvent(eventID, ref pGE);
    }

    public static int GetEventAward(int eventID, int awardID, ref G_EventAward pEA)
    {
        return G_GetEventAward(eventID, awardID, ref pEA);
    }

    public static int GetPetEvent(int iIndex, ref G_NormalEventProbability pPe)
    {
        return G_GetPetEvent(iIndex, ref pPe);
    }

    public static int GetPetEventNum()
    {
        return G_GetPetEventNum();
    }

    public static int GetWorkerEvent(int iIndex, ref G_NormalEventProbability pWe)
    {
        return G_GetWorkerEvent(iIndex, ref pWe);
    }

    public static int GetWorkerEventNum()
    {
        return G_GetWorkerEventNum();
    }

    public static int GetTreasueEvent(int iIndex, ref G_NormalEventProbability pNp)
    {
        return G_GetTreasueEvent(iIndex, ref pNp);
    }

    public static int GetTreasureEventNum()
    {
        return G_GetTreasureEventNum();
    }

    public static int GetFightEvent(int iIndex, ref G_FightEventProbablity pNp)
    {
        return G_GetFightEvent(iIndex, ref pNp);
    }

    public static int GetFightEvntNum()
    {
        return G_GetFightEvntNum();
    }

    public static int GetEventMonsterGroup(int iMosterGroupID, ref G_MonsterGroup pMonsterGroup)
    {
        return G_GetEventMonsterGroup(iMosterGroupID, ref pMonsterGroup);
    }

    public static int GetBuildingEvent(int iIndex, ref G_BuildingEventProbability pGe)
    {
        return G_GetBuildingEvent(iIndex, ref pGe);
    }

    public static int GetBuildingEventNum()
    {
        return G_GetBuildingEventNum();
    }

    public static bool GetItemBuff(int iItemID, ref G_ItemBuff pGIB)
    {
        return 0 != G_GetItemBuff(iItemID, ref pGIB);
    }

    public static int GetRegionIDByBuildID(int iBuildID, ref int iRegionID)
    {
        return G_GetRegionIDByBuildID(iBuildID, ref iRegionID);
    }

	public static int GetRegionResource(int iRegion, ref G_RegionResource pRegionResource)
	{
        return G_GetRegionResource(iRegion, ref pRegionResource);
	}

	public static int GetRegionLink(int iRegionID, ref G_RegionList pRegionLink)
	{
		return G_GetRegionLink(iRegionID, ref pRegionLink);
	}

    public static void GetRegionList(ref G_RegionList pRegionList)
    {
        G_GetRegionList(ref pRegionList);
    }

    public static bool GetArmyBase(int iID,ref G_Army pGA)
    {
        return 0 != G_GetArmy(iID, ref pGA);
    }

    public static bool GetArmyBattle(int iID, int iLevel, ref G_ArmyFighting pAF)
    {
        return 0 != G_GetArmyFighting(iID, iLevel, ref pAF);
    }

    public static bool GetArmyGrade(int iID, int iLevel, ref G_ArmyGrade pAG)
    {
        return 0 != G_GetArmyGrade(iID, iLevel, ref pAG);
    }

    public static int GetArmyList(ref int[] armys)
    {
        IntPtr iPtr = Marshal.AllocHGlobal(armys.Length*sizeof(Int32));
        int sizeOfInt = Marshal.SizeOf(typeof(int));
        int size = 0;

        try
        {
            size = G_GetArmyList(ref iPtr, armys.Length*sizeOfInt);
            Marshal.Copy(iPtr, armys, 0, armys.Length);
        }
        finally
        {
            Marshal.FreeHGlobal(iPtr);
        }

        return size;
    }

    public static void GetTaskMasterLevel(int iMasterL, ref G_TaskList taskMasterLevel)
    {
        G_GetTaskMasterLevel(iMasterL, ref taskMasterLevel);
    }

    public static int GetTaskFrontTask(int iTaskID, ref G_TaskList taskList)
    {
        return G_GetTaskFrontTask(iTaskID, ref taskList);
    }

    public static void GetSubTask(int iTaskID, ref G_TaskList taskList)
    {
        G_GetSubTask(iTaskID, ref taskList);
    }

    public static int GetSubTaskInfo(int iSubTaskID, ref G_TaskSubTask taskSubTask)
    {
        return G_GetSubTaskInfo(iSubTaskID, ref taskSubTask);
    }

    public static int GetUpgradeTaskInfo(int iSubTaskID, ref G_TaskUpgrade taskUpgrade)
    {
        return G_GetUpgradeTaskInfo(iSubTaskID, ref taskUpgrade);
    }

    public static int GetDuplicateTaskInfo(int iSubTaskID, ref G_TaskDuplicate taskDuplicate)
    {
        return G_GetDuplicateTaskInfo(iSubTaskID, ref taskDuplicate);
    }

    public static int GetItemTaskInfo(int iSubTaskID, ref G_TaskItem taskItem)
    {
        return G_GetItemTaskInfo(iSubTaskID, ref taskItem);
    }

    public static int GetSmithyTaskInfo(int iSubTaskID, ref G_TaskSmithy taskSmithy)
    {
        return G_GetSmithyTaskInfo(iSubTaskID, ref taskSmithy);
    }

    public static int GetPotentialTaskInfo(int iSubTaskID, ref G_TaskPotential taskPotential)
    {
        return G_GetPotentialTaskInfo(iSubTaskID, ref taskPotential);
    }

    public static int GetCityTaskInfo(int iSubTaskID, ref G_TaskCity taskCity)
    {
        return G_GetCityTaskInfo(iSubTaskID, ref taskCity);
    }

    public static int GetArenaTaskInfo(int iSubTaskID, ref G_TaskArena taskArena)
    {
        return G_GetArenaTaskInfo(iSubTaskID, ref taskArena);
    }

    public static int GetFightTaskInfo(int iSubTaskID, ref G_TaskFight taskFight)
    {
        return G_GetFightTaskInfo(iSubTaskID, ref taskFight);
    }

    public static int GetRewardTaskInfo(int iTaskID, ref G_TaskReward taskReward)
    {
       return G_GetRewardTaskInfo(iTaskID, ref taskReward);
    }

    public static int GetMainTaskRewardType(int iTaskID, ref int iTaskRewardType)
    {
        return G_GetMainTaskRewardType(iTaskID, ref iTaskRewardType);
    }

    public static int GetTaskInfo(int iTaskID, ref G_TaskRelation taskRelaltion)
    {
        return G_GetTaskInfo(iTaskID, ref taskRelaltion);
    }

    public static int GetDailyQuestList(ref int[] quests)
    {
        int sizeOfInt = Marshal.SizeOf(typeof(int));
        IntPtr iPtr = Marshal.AllocHGlobal(quests.Length * sizeOfInt);
        int size = 0;
        try
        {
            size = G_GetDailyQuestList(ref iPtr, quests.Length * sizeOfInt);
            Marshal.Copy(iPtr, quests, 0, quests.Length);
        }
        finally
        {
            Marshal.FreeHGlobal(iPtr);
        }
        return size;
    }

    public static int GetDailyQuestData(int iQuestId, ref G_DailyQuest pDQ)
    {
        return G_GetDailyQuestData(iQuestId, ref pDQ);
    }

    public static bool GetDailyQuestRewardData(int iLevel, ref G_DailyQuestReward pDQR)
    {
        return 0 != G_GetDailyQuestRewardData(iLevel, ref pDQR);
    }

    public static bool GetDailySignInData(int iDate, int iDiamond, ref G_DailySignIn pDSI)
    {
        return 0 != G_GetDailySignInData(iDate, iDiamond, ref pDSI);
    }

    public static int GetPetBase(int iPetID, ref G_PetBase pGPB)
    {
        return G_GetPetBase(iPetID, ref pGPB);
    }

    public static int GetPetType(int iType, ref G_PetType pGPT)
    {
        return G_GetPetType(iType, ref pGPT);
    }

    public static int GetPetUpgrade(int iGrade, ref G_PetUpgrade pGPU)
    {
        return G_GetPetUpgrade(iGrade, ref pGPU);
    }

    public static int GetPetSkillOpen(int iOpenID, ref G_PetSkillOpen pGPSO)
    {
        return G_GetPetSkillOpen(iOpenID, ref pGPSO);
    }

    public static int GetPetEgg(int iEggID, ref G_PetEgg pGPE)
    {
        return G_GetPetEgg(iEggID, ref pGPE);
    }

    public static int GetPetEggGroupe(int iGroupeID, ref G_PetEggGroupe pGPEG)
    {
        return G_GetPetEggGroupe(iGroupeID, ref pGPEG);
    }

    public static int GetPetField(int iTrandID, ref G_PetField pGF)
    {
        return G_GetPetField(iTrandID, ref pGF);
    }

    public static int GetPetRare(int iRareID, ref G_PetRare pGR)
    {
        return G_GetPetRare(iRareID, ref pGR);
    }

    public static int GetPetFieldNum()
    {
        return G_GetPetFieldNum();
    }

    public static int GetPetSkillOpenNum()
    {
        return G_GetPetSkillOpenNum();
    }

    public static void GetPetFieldList(ref G_PetInfoList pPIL)
    {
        G_GetPetFieldList(ref pPIL);
    }

    public static void GetPetSkillOpenList(ref G_PetInfoList pPIL)
    {
        G_GetPetSkillOpenList(ref pPIL);
    }

    public static int GetPetCave(int iID, int iGrade, ref G_PetCave pGPC)
    {
        return G_GetPetCave(iID, iGrade, ref pGPC);
    }

    public static int GetPetWash(int iGrade, ref G_PetWash pGPW)
    {
        return G_GetPetWash(iGrade, ref pGPW);
    }

    public static void GetPetCaveList(ref G_PetInfoList pPCL)
    {
        G_GetPetCaveList(ref pPCL);
    }

    public static int GetVipTypeInfo(int iVipType, ref G_VipType vipType)
    {
        return G_GetVipTypeInfo(iVipType, ref vipType);
    }

    public static int GetVipItemInfo(int iVipItemID, ref G_VipItem vipItem)
    {
        return G_GetVipItemInfo(iVipItemID, ref vipItem);
    }

    public static int GetVipPriIDByBuildID(int iBuildID)
    {
        return G_GetVipPriIDByBuildID(iBuildID);
    }

    public static int GetVipPrivilege(int iPriID, ref G_VipPrivilege vipPri)
    {
        return G_GetVipPrivilege(iPriID, ref vipPri);
    }

    public static void GetVipPriList(int iGrade, ref G_VipPriList vipList)
    {
        G_GetVipPriList(iGrade, ref vipList);
    }

    public static void GetVipGradeList(ref G_VipGradeList vipList)
    {
        G_GetVipGrade(ref vipList);
    }

    public static int GetVipRoleAdd(int iPriID, ref G_VipRoleAdd vipRoleAdd)
    {
        return G_GetVipRoleAdd(iPriID, ref vipRoleAdd);
    }

    public static int GetActiveEvent(int iAEID, ref G_ActiveEventData aed)
    {
        return G_GetActiveEvent(iAEID, ref aed);
    }

    public static int GetActiveEventReward(int iAEID, ref G_ActiveEventReward aer)
    {
        if (ActivitiesData.rewardsEx.TryGetValue(iAEID, out aer))
        {
            return 1;
        }
        return G_GetActiveEventReward(iAEID, ref aer);
    }

    public static int GetActiveEventType(int iType, ref G_ActiveEventType aet)
    {
        int ret = G_GetActiveEventType(iType, ref aet);
        if (ActivitiesData.timeDesc.ContainsKey(iType))
        {
            ActiveDsc dsc = ActivitiesData.timeDesc[iType];
            aet.cDescript2 = System.Text.Encoding.UTF8.GetBytes(dsc.cBuf);
        }        
        return ret;
    }

    public static int GetTalentGroup(int iGroupID, List<G_TalentGroup> pGTG)
    {
        int[] iTargetIDList = new int[] { 0, 1, 2, 3, 4, 11, 12, 13, 21 };
        G_TalentGroup gtg;
        int size = 0;

        if (pGTG == null)
            pGTG = new List<G_TalentGroup>();

        foreach (int iTmpTargetID in iTargetIDList)
        {
            gtg = new G_TalentGroup();
            if (G_GetTalentGroup(iGroupID, iTmpTargetID, ref gtg) == 1)
            {
                pGTG.Add(gtg);
                size++;
            }
        }

        return size;
    }

    public static int GetTalentList(int iGroupID, ref int[] talents)
    {
        int sizeOfInt = Marshal.SizeOf(typeof(int));
        IntPtr iPtr = Marshal.AllocHGlobal(talents.Length * sizeOfInt);
        int size = 0;
        try
        {
            size = G_GetTalentList(iGroupID, ref iPtr, talents.Length * sizeOfInt);
            Marshal.Copy(iPtr, talents, 0, talents.Length);
        }
        finally
        {
            Marshal.FreeHGlobal(iPtr);
        }
        return size;
    }
    
    public static int GetTalentGroupList(ref int[] groups)
    {
        int sizeOfInt = Marshal.SizeOf(typeof(int));
        IntPtr iPtr = Marshal.AllocHGlobal(groups.Length * sizeOfInt);
        int size = 0;
        try
        {
          size = G_GetTalentGroupList(ref iPtr, groups.Length * sizeOfInt);
          Marshal.Copy(iPtr, groups, 0, groups.Length);
        }
        finally
        {
            Marshal.FreeHGlobal(iPtr);
        }
        return size;
    }

    public static int GetMarketNormalList(ref int[] goods)
    {
        int sizeOfInt = Marshal.SizeOf(typeof(int));
        IntPtr iPtr = Marshal.AllocHGlobal(goods.Length * sizeOfInt);
        int size = 0;

        try
        {
            size = G_GetMarketNormalList(ref iPtr,goods.Length*sizeOfInt);
            Marshal.Copy(iPtr, goods, 0, goods.Length);
        }
        finally
        {
            Marshal.FreeHGlobal(iPtr);
        }

        return size;
    }

    public static int GetMarketMallList(ref int[] goods)
    {
        int sizeOfInt = Marshal.SizeOf(typeof(int));
        IntPtr iPtr = Marshal.AllocHGlobal(goods.Length * sizeOfInt);
        int size = 0;

        try
        {
            size = G_GetMarketMallList(ref iPtr, goods.Length * sizeOfInt);
            Marshal.Copy(iPtr, goods, 0, goods.Length);
        }
        finally
        {
            Marshal.FreeHGlobal(iPtr);
        }

        return size;
    }

    public static bool GetMarketNormalGood(int iGoodID, ref G_MarketNormalGoods good)
    {
        return 0 != G_GetMarketNomalGoods(iGoodID, ref good);
    }

    public static bool GetMarketMallGood(int iGoodID, ref G_MarketMallGoods good)
    {
        return 0 != G_GetMarketMallGoods(iGoodID, ref good);
    }

    public static bool GetMarketBlackGood(int iGoodID, ref G_MarketBlackGoods good)
    {
        return 0 != G_GetMarketBlackGoods(iGoodID, 0,0,ref good);
    }

    public static bool GetMarketBlackPayGood(int iGoodID, ref G_MarketBlackGoods good)
    {
        return 0 != G_GetMarketBlackPayGoods(iGoodID, ref good);
    }

    public static int GetChargeList(ref int[] orders)
    {
        int sizeOfInt = Marshal.SizeOf(typeof(int));
        IntPtr iPtr = Marshal.AllocHGlobal(orders.Length * sizeOfInt);
        int size = 0;

        try
        {
            size = G_GetChargeList(ref iPtr, orders.Length * sizeOfInt);
            Marshal.Copy(iPtr, orders, 0, orders.Length);
        }
        finally
        {
            Marshal.FreeHGlobal(iPtr);
        }
        return size;
    }

    public static int GetDragonBall(int iDBID, ref G_DragonBall gdb)
    {
        return G_GetDragonBall(iDBID, ref gdb);
    }

    public static int GetWorshipType(int iType, ref G_WorshipType wt)
    {
        return G_GetWorshipType(iType, ref wt);
    }

    public static int GetWorshipReward(int iType, int iGrade, ref G_WorshipReward wr)
    {
        return G_GetWorshipReward(iType, iGrade, ref wr);
    }

    public static int CheckItemForWorship(int iItemID, int iType)
    {
        return G_CheckItemForWorship(iItemID, iType);
    }

    public static int GetItemList(int iTID, ref int[] items)
    {
        IntPtr iPtr = Marshal.AllocHGlobal(items.Length * sizeof(Int32));
        int sizeOfInt = Marshal.SizeOf(typeof(int));
        int size = 0;

        try
        {
            size = G_GetItemList(iTID, ref iPtr, items.Length * sizeOfInt);
            Marshal.Copy(iPtr, items, 0, items.Length);
        }
        finally
        {
            Marshal.FreeHGlobal(iPtr);
        }

        return size;
    }

    public static int GetItemEffect(int iID, ref G_ItemEffect gie)
    {
        return G_GetItemEffect(iID, ref gie);
    }

    public static int GetEquipSkillBySkill(int iSkill, ref G_EquipSkill pes)
    {
        return G_GetEquipSkillBySkill(iSkill, ref pes);
    }

    public static int GetResoureAreaIDList(ref int[] areaIDList)
    {
        int sizeOfInt = Marshal.SizeOf(typeof(int));
        IntPtr iPtr = Marshal.AllocHGlobal(areaIDList.Length * sizeOfInt);
        int size = 0;
        try
        {
            size = G_GetResoureAreaIDList(ref iPtr, areaIDList.Length * sizeOfInt);
            Marshal.Copy(iPtr, areaIDList, 0, size);
        }
        finally
        {
            Marshal.FreeHGlobal(iPtr);
        }
        return size;
    }

    public static int GetResoureSceneIDList(int iAreaID, ref int[] scences)
    {
        int sizeOfInt = Marshal.SizeOf(typeof(int));
        IntPtr iPtr = Marshal.AllocHGlobal(scences.Length * sizeOfInt);
        int size = 0;
        try
        {
            size = G_GetResoureSceneIDList(iAreaID, ref iPtr, scences.Length * sizeOfInt);
            Marshal.Copy(iPtr, scences, 0, size);
        }
        finally
        {
            Marshal.FreeHGlobal(iPtr);
        }
        return size;
    }

    public static int GetResoureSpotIDList(int iSceneID, ref int[] spots)
    {
        int sizeOfInt = Marshal.SizeOf(typeof(int));
        IntPtr iPtr = Marshal.AllocHGlobal(spots.Length * sizeOfInt);
        int size = 0;
        try
        {
            size = G_GetResoureSpotIDList(iSceneID, ref iPtr, spots.Length * sizeOfInt);
            Marshal.Copy(iPtr, spots, 0, size);
        }
        finally
        {
            Marshal.FreeHGlobal(iPtr);
        }
        return size;
    }

    public static int GetFunctionOpen(int iIndex, ref G_FunctionOpen fo)
    {
        return G_GetFunctionOpen(iIndex, ref fo);
    }

    public static int GetFunctionOpenByType(int iType, ref G_FunctionOpen fo)
    {
        int iIndex = 0;

        while ( G_GetFunctionOpen(iIndex, ref fo) != 0)
        {
            if (fo.iOpenType == iType)
            {
                return 1;
            }
            iIndex++;
        }
        return 0;
    }

    void OnDestroy()
    {
        if (!m_bOwner) return;
        m_bInit = false;
        G_ReleaseModule();
    }
}
