/*
 * Routes task guidance requests to one handler per task kind. A static map keyed by the integer
 * value of E_TaskMsgType holds one TaskMsgReciveFun per kind. The SendLocal* methods look up the
 * handler and invoke it with the payload, which the handler casts to its own LocalTask* type
 * before opening a GuideConfig guide, a toast or a message box. Many handlers first call
 * CheckStatus, which starts loading the Town level and makes the handler stop when Town is not the
 * next level. A single static TaskRecode carries a pending dungeon target between scenes:
 * CheckWordDuplicateCheckP and CheckSubDuplicateCheckP read it on the world and sub maps, and
 * ClearnTaskRecode resets it, including in Awake when Town is next.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Handler signature: receives the message type it was invoked for and the untyped payload, which
/// each handler casts to the payload type it expects.
/// </summary>
public delegate void TaskMsgReciveFun(E_TaskMsgType eTaskType, object taskInfo);

public class TaskLocalMsg : MonoBehaviour
{
    /// <summary>
    /// A payload iType equal to 0 means no specific target, and the handler picks the first
    /// matching army, item, building or event itself.
    /// </summary>
    public const int m_iAnyOne = 0;
    //副本相关
    public const int m_iDuplicateKey = 1000;
    public const int m_iDuplicateLevel = 100000;
    /// <summary>
    /// Divisor for team dungeon ids in RegisterTeamDuplicate: 2015 splits into 2015 / 1000 = 2 for
    /// difficulty and 2015 % 1000 = 15 for chapter. m_iDuplicateKey above splits a recorded world
    /// target the same way.
    /// </summary>
    public const int m_iTeamDuplicateLevel = 1000;
    /// <summary>
    /// Difficulty value that counts as normal; any other decoded difficulty sets the last
    /// InfoDungeon flag to true.
    /// </summary>
    public const int m_iNomal = 1;

    //技能相关
    private const int m_iMaxSkill = 3;


    /// <summary>
    /// One shared pending target for the whole game. SetTaskRecode writes it, the dungeon map
    /// checks read it, and ClearnTaskRecode resets it.
    /// </summary>
    private static TaskRecode m_taskRecode = new TaskRecode();
    /// <summary>
    /// Dispatch table filled when the type is initialised. RegisterFun can add types that are
    /// missing but never replaces an entry listed here.
    /// </summary>
    private static XMap<int, TaskMsgReciveFun> m_reciveFun = new XMap<int,TaskMsgReciveFun>
    {
        //培养类
        {(int) E_TaskMsgType.eMasterUpgrade,RegisterMasterUpgrade},
        {(int) E_TaskMsgType.eCiviliUpgrade,RegisterCiviliUpgrade},
        {(int) E_TaskMsgType.eRandUpgrade,RegisterRandUpgrade},
        {(int) E_TaskMsgType.ePetUpgrade,RegisterPetUpgrade},

        //副本类
        {(int) E_TaskMsgType.eDuplicateCheckP,RegisterDuplicateCheckP},
        {(int) E_TaskMsgType.eDuplicateRaids,RegisterDuplicateRaids},
        {(int) E_TaskMsgType.eTeamDuplicate,RegisterTeamDuplicate},

        //道具类
        {(int) E_TaskMsgType.eItemSubmit,RegisterItemSubmit},
        {(int) E_TaskMsgType.eItemOwn,RegisterItemOwn},
        {(int) E_TaskMsgType.eItemUse,RegisterItemUse},
        {(int) E_TaskMsgType.eItemEnchant,RegItemEnchant},
        {(int) E_TaskMsgType.eItemEnlarge,RegisterItemEnlarge},

        //潜能值
        {(int) E_TaskMsgType.ePotentialLearn,RegisterPotentialLearn},
        {(int) E_TaskMsgType.ePotentialStrength,RegisterPotentialStrength},

        //战斗编队与技能编辑器
        {(int) E_TaskMsgType.eFightBatter,RegisterFightBatter},
        {(int) E_TaskMsgType.eFightFormation,RegisterFormation},
        {(int) E_TaskMsgType.eFightSkill,RegisterFightSkill},

        //兵种训练与兵种升级
        {(int) E_TaskMsgType.eArmUpgrade,RegisterArmUpgrade},
        {(int) E_TaskMsgType.eArmAdv,RegisterArmyAdv},

        //锻冶厂
        {(int) E_TaskMsgType.eSmithyStrenth,RegSmithyStrenth},
        {(int) E_TaskMsgType.eSmithyMix,RegSmithyMix},
        {(int) E_TaskMsgType.eSmithyBuild,RegSmithyBuild},
        {(int) E_TaskMsgType.eSmithyRefine,RegSmithyRefine},
        {(int) E_TaskMsgType.eSmithyInherit,RegSmithyInherit},
        {(int) E_TaskMsgType.eSmithyMosaic,RegSmithyMosaic},


        //建筑相关
        {(int)E_TaskMsgType.eBuildingUpgrade,ReciveBuilidngUpgradeTask},
        {(int)E_TaskMsgType.eCityOwnBuilding,RegisterTaskOwnBuilding},
        {(int)E_TaskMsgType.eCityHavest,RegsterHarvest},
        {(int)E_TaskMsgType.eCityProduct,RegsterProduct},
        {(int)E_TaskMsgType.eCityEvent,RegsterEvent},
        {(int)E_TaskMsgType.eCityWorship,RegsterWorship},
        {(int)E_TaskMsgType.eCityRole,RegsterRole},


        //竞技场
        {(int) E_TaskMsgType.eArenaChest,RegsterArenaChest},
        {(int) E_TaskMsgType.eArenaFight,RegisterArenaFight},

        //城市土地
        {(int) E_TaskMsgType.eCityRegion,RegisterTaskRegion},

        //军团
        {(int)E_TaskMsgType.eClanJoin,RegisterTaskClanJion},
        {(int)E_TaskMsgType.eClanDonate,RegisterTaskClanDonate},
        {(int)E_TaskMsgType.eClanProduct,RegisterTaskClanProduct},
    };


    // Use this for initialization
    private void Start()
    {
    }

    /// <summary>
    /// When the level being entered is Town, any pending dungeon target recorded by SetTaskRecode
    /// is dropped.
    /// </summary>
    private void Awake()
    {
        if (Loading.NextLevelName == "Town")
        {
            ClearnTaskRecode();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// There is only one record, so each call overwrites all three fields and replaces any earlier
    /// pending target.
    /// </summary>
    public static void SetTaskRecode(int iTaskType, int iTargetType, int iTargetGrade)
    {
        m_taskRecode.iTaskType = iTaskType;
        m_taskRecode.iTargetType = iTargetType;
        m_taskRecode.iTargetGrade = iTargetGrade;
    }

    /// <summary>
    /// 清楚任务数据，将数据error
    /// </summary>
    public static void ClearnTaskRecode()
    {
        // Type 0 with -2 for both target values is the reset state of the shared record.
        SetTaskRecode(0, -2, -2);
    }


    /// <summary>
    /// Returns false and keeps the existing handler when the type is already registered, and
    /// returns true once the new handler is added.
    /// </summary>
    public static bool RegisterFun(E_TaskMsgType eTaskMsgType, TaskMsgReciveFun reviveFun)
    {
        if (m_reciveFun.ContainsKey((int)eTaskMsgType))
        {
            return false;
        }
        m_reciveFun.Add((int) eTaskMsgType, reviveFun);
        return true;
    }

    /// <summary>
    /// Unregistered types only log a warning. After the handler runs, if the current master window
    /// carries a TaskPanel component, that window is closed through its exit button handler.
    /// </summary>
    public static void SendLocalMsg(E_TaskMsgType eTaskMsgType, object msg)
    {
        if (!m_reciveFun.ContainsKey((int) eTaskMsgType))
        {
            Debug.LogWarning("not register " + eTaskMsgType);
            return;
        }
        m_reciveFun[(int)eTaskMsgType].Invoke(eTaskMsgType, msg);

        if (MasterWnd.Wnd != null && MasterWnd.Wnd.GetComponent<TaskPanel>() != null)
        {
            MasterWnd.Wnd.OnButtonExit(null);
        }
    }

    /// <summary>
    /// Does the same lookup and invoke as SendLocalMsg but leaves any open master window as it is.
    /// </summary>
    public static void SendLocalUpgradeMsg(E_TaskMsgType eTaskMsgType, object upgrade)
    {
        if (!m_reciveFun.ContainsKey((int)eTaskMsgType))
        {
            Debug.LogWarning("not register " + eTaskMsgType);
            return;
        }
        m_reciveFun[(int)eTaskMsgType].Invoke(eTaskMsgType, upgrade);
    }

    /// <summary>
    /// Typed variant for dungeon payloads. The handler still receives the LocalTaskDuplicate as an
    /// object and casts it back.
    /// </summary>
    public static void SendLocalDuplicate(E_TaskMsgType eTaskMsgType, LocalTaskDuplicate duplicate)
    {
        if (!m_reciveFun.ContainsKey((int)eTaskMsgType))
        {
            Debug.LogWarning("not register " + eTaskMsgType);
            return;
        }
        m_reciveFun[(int)eTaskMsgType].Invoke(eTaskMsgType, duplicate);
    }

    /// <summary>
    /// Typed variant for item payloads, with the same warning-only behaviour for unregistered
    /// types.
    /// </summary>
    public static void SendLocalItem(E_TaskMsgType eTaskMsgType, LocalTaskItem item)
    {
        if (!m_reciveFun.ContainsKey((int)eTaskMsgType))
        {
            Debug.LogWarning("not register " + eTaskMsgType);
            return;
        }
        m_reciveFun[(int)eTaskMsgType].Invoke(eTaskMsgType, item);
    }

    //引导具体操作

    /// <summary>
    /// 处理:主公等级
    /// </summary>
    private static void RegisterMasterUpgrade(E_TaskMsgType eTaskType, object taskInfo)
    {
        // The payload is ignored; only a hint box is shown, with no scene check.
        MessageBox.Show(MessageBox.MB.OK, "提示\0[00FF00]完成任务、升级建筑、副本征战可以获得大量经验值。[-]", null, null, null, null, null, null);
    }

    /// <summary>
    /// 处理:文明文明
    /// </summary>
    private static void RegisterCiviliUpgrade(E_TaskMsgType eTaskType, object taskInfo)
    {
        MessageBox.Show(MessageBox.MB.OK, "提示\0[00FF00]进行建筑升级、资源生产、处理城市事件可以快速提升文明等级。[-]", null, null, null, null, null, null);
    }

    /// <summary>
    /// 处理:个人强化
    /// </summary>
    private static void RegisterRandUpgrade(E_TaskMsgType eTaskType, object taskInfo)
    {
        // The payload is ignored, and the guide opens without the Town check.
        GuideConfig.GuideRankUpgrade(null);
    }

    /// <summary>
    /// 处理:宠物升级
    /// </summary>
    private static void RegisterPetUpgrade(E_TaskMsgType eTaskType, object taskInfo)
    {
        GuideConfig.GuidePetFeed(null);
    }

    /// <summary>
    /// 处理:兵种 升级
    /// </summary>
    public static void RegisterArmUpgrade(E_TaskMsgType eTaskType, object taskInfo)
    {
        // Outside Town, CheckStatus starts loading Town and this handler opens no guide.
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskUpgrade task = (LocalTaskUpgrade)taskInfo;
        // The camp grade passed to the training guide stays 1 for any army. It also stays 1 when
        // the army id is missing from the script data, where a toast is shown first.
        int type = 1;

        if (task.iType == TaskLocalMsg.m_iAnyOne)
        {
            type = 1;
        }
        else
        {

            G_Army arm = new G_Army();
            ScriptInfo.GetArmyBase(task.iType, ref arm);
            if (arm.iArmyID == 0)
            {
                Toast.Show("没有这个兵种！");
            }
            else
            {
                type = arm.iArmyCampGrade;
            }
        }

        GuideConfig.GuideArmyTrain(type, false);
    }

    private static void RegisterArmyAdv(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskUpgrade task = (LocalTaskUpgrade)taskInfo;
        // Advanced army ids pack base type and grade. For example, iType 12 with iGrade 3 gives 12
        // * 10 + 3 = 123, which is the id looked up in army data.
        int type = task.iType * 10 + task.iGrade;
        int typeC = 1;

        if (task.iType == TaskLocalMsg.m_iAnyOne)
        {
            typeC = 1;
        }
        else
        {
            G_Army arm = new G_Army();
            ScriptInfo.GetArmyBase(type, ref arm);
            if (arm.iArmyID == 0)
            {
                Toast.Show("没有这个兵种！");
            }
            else
            {
                typeC = arm.iArmyCampGrade;
            }
        }

        GuideConfig.GuideArmyAdvance(typeC);
    }

    #region 副本相关
    /// <summary>
    /// 副本挑战跟随
    /// </summary>
    private static void RegisterDuplicateCheckP(E_TaskMsgType eTaskType, object taskInfo)
    {
        // DecodeDuplicate unpacks iType into difficulty (iNormal), world (iBelong) and chapter
        // (iCID).
        LocalTaskDuplicate task = (LocalTaskDuplicate)taskInfo;

        int iCID = 0, iBelong = 0, iNormal = 0;
        TaskData.DecodeDuplicate(task.iType, ref iNormal, ref iBelong, ref iCID);

        // Both decoded ids are reduced by one before they reach InfoDungeon; belong 2 and chapter
        // 5 become 1 and 4.
        iBelong -= 1;
        iCID -= 1;
        // The third argument is false for a challenge and true in RegisterDuplicateRaids for a
        // sweep. The fourth is true for any difficulty other than m_iNomal.
        GuideConfig.GuideDungeon(new GuideConfig.InfoDungeon(iBelong, iCID, false, iNormal != TaskLocalMsg.m_iNomal));
    }

    /// <summary>
    /// 扫荡跟随
    /// </summary>
    private static void RegisterDuplicateRaids(E_TaskMsgType eTaskType, object taskInfo)
    {
        LocalTaskDuplicate task = (LocalTaskDuplicate)taskInfo;

        int iCID = 0, iBelong = 0, iNormal = 0;
        TaskData.DecodeDuplicate(task.iType, ref iNormal, ref iBelong, ref iCID);

        iBelong -= 1;
        iCID -= 1;
        GuideConfig.GuideDungeon(new GuideConfig.InfoDungeon(iBelong, iCID, true, iNormal != TaskLocalMsg.m_iNomal));
    }

    /// <summary>
    /// 组队副本
    /// </summary>
    private static void RegisterTeamDuplicate(E_TaskMsgType eTaskType, object taskInfo)
    {
        LocalTaskDuplicate task = (LocalTaskDuplicate)taskInfo;

        // With 2015, iDID is 2 and iCID is 15. Unlike the single-player handlers, the chapter is
        // not reduced by one, and the world index passed is always 0.
        int iDID = task.iType / TaskLocalMsg.m_iTeamDuplicateLevel;
        int iCID = task.iType % TaskLocalMsg.m_iTeamDuplicateLevel;

        GuideConfig.GuideTeamDungeon(new GuideConfig.InfoDungeon(0, iCID, false, iDID != TaskLocalMsg.m_iNomal));
    }

    /// <summary>
    /// 世界地图报错
    /// </summary>
    public static void CheckWordDuplicateCheckP()
    {
        // Acts only while a dungeon challenge target is pending. It leaves the record in place so
        // CheckSubDuplicateCheckP can still use it.
        if (m_taskRecode.iTaskType != (int)E_TaskMsgType.eDuplicateCheckP)
        {
            return;
        }
        Debug.Log(m_taskRecode.iTargetType);
        // The world index comes from the target: 3005 / 1000 = 3, then reduced to 2 to name the
        // WorldScene child. A quotient of 0 stays 0.
        int iSub = m_taskRecode.iTargetType / TaskLocalMsg.m_iDuplicateKey;
        iSub = iSub == 0 ? 0 : iSub - 1;
        Debug.Log(iSub);
        GuideArrow.RunSingle(GuideStatus.Success, "WorldScene/" + iSub, "OnClick", 6, 6, GuideMark.ArrowLayout.Hori);
    }

    /// <summary>
    /// 副本点
    /// </summary>
    /// <param name="iCurWordScenceID"></param>
    public static void CheckSubDuplicateCheckP(int iCurWordScenceID)
    {
        // Any other pending type is discarded here, so the record never survives a sub map visit.
        if (m_taskRecode.iTaskType != (int)E_TaskMsgType.eDuplicateCheckP)
        {
            ClearnTaskRecode();
            return;
        }

        // 3005 gives world 3 and sub map 5. A world of 0 matches any current world scene; any
        // other world that differs from iCurWordScenceID drops the record.
        int iWord = m_taskRecode.iTargetType / TaskLocalMsg.m_iDuplicateKey;
        int iSub = m_taskRecode.iTargetType % TaskLocalMsg.m_iDuplicateKey;
        Debug.LogError(iWord + ":" + iSub);
        if (iWord != 0 && iCurWordScenceID != iWord)
        {
            ClearnTaskRecode();
            return;
        }

        // The scenario map is first aimed at the raw sub map id. The EnemyMap child name then uses
        // the id less one: 5 gives 4, and 0 stays 0.
        GameObject UI_ScenarioBG = GameObject.Find("PanelScenario/Panel - BG");
        MapMove map = UI_ScenarioBG.GetComponent<MapMove>();
        map.SetAimSceneID(iSub);
        iSub = iSub == 0 ? 0 : iSub - 1;
        GuideArrow.RunSingle(GuideStatus.Success, "EnemyMap/" + iSub + "/Background", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
        // Unlike CheckWordDuplicateCheckP, this path calls Launch after RunSingle.
        GuideArrow.Launch();

        // The record is cleared once it has been used, so the arrow is set up for a single sub map
        // visit.
        ClearnTaskRecode();

    }
    #endregion

    #region 物品相关
    /// <summary>
    ///   道具 提交
    /// </summary>
    private static void RegisterItemSubmit(E_TaskMsgType eTaskType, object taskInfo)
    {
        MessageBox.Show(MessageBox.MB.OK, "提示\0[00FF00]游戏中可以通过副本战斗、商店/黑市购买、建筑生产等方式获得道具。[-]", null, null, null, null, null, null);
    }

    /// <summary>
    /// 道具拥有
    /// </summary>
    private static void RegisterItemOwn(E_TaskMsgType eTaskType, object taskInfo)
    {
        MessageBox.Show(MessageBox.MB.OK, "提示\0[00FF00]游戏中可以通过副本战斗、商店/黑市购买、建筑生产等方式获得道具。[-]", null, null, null, null, null, null);
    }
    /// <summary>
    /// 道具使用
    /// </summary>
    private static void RegisterItemUse(E_TaskMsgType eTaskType, object taskInfo)
    {
        // iSlot stays 0 when nothing is found, and the use guide still opens with slot 0.
        LocalTaskItem task = (LocalTaskItem)taskInfo;
        int iSlot = 0;

        if (task.iType == TaskLocalMsg.m_iAnyOne)
        {
            //查找背包
            XMap<long ,ValueType> dict = PlayerData.MyData.GetDict(PlayerData.ITEM);
            // For any item, this takes the index of the first entry the item dictionary
            // enumerates, in whatever order XMap yields.
            foreach (CMD_G_ItemData item in dict.Values)
            {
                iSlot = item.iIndex;
                break;
            }
        }
        else
        {
            List<CMD_G_ItemData> itemDatas = new List<CMD_G_ItemData>();
            // SearchItemData fills the list and returns a count. Only a positive count lets the
            // first match supply the slot.
            if (MasterItem.SearchItemData(task.iType, itemDatas) > 0)
            {
                iSlot = itemDatas[0].iIndex;
            }

        }
        GuideConfig.GuideItemUse(iSlot, false);
    }

    /// <summary>
    /// 道具强化
    /// </summary>
    private static void RegItemEnchant(E_TaskMsgType eTaskType, object taskInfo)
    {
        // These handlers skip CheckStatus and instead pass the guide a flag that is true when the
        // next level is not Town.
        GuideConfig.GuideMasterEnchant(null, Loading.NextLevelName != "Town");
    }

    /// <summary>
    /// 背包扩容
    /// </summary>
    private static void RegisterItemEnlarge(E_TaskMsgType eTaskType, object taskInfo)
    {
        GuideConfig.GuideItemBagEnlarge(null, Loading.NextLevelName != "Town");
    }
    #endregion
    #region 潜能

    private static void RegisterPotentialLearn(E_TaskMsgType eTaskType, object taskInfo)
    {
        GuideConfig.GuideTalentLearn(null, Loading.NextLevelName != "Town");
    }

    private static void RegisterPotentialStrength(E_TaskMsgType eTaskType, object taskInfo)
    {
        // No guide exists for this type, so only a toast is shown.
        Toast.Show("没有潜能强化引导");
    }

    #endregion

    #region 战斗相关

    private static void RegisterFightBatter(E_TaskMsgType eTaskType, object taskInfo)
    {
        MessageBox.Show(MessageBox.MB.OK, "提示\0[00FF00]您需要进入副本、竞技场发起战斗以完成此任务。[-]", null, null, null, null, null, null);
    }

    private static void RegisterFormation(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        // The fight payload's iType goes straight to the formation guide, and the second argument
        // is always false.
        GuideConfig.GuideArrayEnbattle(((LocalTaskFight)taskInfo).iType ,false);
    }

    private static void RegisterFightSkill(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        int iID = ((LocalTaskFight)taskInfo).iType;
        // When the skill dictionary is empty, a message box is shown and the skill guide is not
        // opened.
        if (PlayerData.MyData.GetDict(PlayerData.SKILL).Count == 0)
        {
            MessageBox.Show(MessageBox.MB.OK, "请先学习技能！", null, null, null, null, null, null);
            return;
        }

        GuideConfig.GuideSkillConfig(iID, false);
    }

    #endregion

    #region 锻冶厂

    private static void RegSmithyStrenth(E_TaskMsgType eTaskType, object info)
    {
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskSmithy task = (LocalTaskSmithy)info;
        GuideConfig.GuideEquipSmithing(task.iType );
    }
    public static void RegSmithyMix(E_TaskMsgType eTaskType, object info)
    {
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskSmithy task = (LocalTaskSmithy)info;
        int iID = 0;
        if (task.iType == TaskLocalMsg.m_iAnyOne)
        {
            // For any equipment, MasterData.HasItemOfType(1, 1) supplies the index passed to the
            // compose guide.
            iID = MasterData.HasItemOfType(1, 1);
        }
        else
        {
            List<CMD_G_ItemData> itemDatas = new List<CMD_G_ItemData>();
            MasterItem.SearchItemData(task.iType, itemDatas);

            // An empty search result gives 0, and that 0 is still passed to the compose guide.
            iID = itemDatas.Count == 0 ? 0 : itemDatas[0].iIndex;
        }
        GuideConfig.GuideEquipCompose(iID);
    }

    private static void RegSmithyBuild(E_TaskMsgType eTaskType, object info)
    {
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskSmithy task = (LocalTaskSmithy)info;

        int iIndex = 0;
        if (task.iType == TaskLocalMsg.m_iAnyOne)
        {
            // For any type, the equipment comes from MasterData.ReadPunchItem and its iIndex is
            // used as is.
            CMD_G_ItemData equip = MasterData.ReadPunchItem();
            iIndex = equip.iIndex;
        }
        else
        {
            List<CMD_G_ItemData> itemData = new List<CMD_G_ItemData>();
            MasterItem.SearchItemData(task.iType, itemData);
            iIndex = itemData.Count == 0 ? 0 : itemData[0].iIndex;
        }

        GuideConfig.GuideEquipPunch(iIndex);
    }

    private static void RegSmithyRefine(E_TaskMsgType eTaskType, object info)
    {
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskSmithy task = (LocalTaskSmithy)info;
        int iSmithID = 0;
        if (task.iType == TaskLocalMsg.m_iAnyOne)
        {
            // For any equipment, this asks MasterData for an equipment-type item with the RARE
            // quality value.
            iSmithID = MasterData.HasItemOfType(ScriptInfo.ITEM_TYPE_EQUIPMENT, (int)Item.Quality.RARE);
        }
        else
        {
            List<CMD_G_ItemData> itemDatas = new List<CMD_G_ItemData>();
            MasterItem.SearchItemData(task.iType, itemDatas);
            iSmithID = itemDatas.Count == 0 ? 0 : itemDatas[0].iIndex;
        }

        // A result of 0 from either path means nothing was found; only a toast is shown and the
        // forge guide is not opened.
        if (iSmithID == 0)
        {
            Toast.Show("没有可洗练装备");
        }
        else
        {
            GuideConfig.GuideEquipForge(iSmithID);
        }
    }

    private static void RegSmithyInherit(E_TaskMsgType eTaskType, object info)
    {
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskSmithy task = (LocalTaskSmithy)info;
        int iID = 0;
        // iSave always comes from HasSmithingEquipment(false). For any type, iID comes from the
        // true variant; otherwise the payload iType is used directly as the id, without a search.
        int iSave = MasterData.HasSmithingEquipment(false);
        if (task.iType == TaskLocalMsg.m_iAnyOne)
        {
            iID = MasterData.HasSmithingEquipment(true);
        }
        else
        {
            iID = task.iType;
        }

        if (iID == 0)
        {
            Toast.Show("没有可继承装备");
        }
        else
        {
            GuideConfig.GuideEquipInherit(new GuideConfig.InfoInherit(iID, iSave));
        }
    }

    private static void RegSmithyMosaic(E_TaskMsgType eTaskType, object info)
    {
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskSmithy task = (LocalTaskSmithy)info;
        // equip starts empty, so an iIndex of 0 after the lookups means no equipment was found.
        CMD_G_ItemData equip = new CMD_G_ItemData();
        // Both checks run before bSubmit is read, so the missing-equipment box and the missing-gem
        // box can both appear for one request.
        bool bSubmit = true;
        if (task.iType == TaskLocalMsg.m_iAnyOne)
        {
            equip = MasterData.ReadEmbedItem();
        }
        else
        {
            List<CMD_G_ItemData> itemDatas = new List<CMD_G_ItemData>();
            if (MasterItem.SearchItemData(task.iType, itemDatas) > 0)
            {
                equip = itemDatas[0];
            }
        }

        if (equip.iIndex == 0)
        {
            MessageBox.Show(MessageBox.MB.OK, "你没有有可镶嵌的装备！", null, null, null, null, null, null);
            bSubmit = false;
        }

        // A gem is looked up whichever branch chose the equipment.
        CMD_G_ItemData type = MasterData.ReadItemOfType(ScriptInfo.ITEM_TYPE_GEM, true);
        if (type.iIndex == 0)
        {
            MessageBox.Show(MessageBox.MB.OK, "你没有可镶嵌的道具！", null, null, null, null, null, null);
            bSubmit = false;
        }
        if (bSubmit)
        {
            int iSlot = 0;
            // The equipment record is fetched by the item key. When its key is 0, iSlot stays 0.
            CMD_G_EquipData equipSlot = PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, (long)equip.key);
            if (equipSlot.key != 0)
            {
                // The first gem slot that holds 0 among nSlot slots is chosen. With 3 slots and
                // gems in slots 0 and 1, iSlot is 2; when every slot is filled, iSlot stays 0.
                for (int i = 0; i < equipSlot.nSlot; ++i)
                {
                    if (equipSlot.Gem[i] == 0)
                    {
                        iSlot = i;
                        break;
                    }
                }
            }
            GuideConfig.GuideEquipEmbed(new GuideConfig.InfoEmbed(equip.iIndex, type.iIndex, iSlot), false);
        }

    }

    #endregion
	

    #region 建筑

    /// <summary>
    /// 建筑升级
    /// </summary>
    private static void ReciveBuilidngUpgradeTask(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskUpgrade task = (LocalTaskUpgrade)taskInfo;
        // The payload's grade is set to 0 before it is handed to the building upgrade guide.
        task.iGrade = 0;
        GuideConfig.GuideBuildingUpgrade(task);
    }

    /// <summary>
    /// 建筑拥有
    /// </summary>
    /// <param name="eTaskType"></param>
    /// <param name="taskInfo"></param>
    private static void RegisterTaskOwnBuilding(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskCity task = (LocalTaskCity)taskInfo;
        
        GuideConfig.GuideBuildingExist(task.iType);
    }

    /// <summary>
    /// 收取资源时机
    /// </summary>
    public static void RegsterHarvest(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskCity task = (LocalTaskCity)taskInfo;
        // 找到buiding
        BuildingDataInfo info = null;
        // Only buildings of the wanted type (or all, for 0) are scanned. The first one in harvest
        // state wins at once. Otherwise the first producing building is kept, and a later producer
        // replaces it if its grade is above 0 or it is unlocked.
        foreach (BuildingDataInfo infoTemp in BuildingManager.buildingDataList.Values)
        {
            // 找到符合要求的建筑
            if (task.iType == 0 || task.iType== infoTemp.iBuildingType)
            {
                //　1．有可收取的产出，收取
                if (infoTemp.mainState == BuildingMainState.eHavest)
                {
                    info = infoTemp;
                    break;
                }
                //2.没有可收取的产出，倒计时界面
                if (infoTemp.bHasProductType)
                {
                    if (infoTemp.iBuildingGrade  > 0 || info == null || infoTemp.BeUnlocked())
                    {
                        info = infoTemp;
                    }
                }
            }
        }

        if (info != null)
        {
            // Only the building id reaches the guide. With no match, an error is logged and no
            // guide opens.
            GuideConfig.GuideBuildingHarvest(info.iBuildingID );
        }
        else
        {
            Debug.LogError("NO Building Type = " + task.iType + " has Product");
        }
    }

    /// <summary>
    /// 产出时机
    /// </summary>
    public static void RegsterProduct(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskCity task = (LocalTaskCity)taskInfo;

        // 找到buiding
        BuildingDataInfo info = null;
        // Only producer buildings of the wanted type count. A built one (grade above 0) always
        // replaces the choice and ends the scan if it is in the eFree state. An unbuilt one
        // replaces the choice only when nothing is chosen yet or it is unlocked.
        foreach (BuildingDataInfo infoTemp in BuildingManager.buildingDataList.Values)
        {
            // 找到符合要求的建筑
            if ((task.iType == 0 || task.iType == infoTemp.iBuildingType) && infoTemp.bHasProductType)
            {
                //　1．已有建筑倒计时界面
                if (infoTemp.iBuildingGrade > 0 )
                {
                    info = infoTemp;
                    if (infoTemp.mainState == BuildingMainState.eFree )
                    {
                        break;
                    }
                }
                //2.没有已有建筑倒计时界面
                else if (info == null || infoTemp.BeUnlocked())
                {
                    info = infoTemp;
                }
            }
        }

        if (info != null)
        {
            // The first entry of the chosen building's product list is the product the guide
            // points at.
            GuideConfig.GuideBuildingProduct(new LocalTaskProduct { iBID = info.iBuildingID, iProductID = info.InfoAllProductType.iProductList[0] });
        }
        else
        {
            Debug.LogError("NO Building Type = " + task.iType + " has Product");
        }
    }

    private static void RegsterEvent(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        LocalTaskCity task = (LocalTaskCity)taskInfo;
        // -1 means no event. For any type, the event comes from the first queued event, if there
        // is one; otherwise the payload iType is taken as the event type.
        int iType = -1;

        if (task.iType == TaskLocalMsg.m_iAnyOne)
        {
            if (EventNetMsg.m_EventList.Count > 0)
            {
                iType = (int)EventNetMsg.m_EventList[0].et;
            }
        }
        else
        {
            iType = task.iType;
        }

        if (iType == -1)
        {
           Toast.Show("暂时没有事件，事件会再城市中随机发生");
        }
        else
        {
            // Each known event kind has its own guide. EVENT_PET and any unknown value only show a
            // toast.
            switch ((ENUM_EventType)iType)
            {
                case ENUM_EventType.EVENT_BUILDING:
                    GuideBuildingEvent();
                    break;

                case ENUM_EventType.EVENT_FIGHT:
                    GuideEVENT_FIGHTEvent();
                    break;

                case ENUM_EventType.EVENT_PET:    //宠物功能已删除
                    Toast.Show("亲，此类事件已废弃多时了！");
                    break;

                case ENUM_EventType.EVENT_TREASURE:
                    GuideTreasureEvent();
                    break;

                case ENUM_EventType.EVENT_WORKER:
                    GuideWorkerEvent();
                    break;
                default:
                    Toast.Show("亲，错了！");
                    break;
            }
        }
    }

    private static void GuideBuildingEvent()
    {
        // iType is fixed at 0 here, so every building passes the filter, and the first one with a
        // non-zero event id is chosen.
        int iType = 0;

        // 找到buiding
        BuildingDataInfo info = null;
        foreach (BuildingDataInfo infoTemp in BuildingManager.buildingDataList.Values)
        {
            // 找到符合要求的建筑
            if (iType == 0 || iType == infoTemp.iBuildingType)
            {
                if (infoTemp.iEventID != 0)
                {
                    info = infoTemp;
                    break;
                }
            }
        }

        if (info != null)
        {
            GuideConfig.GuideEventBuilding(info.iBuildingID);
        }
        else
        {
            Toast.Show("现在没有建筑事件哦，请耐心等待。");
        }
    }

    private static void GuideEVENT_FIGHTEvent()
    {
        GuideConfig.GuideEventFight(-1);
    }

    private static void GuideTreasureEvent()
    {
        GuideConfig.GuideEventChest(null);
    }

    private static void GuideWorkerEvent()
    {
        GuideConfig.GuideEventWorker(null);
    }

    /// <summary>
    /// 祭坛
    /// </summary>
    private static void RegsterWorship(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        // The city payload's iType goes straight to the worship guide after the Town check.
        GuideConfig.GuideBuildingWorship(((LocalTaskCity)taskInfo).iType);
    }

    /// <summary>
    /// 奴隶营
    /// </summary>
    private static void RegsterRole(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        GuideConfig.GuidePNCRole(((LocalTaskCity)taskInfo).iType);
    }

    #endregion

    #region 竞技场
    private static void RegsterArenaChest(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        GuideConfig.GuideArenaChest(null);
    }

    private static void RegisterArenaFight(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        GuideConfig.GuideArenaFight(null);
    }
    #endregion

    private static void RegisterTaskRegion(E_TaskMsgType eTaskType, object taskInfo)
    {
        if (!CheckStatus())
        {
            return;
        }
        // The city payload's iType is passed to the region unlock guide.
        GuideConfig.GuideRegionUnlock(((LocalTaskCity)taskInfo).iType);
    }


    private static void RegisterTaskClanJion(E_TaskMsgType eTaskType, object taskInfo)
    {
        // The clan handlers skip CheckStatus and pass the payload iType straight to their clan
        // guides.
        GuideConfig.GuideClanCreate(((LocalTaskCity)taskInfo).iType);
    }
    private static void RegisterTaskClanDonate(E_TaskMsgType eTaskType, object taskInfo)
    {
        GuideConfig.GuideClanDonate(((LocalTaskCity)taskInfo).iType);
    }
    private static void RegisterTaskClanProduct(E_TaskMsgType eTaskType, object taskInfo)
    {
        GuideConfig.GuideClanProduct(((LocalTaskCity)taskInfo).iType);
    }

    /// <summary>
    /// Returns true only when the next level name is Town. Otherwise it sets the task list guide
    /// flag, clears the dungeon message reopen flag, starts loading Town and returns false, and
    /// every caller then returns without guiding.
    /// </summary>
    private static bool CheckStatus()
    {
        if (Loading.NextLevelName != "Town")
        {
            TaskListPanel.m_bHasGuide = true;
            DuplicateMessage.m_ReOpen = false;
            Loading.LoadLevel("Town");
            return false;
        }
        return true;
    }
}
