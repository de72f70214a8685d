/*
 * Per-clan data store keyed by clan ID, holding its slot values in the ClientData base and
 * registering each instance in a static map. The constants name the slots, and the FLAG_ ones are
 * bit positions for the base's status helpers.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClanData : ClientData
{
	public const int ID = 1;
	public const int BASE = 2;
	public const int G_LIST = 3;
	public const int G_RECRUIT = 4;
	public const int G_INVITE = 5;
	public const int MEMBER = 6;
	public const int EVENT = 7;
	public const int PLAYER = 8;
	public const int REQUEST = 9;
	public const int RAID = 10;
	public const int HelpSummonInfo = 11;
	public const int SummonRes = 12;
	public const int SummonItem = 13;

	public const int FLAG_GUARD = 0;
	public const int FLAG_ONLINE = 1;
	public const int FLAG_INVITE = 2;

	public static ClanData GlobalData;
	public static ClanData MyData;

	private static XMap<uint, object> m_dictAll = new XMap<uint, object>();

	public uint ClanID{ get{return (uint)this[ID];} }

	public bool IsClanLeader( uint userID ){
		CMD_G_FightTeamBase objBase = GetData<CMD_G_FightTeamBase>(BASE);
		// Reads the BASE slot; if nothing is stored there, a default struct is compared.
		return userID == objBase.dwBossUID;
	}


	public static ClanData GetInstance(uint key ){
		ClanData objClan = null;
		object objData = null;
		m_dictAll.TryGetValue(key,out objData);
		objClan = (ClanData)objData;
		if( objClan == null ){
			// The constructor registers the new instance, so later lookups find it.
			objClan = new ClanData(key, false, 600);
		}
		
		return objClan;
	}
	
	public static bool hasInstance( uint key ){
		return m_dictAll.ContainsKey( key );
	}

	public void Clean(){
		// Removes only this clan's registry entry; its stored slots stay.
		m_dictAll.Remove(ClanID);
	}

	public static void CleanAll(){
		m_dictAll.Clear();
		GlobalData = null;
		MyData = null;
	}

	/// <summary>
	/// Replaces any instance already registered under the same ID.
	/// </summary>
	public ClanData( uint ClanID, bool timing = false, float validTime = 600):base(timing, validTime){
		m_dictAll.Remove(ClanID);
		this[ClanData.ID] = ClanID;
		m_dictAll.Add(ClanID, this);
		Debug.Log("[CLAN] >> New Clan: "+ClanID);
	}
}
