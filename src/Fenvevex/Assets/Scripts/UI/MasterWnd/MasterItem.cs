/*
 * Drives the character tab of a master window: it fills labels and sliders with the character's
 * stats and builds a paged grid of bag slots from the player's item dictionary. It also switches
 * between tab filters and runs a cooldown on the sort button. Slots are keyed by index: usable bag
 * slots are 101 up to 100 plus the bag size, locked placeholder slots use 0, and the six equipment
 * slots use 11 to 16. Awake wires the panel callbacks, Start fills the stats, and the InitDisplay
 * coroutine creates the slots and then clears bInit so the tab toggles start working. The static
 * helpers query item data by index and look up slots by their GameObject name, so slot names must
 * stay equal to their index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 相关背包初始化的控制类
/// </summary>
public class MasterItem : MasterWnd
{
	public enum USE_ITEM
	{
		USE_ITEM_FAIL = -1,		//物品使用失败，原因不明
		USE_ITEM_SUC = 0,		//物品使用成功
		USE_ITEM_ERR_LEVEL,		//等级不足
		USE_ITEM_ERR_ITEM,		//物品非法
		USE_ITEM_ERR_SLOT,		//空间不足
	};

	public const bool ENABLE_LOCAL_MOVEMENT = false;

	public const int maxItemIndex = 0;//最后一个物品

	/// <summary>
	/// Has two roles: it is the sort cooldown in one-second ticks, and it is the number of slots
	/// per page (5 columns × 4 rows) in AlignSlot and doLocate.
	/// </summary>
	public const int SortInterval = 20;

	/// <summary>
	/// Sets how many locked slots InitDisplay adds after the usable ones: one extra row.
	/// </summary>
	private const int slotCols = 5;
	private const int slotRows = 4;
	
	private GameObject goToggle = null;

	/// <summary>
	/// Holds only activated bag slots, keyed by slot index. Values are stored as object and cast
	/// back to BagSlot wherever they are read.
	/// </summary>
	private XMap<int, object> dictSlots = new XMap<int, object>();
	/// <summary>
	/// Slots created inactive with a lock sprite; they are hidden by the filter tabs and realigned
	/// when the bag grows.
	/// </summary>
	private List<BagSlot> slotLocked = new List<BagSlot>();
	/// <summary>
	/// Bag size the slots were last built for; UpdateDisplay compares it with the current data to
	/// append new slots.
	/// </summary>
	private int nSlotNum = 0;

	/// <summary>
	/// Pending page jump. -1 means none, 0 means the page after the last usable slot, and any other
	/// value is a slot index; doLocate consumes it.
	/// </summary>
	private int LocateIndex = -1;
	/// <summary>
	/// Stays true until InitDisplay finishes, so OnButtonAll ignores toggles that fire while the
	/// slots are still being built.
	/// </summary>
	private bool bInit = true;

	public UIAtlas AtlasBag;

	public UISprite aniMaster = null;
	public UISprite flagEffect = null;
	
	public UIPanel pnClip = null;

	public UIImageButton btnSort;

	public EquipSlot[] slotEquip;
	
	public Number numPower;
	public Number numTotalPower;
	
	public UILabel lbClass;
	public UILabel lbRank;
	public UILabel lbGrade;
	public UILabel lbAttack;
	public UILabel lbDefence;
	public UILabel lbName;

	public UILabel lbClan;
	public UILabel lbVIP;

	public UISlider sliderExp;
	public UISlider sliderHp;
	public UISlider sliderMp;	
	private UISwitchablePanel switchablePanel;

	/// <summary>
	/// Seconds left on the sort cooldown; a value below 1 means sorting is allowed.
	/// </summary>
	private int sortDura = 0;
	
	private static AssetBundleLoader.DelegateAtlas aab = null;

	/// <summary>
	/// Requires pnClip to carry a UISwitchablePanel, since the page callbacks and every later page
	/// switch go through it.
	/// </summary>
	private void Awake()
	{
		MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
		switchablePanel = pnClip.GetComponent<UISwitchablePanel>();
		switchablePanel.onSwitchFinished = OnSwitchFinished;
		switchablePanel.onDragStarted = OnDragStarted;
		GlobalMethod.RegistObjectMessage(btnSort.gameObject, gameObject, "OnButtonSort", UIButtonMessage.Trigger.OnClick, true);
		GuideArrow.Pause();
	}

	private void Start()
	{
		CheckMasterFunc();
		//初始化战士属性
		InitStatus();
	}

	private void Update()
	{
		doLocate();
	}

	/// <summary>
	/// Turns a slot index into a page. For LocateIndex 125: (125-101)/20 = page 1. For 0 with
	/// nSlotNum 30: index 131 gives 30/20 = page 1. The request is cleared after one use.
	/// </summary>
	private void doLocate()
	{
		if (LocateIndex >= 0) {
			Debug.Log("LocateIndex " + LocateIndex);
			int index = LocateIndex == 0 ? (100 + nSlotNum + 1) : LocateIndex;
			switchablePanel.SwitchToPage((index - 100 - 1)/ SortInterval);
			LocateIndex = -1;
		}

	}
	
	/// <summary>
	/// Called once per second by InvokeRepeating from OnButtonSort. At 0 it stops all invokes on
	/// this component and restores the active skin only if the button's collider is enabled. A
	/// filter tab disables that collider, so the button stays grey there.
	/// </summary>
	private void CountSortDuration()
	{
		UILabel lbl = btnSort.GetComponentInChildren<UILabel>();
		sortDura --;
		if (sortDura < 1) {
			CancelInvoke();
			if (btnSort.collider.enabled)
				GlobalMethod.SetImageButtonSkin(btnSort, "bt_lv", "bt_lv", "bt_cheng");
			lbl.text = "整 理";
		} else {
			lbl.text = "整理(" + sortDura + ")";
		}
	}
	
	/// <summary>
	/// Starts a 20-tick cooldown and asks for a server sort. The first tick runs immediately, so
	/// the label shows 19 straight away. Pressing again during the cooldown only shows a toast.
	/// </summary>
	private void OnButtonSort()
	{
		if (sortDura < 1) {
			sortDura = SortInterval;
			GlobalMethod.SetImageButtonSkin(btnSort, "bt_hui", "bt_hui", "bt_hui");
			MasterMessage.Send("SendSortItem", null);
			InvokeRepeating("CountSortDuration", 0f, 1.0f);
		} else {
			Toast.Show("请稍后再进行此操作", null, "DynamicPrefabs/UIToast/Toast");
		}
	}

	/// <summary>
	/// Returns every pooled slot, active and locked, before the base window is torn down.
	/// </summary>
	protected override void OnDestroy()
	{
		if (BagSlot.aniGO)
			GlobalMethod.DeleteEffectAnimation(BagSlot.aniGO);

		foreach (BagSlot dict in dictSlots.Values)
		{
			dict.DestroyPooled ();
		}

		foreach (BagSlot slotLockedSlot in slotLocked)
		{
			slotLockedSlot.DestroyPooled ();
		}

		base.OnDestroy ();
	}
	
	/// <summary>
	/// 初始化战士属性
	/// </summary>
	private void InitStatus()
	{
		// Rebuilds all stat labels and sliders from current data; UpdateDisplay calls it again
		// after each change.
		CMD_G_MasterData masterData = TownMain.GetMasterInfo();
		
		lbName.text = GlobalMethod.getIDStr(masterData.dwUserID) + masterData.cNickName;
		lbGrade.text = masterData.iGrade.ToString();
		//职业数据
		G_ClassStatus statusClass = new G_ClassStatus();
		ScriptInfo.GetClassStatus(masterData.iOccupation, ref statusClass);
		lbClass.text = Converter.Bytes2String(statusClass.strName);
		//等级数据
		G_RankStatus statusRank = new G_RankStatus();
		ScriptInfo.GetRankStatus(masterData.iRank, ref statusRank);
		lbRank.text = Converter.Bytes2String(statusRank.strName);
		//战斗数据
		lbClan.text = ClanData.MyData != null ? "<" + ClanData.MyData.GetData<CMD_G_FightTeamBase>((int)ClanData.BASE).cFightTeamName + ">" : string.Empty;
		lbVIP.text = "VIP " + VIPData.GetGrade();
		
		//攻防数据
		CMD_G_BattleStatusData masterState = PlayerData.MyData.GetData<CMD_G_BattleStatusData>((int)PlayerData.BATTLE);
		lbAttack.text = "攻击：[692A00]" + masterState.iAttack + "[-]";
		lbDefence.text = "防御：[692A00]" + masterState.iDefence + "[-]";
		
		//战斗力
		numPower.SetValue(MasterData.CalcMasterFightingPower().ToString());
		numTotalPower.SetValue(MasterData.CalcAllArrayFightingPower().ToString());

		// 技能消耗MP数
		int[] arraySkill = MasterData.getEquipedSkill();
		// mpCost is the negated sum of the iMpCost values of the equipped skills. For costs of -30
		// and -20 it is 50; with iMaxMP 40 the slider gets 0.8. A sum of 0 or less shows a full
		// bar.
		int mpCost = 0;
		foreach (int skillID in arraySkill)
		{
			G_SkillMain skillMain = new G_SkillMain();
			ScriptInfo.GetSkillMain(skillID, ref skillMain);
			mpCost -=skillMain.iMpCost;
		}
		sliderHp.sliderValue = 1f;
		sliderMp.sliderValue = mpCost>0?(float)masterState.iMaxMP / mpCost:1f;
		sliderHp.GetComponentInChildren<UILabel>().text = masterState.iMaxHP.ToString();
		sliderMp.GetComponentInChildren<UILabel>().text = masterState.iMaxMP.ToString() + "/" + mpCost;
		G_MasterExperience masterEx = new G_MasterExperience();
		// Reads the experience entry for the next grade, whose iMaxExp is negated for display. For
		// iGradeXp 150 and iMaxExp -600 the bar is 0.25 and the label reads 150/600. An entry of 0
		// shows a full bar and "/0".
		ScriptInfo.GetMasterExperience(TownMain.MasterInfo.iGrade + 1, ref masterEx);
		if (masterEx.iMaxExp != 0)
		{
			sliderExp.sliderValue = (float)TownMain.MasterInfo.iGradeXp / (float)(-masterEx.iMaxExp);
			UILabel expValue = sliderExp.GetComponentInChildren<UILabel>();
			expValue.text = TownMain.MasterInfo.iGradeXp.ToString() + "/" + -masterEx.iMaxExp;
		} else {
			sliderExp.sliderValue = 1;
			UILabel expValue = sliderExp.GetComponentInChildren<UILabel>();
			expValue.text = TownMain.MasterInfo.iGradeXp.ToString() + "/0";
		}
	}
	
	/// <summary>
	/// Takes a slot from the pool under pnClip and names it after its index, which the FindChild
	/// lookups rely on. Activated slots go into dictSlots, and a second slot with an index already
	/// present is not stored there. Other slots are disabled, get a lock sprite loaded
	/// asynchronously and go into slotLocked.
	/// </summary>
	private void InsertSlot(int index, int pos, bool bActivate)
	{
		GameObject prefabSlot = AssetBundleLoader.GetPrefab("DynamicPrefabs/UIUnit/ItemSlot");
		GameObject goSlot = ObjectPoolManager.AddChild(pnClip.gameObject, prefabSlot);
		BagSlot slot = goSlot.GetComponent<BagSlot>();
		
		if (!slot)
			slot = goSlot.AddComponent<BagSlot>();


		UISwitchPanelContants contants = goSlot.GetComponent<UISwitchPanelContants>();

		if(contants)
			contants.switchablePanel = switchablePanel;

		slot.name = index.ToString();
		
		slot.bActivate = bActivate;
		slot.itemIndex = index;
		
		AlignSlot(slot, pos);
		
		if (slot.bActivate)
		{
			if (dictSlots.ContainsKey(index) == false)
			{
				dictSlots.Add(index, slot);
			}

		} else {
			slot.Enable(false);
			//加载锁
			UISprite spLock = NGUITools.AddWidget<UISprite>(slot.gameObject);
			AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", spLock, 
			                                           (atlas, s) =>
			                                           {
				s.spriteName = "win_suo";
				s.MakePixelPerfect();
			});
			slotLocked.Add(slot);
		}
	}

	/// <summary>
	/// Shows a wait label and yields one frame before the slot build starts.
	/// </summary>
	protected override IEnumerator InitDisplay()
	{

		//得到背包大小
		CMD_G_MasterData masterData = TownMain.MasterInfo;
		nSlotNum = masterData.iBagSlot;
		UILabel label = FloatTip("请稍等...");
		yield return null;
		
		G_ValueRange vr = new G_ValueRange();
		ScriptInfo.GetValueRange(100, ref vr);
		
		// Example: nSlotNum 30 with a cap fMaxVal of 60 gives 35 slots. Indices 101 to 130 are
		// active, and positions 30 to 34 get locked slots with index 0.
		int nMaxSlot = Mathf.Min(nSlotNum + slotCols, (int)vr.fMaxVal);	//一次创建的格子数量
		
		for (int i = 0; i < nMaxSlot; ++i)
		{
			int index = 0;
			if (i < nSlotNum)
			{
				index = 100 + i + 1;
			} else {
				index = 0;
			}
			InsertSlot(index, i, index != 0);
		}
		
		XMap<long, System.ValueType> m_ItemData = PlayerData.MyData.GetDict((int)PlayerData.ITEM);
		// Equipment slots take indices 11 to 16. SearchItemSlot maps these back to
		// slotEquip[index-11], so the array needs six entries.
		for (int i = 0; i < 6; i++)
		{
			slotEquip[i].itemIndex = 11 + i;
			if (m_ItemData.ContainsKey(slotEquip[i].itemIndex))
			{
				BagSlot slotItem = SearchItemSlot(slotEquip[i].itemIndex);
				if (slotItem != null)
					slotItem.AddObj((CMD_G_ItemData)m_ItemData[slotEquip[i].itemIndex], null);
			}
		}

		// The atlas path depends on occupation. Once loaded, the sprite gets a looping
		// four-frames-per-second animation over the sprites with that prefix.
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + TownMain.MasterInfo.iOccupation + "/ma" + TownMain.MasterInfo.iOccupation, aniMaster,
		                                           (atlas, sp) =>
		                                           {
			sp.spriteName = "daiji_1";
			sp.MakePixelPerfect();
			UISpriteAnimationEx _animation = sp.gameObject.AddComponent<UISpriteAnimationEx>();
			_animation.mFPS = 4;
			_animation.m_bIsLoop = true;
			_animation.namePrefix = "daiji_";
		});

		var elms = PlayerData.MyData.GetDict((int)PlayerData.ELM);
		
		// Found records are packed at the front of the array in order; entries that were not found
		// stay at their default value.
		CMD_G_ItemData[] elmItemDatas = new CMD_G_ItemData[6];
		int elmNum = 0;
		for (int i = 0; i < 6; ++i)
		{
			System.ValueType elm;
			if (elms.TryGetValue(ElmWndPower.EncodeElmIndex(TownMain.MasterInfo.iOccupation, i + 1), out elm))
			{
				elmItemDatas[elmNum++] = (CMD_G_ItemData)elm;
			}
		}
		ViewPlayerBaseInfo.SetHeraldryEffectType(flagEffect, elmItemDatas);

		// bInit is cleared before ShowAll so the All tab responds from now on. A pending locate
		// request is applied here as soon as the slots exist.
		bInit = false;
		ShowAll();

		switchablePanel.ResetPosition();

		doLocate();

		GuideArrow.Continue();

		Destroy(label.gameObject);
	}
	
	public override void OnButtonExit(GameObject go)
	{
		base.OnButtonExit(go);
	}
	
	/// <summary>
	/// Page width is 10 + 5×68 + 10 = 360. For idx 27: page 1, column 2, row 1, giving x = 10 + 360
	/// + 136 = 506 and y = -68.
	/// </summary>
	private void AlignSlot(BagSlot slot, int idx)
	{
		//物品支持多页
        float shiftX = 10;
        float halfClip = 10;
        int page = idx / SortInterval;
        float clipWidth = shiftX + 68f * 5 + halfClip;
        float clipShift = page * clipWidth;
        slot.cachedTransform.localPosition = new Vector3(shiftX + clipShift + (idx % 5) * 68f,
		                                                 -(idx % SortInterval / 5) * 68f);
	}

	private void OnDragStarted()
	{
		BaseTip.Hide();
	}

	private void OnSwitchFinished(int n)
	{
	}
	
	private void OnFilteTab()
	{
		switchablePanel.ResetPosition();
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
		BaseTip.Hide();
	}
	
	/// <summary>
	/// Hides every slot, then shows the bag items (index at least 100) whose iTID is in types, or
	/// not in types when equal is false. Shown slots are packed from position 0 in the order the
	/// item dictionary lists them. Locked slots stay hidden.
	/// </summary>
	private void FilteItemByType(bool equal, params int[] types)
	{
		foreach (KeyValuePair<int, object> kvp in dictSlots)
		{
			((BagSlot)kvp.Value).gameObject.SetActive(false);
		}
		foreach (BagSlot slot in slotLocked)
		{
			slot.gameObject.SetActive(false);
		}

		XMap<long, System.ValueType> dictItem = PlayerData.MyData.GetDict((int)PlayerData.ITEM);
		int n = 0;
		foreach (CMD_G_ItemData data in dictItem.Values)
		{
			if (data.iIndex >= 100)
			{
				G_ItemBase gItemBase = Item.GetBase(data.iID);
				BagSlot slot = null;
				foreach (int type in types) {
					if (type == gItemBase.iTID)
					{
						object o = null;
						dictSlots.TryGetValue(data.iIndex, out o);
						slot = (BagSlot)o;
						break;
					}
				}
				// Inverts the match: a matched slot is dropped, and an unmatched item's slot is
				// fetched instead.
				if (equal == false)
				{
					if (!slot)
					{
						object o = null;
						dictSlots.TryGetValue(data.iIndex, out o);
						slot = (BagSlot)o;
					}
					else
					{
						slot = null;
					}
				}
				if (slot)
				{
					slot.gameObject.SetActive(true);
					
					AlignSlot(slot, n);
					n += 1;
				}
				
			}
		}
		
	}

	/// <summary>
	/// Puts each active slot back at position index-101 and reloads its item. An Item left in a
	/// slot that no longer has data is destroyed. Locked slots are shown again, and the sort button
	/// is re-enabled, keeping the grey skin while the cooldown runs.
	/// </summary>
	private void ShowAll()
	{
		if (sortDura <= 0)
			GlobalMethod.SetImageButtonSkin(btnSort, "bt_lv", "bt_lv", "bt_cheng");
		btnSort.GetComponentInChildren<UnityEngine.Collider>().enabled = true;
		foreach (KeyValuePair<int, object> kvp in dictSlots)
		{
			int idx = 0;
			if (kvp.Key != 0)
			{
				idx = (kvp.Key - 101);
			}
			else
			{
				idx = nSlotNum;
			}

			((BagSlot)kvp.Value).gameObject.SetActive(true);

			AlignSlot((BagSlot)kvp.Value, idx);
			
			XMap<long, System.ValueType> m_ItemData = PlayerData.MyData.GetDict((int)PlayerData.ITEM);
			System.ValueType item = null;
			if (m_ItemData.TryGetValue(kvp.Key, out item))
			{
				CMD_G_ItemData data = (CMD_G_ItemData)item;
				G_ItemBase gItemBase = new G_ItemBase();
				ScriptInfo.GetItemBase(data.iID, ref gItemBase);
				((BagSlot)kvp.Value).AddObj(data, null);
			}
			else
			{
				Item o = ((BagSlot)kvp.Value).GetComponentInChildren<Item>();
				if (o != null)
				{
					Destroy(o.gameObject);
				}
			}
		}

		foreach (BagSlot slot in slotLocked)
		{
			slot.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 显示全部标签
	/// </summary>
	private void OnButtonAll(bool mCheck)
	{
		// Ignores the untoggle event and any toggle that arrives before InitDisplay has built the
		// slots.
		if (!mCheck || bInit)
			return;
		ShowAll();
		OnFilteTab();
	}
	
	/// <summary>
	/// 显示装备标签
	/// </summary>
	private void OnButtonEquip(bool mCheck)
	{
		if (!mCheck)
			return;

		// Filter tabs grey out and disable the sort button; because CountSortDuration checks this
		// collider, the button stays grey there.
		GlobalMethod.SetImageButtonSkin(btnSort, "bt_hui", "bt_hui", "bt_hui");	
		btnSort.GetComponentInChildren<UnityEngine.Collider>().enabled = false;

		FilteItemByType(true, 4, 1);		//Item Tab Type
		OnFilteTab();
	}
	
	/// <summary>
	/// 显示宝石标签
	/// </summary>
	private void OnButtonGem(bool mCheck)
	{
		if (!mCheck)
			return;

		GlobalMethod.SetImageButtonSkin(btnSort, "bt_hui", "bt_hui", "bt_hui");
		btnSort.GetComponentInChildren<UnityEngine.Collider>().enabled = false;
		FilteItemByType(true, 5);
		OnFilteTab();
	}
	
	/// <summary>
	/// 显示物品标签
	/// </summary>
	private void OnButtonItem(bool mCheck)
	{
		if (!mCheck)
			return;
		GlobalMethod.SetImageButtonSkin(btnSort, "bt_hui", "bt_hui", "bt_hui");
		btnSort.GetComponentInChildren<UnityEngine.Collider>().enabled = false;
		// Shows every bag item whose type is none of the ones used by the equipment and gem tabs.
		FilteItemByType(false, 4, 1,5);
		OnFilteTab();
	}

	/// <summary>
	/// Only checks, and moves nothing. It returns the item's GameObject when the item is equipment
	/// whose iEID fits slotIndex (0 accepts any), its level does not exceed the grade, and its
	/// class is 0 or the occupation. Otherwise it returns null. For iEID 13 the target is
	/// slotEquip[2], unless a child named "Panel - Back/13" exists.
	/// </summary>
	public GameObject EquipItem(Item item, int slotIndex)
	{
		if (item == null)
			return null;

		Item ret = null;
		G_Equipment equip = new G_Equipment();
		if (ScriptInfo.GetEquipment(item.Base.iID, ref equip))
		{
			GameObject toBagItem = null;
			if (slotIndex == 0 || slotIndex == equip.iEID)
			{
				toBagItem = slotEquip[equip.iEID - 10 - 1].gameObject;
				Transform t = transform.FindChild("Panel - Back/" + equip.iEID);
				if (t != null)
					toBagItem = t.gameObject;
			}

			if (toBagItem != null)
			{
				G_ItemBase gItemBase = item.Base;
				
				CMD_G_MasterData masterData = TownMain.GetMasterInfo();
				if (gItemBase.iLevel <= masterData.iGrade)
				{
					if (gItemBase.iClass == 0 || gItemBase.iClass == masterData.iOccupation)
					{
						ret = item;
					}
				}
			}
		}

		return ret == null ? null : ret.gameObject;
	}

	public void UnequipItem(Item item)
	{
		if (item == null)
			return;

		// 0 means no free bag index, and the item is then left where it is.
		int index = SearchEmptySlot();	//Init into "SlotType.ST_ITEM" by default.
		if (index > 0)
		{		
			BagSlot slot = pnClip.transform.FindChild(index.ToString()).GetComponent<BagSlot>();
			slot.PutObj(item);
		}
	
	}
	
	/// <summary>
	/// Refreshes the changed item's slot. If the bag grew, it appends slots: going from 30 to 35
	/// adds indices 131 to 135 at positions 30 to 34. Locked slots are then moved after the new
	/// end, or hidden once the cap is reached.
	/// </summary>
	public override void UpdateDisplay(object obj)
	{
		if (obj is CMD_G_ItemData)
		{
			CMD_G_ItemData data = (CMD_G_ItemData)obj;
			BagSlot slot = SearchItemSlot(data.iIndex);

			if(slot != null)
			{
				slot.AddObj(data, null);
			}
		}
		CMD_G_MasterData masterData = PlayerData.MyData.GetData<CMD_G_MasterData>((int)PlayerData.BASE);
		if (nSlotNum < masterData.iBagSlot)
		{
			for (int b = nSlotNum; b < masterData.iBagSlot; b++)
			{
				int index = 100 + b + 1;
				InsertSlot(index, b, true);
			}
		
			//不可用提示符对齐
			G_ValueRange vr = new G_ValueRange();
			ScriptInfo.GetValueRange(100, ref vr);
		
			if (masterData.iBagSlot < vr.fMaxVal)
			{
				for (int slot = 0; slot < slotLocked.Count; ++slot)
				{
					AlignSlot(slotLocked[slot], TownMain.MasterInfo.iBagSlot + slot);
				}
			}
			else
			{
				for (int slot = 0; slot < slotLocked.Count; ++slot)
				{
					slotLocked[slot].gameObject.SetActive(false);
				}
			}
		
			nSlotNum = masterData.iBagSlot;

			switchablePanel.Refresh();
		}

		InitStatus();
	}

	public override void ShowItemTip(object obj)
	{
	}
	
	/// <summary>
	/// 搜索物品id
	/// </summary>
	/// <returns>The item data.</returns>
	/// <param name="iItemID">I item I.</param>
	/// <param name="dataList">Data list.</param>
	public static int SearchItemData(int iItemID, List<CMD_G_ItemData> dataList)
	{
		int n = 0;
		dataList.Clear();
		
		XMap<long, System.ValueType> dictItem = PlayerData.MyData.GetDict((int)PlayerData.ITEM);
		foreach (System.ValueType val in dictItem.Values)
		{
			CMD_G_ItemData rData = (CMD_G_ItemData)val;
			if (rData.iID == iItemID)
			{
				n += rData.iCount;
				dataList.Add(rData);
			}
		}
		
		return n;
	}
	
	public static int SearchItemData(int index, ref CMD_G_ItemData data)
	{
		data = PlayerData.MyData.GetData<CMD_G_ItemData>((int)PlayerData.ITEM, index);
		return data.iCount;
	}
	
	/// <summary>
	/// 返回物品个属性，外部使用
	/// </summary>
	public static int GetItemCount(int iItemID)
	{
		int n = 0;
		
		XMap<long, System.ValueType> dictItem = PlayerData.MyData.GetDict((int)PlayerData.ITEM);
		foreach (System.ValueType val in dictItem.Values)
		{
			CMD_G_ItemData rData = (CMD_G_ItemData)val;
			if (rData.iID == iItemID)
			{
				n += rData.iCount;
			}
		}
		
		return n;
	}

	/// <summary>
	/// For 100 it counts free keys 101 up to 100 plus the bag size, for example 101 to 130 for a
	/// bag of 30. For 11 to 15 it checks only that one key. Any other slotType gives 0.
	/// </summary>
	public static int CalcEmptySlot(int slotType = 100)
	{
		int nSlot = 0;
		int index = 0;
		switch (slotType)
		{
		case 100:
			slotType = slotType + 1;
			index = slotType + TownMain.MasterInfo.iBagSlot;
			break;
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
			index = slotType + 1;
			break;
		default:
			break;
		}
		
		
		XMap<long, System.ValueType> m_ItemData = PlayerData.MyData.GetDict((int)PlayerData.ITEM);
		for (int i = slotType; i < index; ++i)
		{
			if (!m_ItemData.ContainsKey(i))
			{
				nSlot += 1;
			}
		}
		return nSlot;
	}

	/// <summary>
	/// Uses the same ranges as CalcEmptySlot but returns the first free key, or 0 when none is
	/// free.
	/// </summary>
	public static int SearchEmptySlot(int slotType = 100)
	{
		int index = 0;
		switch (slotType)
		{
		case 100:
			slotType = slotType + 1;
			index = 101 + TownMain.MasterInfo.iBagSlot;
			break;
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
			index = slotType + 1;
			break;
		default:
			break;
		}


		XMap<long, System.ValueType> m_ItemData = PlayerData.MyData.GetDict((int)PlayerData.ITEM);
		for (int i = slotType; i < index; ++i)
		{
			if (!m_ItemData.ContainsKey(i))
			{
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Works only while MasterWnd.Wnd has a MasterItem. Bag indices from 101 to 999, and 0, resolve
	/// to the child of pnClip with that name. Any other index is read as an equipment index into
	/// slotEquip[index-11].
	/// </summary>
	public static BagSlot SearchItemSlot(int index)
	{
		MasterItem sMaster = MasterWnd.Wnd.GetComponent<MasterItem>();
		if (sMaster != null)
		{
			//由于给equipment留了一个值，如果是物品的话，跳过
			if ((index > 100 && index < 1000) || index == 0)
			{
				BagSlot slot = sMaster.pnClip.transform.FindChild(index.ToString()).GetComponent<BagSlot>();
				return slot;
			}
			return sMaster.slotEquip[index - 10 - 1];
		}
		return null;
	}
	
	/// <summary>
	/// Exchanges the Item objects of the two slots. When one side was empty, the slot that received
	/// nothing is refilled from the item record stored under its own name, if that record has a
	/// non-zero iIndex. Slot names must therefore parse as integers.
	/// </summary>
	public static void SwapItem(BagSlot src, BagSlot dst)
	{
		BaseTip.Hide();

		MasterItem sMaster = MasterWnd.Wnd as MasterItem;
		if (sMaster != null && src != null && dst != null)
		{
			BaseTip.Hide();
			Item srcItem = src.Obj;
			Item dstItem = dst.Obj;
			dst.PutObj(srcItem);
			src.PutObj(dstItem);
			
			if (srcItem == null)
			{
				CMD_G_ItemData data = PlayerData.MyData.GetData<CMD_G_ItemData>((int)PlayerData.ITEM, int.Parse(dst.name));
				if (data.iIndex != 0)
					dst.AddObj(data);
			}
			
			if (dstItem == null)
			{
				CMD_G_ItemData data = PlayerData.MyData.GetData<CMD_G_ItemData>((int)PlayerData.ITEM, int.Parse(src.name));
				if (data.iIndex != 0)
					src.AddObj(data);
			}
		}
	}
	
	public static void PutItemBack()
	{
		MasterItem sMaster = MasterWnd.Wnd as MasterItem;
		if (sMaster != null)
		{
			// Returns an item held under Unit.goTemp to the bag slot named by its data index.
			Item item = Unit.goTemp.GetComponentInChildren<Item>();
			if (item != null)
			{
				BagSlot bagSlot = sMaster.pnClip.transform.FindChild(item.Data.iIndex.ToString()).GetComponent<BagSlot>();
				bagSlot.PutObj(item);
			}
		}
	}
	
	/// <summary>
	/// Only records the request; doLocate applies it on the next Update or when InitDisplay
	/// finishes.
	/// </summary>
	public bool LocateSlot(int slotIndex)
	{
        LocateIndex = slotIndex;
		return LocateIndex >= 0;
	}
	
	/// <summary>
	/// Jumps to the first bag slot (index above 100) holding this item ID. Otherwise it jumps to
	/// the page after the last usable slot. Both paths pass a non-negative index, so the result is
	/// always true.
	/// </summary>
	public bool LocateItem(int itemID)
	{
		List<CMD_G_ItemData> itemData = new List<CMD_G_ItemData>();
		SearchItemData(itemID, itemData);
		foreach (CMD_G_ItemData data in itemData)
		{
			if (data.iIndex > 100)
			{
				return LocateSlot(data.iIndex);
			}
		}
		//没找到，无所谓了，跳到开始栏
		return LocateSlot(0);
	}
}
