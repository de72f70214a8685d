/*
 * Keeps the client-side state of the tower mode and checks player requests before they are sent to
 * the server. Init must run first: it builds one TowerAreaData per configured area, and each
 * constructor also registers its checkpoints in a static map keyed by global checkpoint ID. Player
 * actions go through the *Apply methods, which check local state, show a toast and return false on
 * failure, or send a TowerNetMsg request and return true. Server replies come back through setters
 * such as SetTowerData, GetSlot, SetSlotAward and AddTreasure. Clear resets everything so the next
 * Init rebuilds the tables.
 */
using UnityEngine;

public class TowerAreaData
{
    private const int	CAN_RAID_CP_NUM		= 5;		// 允许扫荡的关卡数量
	//------------------------------------------------

	private int m_iAreaID;
	/// <summary>
	/// Holds this area's checkpoints keyed by local position inside the area, starting at 1, rather
	/// than by global checkpoint ID.
	/// </summary>
	private XMap<int, System.Object> m_checkpointList = new XMap<int, System.Object>();
	/// <summary>
	/// Numbers each checkpoint locally as i - iStartCPID + 1, so with iStartCPID 101, checkpoint
	/// 103 gets number 3. The same object goes into the instance map under that number and into the
	/// static map under its global ID. If the area config is missing, the area stays empty, but
	/// Init still registers it.
	/// </summary>
	private TowerAreaData(int iAreaID)
	{
		m_iAreaID = iAreaID;
		G_TowerArea gTowerArea = new G_TowerArea();
		if(0 == ScriptInfo.G_GetTowerArea(iAreaID, ref gTowerArea))
		{
			Debug.LogError("error area id = " + iAreaID);
			return;
		}
		for(int i = gTowerArea.iStartCPID; i <= gTowerArea.iEndCPID; ++i)
		{
			TowerCheckpointData cpData = new TowerCheckpointData(i,(i - gTowerArea.iStartCPID + 1));
			m_allCheckpointList.Add(i,cpData);
			m_checkpointList.Add(i - gTowerArea.iStartCPID + 1,cpData);
		}
	}

	/// <summary>
	/// Guard for Init; only Clear sets it back to false.
	/// </summary>
	static private bool m_bInit = false;
	static private XMap<int, System.Object> m_towerAreaList = new XMap<int,System.Object>();
	static private XMap<int, System.Object> m_allCheckpointList = new XMap<int,System.Object>();

	/// <summary>
	/// The checkpoint where the player holds a slot, or null when no slot is held; GetSlot and
	/// LoseSlot set it together with m_iMySlotID.
	/// </summary>
	static private TowerCheckpointData m_myCheckpoint = null;
	static private int m_iMySlotID = 0;
	
	static private int m_iMaxHelpCount = 0;
	static private int m_iMaxBeHelpedCount = 0;
	static private int m_iMaxOccupyCount = 0;
	static private int m_iProtectTime = 0;
	static private int m_iFocusOccupyCost = 0;

	static private System.Collections.Generic.List<CMD_G_TowerData> m_towerData = new System.Collections.Generic.List<CMD_G_TowerData>();
	/// <summary>
	/// Highest checkpoint ever reported by the server; FreshTowerData keeps it and ClearTowerData
	/// resets it.
	/// </summary>
	static private int m_iMaxPassCPID = 0;
	/// <summary>
	/// Highest checkpoint reported with a positive iTime. IsCheckpointPass compares against this
	/// value.
	/// </summary>
	static private int m_iCurPassCPID = 0;

	/// <summary>
	/// Checkpoints with a pending treasure, keyed by global checkpoint ID. While it has any entry,
	/// PassApply refuses to start a battle.
	/// </summary>
	static private XMap<int, System.Object> m_treasureData = new XMap<int,System.Object>();

	/// <summary>
	/// A nonzero dwUserID means an unclaimed production reward. OccupyApply blocks on it and
	/// SlotAwardGetApply matches against it.
	/// </summary>
	static private CMD_G_TowerSlotAward m_slotAward = new CMD_G_TowerSlotAward();

	static private System.Collections.Generic.List<CMD_G_TowerMSG> m_towerMsg = new System.Collections.Generic.List<CMD_G_TowerMSG>();

	static private System.Collections.Generic.List<CMD_G_ElementEvent> m_towerFightRecode = new System.Collections.Generic.List<CMD_G_ElementEvent> ();

	static private System.Collections.Generic.List<uint> m_helpedFriendList = new System.Collections.Generic.List<uint>();

	//--------------------public part of any stuff------------------
	static public void Init()
	{
		if(m_bInit)
			return;

		m_bInit = true;
		m_towerAreaList.Clear();

		G_TowerAreaList tAreaList = new G_TowerAreaList(0);
		ScriptInfo.G_GetTowerAreaList(ref tAreaList);
		for(int i=0;i<tAreaList.iCount;++i)
		{
			
			TowerAreaData areaData = new TowerAreaData(tAreaList.iList[i]);
			m_towerAreaList.Add(tAreaList.iList[i],areaData);
		}

		InitGlobValue();
	}

	/// <summary>
	/// Resets every static table, the slot, the reward, the messages, the records, the treasures
	/// and the helped list, plus two panel flags, so the next Init starts from scratch.
	/// </summary>
	static public void Clear()
	{
		Debug.LogError("clear tower data !");
		m_bInit = false;
		m_towerAreaList.Clear();
		m_allCheckpointList.Clear();
		ClearTowerData();
		ClearTowerMSG();
		LoseSlot();
		ClearSlotAward();
		ClearFightRecode();
		ClearTreasure();
		ClearHelpedList();
		TowerMainPanel.Clear();
		TowerFirstPassPanel.m_bHasNewPass = false;
	}

	/// <summary>
	/// Logs when the ID is unknown and then returns null, because obj stays null and the as cast
	/// yields null.
	/// </summary>
	static public TowerAreaData GetAreaByID(int iAreaID)
	{
		TowerAreaData areaData = null;
		System.Object obj = null;
		if(!m_towerAreaList.TryGetValue(iAreaID,out obj))
		{
			Debug.LogError("can find id " + iAreaID);
			
		}
		areaData = obj as TowerAreaData;
		return areaData;
	}
	static public XMap<int, System.Object> GetAreaList()
	{
		return m_towerAreaList;
	}

	static public XMap<int, System.Object> GetCheckpointListByID(int iAreaID)
	{
		TowerAreaData areaData = GetAreaByID(iAreaID);
		if(areaData == null)
			return null;

		return areaData.GetCheckpointList();
	}

	/// <summary>
	/// Unlike GetAreaByID it does not log; an unknown global ID just gives null.
	/// </summary>
	static public TowerCheckpointData GetCheckpointByID(int iCPID)
	{
		TowerCheckpointData cpData = null;
		System.Object obj = null;
		m_allCheckpointList.TryGetValue(iCPID,out obj);
		cpData = obj as TowerCheckpointData;
		return cpData;
	}
	public XMap<int, System.Object> GetCheckpointList()
	{
		return m_checkpointList;
	}

	public int iAreaID
	{
		get {return m_iAreaID;}
	}
	
	static public int MAX_HELP_NUM
	{
		get {return m_iMaxHelpCount;}
	}

	static public int MAX_BE_HELPED_NUM
	{
		get {return m_iMaxBeHelpedCount;}
	}

	static public int MAX_OCCUPY_NUM
	{
		get {return m_iMaxOccupyCount;}
	}

	static public int PROTECT_TIME
	{
		get {return m_iProtectTime;}
	}

	static public int FOCUS_OCCUPY_COST
	{
		get {return m_iFocusOccupyCost;}
	}

	/// <summary>
	/// Converts the highest passed checkpoint into a running floor count across all areas with
	/// CPIDToFloorNum.
	/// </summary>
	static public int iMyMaxFloorNum{get{return CPIDToFloorNum(m_iMaxPassCPID);} }
	static public int iMyMaxCPID{get{return m_iMaxPassCPID;} }
	static public int iMyCurCPID{get{return m_iCurPassCPID;} }
	static public int iMySlotID{get{return m_iMySlotID;} }
	/// <summary>
	/// Left help count is the configured maximum minus the count used so far, taken from the master
	/// info; FreshTowerData sets that used count back to zero.
	/// </summary>
	static public int iMyLeftHelpTime{get{return m_iMaxHelpCount - (int)TownMain.GetMasterInfo().iTowerHelpTime;}}
	static public TowerCheckpointData myCPData {get {return m_myCheckpoint;}}
	static public int iMyNextCPID{get{return TowerMethod.GetNextCPID(m_iCurPassCPID);}}
	//-------------------------------------------------------------
	static private bool CheckArea(TowerAreaData areaData)
	{
		if(!IsTowerFunOpen())
		{
			Toast.Show("必须拥有元素之塔才能进入元素环境！");
			return false;
		}
		return true;
	}

	static private bool CheckCP(TowerCheckpointData cpData)
	{
		if(!IsCheckpointPass(cpData.GetCheckPoint().iCPID))
		{
			Toast.Show("该关卡未开启！");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reads five config entries and keeps each one's fMinVal, truncated to int. A failed lookup is
	/// only logged, and the value is still read from valueRange.
	/// </summary>
	static private void InitGlobValue()
	{
		G_ValueRange valueRange = new G_ValueRange();
		if(!ScriptInfo.GetValueRange(3100,ref valueRange))
			Debug.LogError("error value = " + 3100);
		m_iMaxHelpCount = (int)valueRange.fMinVal;

		if(!ScriptInfo.GetValueRange(3101,ref valueRange))
			Debug.LogError("error value = " + 3101);
		m_iMaxBeHelpedCount = (int)valueRange.fMinVal;

		if(!ScriptInfo.GetValueRange(3102,ref valueRange))
			Debug.LogError("error value = " + 3102);
		m_iMaxOccupyCount = (int)valueRange.fMinVal;

		if(!ScriptInfo.GetValueRange(3107,ref valueRange))
			Debug.LogError("error value = " + 3107);
		m_iProtectTime = (int)valueRange.fMinVal;

		if(!ScriptInfo.GetValueRange(3108,ref valueRange))
			Debug.LogError("error value = " + 3108);
		m_iFocusOccupyCost = (int)valueRange.fMinVal;
	}

	/// <summary>
	/// Sends the enter request for an area and floor range once the tower building check passes.
	/// </summary>
	static public bool EnterApply(int iArea,int iFloorLow,int iFloorHigh)
	{
		if(!CheckArea(GetAreaByID(iArea)))
			return false;
		
		TowerNetMsg.SendEnterArea(iArea,iFloorLow,iFloorHigh);
		return true;
	}
	/// <summary>
	/// Checks run in this order: lord grade against the area, free bag space, no slot already held,
	/// no unclaimed reward, checkpoint known, checkpoint passed, slot opened, and slot not already
	/// the player's own. Only then are stamina and other costs checked.
	/// </summary>
	static public bool OccupyApply(int iAreaID,int iCPID, int iSlotID,int iType)
	{
		G_TowerArea gTowerArea = new G_TowerArea();
		ScriptInfo.G_GetTowerArea(iAreaID,ref gTowerArea);
		CMD_G_MasterData Master = TownMain.GetMasterInfo();
		if(Master.iGrade < gTowerArea.iGrade)
		{
			Toast.Show("需要领主等级 [ff0000]" + gTowerArea.iGrade + "[-] 级开启!"); 
			return false;
		}
		if(!CheckBag()) return false;
		
		if(m_myCheckpoint != null)
		{
			Toast.Show("先放弃您当前占领的生产位置，才可继续占领！");
			return false;
		}
		
		if(m_slotAward.dwUserID != 0)
		{
			Toast.Show("请先领取上一次的生产奖励！");
			return false;
		}
		
		TowerCheckpointData cpData = GetCheckpointByID(iCPID);
		if(cpData == null)
		{
			Debug.LogError("error id = " + iCPID);
			Toast.Show("错误的id = " + iCPID);
			return false;
		}
		// For a checkpoint not yet passed, the toast names the previous checkpoint so the player
		// knows what to clear first.
		if(!IsCheckpointPass(iCPID))
		{
			int preFloorNum = TowerMethod.GetPreCPID(iCPID);
			G_TowerCheckPoint preCP = new G_TowerCheckPoint();
			if(0 == ScriptInfo.G_GetTowerCheckPoint(preFloorNum,ref preCP))
			{
				Debug.LogError("error cpid = " + preFloorNum);
				return false;
			}
			Toast.Show("需要先通关[ff0000]" + Converter.RealTrim(preCP.cName) + "[-],继续努力吧！");
			return false;
		}
		
		int iPreCPID = 0;
		// IsOpenedSlot reports -1 when the slot cannot be opened at all; otherwise it gives the
		// checkpoint that must be passed first.
		if(!cpData.IsOpenedSlot(iSlotID, ref iPreCPID))
		{
			if(iPreCPID == -1)
			{
				Toast.Show("该点未开启");
			}
			else
			{
				G_TowerCheckPoint preCP = new G_TowerCheckPoint();
				if(0 == ScriptInfo.G_GetTowerCheckPoint(iPreCPID,ref preCP))
				{
					Debug.LogError("error cpid = " + iPreCPID);
					return false;
				}
				Toast.Show("需要先通关 " + Converter.RealTrim(preCP.cName));
			}
			return false;
		}
		ElemTowerSlotInfo slotInfo = cpData.GetSlotInfo(iSlotID);
		if(slotInfo.userInfo.dwUser == PlayerInfo.m_dwGameID)
		{
			Toast.Show("够狠，自己的也不愿意放过！");
			return false;
		}
		
		G_TowerProductReward gCostReward = new G_TowerProductReward();
		cpData.GetProductReward(iSlotID,ref gCostReward);
		TeamResoure gResources = TowerMethod.GetOneRes(gCostReward.iCostGroupID,ScriptInfo.VALUE_TYPE_FOOD);
		
		// The food amount from the cost group is added to the current stamina. With stamina 5 and
		// iNum -8 the sum is -3, so the buy-stamina window is asked to open instead of sending.
		if(TownMain.GetMasterInfo().iStamina + gResources.iNum < 0)
		{
			if(MainUI.Singleton != null)
			{
				MainUI.Singleton.SendMessage("OnButtonBuyStamina", SendMessageOptions.DontRequireReceiver);
			}							
			return false;
		}
		else
		{
			if(!GlobalMethod.CalcLackResource(gCostReward.iCostGroupID))
				return false;
		}
		
		TowerNetMsg.SendOccupySlot(iAreaID,iCPID,iSlotID,iType);
		// When the target slot already has a holder, the panel is flagged to load a battle for the
		// takeover.
		if(slotInfo.userInfo.dwUser != 0)
			TowerMainPanel.m_bNeedLoadBatter = true;

		return true;
	}

	static public bool GiveupApply(int iAreaID,int iCPID, int iSlotID)
	{
		// Requires a held slot, and the checkpoint must confirm the given slot is the player's.
		if(m_myCheckpoint == null || m_iMySlotID == -1)
		{
			Toast.Show("您目前没有可放弃的点哦，亲");
			return false;
		}
		
		if(!m_myCheckpoint.IsMySlot(iSlotID))
		{
			Toast.Show("不是你的也想放弃，是要搞破坏吗？");
			return false;
		}
		
		TowerNetMsg.SendGiveupSlot(iAreaID,iCPID,iSlotID);
		
		return true;
	}
	static public bool HelpApply(int iAreaID,int iCPID, int iSlotID)
	{
		if(!IsCheckpointPass(iCPID))
		{
			Toast.Show("必须先通关此关卡！");
			return false;
		}
		
		// Checks help count and bag space before the slot lookup, which fills friendInfo.
		if(iMyLeftHelpTime <= 0)
		{
			Toast.Show("剩余祝福次数不足");
			return false;
		}
		
		if(!CheckBag()) return false;

		TowerCheckpointData cpData = GetCheckpointByID(iCPID);
		ElemTowerUserInfo friendInfo = new ElemTowerUserInfo();
		// IsFriendSlot fills friendInfo even when it fails. If the holder is the player, a toast
		// is shown; otherwise a confirm box offers to add the holder as a friend and passes
		// friendInfo to the SendAddFriend handler.
		if(!cpData.IsFriendSlot(iSlotID,ref friendInfo))
		{
			if(friendInfo.dwUser == PlayerInfo.m_dwGameID)
			{
				Toast.Show("不能给自己祝福！");
			}
			else
			{
				string strAsk = "不是好友，无法祝福\0该玩家不是你的好友，是否添加为好友？";
				MessageBox.Show(MessageBox.MB.CONFIRM,strAsk,TowerNetMsg.Instance.gameObject,"SendAddFriend",friendInfo);
			}
			return false;
		}
		
		// Three limits follow: one help per production on this slot, the slot's help cap, and one
		// help per friend, tracked in m_helpedFriendList.
		if(cpData.IsAlreadyHelpd(iSlotID))
		{
			Toast.Show("单次生产只能祝福一次");
			return false;
		}
		
		if(cpData.IsFullHelp(iSlotID))
		{
			Toast.Show("该好友的祝福次数已满!");
			return false;
		}
		
		if(IsAlreadyHelped(friendInfo.dwUser))
		{
			Toast.Show("一个好友一天只能祝福一次");
			return false;
		}
		
		TowerNetMsg.SendHelpSlot(iAreaID,iCPID,friendInfo.dwUser,iSlotID);
		return true;
	}

	static public bool PassApply(int iCPID)
	{
		if(!CheckBag()) return false;
		
		TowerCheckpointData cpData = GetCheckpointByID(iCPID);
		if(cpData == null || !cpData.IsOpen())
		{
			Toast.Show("该关卡未开启！");
			return false;
		}
		// Pending treasures must be settled first; if the tower main panel is open, the treasure
		// list is shown instead of starting a battle.
		if(m_treasureData.Count > 0)
		{
			if(MasterWnd.Wnd is TowerMainPanel)
			{
				TowerUseTreasurePanel.InitList(MasterWnd.Wnd.gameObject);
			}
			return false;
		}
		// The master status is set to battle before the request goes out.
		MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;			
		TowerNetMsg.SendPassCheckpoint(iCPID);
		return true;
	}

	static public bool RaidsApply()
	{
		if(!CheckBag()) return false;

		// Raids cover the checkpoints after the current one up to the checkpoint five floors below
		// the highest reached. If the current one is already at or above that top, nothing is
		// sent.
		int iTopCPID = GetCanRaidsCPID();
		if(m_iCurPassCPID >= iTopCPID)
		{
			Toast.Show("您目前没有可以扫荡的关卡！");
			return false;
		}

		TowerNetMsg.SendRaidsCheckpoint(TowerMethod.GetNextCPID(m_iCurPassCPID),iTopCPID);
		return true;
	}

	static public void SetTowerData(CMD_G_TowerData[] datas)
	{
		foreach(CMD_G_TowerData data in datas)
		{
			SetTowerData(data);
		}
	}
	/// <summary>
	/// The max is raised for every report, but the current value only when iTime &gt; 0. An entry
	/// with the same CPID is removed and the new one appended, so replaced data moves to the end of
	/// the list.
	/// </summary>
	static public void SetTowerData(CMD_G_TowerData data)
	{
		if(m_iMaxPassCPID < data.iCPID)
			m_iMaxPassCPID = data.iCPID;
		if(data.iTime > 0)
		{
			if(m_iCurPassCPID < data.iCPID)
				m_iCurPassCPID = data.iCPID;
		}
		if(m_towerData.Count == 0)
		{
			m_towerData.Add(data);
		}
		else
		{
			int i = 0;
			for(;i<m_towerData.Count;++i)
			{
				if(m_towerData[i].iCPID == data.iCPID)
					break;
			}
			if(i < m_towerData.Count)
			{
				m_towerData.RemoveAt(i);
			}
			m_towerData.Add(data);
		}

		// A nonzero treasure ID also registers the checkpoint in the treasure table.
		if(data.iTreasureID != 0)
			AddTreasure(data.iCPID,data.iTreasureID);
	}

	/// <summary>
	/// Starts a new round: clears current progress, treasures, the slot reward and the used help
	/// count, but keeps m_iMaxPassCPID, so IsCheckpointFirst still knows which checkpoints were
	/// ever cleared.
	/// </summary>
	static public void FreshTowerData()
	{
		m_iCurPassCPID = 0;
		m_towerData.Clear();
		ClearTreasure();
		ClearSlotAward();
		CMD_G_MasterData masterData = TownMain.GetMasterInfo();
		masterData.iTowerHelpTime = 0;
		TownMain.SetMasterInfo(masterData,false);
		TowerMainPanel.Clear();
		TowerFirstPassPanel.m_bHasNewPass = false;
	}

	static public void ClearTowerData()
	{
		m_iCurPassCPID = 0;
		m_iMaxPassCPID = 0;
		m_towerData.Clear();
	}
	
	/// <summary>
	/// The first treasure for a checkpoint adds it to m_treasureData; a later one just overwrites
	/// the checkpoint's treasure ID. Unknown checkpoint IDs are logged and ignored.
	/// </summary>
	static public void AddTreasure(int iCPID,int iTreasureID)
	{
		TowerCheckpointData cpData = null;
		System.Object obj = null;
		if(!m_treasureData.TryGetValue(iCPID,out obj))
		{
			if(!m_allCheckpointList.TryGetValue(iCPID,out obj))
			{
				Debug.LogError("error id = " + iCPID);
				return;		
			}
			cpData = obj as TowerCheckpointData;
			cpData.SetTreasure(iTreasureID);
			m_treasureData.Add(iCPID,cpData);
		}
		else
		{
			cpData = obj as TowerCheckpointData;
			cpData.SetTreasure(iTreasureID);
		}
	}

	/// <summary>
	/// Returns how many treasures remain, so the caller can tell when the table is empty; an
	/// unknown ID leaves the count unchanged.
	/// </summary>
	static public int DelTreasure(int iCPID,int iTreasureID)
	{
		TowerCheckpointData cpData = null;
		System.Object obj = null;
		if(!m_treasureData.TryGetValue(iCPID,out obj))
		{
			Debug.LogError("error id = " + iCPID);
			return m_treasureData.Count;
		}
		else
		{
			cpData = obj as TowerCheckpointData;
			cpData.SetTreasure(0);
			m_treasureData.Remove(iCPID);
			return m_treasureData.Count;
		}
	}

	/// <summary>
	/// Also zeroes the treasure on every known checkpoint, not just those listed in the table.
	/// </summary>
	static public void ClearTreasure()
	{
		m_treasureData.Clear();
		foreach(TowerCheckpointData data in m_allCheckpointList.Values)
		{
			data.SetTreasure(0);
		}
	}
	static public XMap<int,System.Object> GetTreasure()
	{
		return m_treasureData;
	}

	/// <summary>
	/// Example with areas 101..110 and 201..210: the highest reached is 205, floor 15; 15 - 5 gives
	/// floor 10, which maps back to checkpoint 110.
	/// </summary>
	static public int GetCanRaidsCPID()
	{
		int iNum = iMyMaxFloorNum - CAN_RAID_CP_NUM;
		return FloorNumToCPID(iNum);
	}

	/// <summary>
	/// Adds up the attribute rewards of every configured checkpoint whose ID is at most iCPID. With
	/// the areas above and iCPID 205, that is 101..110 plus 201..205, 15 rewards. A config error
	/// stops the sum early and keeps what was added so far.
	/// </summary>
	static public void AddBatterData(int iCPID, ref CMD_G_BattleStatusData bsd, ref float fHPCF)
	{
		if(iCPID == 0) return;
		G_TowerAreaList areaList = new G_TowerAreaList(0);
		ScriptInfo.G_GetTowerAreaList(ref areaList);
		G_TowerArea areaData = new G_TowerArea();
		G_TowerCheckPoint cpData = new G_TowerCheckPoint();
		for(int i = 0; i < areaList.iCount; ++i)
		{
			if(0 == ScriptInfo.G_GetTowerArea(areaList.iList[i],ref areaData))
			{
				Debug.LogError("error id = " + areaList.iList[i]);
				return;
			}
			for(int j = areaData.iStartCPID; j <= areaData.iEndCPID && j <= iCPID; ++j)
			{
				if(0 == ScriptInfo.G_GetTowerCheckPoint(j,ref cpData))
				{
					Debug.LogError("error id = " + j);
					return;
				}
				CalBatterDataAdd(cpData.iPersonRewardID,ref bsd, ref fHPCF);
			}
		}
	}

	/// <summary>
	/// A reward has four type and amount pairs; a type of 0 marks an unused pair.
	/// </summary>
	static public void CalBatterDataAdd(int iAID, ref CMD_G_BattleStatusData bsd, ref float fHPCF)
	{
		G_AttributesReward attrReward = new G_AttributesReward();
		if(0 == ScriptInfo.G_GetAttributesReward(iAID,ref attrReward))
		{
			Debug.LogError("error id = " + iAID);
			return;
		}

		if(attrReward.iResType1 != 0)
			AddBatterData(attrReward.iResType1,attrReward.fResNum1, ref bsd, ref fHPCF);
		if(attrReward.iResType2 != 0)
			AddBatterData(attrReward.iResType2,attrReward.fResNum2, ref bsd, ref fHPCF);
		if(attrReward.iResType3 != 0)
			AddBatterData(attrReward.iResType3,attrReward.fResNum3, ref bsd, ref fHPCF);
		if(attrReward.iResType4 != 0)
			AddBatterData(attrReward.iResType4,attrReward.fResNum4, ref bsd, ref fHPCF);

	}

	/// <summary>
	/// Needs at least one free bag slot and one free element slot, and checks them in that order.
	/// </summary>
	static public bool CheckBag()
	{
		if(MasterItem.SearchEmptySlot(ScriptInfo.ITEM_SLOT_BAG) == 0)
		{
			Toast.Show(GSTR.dictErrorInfo[(int)ENUM_UseItemFail.EUI_NO_SLOT]);
			return false;
		}
		if(ElmWndPower.CalcEmptySlot() == 0)
		{
			Toast.Show(GSTR.dictErrorInfo[(int)ENUM_UseItemFail.EUI_NO_ELM_SLOT]);
			return false;
		}
		return true;
	}
	
    static public bool IsTowerFunOpen()
    {
        BuildingDataInfo buildingData = BuildingManager.GetBuildingData( (int)E_BuildingID.元素塔 );
        if( buildingData != null && buildingData.iBuildingGrade > 0 )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Relies on checkpoint IDs rising along the tower, so passing one checkpoint counts as passing
    /// every lower ID.
    /// </summary>
    static public bool IsCheckpointPass(int iCPID)
    {
        return iCPID <= m_iCurPassCPID ;
    }

	/// <summary>
	/// True for any checkpoint above the highest ever reported, meaning its clear would be a first
	/// clear.
	/// </summary>
	static public bool IsCheckpointFirst(int iCPID)
	{
		return iCPID > m_iMaxPassCPID;
	}

    static public bool IsCheckpointOpen(int iCPID)
    {
        TowerCheckpointData cpData = GetCheckpointByID(iCPID);
        if(cpData != null && cpData.IsOpen())
        {
            return true;
        }
        return false;
    }

	public int GetTowerArea(ref G_TowerArea towerArea)
	{
		int nRslt = ScriptInfo.G_GetTowerArea(m_iAreaID,ref towerArea);
		if(nRslt == 0)
		{
			Debug.LogError("error area id = " + m_iAreaID);
		}
		return nRslt;
	}
	static public void GetSlot(TowerCheckpointData cpData, int iSlot)
	{
		m_myCheckpoint = cpData;
		m_iMySlotID = iSlot; 
	}
	static public TowerCheckpointData LoseSlot()
	{
		TowerCheckpointData lostCP = m_myCheckpoint;
		if(m_myCheckpoint != null && m_iMySlotID != -1)
		{
			m_myCheckpoint.LostMySlot(m_iMySlotID);
		}
		m_myCheckpoint = null;
		m_iMySlotID = 0;
		return lostCP;
	}

	/// <summary>
	/// An area is open when the lord's grade meets its requirement and the checkpoint named in its
	/// iCPID field has been passed.
	/// </summary>
	public bool IsOpen()
	{
		G_TowerArea gTowerArea = new G_TowerArea();
		GetTowerArea(ref gTowerArea);
		CMD_G_MasterData Master = TownMain.GetMasterInfo();
		if(gTowerArea.iGrade > Master.iGrade)
		{
			return false;
		}

		if(!IsCheckpointPass(gTowerArea.iCPID))
		{
			return false;
		}
		
		return true;
	}

	public bool IsPass()
	{
		G_TowerArea gTowerArea = new G_TowerArea();
		GetTowerArea(ref gTowerArea);
		return IsCheckpointPass(gTowerArea.iCPID);
	}

	/// <summary>
	/// Returns the last open area in the map's enumeration order, or null if none is open.
	/// </summary>
	static public TowerAreaData GetSuitabelArea()
	{
		TowerAreaData data = null;

		foreach(TowerAreaData chkPoint in m_towerAreaList.Values)
		{
			if(chkPoint.IsOpen())
				data = chkPoint;
		}

		return data;
	}

	/// <summary>
	/// Gives the first checkpoint of a page of ten by local number: page 0 gives 1, page 2 gives
	/// 21. Returns null past the area's end.
	/// </summary>
	public TowerCheckpointData GetSuitabelCp(int iPage = 0)
	{
		int iCPID = iPage * 10 + 1;
		TowerCheckpointData cp = null;
		System.Object obj = null;
		m_checkpointList.TryGetValue(iCPID,out obj);
		cp = obj as TowerCheckpointData;
		return cp;
	}

	/// <summary>
	/// Returns clan members whose tower progress is at or beyond iCPID, or an empty list when there
	/// is no clan data or member map.
	/// </summary>
	static public System.Collections.Generic.List<CMD_G_FightTeamMember> GetTeamPass(int iCPID)
	{
		System.Collections.Generic.List<CMD_G_FightTeamMember> iList = new System.Collections.Generic.List<CMD_G_FightTeamMember>();
		if(ClanData.MyData == null)
			return iList;
		XMap<long,System.ValueType> data = ClanData.MyData[(int)ClanData.MEMBER] as XMap<long,System.ValueType>;
		if(data == null)
			return iList;
		foreach(System.ValueType value in data.Values)
		{
			CMD_G_FightTeamMember member = (CMD_G_FightTeamMember)value;
			if(member.iTowerCPID >= iCPID)
				iList.Add(member);
		}
		return iList;
	}

	/// <summary>
	/// The type number chooses which field of bsd receives fNum. Integer fields take fNum truncated
	/// by the cast, one type adds to fHPCF instead of bsd, and unknown types are only logged.
	/// </summary>
	static private void AddBatterData(int iType,float fNum,ref CMD_G_BattleStatusData bsd, ref float fHPCF)
	{
		switch(iType)
		{
		case 13:
			bsd.iMaxHP += (int)fNum;
			break;
		case 15:
			bsd.iMaxMP += (int)fNum;
			break;
		case 14:
			fHPCF += fNum;
			break;
		case 18:
			bsd.iStrenth += (int)fNum;
			break;
		case 19:
			bsd.iAgility += (int)fNum;
			break;
		case 20:
			bsd.iIntellent += (int)fNum;
			break;
		case 21:
			bsd.iSpirit += (int)fNum;
			break;
		case 22:
			bsd.fHitRate += fNum;
			break;
		case 23:
			bsd.fDodgeRate += fNum;
			break;
		case 24:
			bsd.fCritRate += fNum;
			break;
		case 25:
			bsd.fResilient += fNum;
			break;
		case 26:
			bsd.fDmgIncPercent += fNum;
			break;
		case 27:
			bsd.fDmgDecPercent += fNum;
			break;
		case 16:
			bsd.iAttack += (int)fNum;
			break;
		case 17:
			bsd.iDefence += (int)fNum;
			break;
		default:
			Debug.LogError("error type = " + iType);
			break;
		}
	}

	static public void SetSlotAward(CMD_G_TowerSlotAward tsa)
	{
		m_slotAward = tsa;
	}

	static public CMD_G_TowerSlotAward GetSlotAward()
	{
		return m_slotAward;
	}

	static public void ClearSlotAward()
	{
		m_slotAward = new CMD_G_TowerSlotAward();
	}

	/// <summary>
	/// Messages are matched by iTime, so a repeated time replaces the older message and moves it to
	/// the end.
	/// </summary>
	static public void SetTowerMSG(CMD_G_TowerMSG tMsg)
	{
		int i = 0;
		for(;i<m_towerMsg.Count;++i)
		{
			if(m_towerMsg[i].iTime == tMsg.iTime)
				break;
		}
		if(i < m_towerMsg.Count)
		{
			m_towerMsg.RemoveAt(i);
		}
		m_towerMsg.Add(tMsg);
	}

	static public void ClearTowerMSG()
	{
		m_towerMsg.Clear();
	}
	
	static public System.Collections.Generic.List<CMD_G_TowerMSG> GetTowerMSG()
	{
		return m_towerMsg;
	}
	
	/// <summary>
	/// Refuses when more entries are requested than messages are held locally.
	/// </summary>
	static public bool TowerMsgReadApply(long[] iTime,int[] iType)
	{
		System.Collections.Generic.List<CMD_G_TowerMSG> towerMsg = GetTowerMSG();
		if(towerMsg.Count < iTime.Length)
		{
			Toast.Show("没有可查看的消息！");
			return false;
		}
		
		TowerNetMsg.SendTowerMsgRead(iTime,iType);
		return true;
	}

	/// <summary>
	/// Sends fight data to the checkpoint it names; unknown IDs are logged and dropped.
	/// </summary>
	static public void SetFightInfo(CMD_G_TowerFightExample tfe)
	{
		TowerCheckpointData cpData = null;
		System.Object obj = null;
		if(!m_allCheckpointList.TryGetValue(tfe.iCPID,out obj))
		{
			Debug.LogError("error id = " + tfe.iCPID);
			return;		
		}
		cpData = obj as TowerCheckpointData;
		cpData.SetInfo(tfe);
	}

	/// <summary>
	/// Counts floors across areas in list order: full areas before the one holding iCPID add their
	/// size, then the offset inside that area is added. With 101..110 and 201..210, checkpoint 205
	/// gives 10 + 5 = 15.
	/// </summary>
	static public int CPIDToFloorNum(int iCPID)
	{
		int iResult = 0;
		
		G_TowerAreaList areaList = new G_TowerAreaList(0);
		ScriptInfo.G_GetTowerAreaList(ref areaList);
		G_TowerArea gArea = new G_TowerArea();
		for(int i = 0; i < areaList.iCount; ++i)
		{
			if(0 == ScriptInfo.G_GetTowerArea(areaList.iList[i],ref gArea))
			{
				Debug.LogError("error id = " + areaList.iList[i]);
				break;
			}
			if(gArea.iEndCPID >= iCPID)
			{
				iResult += (iCPID - gArea.iStartCPID + 1);
				break;
			}
			else
			{
				iResult += (gArea.iEndCPID - gArea.iStartCPID + 1);
			}
		}
		return iResult;
		
	}
	
	/// <summary>
	/// Inverse of CPIDToFloorNum: floor 10 gives 110 and floor 15 gives 205. A floor past the total
	/// gives the last area's end; floor 0 gives one below the first area's start (100 here).
	/// </summary>
	static public int FloorNumToCPID(int iFloorNum)
	{
		int iResult = 0;
		int iTotalNum = 0;
		
		G_TowerAreaList areaList = new G_TowerAreaList(0);
		ScriptInfo.G_GetTowerAreaList(ref areaList);
		G_TowerArea gArea = new G_TowerArea();
		for(int i = 0; i < areaList.iCount; ++i)
		{
			if(0 == ScriptInfo.G_GetTowerArea(areaList.iList[i],ref gArea))
			{
				Debug.LogError("error id = " + areaList.iList[i]);
				break;
			}
			iTotalNum += (gArea.iEndCPID - gArea.iStartCPID + 1);
			if(iTotalNum >= iFloorNum)
			{
				iResult = gArea.iEndCPID -(iTotalNum - iFloorNum);
				break;
			}
			else
			{
				iResult = gArea.iEndCPID;
			}
		}
		return iResult;
	}

	/// <summary>
	/// Resets the battle result and sets the tower battle parameters for the checkpoint's area
	/// before asking to view the fight.
	/// </summary>
	static public bool LookFightApply(int iCPID,int iIndex)
	{
		G_TowerCheckPoint cpData = new G_TowerCheckPoint();
		if(0 == ScriptInfo.G_GetTowerCheckPoint(iCPID,ref cpData))
		{
			Debug.LogError("error cpid = " + iCPID);
			Toast.Show("元素之塔配置错误！");
			return false;
		}
		BattleMain.SetResultData(new CMD_G_FightingReward());
		BattleMain.SetTowerParam(cpData.iAreaID,true);

		TowerNetMsg.SendTowerLookFight(iCPID,iIndex);
		return true;
	}

	/// <summary>
	/// Keeps the newest record first and at most eight records, dropping the oldest.
	/// </summary>
	static public void AddFightRecode(CMD_G_ElementEvent elemEvent)
	{
		m_towerFightRecode.Insert(0,elemEvent);
		if(m_towerFightRecode.Count > 8)
			m_towerFightRecode.RemoveAt(m_towerFightRecode.Count -1);
	}

	static public void ClearFightRecode()
	{
		m_towerFightRecode.Clear();
	}

	static public System.Collections.Generic.List<CMD_G_ElementEvent> GetFightRecode()
	{
		return m_towerFightRecode;
	}

	/// <summary>
	/// The stored reward must belong to this player and match both the checkpoint, held in iFloor,
	/// and the slot.
	/// </summary>
	static public bool SlotAwardGetApply(int iCPID,int iSlot)
	{
		if(!CheckBag()) return false;
		
		CMD_G_TowerSlotAward gTowerSlotAward = GetSlotAward();
		if(gTowerSlotAward.dwUserID != PlayerInfo.m_dwGameID || gTowerSlotAward.iFloor != iCPID || gTowerSlotAward.iSlot != iSlot)
		{
			Toast.Show("你没有奖励可领取，别太贪心！");
			return false;
		}
		
		TowerNetMsg.SendSlotAwardApply(iCPID,iSlot);
		return true;
	}

	static public void AddHelpedFriend(uint id)
	{
		m_helpedFriendList.Add (id);
	}

	static public void ClearHelpedList()
	{
		m_helpedFriendList.Clear();
	}

	static public bool IsAlreadyHelped(uint dwFriendID)
	{
		return m_helpedFriendList.Contains(dwFriendID);
	}

	/// <summary>
	/// Use type 1 or 2 selects which cost group must be affordable; any other type is rejected.
	/// </summary>
	static public bool UseTreasureApply(int iCPID,int iTreasure,int iUseType)
	{
		if(!CheckBag()) return false;

		G_TowerTreasureBase gTowerBaseTreasure = new G_TowerTreasureBase();
		if(0 == ScriptInfo.G_GetTowerTreasureBase(iTreasure,ref gTowerBaseTreasure))
		{
			Toast.Show("宝箱ID错误 ！");
			Debug.LogError("error id = " + iTreasure);
			return false;
		}
		if(iUseType == 1)
		{
			if(!GlobalMethod.CalcLackResource(gTowerBaseTreasure.iCostGroup1))
				return false;
		}
		else if(iUseType == 2)
		{
			if(!GlobalMethod.CalcLackResource(gTowerBaseTreasure.iCostGroup2))
				return false;
		}
		else
		{
			Toast.Show("不支持的开启方式！");
			Debug.LogError("error use type = " + iUseType);
			return false;
		}

		TowerNetMsg.SendUseTreasure(iCPID,iTreasure,iUseType);
		return true;
	}
	/// <summary>
	/// Sends the give-up request with no local check and always returns true.
	/// </summary>
	static public bool GiveupTreasure(int iCPID,int iTreasureID)
	{
		TowerNetMsg.SendTreasureGiveup(iCPID,iTreasureID);
		return true;
	}
}
