/*
 * Keeps the client's list of live activities, keyed by active ID, and builds each entry from a
 * server update packet plus the matching script-table row fetched through ScriptInfo. AddData
 * builds an instance and inserts it. For types listed in ONE_TYPE_ONE_ACTIVITY, it first evicts
 * any older entry of the same type. Queries such as GetCurDataByType and FindCurOnlineGift choose
 * one entry by the value of GetCompeleteState, which replaces the server status with local checks
 * for some types. Separate static tables hold presents, present descriptions, a page-to-slot
 * index, and per-type time and per-reward overrides, and Clear empties them together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class ActivitiesData
{	
	/// <summary>
	/// Integer keys map to icon name strings. Several keys share a name, and the values are stored
	/// as object, so readers must cast to string.
	/// </summary>
	public static XMap<int, object> ACTIVITY_ICON_NAME = new XMap<int,object>
    {
        {1, "sys_31"},
        {2, "sys_21"},
        {3, "sys_32"},
        {4, "sys_21"},
        {5, "sys_21"},
        {6, "sys_21"},
        {7, "sys_21"},
        {8, "sys_21"},
        {9, "sys_21"},
        {10, "sys_21"},
        {11, "sys_21"},
        {12, "sys_21"},
        {13, "sys_21"},
        {14, "sys_21"},
        {15, "sys_21"},
        {16, "sys_21"},
        {17, "sys_21"},
        {18, "sys_21"},
        {19, "sys_21"},
        {20, "sys_27"},
        {21, "sys_24"},
        {22, "sys_29"},
        {23, "sys_25"},
        {24, "sys_26"},
        {29, "sys_17"},
        {27, "sys_33"},
        {28, "sys_33"},
        {30, "sys_33"},
        {31, "sys_33"},
        {32, "sys_33"},
        {33, "sys_33"},
        {34, "sys_34"},
        {35, "sys_33"},
        {38, "sys_36"},
        {40, "sys_35"},
    };

    /// <summary>
    /// Activity types that may have only one live entry at a time. AddData removes every existing
    /// entry of such a type before it inserts the new one.
    /// </summary>
    static List<int> ONE_TYPE_ONE_ACTIVITY = new List<int>
    {
         31,
         32,
         33,
         35
    };
    /// <summary>
    /// Presents keyed by their iIndex and stored boxed as object. An entry with dwUID 0 is kept in
    /// the table but is not counted by hasPresent.
    /// </summary>
    static XMap<int, object> m_presentData = new XMap<int, object>();
    /// <summary>
    /// Present descriptions keyed by slot ID. GetPresentDesc reads cDesc from them and trims it.
    /// </summary>
    static XMap<int, object> m_presentDesc = new XMap<int, object>();
    /// <summary>
    /// Page number to slot ID. Pages are numbered from 1 in the order slots are first seen by
    /// AddPresentDesc.
    /// </summary>
    static XMap<int, object> m_presentPageSlot = new XMap<int, object>();

	/// <summary>
	/// Live activities keyed by the server's iActiveID. Every static lookup, removal and type query
	/// in this class walks or indexes this map.
	/// </summary>
	static XMap<int,ActivitiesData> m_activitiesData = new XMap<int,ActivitiesData>();
    /// <summary>
    /// Time descriptors keyed by activity type. ChangeActivitesTime replaces them, and timeDesc
    /// exposes the same map object.
    /// </summary>
    static XMap<int, ActiveDsc> m_activitiesTimeEx = new XMap<int, ActiveDsc>();
    /// <summary>
    /// Reward records keyed by iAEID. ChangeActivitesReward replaces them, and rewardsEx exposes
    /// the same map object.
    /// </summary>
    static XMap<int, G_ActiveEventReward> m_activeRewardEx = new XMap<int, G_ActiveEventReward>();

	/// <summary>
	/// UpdateState runs first so the packet, save time and open status are set before the script
	/// row is looked up by ID. A lookup result of 0 only logs the ID, and the instance is still
	/// returned to the caller.
	/// </summary>
	public ActivitiesData(CMD_G_ActiveEventRewardUpdate data)
	{
        UpdateState(data);
		if (ScriptInfo.GetActiveEvent(data.iActiveID,ref m_scrData) == 0)
		{
			Debug.LogError("error id = "+data.iActiveID);
		}
	}
	
	public int GetActivityType()
	{
        return m_scrData.iType;
	}

    /// <summary>
    /// The script row's fProperty2 float is read as the diamond cost and truncated to int.
    /// </summary>
    public int GetDiamondCost()
    {
        return (int)m_scrData.fProperty2;
    }

    public CMD_G_ActiveEventRewardUpdate GetNetData()
    {
        return m_data;
    }

    /// <returns>0 未完成 1 ready 2 完成</returns>
    public int GetCompeleteState()
    {
        // The server status is the default result. Types 22, 29, 38, 39 and 40 ignore it entirely
        // and derive the state locally. Type 27 only downgrades ready (1) to 2.
        int iRet = m_data.iActiveStatus;
        //vip全满不允许观看
        if (m_scrData.iType == 27)
        {
            if (iRet == 1)
            {
                if (VIPData.IsVIPFull() == true)
                {
                    iRet = 2;
                }             
            }
        }
        else if (m_scrData.iType == 22)
        {
            // Uses the turntable of type 1. A missing turntable, or one with no uses left, reports
            // state 2. Otherwise the state is 1.
            TurntableData turntableData = TurntableData.FindTurnTableByType(1);
            //当无金币大转盘活动或已经没有金币大转盘次数
            if (turntableData == null || turntableData.GetLeftTime() <= 0) 
            {
                iRet = 2; // 设置为完成状态
            }
            else
            {
                iRet = 1; // 设置正常进行状态
            }
        }
        else if (m_scrData.iType == 29)
        {
            iRet = MainUI.Singleton.CalcDailyStatus() ? 1 : 2;
        }
        else if (m_scrData.iType == 38 || m_scrData.iType == 39)
        {
            // Types 38 and 39 count as done only while the clan PvP state is Close.
            iRet = ServerClanPvPData.myData.GetState() == ServerClanPvPState.Close ? 2 : 1;
        }
        else if (m_scrData.iType == 40)
        {            
            if (DragonBallData.myData.CanFindBall() == true)
            {
                iRet = 1;
            }
            else
            {
                iRet = 2;
            }
        }
        return iRet;
    }

    public G_ActiveEventData GetData()
    {
        return m_scrData;
    }

    public int GetID()
    {
        return m_data.iActiveID;
    }

    public G_ActiveEventReward GetReward()
    {
        // Reads the reward row by the script row's iAEID, where a return of 1 means success. On
        // failure it logs and still returns the newly constructed reward.
        G_ActiveEventReward ret = new G_ActiveEventReward();
        int iRet = ScriptInfo.GetActiveEventReward(m_scrData.iAEID, ref ret);
        if (iRet != 1)
        {
            Debug.LogError("cant get reward :id = " + m_scrData.iAEID);
        }
        return ret;
    }

    /// <summary>
    /// Returns the removed instance, or null when the ID was not present.
    /// </summary>
    public static ActivitiesData Remove(int iID)
    {
        ActivitiesData ret = null;
        if (m_activitiesData.TryGetValue(iID, out ret))
        {
            m_activitiesData.Remove(iID);
        }
        return ret;
    }

    /// <summary>
    /// IDs are gathered first and removed afterwards so the map is not changed while its Values are
    /// being enumerated. Returns true if at least one entry was removed.
    /// </summary>
    public static bool RemoveByType(int iType)
    {
        bool ret = false;
        List<int> removeList = new List<int>();
        foreach (ActivitiesData item in m_activitiesData.Values)
        {
            if (item.GetActivityType() == iType)
            {
                removeList.Add(item.GetID());
            }
        }
        foreach (var item in removeList)
        {
            m_activitiesData.Remove(item);
            ret = true;
        }

        return ret;
    }

    public static ActivitiesData GetByID(int iID)
    {
        ActivitiesData ret = null;
        m_activitiesData.TryGetValue(iID, out ret);
        return ret;
    }

    /// <summary>
    /// RemoveByType runs before the insert so the new entry cannot evict itself. bRemove is written
    /// only for one-per-type types; for any other type the caller's value is left untouched.
    /// </summary>
    public static ActivitiesData AddData(CMD_G_ActiveEventRewardUpdate dataParam, ref bool bRemove)
    {
        ActivitiesData newData = new ActivitiesData(dataParam);        
        int type = newData.GetActivityType();
        if (ONE_TYPE_ONE_ACTIVITY.Contains(type))
        {
            bRemove = RemoveByType(type);
        }

        m_activitiesData.Add(dataParam.iActiveID, newData);
        return newData;
    }

    /// <summary>
    /// Stores the packet and the current realtime in whole seconds, which GetCompeletLeftTime later
    /// uses as its elapsed-time base. Also resets the open-status timer from iTimeStatus and iTime.
    /// </summary>
    public void UpdateState(CMD_G_ActiveEventRewardUpdate dataParam)
    {
        m_data = dataParam;
        m_iSaveTime = (int)(Time.realtimeSinceStartup);
        m_openStatus.SetStatus((ActivityStatusControl.E_Status)dataParam.iTimeStatus, dataParam.iTime);
    }

    /// <summary>
    /// 返回剩余完成时间
    /// </summary>
    /// <returns></returns>
    public int GetCompeletLeftTime()
    {
        // Subtracts progress and the seconds since the last UpdateState from iProperty1. Example:
        // iProperty1 300, iActiveQuanity 100, saved at 50 s, now 80 s gives 300 - 100 - 30 = 170.
        // There is no clamp at zero.
        return m_scrData.iProperty1 - m_data.iActiveQuanity - ((int)Time.realtimeSinceStartup - m_iSaveTime);
    }

    public ActivityStatusControl.E_Status GetOpenStatus()
    {
        return m_openStatus.GetStatus();
    }


    public long GetStatusTime()
    {
        return m_openStatus.GetLeftTime();
    }

    /// <summary>
    /// 剩余次数
    /// </summary>
    public int GetLeftTimes()
    {
        // The cap depends on the type: type 32 uses the master's iMaxWorker, type 31 a fixed 4,
        // and all others iProperty1. Example: iProperty1 5 with iActiveQuanity 2 leaves 3.
        if (m_scrData.iType == 32)
        {
            return TownMain.GetMasterInfo().iMaxWorker - m_data.iActiveQuanity;
        }
        if (m_scrData.iType == 31)
        {
            return 4 - m_data.iActiveQuanity;
        }
        return m_scrData.iProperty1 - m_data.iActiveQuanity;
    }

    /// <summary>
    /// 自己的进度 
    /// </summary>
    public int GetProgress()
    {
        return m_data.iActiveQuanity;
    }

    public static void Clear()
    {
        // Empties every registry except the two fixed tables, ACTIVITY_ICON_NAME and
        // ONE_TYPE_ONE_ACTIVITY.
        m_activitiesData.Clear();
        m_activitiesTimeEx.Clear();
        m_presentData.Clear();
        m_presentDesc.Clear();
        m_presentPageSlot.Clear();
        m_activeRewardEx.Clear();
    }

    /// <summary>
    /// Appends to the caller's list without clearing it first. Items come in the map's Values
    /// iteration order, which later "first" and "last" choices depend on.
    /// </summary>
    public static void GetDataByType(int iType, List<object> dataList)
    {
        foreach (ActivitiesData item in m_activitiesData.Values)
        {
            if (item.m_scrData.iType == iType)
            {
                dataList.Add(item);
            }
        }
    }

    public static bool HasTypeActivity(int iType)
    {
        bool bRet = false;
        foreach (ActivitiesData item in m_activitiesData.Values)
        {
            if (item.m_scrData.iType == iType)
            {
                bRet = true;
                break;
            }
        }
        return bRet;
    }

    public static bool HasActivity()
    {
        if (m_activitiesData.Count <= 0)
        {
            return false;
        }

        return true;
    }


    public static bool TryGetData(int activeID, out ActivitiesData data)
    {
        return m_activitiesData.TryGetValue(activeID, out data);
    }
	
	public G_ActiveEventType GetTypeInfo()
	{
		G_ActiveEventType ret = new G_ActiveEventType ();
		// A lookup result of 0 only logs the type; the default-constructed record is still
		// returned.
		if (ScriptInfo.GetActiveEventType (m_scrData.iType, ref ret) == 0) {
			Debug.LogError ("error active type " + m_scrData.iType);
		}
		return ret;
	}

    /// <summary>
    /// Names the slot after its future index in the list (the first slot becomes "0"), then adds
    /// UIDragPanelContents and records its transform.
    /// </summary>
    void OnRewardCreated(List<Transform> trList, MSlot slot)
    {
        slot.name = trList.Count.ToString();
        slot.gameObject.AddComponent<UIDragPanelContents>();
        trList.Add(slot.cachedTransform);
    }

    /// <summary>
    /// Creates one slot under parent for each positive reward field, in a fixed order: gold, food,
    /// XP, talent, prestige, stamina, diamonds, then up to four props that have a nonzero ID. The
    /// returned list is filled by the creation callbacks, not by this method directly.
    /// </summary>
    public List<Transform> SetReward(GameObject parent)
    {
        G_ActiveEventReward reward = GetReward();
        List<Transform> m_tr = new List<Transform>();
        if (reward.iGold > 0)
        {
            ResSlot.Create(parent, 1, reward.iGold, (MSlot slot) =>
                {
                    OnRewardCreated(m_tr, slot);
                });

        }
        if (reward.iFood > 0)
        {
            ResSlot.Create(parent, 4, reward.iFood, (MSlot slot) =>
                {
                    OnRewardCreated(m_tr, slot);
                });
        }
        if (reward.iXP > 0)
        {
            ResSlot.Create(parent, 10, reward.iXP, (MSlot slot) =>
                {
                    OnRewardCreated(m_tr, slot);
                });
        }
        if (reward.iTalent > 0)
        {
            ResSlot.Create(parent, 6, reward.iTalent, (MSlot slot) =>
                {
                    OnRewardCreated(m_tr, slot);
                });
        }
        if (reward.iPrestige > 0)
        {
            ResSlot.Create(parent, 11, reward.iPrestige, (MSlot slot) =>
                {
                    OnRewardCreated(m_tr, slot);
                });
        }
        if (reward.iStamina > 0)
        {
            ResSlot.Create(parent, 5, reward.iStamina, (MSlot slot) =>
                {
                    OnRewardCreated(m_tr, slot);
                });
        }
        if (reward.iDiamod > 0)
        {
            ResSlot.Create(parent, 2, reward.iDiamod, (MSlot slot) =>
                {
                    OnRewardCreated(m_tr, slot);
                });
        }
        if (reward.iPropID1 != 0 && reward.iPropNum1 > 0)
        {
            ItemSlot.Create(parent, 0, reward.iPropID1, reward.iPropNum1, (MSlot slot) =>
                {
                    OnRewardCreated(m_tr, slot);
                });
        }
        if (reward.iPropID2 != 0 && reward.iPropNum2 > 0)
        {
            ItemSlot.Create(parent, 0, reward.iPropID2, reward.iPropNum2, (MSlot slot) =>
                {
                    OnRewardCreated(m_tr, slot);
                });
        }
        if (reward.iPropID3 != 0 && reward.iPropNum3 > 0)
        {
            ItemSlot.Create(parent, 0, reward.iPropID3, reward.iPropNum3, (MSlot slot) =>
                {
                    OnRewardCreated(m_tr, slot);
                });
        }
        if (reward.iPropID4 != 0 && reward.iPropNum4 > 0)
        {
            ItemSlot.Create(parent, 0, reward.iPropID4, reward.iPropNum4, (MSlot slot) =>
                {
                    OnRewardCreated(m_tr, slot);
                });
        }
        return m_tr;
    }

    /// <summary>
    /// Fills pre-built slots instead of creating new ones. Resources go into propItems and props
    /// into itemSlots, and iCurlCount caps the total across both arrays at iTotalSlot. Example:
    /// iTotalSlot 3 with gold, XP, diamonds and one prop fills propItems[0..2], skips the prop, and
    /// then destroys every item slot.
    /// </summary>
    public void SetReward(int iTotalSlot, PropItem[] propItems, ItemSlot[] itemSlots)
    {
        int SLOT_W = 60;
        G_ActiveEventReward reward = GetReward();
        int iCurlCount = 0;
        int iPropLastIndex = 0;
        G_NomalValue value = new G_NomalValue();
        if (iPropLastIndex < propItems.Length && reward.iGold > 0 && iCurlCount < iTotalSlot)
        {
            value.iType = 1;
            value.iID = 1;
            value.iCount = reward.iGold;
            propItems[iPropLastIndex++].SetInfoNew(value, SLOT_W, SLOT_W, string.Empty);
            iCurlCount++;
        }
        if (iPropLastIndex < propItems.Length && reward.iFood > 0 && iCurlCount < iTotalSlot)
        {
            value.iType = 1;
            value.iID = 4;
            value.iCount = reward.iFood;
            propItems[iPropLastIndex++].SetInfoNew(value, SLOT_W, SLOT_W, string.Empty);
            iCurlCount++;
        }
        if (iPropLastIndex < propItems.Length && reward.iXP > 0 && iCurlCount < iTotalSlot)
        {
            value.iType = 1;
            value.iID = 10;
            value.iCount = reward.iXP;
            propItems[iPropLastIndex++].SetInfoNew(value, SLOT_W, SLOT_W, string.Empty); iCurlCount++;
        }
        if (iPropLastIndex < propItems.Length && reward.iTalent > 0 && iCurlCount < iTotalSlot)
        {
            value.iType = 1;
            value.iID = 6;
            value.iCount = reward.iTalent;
            propItems[iPropLastIndex++].SetInfoNew(value, SLOT_W, SLOT_W, string.Empty); iCurlCount++;
        }
        if (iPropLastIndex < propItems.Length && reward.iPrestige > 0 && iCurlCount < iTotalSlot)
        {
            value.iType = 1;
            value.iID = 12;
            value.iCount = reward.iPrestige;
            propItems[iPropLastIndex++].SetInfoNew(value, SLOT_W, SLOT_W, string.Empty); iCurlCount++;
        }
        if (iPropLastIndex < propItems.Length && reward.iStamina > 0 && iCurlCount < iTotalSlot)
        {
            value.iType = 1;
            value.iID = 5;
            value.iCount = reward.iStamina;
            propItems[iPropLastIndex++].SetInfoNew(value, SLOT_W, SLOT_W, string.Empty); iCurlCount++;
        }
        if (iPropLastIndex < propItems.Length && reward.iDiamod > 0 && iCurlCount < iTotalSlot)
        {
            value.iType = 1;
            value.iID = 2;
            value.iCount = reward.iDiamod;
            propItems[iPropLastIndex++].SetInfoNew(value, SLOT_W, SLOT_W, string.Empty); iCurlCount++;
        }

        // Every prop slot past the last one used is destroyed and set to null in the caller's
        // array, so later code has to check those entries for null.
        for (; iPropLastIndex < propItems.Length; iPropLastIndex++)
        {
            if (propItems[iPropLastIndex] != null)
            {
                UnityEngine.GameObject.Destroy(propItems[iPropLastIndex].gameObject);
                propItems[iPropLastIndex] = null;
            }
        }

        int iItemSlotIndex = 0;
        CMD_G_ItemData item = new CMD_G_ItemData();
        if (iItemSlotIndex < itemSlots.Length && reward.iPropID1 != 0 && reward.iPropNum1 > 0 && iCurlCount < iTotalSlot)
        {
            item.iID = reward.iPropID1;
            item.iCount = reward.iPropNum1;
            itemSlots[iItemSlotIndex++].AddObj(item);
            iCurlCount++;
        }
        if (iItemSlotIndex < itemSlots.Length && reward.iPropID2 != 0 && reward.iPropNum2 > 0 && iCurlCount < iTotalSlot)
        {
            item.iID = reward.iPropID2;
            item.iCount = reward.iPropNum2;
            itemSlots[iItemSlotIndex++].AddObj(item);

            iCurlCount++;
        }
        if (iItemSlotIndex < itemSlots.Length && reward.iPropID3 != 0 && reward.iPropNum3 > 0 && iCurlCount < iTotalSlot)
        {
            item.iID = reward.iPropID3;
            item.iCount = reward.iPropNum3;
            itemSlots[iItemSlotIndex++].AddObj(item);
            iCurlCount++;
        }
        if (iItemSlotIndex < itemSlots.Length && reward.iPropID4 != 0 && reward.iPropNum4 > 0 && iCurlCount < iTotalSlot)
        {
            item.iID = reward.iPropID4;
            item.iCount = reward.iPropNum4;
            itemSlots[iItemSlotIndex++].AddObj(item);
            iCurlCount++;
        }


        // Unused item slots are destroyed and set to null in the same way as the prop slots.
        for (; iItemSlotIndex < itemSlots.Length; iItemSlotIndex++)
        {
            if (itemSlots[iItemSlotIndex] != null)
            {
                UnityEngine.GameObject.Destroy(itemSlots[iItemSlotIndex].gameObject);
                itemSlots[iItemSlotIndex] = null;
            }
        }
    }

    /// <summary>
    /// Among type 21 entries, in iteration order, returns the first one that is completed.
    /// Otherwise it returns the first in state 0 whose prerequisite ID in fProperty2 is 0, or whose
    /// prerequisite is in state 2. It returns null when nothing qualifies, and a prerequisite ID
    /// missing from the table is logged and skipped.
    /// </summary>
    public static ActivitiesData FindCurOnlineGift()
    {
        ActivitiesData ret = null;
        List<object> dataList = new List<object>();
        GetDataByType(21, dataList);
        ActivitiesData tmpData = null;
        G_ActiveEventData ed = new G_ActiveEventData();
        foreach (var item in dataList)
        {
            ActivitiesData data = (ActivitiesData)item;
            ENUM_ActiveStatus retType = (ENUM_ActiveStatus)data.GetCompeleteState();
            if (retType == ENUM_ActiveStatus.ACTIVE_COMPLETED) //完成
            {
                ret = data;
                break;
            }
            else if ((int)retType == 0)
            {
                ed = data.GetData();
                if ((int)ed.fProperty2 == 0)
                {
                    ret = data;
                    break;
                }
                else
                {
                    if (TryGetData((int)ed.fProperty2, out tmpData) == true)
                    {
                        if (tmpData.GetCompeleteState() == 2)
                        {
                            ret = data;
                            break;
                        }
                    }
                    else
                    {
                        Debug.LogError("error activity id = " + ed.fProperty2);
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Prefers the first entry in state 1, then the first in state 0, and otherwise falls back to
    /// the last entry. Returns null only when no activity of that type exists. GetCompeleteState
    /// may run twice per entry.
    /// </summary>
    public static ActivitiesData GetCurDataByType(int iType)
    {
        List<object> dataList = new List<object>();
        ActivitiesData ret = null, readyData = null;
        GetDataByType(iType, dataList);
        if (dataList.Count != 0)
        {
            foreach (var item in dataList)
            {
                ActivitiesData data = (ActivitiesData)item;
                if (data.GetCompeleteState() == 1)
                {
                    ret = data;
                    break;
                }
                else if (readyData == null && data.GetCompeleteState() == 0)
                {
                    readyData = data;
                }
            }
            if (ret == null)
            {
                if (readyData == null)
                {
                    ret = (ActivitiesData)(dataList[dataList.Count - 1]);
                }
                else
                {
                    ret = readyData;
                }
            }
        }
        return ret;
    }
    public static ActivitiesData GetFirstDataByType(int iType)
    {
        ActivitiesData ret = null;
        foreach (ActivitiesData item in m_activitiesData.Values)
        {
            if (item.GetActivityType() == iType)
            {
                ret = item;
                break;
            }
        }

        return ret;
    }
    /// <summary>
    /// Same fallback pattern over a list the caller supplies: the first entry not in state 2, else
    /// the last one. Every element must be an ActivitiesData or the cast throws.
    /// </summary>
    public static ActivitiesData GetCurChargeData(List<object> dataList)
    {
        ActivitiesData ret = null;
        if (dataList.Count != 0)
        {
            foreach (var item in dataList)
            {
                ActivitiesData data = (ActivitiesData)item;
                if (data.GetCompeleteState() != 2)
                {
                    ret = data;
                    break;
                }
            }
            if (ret == null)
            {
                ret = (ActivitiesData)(dataList[dataList.Count - 1]);
            }
        }
        return ret;
    }

    //--------------------------------------------------------------------

	private G_ActiveEventData m_scrData;
    /// <summary>
    /// The latest server packet, replaced on every UpdateState. The ID, progress and status all
    /// come from it.
    /// </summary>
    private CMD_G_ActiveEventRewardUpdate m_data;
    /// <summary>
    /// Timer for the open or closed state, reset from each packet's iTimeStatus and iTime.
    /// </summary>
    private ActivityStatusControl m_openStatus = new ActivityStatusControl();
    /// <summary>
    /// Whole seconds of realtimeSinceStartup at the last UpdateState.
    /// </summary>
    private int m_iSaveTime = 0;

    public static void AddPresentData(CMD_G_Present[] presets)
    {
        foreach (var item in presets)
        {
            AddPresentData(item);
        }
    }
    public static void AddPresentData(CMD_G_Present present)
    {
        // Removing before adding turns Add into insert-or-replace for the same iIndex.
        m_presentData.Remove(present.iIndex);
        m_presentData.Add(present.iIndex, present);
    }

    public static void AddPresentDesc(CMD_G_PresentDesc[] desc)
    {
        foreach (var item in desc)
        {
            AddPresentDesc(item);
        }
    }

    public static void AddPresentDesc(CMD_G_PresentDesc desc)
    {
        // Insert-or-replace by slot ID. ContainsValue stops a slot that is already known from
        // getting a second page. Example: slots 7, 3, 7 give pages {1:7, 2:3}.
        m_presentDesc.Remove(desc.iSLotID);
        m_presentDesc.Add(desc.iSLotID, desc);
        if (m_presentPageSlot.ContainsValue(desc.iSLotID) == false)
        {
            m_presentPageSlot.Add(m_presentPageSlot.Count + 1, desc.iSLotID);
        }
    }

    /// <summary>
    /// The entry is not removed. It is reinserted with dwUID set to 0, so it stays in the slot
    /// listings but hasPresent no longer counts it. A missing index is only logged.
    /// </summary>
    public static void DeleteOne(int iIndex)
    {
        if (m_presentData != null)
        {
            CMD_G_Present data = new CMD_G_Present();
            object outobj = new object();
            if (m_presentData.TryGetValue(iIndex, out outobj))
            {
                data = (CMD_G_Present)outobj;
                data.dwUID = 0;
                AddPresentData(data);
            }
            else
            {
                Debug.LogError("error iIndex id = " + iIndex);
            }
        }
    }

    public static XMap<int, object> GetPresentsData()
    {
        return m_presentData;
    }

    public static CMD_G_Present GetPresentData(int iIndex)
    {
        object outobj = new object();
        if (m_presentData.TryGetValue(iIndex, out outobj) == false)
        {
            Debug.LogError("error index = " + iIndex);
        }
        return (CMD_G_Present)outobj;
    }

    /// <summary>
    /// Returns the trimmed cDesc for the slot, or an empty string with an error log when the slot
    /// is unknown.
    /// </summary>
    public static string GetPresentDesc(int iSlot)
    {
        CMD_G_PresentDesc data = new CMD_G_PresentDesc();
        object outobj = new object();
        if (m_presentDesc.TryGetValue(iSlot, out outobj) == false)
        {
            Debug.LogError("error islot id = " + iSlot);
            return string.Empty;
        }
        data = (CMD_G_PresentDesc)outobj;
        return Converter.RealTrim(data.cDesc);
    }
    /// <summary>
    /// Collects the presents in one slot, in map iteration order. Entries cleared by DeleteOne are
    /// included.
    /// </summary>
    public static List<object> GetPresentsData(int iSlotID)
    {
        List<object> ret = new List<object>();

        foreach (CMD_G_Present item in m_presentData.Values)
        {
            if (item.iSLotID == iSlotID)
            {
                ret.Add(item);
            }
        }

        return ret;
    }

    public static XMap<int, object> GetPresentsPageSlot()
    {
        return m_presentPageSlot;
    }

    /// <summary>
    /// True as soon as any present has a nonzero dwUID.
    /// </summary>
    public static bool hasPresent()
    {
        bool bRet = false;
        if (m_presentData != null)
        {
            foreach (CMD_G_Present item in m_presentData.Values)
            {
                if (item.dwUID != 0)
                {
                    bRet = true;
                    break;
                }
            }
        }

        return bRet;
    }

    /// <summary>
    /// Change the activites time.
    /// </summary>
    /// <param name="ad">Ad.</param>
    public static void ChangeActivitesTime(ActiveDsc ad)
    {
        // Insert-or-replace keyed by iType, so the latest descriptor for a type wins.
        m_activitiesTimeEx.Remove(ad.iType);
        m_activitiesTimeEx.Add(ad.iType, ad);
    }

    public static XMap<int, ActiveDsc> timeDesc
    {
        get
        {
            return ActivitiesData.m_activitiesTimeEx;
        }
    }

    /// <summary>
    /// Change the activites reward.
    /// </summary>
    /// <param name="reward">Reward.</param>
    public static void ChangeActivitesReward(G_ActiveEventReward reward)
    {
        // Insert-or-replace keyed by iAEID, so the latest reward record for an ID wins.
        m_activeRewardEx.Remove(reward.iAEID);
        m_activeRewardEx.Add(reward.iAEID, reward);
    }

    public static XMap<int, G_ActiveEventReward> rewardsEx
    {
        get
        {
            return ActivitiesData.m_activeRewardEx;
        }
    }
}
