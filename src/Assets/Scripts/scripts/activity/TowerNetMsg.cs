/*
 * Handles the client side of the tower mode's network traffic: it registers for tower packets,
 * decodes each payload into its message struct, and pushes the result into TowerAreaData, the
 * master's resources via TownMain, and the TowerMainPanel display. Requests go the other way
 * through static Send methods, each of which fills a struct stamped with the player's game id,
 * serializes it, and sends it under MAIN_G_ELEMENT_TOWER. Replies return through HandleNetMsg. The
 * single live instance holds a queue of pending tower message types. AddMsgType fills that queue
 * and ShowMsg drains it, but only in the main scene. Handlers that start a fight set the battle
 * status, give BattleMain its result data and tower parameters, and load the battle only when
 * BattleMain reports its data is full.
 */
using System;
using System.Collections.Generic;

public class TowerNetMsg : GameMsgHandler
{
	/// <summary>
	/// Set in Start and cleared in OnDestroy. The static ShowMsg and AddMsgType do nothing while it
	/// is null, so message types that arrive before Start or after destruction are dropped.
	/// </summary>
	private static TowerNetMsg m_hInstance = null;

	/// <summary>
	/// Pending tower message types waiting for ShowMsg. AddMsgType keeps it free of duplicates and
	/// of zero. Each value is used as a key into TowerDefineEx.m_towerMsg.
	/// </summary>
	private List<int> m_iMsgType = new List<int>();

	/// <summary>
	/// Records this object as the instance, then registers every main/sub id pair this handler
	/// serves. HandleNetMsg has a case for each pair registered here, so a new pair needs both a
	/// registration and a case. SUB_G_ELEMENT_TOWER_SCENCE_INFO is registered under two main ids,
	/// and each carries a different payload shape.
	/// </summary>
	private void Start()
	{
		TowerNetMsg.m_hInstance = this;
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ELEMENT_TOWER_SCENCE_INFO);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ELEMENT_TOWER_EVENT_INFO);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_INFO);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_SCENCE_INFO);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_FLOOR_CHANGE);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_LOSE);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_SUC);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_FOCUSOCCUPY_COST);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_FAIL);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_SUC);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_FRIEND_HELP);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_EXIT_SUC);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_EVENT_ADD);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_LOOK_FAIL);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_TOWER_DATA_INFO);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_DATA_UPDATE);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_APPLY_SUC);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_APPLY_FAIL);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_SUC);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_RAIDS_SUC);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_RAIDS_FAIL);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_GET_TREASURE);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_USE_TREASURE_SUC);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_USE_TREASURE_FAIL);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_TOWER_SLOTAWARD_INFO);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_TOWER_MSG_INFO);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_TOWER_FIGHT_INFO);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_SLOTAWARD_UPDATE);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_SLOTAWARD_SUC);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_SLOTAWARD_FAIL);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_LOOK_FIGHT_NO);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_FIGHT_ADD);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_TREASURE_ABANDON_FAIL);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_TREASURE_ABANDON_SUC);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_DATA_REFRESH);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_FRIEND_OCCUPY_SLOT);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TOWER_CP_PASS_PVE);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TOWER_CP_PASS_PVP);
		base.RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TOWER_CP_PASS_PVP_LOOK);
	}

	/// <summary>
	/// Clears the static instance before unregistering, so static callers stop using this object's
	/// message queue from here on.
	/// </summary>
	private void OnDestroy()
	{
		TowerNetMsg.m_hInstance = null;
		base.UnregisterNetEventSelf();
	}

	/// <summary>
	/// Routes by main id and then by sub id. Any pair without a case is logged as an error and
	/// dropped. Each handler receives the raw payload bytes and decodes them itself.
	/// </summary>
	public override void HandleNetMsg(CMD_Net_Mes netData)
	{
		switch ((CMD_GAME)netData.dwMainID)
		{
		case CMD_GAME.MAIN_G_ENTER_ENV:
			switch ((CMD_GAME)netData.dwSubID)
			{
			// Under ENTER_ENV the scene info is a single checkpoint struct. Under ELEMENT_TOWER
			// the same sub id carries an array of them and goes to RecvTowerSceneListInfo.
			case CMD_GAME.SUB_G_ELEMENT_TOWER_SCENCE_INFO:
				this.RecvTowerSceneInfo(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_DATA_INFO:
				this.SUB_G_TOWER_DATA_INFO(netData.byteData);
				break;
			// The slot award info sent on entering uses the same decoding and bookkeeping as a
			// later slot award update.
			case CMD_GAME.SUB_G_TOWER_SLOTAWARD_INFO:
				this.SUB_G_TOWER_SLOTAWARD_UPDATE(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_MSG_INFO:
				this.SUB_G_TOWER_MSG_INFO(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_FIGHT_INFO:
				this.SUB_G_TOWER_FIGHT_INFO(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ELEMENT_TOWER_EVENT_INFO:
				this.SUB_G_ELEMENT_TOWER_EVENT_INFO(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_INFO:
				this.SUB_G_ELEMENT_TOWER_HELP_INFO(netData.byteData);
				break;
			default:
				UnityEngine.Debug.LogError("error msg:MainID = " + (CMD_GAME)netData.dwMainID + " SubID = " + (CMD_GAME)netData.dwSubID);
				break;
			}
			break;
		case CMD_GAME.MAIN_G_ELEMENT_TOWER:
			switch ((CMD_GAME)netData.dwSubID)
			{
			case CMD_GAME.SUB_G_ELEMENT_TOWER_SCENCE_INFO:
				this.RecvTowerSceneListInfo(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ELEMENT_TOWER_FLOOR_CHANGE:
				this.RecvTowerFloorChange(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_LOSE:
				this.SUB_G_ELEMENT_TOWER_OCCUPY_LOSE(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_SUC:
				this.SUB_G_ELEMENT_TOWER_OCCUPY_SUC(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ELEMENT_TOWER_FOCUSOCCUPY_COST:
				this.SUB_G_ELEMENT_TOWER_FOCUSOCCUPY_COST(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_FAIL:
				this.SUB_G_ELEMENT_TOWER_HELP_FAIL(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_SUC:
				this.SUB_G_ELEMENT_TOWER_HELP_SUC(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ELEMENT_TOWER_FRIEND_HELP:
				this.SUB_G_ELEMENT_TOWER_FRIEND_HELP(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ELEMENT_TOWER_EVENT_ADD:
				this.SUB_G_ELEMENT_TOWER_EVENT_ADD(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ELEMENT_TOWER_LOOK_FAIL:
				this.SUB_G_ELEMENT_TOWER_LOOK_FAIL(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ELEMENT_TOWER_EXIT_SUC:
				this.SUB_G_ELEMENT_TOWER_EXIT_SUC(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_DATA_UPDATE:
				this.SUB_G_TOWER_DATA_UPDATE(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_PASS_APPLY_SUC:
				this.SUB_G_TOWER_PASS_APPLY_SUC(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_PASS_APPLY_FAIL:
				this.SUB_G_TOWER_PASS_APPLY_FAIL(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_PASS_SUC:
				this.SUB_G_TOWER_PASS_SUC(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_RAIDS_SUC:
				this.SUB_G_TOWER_RAIDS_SUC(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_RAIDS_FAIL:
				this.SUB_G_TOWER_RAIDS_FAIL(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_GET_TREASURE:
				this.SUB_G_TOWER_GET_TREASURE(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_USE_TREASURE_SUC:
				this.SUB_G_TOWER_USE_TREASURE_SUC(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_USE_TREASURE_FAIL:
				this.SUB_G_TOWER_USE_TREASURE_FAIL(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_SLOTAWARD_UPDATE:
				this.SUB_G_TOWER_SLOTAWARD_UPDATE(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_SLOTAWARD_SUC:
				this.SUB_G_TOWER_SLOTAWARD_SUC(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_SLOTAWARD_FAIL:
				this.SUB_G_TOWER_SLOTAWARD_FAIL(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_LOOK_FIGHT_NO:
				this.SUB_G_TOWER_LOOK_FIGHT_NO(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_FIGHT_ADD:
				this.SUB_G_TOWER_FIGHT_ADD(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_TREASURE_ABANDON_FAIL:
				this.SUB_G_TOWER_TREASURE_ABANDON_FAIL(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_TREASURE_ABANDON_SUC:
				this.SUB_G_TOWER_TREASURE_ABANDON_SUC(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_DATA_REFRESH:
				this.SUB_G_TOWER_DATA_REFRESH(netData.byteData);
				break;
			case CMD_GAME.SUB_G_TOWER_FRIEND_OCCUPY_SLOT:
				this.SUB_G_TOWER_FRIEND_OCCUPY_SLOT(netData.byteData);
				break;
			default:
				UnityEngine.Debug.LogError("error msg:MainID = " + (CMD_GAME)netData.dwMainID + " SubID = " + (CMD_GAME)netData.dwSubID);
				break;
			}
			break;
		case CMD_GAME.MAIN_G_FIGHTING_EVENT:
			switch ((CMD_GAME)netData.dwSubID)
			{
			// PVE and PVP passes mark the master as in battle and hand the packet to
			// BattleMultiplayer. The battle only loads once BattleMain reports that all of its
			// data is present. Otherwise the load is left to whichever message completes the data.
			case CMD_GAME.SUB_G_TOWER_CP_PASS_PVE:
				MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
				BattleMultiplayer.SetTowerPVE(netData);
				if (BattleMain.IsBattleDataFull())
				{
					DuplicateMessage.LoadBattle();
				}
				break;
			case CMD_GAME.SUB_G_TOWER_CP_PASS_PVP:
				MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
				BattleMultiplayer.SetTowerPVP(netData);
				if (BattleMain.IsBattleDataFull())
				{
					DuplicateMessage.LoadBattle();
				}
				break;
			// The PVP look case loads the battle at once, without the IsBattleDataFull check used
			// by the two cases above.
			case CMD_GAME.SUB_G_TOWER_CP_PASS_PVP_LOOK:
				MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
				BattleMultiplayer.SetTowerPVP(netData);
				DuplicateMessage.LoadBattle();
				break;
			default:
				UnityEngine.Debug.LogError("error msg:MainID = " + (CMD_GAME)netData.dwMainID + " SubID = " + (CMD_GAME)netData.dwSubID);
				break;
			}
			break;
		default:
			UnityEngine.Debug.LogError("error msg:MainID = " + (CMD_GAME)netData.dwMainID + " SubID = " + (CMD_GAME)netData.dwSubID);
			break;
		}
	}

	/// <summary>
	/// Asks for one tower's checkpoint info between two floor numbers. The reply arrives as
	/// SUB_G_ELEMENT_TOWER_SCENCE_INFO under MAIN_G_ELEMENT_TOWER, and each entry is applied by
	/// RecvTowerSceneListInfo.
	/// </summary>
	public static void SendEnterArea(int iAreaID, int iFloorLow, int iFloorHigh)
	{
		CMD_G_ElementTowerInfoApply cMD_G_ElementTowerInfoApply = default(CMD_G_ElementTowerInfoApply);
		cMD_G_ElementTowerInfoApply.dwUserID = PlayerInfo.m_dwGameID;
		cMD_G_ElementTowerInfoApply.iTowerID = iAreaID;
		cMD_G_ElementTowerInfoApply.iFloorLow = iFloorLow;
		cMD_G_ElementTowerInfoApply.iFloorHigh = iFloorHigh;
		byte[] source = Converter.Struct2Bytes<CMD_G_ElementTowerInfoApply>(cMD_G_ElementTowerInfoApply);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_SCENCE_APPLY);
	}

	public static void SendOutArea(int iTowerID)
	{
		CMD_G_ElementTowerExitApply cMD_G_ElementTowerExitApply = default(CMD_G_ElementTowerExitApply);
		cMD_G_ElementTowerExitApply.dwUserID = PlayerInfo.m_dwGameID;
		cMD_G_ElementTowerExitApply.iTower = iTowerID;
		byte[] source = Converter.Struct2Bytes<CMD_G_ElementTowerExitApply>(cMD_G_ElementTowerExitApply);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_EXIT_APPLY);
	}

	/// <summary>
	/// The checkpoint id is written into the struct's iFoor field. iType is passed through to the
	/// server unchanged. A success comes back as OCCUPY_SUC and a failure as OCCUPY_LOSE.
	/// </summary>
	public static void SendOccupySlot(int iTowerID, int iCPID, int iSlotID, int iType)
	{
		CMD_G_ElementFloorOccupyApply cMD_G_ElementFloorOccupyApply = default(CMD_G_ElementFloorOccupyApply);
		cMD_G_ElementFloorOccupyApply.dwUserID = PlayerInfo.m_dwGameID;
		cMD_G_ElementFloorOccupyApply.iTower = iTowerID;
		cMD_G_ElementFloorOccupyApply.iFoor = iCPID;
		cMD_G_ElementFloorOccupyApply.iSlotID = iSlotID;
		cMD_G_ElementFloorOccupyApply.iType = iType;
		byte[] source = Converter.Struct2Bytes<CMD_G_ElementFloorOccupyApply>(cMD_G_ElementFloorOccupyApply);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_APPLY);
	}

	public static void SendGiveupSlot(int iTowerID, int iCPID, int iSlotID)
	{
		CMD_G_ElementFloorGiveupApply cMD_G_ElementFloorGiveupApply = default(CMD_G_ElementFloorGiveupApply);
		cMD_G_ElementFloorGiveupApply.dwUID = PlayerInfo.m_dwGameID;
		cMD_G_ElementFloorGiveupApply.iTower = iTowerID;
		cMD_G_ElementFloorGiveupApply.iFoor = iCPID;
		cMD_G_ElementFloorGiveupApply.iSlot = iSlotID;
		byte[] source = Converter.Struct2Bytes<CMD_G_ElementFloorGiveupApply>(cMD_G_ElementFloorGiveupApply);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_FLOOR_GIVEUP_APPLY);
	}

	/// <summary>
	/// Requests help on a friend's slot. The reply is HELP_SUC or HELP_FAIL, and HELP_FAIL maps
	/// each error code to its own toast.
	/// </summary>
	public static void SendHelpSlot(int iTowerID, int iCPID, uint dwFriendID, int iSlotID)
	{
		CMD_G_ElementFloorHelpApply cMD_G_ElementFloorHelpApply = default(CMD_G_ElementFloorHelpApply);
		cMD_G_ElementFloorHelpApply.dwUserID = PlayerInfo.m_dwGameID;
		cMD_G_ElementFloorHelpApply.iTower = iTowerID;
		cMD_G_ElementFloorHelpApply.iFoor = iCPID;
		cMD_G_ElementFloorHelpApply.dwFriendID = dwFriendID;
		cMD_G_ElementFloorHelpApply.iSlot = iSlotID;
		byte[] source = Converter.Struct2Bytes<CMD_G_ElementFloorHelpApply>(cMD_G_ElementFloorHelpApply);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_APPLY);
	}

	/// <summary>
	/// Requests a single checkpoint pass. The server answers with PASS_APPLY_SUC or
	/// PASS_APPLY_FAIL, and later with PASS_SUC carrying the reward.
	/// </summary>
	public static void SendPassCheckpoint(int iCPID)
	{
		CMD_G_TowerPassApply cMD_G_TowerPassApply = default(CMD_G_TowerPassApply);
		cMD_G_TowerPassApply.dwUserID = PlayerInfo.m_dwGameID;
		cMD_G_TowerPassApply.iCPID = iCPID;
		byte[] source = Converter.Struct2Bytes<CMD_G_TowerPassApply>(cMD_G_TowerPassApply);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_APPLY);
	}

	/// <summary>
	/// Requests a raid across checkpoints iBegin to iEnd. RAIDS_SUC reports the checkpoint the raid
	/// ended on, and SUB_G_TOWER_RAIDS_SUC uses that to decide whether to warn about a full bag.
	/// </summary>
	public static void SendRaidsCheckpoint(int iBegin, int iEnd)
	{
		CMD_G_TowerRaidsApply cMD_G_TowerRaidsApply = default(CMD_G_TowerRaidsApply);
		cMD_G_TowerRaidsApply.dwUserID = PlayerInfo.m_dwGameID;
		cMD_G_TowerRaidsApply.iBeginCPID = iBegin;
		cMD_G_TowerRaidsApply.iEndCPID = iEnd;
		byte[] source = Converter.Struct2Bytes<CMD_G_TowerRaidsApply>(cMD_G_TowerRaidsApply);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_RAIDS);
	}

	/// <summary>
	/// The reply on success is USE_TREASURE_SUC. It applies both the cost and the reward, then
	/// removes the treasure.
	/// </summary>
	public static void SendUseTreasure(int iCPID, int iTreasur, int iUseType)
	{
		CMD_G_TowerUseTreasure cMD_G_TowerUseTreasure = default(CMD_G_TowerUseTreasure);
		cMD_G_TowerUseTreasure.dwUserID = PlayerInfo.m_dwGameID;
		cMD_G_TowerUseTreasure.iCPID = iCPID;
		cMD_G_TowerUseTreasure.iTreasureID = iTreasur;
		cMD_G_TowerUseTreasure.iUseType = iUseType;
		byte[] source = Converter.Struct2Bytes<CMD_G_TowerUseTreasure>(cMD_G_TowerUseTreasure);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_USE_TREASURE);
	}

	public static void SendSlotAwardApply(int iFloor, int iSlot)
	{
		CMD_G_TowerSlotAwardGet cMD_G_TowerSlotAwardGet = default(CMD_G_TowerSlotAwardGet);
		cMD_G_TowerSlotAwardGet.dwUserID = PlayerInfo.m_dwGameID;
		cMD_G_TowerSlotAwardGet.iFloor = iFloor;
		cMD_G_TowerSlotAwardGet.iSlot = iSlot;
		byte[] source = Converter.Struct2Bytes<CMD_G_TowerSlotAwardGet>(cMD_G_TowerSlotAwardGet);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_SLOTAWARD_GET);
	}

	/// <summary>
	/// Sends one read receipt per entry of iTime. iType must have at least as many entries as
	/// iTime, because it is indexed with the same i. The entries are serialized together as one
	/// contiguous struct array.
	/// </summary>
	public static void SendTowerMsgRead(long[] iTime, int[] iType)
	{
		CMD_G_TowerMSGRead[] array = new CMD_G_TowerMSGRead[iTime.Length];
		for (int i = 0; i < iTime.Length; i++)
		{
			array[i].dwUserID = PlayerInfo.m_dwGameID;
			array[i].iTime = iTime[i];
			array[i].iType = iType[i];
		}
		byte[] source = Converter.Structs2Bytes<CMD_G_TowerMSGRead>(array);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_MSG_READ);
	}

	public static void SendTowerLookFight(int iCPID, int iTime)
	{
		CMD_G_TowerLookFight cMD_G_TowerLookFight = default(CMD_G_TowerLookFight);
		cMD_G_TowerLookFight.dwUserID = PlayerInfo.m_dwGameID;
		cMD_G_TowerLookFight.iCPID = iCPID;
		cMD_G_TowerLookFight.iTime = iTime;
		byte[] source = Converter.Struct2Bytes<CMD_G_TowerLookFight>(cMD_G_TowerLookFight);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_LOOK_FIGHT);
	}

	/// <summary>
	/// On success the server replies with just a checkpoint id. SUB_G_TOWER_TREASURE_ABANDON_SUC
	/// passes that id to DelTreasure with treasure id 0.
	/// </summary>
	public static void SendTreasureGiveup(int iCPID, int iTreasureID)
	{
		CMD_G_TowerTreasureAbandon cMD_G_TowerTreasureAbandon = default(CMD_G_TowerTreasureAbandon);
		cMD_G_TowerTreasureAbandon.dwUserID = PlayerInfo.m_dwGameID;
		cMD_G_TowerTreasureAbandon.iCPID = iCPID;
		cMD_G_TowerTreasureAbandon.iTreasureID = iTreasureID;
		byte[] source = Converter.Struct2Bytes<CMD_G_TowerTreasureAbandon>(cMD_G_TowerTreasureAbandon);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_TREASURE_ABANDON);
	}

	public static void SendTowerLookRecode(long iFightingID)
	{
		CMD_G_ElementLookFighting cMD_G_ElementLookFighting = default(CMD_G_ElementLookFighting);
		cMD_G_ElementLookFighting.dwUserID = PlayerInfo.m_dwGameID;
		cMD_G_ElementLookFighting.iFightingID = iFightingID;
		byte[] source = Converter.Struct2Bytes<CMD_G_ElementLookFighting>(cMD_G_ElementLookFighting);
		HandleGameNetMessage.SendNetData(source, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_LOOK_FIGHTING);
	}

	private void SendAddFriend(ElemTowerUserInfo userInfo)
	{
		SocialData.SendAddFriend(userInfo.dwUser, userInfo.cNickName);
	}

	/// <summary>
	/// Applies one checkpoint's info from the enter-environment packet. If the player holds a slot
	/// in it, that slot is registered through GetSlot. An unknown floor id is logged and nothing is
	/// applied.
	/// </summary>
	private void RecvTowerSceneInfo(byte[] bData)
	{
		CMD_G_ElementTowerInfo cMD_G_ElementTowerInfo = Converter.Bytes2Struct<CMD_G_ElementTowerInfo>(bData);
		TowerCheckpointData checkpointByID = TowerAreaData.GetCheckpointByID((int)cMD_G_ElementTowerInfo.iFoor);
		if (checkpointByID == null)
		{
			UnityEngine.Debug.LogError("error id = " + cMD_G_ElementTowerInfo.iFoor);
			return;
		}
		checkpointByID.SetInfo(cMD_G_ElementTowerInfo);
		int num = checkpointByID.FindMySlot();
		if (num != -1)
		{
			TowerAreaData.GetSlot(checkpointByID, num);
		}
	}

	/// <summary>
	/// Replaces the stored tower data with the decoded array and redraws the whole panel. A null
	/// argument to UpdateDis is the whole-panel form used throughout this file.
	/// </summary>
	private void SUB_G_TOWER_DATA_INFO(byte[] bData)
	{
		CMD_G_TowerData[] towerData = Converter.Bytes2Structs<CMD_G_TowerData>(bData, 0);
		TowerAreaData.SetTowerData(towerData);
		TowerMainPanel.UpdateDis(null);
	}

	/// <summary>
	/// Applies each entry in order. On the first floor id without a checkpoint it logs and returns.
	/// Entries after that one are not applied and the panel is not redrawn.
	/// </summary>
	private void RecvTowerSceneListInfo(byte[] bData)
	{
		CMD_G_ElementTowerInfo[] array = Converter.Bytes2Structs<CMD_G_ElementTowerInfo>(bData, 0);
		for (int i = 0; i < array.Length; i++)
		{
			CMD_G_ElementTowerInfo cMD_G_ElementTowerInfo = array[i];
			TowerCheckpointData checkpointByID = TowerAreaData.GetCheckpointByID((int)cMD_G_ElementTowerInfo.iFoor);
			if (checkpointByID == null)
			{
				UnityEngine.Debug.LogError("error id = " + cMD_G_ElementTowerInfo.iFoor);
				return;
			}
			checkpointByID.SetInfo(cMD_G_ElementTowerInfo);
		}
		TowerMainPanel.UpdateDis(null);
	}

	/// <summary>
	/// Handles one slot changing hands on a floor. Whether the slot was the player's is read before
	/// SetInfo overwrites the checkpoint, and whether it is the player's now comes from the packet.
	/// Lost slot: LoseSlot is called and, when the new owner id is non-zero, a chat line and a
	/// toast name the taker. Gained slot: GetSlot registers it. Either way, only this checkpoint is
	/// redrawn.
	/// </summary>
	private void RecvTowerFloorChange(byte[] bData)
	{
		CMD_G_ElementFloor cMD_G_ElementFloor = Converter.Bytes2Struct<CMD_G_ElementFloor>(bData);
		TowerCheckpointData checkpointByID = TowerAreaData.GetCheckpointByID((int)cMD_G_ElementFloor.iFoor);
		if (checkpointByID == null)
		{
			UnityEngine.Debug.LogError("error id = " + cMD_G_ElementFloor.iFoor);
			return;
		}
		bool flag = checkpointByID.IsMySlot(cMD_G_ElementFloor.iSlotID);
		bool flag2 = cMD_G_ElementFloor.slotInfo.userInfo.dwUser == PlayerInfo.m_dwGameID;
		checkpointByID.SetInfo(cMD_G_ElementFloor);
		if (flag && !flag2)
		{
			TowerAreaData.LoseSlot();
			if (cMD_G_ElementFloor.slotInfo.userInfo.dwUser != 0u)
			{
				string text = Converter.RealTrim(checkpointByID.GetCheckPoint().cName);
				string text2 = Converter.RealTrim(cMD_G_ElementFloor.slotInfo.userInfo.cNickName);
				string text3 = "您在 " + text + " 的关卡被";
				// The new owner's name is wrapped as a user keyword in chat so it shows
				// highlighted in the system channel, with the owner's id as its value.
				text3 += ChatMessage.PackKeyword("用户", cMD_G_ElementFloor.slotInfo.userInfo.dwUser.ToString(), text2, "FFF600");
				text3 += " 占领了";
				ChatMessage.SetStringToSystem(text3, true);
				Toast.Show("您在 " + text + " 的关卡被 " + text2 + " 占领了", null, "DynamicPrefabs/UIToast/Toast");
			}
		}
		else if (!flag && flag2)
		{
			TowerAreaData.GetSlot(checkpointByID, cMD_G_ElementFloor.iSlotID);
		}
		TowerMainPanel.UpdateDis(checkpointByID);
	}

	/// <summary>
	/// Shows a toast for each failure code except the fight case. Every path applies costRes to the
	/// master afterwards, so resources are updated even when the occupy was refused.
	/// </summary>
	private void SUB_G_ELEMENT_TOWER_OCCUPY_LOSE(byte[] bData)
	{
		CMD_G_ElementFloorOccupyFail cMD_G_ElementFloorOccupyFail = Converter.Bytes2Struct<CMD_G_ElementFloorOccupyFail>(bData);
		switch (cMD_G_ElementFloorOccupyFail.iErrorCode)
		{
		case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_ALEADY_FAIL:
			Toast.Show("您已经占领了该点!", null, "DynamicPrefabs/UIToast/Toast");
			break;
		case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_FIGHT_FAIL:
			break;
		case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_NO_TOWER_FAIL:
			Toast.Show("没有这个点哦，亲！", null, "DynamicPrefabs/UIToast/Toast");
			break;
		case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_NO_FOOR_FAIL:
			Toast.Show("没有这一层哦，亲！", null, "DynamicPrefabs/UIToast/Toast");
			break;
		case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_SLOT_FAIL:
			Toast.Show("没有这个资源点,或者资源点没有开,或者资源点没有满足关卡启动条件", null, "DynamicPrefabs/UIToast/Toast");
			break;
		case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_NO_RES:
			Toast.Show("资源不足", null, "DynamicPrefabs/UIToast/Toast");
			break;
		case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_NO_TIMES_FAIL:
			Toast.Show("占领次数不足", null, "DynamicPrefabs/UIToast/Toast");
			break;
		case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_RESTYPE_ERR:
			Toast.Show("强攻资源类型错误", null, "DynamicPrefabs/UIToast/Toast");
			break;
		default:
			UnityEngine.Debug.LogError("unknow error !");
			break;
		}
		// The fight-fail code is the one case that starts a battle. The status is set to battle
		// before PrepareBatter, which puts it back to town if the battle data is incomplete.
		if (cMD_G_ElementFloorOccupyFail.iErrorCode == ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_FIGHT_FAIL)
		{
			MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
			TowerNetMsg.SetNomalReward(cMD_G_ElementFloorOccupyFail.costRes);
			TowerNetMsg.PrepareBatter(cMD_G_ElementFloorOccupyFail.iFoor);
		}
		else
		{
			TowerNetMsg.SetNomalReward(cMD_G_ElementFloorOccupyFail.costRes);
		}
	}

	/// <summary>
	/// Applies the new slot owner, registers the slot as the player's, and charges costRes. A
	/// battle only follows when the panel has set m_bNeedLoadBatter.
	/// </summary>
	private void SUB_G_ELEMENT_TOWER_OCCUPY_SUC(byte[] bData)
	{
		CMD_G_ElementFloorOccupySuc cMD_G_ElementFloorOccupySuc = Converter.Bytes2Struct<CMD_G_ElementFloorOccupySuc>(bData);
		TowerCheckpointData checkpointByID = TowerAreaData.GetCheckpointByID((int)cMD_G_ElementFloorOccupySuc.iFoor);
		if (checkpointByID == null)
		{
			UnityEngine.Debug.LogError("error id = " + cMD_G_ElementFloorOccupySuc.iFoor);
			return;
		}
		checkpointByID.SetInfo(cMD_G_ElementFloorOccupySuc);
		TowerAreaData.GetSlot(checkpointByID, (int)cMD_G_ElementFloorOccupySuc.iSlot);
		TowerNetMsg.SetNomalReward(cMD_G_ElementFloorOccupySuc.costRes);
		if (TowerMainPanel.m_bNeedLoadBatter)
		{
			MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
			TowerNetMsg.PrepareBatter(cMD_G_ElementFloorOccupySuc.iFoor);
		}
	}

	/// <summary>
	/// The payload is a single int, written as the master's new diamond total rather than added to
	/// the current one.
	/// </summary>
	private void SUB_G_ELEMENT_TOWER_FOCUSOCCUPY_COST(byte[] bData)
	{
		int num = Converter.Bytes2Int(bData);
		CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
		masterInfo.iDiamond = num;
		TownMain.SetMasterInfo(masterInfo, false);
	}

	private void SUB_G_ELEMENT_TOWER_HELP_FAIL(byte[] bData)
	{
		CMD_G_ElementFloorHelpFail cMD_G_ElementFloorHelpFail = Converter.Bytes2Struct<CMD_G_ElementFloorHelpFail>(bData);
		switch (cMD_G_ElementFloorHelpFail.iErrorCode)
		{
		case ENUM_ElementFoorHelpFail.EEFHF_HELP_ALEADY_FAIL:
			Toast.Show("你已经协助过了，别太贪心哦，亲！", null, "DynamicPrefabs/UIToast/Toast");
			break;
		case ENUM_ElementFoorHelpFail.EEFHF_NO_FRIEND_FAIL:
			Toast.Show("他还不是你的好友！", null, "DynamicPrefabs/UIToast/Toast");
			break;
		case ENUM_ElementFoorHelpFail.EEFHF_FRIEND_NO_SLOT_FAIL:
			Toast.Show("这个点现在不属于你的好友！", null, "DynamicPrefabs/UIToast/Toast");
			break;
		case ENUM_ElementFoorHelpFail.EEFHF_HELP_FULL_FAIL:
			Toast.Show("协助满！", null, "DynamicPrefabs/UIToast/Toast");
			break;
		case ENUM_ElementFoorHelpFail.EEFHF_HELP_MAX_FAIL:
			Toast.Show("今日协助次数已用完", null, "DynamicPrefabs/UIToast/Toast");
			break;
		case ENUM_ElementFoorHelpFail.EEFHF_HELP_NO_PASS:
			Toast.Show("必须先通关次关卡！", null, "DynamicPrefabs/UIToast/Toast");
			break;
		case ENUM_ElementFoorHelpFail.EEFHF_ONCE_A_DAY:
			Toast.Show("一个好友一天只能祝福一次", null, "DynamicPrefabs/UIToast/Toast");
			break;
		default:
			Toast.Show("祝福失败", null, "DynamicPrefabs/UIToast/Toast");
			UnityEngine.Debug.LogError("unknow error !");
			break;
		}
	}

	/// <summary>
	/// Applies the help reward and adds one to the master's tower help count. It also records the
	/// friend id, so later help attempts can see that this friend was already helped.
	/// </summary>
	private void SUB_G_ELEMENT_TOWER_HELP_SUC(byte[] bData)
	{
		CMD_G_HelpReward cMD_G_HelpReward = Converter.Bytes2Struct<CMD_G_HelpReward>(bData);
		TowerNetMsg.SetNomalReward(cMD_G_HelpReward.normalReward);
		CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
		masterInfo.iTowerHelpTime += 1;
		TownMain.SetMasterInfo(masterInfo, false);
		TowerAreaData.AddHelpedFriend(cMD_G_HelpReward.dwF_ID);
		Toast.Show("祝福成功", null, "DynamicPrefabs/UIToast/Toast");
	}

	/// <summary>
	/// Applies the friend's help to the checkpoint and redraws only that checkpoint.
	/// </summary>
	private void SUB_G_ELEMENT_TOWER_FRIEND_HELP(byte[] bData)
	{
		CMD_G_ElementFloor cMD_G_ElementFloor = Converter.Bytes2Struct<CMD_G_ElementFloor>(bData);
		TowerCheckpointData checkpointByID = TowerAreaData.GetCheckpointByID((int)cMD_G_ElementFloor.iFoor);
		if (checkpointByID == null)
		{
			UnityEngine.Debug.LogError("error id  = " + cMD_G_ElementFloor.iFoor);
			return;
		}
		checkpointByID.SetInfo(cMD_G_ElementFloor);
		TowerMainPanel.UpdateDis(checkpointByID);
	}

	/// <summary>
	/// Decodes the payload the same way as the enter-time event list. It then queues a TOWER
	/// message, which also raises the panel's new-record flag, and shows queued messages if the
	/// player is in the main scene.
	/// </summary>
	private void SUB_G_ELEMENT_TOWER_EVENT_ADD(byte[] bData)
	{
		this.SUB_G_ELEMENT_TOWER_EVENT_INFO(bData);
		TowerNetMsg.AddMsgType(ENUM_TowerMsgType.TOWER);
		TowerNetMsg.ShowMsg();
		TowerMainPanel.UpdateDis();
	}

	private void SUB_G_ELEMENT_TOWER_LOOK_FAIL(byte[] bData)
	{
		Toast.Show("查看战报失败", null, "DynamicPrefabs/UIToast/Toast");
	}

	private void SUB_G_ELEMENT_TOWER_EXIT_SUC(byte[] bData)
	{
	}

	private void SUB_G_ELEMENT_TOWER_HARVEST(byte[] bData)
	{
	}

	/// <summary>
	/// Same as SUB_G_TOWER_DATA_INFO, plus a refresh of the treasure display, since an update can
	/// change which treasures are held.
	/// </summary>
	private void SUB_G_TOWER_DATA_UPDATE(byte[] bData)
	{
		CMD_G_TowerData[] towerData = Converter.Bytes2Structs<CMD_G_TowerData>(bData, 0);
		TowerAreaData.SetTowerData(towerData);
		TowerMainPanel.UpdateDis(null);
		TowerMainPanel.UpdateTreasure();
	}

	private void SUB_G_TOWER_PASS_APPLY_SUC(byte[] bData)
	{
		Toast.Show("申请成功，等待进入战斗！", null, "DynamicPrefabs/UIToast/Toast");
	}

	/// <summary>
	/// The error code is shown through ParsePassErrorCode first. Code 11 additionally sets up a
	/// battle with empty result data for the player's next checkpoint. The second SetTowerParam
	/// argument is true when that checkpoint is not beyond the highest one cleared. If the
	/// checkpoint lookup fails, only a log is written and the default struct's area id is used.
	/// </summary>
	private void SUB_G_TOWER_PASS_APPLY_FAIL(byte[] bData)
	{
		int num = Converter.Bytes2Int(bData);
		this.ParsePassErrorCode((ENUM_TowerPassApplyFail)num);
		if (num == 11)
		{
			BattleMain.SetResultData(default(CMD_G_FightingReward));
			G_TowerCheckPoint g_TowerCheckPoint = default(G_TowerCheckPoint);
			int iMyNextCPID = TowerAreaData.iMyNextCPID;
			if (ScriptInfo.G_GetTowerCheckPoint(iMyNextCPID, ref g_TowerCheckPoint) == 0)
			{
				UnityEngine.Debug.LogError("error id  = " + iMyNextCPID);
			}
			BattleMain.SetTowerParam(g_TowerCheckPoint.iAreaID, iMyNextCPID <= TowerAreaData.iMyMaxCPID);
			if (BattleMain.IsBattleDataFull())
			{
				DuplicateMessage.LoadBattle();
			}
		}
	}

	/// <summary>
	/// Builds the battle result for a cleared checkpoint and records the pass as tower data with
	/// iTime 1 and the reward's treasure. The new-pass flag is decided before SetTowerData stores
	/// the pass, so it compares against the maximum checkpoint as it stood before this pass.
	/// </summary>
	private void SUB_G_TOWER_PASS_SUC(byte[] bData)
	{
		MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
		CMD_G_TowerPassReward cMD_G_TowerPassReward = Converter.Bytes2Struct<CMD_G_TowerPassReward>(bData);
		CMD_G_TowerData gData = default(CMD_G_TowerData);
		gData.iCPID = cMD_G_TowerPassReward.iCPID;
		gData.iTime = 1;
		gData.iTreasureID = cMD_G_TowerPassReward.iTreasure;
		if ((int)gData.iCPID > TowerAreaData.iMyMaxCPID)
		{
			TowerFirstPassPanel.m_bHasNewPass = true;
		}
		TowerAreaData.SetTowerData(gData);
		CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
		CMD_G_FightingReward cMD_G_FightingReward = default(CMD_G_FightingReward);
		// Resource rewards are converted to differences from the master's current values. For
		// example, a gold entry of 1500 against a current 1200 gives iGold = 300. The master info
		// itself is not written back here.
		TowerNetMsg.SetFightReward(ref cMD_G_FightingReward, ref cMD_G_TowerPassReward.gReward, ref masterInfo);
		// The goods arrays are sized 16, but only the first four slots are filled from the
		// reward's item ids and counts. The rest stay zero.
		cMD_G_FightingReward.iGoods = new int[16];
		cMD_G_FightingReward.iGoodsCount = new int[16];
		cMD_G_FightingReward.iStarCount = cMD_G_TowerPassReward.iScore;
		for (int i = 0; i < 4; i++)
		{
			cMD_G_FightingReward.iGoods[i] = cMD_G_TowerPassReward.iItemID[i];
			cMD_G_FightingReward.iGoodsCount[i] = cMD_G_TowerPassReward.iItemNum[i];
		}
		BattleMain.SetResultData(cMD_G_FightingReward);
		G_TowerCheckPoint g_TowerCheckPoint = default(G_TowerCheckPoint);
		if (ScriptInfo.G_GetTowerCheckPoint((int)cMD_G_TowerPassReward.iCPID, ref g_TowerCheckPoint) == 0)
		{
			UnityEngine.Debug.LogError("error id  = " + cMD_G_TowerPassReward.iCPID);
		}
		// The second argument is true only when this pass did not raise the highest cleared
		// checkpoint.
		BattleMain.SetTowerParam(g_TowerCheckPoint.iAreaID, !TowerFirstPassPanel.m_bHasNewPass);
		if (BattleMain.IsBattleDataFull())
		{
			DuplicateMessage.LoadBattle();
		}
		G_TowerArea g_TowerArea = default(G_TowerArea);
		if (ScriptInfo.G_GetTowerArea(g_TowerCheckPoint.iAreaID, ref g_TowerArea) == 0)
		{
			UnityEngine.Debug.LogError("error id = " + g_TowerCheckPoint.iAreaID);
		}
		// When the cleared checkpoint is the last one of its area and area id + 1 exists,
		// g_TowerArea is overwritten by that second lookup. The toast therefore names the newly
		// unlocked area, not the one just finished.
		if ((int)cMD_G_TowerPassReward.iCPID == (int)g_TowerArea.iEndCPID && ScriptInfo.G_GetTowerArea(g_TowerCheckPoint.iAreaID + 1, ref g_TowerArea) != 0)
		{
			Toast.Show("解锁新区域：[2dcf22]" + Converter.RealTrim(g_TowerArea.cName) + "[-]", null, "DynamicPrefabs/UIToast/Toast");
		}
	}

	/// <summary>
	/// Applies the raid reward. A non-zero stop point below GetCanRaidsCPID means the raid ended
	/// early, and a full-bag toast is shown. A stop point of 0 is replaced by the checkpoint after
	/// the current one before the panel moves there.
	/// </summary>
	private void SUB_G_TOWER_RAIDS_SUC(byte[] bData)
	{
		CMD_G_TowerPassReward cMD_G_TowerPassReward = Converter.Bytes2Struct<CMD_G_TowerPassReward>(bData);
		TowerNetMsg.SetNomalReward(cMD_G_TowerPassReward.gReward);
		if (cMD_G_TowerPassReward.iCPID != 0 && cMD_G_TowerPassReward.iCPID < TowerAreaData.GetCanRaidsCPID())
		{
			Toast.Show("背包不足，停止扫荡", null, "DynamicPrefabs/UIToast/Toast");
		}
		if (cMD_G_TowerPassReward.iCPID == 0)
		{
			cMD_G_TowerPassReward.iCPID = TowerMethod.GetNextCPID(TowerAreaData.iMyCurCPID);
		}
		TowerCheckpointData checkpointByID = TowerAreaData.GetCheckpointByID((int)cMD_G_TowerPassReward.iCPID);
		if (checkpointByID == null)
		{
			UnityEngine.Debug.LogError("error cp id = " + cMD_G_TowerPassReward.iCPID);
			return;
		}
		TowerMainPanel.PublicGoToCP(checkpointByID);
	}

	private void SUB_G_TOWER_RAIDS_FAIL(byte[] bData)
	{
		int num = Converter.Bytes2Int(bData);
		this.ParsePassErrorCode((ENUM_TowerPassApplyFail)num);
	}

	private void SUB_G_TOWER_GET_TREASURE(byte[] bData)
	{
	}

	/// <summary>
	/// DelTreasure's return value decides whether the treasure panel stays open. A count of zero or
	/// less closes it. The cost is applied before the reward, both to the same master info.
	/// </summary>
	private void SUB_G_TOWER_USE_TREASURE_SUC(byte[] bData)
	{
		CMD_G_TowerTreasureReward cMD_G_TowerTreasureReward = Converter.Bytes2Struct<CMD_G_TowerTreasureReward>(bData);
		int num = TowerAreaData.DelTreasure(cMD_G_TowerTreasureReward.iCPID, cMD_G_TowerTreasureReward.iTreasureID);
		TowerNetMsg.SetNomalReward(cMD_G_TowerTreasureReward.gCost);
		TowerNetMsg.SetNomalReward(cMD_G_TowerTreasureReward.gReward);
		if (num <= 0)
		{
			TowerUseTreasurePanel.Close();
		}
		TowerMainPanel.UpdateDis(TowerAreaData.GetCheckpointByID((int)cMD_G_TowerTreasureReward.iCPID));
	}

	private void SUB_G_TOWER_USE_TREASURE_FAIL(byte[] bData)
	{
		int num = Converter.Bytes2Int(bData);
		this.ParsePassErrorCode((ENUM_TowerPassApplyFail)num);
	}

	/// <summary>
	/// The award is stored even when its floor has no checkpoint. If the awarded slot is not the
	/// player's, LoseSlot is called before that checkpoint is redrawn.
	/// </summary>
	private void SUB_G_TOWER_SLOTAWARD_UPDATE(byte[] bData)
	{
		CMD_G_TowerSlotAward cMD_G_TowerSlotAward = Converter.Bytes2Struct<CMD_G_TowerSlotAward>(bData);
		TowerAreaData.SetSlotAward(cMD_G_TowerSlotAward);
		TowerCheckpointData checkpointByID = TowerAreaData.GetCheckpointByID((int)cMD_G_TowerSlotAward.iFloor);
		if (checkpointByID == null)
		{
			UnityEngine.Debug.LogError("error id = " + cMD_G_TowerSlotAward.iFloor);
			return;
		}
		if (!checkpointByID.IsMySlot(cMD_G_TowerSlotAward.iSlot))
		{
			TowerAreaData.LoseSlot();
		}
		TowerMainPanel.UpdateDis(checkpointByID);
	}

	/// <summary>
	/// Each stored message also queues its type. Type 0 is ignored by AddMsgType. Nothing is shown
	/// here, because ShowMsg is not called.
	/// </summary>
	private void SUB_G_TOWER_MSG_INFO(byte[] bData)
	{
		CMD_G_TowerMSG[] array = Converter.Bytes2Structs<CMD_G_TowerMSG>(bData, 0);
		for (int i = 0; i < array.Length; i++)
		{
			CMD_G_TowerMSG cMD_G_TowerMSG = array[i];
			TowerAreaData.SetTowerMSG(cMD_G_TowerMSG);
			TowerNetMsg.AddMsgType((ENUM_TowerMsgType)cMD_G_TowerMSG.iType);
		}
	}

	/// <summary>
	/// The stored award is read before ClearSlotAward, so ShowReward still receives the award that
	/// was just collected.
	/// </summary>
	private void SUB_G_TOWER_SLOTAWARD_SUC(byte[] bData)
	{
		CMD_G_TowerSlotAward slotAward = TowerAreaData.GetSlotAward();
		CMD_G_TowerSlotReward cMD_G_TowerSlotReward = Converter.Bytes2Struct<CMD_G_TowerSlotReward>(bData);
		TowerAreaData.ClearSlotAward();
		TowerNetMsg.SetNomalReward(cMD_G_TowerSlotReward.gReward);
		TowerMainPanel.UpdateDis();
		TowerMainPanel.ShowReward(slotAward);
	}

	private void SUB_G_TOWER_SLOTAWARD_FAIL(byte[] bData)
	{
		int num = Converter.Bytes2Int(bData);
		this.ParsePassErrorCode((ENUM_TowerPassApplyFail)num);
	}

	private void SUB_G_TOWER_LOOK_FIGHT_NO(byte[] bData)
	{
	}

	private void SUB_G_TOWER_FIGHT_INFO(byte[] bData)
	{
		CMD_G_TowerFightExample[] array = Converter.Bytes2Structs<CMD_G_TowerFightExample>(bData, 0);
		for (int i = 0; i < array.Length; i++)
		{
			CMD_G_TowerFightExample cData = array[i];
			TowerAreaData.SetFightInfo(cData);
		}
	}

	private void SUB_G_ELEMENT_TOWER_EVENT_INFO(byte[] bData)
	{
		CMD_G_ElementEvent[] array = Converter.Bytes2Structs<CMD_G_ElementEvent>(bData, 0);
		for (int i = 0; i < array.Length; i++)
		{
			CMD_G_ElementEvent cData = array[i];
			TowerAreaData.AddFightRecode(cData);
		}
	}

	/// <summary>
	/// The payload is a packed array of friend ids. Each one is recorded as already helped.
	/// </summary>
	private void SUB_G_ELEMENT_TOWER_HELP_INFO(byte[] bData)
	{
		uint[] array = Converter.Bytes2Structs<uint>(bData, 0);
		for (int i = 0; i < array.Length; i++)
		{
			uint frdID = array[i];
			TowerAreaData.AddHelpedFriend(frdID);
		}
	}

	private void SUB_G_TOWER_FIGHT_ADD(byte[] bData)
	{
		CMD_G_TowerFightExample cData = Converter.Bytes2Struct<CMD_G_TowerFightExample>(bData);
		TowerAreaData.SetFightInfo(cData);
	}

	private void SUB_G_TOWER_TREASURE_ABANDON_FAIL(byte[] bData)
	{
		int num = Converter.Bytes2Int(bData);
		this.ParsePassErrorCode((ENUM_TowerPassApplyFail)num);
	}

	/// <summary>
	/// The payload is the checkpoint id whose treasure was abandoned. It is removed with treasure
	/// id 0.
	/// </summary>
	private void SUB_G_TOWER_TREASURE_ABANDON_SUC(byte[] bData)
	{
		int num = Converter.Bytes2Int(bData);
		TowerAreaData.DelTreasure(num, 0);
		TowerMainPanel.UpdateDis(null);
	}

	private void SUB_G_TOWER_DATA_REFRESH(byte[] bData)
	{
		TowerAreaData.FreshTowerData();
		TowerMainPanel.UpdateDis(null);
	}

	/// <summary>
	/// Builds a confirm box inviting the player to help a friend who took a slot. The box is only
	/// shown when the checkpoint's config lookup succeeds. Confirming calls GoToHelpFriend on this
	/// object by name, with the decoded struct as its parameter.
	/// </summary>
	private void SUB_G_TOWER_FRIEND_OCCUPY_SLOT(byte[] bData)
	{
		CMD_G_TowerFriendOccupySlot cMD_G_TowerFriendOccupySlot = Converter.Bytes2Struct<CMD_G_TowerFriendOccupySlot>(bData);
		UnityEngine.Debug.LogError(cMD_G_TowerFriendOccupySlot.iCPID + ":" + cMD_G_TowerFriendOccupySlot.iSlotID);
		string text = "好友协助\0您的好友[0F6F04]" + Converter.RealTrim(cMD_G_TowerFriendOccupySlot.cNickName) + "[-]已成功占领";
		G_TowerCheckPoint g_TowerCheckPoint = default(G_TowerCheckPoint);
		if (ScriptInfo.G_GetTowerCheckPoint((int)cMD_G_TowerFriendOccupySlot.iCPID, ref g_TowerCheckPoint) == 0)
		{
			UnityEngine.Debug.LogError("error cpid = " + cMD_G_TowerFriendOccupySlot.iCPID);
		}
		else
		{
			text = text + Converter.RealTrim(g_TowerCheckPoint.cName) + ",是否对其进行协助？";
			MessageBox.Show(MessageBox.MB.CONFIRM, text, base.gameObject, "GoToHelpFriend", cMD_G_TowerFriendOccupySlot, null, null, null);
		}
	}

	/// <summary>
	/// Unboxes the struct passed through the message box. It puts the checkpoint id in parameter 0
	/// and the slot id in parameter 1 of a four-entry task parameter array, then hands that to the
	/// tower bless guide.
	/// </summary>
	private void GoToHelpFriend(object param)
	{
		CMD_G_TowerFriendOccupySlot cMD_G_TowerFriendOccupySlot = (CMD_G_TowerFriendOccupySlot)param;
		G_TaskSystem g_TaskSystem = default(G_TaskSystem);
		g_TaskSystem.iParameter = new int[4];
		g_TaskSystem.iParameter[0] = (int)cMD_G_TowerFriendOccupySlot.iCPID;
		g_TaskSystem.iParameter[1] = (int)cMD_G_TowerFriendOccupySlot.iSlotID;
		GuideConfig.GuideTowerBless(g_TaskSystem, false);
	}

	/// <summary>
	/// Turns a failure code into a toast that begins with a network-failure prefix. ETPF_PASS_LOSE
	/// returns with no toast. An unlisted code appends the enum's name and also logs an error.
	/// </summary>
	private void ParsePassErrorCode(ENUM_TowerPassApplyFail applyFail)
	{
		string text = "网络请求失败： [ff0000]";
		switch (applyFail)
		{
		case ENUM_TowerPassApplyFail.ETPF_INI_DATA_ERROR:
			text += "配置数据错误[-]";
			break;
		case ENUM_TowerPassApplyFail.ETPF_PRE_NO_PASS:
			text += "前提关卡未通过[-]";
			break;
		case ENUM_TowerPassApplyFail.ETPF_NO_GRADE:
			text += "等级不够[-]";
			break;
		case ENUM_TowerPassApplyFail.ETPF_BEGIN_HAS_PASS:
			text += "已通过[-]";
			break;
		case ENUM_TowerPassApplyFail.ETPF_NO_SLOTAWARD:
			text += "占领点奖励不存在[-]";
			break;
		case ENUM_TowerPassApplyFail.ETPF_CPID_INVALID:
			text += "关卡ID无效";
			break;
		case ENUM_TowerPassApplyFail.ETPF_TREASURE_INVALID:
			text += "宝箱无效";
			break;
		case ENUM_TowerPassApplyFail.ETPF_USETYPE_INVALID:
			text += "宝箱使用方式无效";
			break;
		case ENUM_TowerPassApplyFail.ETPF_CREC_RES_FAIL:
			text += "打开宝箱资源不足";
			break;
		case ENUM_TowerPassApplyFail.ETPF_HAVE_TREASURE:
			text += "存在未处理的宝箱";
			break;
		case ENUM_TowerPassApplyFail.ETPF_PASS_LOSE:
			return;
		case ENUM_TowerPassApplyFail.ETPF_BAG_FULL:
			text += "背包已满！";
			break;
		default:
			text += applyFail;
			UnityEngine.Debug.LogError("unkown error !");
			break;
		}
		Toast.Show(text, null, "DynamicPrefabs/UIToast/Toast");
	}

	/// <summary>
	/// Applies all four type/amount pairs to one copy of the master info and stores it once. This
	/// keeps the pairs from overwriting each other through separate SetMasterInfo calls.
	/// </summary>
	public static void SetNomalReward(CMD_G_NormalReward nomalReward)
	{
		CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
		TownMain.SetDataByType(nomalReward.iResType0, nomalReward.iResNum0, ref masterInfo);
		TownMain.SetDataByType(nomalReward.iResType1, nomalReward.iResNum1, ref masterInfo);
		TownMain.SetDataByType(nomalReward.iResType2, nomalReward.iResNum2, ref masterInfo);
		TownMain.SetDataByType(nomalReward.iResType3, nomalReward.iResNum3, ref masterInfo);
		TownMain.SetMasterInfo(masterInfo, false);
	}

	/// <summary>
	/// Skips pairs whose type is 0. For every other pair it stores the reported amount minus the
	/// master's current value of that type into the matching fight-reward field. If two pairs share
	/// a type, the later one overwrites the earlier.
	/// </summary>
	private static void SetFightReward(ref CMD_G_FightingReward fr, ref CMD_G_NormalReward nr, ref CMD_G_MasterData md)
	{
		int num = 0;
		if (nr.iResType0 != 0)
		{
			num = nr.iResNum0 - TownMain.GetDataByType(ref md, nr.iResType0);
			TowerNetMsg.SetFightReward(ref fr, (int)nr.iResType0, num);
		}
		if (nr.iResType1 != 0)
		{
			num = nr.iResNum1 - TownMain.GetDataByType(ref md, nr.iResType1);
			TowerNetMsg.SetFightReward(ref fr, (int)nr.iResType1, num);
		}
		if (nr.iResType2 != 0)
		{
			num = nr.iResNum2 - TownMain.GetDataByType(ref md, nr.iResType2);
			TowerNetMsg.SetFightReward(ref fr, (int)nr.iResType2, num);
		}
		if (nr.iResType3 != 0)
		{
			num = nr.iResNum3 - TownMain.GetDataByType(ref md, nr.iResType3);
			TowerNetMsg.SetFightReward(ref fr, (int)nr.iResType3, num);
		}
	}

	/// <summary>
	/// Maps type 1 to gold, 2 to diamond, 6 to potential and 10 to experience. Type 0 is ignored
	/// and any other type is logged.
	/// </summary>
	private static void SetFightReward(ref CMD_G_FightingReward fr, int iType, int iNum)
	{
		switch (iType)
		{
		case 0:
			break;
		case 1:
			fr.iGold = iNum;
			break;
		case 2:
			fr.iDiamond = iNum;
			break;
		case 6:
			fr.iPotential = iNum;
			break;
		case 10:
			fr.iExperience = iNum;
			break;
		default:
			UnityEngine.Debug.LogError("error type = " + iType);
			break;
		}
	}

	/// <summary>
	/// Resets the result data and sets the tower parameters for the checkpoint's area. If the
	/// battle data is complete, it loads the battle. Otherwise it sets the status back to town and
	/// dequeues the toast, undoing the battle status that callers set before calling.
	/// </summary>
	public static void PrepareBatter(int iCPID)
	{
		BattleMain.SetResultData(default(CMD_G_FightingReward));
		G_TowerCheckPoint g_TowerCheckPoint = default(G_TowerCheckPoint);
		if (ScriptInfo.G_GetTowerCheckPoint(iCPID, ref g_TowerCheckPoint) == 0)
		{
			UnityEngine.Debug.LogError("error id  = " + iCPID);
		}
		BattleMain.SetTowerParam(g_TowerCheckPoint.iAreaID, true);
		if (BattleMain.IsBattleDataFull())
		{
			DuplicateMessage.LoadBattle();
		}
		else
		{
			MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
			Toast.Dequeue();
		}
	}

	/// <summary>
	/// Runs the callback registered in TowerDefineEx for each queued type, then empties the queue.
	/// Outside the main scene the queue is kept, so the messages show on a later call.
	/// </summary>
	public static void ShowMsg()
	{
		if (TowerNetMsg.m_hInstance != null)
		{
			if (CityMain.InMainScence())
			{
				foreach (int current in TowerNetMsg.m_hInstance.m_iMsgType)
				{
					TowerMsgEx towerMsgEx = (TowerMsgEx)TowerDefineEx.m_towerMsg[current];
					towerMsgEx.fun.Invoke();
				}
				TowerNetMsg.m_hInstance.m_iMsgType.Clear();
			}
		}
	}

	/// <summary>
	/// Adds the type unless it is 0 or already queued. A TOWER type also raises the panel's
	/// new-record flag, even when it was already in the queue.
	/// </summary>
	public static void AddMsgType(ENUM_TowerMsgType eMsgType)
	{
		int item = (int)eMsgType;
		if (TowerNetMsg.m_hInstance != null)
		{
			if (item != 0 && !TowerNetMsg.m_hInstance.m_iMsgType.Contains(item))
			{
				TowerNetMsg.m_hInstance.m_iMsgType.Add(item);
			}
			if (eMsgType == ENUM_TowerMsgType.TOWER)
			{
				TowerMainPanel.m_bHasNewRecode = true;
			}
		}
	}

	/// <summary>
	/// Returns the component set in Start, or null before Start and after OnDestroy.
	/// </summary>
	public static TowerNetMsg Instance
	{
		get
		{
			return TowerNetMsg.m_hInstance;
		}
	}
}
