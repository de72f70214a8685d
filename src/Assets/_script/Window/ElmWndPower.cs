/*
 * Drives an emblem window with three parts: a column of army avatars, six emblem slots for the
 * selected army's flag, and a paged grid of four by three bag slots. Flag and bag slots share one
 * dictionary keyed by decoded slot index, with flag slots at 1–6 and bag slots at 1001 and up.
 * InitDisplay builds every slot, fills them from the player's ELM dictionary and clicks the
 * master's own army slot to pick the first flag. UpdateDisplay applies later item, attribute or
 * whole-map updates and grows the grid when more bag slots unlock. Eat mode, automatic eating,
 * sorting with a cooldown and flag upgrades each work from the current slot state. Static helpers
 * pack a flag type into the high 16 bits of an emblem index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class ElmWndPower : MasterWnd
{
    /// <summary>
    /// The bag grid is laid out in pages of SLOT_COLS by SLOT_ROWS, so each page holds 12 slots.
    /// Each cell is 68 units wide, and the two gaps pad each page.
    /// </summary>
    private const int SLOT_COLS = 4;
    private const int SLOT_ROWS = 3;
    private const float LEFT_GAP = 10f;
    private const float RIGHT_GAP = 10f;
	
	/// <summary>
	/// This value is the sort cooldown in seconds. It is also the divisor in UnitID2FlagID and an
	/// item type id that DoEatAll skips.
	/// </summary>
	public const int SortInterval = 10;
	
	/// <summary>
	/// These are the local positions of the flag slots around the flag sprite. Its count sets how
	/// many flag slots are built and refreshed, which is six.
	/// </summary>
	private static readonly List<Vector3> listSlotV3;
	
	// static constructor
	static ElmWndPower()
	{
		// Index i of this list is the position of flag slot i + 1.
		List<Vector3> v = new List<Vector3>()
		{
			new Vector3(-110f, 20f, 0f),
			new Vector3(-110f, -60f, 0f),
			new Vector3(-050f, -125f, 0f),
			new Vector3(050f, -125f, 0f),
			new Vector3(110f, -60f, 0f),
			new Vector3(110f, 20f, 0f),
		};
		listSlotV3 = v;
	}

    public GameObject goSlots;
    public GameObject goLock;
    
    /// <summary>
    /// This is the position of the first of the four locked preview slots. The others follow at
    /// 68-unit steps to the right.
    /// </summary>
    private readonly Vector3 lockV3 = new Vector3(-102f, 0f, 0f);
    
    /// <summary>
    /// Holds the army avatar slots, so that EnterEatMode can enable or disable switching between
    /// flags.
    /// </summary>
    private List<ArmySlot> listArmy = new List<ArmySlot>();
    
    /// <summary>
    /// Maps a decoded slot index to its slot. Flag slots use keys 1 to 6 and bag slots use 1001 +
    /// i. Inactive preview slots have index 0 and are never added.
    /// </summary>
    private XMap<int, ElmSlot> dictSlots = new XMap<int, ElmSlot>();

    public GameObject goDetail;
    /// <summary>
    /// A child panel created in Start that hosts dialogs such as the flag upgrade dialog.
    /// </summary>
    private UIPanel pnDlg;
	
	public GameObject goMark;
	public Number numLockLv;
	
    public UIPanel pnAvatar;
    public UIPanel pnElms;
    private UISwitchablePanel switchablePanel;

    public UIImageButton btnUpgrade;
    public UIImageButton btnEatAll;
    public UIImageButton btnSort;
    public UIImageButton btnConfirm;
    public UIImageButton btnCancel;
    public UIImageButton btnDetail;
    
    public UISprite spFlag;
    
	public UILabel lbName;
    public UILabel lbPower;
    public UILabel lbFlag;
    public UILabel lbLevel;
    public UILabel lbFlagGrade;
    public UILabel lbFlagAttr;

    /// <summary>
    /// Holds the number of unlocked bag slots already built. UpdateDisplay compares it with the
    /// master's current count to decide whether to insert new slots.
    /// </summary>
    private int nSlotNum;
    /// <summary>
    /// Holds the locked preview slots that follow the unlocked ones. They are moved along when more
    /// slots unlock, or hidden once the maximum is reached.
    /// </summary>
    private List<ElmSlot> listUnactive = new List<ElmSlot>();
	
	/// <summary>
	/// A pending page switch for the bag grid, where -1 means none. Zero means the first slot after
	/// the unlocked ones. Any other value is a bag slot index from 1001 up.
	/// </summary>
	int LocateIndex = -1;
	
	/// <summary>
	/// Returns the flag id of the army whose avatar is currently pressed, or 0 if no avatar is
	/// pressed. UpdateFlag, UpdateDisplay and the upgrade button all key off this value.
	/// </summary>
	public int getFlagType()
	{
		if (ArmySlot.goPressed)
			return ElmWndPower.UnitID2FlagID(ArmySlot.goPressed.GetComponentInChildren<Army>().Data.iArmyID);
		else
			return 0;
	}

    /// <summary>
    /// Pauses the guide arrow while the window builds. InitDisplay resumes it as its last step.
    /// </summary>
    void Awake()
    {
        GuideArrow.Pause();
    }

    // Use this for initialization
    void Start()
    {
        switchablePanel = pnElms.GetComponent<UISwitchablePanel>();
        // One page is 292 units wide, which is 4 × 68 + 10 + 10. This matches the pageSize that
        // AlignSlot uses, so each switch moves exactly one page of slots.
        switchablePanel.switchSize = 4 * 68 + 10 + 10;

        GlobalMethod.RegistObjectMessage(btnUpgrade.gameObject, gameObject, "OnButtonFlagUpgrade",
            UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnEatAll.gameObject, gameObject, "OnButtonEatAll",
            UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnSort.gameObject, gameObject, "OnButtonSort",
            UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnConfirm.gameObject, gameObject, "OnButtonConfirm",
            UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnCancel.gameObject, gameObject, "OnButtonCancel",
            UIButtonMessage.Trigger.OnClick, true);
            
        UIEventListener.Get(btnDetail.gameObject).onSelect = OnButtonDetail;

        lbName.text = string.Empty;
        lbPower.text = string.Empty;
        lbFlag.text = string.Empty;
        lbFlagAttr.text = string.Empty;
        spFlag.color = Color.grey;
        lbLevel.text = string.Empty;

        // The dialog panel sits at z = -10 under this window. DlgBattleFlagUpgrade is shown inside
        // it.
        pnDlg = NGUITools.AddChild<UIPanel>(gameObject);
        pnDlg.name = "pnDialog";
        pnDlg.cachedTransform.localPosition = new Vector3(0, 0, -10);
		
		goMark.SetActive(false);
    }

    /// <summary>
    /// Applies a page switch requested through LocateSlot on the next frame. The request is then
    /// cleared so that it runs only once.
    /// </summary>
    void Update()
    {
		if (LocateIndex >= 0)
		{
			Debug.Log("LocateIndex " + LocateIndex);
			// Worked example: if LocateIndex is 0 and nSlotNum is 23, nIndex becomes 1024 and the
			// page is 24 / 12 = 2. If LocateIndex is 1013, the page is 13 / 12 = 1.
			int nIndex = LocateIndex == 0 ? 1000 + nSlotNum + 1 : LocateIndex;
	        switchablePanel.SwitchToPage((nIndex - 1000) / (SLOT_COLS * SLOT_ROWS));
			LocateIndex = -1;
		}
    }

    /// <summary>
    /// Chooses an emblem to level up automatically and gathers items for it to eat, then opens the
    /// eat preview. Locked slots, equipped emblems and max-level emblems are left out.
    /// </summary>
    void DoEatAll()
    {
        CMD_G_EatAllElm stEatAllElm = new CMD_G_EatAllElm();
        stEatAllElm.dwUserID = PlayerData.MyData.UserID;
        // Collects the keys of locked slots into the lock array. Traversal continues while the
        // lambda returns true.
        stEatAllElm.arrayLock = new int[InfoDefine.ELM_LOCK_COUNT];
        int index = 0;
        dictSlots.Travalsal((int key, ElmSlot val) =>
        {
            bool flag = true;
            if (val.isLock)
            {
                stEatAllElm.arrayLock[index++] = key;
                if (index > InfoDefine.ELM_LOCK_COUNT)
                {
                	Debug.LogError("Too many locked elements!!");
                    flag = false;
                }
            }
            return flag;
        });

        // Collects the source index and the target indices for the preview.
        CMD_G_EatSomeElm stEatSomeElm = new CMD_G_EatSomeElm();
        stEatSomeElm.arrayDst = new int[InfoDefine.ELM_EAT_COUNT];

        XMap<long, System.ValueType> dictElm = PlayerData.MyData.GetDict(PlayerData.ELM);
        XMap<long, System.ValueType> dictElmAttr = PlayerData.MyData.GetDict(PlayerData.ELMATTR);
        
        // 找出能吞噬的纹章
        CMD_G_ItemData stEatElm = new CMD_G_ItemData(); // 要被吞噬的纹章
        // Picks the source emblem. It prefers higher quality, then higher level, then more
        // experience, and on a full tie it keeps the lower index.
        foreach (CMD_G_ItemData stElm in dictElm.Values)
        {
            G_ItemBase stItemBase = Item.GetBase(stElm.iID);
            
            if (stItemBase.iTID == ElmWndPower.SortInterval)
                continue;
            
            // An index above 65536 carries a flag type in its high 16 bits, as set by
            // EncodeElmIndex, so the emblem sits on a flag.
            if (stElm.iIndex > 65536) // 已装备
                continue;
            
            // 是否在锁定列表中
            bool bLocked = false;
            foreach (int lockIdx in stEatAllElm.arrayLock)
            {
                if (lockIdx == stElm.iIndex)
                {
                    bLocked = true;
                    break;
                }
            }
            if (bLocked)
                continue;
            
            CMD_G_ElmAttr stElmAttr = (CMD_G_ElmAttr)dictElmAttr[stElm.key];
            G_ElmMarrow stElmMarrow = ElmPowerStructs.GetElmMarrow(stElm.iID);
            
            G_ElmUpgrade stOut = new G_ElmUpgrade();
            // A zero return means there is no upgrade entry for the next level, so the emblem
            // cannot grow any further.
            if (ElmPowerStructs.G_GetElmUpgrade(stElmMarrow.iRule, stElmAttr.iLevel + 1, ref stOut) == 0) // 已满级
                continue;
            
            // The first candidate seeds the choice. When it is compared with itself below, nothing
            // changes.
            if (stEatElm.iID == 0)
                stEatElm = stElm;
            
            G_ItemBase stEatItem = Item.GetBase(stEatElm.iID);
            // Example: two emblems have the same quality and level but experience of 40 and 70.
            // The one with 70 becomes the source.
            if (stEatItem.iQuality == stItemBase.iQuality) // 等级相同？总经验值相同，比较装备位置
            {
                CMD_G_ElmAttr stEatElmAttr = (CMD_G_ElmAttr)dictElmAttr[stEatElm.key];
                if (stEatElmAttr.iLevel == stElmAttr.iLevel)
                {
                    if (stEatElmAttr.iExp == stElmAttr.iExp)
                    {
                    	if (stEatElm.iIndex > stElm.iIndex)
                    		stEatElm = stElm;
                    }
                    else if (stEatElmAttr.iExp < stElmAttr.iExp)
                    	stEatElm = stElm;
                }
                else if (stEatElmAttr.iLevel < stElmAttr.iLevel)
                    stEatElm = stElm;
            }
            else if (stEatItem.iQuality < stItemBase.iQuality)
                stEatElm = stElm;
        }
        
        // An iID of zero means no candidate was found. In that case the error toast in the else
        // branch is shown.
        if (stEatElm.iID != 0)
        {
            G_ItemBase stEatItem = Item.GetBase(stEatElm.iID);
            CMD_G_MasterData stMaster = PlayerData.MyData.GetData<CMD_G_MasterData>();
            // The source item's level must not exceed the master's grade before any eating is
            // proposed.
            if (stEatItem.iLevel <= stMaster.iGrade)
            {
                stEatSomeElm.iIdxSrc = stEatElm.iIndex;
                
                // 找出能被吞噬的纹章或微粒
                int n = 0;
                // Gathers targets from the unequipped, unlocked items other than the source. Items
                // of the emblem-marrow type are kept only if their base experience is not negative
                // and they are not at max level.
                foreach (CMD_G_ItemData stElm in dictElm.Values)
                {
                    if (stElm.iIndex == stEatSomeElm.iIdxSrc)
                        continue;
                    
                    if (stElm.iIndex > 65536) // 已装备
                        continue;
                    
                    // 是否在锁定列表中
                    bool bLocked = false;
                    foreach (int lockIdx in stEatAllElm.arrayLock)
                    {
                        if (lockIdx == stElm.iIndex)
                        {
                            bLocked = true;
                            break;
                        }
                    }
                    if (bLocked)
                        continue;
                    
                    stEatItem = Item.GetBase(stElm.iID);
                    if (stEatItem.iTID == ScriptInfo.ITEM_TYPE_ELMMARROW)
                    {
                        CMD_G_ElmAttr stElmAttr = (CMD_G_ElmAttr)dictElmAttr[stElm.key];
                        G_ElmMarrow stElmMarrow = ElmPowerStructs.GetElmMarrow(stElm.iID);
                        if (stElmMarrow.iBaseExp < 0)
                            continue;
                        
                        G_ElmUpgrade stOut = new G_ElmUpgrade();
                        if (ElmPowerStructs.G_GetElmUpgrade(stElmMarrow.iRule, stElmAttr.iLevel + 1, ref stOut) == 0) // 已满级
                            continue;
                    }

                    
                    // Stops once the target array is full, so it never holds more than
                    // ELM_EAT_COUNT entries.
                    if (n >= InfoDefine.ELM_EAT_COUNT)
                        break;
                    
                    stEatSomeElm.arrayDst[n++] = stElm.iIndex;
                }
                // The page switch is only recorded here. Update applies it on the next frame.
                if (n > 0)
                {
	                // 定位并激活
					LocateSlot(stEatSomeElm.iIdxSrc);
					
                    DlgElmEatPreview.Create(Unit.goTemp, ref stEatSomeElm, stEatAllElm);
                    
					ElmSlot slot;
					if (dictSlots.TryGetValue(stEatSomeElm.iIdxSrc, out slot))
						slot.Focus();
                }
                else
                    Toast.Show("没有可以吞噬的纹章或者微粒", null, "DynamicPrefabs/UIToast/Toast");
            }
            else
                Toast.Show("需要领主等级达到" + stEatItem.iLevel, null, "DynamicPrefabs/UIToast/Toast");
        }
        else
            Toast.Error(GSTR.dictErrorInfo, 27);
    }

    /// <summary>
    /// Opens the flag upgrade dialog for the selected flag at its next level. This needs the master
    /// grade required by the selection building, and it is refused once no next level exists.
    /// </summary>
    void OnButtonFlagUpgrade()
    {
        G_Building stBuilding = new G_Building();
        ScriptInfo.GetBuildingData((int)EClassBuildingType.EBUILDINGTYPE_SELECT, ref stBuilding);
        
        CMD_G_MasterData md = PlayerData.MyData.GetData<CMD_G_MasterData>();
        if (md.iGrade >= stBuilding.iMasterGrade)
		{
			int nFlagType = getFlagType();
			
			// 检查升级
	        CMD_G_BattleFlag bfOrig = PlayerData.MyData.GetData<CMD_G_BattleFlag>(PlayerData.FLAG, nFlagType);
	        // GetBattleFlag returns an entry with iLevel 0 when no such level exists. That is what
	        // marks the current level as the highest.
	        G_BattleFlag bfNext = ElmPowerStructs.GetBattleFlag(bfOrig.iLevel + 1);
	        if (bfNext.iLevel > 0)			
	        {
	            DlgBattleFlagUpgrade.Show(pnDlg.gameObject, nFlagType, bfOrig.iLevel + 1);
	        }
			else
				Toast.Show("战旗已达到最高等级！", null, "DynamicPrefabs/UIToast/Toast");
		}
		else
            Toast.Show(string.Format("需要领主等级达到{0}", stBuilding.iMasterGrade), null, "DynamicPrefabs/UIToast/Toast");
    }
    
    void OnButtonEatAll()
    {        
        DoEatAll();
    }

    /// <summary>
    /// Seconds left in the sort cooldown. Sorting is allowed only while this is below 1.
    /// </summary>
    int sortDura;
    /// <summary>
    /// Runs once per second from InvokeRepeating. It shows the remaining seconds and restores the
    /// button when they reach zero. CancelInvoke with no arguments stops every invoke on this
    /// component.
    /// </summary>
    void CountSortDuration()
    {
        UILabel lb = btnSort.GetComponentInChildren<UILabel>();
        sortDura--;
        if (sortDura < 1)
        {
            CancelInvoke();
            GlobalMethod.SetImageButtonSkin(btnSort, "bt_lan", "bt_lan", "bt_cheng");
            lb.text = "整 理";
        }
        else
        {
            lb.text = "整理(" + sortDura + ")";
        }
    }

    /// <summary>
    /// Unlocks every locked slot, sends a bag sort request and starts a ten-second cooldown.
    /// </summary>
    void OnButtonSort()
    {
        if (sortDura < 1)
        {
            foreach (ElmSlot slot in dictSlots.Values)
            {
                if (slot.isLock)
                    slot.UnLockElm();
            }

            sortDura = SortInterval;
            GlobalMethod.SetImageButtonSkin(btnSort, "bt_hui", "bt_hui", "bt_hui");

            CMD_G_SortBag stSortBag = new CMD_G_SortBag()
            {
                dwUserID = PlayerData.MyData.UserID,
            };
            ElmPowerEventSender.Sender.SendMessage(stSortBag, CMD_GAME.SUB_G_SORT_BAG);

            // Starts at delay 0 with a one-second repeat. The first tick shows 9, and the tick
            // nine seconds later resets the button.
            InvokeRepeating("CountSortDuration", 0, 1);
        }
        else
        {
            Toast.Show("请稍后再进行此操作", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    /// <summary>
    /// Sends the focused emblem as the source and every checked, checkable slot as a target to the
    /// eat preview. An empty choice raises ToastException, which the catch turns into a toast.
    /// </summary>
    void OnButtonConfirm()
    {
        try
        {
            if (!ElmSlot.FocusSlot)
                throw new ToastException("请至少选择一个纹章或者微粒进行吞噬！");

            CMD_G_EatSomeElm stEatSomeElm = new CMD_G_EatSomeElm();
            stEatSomeElm.dwUserID = PlayerData.MyData.UserID;
            stEatSomeElm.iIdxSrc = ElmSlot.FocusSlot.Obj.Data.iIndex;
            stEatSomeElm.arrayDst = new int[InfoDefine.ELM_EAT_COUNT];
            int count = 0;
            foreach (ElmSlot slot in dictSlots.Values)
            {
                // Only slots marked checkable by EnterEatMode can take part.
                if (slot.isCheckable && slot.isChecked)
                {
                    stEatSomeElm.arrayDst[count++] = slot.Obj.Data.iIndex;
                }
            }
            if (count == 0)
                throw new ToastException("请至少选择一个纹章或者微粒进行吞噬！");
            
            DlgElmEatPreview.Create(Unit.goTemp, ref stEatSomeElm, stEatSomeElm);
        }
        catch (ToastException ex)
        {
            ex.Handle();
        }
    }

    /// <summary>
    /// Passing null leaves eat mode. That restores the buttons, clears checks and focus, and
    /// re-enables all army slots.
    /// </summary>
    void OnButtonCancel()
    {
        EnterEatMode(null);
    }

    /// <summary>
    /// Shows the detail panel while the detail button is selected and hides it otherwise.
    /// </summary>
    void OnButtonDetail(GameObject go, bool selected)
    {
        goDetail.SetActive(selected);
    }

    /// <summary>
    /// Creates one bag slot at grid position pos with slot index index. The callback sets up the
    /// slot and adds it to dictSlots, so the slot can be looked up only after the callback has run.
    /// </summary>
    void InsertSlot(int index, int pos, bool bActivate)
    {
		Slot<Item, CMD_G_ItemData>.Create<ElmSlot>(
			pnElms.gameObject,
			"DynamicPrefabs/UIUnit/ElmSlot",
			delegate(MSlot s) {
            	ElmSlot slot = s as ElmSlot;
	            slot.elmIndex = index;
	            slot.name = "ElmSlot" + index;
	            slot.bActivate = bActivate;
				AlignSlot(slot, pos);
	            dictSlots.Add(index, slot);
			});
    }
    
    /// <summary>
    /// Places a slot by its grid position. Worked example: idx 6 gives page 0, x = 10 + 2 × 68 =
    /// 146 and y = -(6 / 4) × 68 = -68. Idx 13 gives page 1, x = 10 + 292 + 1 × 68 = 370 and y = 0.
    /// </summary>
    private void AlignSlot(ElmSlot slot, int idx)
    {
		int page = idx / (SLOT_COLS * SLOT_ROWS);
		float pageSize = SLOT_COLS * 68 + LEFT_GAP + RIGHT_GAP;
		float offset = page * pageSize;
		slot.transform.localPosition = new Vector3(
			10 + offset + (idx % SLOT_COLS) * 68,
			-(idx % (SLOT_COLS * SLOT_ROWS) / 4) * 68,
			0f);
    }
	
	/// <summary>
	/// Refreshes the flag sprite, level, bonus text, fighting power, attribute list and upgrade
	/// button for the selected flag. It then enables only as many flag slots as the flag's level
	/// allows.
	/// </summary>
	private void UpdateFlag()
	{
		// 根据选择的flag类型重新计算战斗力和战旗信息
		int nFlagType = getFlagType();
		if (nFlagType == 0)
			return;

		CMD_G_BattleFlag bfOrig = PlayerData.MyData.GetData<CMD_G_BattleFlag>(PlayerData.FLAG, nFlagType);
        G_BattleFlag bf = ElmPowerStructs.GetBattleFlag(bfOrig.iLevel);
        
        if (bfOrig.iLevel > 0)
        {
            spFlag.color = Color.white;
            spFlag.spriteName = "win_qizhi" + bfOrig.iLevel;
            spFlag.MakePixelPerfect();
			
            lbLevel.text = "LV." + bfOrig.iLevel;
            // fSlotFator is a fraction. For example, 0.15 is shown as 15%.
            lbFlagGrade.text = string.Format("战旗等级 Lv{0}\n[FFC001](纹章加成增加{1}%)[-]", 
                bfOrig.iLevel, bf.fSlotFator * 100);

            G_BattleFlag bfNext = ElmPowerStructs.GetBattleFlag(bfOrig.iLevel + 1);
            if (bfNext.iLevel > 0)
            {
                btnUpgrade.GetComponentInChildren<UILabel>().text = "升 级";
                GlobalMethod.SetImageButtonSkin(btnUpgrade, "bt_lv", "bt_lv", "bt_cheng");
            }
            else
            {
                btnUpgrade.GetComponentInChildren<UILabel>().text = "最高级";
                GlobalMethod.SetImageButtonSkin(btnUpgrade, "bt_lan", "bt_lan", "bt_cheng");
            }

            lbPower.text = "战斗力：" + MasterData.CalcAllElmMarrowFightingPower(nFlagType);
            // Resets the attribute map and fills it with the summed emblem attributes for this
            // flag type. Each nonzero value is then scaled by the flag factor for display.
            XMap<int, float> dictAttr = MasterData.ResetFightingPower();
            MasterData.CalcAllElmMarrowBattleStatus(dictAttr, nFlagType, false);
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<int, float> one in dictAttr)
            {
                // ATTR_BATTERY_RIGHTITEM is left out of the list, and so are zero values.
                if (one.Key != (int)EATTRL.ATTR_BATTERY_RIGHTITEM && one.Value != 0)
                {
                    string name = GWord.dictAttrType[one.Key];
                    string value = EquipmentTip.AttrFormat(one.Key, one.Value * bf.fSlotFator, true);
                    sb.AppendFormat("{0}      [00FF00]+{1}[-]\n", name, value);
                }
            }
            lbFlagAttr.text = sb.ToString();
        }
        else
        {
            spFlag.color = Color.grey;
            lbLevel.text = string.Empty;
            lbFlagGrade.text = "战旗未开启";
            lbPower.text = "战斗力：0";
            lbFlagAttr.text = string.Empty;
            // Flag types below TOLALEQUIPCLASS are labelled as free to open.
            if (nFlagType < (int)EQUIPCLASS.TOLALEQUIPCLASS)
                btnUpgrade.GetComponentInChildren<UILabel>().text = "免费开启";
            else
                btnUpgrade.GetComponentInChildren<UILabel>().text = "开 启";
            GlobalMethod.SetImageButtonSkin(btnUpgrade, "bt_hong", "bt_hong", "bt_cheng");
        }

        // Example: if nSlot is 3, flag slots 1–3 are enabled and slots 4–6 are disabled.
        G_BattleFlag stFlag = ElmPowerStructs.GetBattleFlag(bfOrig.iLevel);
        for (int i = 0; i < listSlotV3.Count; i++)
        {
            dictSlots[i + 1].Enable(stFlag.nSlot > i);
        }
	}

    /// <summary>
    /// A coroutine that builds all slots after waiting one frame. It fills them, selects the
    /// master's army and applies any pending locate request.
    /// </summary>
    protected override IEnumerator InitDisplay()
    {
        CMD_G_MasterData md = PlayerData.MyData.GetData<CMD_G_MasterData>();

        nSlotNum = md.iElmSlot;
        
        // Yields once, so the building work runs on a later frame.
        yield return 1;
		
        // 等级门槛
        G_Building stBuilding = new G_Building();
        ScriptInfo.GetBuildingData((int)EClassBuildingType.EBUILDINGTYPE_SELECT, ref stBuilding);
		// The lock mark covers the window while the master grade is below the selection building's
		// required grade. It shows that required grade.
		goMark.SetActive(md.iGrade < stBuilding.iMasterGrade);
		if (goMark.activeSelf)
		{
			numLockLv.SetValue(stBuilding.iMasterGrade.ToString());
		}
			
		// 更新战旗信息
        int index = 0;

		XMap<long, System.ValueType> dictArmy = PlayerData.MyData.GetDict(PlayerData.ARMY);
		// Army avatars are stacked 100 units apart in dictionary order, and each slot is named by
		// its army id. That name is how the master's occupation slot is found later.
		ArmySlot[] armySlots = AssetBundleLoader.AddChildren<ArmySlot>(pnAvatar.gameObject,
			"DynamicPrefabs/UIUnit/ArmySlot", dictArmy.Count);
        foreach (CMD_G_ArmyInfo army in dictArmy.Values)
        {
            ArmySlot slot = armySlots[index];
            slot.AddObj(army);
            slot.name = army.iArmyID.ToString();
            slot.transform.localPosition = new Vector3(slot.transform.localPosition.x, -index * 100f, slot.transform.localPosition.z);
            index++;
            listArmy.Add(slot);
        }
        
		// Flag slots start disabled. UpdateFlag enables them once an army is selected.
		int nFlagSlot = listSlotV3.Count;
        FlagSlot[] flagSlots = AssetBundleLoader.AddChildren<FlagSlot>(goSlots,
			"DynamicPrefabs/UIUnit/ElmSlot", nFlagSlot);
		for (int i = 0; i < nFlagSlot; i++)
		{
			FlagSlot slot = flagSlots[i];
            slot.transform.localPosition = listSlotV3[i];
            slot.elmIndex = i + 1;
            slot.Enable(false);
            slot.name = "FlagSlot" + slot.elmIndex;
            dictSlots.Add(slot.elmIndex, slot);
		}
        
        // Slot Begin -----
        int nTotalSlot = 0;
        G_ValueRange vrElm = new G_ValueRange();
        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_ELMSLOTS, ref vrElm);
        // Below the maximum slot count, four extra locked slots are shown after the unlocked ones
        // as a preview. For example, 20 unlocked slots give 24 slot objects.
        if (md.iElmSlot < (int)vrElm.fMaxVal)
        {
            nTotalSlot = md.iElmSlot + 4;
        }
        else
        {
            nTotalSlot = md.iElmSlot;
        }

		ElmSlot[] elmSlots = AssetBundleLoader.AddChildren<ElmSlot>(pnElms.gameObject,
			"DynamicPrefabs/UIUnit/ElmSlot", nTotalSlot);
        for (int i = 0; i < nTotalSlot; i++)
        {
            // Unlocked slots get the indices 1001..1000 + iElmSlot. Preview slots keep index 0,
            // are disabled and stay out of dictSlots.
            int elmIndex = 0;

            // index < 1000, 开始为0, 此属性非可存储属性
            if (i < md.iElmSlot)
            	elmIndex = 1000 + i + 1;
            
            ElmSlot slot = elmSlots[i];
            slot.elmIndex = elmIndex;
            slot.name = "ElmSlot" + elmIndex;
            
            slot.bActivate = elmIndex != 0;
            
            AlignSlot(slot, i);

            // The ContainsKey check avoids a duplicate-key add if the index is already registered.
            if (slot.bActivate)
            {
                if (!dictSlots.ContainsKey(elmIndex))
                    dictSlots.Add(elmIndex, slot);
            }
            else
            {
                slot.Enable(false);
                listUnactive.Add(slot);
            }
        }
        switchablePanel.ResetPosition();

        // These are the four locked preview slots in the lock row. Their check marks are hidden.
        ItemSlot[] lockSlots = AssetBundleLoader.AddChildren<ItemSlot>(goLock, "DynamicPrefabs/UIUnit/ElmSlot", 4);
        for (int i = 0; i < 4; i++)
        {
            ItemSlot slot = lockSlots[i];
            slot.name = "ItemSlot" + (i + 1);
            slot.transform.localPosition = lockV3 + new Vector3(68 * i, 0f, 0f);
            slot.transform.Find("check").gameObject.SetActive(false);
        }
        // Slot End -----

        UpdateDisplay(PlayerData.MyData.GetDict(PlayerData.ELM));

        // Trigger the first one
		pnAvatar.transform.Find(md.iOccupation.ToString()).gameObject.SendMessage("OnClick");
		
		// Handles a LocateSlot call made before this coroutine finished. It uses the same page
		// arithmetic as Update.
		if (LocateIndex >= 0)
		{
			Debug.Log("LocateIndex " + LocateIndex);
			int nIndex = LocateIndex == 0 ? 1000 + nSlotNum + 1 : LocateIndex;
	        switchablePanel.SwitchToPage((nIndex - 1000) / (SLOT_COLS * SLOT_ROWS));
			LocateIndex = -1;
		}
		
        GuideArrow.Continue();
    }

    /// <summary>
    /// Handles clicks on items in the window. An army click switches to that army's flag and fills
    /// the six flag slots. In eat mode, an item click is used only to report emblems that cannot be
    /// eaten.
    /// </summary>
    public override void ShowItemTip(object obj)
    {
    	// 切换战旗
    	Army army = obj as Army;
        // Selecting an army clears the previously pressed unit first.
        if (army)
        {
    		ArmySlot slot = army.cachedTransform.parent.GetComponent<ArmySlot>();
    		
            if (Unit.goPressed)
                Unit.goPressed.Toggle(false);

            // EnterEatMode turns army slots off while the focused emblem is equipped on a flag, so
            // switching is refused in that case.
            if (slot && slot.bActivate)
            {
            	if (army.Data.iArmyID == TownMain.GetMasterInfo().iOccupation)
            		lbName.text = TownMain.MasterName;
            	else
            	{
	            	G_Army stArmy = new G_Army();
	            	ScriptInfo.GetArmyBase(army.Data.iArmyID, ref stArmy);
	                lbName.text = Converter.Bytes2String(stArmy.cArmyName);
	            }

                UpdateFlag();
                
                XMap<long, System.ValueType> mapElm = PlayerData.MyData.GetDict(PlayerData.ELM);
                for(int i = 0; i < listSlotV3.Count; i++)
                {
                	System.ValueType vt;
                	// The ELM dictionary is looked up with the flag slot's encoded index. A slot
                	// with no entry is emptied.
                	if (mapElm.TryGetValue(ElmWndPower.EncodeElmIndex(army.Data.iArmyID, i + 1), out vt))
                		dictSlots[i + 1].AddObj((CMD_G_ItemData)vt);
                	else
                		dictSlots[i + 1].RemoveObj();
                }
            }
			else
			{
                Toast.Show("战旗上的纹章进入了吞噬模式，禁止切换战旗", null, "DynamicPrefabs/UIToast/Toast");
			}
        }

        // This part only runs while the confirm button is visible, which means eat mode is active.
        if (obj is Item && btnConfirm.gameObject.activeSelf)
        {
            ElmSlot slot = (obj as Item).cachedTransform.parent.GetComponent<ElmSlot>();

            if (!slot.isCheckable && slot != ElmSlot.FocusSlot)
            {
                Toast.Show("不能吞噬品质更高的纹章", null, "DynamicPrefabs/UIToast/Toast");
            }
        }
    }

    /// <summary>
    /// Applies a data update according to its runtime type. UpdateFlag runs first in every case.
    /// Afterwards, any newly unlocked bag slots are inserted.
    /// </summary>
    public override void UpdateDisplay(object obj)
    {
        UpdateFlag();

        if (obj is CMD_G_ItemData)
        {
            CMD_G_ItemData one = (CMD_G_ItemData)obj;
            // Only indices above 1000 refer to slots in this window. Those are bag slots and
            // encoded flag slots.
            if (one.iIndex > 1000)
            {
                if (one.iID == 0 || one.iCount == 0)
                    dictSlots[DecodeElmIndex(one.iIndex)].RemoveObj();
                else
                    dictSlots[DecodeElmIndex(one.iIndex)].AddObj(one);
            }
        }
        // An attribute change finds the emblem with the same key, refreshes its slot and plays the
        // level effect on it.
        if (obj is CMD_G_ElmAttr)
        {
			CMD_G_ElmAttr attr = (CMD_G_ElmAttr)obj;
			XMap<long, System.ValueType> mapElm = PlayerData.MyData.GetDict(PlayerData.ELM);
			foreach (CMD_G_ItemData elmData in mapElm.Values)
			{
				if ((long)elmData.key == attr.key)
				{
					int n = DecodeElmIndex(elmData.iIndex);
					if (dictSlots[n].Obj)
						dictSlots[n].Obj.Refresh();

                    GlobalMethod.CreateEffectAnimation(dictSlots[n].gameObject, "DynamicPrefabs/UIEffects/ui_4018", "4018_", true, 1.25f, "_UniqueAnimation");
					break;
				}
			}
        }
        // A batch update. Entries whose decoded index has no slot are skipped.
        if (obj is CMD_G_ItemData[])
        {
            foreach (CMD_G_ItemData one in (CMD_G_ItemData[])obj)
            {
                ElmSlot slot;
                if (dictSlots.TryGetValue(DecodeElmIndex(one.iIndex), out slot))
                {
                    if ((one.iID == 0 || one.iCount == 0))
                        slot.RemoveObj();
                    else
                        slot.AddObj(one);
                }
            }
        }
        // A full map replaces everything. All slots are emptied first, then filled from items
        // whose flag type is 0 (bag) or the selected flag. Before any army is pressed, flagType is
        // 0, so only bag items are placed.
        if (obj is XMap<long, System.ValueType>)
        {
            foreach (ElmSlot one in dictSlots.Values)
                one.RemoveObj();

            int flagType = getFlagType();
            foreach (CMD_G_ItemData one in ((XMap<long, System.ValueType>)obj).Values)
            {
                int tt = GetFlagTypeByIndex(one.iIndex);
                // Example: index 1005 decodes to flag type 0, so it is always placed. Index 196610
                // has flag type 3 and is placed only when flag 3 is selected.
                if (tt == 0 || tt == flagType)
                {
                    ElmSlot slot;
                    if (dictSlots.TryGetValue(DecodeElmIndex(one.iIndex), out slot))
                    {
                        slot.AddObj(one);
                        slot.isLock = slot.isLock;
                    }
                }
            }
        }

        // 扩充slot
        CMD_G_MasterData m = PlayerData.MyData.GetData<CMD_G_MasterData>(1);
        // New slots take the indices after the previously built ones. For example, growing from 20
        // to 24 slots inserts 1021–1024 at grid positions 20–23.
        if (nSlotNum < m.iElmSlot)
        {
            for (int i = nSlotNum; i < m.iElmSlot; i++)
            {
                // 插入
            	int index = 1000 + i + 1;
                InsertSlot(index, i, true);
            }
            
			G_ValueRange stElm = new G_ValueRange();
			ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_ELMSLOTS, ref stElm);
			// The preview slots are either shifted to follow the new last slot or hidden once the
			// maximum is reached.
			if (m.iElmSlot < (int)stElm.fMaxVal)
			{
				for (int i = 0; i < listUnactive.Count; i++)
				{
					AlignSlot(listUnactive[i], m.iElmSlot + i);
				}
			}
			else
			{
				for (int i = 0; i < listUnactive.Count; i++)
				{
					listUnactive[i].gameObject.SetActive(false);
				}
			}
            nSlotNum = m.iElmSlot;
            switchablePanel.Refresh();
        }
    }

    /// <summary>
    /// Enters eat mode with elm as the source emblem, or leaves it when elm is null. Entering
    /// refuses a max-level emblem. It then marks each bag emblem that the source can eat as
    /// checkable and focuses the source.
    /// </summary>
    public void EnterEatMode(Item elm)
    {
        if (elm)
        {
        	// 判断是否满级
            CMD_G_ElmAttr stElmAttr = PlayerData.MyData.GetData<CMD_G_ElmAttr>(
                PlayerData.ELMATTR, (long)elm.Data.key);
            G_ElmMarrow stElmMarrow = ElmPowerStructs.GetElmMarrow(elm.Data.iID);
            G_ElmUpgrade stOut = new G_ElmUpgrade();
            if (ElmPowerStructs.G_GetElmUpgrade(stElmMarrow.iRule, stElmAttr.iLevel + 1, ref stOut) == 0) // 已满级
            {
                Toast.Show("纹章等级到达上限", null, "DynamicPrefabs/UIToast/Toast");
                return;
            }
        }
        
        // The eat-all and sort buttons swap with confirm and cancel, depending on whether a source
        // is set.
        btnEatAll.gameObject.SetActive(!elm);
        btnSort.gameObject.SetActive(!elm);
        btnCancel.gameObject.SetActive(elm);
        btnConfirm.gameObject.SetActive(elm);

        int nEatable = 0;
        dictSlots.Travalsal((int key, ElmSlot val) =>
        {
            // The key > 100 test limits this to bag slots. Locked slots, empty slots and the
            // source slot itself are skipped.
            if (key > 100 && !val.isLock && val.Obj && val.Obj != elm)
            {
                if (elm)
                {
                    Debug.Log(val.Obj);
                    val.isCheckable = elm.TryEat(val.Obj);
                    if (val.isCheckable)
                        ++nEatable;
                }
                else // cancel
                {
                    val.isChecked = false;
                    val.isCheckable = false;
                }
            }

            return true;
        });
        
        if (elm)
        {
            if (nEatable > 0)
                elm.transform.parent.GetComponent<ElmSlot>().Focus();
            else
                Toast.Show("没有可以吞噬的纹章或者微粒", null, "DynamicPrefabs/UIToast/Toast");
        }
        else
        {
            ElmSlot.UnFocus();
        }

		// Army switching is allowed outside eat mode, or when the source emblem sits in the bag
		// (index below 65536).
		foreach (ArmySlot slot in listArmy)
		{
			slot.bActivate = !elm || elm.Data.iIndex < 65536;
		}
    }
    
    /// <summary>
    /// Decodes the index first, so both bag indices and encoded flag indices find their slot.
    /// Returns null when there is no such slot.
    /// </summary>
    public ElmSlot GetSlotByIndex(int index)
    {
		ElmSlot slot = null;
		dictSlots.TryGetValue(DecodeElmIndex(index), out slot);
		return slot;
    }

    /// <summary>
    /// Finds where a filled slot's emblem could be moved. From the bag, it returns the first active
    /// flag slot that is empty or holds an emblem of the same iType. From a flag slot, it returns
    /// the first active empty bag slot. It returns null if there is none.
    /// </summary>
    public ElmSlot FindSlotToSwap(ElmSlot slot)
    {
		if (slot.IsEmpty)
			return null;
		
		G_ElmMarrow stElmMarrow;
		CMD_G_ItemData info = slot.Obj.Data;
		stElmMarrow = ElmPowerStructs.GetElmMarrow(info.iID);
		
		// Slot indices above 1000 are bag slots. Flag slots use 1–6.
		if (slot.elmIndex > 1000)
		{
	        foreach (ElmSlot one in dictSlots.Values)
	        {
	            if (one.elmIndex < 1000 && one.bActivate)
	            {
	                if (!one.IsEmpty)
	                {
	                	CMD_G_ItemData infoOne = one.Obj.Data;
	                	G_ElmMarrow stMarrowOne = ElmPowerStructs.GetElmMarrow(infoOne.iID);
	                    if (stMarrowOne.iType != stElmMarrow.iType)
	                        continue;
	                }
	                return one;
	            }
	        }
		}
		else
		{
	        foreach (ElmSlot one in dictSlots.Values)
	        {
	            if (one.elmIndex > 1000 && one.bActivate && one.IsEmpty)
	            	return one;
	        }
		}
		return null;
    }
    
    // 定位到指定纹章
    public bool LocateSlot(int slotIndex)
    {
		// Only records the request. Update or InitDisplay switches the page later. Any negative
		// index is ignored and reported as false.
		LocateIndex = slotIndex;
        return LocateIndex >= 0;
    }

    /// <summary>
    /// Army ids above ARMY_MAX_ARMY_TYPE_NUM_INDEX are mapped to a flag id by integer division by
    /// 10. Smaller ids are used unchanged.
    /// </summary>
    public static int UnitID2FlagID(int iType)
    {
        if (iType > (int)CMD_GAME.ARMY_MAX_ARMY_TYPE_NUM_INDEX)
            iType = iType / ElmWndPower.SortInterval;
        return iType;
    }

    /// <summary>
    /// Keeps the low 16 bits, which drops any flag type. For example, 196610 becomes 2 and 1005
    /// stays 1005.
    /// </summary>
    public static int DecodeElmIndex(int iIndex)
    {
        return iIndex & 0xffff;
    }

    /// <summary>
    /// For a flag position n below BATTLE_FLAG_ELM_COUNT, the flag id goes into the high 16 bits.
    /// For example, flag 3 at position 2 gives 3 × 65536 + 2 = 196610. Larger n is returned
    /// unchanged.
    /// </summary>
    public static int EncodeElmIndex(int iType, int n)
    {
        if (n < InfoDefine.BATTLE_FLAG_ELM_COUNT)
        {
            iType = UnitID2FlagID(iType);
            int index = (iType << 16) + n;
            return index;
        }
        return n;
    }

    /// <summary>
    /// Returns the high 16 bits. This is 0 for a bag index such as 1005, and 3 for 196610.
    /// </summary>
    public static int GetFlagTypeByIndex(int iIndex)
    {
        return (iIndex >> 16);
    }

    // 搜索纹章
    public static int GetElmIndex(int iType, int iQuality, int iGrade)
    {
        // Returns the index of the first emblem-marrow item that matches, in the map's own order,
        // or 0 if none matches. ELMTYPE_REDWITHME, Quality.POOR and a grade of 0 each match any
        // value.
        XMap<long, System.ValueType> dictElm = PlayerData.MyData.GetDict(PlayerData.ELM);
        XMap<long, System.ValueType> dictElmAttr = PlayerData.MyData.GetDict(PlayerData.ELMATTR);
        foreach (CMD_G_ItemData one in dictElm.Values)
        {
            G_ItemBase stItemBase = Item.GetBase(one.iID);
            if (stItemBase.iTID != ScriptInfo.ITEM_TYPE_ELMMARROW)
                continue;
            
            G_ElmMarrow stElmMarrow = ElmPowerStructs.GetElmMarrow(one.iID);
            CMD_G_ElmAttr stElmAttr = (CMD_G_ElmAttr)dictElmAttr[one.key];
            if (iType == (int)EELMTYPE.ELMTYPE_REDWITHME || iType == stElmMarrow.iType)
            {
                if (iQuality == (int)Item.Quality.POOR || iQuality == stItemBase.iQuality)
                {
                    if (iGrade == 0 || iGrade == stElmAttr.iLevel)
                    {
                        return one.iIndex;
                    }
                }
            }
        }
        
        return 0;
    }

    // 统计微粒数量
    public static int GetElmCount(int iID)
    {
        // Sums iCount over every entry with this item id, so stacks held at several indices are
        // added together.
        XMap<long, System.ValueType> dictElm = PlayerData.MyData.GetDict(PlayerData.ELM);
        int count = 0;
        foreach(CMD_G_ItemData one in dictElm.Values)
        {
            if (one.iID == iID)
                count += one.iCount;
        }
        return count;
    }
    
    /// <summary>
    /// Counts the unlocked bag indices 1001..1000 + iElmSlot that have no entry in the ELM
    /// dictionary. For example, 20 slots with 15 filled gives 5.
    /// </summary>
    public static int CalcEmptySlot()
    {
        XMap<long, System.ValueType> dictElm = PlayerData.MyData.GetDict(PlayerData.ELM);
		CMD_G_MasterData md = PlayerData.MyData.GetData<CMD_G_MasterData>();
		int n = 0;
		for (int i = 1001; i < 1001 + md.iElmSlot; i++)
		{
			if (!dictElm.ContainsKey(i))
				n++;
		}
		return n;
    }
}
