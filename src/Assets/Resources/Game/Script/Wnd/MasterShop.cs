/*
 * Runs the gold shop window, fed by one global goods map. A tab switch decides whether slots
 * priced in gold or slots priced in an exchange item are shown. Slots above the master's grade are
 * hidden either way. Filter then lays the visible slots out in pages, with goodStat > 0 first and
 * goodStat == 0 after. The ivMoney indicator follows the current currency: gold, or the count of
 * the exchange item taken from the filter or from the last tip shown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MasterShop : ShopWnd
{
	private const int slotCols = 3;
	private const int slotRows = 2;
	private const int SLOTS_PER_PAGE = slotCols * slotRows;
	
	public IconValue ivMoney;
	UICheckbox[] ckMoneys;

	UISwitchablePanel switchablePanel;

	/// <summary>
	/// Set by Filter or ShowItemTip. While ivMoney is in item mode, UpdateDisplay refreshes the
	/// count of this item.
	/// </summary>
	int exchangeItemID = 0;	// 兑换物品ID
	
	void Start()
	{
		switchablePanel = pnClip.GetComponent<UISwitchablePanel>();
		switchablePanel.onDragStarted = OnDragStarted;
		
		ckMoneys = transform.Find("GOCheck").GetComponentsInChildren<UICheckbox>();
		ivMoney.Init(GuideLack.ELackType.ELT_RES, ScriptInfo.VALUE_TYPE_GOLD, TownMain.MasterInfo.iGold, string.Empty);
	}
	
	void Update()
	{
	}
	
	void OnActivate(bool bChecked)
	{
		if (bChecked)
		{
			foreach(UICheckbox ck in ckMoneys)
			{
				if (ck.isChecked)
				{
					// There is no break, so every checked box runs Filter. With one box checked it
					// runs once.
					Filter(ck.name=="ckExchange");
				}
			}
		}
	}
	
	void Filter(bool bExchange)
	{
		foreach(var slot in slotList)
		{
			G_ItemBase itemBase = slot.Obj.Base;
			if (itemBase.iLevel > TownMain.GetMasterInfo().iGrade)
			{
				slot.gameObject.SetActive(false);
			}
			else if (bExchange)
			{
				bool enabled = slot.goodStat >= 0 && slot.priceItemID != 0;
				slot.gameObject.SetActive(enabled);
				// Keeps the first non-zero priceItemID among grade-eligible slots, even when that
				// slot itself is hidden.
				if (exchangeItemID == 0) {
					exchangeItemID = slot.priceItemID;
				}
			} else
			{
				slot.gameObject.SetActive(slot.priceGold > 0);
			}
		}

		if (bExchange && exchangeItemID != 0)
		{
			ivMoney.Init(GuideLack.ELackType.ELT_ITEM, exchangeItemID, MasterItem.GetItemCount(exchangeItemID), " ");
		} else
		{
			ivMoney.Init(GuideLack.ELackType.ELT_RES, ScriptInfo.VALUE_TYPE_GOLD, TownMain.MasterInfo.iGold, string.Empty);
		}

		// The two passes place slots with goodStat > 0 ahead of those at 0, all drawn from one
		// running index.
		int slotIdx = 0;
		foreach (var slot in slotList) {
			if (slot.gameObject.activeSelf && slot.goodStat > 0)
			{
				AsignSlot(slot, slotIdx++);
			}
		}
		foreach (var slot in slotList) {
			if (slot.gameObject.activeSelf && slot.goodStat == 0)
			{
				AsignSlot(slot, slotIdx++);
			}
		}
		
		switchablePanel.ResetPosition();
	}
	
	void OnDragStarted()
	{
		BaseTip.Hide(null);
	}
	
	protected override IEnumerator InitDisplay()
	{
		UILabel floatTip = FloatTip("请稍等...");
		yield return 1;
		
		AssetBundleLoader.LoadPrefab(
			"DynamicPrefabs/UIUnit/ShopSlot",
			(GameObject go)=>{
				// Waits for the prefab because UpdateDisplay fetches it with GetPrefab when
				// creating new slots.
				UpdateDisplay(PlayerData.GlobalData.GetDict(101));
				GuideArrow.Continue();
				Destroy(floatTip.gameObject);
			});
	}
	
	protected override void AsignSlot(ShopSlot slot, int idx)
	{
		// For example, idx 5 gives page 0, row 1 and col 2, so x = 2×207 + 11 = 425 and y = -155.
		float cx = 207f; float cy = 155f;
		int pageIdx = idx / SLOTS_PER_PAGE;
		int row = (idx%SLOTS_PER_PAGE) / slotCols;
		int col = (idx%SLOTS_PER_PAGE) % slotCols;
		slot.transform.localPosition = new Vector3(pageIdx*(cx*slotCols)+ (col*cx) + 11, -row*cy, 0f);
	}

	public override void ShowItemTip(System.Object obj)
	{
		base.ShowItemTip(obj);

		if (mItem)
		{
			// The tip's item sits under a ShopSlot. That slot's price decides which currency
			// ivMoney shows.
			var owner = mItem.cachedTransform.parent.GetComponent<ShopSlot>();
			if (owner)
			{
				if (owner.priceItemID != 0)
				{
					exchangeItemID = owner.priceItemID;
					ivMoney.Init(GuideLack.ELackType.ELT_ITEM, exchangeItemID, MasterItem.GetItemCount(exchangeItemID), " ");
				} else
				{
					ivMoney.Init(GuideLack.ELackType.ELT_RES, ScriptInfo.VALUE_TYPE_GOLD, TownMain.MasterInfo.iGold, string.Empty);
				}
			}
		}
	}

	public override void UpdateDisplay(System.Object obj)
	{
		// Keeps the current currency mode and refreshes only the amount.
		if (ivMoney.Type == GuideLack.ELackType.ELT_ITEM)
		{
			ivMoney.Init(MasterItem.GetItemCount(exchangeItemID), string.Empty);
		} else
		{
			ivMoney.Init(TownMain.MasterInfo.iGold, string.Empty);
		}
		
		if (obj is XMap<long, System.ValueType>)
		{
			int calc = 0;
			GameObject go = AssetBundleLoader.GetPrefab("DynamicPrefabs/UIUnit/ShopSlot");
			XMap<long, System.ValueType> dlist = obj as XMap<long, System.ValueType>;
			foreach (ValueType data in dlist.Values)
			{
				CMD_G_ItemData itemdata = (CMD_G_ItemData)data;

				// Existing slots are reused in order and new pooled slots are created only past
				// the end. Surplus slots are hidden, then OnActivate re-applies the tab filter.
				if (calc < slotList.Count)
				{
					var slot = slotList[calc];
					slot.gameObject.SetActive(true);
					slot.name = itemdata.iID.ToString();
					slot.AddObj(itemdata);
				} else
				{
					ShopSlot slot = ShopSlot.CreatePooled<ShopSlot>(pnClip.gameObject, go, itemdata);
					slot.name = itemdata.iID.ToString();
					slotList.Add(slot);
				}
				
				calc++;
			}
			
			for (int i=calc; i<slotList.Count; i++)
			{
				slotList[i].gameObject.SetActive(false);
			}
			
			OnActivate(true);
		}
		else if (obj != null )
		{
			base.UpdateDisplay(obj);
			
			foreach(var slot in slotList)
			{
				if(slot.gameObject.activeSelf)
				{
					slot.AddObj(slot.Obj.Data);
				}
			}
		}
	}
}
