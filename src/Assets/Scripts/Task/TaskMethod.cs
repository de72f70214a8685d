/*
 * Maps task system entries to guide functions: TaskGuide loads the G_TaskSystem for a sub id,
 * looks up its iType in a fixed table and calls the matching GuideConfig method with the task and
 * the open-window flag set to true. FindEquipSlot scans the player's items for the index of one
 * that matches an exact item id or minimum level, minimum quality and equipment kind.
 */
using System;
using UnityEngine;


/// <summary>
/// bOpenWnd defaults to false; TaskGuide passes true.
/// </summary>
public delegate void TaskGuideFun(object taskInfo , bool bOpenWnd = false);

public class TaskMethod
{
    public TaskMethod()
    {
    }

    /// <summary>
    /// Keys are task type codes taken from task system data. Any type not listed here only logs an
    /// error in TaskGuide.
    /// </summary>
    private static readonly XMap<int, TaskGuideFun> m_guideFun = new XMap<int,TaskGuideFun>
    {
        {1,GuideConfig.GuideTowerPoint},
        {2,GuideConfig.GuideTowerChallenge},
        {3,GuideConfig.GuideTowerProduct}, 
        {4,GuideConfig.GuideTowerBless},
        {5,GuideConfig.GuideTowerChest},

        //新增功能
        {11,GuideConfig.GuideElmPowerGet},
        {12,GuideConfig.GuideElmPowerEquip},
        {13,GuideConfig.GuideElmPowerFlagGrade},
        {14,GuideConfig.GuideElmPowerEat},

        //军团
        {21,GuideConfig.GuideTeamDonate},
        {22,GuideConfig.GuideClanScienceUpgrade},
        {23,GuideConfig.GuideClanSummon},
        {24,GuideConfig.GuideClanDefeatBoss},
        {32,GuideConfig.GuideBuildingUpgradeNew},
        {31,GuideConfig.GuideBuildingProductNew},
        {25,GuideConfig.GuideTeamUpgrade},
        //穿戴装备
        {41,GuideConfig.GuideWornEquipment},
        
    };


    public static void TaskGuide(int iSubID)
    {
        G_TaskSystem task = TaskStructs.GetTaskSystem(iSubID);

        TaskGuideFun guideFun = null;
        if (!m_guideFun.TryGetValue(task.iType, out guideFun))
        {
            Debug.LogError("error task type = " + task.iType);
            return;
        }
        guideFun(task ,true);
    }


    private static void TaskGuideTest(object info, bool bOpenWnd = false)
    {
        Toast.Show("任务引导未完成");
    }


    /// <summary>
    /// 查找装备位置
    /// </summary>
    /// <param name="iLevel"></param>
    /// <param name="iQuelity"></param>
    /// <param name="iEID"></param>
    /// <param name="iID"></param>
    /// <returns></returns>
    public static int FindEquipSlot(int iLevel, int iQuelity, int iEID, int iID)
    {
        // Returns 0 when no item matches.
        int iSlot = 0;
        XMap<long,ValueType> item = PlayerData.MyData.GetDict(PlayerData.ITEM);

        G_ItemBase itemBase = new G_ItemBase();
        G_Equipment equipment = new G_Equipment();

        foreach (CMD_G_ItemData cmdItem in item.Values)
        {
            // Only items with an index above 100 are considered.
            if (cmdItem.iIndex <= 100)
            {
                continue;
            }
            // A non-zero iID overrides every other filter, and the first item with that id wins.
            if (iID != 0)
            {
                if (cmdItem.iID == iID)
                {
                    iSlot = cmdItem.iIndex;
                    break;
                }
            }
            else
            {
                ScriptInfo.GetItemBase(cmdItem.iID, ref itemBase);
                if (itemBase.iTID != ScriptInfo.ITEM_TYPE_EQUIPMENT)
                {
                    continue;
                }
                // Level and quality are minimums that 0 disables, so level 30 accepts items of
                // level 30 or more. A non-zero iEID must match the equipment's iEID exactly.
                if (iLevel == 0 || itemBase.iLevel >= iLevel)
                {
                    if (iQuelity == 0 || itemBase.iQuality >= iQuelity)
                    {
                        if (iEID == 0)
                        {
                            iSlot = cmdItem.iIndex;
                            break;
                        }
                        ScriptInfo.GetEquipment(cmdItem.iID, ref equipment);
                        if (iEID == equipment.iEID)
                        {
                            iSlot = cmdItem.iIndex;
                            break;
                        }
                    }
                }
            }
        }
        return iSlot;
    }
}
