/*
 * Lists the player's design items and gem or chip items as two scrolling columns of DesignEntry
 * rows, and, when a row is picked, fills the material slots, the target slot and the gold cost
 * needed to craft it. UpdateDisplay loads the row prefab, and its callback runs updateDisplay.
 * That method rebuilds both lists from the player's item dictionary, reusing rows by index and
 * hiding leftovers, then SortEntries stacks rows with a positive nTarget above the rest.
 * ShowItemTip stores the picked row in mEntry, which OnButtonDesign later reads to send a use-item
 * request. ClearDesign undoes the selection whenever it no longer matches a live row.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EquipDesignWnd : ForgeWnd
{
    public UIPanel pnDesion;
    public MaterialSlot[] slotMaterials;
    public ItemSlot slotTarget;
    public UIImageButton btnDesign;
    public IconValue ivGold;

    /// <summary>
    /// Item id to select automatically after the first display; 0 means no automatic selection.
    /// </summary>
    public int AutoSelected;

    public DesignEntry Selected
    {
        get { return mEntry; }
    }

    /// <summary>
    /// Rows are kept across rebuilds and reused by position; only the first nEquips/nChips of them
    /// are active after updateDisplay.
    /// </summary>
    private List<DesignEntry> listDesign = new List<DesignEntry>();
    private List<DesignEntry> listChip = new List<DesignEntry>();
    
    /// <summary>
    /// Currently selected row, or null; set by ShowItemTip and reset by ClearDesign.
    /// </summary>
    private DesignEntry mEntry;
    private UICheckbox[] eqTypes;

    // Use this for initialization
    void Awake()
    {
        WindowName.text = "合成";

        // Routes clicks on btnDesign to OnButtonDesign on this window's object.
        GlobalMethod.RegistObjectMessage(btnDesign.gameObject, gameObject, "OnButtonDesign", UIButtonMessage.Trigger.OnClick, true);
    }

    // Use this for initialization
    void Start()
    {
        CheckSmithyFunc();

        // Before anything is selected, every material slot shows no mark and no count.
        foreach (var slot in slotMaterials)
        {
            slot.goMark.SetActive(false);
            slot.lbCount.text = string.Empty;
        }

        // Grey skin while nothing is selected; ShowItemTip switches it on the first selection.
        GlobalMethod.SetImageButtonSkin(btnDesign, "bt_hui", "bt_hui", "bt_hui");
        ivGold.Init(GuideLack.ELackType.ELT_RES, 1, 0, string.Empty);
    }

    void Update()
    {
    }

    /// <summary>
    /// With a selection that passes CheckDesignable, collects the player's items whose id equals
    /// the row's item id and sends the first of them as a use-item request; with no selection it
    /// shows a toast instead.
    /// </summary>
    private void OnButtonDesign()
    {
        if (mEntry != null)
        {
            if (!mEntry.CheckDesignable())
            {
                return;
            }

            List<CMD_G_ItemData> li = new List<CMD_G_ItemData>();
            MasterItem.SearchItemData(mEntry.getData().iID, li);

            MasterMessage.Send("SendUseItem", li[0]);
        }
        else
        {
            Toast.Show("请选择一个合成图纸或者符文", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    /// <summary>
    /// Empty item data goes into each material slot, the target is removed and the gold display
    /// drops to 0, returning the window to its unselected look.
    /// </summary>
    private void ClearDesign()
    {
        mEntry = null;
        foreach (var ms in slotMaterials)
        {
            ms.AddObj(new CMD_G_ItemData(), null);
        }
        slotTarget.RemoveObj();
        ivGold.Init(0, string.Empty);
        GlobalMethod.SetImageButtonSkin(btnDesign, "bt_hui", "bt_hui", "bt_hui");

        // goPressed is the static pressed row shared by all entries; untoggling it removes the
        // highlight from the old choice.
        if (DesignEntry.goPressed)
        {
            DesignEntry.goPressed.Toggle(false);
        }
    }

    protected override IEnumerator InitDisplay()
    {
        // Waits one frame before building the lists.
        yield return 1;

        this.UpdateDisplay(null);

        // Design rows are searched before chip rows, so if both hold the same id the design row
        // wins.
        if (AutoSelected != 0)
        {
            DesignEntry designEntry = null;
            foreach (var entry in listDesign)
            {
                if (entry.getData().iID == AutoSelected)
                {
                    designEntry = entry;
                    break;
                }
            }
            if (designEntry == null)
            {
                foreach (var entry in listChip)
                {
                    if (entry.getData().iID == AutoSelected)
                    {
                        designEntry = entry;
                        break;
                    }
                }
            }

            if (designEntry != null)
            {
                // Runs the row's own click handler, which leads to the same selection path as a
                // real click.
                designEntry.SendMessage("OnClick");
            }
        }
    }

    /// <summary>
    /// Stacks slots in one column 75 units apart, e.g. idx 2 lands at y = -150, replacing the paged
    /// grid of the base class.
    /// </summary>
    protected override void AsignSlot(ItemSlot slot, int idx)
    {
        slot.transform.localPosition = new Vector3(0, -75f * idx);
    }

    /// <summary>
    /// Two passes per list keep the original order inside each group: rows with nTarget &gt; 0
    /// first, then rows with nTarget == 0. For nTarget values [0, 3, 0], row 1 goes to y = 0, row 0
    /// to -Size.y and row 2 to -2 * Size.y. Rows with a negative nTarget are not moved.
    /// </summary>
    private void SortEntries(int nEquip, int nChip)
    {
        int j = 0;
        for (int i = 0; i < nEquip; i++)
        {
            if (listDesign[i].nTarget > 0)
            {
                listDesign[i].cachedTransform.localPosition = new Vector3(0, -DesignEntry.Size.y * j++);
            }
        }
        for (int i = 0; i < nEquip; i++)
        {
            if (listDesign[i].nTarget == 0)
            {
                listDesign[i].cachedTransform.localPosition = new Vector3(0, -DesignEntry.Size.y * j++);
            }
        }

        // The counter restarts so the chip list is laid out from the top of its own panel.
        j = 0;
        for (int i = 0; i < nChip; i++)
        {
            if (listChip[i].nTarget > 0)
            {
                listChip[i].cachedTransform.localPosition = new Vector3(0, -DesignEntry.Size.y * j++);
            }
        }
        for (int i = 0; i < nChip; i++)
        {
            if (listChip[i].nTarget == 0)
            {
                listChip[i].cachedTransform.localPosition = new Vector3(0, -DesignEntry.Size.y * j++);
            }
        }
    }

    void updateDisplay()
    {
        // The name is saved before the rebuild because reused rows are renamed to whatever item
        // now occupies their index.
        string str = (mEntry != null) ? mEntry.name : string.Empty;

        XMap<long, ValueType> equips = PlayerData.MyData.GetDict(PlayerData.ITEM);
        int nEquips = 0;
        int nChips = 0;

        // Holds ids already given a row, so several stacks of the same item produce a single row.
        List<int> liProceeded = new List<int>();
		CMD_G_MasterData master = TownMain.GetMasterInfo ();
        foreach (CMD_G_ItemData equip in equips.Values)
        {
            G_ItemBase itembase = Item.GetBase(equip.iID);
			// Items with class 0 pass for every occupation; any other class must equal the
			// master's occupation.
			if(itembase.iClass != 0 && itembase.iClass != master.iOccupation)
			{//职业的先检测掉
				continue;
			}
			// Items whose level is above the master's grade are left out.
			if(itembase.iLevel > master.iGrade)
			{//大于自身的等级也检测掉
				continue;
			}
            if (liProceeded.Contains(equip.iID))
            {//相同id的图纸在预处理过程中记录掉，不rendering
                continue;
            }
            liProceeded.Add(equip.iID);

            // Design items go to listDesign under pnDesion; gem and chip items go to listChip
            // under pnChip, which comes from ForgeWnd.
            if (itembase.iTID == ScriptInfo.ITEM_TYPE_DESIGN)
            {
                DesignEntry designEntry = null;

                // Reuses the row at this index when one exists; otherwise it instantiates one and
                // attaches drag contents so dragging the row scrolls its panel.
                if (nEquips < listDesign.Count)
                {
                    designEntry = listDesign[nEquips];
                    designEntry.gameObject.SetActive(true);
                }
                else
                {
                    GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/DesignEntry", pnDesion.gameObject);
                    designEntry = go.GetComponent<DesignEntry>();
                    designEntry.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = pnDesion.GetComponent<UIDraggablePanel>();

                    listDesign.Add(designEntry);
                }

                // The row's name is the item id as a string; the end of updateDisplay compares it
                // to tell whether the selection still shows the same item.
                designEntry.name = equip.iID.ToString();
                designEntry.Init(PlayerData.MyData, equip);

                nEquips++;
            }
			else if(itembase.iTID == ScriptInfo.ITEM_TYPE_GEM || itembase.iTID == ScriptInfo.ITEM_TYPE_CHIP)
			{
				G_ItemChip chip = new G_ItemChip ();
				// A nonzero return means a chip record exists; gem or chip items without one get
				// no row.
				if(0 != ScriptInfo.G_GetItemChip(itembase.iID,ref chip))
				{
					DesignEntry chipEntry = null;
					
					if (nChips < listChip.Count)
					{
						chipEntry = listChip[nChips];
						chipEntry.gameObject.SetActive(true);
					}
					else
					{
						GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/DesignEntry", pnChip.gameObject);
						chipEntry = go.GetComponent<DesignEntry>();
						chipEntry.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = pnChip.GetComponent<UIDraggablePanel>();

						listChip.Add(chipEntry);
					}
					
					chipEntry.name = equip.iID.ToString();
					chipEntry.Init(PlayerData.MyData, equip);
					
					nChips++;
				}
			}
        }

        // Hides rows left over from an earlier rebuild that produced more entries.
        for (int i = nEquips; i < listDesign.Count; i++)
        {
            listDesign[i].gameObject.SetActive(false);
        }
        for (int i = nChips; i < listChip.Count; i++)
        {
            listChip[i].gameObject.SetActive(false);
        }

        SortEntries(nEquips, nChips);

        // Both scroll panels return to their start after rows move.
        pnDesion.GetComponent<UIDraggablePanel>().ResetPosition();
        pnChip.GetComponent<UIDraggablePanel>().ResetPosition();

        // Unity's object test is false for null or destroyed rows. The selection survives only if
        // its row is still active and still carries the saved name; e.g. a row that was "1001" and
        // is now reused as "1002" clears the design.
        if (mEntry)
        {
            if (mEntry.gameObject.activeSelf && mEntry.name == str)
            {
                this.ShowItemTip(mEntry);
            }
            else
            {
                ClearDesign();
            }
        }
    }

    /// <summary>
    /// When the incoming item matches the target slot's item, the success effect plays; in every
    /// case the lists are rebuilt once the row prefab is loaded.
    /// </summary>
    public override void UpdateDisplay(object obj)
    {
        if (obj is CMD_G_ItemData)
        {
            CMD_G_ItemData data = (CMD_G_ItemData)obj;
            if (slotTarget.Obj)
            {
                if (slotTarget.Obj.Data.iID == data.iID)
                {
                    this.PlayAnimation();
                }
            }
        }

        AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/DesignEntry",
            delegate(GameObject go) { updateDisplay(); });
    }

    /// <summary>
    /// Only DesignEntry arguments are handled; other objects leave the window unchanged.
    /// </summary>
    public override void ShowItemTip(object obj)
    {
        if (obj is DesignEntry)
        {
            // The first selection switches the button to its active skin.
            if (mEntry == null)
            {
                GlobalMethod.SetImageButtonSkin(btnDesign, "bt_lv", "bt_lv", "bt_cheng");
            }

            mEntry = obj as DesignEntry;

            CMD_G_ItemData target = new CMD_G_ItemData();
            CMD_G_ItemData data = mEntry.getData();
            int iTID = data.iID;
            int iCost = 0;
            G_ItemBase itembase = new G_ItemBase();
            if (ScriptInfo.GetItemBase(iTID, ref itembase))
            {
                if (itembase.iTID == ScriptInfo.ITEM_TYPE_DESIGN)
                {
                    G_ItemDesign idesign = new G_ItemDesign();
                    if (ScriptInfo.GetItemDesign(iTID, ref idesign))
                    {
                        // Material i fills slot i; in this branch slots beyond the material count
                        // keep whatever they held.
                        for (int i = 0; i < idesign.materials.Length; i++)
                        {
                            CMD_G_ItemData datasm = new CMD_G_ItemData
                            {
                                iID = idesign.materials[i].iMID,
                                iCount = idesign.materials[i].iCount,
                            };
                            slotMaterials[i].AddObj(datasm, null);
                        }

                        target.iID = idesign.iItemID;
                        target.iCount = 1;
                        // The cost is stored negated, and this negated value is what ivGold
                        // receives.
                        iCost = -idesign.iCostGold;
                    }
                }
				else if(itembase.iTID == ScriptInfo.ITEM_TYPE_GEM || itembase.iTID == ScriptInfo.ITEM_TYPE_CHIP)
				{
					G_ItemChip ichip = new G_ItemChip();
					if (0 != ScriptInfo.G_GetItemChip(iTID, ref ichip))
					{
						CMD_G_ItemData blankdata = new CMD_G_ItemData();
						// A chip recipe uses only slot 0, so slots 1 onward are blanked.
						for (int i = 1; i < slotMaterials.Length; i++)
						{
							slotMaterials[i].AddObj(blankdata, null);
						}
						
						CMD_G_ItemData datasm = new CMD_G_ItemData
						{
							iID = ichip.iID,
							iCount = ichip.iCount,
						};
						
						slotMaterials[0].AddObj(datasm, null);
						
						target.iID = ichip.iItemID;
						target.iCount = 1;
						iCost = -ichip.iCostGold;
					}
				}

                // If the design or chip lookup fails, the target gets an empty item and the cost
                // stays 0.
                slotTarget.AddObj(target, null);
                ivGold.Init(GuideLack.ELackType.ELT_RES, 1, iCost, string.Empty);
                // 让所需金币的数量大于自身拥有数量时变色
                ivGold.lbValue.color = (iCost > TownMain.GetMasterInfo().iGold) ? Color.red : NGUIMath.HexToColor(0x692a00ff);
            }
            else
            {
                ClearDesign();
            }
        }
    }

    /// <summary>
    /// Plays the success sound and the effect on the target slot.
    /// </summary>
    public void PlayAnimation()
    {
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STRENGTHEN_SUC, AudioMain.STYLE.New);
		GlobalMethod.CreateEffectAnimation( slotTarget.gameObject, "DynamicPrefabs/UIEffects/ui_5024", "5024_", true, 1, "_UniqueAnimation");
    }
}
