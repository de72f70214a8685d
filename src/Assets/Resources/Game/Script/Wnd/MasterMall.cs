/*
 * Runs the diamond mall window, which has three tabs: limited goods, normal goods and a personal
 * goods list. UpdateDisplay receives goods maps and fills two pools of pooled ShopSlot objects.
 * slotList holds the regular goods and listPersonal holds the personal goods. OnActivate then
 * reads the checked tab and hands off to Filter, or shows the personal pool directly. AsignSlot
 * lays the visible slots out in pages of three columns by two rows. The ShopSlot prefab must be
 * loaded (InitDisplay does this) before a goods map reaches UpdateDisplay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MasterMall : ShopWnd
{
	private const int slotCols = 3;
	private const int slotRows = 2;
	private const int SLOTS_PER_PAGE = slotCols * slotRows;
	
	public UIImageButton btnCharge;
	public UILabel lbPage;
	public UILabel lbRefreshTime;
	public UICheckbox[] ckTab;

	UISwitchablePanel switchablePanel;
	List<ShopSlot> listPersonal = new List<ShopSlot>();
	/// <summary>
	/// Starts at int.MaxValue so that, before any goods map arrives, Filter and OnActivate put no
	/// cap on how many pooled slots may show.
	/// </summary>
	private int slotUsedCount = int.MaxValue;
	private int personalUsedCount = int.MaxValue;
	/// <summary>
	/// Makes the base class work on the personal pool while the personal tab is active, and on the
	/// regular pool otherwise.
	/// </summary>
	protected override List<ShopSlot> listGoods
	{
		get {
			if (Type == ShopType.Personal) {
				return listPersonal;
			}
			return base.slotList;
		}
	}
	
	void Start()
	{
		GlobalMethod.RegistObjectMessage( btnCharge.gameObject, this.gameObject, "OnButtonCharge", UIButtonMessage.Trigger.OnClick, true );
		
		switchablePanel = pnClip.GetComponent<UISwitchablePanel>();
		switchablePanel.onDragStarted = OnDragStarted;
		
		lbRefreshTime.text = string.Empty;

		UpdateDisplay(null);
	}
	
	void Update()
	{
	}
	
	protected override void OnDestroy()
	{
		// Only listPersonal's slots are released here, before the base teardown runs.
		foreach (var slot in listPersonal) {
			slot.DestroyPooled();
		}
		base.OnDestroy();
	}

	void OnActivate(bool bChecked)
	{
		// Only the first checked tab is handled, because of the break below.
		if (bChecked)
		{
			// 活动限定
			foreach(UICheckbox ck in ckTab)
			{
				if(ck.isChecked)
				{
					if(ck.name == "ckLimited")
					{
						Filter((int)G_Goods_State.SalesLimit);
						Type = ShopType.Mall;
					}
					else if (ck.name == "ckNormal")
					{
						Filter((int)G_Goods_State.SalesNormal);
						Type = ShopType.Mall;
					}
					else if (ck.name == "ckSpecial")
					{
						// If the activity is not open, only a toast is shown, but Type still
						// switches to Personal.
						if (!ActivitiesData.HasTypeActivity(25))
						{
							Toast.Show("该活动暂未开启！");
						} else {
							foreach (var slot in slotList) {
								slot.gameObject.SetActive(false);
							}
							int personalIdx = 0;
							foreach (var slot in listPersonal) {
								// personalIdx grows only for slots that are shown, so the visible
								// personal slots pack into consecutive grid positions.
								if (slot.Obj && personalIdx < personalUsedCount) {
									slot.gameObject.SetActive(true);
									AsignSlot(slot, personalIdx++);
								}
							}
						}
						Type = ShopType.Personal;
					}
					
					switchablePanel.ResetPosition();
					break;
				}
			}
		}
	}
	
	void Filter(int type)
	{
		int slotIdx = 0;
		int poolIdx = 0;
		foreach(var slot in slotList)
		{
			// A slot is shown only if it is within the count set by the last goods map and
			// actually holds an item.
			bool used = poolIdx++ < slotUsedCount && slot.Obj;
			slot.gameObject.SetActive(used);
			
			if (!used) {
				continue;
			}
			// A negative type skips the status check and shows every used slot.
			if (type >= 0)
			{
				CMD_G_ItemData itemData = slot.Obj.Data;
				G_MarketMallGoods goods = new G_MarketMallGoods();
				if (type == (int)G_Goods_State.SpecialLeft)
				{
					ScriptInfo.G_GetMarketPersonal(itemData.iID, ref goods);
				} else
				{
					ScriptInfo.GetMarketMallGood(itemData.iID, ref goods);
				}
				
				// Hidden slots do not advance slotIdx, so the matching slots stay packed with no
				// gaps in the grid.
				bool enabled = goods.iGoodsStatus==type;
				slot.gameObject.SetActive(enabled);
				if (!enabled) {
					continue;
				}
			}
			
			AsignSlot(slot, slotIdx++);
		}
		
		// 活动专享
		foreach (var slot in listPersonal) {
			slot.gameObject.SetActive(false);
		}
		
		switchablePanel.ResetPosition();
	}
	
	void OnButtonCharge()
	{
		MasterWnd.Create("WndCharge");
	}
	
	protected override void AsignSlot(ShopSlot slot, int idx)
	{
		// Pages lie side by side, each 3×207 wide. For example, idx 7 gives pageIdx 1, row 0 and
		// col 1, so x = 621 + 207 + 11 = 839 and y = 0.
		float cx = 207f; float cy = 155f;
		int pageIdx = idx / SLOTS_PER_PAGE;
		int row = (idx%SLOTS_PER_PAGE) / slotCols;
		int col = (idx%SLOTS_PER_PAGE) % slotCols;
		slot.transform.localPosition = new Vector3(pageIdx*(cx*slotCols)+ (col*cx) + 11, -row*cy, 0f);
	}
	
	protected override IEnumerator InitDisplay()
	{
		lbPage.text = string.Empty;
		UILabel floatTip = FloatTip("请稍等...");
		yield return 1;
		
		AssetBundleLoader.LoadPrefab(
			"DynamicPrefabs/UIUnit/ShopSlot",
			(GameObject go)=>{
				
				XMap<long, System.ValueType> dict = PlayerData.GlobalData.GetDict(102);
				if (dict.Count > 0) {
					UpdateDisplay(dict);
				}
				
				dict = PlayerData.MyData.GetDict(26);
				if (dict.Count > 0) {
					UpdateDisplay(dict);
				}
				
				switchablePanel.ResetPosition();
				
				lbPage.text = "1/" + switchablePanel.TotalPages;
				GuideArrow.Continue();

				Destroy(floatTip.gameObject);
		});
	}
	
	void OnDragStarted()
	{
		BaseTip.Hide(null);
	}

	public override void UpdateDisplay(System.Object obj)
	{
		lbMoney.text = GlobalMethod.FormatValue(TownMain.MasterInfo.iDiamond);
		lbRefreshTime.text = "下次自动刷新时间：[0E7300]" + CalcNextRefreshTime() + "[-]";
					
		// A goods map rebuilds the pools. Any other argument only refreshes money-dependent state.
		if (obj is XMap<long, System.ValueType>)
		{
			XMap<long, System.ValueType> dlist = obj as XMap<long, System.ValueType>;
			
			GameObject go = AssetBundleLoader.GetPrefab("DynamicPrefabs/UIUnit/ShopSlot");
			
			try {
				int calc = 0;
				// Each value is unboxed as CMD_G_ItemData. If the cast throws, the empty catch
				// ends this pass and slotUsedCount keeps its previous value.
				foreach (CMD_G_ItemData goods in dlist.Values)
				{
					ShopSlot slot = null;
					if (calc < slotList.Count)
					{
						slot = slotList[calc];
					}
					else
					{
						slot = ShopSlot.CreatePooled<ShopSlot>(pnClip.gameObject, go);
						slotList.Add(slot);
					}
					
					slot.AddObj(goods);
					slot.name = goods.iID.ToString();
					
					calc++;
				}
				// An empty map leaves the previous count in place.
				if (dlist.Count > 0) slotUsedCount = calc;
				for (int i = calc; i < slotList.Count; i++ )
				{
					slotList[i].gameObject.SetActive(false);
				}
			} catch { }
			
			// Update personal goods
			try {
				int calc = 0;
				// Casts the same map's values as personal info. A map of another struct type makes
				// this pass throw at once and leaves personalUsedCount unchanged.
				foreach (CMD_G_MarketPersonalInfo personalInfo in dlist.Values)
				{
					CMD_G_ItemData goods = new CMD_G_ItemData();
					goods.iIndex = 5;
					goods.iID = personalInfo.iGoodsID;
					goods.iCount = personalInfo.iGoodsCount;
					
					ShopSlot slot = null;
					if (calc < listPersonal.Count)
					{
						slot = listPersonal[calc];
					}
					else
					{
						slot = ShopSlot.CreatePooled<ShopSlot>(pnClip.gameObject, go);
						listPersonal.Add(slot);
					}
					
					slot.AddObj(goods);
					slot.name = goods.iID.ToString();
					
					calc++;
				}
				if (dlist.Count > 0) personalUsedCount = calc;
				for (int i = calc; i < listPersonal.Count; i++)
				{
					listPersonal[i].gameObject.SetActive(false);
				}
			} catch { }
			
			OnActivate(true);
		}
		else
		{
			base.UpdateDisplay(obj);

			// money changed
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
