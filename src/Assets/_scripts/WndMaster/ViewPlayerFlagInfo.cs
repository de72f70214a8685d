/*
 * Shows a player's battle flag and the elm items set into it. It picks the flag whose type matches
 * the player's occupation and shows its level sprite and bonus percentage. It creates up to six
 * slot objects at fixed positions, enables as many as the flag level allows and fills them from
 * the equipped elm data. It then sums each item's attributes, lists them scaled by the flag
 * factor, and computes a flag fighting power. Slots live in dictSlots keyed 1 to 6, and later
 * steps see only the slots that the creation callback has already stored there.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ViewPlayerFlagInfo : MonoBehaviour
{
	/// <summary>
	/// Local positions for the slots; entry i places slot i+1.
	/// </summary>
	private static readonly List<Vector3> listSlotV3;

	public GameObject goSlots;

	public GameObject goDetail;

	public UISprite spFlag;

	public UILabel lbName;

	public UILabel lbPower;

	public UILabel lbLevel;

	public UILabel lbFlag;

	public UILabel lbStatus;

	public UIImageButton btnDetail;

	private XMap<int, object> dictSlots = new XMap<int, object>();

	static ViewPlayerFlagInfo()
	{
		List<Vector3> list = new List<Vector3>();
		list.Add(new Vector3(-110f, 20f, 0f));
		list.Add(new Vector3(-110f, -60f, 0f));
		list.Add(new Vector3(-50f, -125f, 0f));
		list.Add(new Vector3(50f, -125f, 0f));
		list.Add(new Vector3(110f, -60f, 0f));
		list.Add(new Vector3(110f, 20f, 0f));
		ViewPlayerFlagInfo.listSlotV3 = list;
	}

	private void Start()
	{
		// The detail panel stays visible only while the button is selected.
		UIEventListener.Get(this.btnDetail.gameObject).onSelect = new UIEventListener.BoolDelegate(this.OnButtonDetail);
	}

	private void Update()
	{
	}

	private void OnButtonDetail(GameObject go, bool bSelected)
	{
		this.goDetail.SetActive(bSelected);
	}

	public void Init(ref PVPUserInfo userInfo)
	{
		this.lbName.text = userInfo.cUserName;
		// If no flag type matches the occupation, this new empty flag is used instead.
		CMD_G_BattleFlag cMD_G_BattleFlag = new CMD_G_BattleFlag();
		foreach (CMD_G_BattleFlag current in userInfo.BattleFlag)
		{
			if (current.iType == userInfo.iOccupation)
			{
				cMD_G_BattleFlag = current;
				break;
			}
		}
		G_BattleFlag battleFlag = ElmPowerStructs.GetBattleFlag(cMD_G_BattleFlag.iLevel);
		// A positive level picks the matching sprite in full colour, so level 3 shows
		// "win_qizhi3"; otherwise the level-1 sprite is shown grey.
		if (cMD_G_BattleFlag.iLevel > 0)
		{
			this.spFlag.color = Color.white;
			this.spFlag.spriteName = "win_qizhi" + cMD_G_BattleFlag.iLevel;
		}
		else
		{
			this.spFlag.color = Color.grey;
			this.spFlag.spriteName = "win_qizhi1";
		}
		this.spFlag.MakePixelPerfect();
		this.lbLevel.text = "LV." + cMD_G_BattleFlag.iLevel;
		// The factor is shown as a percentage; an fSlotFator of 0.15 prints 15.
		this.lbFlag.text = string.Format("战旗等级 Lv{0}\n[00FF00](效果增加{1}%)[-]", cMD_G_BattleFlag.iLevel, battleFlag.fSlotFator * 100f);
		for (int i = 0; i < ViewPlayerFlagInfo.listSlotV3.Count; i++)
		{
			object obj = null;
			// Only missing slots are created, each positioned, made non-draggable and disabled
			// before being stored; existing slots are just disabled for reuse.
			if (!this.dictSlots.TryGetValue(i + 1, out obj))
			{
				Slot<Item, CMD_G_ItemData>.Create<FlagSlot>(this.goSlots, "DynamicPrefabs/UIUnit/ElmSlot", delegate(MSlot s)
				{
					FlagSlot flagSlot = s as FlagSlot;
					flagSlot.cachedTransform.localPosition = ViewPlayerFlagInfo.listSlotV3[i];
					flagSlot.RemoveDrag();
					flagSlot.Enable(false);
					this.dictSlots.Add(i + 1, flagSlot);
				});
			}
			else
			{
				FlagSlot flagSlot = (FlagSlot)obj;
				flagSlot.Enable(false);
			}
		}
		// A slot is enabled when its key is within nSlot; an nSlot of 4 enables slots 1 to 4.
		foreach (KeyValuePair<int, object> current2 in this.dictSlots)
		{
			((FlagSlot)current2.Value).Enable(current2.Key <= battleFlag.nSlot);
		}
		// Slot i+1 shows EquipedElmData[i]. An iIndex of 0 means empty, and a filled slot gets the
		// ElmAttrInfo entry with the same key as ExtraData.
		for (int i = 0; i < this.dictSlots.Count; i++)
		{
			CMD_G_ItemData cMD_G_ItemData = userInfo.EquipedElmData[i];
			FlagSlot flagSlot2 = (FlagSlot)this.dictSlots[i + 1];
			if (cMD_G_ItemData.iIndex != 0)
			{
				flagSlot2.AddObj(cMD_G_ItemData, null);
				foreach (CMD_G_ElmAttr cMD_G_ElmAttr in userInfo.ElmAttrInfo)
				{
					if (cMD_G_ElmAttr.key == (long)((ulong)cMD_G_ItemData.key))
					{
						flagSlot2.Obj.ExtraData = cMD_G_ElmAttr;
						break;
					}
				}
			}
			else
			{
				flagSlot2.RemoveObj(null);
			}
		}
		XMap<int, float> xMap = MasterData.ResetFightingPower();
		foreach (FlagSlot flagSlot3 in this.dictSlots.Values)
		{
			if (flagSlot3.Obj)
			{
				CMD_G_ItemData data = flagSlot3.Obj.Data;
				G_ElmMarrow elmMarrow = ElmPowerStructs.GetElmMarrow(data.iID);
				CMD_G_ElmAttr cMD_G_ElmAttr2 = (CMD_G_ElmAttr)flagSlot3.Obj.ExtraData;
				for (int j = 0; j < elmMarrow.elmAttr.Length; j++)
				{
					if (elmMarrow.elmAttr[j].iAID != 0)
					{
						try
						{
							// Each roll interpolates between min and max: fMin 10, fMax 20 and
							// attrs 0.5 give 15, then G_CalcElmAttr scales it by the item's level.
							// Failures are logged with the AID and skipped.
							float value = elmMarrow.elmAttr[j].fMin + (elmMarrow.elmAttr[j].fMax - elmMarrow.elmAttr[j].fMin) * cMD_G_ElmAttr2.attrs[j];
							xMap[elmMarrow.elmAttr[j].iAID] += ElmPowerStructs.G_CalcElmAttr(cMD_G_ElmAttr2.iLevel, value);
						}
						catch
						{
							Debug.LogError("Unkown AID:" + elmMarrow.elmAttr[j].iAID);
						}
					}
				}
			}
		}
		StringBuilder stringBuilder = new StringBuilder();
		foreach (KeyValuePair<int, float> current3 in xMap)
		{
			// Zero keys and zero totals are not listed; each listed value is multiplied by the
			// flag factor.
			if (current3.Key != 0 && current3.Value != 0f)
			{
				string arg = GWord.dictAttrType[current3.Key];
				string arg2 = EquipmentTip.AttrFormat(current3.Key, current3.Value * battleFlag.fSlotFator, true);
				stringBuilder.AppendFormat("{0}      [00FF00]+{1}[-]\n", arg, arg2);
			}
		}
		this.lbStatus.text = stringBuilder.ToString();
		// Iterating a copy lets AddBattleAttrs write into xMap while the loop enumerates a
		// separate collection.
		XMap<int, float> xMap2 = new XMap<int, float>(xMap);
		foreach (KeyValuePair<int, float> current4 in xMap2)
		{
			int key = current4.Key;
			float num = current4.Value;
			MasterData.AddBattleAttrs(xMap, key, num * battleFlag.fSlotFator);
		}
		this.lbPower.text = "战斗力：" + MasterData.CalcFlagFightingPower(xMap).ToString();
	}
}
