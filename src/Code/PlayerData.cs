/*
 * Per-player data store keyed by user ID, built the same way as the clan store: slot constants for
 * ClientData, a static registry of instances, and references to the global and own player. It also
 * holds static ranking arrays, which CleanAll clears together with the registry.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerData : ClientData
{
	/// <summary>
	/// These are slot IDs for ClientData's indexer; the G_ ones start at 101.
	/// </summary>
	public const int ID = 0;
	public const int BASE = 1;
	public const int BATTLE = 2;
	public const int ITEM = 3;
	public const int TALENT = 4;
	public const int SKILL = 5;
	public const int BUFF = 6;
	public const int EQUIP = 7;
	public const int ARMY = 8;
	public const int ARRAY = 9;
	public const int SIGNIN = 10;
	public const int ACTIVE = 11;
	public const int DAILY = 12;
	public const int BlackShop = 13;
	public const int CD = 14;
	public const int ENCHANT = 15;
	public const int ENCHANTRWD = 16;
	public const int PVP_INFO = 18;
	public const int FRIEND = 19;
	public const int FUNC = 20;
	public const int FLAG = 21;
	public const int ELM = 22;
	public const int ELMATTR = 23;
	public const int BLESS = 24;
	public const int RANKLIST = 25;
	public const int PersonalShop = 26;
	public const int WorldBoss = 27;
	public const int ServerClanPvP = 28;
	public const int DragonBall = 29;
	public const int ForgeTmp = 50;
	
	public const int G_SHOP = 101;
	public const int G_MALL = 102;
	public const int G_ANNOUN = 103;
	
	public const int FLAG_INVITE = 2;

	// 出阵阵容(ARRAY)的中军位: 1、2 号位为前军, 3 号位为中军, 4、5 号位为后军 (见 ArraySlot.ArrayIndexMap)
	public const int TEAM_ID_HUNTER = 3;
	
	public static PlayerData GlobalData;
	public static PlayerData MyData;
	
	public static CMD_G_TopRanking[] arraryNameData;
	public static CMD_G_TopGrade[] arraryLevelData;
	public static CMD_G_TopFightingPower[] arraryPowerData;
	public static CMD_G_TopFightingTeam[] arraryTeamData;
	public static CMD_G_TopContinuousWin[] arraryChainData;
	public static CMD_G_TopFightingFlag[] arraryFlagData;
	
	
	private static XMap<uint, object> m_dictAll = new XMap<uint, object>();
	
	/// <summary>
	/// This slot holds the user ID set by the constructor.
	/// </summary>
	public uint UserID{ get{return (uint)this[ID];} }

	
	
	/// <summary>
	/// Returns the registered instance, or creates an untimed one with a 600 s validity, which the
	/// constructor registers.
	/// </summary>
	public static PlayerData GetInstance(uint key ){
		PlayerData objPlayer = null;
		object objData = null;
		m_dictAll.TryGetValue(key,out objData);
		objPlayer = (PlayerData)objData;
		if( objPlayer == null ){
			objPlayer = new PlayerData(key, false, 600);
		}
		
		return objPlayer;
	}
	
	public static bool hasInstance( uint key ){
		return m_dictAll.ContainsKey( key );
	}
	
	/// <summary>
	/// Resets every static: the registry, the global and own player, and all six ranking arrays.
	/// </summary>
	public static void CleanAll(){
		m_dictAll.Clear();
		GlobalData = null;
		MyData = null;

		arraryNameData = null;
		arraryLevelData = null;
		arraryPowerData = null;
		arraryTeamData = null;
		arraryChainData = null;
		arraryFlagData = null;
		
		Debug.Log("[PLAYER] >> Clean All");
	}
	
	public PlayerData( uint UserID, bool timing = false, float validTime = 600):base(timing, validTime){
		// Any earlier instance with the same user ID is dropped from the registry before this one
		// is added.
		m_dictAll.Remove(UserID);
		this[ID] = UserID;
		m_dictAll.Add(UserID, this);
		Debug.Log("[PLAYER] >> New Player: "+UserID);
	}
}
