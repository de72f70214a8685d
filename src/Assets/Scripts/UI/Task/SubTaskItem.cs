/*
 * Drives one sub-task row in a task list and sends the player toward that sub-task's goal.
 * SetTaskInfo stores a SubTaskInfo and looks up the sub-task's config by ID. It fills the label
 * with the getIDStr text, the trimmed description and a "(current/target)" suffix from
 * GetTimeInfo, starts an icon load, and marks a finished row green with its collider and find
 * button disabled. A click runs the private FindDestination, which stores the task type and ID in
 * TaskListPanel's static fields and dispatches by task type to a per-type guide; the public static
 * overloads do the same dispatch for callers that have only an ID, or a type and an ID. Each guide
 * reads that sub-task's config record, takes the first field in a fixed order that is not -1, and
 * sends a TaskLocalMsg with the matching message type and that field's value.
 */
using UnityEngine;
using System.Text;

public class SubTaskItem : MonoBehaviour {

    /// <summary>
    /// Shows the getIDStr text, the description and the progress suffix, and turns green once the
    /// sub-task is complete.
    /// </summary>
    public UILabel m_describe;
    /// <summary>
    /// Hidden by SetTaskInfo while the sub-task is unfinished; left as it is for a finished one.
    /// </summary>
    public GameObject m_stateObj;
    /// <summary>
    /// Hidden once the sub-task is complete, so a finished row offers no way to start guiding.
    /// </summary>
    public GameObject m_btFind;
    /// <summary>
    /// Its spriteName is set only inside the atlas-load callback, so the icon can appear some time
    /// after SetTaskInfo returns.
    /// </summary>
    public UISprite m_spIcon;
    /// <summary>
    /// Marks a config field as unused. GetTimeInfo and every guide test fields in a fixed order
    /// against this value, and the first field that differs decides the sub-kind of the task.
    /// </summary>
    const int m_iOpenFlag = -1;

    /// <summary>
    /// Assigned by SetTaskInfo and read by GetTimeInfo and the private FindDestination, so
    /// SetTaskInfo must run before the label is built or the row is clicked.
    /// </summary>
    private SubTaskInfo m_subTaskInfo;

    /// <summary>
    /// Builds the progress suffix. Upgrade tasks take the current value from live player, pet,
    /// building or army state; copy tasks clamp iDoneTime to iTotalTime; every other type shows
    /// iDoneTime/iTotalTime as they are.
    /// </summary>
    private string GetTimeInfo()
    {
        string info = "(";

        switch ((E_TaskType)m_subTaskInfo.iType)
        {
            case E_TaskType.eUpgradeTask:
                {
                    G_TaskUpgrade subUpgrade = new G_TaskUpgrade();
                    ScriptInfo.GetUpgradeTaskInfo(m_subTaskInfo.iSubID, ref subUpgrade);
                    // The first field not equal to -1 wins, checked as master, civil, rank, pet,
                    // building, arm, then arm advance. Example: iMaster -1, iCivil 4, iLevel 20
                    // gives "(" + iCiviliGrade + "/20)".
                    if (subUpgrade.iMaster != m_iOpenFlag)
                    {
                        info += TownMain.GetMasterInfo().iGrade + "/" + subUpgrade.iLevel + ")";
                    }
                    else if (subUpgrade.iCivil != m_iOpenFlag)
                    {
                        info += TownMain.GetMasterInfo().iCiviliGrade + "/" + subUpgrade.iLevel + ")";
                    }
                    else if (subUpgrade.iRank != m_iOpenFlag)
                    {
                        info += TownMain.GetMasterInfo().iRank + "/" + subUpgrade.iLevel + ")";
                    }
                    else if (subUpgrade.iPet != m_iOpenFlag)
                    {
                        // The current value is the result of PetMain.GetMaxGrade for the pet ID
                        // held in iPet.
                        info += PetMain.GetMaxGrade(subUpgrade.iPet) + "/" + subUpgrade.iLevel + ")";
                    }
                    else if (subUpgrade.iBuild != m_iOpenFlag)
                    {
                        // When GetBuildingData returns null, the current value is written as 0;
                        // for example, a target of 5 shows "(0/5)".
                        BuildingDataInfo building = BuildingManager.GetBuildingData(subUpgrade.iBuild);
                        if (building != null)
                        {
                            info += building.iBuildingGrade + "/" + subUpgrade.iLevel + ")";
                        }
                        else
                        {
                            info += 0 + "/" + subUpgrade.iLevel + ")";
                        }
                    }
                    else if (subUpgrade.iArm != m_iOpenFlag)
                    {
                        // If FindArm finds the unit only further along its advancement chain, it
                        // returns true but leaves armyGrade at 0. That case is shown as already
                        // reaching the target, e.g. iLevel 10 shows "(10/10)".
                        int armyGrade = 0;
                        bool hasArm = FindArm(subUpgrade.iArm, ref armyGrade);
                        if (hasArm && armyGrade == 0)
                        {
                            armyGrade = subUpgrade.iLevel;
                        }

                        info +=armyGrade + "/" + subUpgrade.iLevel + ")";
                    }
                    else if (subUpgrade.iArmAdv != m_iOpenFlag)
                    {
                        // Arm-advance upgrades show the task's own progress counters instead of a
                        // live grade.
                        info += m_subTaskInfo.iDoneTime + "/" + m_subTaskInfo.iTotalTime + ")";
                    }
                    else
                    {
                        // Logs when none of the upgrade fields is set; the suffix then gets no
                        // value.
                        Debug.LogError("Error sub ID = " + m_subTaskInfo.iSubID);
                    }
                }
    	        break;
            case E_TaskType.eCopyTask:
                {
                    // Progress is clamped to the target. Example: iDoneTime 7 and iTotalTime 5
                    // shows "(5/5)" instead of "(7/5)".
                    int goalValue = m_subTaskInfo.iDoneTime;
                    if (goalValue > m_subTaskInfo.iTotalTime)
                    {
                        goalValue = m_subTaskInfo.iTotalTime;
                    }
                    info += goalValue + "/" + m_subTaskInfo.iTotalTime + ")";
                }
                break;
            case E_TaskType.eGoodsTask:
                {
                    // The remaining task types print the raw counters without clamping.
                    info += m_subTaskInfo.iDoneTime + "/" + m_subTaskInfo.iTotalTime + ")";
                }
                break;
            case E_TaskType.eSmithyTask:
                {
                    info += m_subTaskInfo.iDoneTime + "/" + m_subTaskInfo.iTotalTime + ")";
                }
                break;
            case E_TaskType.eProficiencyTask:
                {
                    info += m_subTaskInfo.iDoneTime + "/" + m_subTaskInfo.iTotalTime + ")";
                }
                break;
            case E_TaskType.eCityTask:
                {
                    info += m_subTaskInfo.iDoneTime + "/" + m_subTaskInfo.iTotalTime + ")";
                }
                break;
            case E_TaskType.eArenaTask:
                {
                    info += m_subTaskInfo.iDoneTime + "/" + m_subTaskInfo.iTotalTime + ")";
                }
                break;
            case E_TaskType.eBattleTask:
                {
                    info += m_subTaskInfo.iDoneTime + "/" + m_subTaskInfo.iTotalTime + ")";
                }
                break;
            case E_TaskType.eSYSTask:
                {
                    info += m_subTaskInfo.iDoneTime + "/" + m_subTaskInfo.iTotalTime + ")";
                }
                break;
            default:
                // An unknown task type is logged, and the suffix gets no value.
                Debug.LogError("no this struct :" + (E_TaskType)m_subTaskInfo.iType);
    		    break;
        }

        return info;
    }

    /// <summary>
    /// Returns true when the sub-task is complete, meaning iDoneTime &gt;= iTotalTime; for example,
    /// 3 of 3 returns true and 2 of 3 returns false. m_subTaskInfo is assigned first because
    /// GetTimeInfo, called while building the label, reads it.
    /// </summary>
    public bool SetTaskInfo(SubTaskInfo subTask)
    {
        m_subTaskInfo = subTask;
        G_TaskSubTask subTaskLocal = new G_TaskSubTask();
        // Fetches the description and icon name for this sub-task ID into subTaskLocal.
        ScriptInfo.GetSubTaskInfo(subTask.iSubID, ref subTaskLocal);

        // The description is trimmed by Converter.RealTrim before the suffix is appended.
        m_describe.text = GlobalMethod.getIDStr(subTask.iSubID) + Converter.RealTrim(ref subTaskLocal.cTaskDesc) + GetTimeInfo();
        // The callback captures subTaskLocal, so the icon name comes from the record fetched above
        // even if it runs later. MakePixelPerfect resizes the sprite to its native size after the
        // name is set.
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/TaskIcon", m_spIcon, delegate (UIAtlas atlas, UISprite sp) 
        {
            // cTaskPic is a byte array; it is decoded as UTF-8 and trimmed to get the sprite name.
            sp.spriteName = Converter.RealTrim(Encoding.UTF8.GetString(subTaskLocal.cTaskPic));
            sp.MakePixelPerfect();
        });

        // Completed rows turn green and disable this object's collider, so clicks no longer reach
        // OnClick. The find button is hidden, and the state object is left as it is.
        if (subTask.iDoneTime >= subTask.iTotalTime)
        {
            m_describe.color = Color.green;
            this.collider.enabled = false;
            m_btFind.SetActive(false);
            return true;
        }

        // Unfinished rows hide the state object and keep the collider and find button as they are.
        m_stateObj.SetActive(false);
        return false;
    }

    /// <summary>
    /// Receives the click on this row's collider and starts guiding to the stored sub-task.
    /// </summary>
    private void OnClick()
    {
        FindDestination();
    }

    /// <summary>
    /// Returns true when the player has army data with a grade above 0 for iArmID or for a unit
    /// reached through iAdcancedSoldier links from it. iGrade is set only on a direct hit at
    /// iArmID; it is 0 after a chain hit and after no hit.
    /// </summary>
    private bool FindArm(int iArmID,ref int iGrade)
    {
        // Direct lookup of the player's own army record for this ID; a grade above 0 means the
        // unit is present.
        CMD_G_ArmyInfo armyInfo = PlayerData.MyData.GetData<CMD_G_ArmyInfo>(8, (long)iArmID);
        if (armyInfo.iArmyGrade > 0)
        {
            iGrade = armyInfo.iArmyGrade;
            return true;
        }

        //如果当前没有，则查找之前的兵种是否有信息
        int armyTexture = iArmID;
        G_Army armyBase = new G_Army();
        ScriptInfo.GetArmyBase(iArmID, ref armyBase);
        // Each pass loads the config for armyTexture, moves to its iAdcancedSoldier, and checks
        // the player's data for that unit. The walk stops when GetArmyBase returns false for the
        // current ID.
        while (ScriptInfo.GetArmyBase(armyTexture, ref armyBase))
        {
            armyTexture = armyBase.iAdcancedSoldier;
            armyInfo = PlayerData.MyData.GetData<CMD_G_ArmyInfo>(8, (long)armyTexture);
            if (armyInfo.iArmyGrade > 0)
            {
                // A later unit in the chain counts as having the arm, but its grade is not passed
                // back.
                return true;
            }
        }

        // No unit in the chain has a grade above 0.
        iGrade = 0;
        return false;
    }

    /// <summary>
    /// 静态调用索引功能
    /// 途径：任务日志
    /// </summary>
    /// <param name="iSubID">子任务ID</param>
    static public void FindDestination(int iSubID)
    {
        // Resolves the task type from the sub-task config; a return value of 1 means the record
        // was found, and anything else only logs.
        G_TaskSubTask taskInfo = new G_TaskSubTask();
        int ret = ScriptInfo.GetSubTaskInfo(iSubID, ref taskInfo);
        if (ret == 1)
        {
            FindDestination(taskInfo.iTaskType, iSubID);
        }
        else
        {
            Debug.LogError("error sub id = "+iSubID);
        }
    }
    /// <summary>
    /// 静态调用索引功能
    /// 途径：大地图任务显示
    /// </summary>
    /// <param name="iType">任务类型</param>
    /// <param name="iSubID">子任务ID</param>
    static public void FindDestination(int iType, int iSubID)
    {
        // Stores the type and ID in TaskListPanel's static fields before dispatching. Unlike the
        // instance path, this neither resets m_bHasGuide nor destroys the task panel.
        TaskListPanel.m_iSaveTaskType = iType;
        TaskListPanel.m_iSaveSubID = iSubID;

	    // Uses the same type-to-guide mapping as the private click handler.
	    switch( (E_TaskType)iType )
	    {
	    case E_TaskType.eUpgradeTask:
		    UpgradeTaskGuide( iSubID );
                break;
        case E_TaskType.eCopyTask:
                CopyTaskGuide(iSubID);
                break;
        case E_TaskType.eGoodsTask:
                GoodsTaskGuide(iSubID);
                break;
        case E_TaskType.eSmithyTask:
                SmithyTaskGuide(iSubID);
                break;
        case E_TaskType.eProficiencyTask:
                ProficiencyTaskGuide(iSubID);
                break;
        case E_TaskType.eCityTask:
                CityTaskGuide(iSubID);
                break;
        case E_TaskType.eArenaTask:
                ArenaTaskGuide(iSubID);
                break;
        case E_TaskType.eBattleTask:
                BattleTaskGuide(iSubID);
                break;
        case E_TaskType.eSYSTask:
                // System tasks are passed to TaskMethod.TaskGuide instead of a guide in this
                // class.
                TaskMethod.TaskGuide(iSubID);
                break;
        default:
                Debug.LogError("no this struct !");
    		    break;
	    }
    }

    private void FindDestination()
    {
        // Removes the object named TaskPanel before guiding, then records the sub-task and clears
        // m_bHasGuide, so the guide starts from a fresh state.
        GameObject.Destroy(GameObject.Find("TaskPanel"));
        TaskListPanel.m_iSaveSubID = m_subTaskInfo.iSubID;
        TaskListPanel.m_iSaveTaskType = m_subTaskInfo.iType;
        TaskListPanel.m_bHasGuide = false;
        switch ((E_TaskType)m_subTaskInfo.iType)
        {
            case E_TaskType.eUpgradeTask:
                UpgradeTaskGuide(m_subTaskInfo.iSubID);
                break;
            case E_TaskType.eCopyTask:
                CopyTaskGuide(m_subTaskInfo.iSubID);
                break;
            case E_TaskType.eGoodsTask:
                GoodsTaskGuide(m_subTaskInfo.iSubID);
                break;
            case E_TaskType.eSmithyTask:
                SmithyTaskGuide(m_subTaskInfo.iSubID);
                break;
            case E_TaskType.eProficiencyTask:
                ProficiencyTaskGuide(m_subTaskInfo.iSubID);
                break;
            case E_TaskType.eCityTask:
                CityTaskGuide(m_subTaskInfo.iSubID);
                break;
            case E_TaskType.eArenaTask:
                ArenaTaskGuide(m_subTaskInfo.iSubID);
                break;
            case E_TaskType.eBattleTask:
                BattleTaskGuide(m_subTaskInfo.iSubID);
                break;
            case E_TaskType.eSYSTask:
                TaskMethod.TaskGuide(m_subTaskInfo.iSubID);
                break;
            default:
                Debug.LogError("no this struct !");
                break;
        }
    }

    /// <summary>
    /// Uses the same field order as GetTimeInfo. The chosen field's value goes to localData.iType
    /// and the target level to iGrade; if no field is set, it logs and sends nothing. The rank
    /// branch sends eRandUpgrade.
    /// </summary>
    private static void UpgradeTaskGuide(int iSubID)
    {
        G_TaskUpgrade subUpgrade = new G_TaskUpgrade();
        ScriptInfo.GetUpgradeTaskInfo(iSubID, ref subUpgrade);

        E_TaskMsgType msgType = E_TaskMsgType.eError;
        LocalTaskUpgrade localData = new LocalTaskUpgrade();
        localData.iGrade = subUpgrade.iLevel;
        if (subUpgrade.iMaster != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eMasterUpgrade;
            localData.iType = subUpgrade.iMaster;
        }
        else if (subUpgrade.iCivil != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eCiviliUpgrade;
            localData.iType = subUpgrade.iCivil;
        }
        else if (subUpgrade.iRank != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eRandUpgrade;
            localData.iType = subUpgrade.iRank;
        }
        else if (subUpgrade.iPet != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.ePetUpgrade;
            localData.iType = subUpgrade.iPet;
        }
        else if (subUpgrade.iBuild != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eBuildingUpgrade;
            localData.iType = subUpgrade.iBuild;
        }
        else if (subUpgrade.iArm != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eArmUpgrade;
            localData.iType = subUpgrade.iArm;
        }
        else if (subUpgrade.iArmAdv != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eArmAdv;
            localData.iType = subUpgrade.iArmAdv;
        }
        else
        {
            Debug.LogError("Error sub ID = " + iSubID);
            return;
        }

        TaskLocalMsg.SendLocalMsg(msgType, localData);
    }

    private static void CopyTaskGuide(int iSubID)
    {
        G_TaskDuplicate subDuplicate = new G_TaskDuplicate();
        // A return value of 0 is logged, but the method goes on with subDuplicate as it was
        // filled.
        if (ScriptInfo.GetDuplicateTaskInfo(iSubID, ref subDuplicate) == 0)
        {
            Debug.LogError("error id = " + iSubID);
        }
        E_TaskMsgType msgType = E_TaskMsgType.eError;
        LocalTaskDuplicate localData = new LocalTaskDuplicate();
        localData.iGrade = subDuplicate.iLevel;
        // A monster target takes priority over a checkpoint target.
        if (subDuplicate.iMonster != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eDuplicateMonster;
            localData.iType = subDuplicate.iMonster;
        }
        else if (subDuplicate.iCheckP != m_iOpenFlag)
        {
            // Checkpoint IDs above 100000 split on iTime: 1 sends eDuplicateCheckP, and any other
            // value sends eDuplicateRaids. IDs of 100000 or below send eTeamDuplicate. Example:
            // 100205 with iTime 3 gives raids, and 5000 gives team.
            if (subDuplicate.iCheckP > 100000)
            {
                if (subDuplicate.iTime == 1)
                {
                    msgType = E_TaskMsgType.eDuplicateCheckP;
                }
                else
                {
                    //副本扫荡
                    msgType = E_TaskMsgType.eDuplicateRaids;
                }
            }
            else
            {
                //组队副本
                msgType = E_TaskMsgType.eTeamDuplicate;
            }
            // The checkpoint ID is sent in every one of the three checkpoint cases.
            localData.iType = subDuplicate.iCheckP;
        }
        else
        {
            Debug.LogError("Error sub ID = " + iSubID);
            return;
        }

        TaskLocalMsg.SendLocalMsg(msgType, localData);
    }

    /// <summary>
    /// Checks the fields in the order submit, own, use, enlarge, enchant; the first one set decides
    /// the message, and the target level goes in iGrade.
    /// </summary>
    private static void GoodsTaskGuide(int iSubID)
    {
        G_TaskItem subDuplicate = new G_TaskItem();
        ScriptInfo.GetItemTaskInfo(iSubID, ref subDuplicate);
        E_TaskMsgType msgType = E_TaskMsgType.eError;
        LocalTaskItem localData = new LocalTaskItem();
        localData.iGrade = subDuplicate.iLevel;
        if (subDuplicate.iSubmitItem != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eItemSubmit;
            localData.iType = subDuplicate.iSubmitItem;
        }
        else if (subDuplicate.iOwnItem != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eItemOwn;
            localData.iType = subDuplicate.iOwnItem;
        }
        else if (subDuplicate.iUseItem != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eItemUse;
            localData.iType = subDuplicate.iUseItem;
        }
        else if (subDuplicate.iEnlargeItem != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eItemEnlarge;
            localData.iType = subDuplicate.iEnlargeItem;
        }
        else if (subDuplicate.iEnchant != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eItemEnchant;
            localData.iType = subDuplicate.iEnchant;
        }
        else
        {
            Debug.LogError("Error sub ID = " + iSubID);
            return;
        }

        TaskLocalMsg.SendLocalMsg(msgType, localData);
    }

    /// <summary>
    /// Checks the fields in the order strengthen, mix, punch, mosaic, refine, inherit. No grade is
    /// set here, and the punch field is sent as eSmithyBuild.
    /// </summary>
    private static void SmithyTaskGuide(int iSubID)
    {
        G_TaskSmithy subDuplicate = new G_TaskSmithy();
        ScriptInfo.GetSmithyTaskInfo(iSubID, ref subDuplicate);
        E_TaskMsgType msgType = E_TaskMsgType.eError;
        LocalTaskSmithy localData = new LocalTaskSmithy();
        if (subDuplicate.iStrenth != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eSmithyStrenth;
            localData.iType = subDuplicate.iStrenth;
        }
        else if (subDuplicate.iMix != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eSmithyMix;
            localData.iType = subDuplicate.iMix;
        }
        else if (subDuplicate.iPunch != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eSmithyBuild;
            localData.iType = subDuplicate.iPunch;
        }
        else if (subDuplicate.iMosaic != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eSmithyMosaic;
            localData.iType = subDuplicate.iMosaic;
        }
        else if (subDuplicate.iRefine != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eSmithyRefine;
            localData.iType = subDuplicate.iRefine;
        }
        else if (subDuplicate.iInherit != m_iOpenFlag)
        {

            msgType = E_TaskMsgType.eSmithyInherit;
            localData.iType = subDuplicate.iInherit;
        }

        else
        {
            Debug.LogError("Error sub ID = " + iSubID);
            return;
        }

        TaskLocalMsg.SendLocalMsg(msgType, localData);
    }

    /// <summary>
    /// Learning a potential is checked before strengthening one; only the chosen field's value is
    /// sent.
    /// </summary>
    private static void ProficiencyTaskGuide(int iSubID)
    {
        G_TaskPotential subDuplicate = new G_TaskPotential();
        ScriptInfo.GetPotentialTaskInfo(iSubID, ref subDuplicate);
        E_TaskMsgType msgType = E_TaskMsgType.eError;
        LocalTaskPotential localData = new LocalTaskPotential();
        if (subDuplicate.iLearn != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.ePotentialLearn;
            localData.iType = subDuplicate.iLearn;
        }
        else if (subDuplicate.iStrength != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.ePotentialStrength;
            localData.iType = subDuplicate.iStrength;
        }
        else
        {
            Debug.LogError("Error sub ID = " + iSubID);
            return;
        }

        TaskLocalMsg.SendLocalMsg(msgType, localData);
    }

    /// <summary>
    /// Checks the fields in the order region, own building, event, harvest, product, worship, role;
    /// the first one set decides the message.
    /// </summary>
    private static void CityTaskGuide(int iSubID)
    {
        G_TaskCity subDuplicate = new G_TaskCity();
        ScriptInfo.GetCityTaskInfo(iSubID, ref subDuplicate);
        E_TaskMsgType msgType = E_TaskMsgType.eError;
        LocalTaskCity localData = new LocalTaskCity();
        if (subDuplicate.iRegion != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eCityRegion;
            localData.iType = subDuplicate.iRegion;
        }
        else if (subDuplicate.iOwnBuilding != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eCityOwnBuilding;
            localData.iType = subDuplicate.iOwnBuilding;
        }
        else if (subDuplicate.iEvent != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eCityEvent;
            localData.iType = subDuplicate.iEvent;
        }
        else if (subDuplicate.iHavest != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eCityHavest;
            localData.iType = subDuplicate.iHavest;
        }
        else if (subDuplicate.iProduct != m_iOpenFlag)
        {
            // Product IDs 1001, 1002 and 1003 are sent as clan join, donate and resource messages,
            // and any other product ID as eCityProduct. Example: 1002 gives eClanDonate, and 2500
            // gives eCityProduct.
            switch (subDuplicate.iProduct)
            {
                case 1001:
                    //市中心茶馆--加入军团
                    msgType = E_TaskMsgType.eClanJoin;
                        break;
                case 1002:
                    //市中心军团--捐献
                    msgType = E_TaskMsgType.eClanDonate;
                        break;
                case 1003:
                    //市中心军团--资源供给
                    msgType = E_TaskMsgType.eClanProduct;
                        break;
                default:
                    //产出物品--随从
                    msgType = E_TaskMsgType.eCityProduct;
                        break;
            }
            
            // The raw product ID is passed on even when it was mapped to a clan message.
            localData.iType = subDuplicate.iProduct;
        }
        else if (subDuplicate.iWorship != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eCityWorship;
            localData.iType = subDuplicate.iWorship;
        }
        else if (subDuplicate.iRole != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eCityRole;
            localData.iType = subDuplicate.iRole;
        }
        else
        {
            Debug.LogError("Error sub ID = " + iSubID);
            return;
        }

        TaskLocalMsg.SendLocalMsg(msgType, localData);
    }

    /// <summary>
    /// Fighting is checked before the chest reward; if neither is set, it logs and sends nothing.
    /// </summary>
    private static void ArenaTaskGuide(int iSubID)
    {
        G_TaskArena subDuplicate = new G_TaskArena();
        ScriptInfo.GetArenaTaskInfo(iSubID,ref subDuplicate);
        E_TaskMsgType msgType = E_TaskMsgType.eError;
        LocalTaskArena localData = new LocalTaskArena();
        if (subDuplicate.iFight != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eArenaFight;
            localData.iType = subDuplicate.iFight;
        }
        else if (subDuplicate.iChest != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eArenaChest;
            localData.iType = subDuplicate.iChest;
        }
        else
        {
            Debug.LogError("Error sub ID = " + iSubID);
            return;
        }

        TaskLocalMsg.SendLocalMsg(msgType, localData);
    }

    /// <summary>
    /// Checks the fields in the order batter, formation, skill; the chosen field's value becomes
    /// localData.iType.
    /// </summary>
    private static void BattleTaskGuide(int iSubID)
    {
        G_TaskFight subDuplicate = new G_TaskFight();
        ScriptInfo.GetFightTaskInfo(iSubID, ref subDuplicate);
        E_TaskMsgType msgType = E_TaskMsgType.eError;
        LocalTaskFight localData = new LocalTaskFight();
        if (subDuplicate.iBatter != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eFightBatter;
            localData.iType = subDuplicate.iBatter;
        }
        else if (subDuplicate.iFormation != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eFightFormation;
            localData.iType = subDuplicate.iFormation;
        }
        else if (subDuplicate.iSkill != m_iOpenFlag)
        {
            msgType = E_TaskMsgType.eFightSkill;
            localData.iType = subDuplicate.iSkill;
        }
        else
        {
            Debug.LogError("Error sub ID = " + iSubID);
            return;
        }

        TaskLocalMsg.SendLocalMsg(msgType, localData);
    }

}
