/* Stand-in for the game's native table module ScriptModule (its data tables and formulas, a native plug-in that
   cannot be had): a plain table reader. G_InitModule keeps the folder the game hands it, G_ReadModule loads the rows
   that a run or a test wrote there (tables.bin, written from rows in the server script's form by the Player's --tables,
   see stubs/Servers/Payload.cs): each row a function's name, its key arguments and the row's bytes, made with the game's
   own structs. A lookup finds the row of its function and keys and copies it into the caller's struct (1), else leaves
   the struct alone (0); a list copies its ints into the caller's buffer and gives how many (a list of a table's structs
   copies all the rows of its lookup, one after another); formulas have no rows and give 0. Built into libScriptModule.so
   by Game.csproj. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    char name[64];
    int nKeys;
    long long keys[3];
    int size;
    char* data;
} Row;

static char s_path[1024];
static Row* s_rows;
static int s_count;

int G_InitModule(const char* path, int len)
{
    if (len < 0 || len >= (int)sizeof(s_path))
        return 0;
    memcpy(s_path, path, len);
    s_path[len] = 0;
    return 1;
}

void G_ReleaseModule(void)
{
    for (int i = 0; i < s_count; i++)
        free(s_rows[i].data);
    free(s_rows);
    s_rows = NULL;
    s_count = 0;
}

static int Read(FILE* f, void* p, int size)
{
    return size >= 0 && fread(p, 1, size, f) == (size_t)size;
}

/* 行文件 (小端): 名字长度, 名字, 键数, 各键 (int64), 行的字节数, 行的字节; 没有这个文件就没有行; 再读时换掉原来的行 */
int G_ReadModule(void)
{
    char file[1100];
    FILE* f;
    Row r;
    int len;
    G_ReleaseModule();
    snprintf(file, sizeof(file), "%stables.bin", s_path);
    f = fopen(file, "rb");
    if (f == NULL)
        return 1;
    while (Read(f, &len, 4))
    {
        memset(&r, 0, sizeof(r));
        if (len >= (int)sizeof(r.name) || !Read(f, r.name, len) || !Read(f, &r.nKeys, 4) || r.nKeys > 3 || !Read(f, r.keys, r.nKeys * 8)
            || !Read(f, &r.size, 4) || r.size < 0 || !Read(f, r.data = malloc(r.size + 1), r.size))
        {
            free(r.data);
            fclose(f);
            return 0;
        }
        s_rows = realloc(s_rows, (s_count + 1) * sizeof(Row));
        s_rows[s_count++] = r;
    }
    fclose(f);
    return 1;
}

static const Row* Find(const char* name, int nKeys, long long a, long long b, long long c)
{
    long long keys[3] = { a, b, c };
    for (int i = 0; i < s_count; i++)
    {
        if (s_rows[i].nKeys == nKeys && strcmp(s_rows[i].name, name) == 0 && memcmp(s_rows[i].keys, keys, nKeys * sizeof(long long)) == 0)
            return &s_rows[i];
    }
    return NULL;
}

static int Copy(const Row* r, void* out)
{
    if (r == NULL)
        return 0;
    memcpy(out, r->data, r->size);
    return 1;
}

/* buffLen 是字节数 */
static int List(const Row* r, int** pBuffer, int buffLen)
{
    int n = r == NULL ? 0 : r->size / 4;
    if (n > buffLen / 4)
        n = buffLen / 4;
    if (n > 0)
        memcpy(*pBuffer, r->data, n * 4);
    return n;
}

/* 一张表的全部行 (任何键, 按其次序) 一个接一个复制到调用者的缓冲 (不超过其字节数), 给复制的行数 */
static int All(const char* name, char** pBuffer, int buffLen)
{
    int n = 0, used = 0;
    for (int i = 0; i < s_count; i++)
    {
        if (strcmp(s_rows[i].name, name) != 0)
            continue;
        if (used + s_rows[i].size > buffLen)
            break;
        memcpy(*pBuffer + used, s_rows[i].data, s_rows[i].size);
        used += s_rows[i].size;
        n++;
    }
    return n;
}

static int Int(const Row* r)
{
    int v = 0;
    if (r != NULL && r->size >= 4)
        memcpy(&v, r->data, 4);
    return v;
}

/* 查一行: 键在前, 输出的结构 (或 int) 在后; 填: 同样但无返回; 列表: 键, 缓冲, 其字节数; 全部: 查找函数 T 的各行 (结构) 进缓冲;
   值: 行里的一个 int; 有没有这一行 */
#define LOOKUP1(F) int F(int a, void* out) { return Copy(Find(#F, 1, a, 0, 0), out); }
#define LOOKUP2(F) int F(int a, int b, void* out) { return Copy(Find(#F, 2, a, b, 0), out); }
#define LOOKUP3(F) int F(int a, int b, int c, void* out) { return Copy(Find(#F, 3, a, b, c), out); }
#define FILL0(F) void F(void* out) { Copy(Find(#F, 0, 0, 0, 0), out); }
#define FILL1(F) void F(int a, void* out) { Copy(Find(#F, 1, a, 0, 0), out); }
#define LIST0(F) int F(int** pBuffer, int buffLen) { return List(Find(#F, 0, 0, 0, 0), pBuffer, buffLen); }
#define LIST1(F) int F(int a, int** pBuffer, int buffLen) { return List(Find(#F, 1, a, 0, 0), pBuffer, buffLen); }
#define ALL0(F, T) int F(char** pBuffer, int buffLen) { return All(#T, pBuffer, buffLen); }
#define VALUE0(F) int F(void) { return Int(Find(#F, 0, 0, 0, 0)); }
#define VALUE1(F) int F(int a) { return Int(Find(#F, 1, a, 0, 0)); }
#define VALUE2(F) int F(int a, int b) { return Int(Find(#F, 2, a, b, 0)); }
#define HAS2(F) int F(int a, int b) { return Find(#F, 2, a, b, 0) != NULL; }

/* 建筑, 城镇 */
LOOKUP1(G_GetBuildingTypeData)
LOOKUP1(G_GetBuildingData)
LOOKUP2(G_GetBuildingUpgradeData)
LOOKUP2(G_GetBuildingUpgradeEffectData)
LOOKUP1(G_GetCivilUpgrade)
LOOKUP1(G_GetWarehouse)
LOOKUP1(G_GetBarrack)
LOOKUP1(G_GetSoldierType)
LOOKUP2(G_GetProductTypeByBuildTypeGrade)
LOOKUP1(G_GetProductTypeByProductID)
LOOKUP1(G_GetProductInfo)
LOOKUP1(G_GetTameDragon)
LOOKUP1(G_GetProductTypeByBuildType)
LOOKUP1(G_GetRegionIDByBuildID)
LOOKUP1(G_GetRegionResource)
LOOKUP1(G_GetRegionLink)
FILL0(G_GetRegionList)
VALUE1(G_GetVipPriIDByBuildID)
/* 领主, 天赋, 技能 */
LOOKUP1(G_GetClassStatus)
LOOKUP2(G_GetGradeStatus)
LOOKUP1(G_GetRankStatus)
LOOKUP1(G_GetMasterExperience)
LOOKUP2(G_GetTalentStatus)
LOOKUP1(G_GetSkillMainData)
LOOKUP1(G_GetSkillAffectData)
LOOKUP2(G_GetTalentGroup)
LIST1(G_GetTalentList)
LIST0(G_GetTalentGroupList)
LOOKUP1(G_GetValueRange)
/* 副本, 怪物 */
LOOKUP3(G_GetFightingScene)
LOOKUP2(G_GetSceneReward)
LOOKUP2(G_GetTeamDuplicate)
LOOKUP2(G_GetMonsterGroup)
LOOKUP1(G_GetGoodsGroup)
LOOKUP1(G_GetGoodsWeights)
LOOKUP1(G_GetGoodsCount)
LOOKUP1(G_GetWorldScene)
LOOKUP2(G_GetWorldSceneReward)
LOOKUP1(G_GetSceneShadeOpen)
LOOKUP1(G_GetMonsterTypeData)
LOOKUP1(G_GetMonsterBaseInfoData)
/* 道具, 装备 */
LOOKUP1(G_GetItemBase)
LOOKUP1(G_GetItemGem)
LOOKUP1(G_GetItemDesign)
LOOKUP1(G_GetEquipment)
LOOKUP1(G_GetItemBuff)
LOOKUP1(G_GetItemChip)
LOOKUP1(G_GetItemChest)
LOOKUP1(G_GetItemEffect)
LOOKUP2(G_GetEquipSkill)
LOOKUP1(G_GetEquipSkillBySkill)
LIST1(G_GetItemList)
LOOKUP1(G_GetEquipPunch)
LOOKUP2(G_GetEquipForge)
LOOKUP2(G_GetEnchantData)
LOOKUP2(G_GetEnchantUpgrade)
LOOKUP1(G_GetEnchantReward)
ALL0(G_GetALLEnchantReward, G_GetEnchantReward)
LOOKUP1(G_GetElmMarrow)
LOOKUP1(G_GetElmRubble)
LOOKUP2(G_GetElmUpgrade)
LOOKUP1(G_GetBattleFlag)
/* 事件 */
LOOKUP1(G_GetEvent)
LOOKUP2(G_GetEventAward)
LOOKUP1(G_GetPetEvent)
VALUE0(G_GetPetEventNum)
LOOKUP1(G_GetWorkerEvent)
VALUE0(G_GetWorkerEventNum)
LOOKUP1(G_GetTreasueEvent)
VALUE0(G_GetTreasureEventNum)
LOOKUP1(G_GetFightEvent)
VALUE0(G_GetFightEvntNum)
LOOKUP1(G_GetEventMonsterGroup)
LOOKUP1(G_GetBuildingEvent)
VALUE0(G_GetBuildingEventNum)
/* 任务, 每日 */
FILL1(G_GetTaskMasterLevel)
LOOKUP1(G_GetTaskFrontTask)
FILL1(G_GetSubTask)
LOOKUP1(G_GetSubTaskInfo)
LOOKUP1(G_GetUpgradeTaskInfo)
LOOKUP1(G_GetDuplicateTaskInfo)
LOOKUP1(G_GetItemTaskInfo)
LOOKUP1(G_GetSmithyTaskInfo)
LOOKUP1(G_GetPotentialTaskInfo)
LOOKUP1(G_GetCityTaskInfo)
LOOKUP1(G_GetArenaTaskInfo)
LOOKUP1(G_GetFightTaskInfo)
LOOKUP1(G_GetRewardTaskInfo)
LOOKUP1(G_GetMainTaskRewardType)
LOOKUP1(G_GetTaskInfo)
LOOKUP1(G_GetTaskSystem)
LIST0(G_GetDailyQuestList)
LOOKUP1(G_GetDailyQuestData)
LOOKUP1(G_GetDailyQuestRewardData)
LOOKUP2(G_GetDailySignInData)
/* 军队, 宠物 */
LOOKUP1(G_GetArmy)
LOOKUP2(G_GetArmyFighting)
LOOKUP2(G_GetArmyGrade)
LIST0(G_GetArmyList)
LOOKUP1(G_GetBattleArray)
LOOKUP1(G_GetPetBase)
LOOKUP1(G_GetPetType)
LOOKUP1(G_GetPetUpgrade)
LOOKUP1(G_GetPetSkillOpen)
LOOKUP1(G_GetPetEgg)
LOOKUP1(G_GetPetEggGroupe)
LOOKUP1(G_GetPetField)
LOOKUP1(G_GetPetRare)
VALUE0(G_GetPetFieldNum)
VALUE0(G_GetPetSkillOpenNum)
FILL0(G_GetPetFieldList)
FILL0(G_GetPetSkillOpenList)
LOOKUP2(G_GetPetCave)
LOOKUP1(G_GetPetWash)
FILL0(G_GetPetCaveList)
/* 商城, VIP, 充值, 活动 */
LIST0(G_GetMarketNormalList)
LOOKUP1(G_GetMarketNomalGoods)
LIST0(G_GetMarketMallList)
LOOKUP1(G_GetMarketMallGoods)
LOOKUP1(G_GetMarketPersonal)
LOOKUP3(G_GetMarketBlackGoods)
LOOKUP1(G_GetMarketBlackPayGoods)
LOOKUP1(G_GetVipTypeInfo)
LOOKUP1(G_GetVipItemInfo)
LOOKUP1(G_GetVipPrivilege)
FILL1(G_GetVipPriList)
FILL0(G_GetVipGrade)
LOOKUP1(G_GetVipRoleAdd)
LIST0(G_GetChargeList)
LOOKUP1(G_GetChargeData)
LOOKUP1(G_GetActiveEvent)
LOOKUP1(G_GetActiveEventReward)
LOOKUP1(G_GetActiveEventType)
LOOKUP1(G_GetTurntableBase)
LOOKUP1(G_GetTurntableRelation)
void G_GetTurntableRelationList(void* out, int iType) { Copy(Find("G_GetTurntableRelationList", 1, iType, 0, 0), out); }
LOOKUP1(G_GetTurntableReward)
LOOKUP1(G_GetDragonBall)
LOOKUP1(G_GetWorshipType)
LOOKUP2(G_GetWorshipReward)
VALUE2(G_CheckItemForWorship)
/* 资源场, 塔, 功能开放 */
LOOKUP1(G_GetResourceArea)
LOOKUP1(G_GetResourceScene)
LOOKUP2(G_GetResourceSpot)
HAS2(G_HasResourceSpot)
int G_HasResourceSpotKey(long long key) { return Find("G_HasResourceSpotKey", 1, key, 0, 0) != NULL; }
LOOKUP1(G_GetResourceQuality)
LIST0(G_GetResoureAreaIDList)
LIST1(G_GetResoureSceneIDList)
LIST1(G_GetResoureSpotIDList)
LOOKUP1(G_GetFunctionOpen)
LOOKUP1(G_GetTowerArea)
LOOKUP1(G_GetTowerCheckPoint)
LOOKUP2(G_GetTowerTeamReward)
LOOKUP2(G_GetTowerProductReward)
LOOKUP2(G_GetTowerHelpReward)
LOOKUP1(G_GetTowerTreasureGroup)
LOOKUP1(G_GetTowerTreasureBase)
FILL0(G_GetTowerAreaList)
FILL1(G_GetTowerCheckPointList)
LOOKUP1(G_GetAttributesReward)
/* 世界 BOSS, 跨服战, 战队 */
LOOKUP1(G_GetBossBase)
LIST0(G_GetBossAEIDList)
float G_GetBossSkillRule(int iSkillID, int iTargetID) { const Row* r = Find("G_GetBossSkillRule", 2, iSkillID, iTargetID, 0); float v = 0.0f; if (r != NULL && r->size >= 4) memcpy(&v, r->data, 4); return v; }
VALUE2(G_GetBossGradeRule)
LOOKUP2(G_GetBossReward)
LOOKUP1(G_GetBossAct)
LOOKUP1(G_GetBossActEffect)
int G_GetBossActMax(int* iActMaxNum, int* iCourageMax) { const Row* r = Find("G_GetBossActMax", 0, 0, 0, 0); if (r == NULL || r->size < 8) return 0; memcpy(iActMaxNum, r->data, 4); memcpy(iCourageMax, r->data + 4, 4); return 1; }
LOOKUP2(G_GetCSFightBet)
LOOKUP2(G_GetCSFinalEightReward)
LOOKUP2(G_GetCSFightInspire)
LIST1(G_GetCSFightBetList)
LOOKUP1(G_GetCSActivityInfo)
LIST0(G_GetCSActivityList)
LOOKUP1(G_GetFightTeamRecruit)
VALUE1(G_GetFightTeamResCountGrade)
LOOKUP1(G_GetFightTeamUpgrade)
LOOKUP1(G_GetFightTeamDonate)
LOOKUP2(G_GetFightTeamDonateEx)
LOOKUP1(G_GetFightTeamBless)
LOOKUP2(G_GetBlessUpgrade)
LOOKUP1(G_GetSummonAttr)
LOOKUP1(G_GetCostRewardGroup)
LIST0(G_GetBlessList)

/* 公式 (ScriptMethod, 元素之力): 没有表, 代码里也看不出其规则, 给 0 */
int G_M_GetProductValue(int iBuildingGrade, float iGrow, int iBase, float iInterior) { return 0; }
int G_M_GetCityEventValue(int iMasterGrade, int iGrow, float iInterior) { return 0; }
int G_M_GetSpeedCost(int iTimeS, float iCostC) { return 0; }
int G_M_GetHouseStore(int iBase, float fCoefficient, int iMaxTime, int iBuidGrade, float fProductFactor) { return 0; }
int G_GetFightingExperience(int iExp, float fCoefficient) { return 0; }
int G_GetFightingFood(int iFood, float fCoefficient) { return 0; }
int G_GetFightingGold(int iGold, float fCoefficient) { return 0; }
int G_GetFightingDiamod(int iCount, int iBase, float fCoefficient) { return 0; }
int G_GetRaidsSpeedDiamod(int iSec, float fCoefficient) { return 0; }
int G_GetPVPExperience(int iExp, int iGrade, float fCoefficient) { return 0; }
int G_GetPVPGold(int iGold, int iGrade, float fCoefficient) { return 0; }
int G_GetRankingGold(int iGold, int iGrade) { return 0; }
int G_GetRankingFood(int iFood, int iGrade) { return 0; }
int G_GetItemStrengthenGold(int iGrade, float fCoefficient1, float fCoefficient2) { return 0; }
int G_GetItemSell(int iGold, int iGrade, float fCoefficient1, float fCoefficient2) { return 0; }
int G_GetFightingScore(int iRound, int iRoundMax, float fPercentage) { return 0; }
int G_GetBuildUpgradeMasterXp(int iXp, float fCF) { return 0; }
int G_GetBuildProductGoldFood(int iBase, int iGrade, float fCF, float fProductFactor) { return 0; }
int G_GetProductSpeedDiamod(int iTime, float fCF) { return 0; }
int G_GetPetTrainSpeedDiamod(int iTime, float fCF) { return 0; }
int G_GetPetFeedFood(int iGrade) { return 0; }
int G_GetPetFeedXP(int iGrade) { return 0; }
int G_GetPetFeedAdvancedXP(int iGrade) { return 0; }
int G_GetPetHungerRefreshDiamod(float cf, int hunger) { return 0; }
int G_GetPetPropPropertyAdd(int iBaseGrow, int iQuantify, int iBase, int iGrade, float cf) { return 0; }
int G_GetPetPropProperty(int iBaseGrow, int iQuantify, int iBase, int iGrade) { return 0; }
float GetSkill3Probability(float fProbability1, float fProbability2, int iCostMp1, int iCostMp2) { return 0.0f; }
float GetSkill4Probability(float fProbability1, float fProbability2, int iCostMp1, int iCostMp2) { return 0.0f; }
int G_GetFightingPower(int iHp, int iInitMp, int iAttack, int iDefence, int iStrength, int iAgility, int iIntellect, int iSpirit, float fHitRate, float fDodgeRate, float fCritRate, float fResilient, float fDmgIncPercent, float fDmgDecPercent, float fHPPersent, float fEquipPercent) { return 0; }
int G_GetFightingFlagPower(int iHp, int iInitMp, int iAttack, int iDefence, int iStrength, int iAgility, int iIntellect, int iSpirit, float fHitRate, float fDodgeRate, float fCritRate, float fResilient, float fDmgIncPercent, float fDmgDecPercent, float fHPPersent) { return 0; }
int G_CalcEnchantUpgradeCostTalent(int iGrade, float fCost1, float fCost2) { return 0; }
int G_CalcEnchantUpgradeCostGold(int iGrade, float fCost1, float fCost2) { return 0; }
int G_CalcEquipForgeCostGold(int iGold, float fGoldFactor, int iLevel) { return 0; }
int G_CalcEnchantUpgradeCostDiamond(int iGrade, float fCost1, float fCost2) { return 0; }
float G_CalcEnchantAttrValue(int iGrade, float fBase, float fAdd) { return 0.0f; }
int G_GetWorshipRewardCost(int basis, int BuildGrade, float fcf) { return 0; }
int G_GetEventFinishAward(float cf, int Grade, float fCoefficient) { return 0; }
int G_CalcBagExpandCost(int A, int time) { return 0; }
int G_CalcClearCDCost(float A, float B, int sec) { return 0; }
int G_CalcSmithingCooldown(int iLevel) { return 0; }
int G_GetSpotProduct(int iBase, int iMasterGrade, float fGradeF, float fTimeF, int iProductTime) { return 0; }
int G_GetTurntableDraw(int iBase, int iCF, int iDrawTime) { return 0; }
float G_CalcEnchantPersent(float fNormalPersent, float fAddPersent, int iFailCount) { return 0.0f; }
float G_CalcElmAttr(int iLevel, float fVal) { return 0.0f; }
float G_CalcExFighting(int iBaseExp, int iLevel) { return 0.0f; }
