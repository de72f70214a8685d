/*
 * Runs the gem-embedding forge window. Checkboxes filter the inventory list to equipment or gems.
 * Showing an equipment's tip makes it the selected item in the static mItem and lays out its six
 * gem sockets. Double-clicking a gem sends an embed request for the first active empty socket that
 * passes the type check, and animates the move at once. UpdateDisplay applies server replies:
 * equipment data refreshes the sockets, and item data updates, clears or inserts list entries.
 * Start resets mItem, so the selection does not carry over between openings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MasterEmbed : ForgeWnd {
	public GameObject btnEmbed;
	public ItemSlot slotEquip;
	public GemSlot[] slotGem;

	/// <summary>
	/// Static so ItemSelected can be read without an instance. CheckEmbedType dereferences it, so
	/// an equipment must be shown before a gem is embedded.
	/// </summary>
	private static Item mItem = null;
	public static Item ItemSelected {
		get { return mItem; }
	}

	private UICheckbox[] ckTypes;

	const int slotColumns = 2;

	void Awake() {
		WindowName.text = "镶 嵌";

		GameObject go = MasterMessage.Instance.gameObject;
		// The embed button's click goes to MasterMessage's SendEmbedEquip, not to this window.
		GlobalMethod.RegistObjectMessage(btnEmbed, go, "SendEmbedEquip", UIButtonMessage.Trigger.OnClick, true);

		ckTypes = transform.FindChild("GOCheck").GetComponentsInChildren<UICheckbox>();

		GuideArrow.Pause(); // 暂停播放新手引导
	}

	// Use this for initialization
	void Start () {
		CheckSmithyFunc();

		btnEmbed.SetActive(false);
		mItem = null;
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Each checked box with a known name applies its filter.
	/// </summary>
	void OnActivate(bool bChecked) {
		if (bChecked) {
			BaseTip.Hide(null);
			foreach (var k in ckTypes) {
				if (k.isChecked) {
					if (k.name == "btnEquip") {
						Filter(ScriptInfo.ITEM_TYPE_EQUIPMENT);
					}
					else if (k.name == "btnGem") {
						Filter(ScriptInfo.ITEM_TYPE_GEM);
					}
				}
			}
		}
	}

	void Filter(int type) {
		int nCount = 0;
		// Every entry is reactivated first. Matching entries are laid out in order by nCount,
		// other items are hidden, and entries with no object stay visible and are not
		// repositioned.
		foreach(var slot in dictItemEntry.Values) {
			var ie = slot as ItemEntrySlot;
			ie.gameObject.SetActive(true);
			var item = ie.Obj;
			if(item != null) {
				if(item.Base.iTID == type) {
					AsignSlot(ie, nCount++);
				}
				else {
					ie.gameObject.SetActive(false);
				}
			}
		}
		if(switchablePanel != null) {
			switchablePanel.ResetPosition();
		}
	}

	protected override IEnumerator InitDisplay() {
		yield return 1;

		InitEquipments(new int[] { ScriptInfo.ITEM_TYPE_EQUIPMENT, ScriptInfo.ITEM_TYPE_GEM });

		OnActivate(true);

		GuideArrow.Continue(); // 继续播放新手引导
	}

	public void OnDoubleClickGem(ItemEntrySlot slot) {
		if (slot && slot.Obj) {
			var gem = slot.Obj.Base;
			if (gem.iTID == ScriptInfo.ITEM_TYPE_GEM) {
				for (int j = 0; j < slotGem.Length; j++) {
					if (slotGem[j].bActivate && !slotGem[j].Obj) {
						if(CheckEmbedType(slot.Obj.Data.iID, j)) {
							// X-Logic
							CMD_G_ItemData stGem = slot.Obj.Data;
							// The request carries one gem and the target socket index j.
							stGem.iCount = 1;
							stGem.iIndex = j;
							MasterMessage.Send("SendEmbedGem", stGem);

							// 立刻动画反馈给玩家
							stGem.iCount = slot.Obj.Data.iCount - 1;

							CMD_G_ItemData stGem2 = new CMD_G_ItemData() { iID = stGem.iID, iCount = 1, iIndex = -1 };
							slotGem[j].MoveObj(slot.Obj, stGem2, stGem, null);
							// Only one socket is filled per double click.
							break;
						}
					}
				}
			}
		}
	}
	
	public void CheckFilter(int type) {
		string name = string.Empty;
		if (type == ScriptInfo.ITEM_TYPE_EQUIPMENT) {
			name = "btnEquip";
		}
		else if (type == ScriptInfo.ITEM_TYPE_GEM) {
			name = "btnGem";
		}

		foreach (var k in ckTypes) {
			if (k.name == name) {
				if (!k.isChecked) {
					k.isChecked = true;
				}
				break;
			}
		}
	}

	public bool CheckEmbedType(int gemID, int slotIdx) {
		// A gem type may appear only once per equipment, ignoring the target socket itself. If
		// socket 0 holds a gem of some type, the same type is refused for socket 2.
		var equipData = Item.GetEquipData(mItem.Data.key);
		G_ItemGem gemInfo = new G_ItemGem();
		ScriptInfo.GetItemGem(gemID, ref gemInfo);
		for(int i=0;i<equipData.Gem.Length;i++) {
			G_ItemGem info = new G_ItemGem();
			ScriptInfo.GetItemGem(equipData.Gem[i], ref info);
			if(i != slotIdx && info.iType == gemInfo.iType) {
				return false;
			}
		}
		return true;
	}


	public override void UpdateDisplay(object obj) {
		if (obj is CMD_G_EquipData) {
			ShowItemTip(slotEquip.Obj);	// 刷新物品的详情
		}
		if (obj is CMD_G_ItemData) {
			CMD_G_ItemData stItem = (CMD_G_ItemData)obj;
			ItemSlot slot;
			object obj1 = null;
			if(dictItemEntry.TryGetValue(stItem.iIndex, out obj1)) {
				slot = (ItemSlot)obj1;
				// An ID or count of 0 removes the entry from the dictionary. The slot still
				// receives the data so its display empties. Unknown indices are inserted, and the
				// filter is reapplied.
				if (stItem.iID == 0 || stItem.iCount == 0) {
					// 物品没了
					dictItemEntry.Remove(stItem.iIndex);
				}
				slot.AddObj(stItem, null);
			}
			else{
				InsertSiftItem(stItem);
				OnActivate(true);
			}

		}
	}

	public override void ShowItemTip(object obj) {
		Item item = obj as Item;
		if (item != null) {
			var equip = item.Base;
			if(equip.iTID == ScriptInfo.ITEM_TYPE_EQUIPMENT) {
				mItem = item;
				CMD_G_ItemData stItem = item.Data;
				slotEquip.AddObj(stItem, null);

				CMD_G_EquipData stEquip = PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, mItem.Data.key);
				// A key of 0 means no equipment record, so a blank one with six empty gems is used
				// to keep the Gem[i] reads in range.
				if (stEquip.key == 0) {	// 防止没有数据，内存错误
					stEquip = new CMD_G_EquipData();
					stEquip.Gem = new int[6];
				}
				// With nSlot 2, sockets 0–1 are enabled and show their gems; sockets 2–5 are
				// cleared and disabled.
				for(int i=0;i<6;i++) {
					GemSlot slot = slotGem[i];
					if(stEquip.Gem[i] != 0 && i < stEquip.nSlot) {
						CMD_G_ItemData gem = new CMD_G_ItemData() { iID = stEquip.Gem[i], iCount = 1, iIndex = -1 };
						slot.AddObj(gem, null);
					}
					else {
						slot.RemoveObj(null);
					}

					if (i < stEquip.nSlot) {
						slot.Enable(true);
						slot.bActivate = true;
					}
					else {
						slot.Enable(false);
						slot.bActivate = false;
					}
				}
			}
		}
	}
}
