/*
 * Static helpers for tower pages, reward groups and checkpoint ordering. GetPageLowHighCPID splits
 * an area's checkpoint range into pages of ten. GetOneItem and GetOneRes pick the first nonzero
 * entry from a cost/reward group, and GetOneRes can also filter by resource type. GetNextCPID and
 * GetPreCPID step through checkpoint IDs and cross into the adjacent area at area boundaries,
 * using the ScriptInfo tables. CalTotalAttReward merges an attribute reward's up to four
 * type/value pairs into a list, summing values of the same type, and ListToStruct writes up to
 * four pairs back into the struct.
 */
using UnityEngine;
using System.Collections.Generic;
public class TowerMethod
{
    /// <summary>
    /// iPage is only ever incremented, so callers pass in the starting page number. For example,
    /// with iStartCPID 21 and iCPID 35, the page 21 to 30 misses and iPage goes up by one; the next
    /// page then sets iLow 31 and iHigh 40. If no page matches, the error is logged and iLow and
    /// iHigh keep their values.
    /// </summary>
    public static void GetPageLowHighCPID(ref G_TowerArea ta, int iCPID, ref int iLow, ref int iHigh, ref int iPage)
    {
        int iHighTmp = 0;
        for (int iCPIDTmp = ta.iStartCPID; iCPIDTmp <= ta.iEndCPID; iCPIDTmp += 10)
        {
            iHighTmp = iCPIDTmp + 10 - 1;
            if (iCPID >= iCPIDTmp && iCPID <= iHighTmp)
            {
                iLow = iCPIDTmp;
                iHigh = iHighTmp;
                return;
            }

            ++iPage;
        }

        Debug.LogError("error id = " + iCPID);
    }

    // 获取物品
    public static TeamItem GetOneItem(int iCostID)
    {
        G_CostRewardGroup out_CostRewardGroup = new G_CostRewardGroup();
        // A failed lookup is logged without returning early, so the search still runs on the
        // default-constructed group.
        if (FightTeamStructs.G_GetCostRewardGroup(iCostID, ref out_CostRewardGroup) == 0)
        {
            Debug.LogError("error id = " + iCostID);
        }

        return GetOneItem(ref out_CostRewardGroup);
    }

    /// <summary>
    /// Returns the first item with a nonzero ID, or a default TeamItem when none is found.
    /// </summary>
    public static TeamItem GetOneItem(ref G_CostRewardGroup crg)
    {
        for (int i = 0; i < crg.item.Length; ++i)
        {
            if (crg.item[i].iID != 0)
            {
                return crg.item[i];
            }
        }

        return new TeamItem();
    }

    // 获取资源
    public static TeamResoure GetOneRes(int iCostID, int iType = 0)
    {
        G_CostRewardGroup out_CostRewardGroup = new G_CostRewardGroup();
        if (FightTeamStructs.G_GetCostRewardGroup(iCostID, ref out_CostRewardGroup) == 0)
        {
            Debug.LogError("error id = " + iCostID);
        }

        return GetOneRes(ref out_CostRewardGroup, iType);
    }

    /// <summary>
    /// iType 0 accepts any resource; otherwise only an entry whose iID equals iType matches. For
    /// example, iType 3 skips an entry with iID 2 and returns the first with iID 3.
    /// </summary>
    public static TeamResoure GetOneRes(ref G_CostRewardGroup crg, int iType = 0)
    {
        for (int i = 0; i < crg.res.Length; ++i)
        {
            if (crg.res[i].iID != 0)
            {
                if (crg.res[i].iID == iType || iType == 0)
                {
                    return crg.res[i];
                }
            }
        }

        return new TeamResoure();
    }

    public static TowerCheckpointData GetSideCPData(TowerCheckpointData cpData, int iSide)
    {
        // A null checkpoint is logged and null is returned; the walk itself stops at the ends of
        // the chain.
        if (cpData == null)
        {
            Debug.LogError("error cp data !");
            return null;
        }

        return cpData.GetSideCPData(iSide);
    }

    public static int GetNextCPID(int iCPID)
    {
        // ID 0 maps to checkpoint 1.
        if (iCPID == 0)
        {
            return 1;
        }

        G_TowerCheckPoint out_TowerCheckPoint = new G_TowerCheckPoint();
        if (ScriptInfo.G_GetTowerCheckPoint(iCPID, ref out_TowerCheckPoint) == 0)
        {
            Debug.LogError("error id = " + iCPID);
            return iCPID;
        }

        G_TowerArea out_TowerArea = new G_TowerArea();
        if (ScriptInfo.G_GetTowerArea(out_TowerCheckPoint.iAreaID, ref out_TowerArea) == 0)
        {
            Debug.LogError("error id = " + out_TowerCheckPoint.iAreaID);
            return iCPID;
        }

        // At or past the area's iEndCPID the result is the next area's iStartCPID; if area ID plus
        // one is not in the table, or any earlier lookup fails, the same ID is returned.
        if (iCPID >= out_TowerArea.iEndCPID)
        {
            if (ScriptInfo.G_GetTowerArea(out_TowerCheckPoint.iAreaID + 1, ref out_TowerArea) == 0)
            {
                return iCPID;
            }

            return out_TowerArea.iStartCPID;
        }
        else
        {
            return iCPID + 1;
        }
    }

    public static int GetPreCPID(int iCPID)
    {
        // IDs 0 and 1 both map to 1.
        if (iCPID == 0 || iCPID == 1)
        {
            return 1;
        }

        G_TowerCheckPoint out_TowerCheckPoint = new G_TowerCheckPoint();
        if (ScriptInfo.G_GetTowerCheckPoint(iCPID, ref out_TowerCheckPoint) == 0)
        {
            Debug.LogError("error id = " + iCPID);
            return iCPID;
        }

        G_TowerArea out_TowerArea = new G_TowerArea();
        if (ScriptInfo.G_GetTowerArea(out_TowerCheckPoint.iAreaID, ref out_TowerArea) == 0)
        {
            Debug.LogError("error id = " + out_TowerCheckPoint.iAreaID);
            return iCPID;
        }

        // At or below the area's iStartCPID the result is the previous area's iEndCPID; otherwise
        // it is iCPID minus one, and lookup failures return iCPID unchanged.
        if (iCPID <= out_TowerArea.iStartCPID)
        {
            if (ScriptInfo.G_GetTowerArea(out_TowerArea.iAreaID - 1, ref out_TowerArea) == 0)
            {
                Debug.LogError("error id = " + out_TowerCheckPoint.iAreaID);
                return iCPID;
            }

            return out_TowerArea.iEndCPID;
        }
        else
        {
            return iCPID - 1;
        }
    }

    /// <summary>
    /// Fills the four type/value pairs in list order; list entries past the fourth are ignored, and
    /// pairs past the list's length keep their previous values.
    /// </summary>
    public static void ListToStruct(List<TypeValueItem> param, ref G_AttributesReward ar)
    {
        int i = 0;
        if (i < param.Count)
        {
            ar.iResType1 = param[i].iType;
            ar.fResNum1 = param[i].fValue;
            ++i;
        }

        if (i < param.Count)
        {
            ar.iResType2 = param[i].iType;
            ar.fResNum2 = param[i].fValue;
            ++i;
        }

        if (i < param.Count)
        {
            ar.iResType3 = param[i].iType;
            ar.fResNum3 = param[i].fValue;
            ++i;
        }

        if (i < param.Count)
        {
            ar.iResType4 = param[i].iType;
            ar.fResNum4 = param[i].fValue;
            ++i;
        }
    }

    /// <summary>
    /// Only pairs with a nonzero type are merged; a failed reward lookup is logged and outParam is
    /// left unchanged.
    /// </summary>
    public static void CalTotalAttReward(int iAID, List<TypeValueItem> outParam)
    {
        G_AttributesReward o_AttributesReward = new G_AttributesReward();
        if (ScriptInfo.G_GetAttributesReward(iAID, ref o_AttributesReward) == 0)
        {
            Debug.LogError("error id = " + iAID); return;
        }

        if (outParam == null)
        {
            outParam = new List<TypeValueItem>();
        }

        if (o_AttributesReward.iResType1 != 0)
        {
            SetValue(o_AttributesReward.iResType1, o_AttributesReward.fResNum1, outParam);
        }
        if (o_AttributesReward.iResType2 != 0)
        {
            SetValue(o_AttributesReward.iResType2, o_AttributesReward.fResNum2, outParam);
        }
        if (o_AttributesReward.iResType3 != 0)
        {
            SetValue(o_AttributesReward.iResType3, o_AttributesReward.fResNum3, outParam);
        }
        if (o_AttributesReward.iResType4 != 0)
        {
            SetValue(o_AttributesReward.iResType4, o_AttributesReward.fResNum4, outParam);
        }
    }

    /// <summary>
    /// Removes any existing entry of this type and appends one holding the sum, so a merged type
    /// moves to the end. For example, [(1,5),(2,3)] plus type 1 with value 4 becomes [(2,3),(1,9)].
    /// </summary>
    private static void SetValue(int iType, float iValue, List<TypeValueItem> outParam)
    {
        float fPre = 0;
        int iIndex = 0;
        for (; iIndex < outParam.Count; ++iIndex)
        {
            if (outParam[iIndex].iType == iType)
            {
                fPre = outParam[iIndex].fValue;
                break;
            }
        }

        if (iIndex < outParam.Count)
        {
            outParam.RemoveAt(iIndex);
        }

        TypeValueItem o_RewardUnit = new TypeValueItem();
        o_RewardUnit.iType = iType;
        o_RewardUnit.fValue = fPre + iValue;
        outParam.Add(o_RewardUnit);
    }
}
