/*
 * Holds one tower checkpoint's client-side state: the table row loaded from ScriptInfo by
 * checkpoint ID, the floor number, a treasure ID, the server's slot snapshot and a list of fight
 * records. The reward getters look up table rows keyed by fields of that checkpoint row, log an
 * error when the lookup returns 0, and pass that result back to the caller. The SetInfo overloads
 * replace the whole slot snapshot or a single slot, and each update records the local time at
 * which it arrived. GetSlotLeftTime uses that recorded time to count down the server's remaining
 * time. Open and pass checks are answered by TowerAreaData, and neighbouring checkpoints are
 * reached through previous/next links.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerCheckpointData
{
    public const int SLOT_CLOSE_FLAG = -1;
	// 回合数据
    private int m_iFloor = 0;

	// 关卡
    private int m_iTreasureID = 0;
    /// <summary>
    /// Table row for this checkpoint, filled by the constructor; every reward getter and the iCPID,
    /// iAreaID and bBoss properties read their keys from it.
    /// </summary>
    private G_TowerCheckPoint m_scrCheckpoint = new G_TowerCheckPoint();

    /// <summary>
    /// Neighbour links; GetSideCPData walks them, and the preCPData/nextCPData properties fall back
    /// to this object when a link is null.
    /// </summary>
    private TowerCheckpointData m_preCPData = null;
    private TowerCheckpointData m_nextCPData = null;

	// 网络数据
    private CMD_G_ElementTowerInfo m_netInfo = new CMD_G_ElementTowerInfo(0);
    /// <summary>
    /// Whole seconds of Time.realtimeSinceStartup at which each slot was last updated;
    /// GetSlotLeftTime subtracts it from the current time.
    /// </summary>
    private int[] m_iSaveOccupyTime = new int[6];

	// 战报
    private List<CMD_G_TowerFightExample> m_fightExp = new List<CMD_G_TowerFightExample>();

    /// <summary>
    /// When the checkpoint ID is not in the table, the error is logged and m_iFloor stays 0,
    /// leaving the default table row in place.
    /// </summary>
    public TowerCheckpointData(int iCPID, int iFloor)
    {
        if (ScriptInfo.G_GetTowerCheckPoint(iCPID, ref m_scrCheckpoint) == 0)
        {
            Debug.LogError("error id = " + iCPID);
            return;
        }

        m_iFloor = iFloor;
    }

    /// <summary>
    /// Returns the lookup result, which is 0 for an unknown area, and fills pTA; IsGradeOk and
    /// IsPreCpPass ignore the return value and read pTA directly.
    /// </summary>
    public int GetTowerArea(ref G_TowerArea pTA)
    {
        int iRet = ScriptInfo.G_GetTowerArea(m_scrCheckpoint.iAreaID, ref pTA);
        if( iRet == 0 )
        {
            Debug.LogError("error area id = " + m_scrCheckpoint.iAreaID);
        }

        return iRet;
    }

    public G_TowerCheckPoint GetCheckPoint()
    {
        return m_scrCheckpoint;
    }

    public int GetHelpReward(int iSlotID, ref G_TowerHelpReward helpReward)
    {
        // The table lookup uses the slot ID plus one, so slot 0 is looked up as 1 and slot 5 as 6;
        // the logged slot ID is the incremented value.
        iSlotID++;
        int iRet = ScriptInfo.G_GetTowerHelpReward(m_scrCheckpoint.iCPID, iSlotID, ref helpReward);
        if (iRet == 0)
        {
            Debug.LogError("error cpid = " + m_scrCheckpoint.iCPID + " slotid = " + iSlotID);
        }

        return iRet;
    }

    public int GetPersonReward(ref G_AttributesReward personReward)
    {
        int iRet = ScriptInfo.G_GetAttributesReward(m_scrCheckpoint.iPersonRewardID, ref personReward);
        if (iRet == 0)
        {
            Debug.LogError("error person reward id = " + m_scrCheckpoint.iPersonRewardID);
        }

        return iRet;
    }

    public int GetCurTeamReward(ref G_TowerTeamReward teamReward)
    {
        // The current team reward is always entry 0 of the team reward group.
        int iNum = 0;
        return this.GetTeamReward(iNum, ref teamReward);
    }

    public int GetTeamReward(int iNum, ref G_TowerTeamReward teamReward)
    {
        int iRet = ScriptInfo.G_GetTowerTeamReward(m_scrCheckpoint.iTeamRewardID, iNum, ref teamReward);
        if (iRet == 0)
        {
            Debug.LogError("error teamid = "+ m_scrCheckpoint.iTeamRewardID + " num = " + iNum + "");
        }

        return iRet;
    }

    public int GetProductReward(int iSlotID, ref G_TowerProductReward productReward)
    {
        // Same plus-one shift as GetHelpReward: slot 0 is looked up as 1.
        iSlotID++;
        int iRet = ScriptInfo.G_GetTowerProductReward(m_scrCheckpoint.iProductID, iSlotID, ref productReward);
        if (iRet == 0)
        {
            Debug.LogError("error product id  " + m_scrCheckpoint.iProductID + "slot id = " + iSlotID);
        }

        return iRet;
    }

    /// <summary>
    /// bFirst picks the first-win group ID over the normal-win one; on failure both IDs are logged.
    /// </summary>
    public int GetWinReward(bool bFirst, ref G_CostRewardGroup costReward)
    {
        int iRet = 0;

        if (bFirst)
        {
            iRet = FightTeamStructs.G_GetCostRewardGroup(m_scrCheckpoint.iFirstWin, ref costReward);
        }
        else
        {
            iRet = FightTeamStructs.G_GetCostRewardGroup(m_scrCheckpoint.iNomalWin, ref costReward);
        }

        if (iRet == 0)
        {
            Debug.LogError("error cpid = " + m_scrCheckpoint.iCPID + 
				"iFirst = " + m_scrCheckpoint.iFirstWin +
				"nomal:" + m_scrCheckpoint.iNomalWin);
        }

        return iRet;
    }

    /// <summary>
    /// A full snapshot restamps all six slot times, because every iLeftTime in it counts from this
    /// moment.
    /// </summary>
    public void SetInfo(CMD_G_ElementTowerInfo towerInfo)
    {
        m_netInfo = towerInfo;
        this.SetOccupyTime();
    }

    public void SetInfo(CMD_G_ElementFloor elemFloor)
    {
        // CheckSlotID logs an out-of-range slot ID, and the update is then dropped.
        if (!this.CheckSlotID(elemFloor.iSlotID))
        {
            return;
        }

        // Only this slot's time is restamped, so the other slots keep counting from their own
        // updates.
        m_netInfo.slotInfo[elemFloor.iSlotID] = elemFloor.slotInfo;
        this.SetOccupyTime(elemFloor.iSlotID);
    }

    public void SetInfo(CMD_G_ElementFloorOccupySuc occupySuc)
    {
        if (!this.CheckSlotID(occupySuc.iSlot))
        {
            return;
        }

        m_netInfo.slotInfo[occupySuc.iSlot] = occupySuc.slotInfo;
        this.SetOccupyTime(occupySuc.iSlot);
    }

    /// <summary>
    /// Fight records are appended in arrival order; nothing here removes them or checks for
    /// duplicates.
    /// </summary>
    public void SetInfo(CMD_G_TowerFightExample tfe)
    {
        m_fightExp.Add(tfe);
    }

    public void SetTreasure(int iTreasureID)
    {
        m_iTreasureID = iTreasureID;
    }

    public List<CMD_G_TowerFightExample> GetFightExp()
    {
        return m_fightExp;
    }

    /// <summary>
    /// Subtracts the whole seconds elapsed since the slot was stored from the server's iLeftTime.
    /// For example, iLeftTime 300 stored at second 1000 and read at second 1090 gives 210. An empty
    /// slot (user 0) or an invalid ID yields 0, and the result goes negative once the time has run
    /// out.
    /// </summary>
    public int GetSlotLeftTime(int iSlotID)
    {
        if (!this.CheckSlotID(iSlotID))
        {
            return 0;
        }

        if (m_netInfo.slotInfo[iSlotID].userInfo.dwUser == 0)
        {
            return 0;
        }

        return m_netInfo.slotInfo[iSlotID].iLeftTime - 
			((int)Time.realtimeSinceStartup - m_iSaveOccupyTime[iSlotID]);
    }

    public int GetSlotLeftProtectTime(int iSlotID)
    {
        G_TowerProductReward out_TowerProductReward = new G_TowerProductReward();
        this.GetProductReward(iSlotID, ref  out_TowerProductReward);

        // The result is the gap between PROTECT_TIME and the product reward's iOccupyTime plus the
        // remaining occupy time. The lookup result is ignored, so an unknown reward leaves
        // iOccupyTime at its default.
        return TowerAreaData.PROTECT_TIME - out_TowerProductReward.iOccupyTime + GetSlotLeftTime(iSlotID);
    }

    public bool IsMySlot(int iSlotID)
    {
        if (!this.CheckSlotID(iSlotID))
        {
            return false;
        }

        if (m_netInfo.slotInfo[iSlotID].userInfo.dwUser == PlayerInfo.m_dwGameID)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears ownership locally only when the local player holds the slot, and restamps it so
    /// GetSlotLeftTime reads 0 for the now-empty slot.
    /// </summary>
    public void LostMySlot(int iSlotID)
    {
        if (!this.CheckSlotID(iSlotID))
        {
            return;
        }

        if (m_netInfo.slotInfo[iSlotID].userInfo.dwUser == PlayerInfo.m_dwGameID)
        {
            m_netInfo.slotInfo[iSlotID].userInfo.dwUser = 0;
            this.SetOccupyTime(iSlotID);
        }
    }

    // 该层是否占领了槽位
    public int FindMySlot()
    {
        // Returns the first slot index 0 to 5 held by the local player, or -1 when none is held;
        // the fixed loop stays within 0 to 5 without CheckSlotID.
        int iRet = -1;
        for (int i = 0; i < 6; ++i)
        {
            if (m_netInfo.slotInfo[i].userInfo.dwUser == PlayerInfo.m_dwGameID)
            {
                iRet = i;
                break;
            }
        }

        return iRet;
    }

    public bool IsFriendSlot(int iSlotID, ref ElemTowerUserInfo userInfo)
    {
        if (!this.CheckSlotID(iSlotID))
        {
            return false;
        }

        // userInfo is written for every valid ID, even when false is returned for an empty or
        // non-friend slot.
        userInfo = m_netInfo.slotInfo[iSlotID].userInfo;
        if (userInfo.dwUser == 0 || !SocialData.IsFriend(userInfo.dwUser))
        {
            return false;
        }

        return true;
    }

    public bool IsAlreadyHelpd(int iSlotID)
    {
        // An invalid slot reports true, the same answer as when the local player is already in the
        // helper list.
        if (!this.CheckSlotID(iSlotID))
        {
            return true;
        }

        uint[] aHelpFriend = m_netInfo.slotInfo[iSlotID].iHelpFriend;
        foreach (uint item in aHelpFriend)
        {
            if (item == PlayerInfo.m_dwGameID)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsFullHelp(int iSlotID)
    {
        // A slot is full once its count of nonzero helper IDs reaches MAX_BE_HELPED_NUM; an
        // invalid slot returns that maximum and so also counts as full.
        int iHelpedNum = this.GetAleadyHelpNum(iSlotID);

        if (iHelpedNum >= TowerAreaData.MAX_BE_HELPED_NUM)
        {
            return true;
        }

        return false;
    }

    public int GetAleadyHelpNum(int iSlotID)
    {
        if (!this.CheckSlotID(iSlotID))
        {
            return TowerAreaData.MAX_BE_HELPED_NUM;
        }

        uint[] aHelpFriend = m_netInfo.slotInfo[iSlotID].iHelpFriend;
        int iHelpedNum = 0;
        foreach (uint item in aHelpFriend)
        {
            if (item != 0)
            {
                iHelpedNum++;
            }
        }

        return iHelpedNum;
    }

    public bool IsOpenedSlot(int iSlotID, ref int iPreCPID)
    {
        if (!this.CheckSlotID(iSlotID))
        {
            return false;
        }

        // iPreCPID receives the checkpoint ID in this slot's table entry, and the slot opens only
        // once TowerAreaData reports that checkpoint passed; an invalid slot leaves iPreCPID
        // unchanged.
        iPreCPID = this.GetSlotPreCPID(iSlotID);

        if( iSlotID == -1 )
        {
            return false;
        }

        if (!TowerAreaData.IsCheckpointPass(iPreCPID))
        {
            return false;
        }

        return true;
    }

    public bool IsOpen()
    {
        return IsPreCpPass() && IsGradeOk();
    }

    private bool IsGradeOk()
    {
        G_TowerArea stArea = new G_TowerArea();
        this.GetTowerArea(ref stArea);

        // The area lookup result is ignored, so an unknown area leaves stArea.iGrade at its
        // default.
        return TownMain.GetMasterInfo().iGrade >= stArea.iGrade;
    }

    public bool IsPreCpPass()
    {
        // On floor 1 the gate is the area's iCPID; on higher floors it is the checkpoint ID minus
        // one, so checkpoint 57 needs 56 passed.
        if (m_iFloor == 1)
        {
            G_TowerArea stArea = new G_TowerArea();
            this.GetTowerArea(ref stArea);
            return TowerAreaData.IsCheckpointPass(stArea.iCPID);
        }

        // 判断通关
        return TowerAreaData.IsCheckpointPass(m_scrCheckpoint.iCPID - 1);
    }

    public bool IsPass()
    {
        return TowerAreaData.IsCheckpointPass(m_scrCheckpoint.iCPID);
    }

    public ElemTowerSlotInfo GetSlotInfo(int iSlotID)
    {
        // An invalid ID returns a new default slot info, so the caller gets a value instead of an
        // index error.
        if (!this.CheckSlotID(iSlotID))
        {
            return new ElemTowerSlotInfo();
        }

        return m_netInfo.slotInfo[iSlotID];
    }

    // 得到临近关卡
    public TowerCheckpointData GetSideCPData(int iSide)
    {
        // Follows iSide next links for a positive value, or -iSide previous links for a negative
        // one, and stops at the end of the chain. For example, iSide 3 with only two next links
        // returns the second one.
        TowerCheckpointData cpData = this;

        if (iSide == 0)
        {
            return cpData;
        }
        else if (iSide > 0)
        {
            for (int i = 0; i < iSide; ++i)
            {
                if (cpData.m_nextCPData == null)
                {
                    break;
                }

                cpData = cpData.m_nextCPData;
            }
        }
        else
        {
            for (int i = iSide; i < 0; ++i)
            {
                if (cpData.m_preCPData == null)
                {
                    break;
                }

                cpData = cpData.m_preCPData;
            }
        }

        return cpData;
    }

    public static void ClearPreCPData()
    {

    }

    public int iFloor
    {
        get
        {
            return m_iFloor;
        }
    }
    public int iCPID
    {
        get
        {
            return m_scrCheckpoint.iCPID;
        }
    }

    public int iAreaID
    {
        get
        {
            return m_scrCheckpoint.iAreaID;
        }
    }

    public bool bBoss 
    { 
        get 
        { 
            // Type 1 is the only value treated as a boss.
            return m_scrCheckpoint.iType == 1;
        } 
    }

    public int iTreasureID
    {
        get
        {
            return m_iTreasureID;
        }
    }

    public TowerCheckpointData preCPData
    {
        get 
        { 
            // At the start of the chain this returns this object instead of null.
            return m_preCPData == null ? this : m_preCPData;
        }
    }

    public TowerCheckpointData nextCPData
    {
        get
        {
            // At the end of the chain this returns this object instead of null.
            return m_nextCPData == null ? this : m_nextCPData;
        }
    }

    private int GetSlotPreCPID(int iSlotID)
    {
        // No bounds check here; the only shown caller, IsOpenedSlot, runs CheckSlotID first.
        return m_scrCheckpoint.iSlot[iSlotID];
    }

    private bool CheckSlotID(int iSlotID)
    {
        // Valid slot IDs are 0 to 5, matching the six entries of m_iSaveOccupyTime.
        if (iSlotID < 0 || iSlotID >= 6)
        {
            Debug.LogError("error slot id = " + iSlotID);
            return false;
        }

        return true;
    }

    private void SetOccupyTime(int iSlostID = -1)
    {
        int iCur = (int)Time.realtimeSinceStartup;

        // The default -1 restamps every slot; any other index restamps only that slot, and an
        // index past the array is logged and ignored.
        if (iSlostID == -1)
        {
            // 全部数据
            for (int i = 0; i < m_iSaveOccupyTime.Length; ++i)
            {
                m_iSaveOccupyTime[i] = iCur;
            }
        }
        else
        {
            if (iSlostID >= m_iSaveOccupyTime.Length)
            {
                Debug.LogError("error slot id = " + iSlostID);
                return;
            }

            m_iSaveOccupyTime[iSlostID] = iCur;
        }

    }
}
