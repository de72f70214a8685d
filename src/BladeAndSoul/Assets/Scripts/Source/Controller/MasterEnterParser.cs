/*
 * Handles the burst of sub-messages under the enter-environment main message and turns each
 * payload into client state. Each handler converts raw bytes into one struct or an array of
 * structs, and most replace a whole numbered slot in PlayerData.MyData, PlayerData.GlobalData or
 * ClanData.MyData, so nothing is left over from an earlier login. Some handlers read what others
 * stored. Army info reads the master slot, the clan-summon handlers write into the ClanData that
 * the fight-team base handler creates, and the finish handler reads the battle-status slot and the
 * clan state.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterEnterParser : EventParser {
	public override CMD_GAME MainMessage {
		get {
			return CMD_GAME.MAIN_G_ENTER_ENV;
		}
	}
	
	/// <summary>
	/// A new list is built on every read. Each entry has a handler method of the same name further
	/// down this class.
	/// </summary>
	public override List<CMD_GAME> listSubMessages {
		get {
			List<CMD_GAME> list = new List<CMD_GAME>();
			list.Add(CMD_GAME.SUB_G_SIGN_INFO);
			list.Add(CMD_GAME.SUB_G_MASTER_INFO);
			list.Add(CMD_GAME.SUB_G_SKILL_INFO);
			list.Add(CMD_GAME.SUB_G_TALENT_INFO);
			list.Add(CMD_GAME.SUB_G_ITEM_INFO);
			list.Add(CMD_GAME.SUB_G_ARMY_INFO);
			list.Add(CMD_GAME.SUB_G_BUFF_INFO);
			list.Add(CMD_GAME.SUB_G_COOLDOWN_INFO);
			list.Add(CMD_GAME.SUB_G_EQUIP_INFO);
			list.Add(CMD_GAME.SUB_G_BATTLE_ARRAY_INFO);
			list.Add(CMD_GAME.SUB_G_ACTIVE_DATA);
			list.Add(CMD_GAME.SUB_G_DAILY_QUEST);
			list.Add(CMD_GAME.SUB_G_SHOPPING_INFO);
			list.Add(CMD_GAME.SUB_G_SHOPPING_MALL_INFO);
			list.Add(CMD_GAME.SUB_G_SHOPPING_BLACKMARKET_INFO);
			list.Add(CMD_GAME.SUB_G_BLACK_MARKET_REFRESH_TIME);
			list.Add(CMD_GAME.SUB_G_MARKET_PARSONAL);
			list.Add(CMD_GAME.SUB_G_ENCHANT_DATA);
			list.Add(CMD_GAME.SUB_G_BUTTLE_STATUS_INFO);
			list.Add(CMD_GAME.SUB_G_FIGHTTEAM_BASE);
			list.Add(CMD_GAME.SUB_G_ENCHANT_REWARD_DATA);
			list.Add(CMD_GAME.SUB_G_BATTLEFLAG_INFO);
			list.Add(CMD_GAME.SUB_G_ELMPOWER_INFO);
			list.Add(CMD_GAME.SUB_G_ELMATTR_INFO);
			list.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_BOSS_INFO);
			list.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD_INFO);
			list.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD_ITEM);
			list.Add(CMD_GAME.SUB_G_FIGHTTEAM_SCIENCE_INFO);
			list.Add(CMD_GAME.SUB_G_RANKINGLIST_INFO);
			list.Add(CMD_GAME.SUB_G_ANNOUNCEMENT);
			list.Add(CMD_GAME.SUB_G_ENTER_FINISH);
			return list;
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {}
	
	/// <summary>
	/// Stores the sign-in record in slot 10 and then asks MainUI to recompute its daily status from
	/// it. This is the only handler here that checks MyData for null first.
	/// </summary>
	void SUB_G_SIGN_INFO(CMD_Net_Mes nm) {
		CMD_G_DailyLogin dl = Converter.Bytes2Struct<CMD_G_DailyLogin>(nm.byteData);
		if (PlayerData.MyData == null) {
			Debug.LogError("MyData is null?!");
		}
		else {
			PlayerData.MyData[10] = dl;
			if (MainUI.Singleton)
			{
				MainUI.Singleton.CalcDailyStatus();
			}
			Debug.Log("SignIn: " + dl.iCurrent + "/" + dl.iFinish + " " + dl.bReward);
		}
	}
	
	/// <summary>
	/// Slot 1 holds the master record. SUB_G_ARMY_INFO later reads this slot to build the player's
	/// own army entry.
	/// </summary>
	void SUB_G_MASTER_INFO(CMD_Net_Mes nm) {
		PlayerData.MyData[1] = Converter.Bytes2Struct<CMD_G_MasterData> (nm.byteData);
		if (MainUI.Singleton)
		{
			MainUI.Singleton.UpdateDisplay();
		}
	}
	
	void SUB_G_TALENT_INFO(CMD_Net_Mes nm) {
		// Keying by iID means that when two records share an ID, the later one overwrites the
		// earlier one.
		CMD_G_TalentData[] datas = Converter.Bytes2Structs<CMD_G_TalentData>(nm.byteData);
		PlayerData.MyData[4] = new XMap<long, System.ValueType>();
		if (datas != null) {
			for (int i = 0; i < datas.Length; ++i) {
				PlayerData.MyData[4, datas[i].iID] = datas[i];
			}
		}
	}
	
	void SUB_G_SKILL_INFO(CMD_Net_Mes nm) {
		CMD_G_SkillData[] datas = Converter.Bytes2Structs<CMD_G_SkillData>(nm.byteData);
		PlayerData.MyData[5] = new XMap<long, System.ValueType>();
		int count = 0;
		if (datas != null) {
			for (int i = 0; i < datas.Length; ++i) {
				PlayerData.MyData[5, datas[i].iID] = datas[i];
				++count;
			}
		}
	}
	
	void SUB_G_ITEM_INFO(CMD_Net_Mes nm) {
		CMD_G_ItemData[] datas = Converter.Bytes2Structs<CMD_G_ItemData>(nm.byteData);
		PlayerData.MyData[3] = new XMap<long, System.ValueType>();
		if (datas != null) {
			for (int i = 0; i < datas.Length; ++i) {
				// Items are keyed by iIndex, not by item ID, so two stacks of the same item stay
				// as separate entries.
				PlayerData.MyData[3, datas[i].iIndex] = datas[i];
			}
		}
	}
	
	void SUB_G_BUFF_INFO(CMD_Net_Mes nm) {
		CMD_G_BuffData[] datas = Converter.Bytes2Structs<CMD_G_BuffData>(nm.byteData);
		PlayerData.MyData[6] = new XMap<long, System.ValueType>();
		int count = 0;
		if (datas != null) {
			for (int i = 0; i < datas.Length; ++i) {
				CMD_G_BuffData data = datas[i];
				// Turns the remaining seconds into an absolute expiry time. For example, leftTime
				// 30 received when CalcTotalSeconds(now) is N is stored as N+30. The entry is
				// keyed by iGroup, so a later buff in the same group replaces an earlier one.
				data.leftTime += GlobalMethod.CalcTotalSeconds(System.DateTime.Now);
				PlayerData.MyData[6, datas[i].iGroup] = data;
				++count;
			}
		}
		// The buff-list button is enabled only if at least one buff record arrived.
		MainUI.SetFunc(MainUI.FUNC.BuffList, count > 0);
		WndBossEffect.CheckBossBuff (datas);
	}

	void SUB_G_COOLDOWN_INFO(CMD_Net_Mes nm) {
		CMD_G_CooldownData[] datas = Converter.Bytes2Structs<CMD_G_CooldownData>(nm.byteData);
		XMap<long, System.ValueType> xmap = new XMap<long, System.ValueType>();
		// now is sampled once, so every cooldown in this batch shares the same base time when its
		// remaining seconds become an absolute expiry.
		long now = GlobalMethod.CalcTotalSeconds(System.DateTime.Now);
		foreach (CMD_G_CooldownData data in datas) {
			Debug.Log("CDINFO: " + (CD_DATATYPE)data.iType + " = " + data.leftTime);
			CMD_G_CooldownData cd = data;
			cd.leftTime += now;
			xmap.Add(cd.iType, cd);
		}
		PlayerData.MyData[14] = xmap;
	}

	void SUB_G_EQUIP_INFO(CMD_Net_Mes nm) {
		CMD_G_EquipData[] datas = Converter.Bytes2Structs<CMD_G_EquipData>(nm.byteData);
		PlayerData.MyData[7] = new XMap<long, System.ValueType>();
		if (datas != null) {
			for (int i = 0; i < datas.Length; ++i) {
				PlayerData.MyData[7, datas[i].key] = datas[i];
			}
		}
	}

	void SUB_G_BATTLE_ARRAY_INFO(CMD_Net_Mes nm) {
		CMD_G_BattleArrayInfo info = Converter.Bytes2Struct<CMD_G_BattleArrayInfo> (nm.byteData);
		XMap<long, System.ValueType> xmap = new XMap<long, System.ValueType> ();
		// The five position values are keyed 1 to 5, so iPosition[0] is stored under key 1 and
		// iPosition[4] under key 5.
		for (int i = 0; i < 5; i++) {
				xmap.Add (i + 1, info.iPosition [i]);
		}
		PlayerData.MyData [9] = xmap;
	}

	void SUB_G_ARMY_INFO(CMD_Net_Mes nm) {
		CMD_G_ArmyInfo[] datas = Converter.Bytes2Structs<CMD_G_ArmyInfo>(nm.byteData);
		PlayerData.MyData[8] = new XMap<long, System.ValueType>();
		if (datas != null) {
			
			// Relies on slot 1 having been filled by SUB_G_MASTER_INFO. The player's own
			// occupation and grade are added as an extra army entry before the received list.
			CMD_G_MasterData md = PlayerData.MyData.GetData<CMD_G_MasterData>(1);
			CMD_G_ArmyInfo ai;
			ai = new CMD_G_ArmyInfo();
			{
				CMD_G_ArmyInfo t = ai;
				t.iArmyID = md.iOccupation;
				t.iArmyGrade = md.iGrade;
				ai = t;
			}
			PlayerData.MyData[8, ai.iArmyID] = ai;
			int count = 1;
			for (int i = 0; i < datas.Length; ++i) {
				// If a received army has the same ID as the master's occupation, it overwrites the
				// entry built above.
				PlayerData.MyData[8, datas[i].iArmyID] = datas[i];
				++count;
			}
		}
	}

	void SUB_G_ACTIVE_DATA(CMD_Net_Mes nm) {
		CMD_G_ActiveData info = Converter.Bytes2Struct<CMD_G_ActiveData> (nm.byteData);
		PlayerData.MyData [11] = info;
		for (int i = 0; i < info.bReward.Length; ++i) {
		}
	}

	void SUB_G_DAILY_QUEST(CMD_Net_Mes nm) {
		CMD_G_DailyQuestData[] datas = Converter.Bytes2Structs<CMD_G_DailyQuestData>(nm.byteData);
		PlayerData.MyData[12] = new XMap<long, System.ValueType>();
		foreach (CMD_G_DailyQuestData quest in datas) {
			PlayerData.MyData[12, quest.iQuestID] = quest;
		}
	}
	
	void SUB_G_SHOPPING_INFO(CMD_Net_Mes nm) {
		CMD_G_MarketGoodsInfo[] datas = Converter.Bytes2Structs<CMD_G_MarketGoodsInfo>(nm.byteData);
		// Normal shop goods go into GlobalData slot 101, keyed by goods ID. Each one is repacked
		// as an item record: iIndex takes the market type, iID the goods ID and iCount the
		// quantity.
		PlayerData.GlobalData[101] = new XMap<long, System.ValueType>();
		foreach (CMD_G_MarketGoodsInfo data in datas) {
			CMD_G_ItemData itemData;
			itemData = new CMD_G_ItemData();
			{
				CMD_G_ItemData t = itemData;
				t.iIndex = data.iMarketType;
				t.iID = data.iGoodsID;
				t.iCount = data.iNum;
				itemData = t;
			}
			PlayerData.GlobalData[101, data.iGoodsID] = itemData;
		}
		// Called after the table is filled, so the market initialisation sees the new goods.
		MasterData.InitMarketNormalData ();
	}

	void SUB_G_SHOPPING_MALL_INFO(CMD_Net_Mes nm) {
		CMD_G_MarketGoodsInfo[] datas = Converter.Bytes2Structs<CMD_G_MarketGoodsInfo>(nm.byteData);
		// Same repacking as the normal shop, but into GlobalData slot 102. InitMarketMallData is
		// then called on the result.
		PlayerData.GlobalData[102] = new XMap<long, System.ValueType>();
		foreach (CMD_G_MarketGoodsInfo data in datas) {
			CMD_G_ItemData itemData;
			itemData = new CMD_G_ItemData();
			{
				CMD_G_ItemData t = itemData;
				t.iIndex = data.iMarketType;
				t.iID = data.iGoodsID;
				t.iCount = data.iNum;
				itemData = t;
			}
			PlayerData.GlobalData[102, data.iGoodsID] = itemData;
		}
		MasterData.InitMarketMallData ();
	}

	void SUB_G_SHOPPING_BLACKMARKET_INFO(CMD_Net_Mes nm) {
		CMD_G_MarketGoodsInfo[] datas = Converter.Bytes2Structs<CMD_G_MarketGoodsInfo>(nm.byteData);
		PlayerData.MyData[13] = new XMap<long, System.ValueType>();
		// Black-market goods get sequential keys starting at 1, and goods ID 0 is skipped. For
		// example, goods IDs [5, 0, 7] are stored as key 1 for 5 and key 2 for 7.
		int i = 1;
		foreach (CMD_G_MarketGoodsInfo data in datas) {
			if (data.iGoodsID != 0)
			{
				CMD_G_ItemData itemData;
				itemData = new CMD_G_ItemData();
				{
					CMD_G_ItemData t = itemData;
					t.iIndex = data.iMarketType;
					t.iID = data.iGoodsID;
					t.iCount = data.iNum;
					itemData = t;
				}
				PlayerData.MyData[13, i++] = itemData;
			}
		}
		// Spawns the black-market NPC after its stock has been stored.
		NPCRole.Born ("ProfiteerModel");
	}

	void SUB_G_MARKET_PARSONAL(CMD_Net_Mes nm) {
		CMD_G_MarketPersonalInfo[] datas = Converter.Bytes2Structs<CMD_G_MarketPersonalInfo>(nm.byteData);
		// Records with goods ID 0 are dropped. The rest are keyed by goods ID in slot 26.
		XMap<long, System.ValueType> cat = new XMap<long, System.ValueType> ();
		foreach (CMD_G_MarketPersonalInfo data in datas) {
			if (data.iGoodsID != 0) {
				cat.Add(data.iGoodsID, data);
			}
		}
		PlayerData.MyData[26] = cat;
	}

	void SUB_G_BLACK_MARKET_REFRESH_TIME(CMD_Net_Mes nm) {
	}

	void SUB_G_ENCHANT_DATA(CMD_Net_Mes nm) {
		CMD_G_EnchantData[] datas = Converter.Bytes2Structs<CMD_G_EnchantData>(nm.byteData);
		PlayerData.MyData[15] = new XMap<long, System.ValueType>();
		foreach (CMD_G_EnchantData data in datas) {
			// Each entry is keyed by one value that combines the two ints iBID and iIDX through
			// CombineInt32.
			PlayerData.MyData[15, GlobalMethod.CombineInt32(data.iBID, data.iIDX)] = data;
		}
	}

	void SUB_G_ENCHANT_REWARD_DATA(CMD_Net_Mes nm) {
		int[] datas = Converter.Bytes2Structs<int>(nm.byteData);
		PlayerData.MyData[16] = new XMap<long, System.ValueType>();
		// Each int is stored under its own value, so slot 16 works as a set of the received
		// values.
		foreach (int data in datas) {
			PlayerData.MyData[16, data] = data;
		}
	}

	void SUB_G_BUTTLE_STATUS_INFO(CMD_Net_Mes nm) {
		PlayerData.MyData [2] = Converter.Bytes2Struct<CMD_G_BattleStatusData> (nm.byteData);
	}

	void SUB_G_FIGHTTEAM_BASE(CMD_Net_Mes nm) {
		CMD_G_FightTeamBase data = Converter.Bytes2Struct<CMD_G_FightTeamBase> (nm.byteData);
		// Creates a new ClanData for the received team ID and makes it current. The summon
		// handlers below write into this object.
		ClanData.MyData = new ClanData(data.dwFTID);
		ClanData.MyData[2] = data;
	}

	void SUB_G_BATTLEFLAG_INFO(CMD_Net_Mes nm) {
		CMD_G_BattleFlag[] datas = Converter.Bytes2Structs<CMD_G_BattleFlag>(nm.byteData);
		XMap<long, System.ValueType> cat = new XMap<long, System.ValueType> ();
		foreach (var data in datas) {
			// Where records share a type, only the first one is kept. The element-power,
			// element-attribute and science handlers follow the same rule with their own keys.
			if (!cat.ContainsKey(data.iType)) {
				cat.Add(data.iType, data);
			}
		}
		PlayerData.MyData[21] = cat;
	}

	void SUB_G_ELMPOWER_INFO(CMD_Net_Mes nm) {
		CMD_G_ItemData[] datas = Converter.Bytes2Structs<CMD_G_ItemData>(nm.byteData);
		XMap<long, System.ValueType> cat = new XMap<long, System.ValueType> ();
		foreach (var data in datas) {
			if (!cat.ContainsKey(data.iIndex)) {
				cat.Add(data.iIndex, data);
			}
		}
		PlayerData.MyData[22] = cat;
	}

	void SUB_G_ELMATTR_INFO(CMD_Net_Mes nm) {
		CMD_G_ElmAttr[] datas = Converter.Bytes2Structs<CMD_G_ElmAttr>(nm.byteData);
		XMap<long, System.ValueType> cat = new XMap<long, System.ValueType> ();
		foreach (var data in datas) {
			if (!cat.ContainsKey(data.key)) {
				cat.Add(data.key, data);
			}
		}
		PlayerData.MyData[23] = cat;
	}

	void SUB_G_FIGHTTEAM_SCIENCE_INFO(CMD_Net_Mes nm) {
		NumberScience[] datas = Converter.Bytes2Structs<NumberScience>(nm.byteData);
		XMap<long, System.ValueType> cat = new XMap<long, System.ValueType> ();
		foreach (var data in datas) {
			if (!cat.ContainsKey(data.iScienceID)) {
				cat.Add(data.iScienceID, data);
			}
		}
		PlayerData.MyData[24] = cat;
	}

	void SUB_G_FIGHTTEAM_SUMMON_BOSS_INFO(CMD_Net_Mes nm) {
		var data = Converter.Bytes2Struct<CMD_G_FightTeamHelpSummonInfo> (nm.byteData);
		ClanData.MyData [11] = data;
	}

	void SUB_G_FIGHTTEAM_SUMMON_REWARD_INFO(CMD_Net_Mes nm) {
		var data = Converter.Bytes2Struct<CMD_G_FightTeamSummonRewardInfo> (nm.byteData);
		XMap<long, System.ValueType> xmap = new XMap<long, System.ValueType>();
		// Starts from the table that ResetPlayerRes returns and writes in the four type/amount
		// pairs from the reward. Only entries with a non-zero amount are copied into clan slot 12.
		var res = MasterData.ResetPlayerRes ();
		res[data.Res.iResType0] = data.Res.iResNum0;
		res[data.Res.iResType1] = data.Res.iResNum1;
		res[data.Res.iResType2] = data.Res.iResNum2;
		res[data.Res.iResType3] = data.Res.iResNum3;
		foreach (var kv in res) {
			if (kv.Value != 0)
			{
				xmap.Add(kv.Key, kv.Value);
				Debug.Log("BOSS RES: " + kv.Key + ", " + kv.Value);
			}
		}
		ClanData.MyData[12] = xmap;
	}

	void SUB_G_FIGHTTEAM_SUMMON_REWARD_ITEM(CMD_Net_Mes nm) {
		var datas = Converter.Bytes2Structs<FightTeamSummonItem> (nm.byteData);
		XMap<long, System.ValueType> xmap = new XMap<long, System.ValueType>();
		foreach (var data in datas) {
			// Rewards are keyed by chest index, and only the first reward for each chest is kept.
			if (!xmap.ContainsKey(data.iChestIndex)) {
				xmap.Add(data.iChestIndex, data);
				Debug.Log("BOSS ITEM: " + data.dwUserID + ", " + data.iChestIndex + ", " + data.iItemID + "," + data.iCount);
			}
		}
		ClanData.MyData[13] = xmap;
	}

	void SUB_G_RANKINGLIST_INFO(CMD_Net_Mes nm) {
		var datas = Converter.Bytes2Structs<CMD_G_RankingListStatus> (nm.byteData);
		XMap<long, System.ValueType> xmap = new XMap<long, System.ValueType>();
		foreach (var data in datas) {
			// A repeated ranking type is logged as an error and skipped, so the first record of
			// each type wins.
			if (xmap.ContainsKey((int)data.iType)) {
				Debug.LogError("error ranking type = " + data.iType);
				continue;
			}
			xmap.Add((int)data.iType, data);
		}
		PlayerData.MyData[25] = xmap;
	}

	void SUB_G_ANNOUNCEMENT(CMD_Net_Mes nm) {
		var datas = Converter.Bytes2Structs<CMD_G_Announcement>(nm.byteData);
		XMap<long, System.ValueType> xmap = new XMap<long, System.ValueType>();
		foreach (var data in datas) {
			// Announcements are keyed by iIndex in GlobalData slot 103.
			xmap.Add(data.iIndex, data);
			Debug.Log(data.cContent);
		}
		PlayerData.GlobalData[103] = xmap;
	}

	/// <summary>
	/// Runs last in the enter sequence. It computes the fighting power from the stored data and
	/// logs it next to the value in the battle-status record (slot 2).
	/// </summary>
	void SUB_G_ENTER_FINISH(CMD_Net_Mes nm) {
		ToastPowerChange.Current = MasterData.CalcMasterFightingPower ();
		Debug.Log("Fighting Power: >>> " + ToastPowerChange.Current + "/" + PlayerData.MyData.GetData<CMD_G_BattleStatusData>(2).iFightingPower);
		// With no clan data, the clan invite list is requested. If the player leads a clan, the
		// resume list is requested instead. An ordinary clan member triggers no request.
		if (ClanData.MyData == null) {
			ClanEventSender.Sender.SendClanListInvite();
		}
		else {
			if (ClanData.MyData.IsClanLeader(PlayerData.MyData.UserID)) {
				ClanEventSender.Sender.SendClanListResume();
			}
		}
	}
}
