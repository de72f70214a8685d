/*
 * Shows the relic reward window: the boss name, a one-line summary of resources gained, and two
 * rows of six chests, a normal row and a VIP row. InitDisplay clones the two template entries into
 * twelve entries indexed 0 to 11, then fills them from stored data. Later calls with a
 * FightTeamSummonItem array claim single chests as they are opened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class ClanRelicReward : ClanWndBase
{
	/// <summary>
	/// Chests per row. Normal entries use indices 0 to 5 and VIP entries use 6 to 11.
	/// </summary>
	private const int CHEST_CNT = 6;

	public UILabel lbBossName;
	public UILabel lbReward;

	public RelicRewardEntry normalEntry;
	public RelicRewardEntry vipEntry;
	private List<RelicRewardEntry> listEntry = new List<RelicRewardEntry>();

	void Start()
	{
		lbBossName.text = string.Empty;
		lbReward.text = string.Empty;
		normalEntry.gameObject.SetActive(false);
		vipEntry.gameObject.SetActive(false);
	}

	void Update()
	{
	}

	protected override IEnumerator InitDisplay()
	{
		yield return 1;
		normalEntry.gameObject.SetActive(true);
		normalEntry.index = 0;
		listEntry.Add(normalEntry);
		for (int i = 1; i < CHEST_CNT; ++i)
		{
			GameObject go = NGUITools.AddChild(normalEntry.cachedTransform.parent.gameObject, normalEntry.gameObject);
			RelicRewardEntry entry = go.GetComponent<RelicRewardEntry>();
			entry.index = i;
			// Clones sit 115 units apart to the right of the template. Chest 3 is at x = 345, and
			// VIP index 8 is the third VIP clone at x = 230.
			entry.cachedTransform.localPosition = new Vector3(i * 115, 0, 0);
			listEntry.Add(entry);
		}
		vipEntry.gameObject.SetActive(true);
		vipEntry.index = CHEST_CNT;
		listEntry.Add(vipEntry);
		for (int i = 1; i < CHEST_CNT; ++i)
		{
			GameObject go = NGUITools.AddChild(vipEntry.cachedTransform.parent.gameObject, vipEntry.gameObject);
			RelicRewardEntry entry = go.GetComponent<RelicRewardEntry>();
			entry.index = i + CHEST_CNT;
			entry.cachedTransform.localPosition = new Vector3(i * 115, 0, 0);
			listEntry.Add(entry);
		}

		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		// Only the first element of the array is used.
		if (obj is FightTeamSummonItem[])
		{
			FightTeamSummonItem data = ((FightTeamSummonItem[])obj)[0];
			// A chest is filled only if its index is in range, no player has claimed it yet and
			// the item ID is nonzero. A repeated notice for the same chest is therefore ignored.
			if (data.iChestIndex < listEntry.Count
				&& listEntry[data.iChestIndex].dwPlayer == 0
				&& data.iItemID != 0)
			{
				listEntry[data.iChestIndex].Toggle(true);
				// Setting the claiming player marks the chest as taken, which blocks later fills.
				listEntry[data.iChestIndex].dwPlayer = data.dwUserID;
				ItemSlot.Create(listEntry[data.iChestIndex].gameObject, 0, data.iItemID, data.iCount, delegate(MSlot s)
				{
					s.cachedTransform.localPosition = new Vector3(0, 0, -1);
				});
			}
		}
		else
		{
			CMD_G_FightTeamHelpSummonInfo summonInfo = ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(11);
			G_FightTeamUpgrade fightTeamUpgrade = FightTeamStructs.GetFightTeamUpgrade(summonInfo.iBossIndex);
			G_MonsterBaseInfo boss = ClanRelicView.GetBossData(ref fightTeamUpgrade);
			lbBossName.text = Converter.Bytes2String(boss.cName);

			XMap<long, System.ValueType> xdict = ClanData.MyData.GetDict(12);
			StringBuilder sb = new StringBuilder("您本次获得");
			foreach (KeyValuePair<long, System.ValueType> kv in xdict)
			{
				// Skips key 0 and zero amounts, so the entries {1:50, 2:0} add only the first
				// resource. The cast unboxes, so stored values must be ints.
				if (kv.Key != 0 && (int)kv.Value != 0)
				{
					sb.AppendFormat("{0}[FFF6BB]+{1}[-]、", GWord.dictResType[(int)kv.Key], (int)kv.Value);
				}
			}

			// Removes the trailing separator left by the last appended entry.
			lbReward.text = sb.ToString().TrimEnd('、');

			XMap<long, System.ValueType> item_dict = ClanData.MyData.GetDict(13);
			// Replays all stored opened chests with the same rules as a single update.
			foreach (FightTeamSummonItem item in item_dict.Values)
			{
				if (item.iChestIndex < listEntry.Count
				&& listEntry[item.iChestIndex].dwPlayer == 0
				&& item.iItemID != 0)
				{
					listEntry[item.iChestIndex].Toggle(true);
					listEntry[item.iChestIndex].dwPlayer = item.dwUserID;
					ItemSlot.Create(listEntry[item.iChestIndex].gameObject, 0, item.iItemID, item.iCount, delegate(MSlot s)
					{
						s.cachedTransform.localPosition = new Vector3(0, 0, -1);
					});
				}
			}
		}
	}
}
