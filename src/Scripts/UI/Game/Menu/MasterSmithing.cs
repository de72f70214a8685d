/*
 * Drives a window that upgrades one chosen equipment item by a level and clears the upgrade
 * cooldown. Start reads the cooldown threshold and the remaining cooldown, then resets the panel
 * to an empty, disabled state. InitDisplay fills the equipment list one frame later. Picking an
 * item runs ShowItemTip, which stores it in the static mItem, enables the upgrade button and shows
 * price and stats. UpdateDisplay reacts to incoming data by refreshing leftTime and the selected
 * entry, while Update counts leftTime down every frame and UpdateCooldown redraws the label and
 * swaps between the upgrade and clear-cooldown buttons.
 */
using UnityEngine;
using System.Collections;

public class MasterSmithing : ForgeWnd
{
    public static int Smithy = 0;
    const int slotColumns = 2;

    /// <summary>
    /// Shared with other code through ItemSelected. It is null until ShowItemTip runs and is reset
    /// to null by every Start.
    /// </summary>
    static Item mItem;
    public static Item ItemSelected { get { return mItem; } }

    public UIImageButton btnSmithing;
    public UIImageButton btnClearCD;
    public ItemSlot slotEquip;
    public UILabel lbName;

    public UILabel lbCooldown;
    public UILabel lbVipNeed;

    public IconValue ivGold;

    public UILabel[] lbStatus;
    public UILabel[] lbBaseStatus;
    public UILabel[] lbSmithingStatus;
    public UISprite[] spUpArrows;

    /// <summary>
    /// Seconds of cooldown still remaining. It is counted down in Update and never left below zero.
    /// </summary>
    float leftTime;
    /// <summary>
    /// Cooldown the next upgrade would add for the selected item, set in ShowItemTip.
    /// </summary>
    float addTime;
    /// <summary>
    /// Threshold in seconds: while leftTime is above it, the clear-cooldown button replaces the
    /// upgrade button.
    /// </summary>
    float cdTime;

	void Awake()
	{
        WindowName.text = "强 化";
        GlobalMethod.RegistObjectMessage(btnSmithing.gameObject, gameObject, "OnBtnSmithing", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnClearCD.gameObject, gameObject, "OnBtnClearCD", UIButtonMessage.Trigger.OnClick, true);
        GuideArrow.Pause();
	}

    void Start()
    {
        CheckSmithyFunc(); 

        G_ValueRange valueRange = new G_ValueRange();
        if (!ScriptInfo.GetValueRange(1004, ref valueRange)) // tbData.json中找不到[1004]，则取默认值
        {
            valueRange.fMaxVal = 1200;
        }
        // Without the table entry the threshold is 1200 seconds.
        cdTime = valueRange.fMaxVal;

        CMD_G_CooldownData data = PlayerData.MyData.GetData<CMD_G_CooldownData>(14, (long)CD_DATATYPE.SMITHING);
        if (data.iType == (int)CD_DATATYPE.SMITHING)
        {
            // data.leftTime is measured against CalcTotalSeconds of now, so it acts as an end
            // moment on that same seconds scale. For example, an end of 5000 at a now of 4400
            // leaves 600 seconds.
            leftTime = data.leftTime - GlobalMethod.CalcTotalSeconds(System.DateTime.Now);
        }
        else
        {
            leftTime = 0;
        }

        UpdateCooldown();
        int vipGrade = VIPData.GetVipGradeByPrivilegeType(E_VIP_Define.VIP_PRIVILEGE_CLODDOWN);
        lbVipNeed.text = "VIP" + vipGrade + "免除冷却";

        // 初始化内容
        btnSmithing.collider.enabled = false;
        GlobalMethod.SetImageButtonSkin(btnSmithing, "bt_hui", "bt_hui", "bt_hui");
		lbName.text = string.Empty;
		ivGold.Init(GuideLack.ELackType.ELT_RES, ScriptInfo.VALUE_TYPE_GOLD, 0, string.Empty, null);
        for (int i = 0; i < lbStatus.Length; i++)
        {
            lbBaseStatus[i].text = string.Empty;
            lbSmithingStatus[i].text = string.Empty;
            spUpArrows[i].gameObject.SetActive(false);
        }
        mItem = null;
    }

    void Update()
    {
        // Redraws only while counting. The clamp makes the last redraw show 00:00:00, after which
        // the redrawing stops.
        if (leftTime > 0f)
        {
            leftTime -= Time.deltaTime;
            if (leftTime < 0f)
            {
                leftTime = 0;
            }

            UpdateCooldown();
        }
    }

    void UpdateCooldown()
    {
        // With this VIP privilege the countdown is ignored and the upgrade button stays shown.
        if (VIPData.GetCanStrengNoCost())
        {
            lbCooldown.text = "[0E7300]冷却：[-]    [692A00]无冷却[-]";
            btnClearCD.gameObject.SetActive(false);
            btnSmithing.gameObject.SetActive(true);
            return;
        }
        if (leftTime < 0)
            leftTime = 0f;
        long secNow = (long)leftTime;
        long secAfter = (long)(leftTime + addTime);
        // The remaining time turns red once it exceeds cdTime.
        string color1 = secNow > cdTime ? "[0E7300]冷却：[-]    [FF0000]" : "[0E7300]冷却：[-]    [692A00]";
        // For secNow = 3725: 3725/3600 = 1 hour, 125/60 = 2 minutes and 125%60 = 5 seconds, so it
        // shows 01:02:05.
        string strLeftTime = string.Format(color1 + "{0:00}:{1:00}:{2:00}[-]", secNow / 3600, secNow % 3600 / 60, (secNow % 3600) % 60);
        string color2 = secAfter > cdTime ? "[ff0000]" : "[ffffff]";
        string strAddTime = string.Empty;
        // Once the countdown drops to cdTime or below, the clear button is swapped back for the
        // upgrade button.
        if (secNow > cdTime)
        {
            strAddTime = string.Empty;
        }
        else
        {
            if (btnClearCD.gameObject.activeInHierarchy)
            {
                btnClearCD.gameObject.SetActive(false);
                btnSmithing.gameObject.SetActive(true);
            }
        }

        lbCooldown.text = strLeftTime + strAddTime;
    }

    protected override IEnumerator InitDisplay()
    {
        yield return 1;   // 等待1帧，避免GetMasterInfo()返回为空
        UpdateDisplay(null);
        InitEquipments(new int[] { 4 });
        GuideArrow.Continue();
    }

    void OnBtnSmithing()
    {
        CMD_G_MasterData master = TownMain.GetMasterInfo();
        // Reads mItem without a null check. This relies on the button's collider staying disabled
        // from Start until ShowItemTip has chosen an item.
        int price = mItem.SmithingPrice;
        if (master.iGold < price)
        {
            Toast.Show("金币不足");
        }
        else
        {
            MasterMessage.Send("SendSmithingEquip", null);
        }
    }

    void OnBtnClearCD()
    {
        CMD_G_MasterData master = TownMain.GetMasterInfo();
        G_ValueRange valueRange = new G_ValueRange();
        ScriptInfo.GetValueRange(1003, ref valueRange);
        // The cost is negative, as the -dia display shows, so adding it to the balance tests
        // affordability. For example, 30 diamonds with a cost of -50 gives -20, which opens the
        // lack-of-diamond box.
        int dia = ScriptMethod.G_CalcClearCDCost(valueRange.fMinVal, valueRange.fMaxVal, (int)leftTime);
        if ((master.iDiamond + dia) < 0)
        {
            MessageBox.ShosLackDiamond("需要[FF0000] " + -dia + " [-]钻石");
        }
        else
        {
            // On confirmation the actual request is handled by SendClearCD on the MasterMessage
            // object.
            MessageBox.Show(MessageBox.MB.CONFIRM, "消除强化冷却\0" + "需要消耗[FF0000] " + -dia + " [-]钻石", MasterMessage.Instance.gameObject, "SendClearCD", 1);
        }
    }

    public void PlayAnimation()
    {
        Toast.Success(CMD_GAME.SUB_G_SMITHING_EQUIP_SUC);
        GlobalMethod.CreateEffectAnimation(slotEquip.gameObject, "DynamicPrefabs/UIEffects/ui_4018", "4018_", true, 1.25f, "_UniqueAnimation");
    }

    public override void UpdateDisplay(object obj)
    {
        if (obj is CMD_G_CooldownData)
        {
            CMD_G_CooldownData data = (CMD_G_CooldownData)obj;
            // Remaining time is taken only for smithing cooldown data and only when the player's
            // VIP grade is below the grade that waives cooldowns. Otherwise the cooldown is
            // zeroed.
            if (data.iType == (int)CD_DATATYPE.SMITHING && VIPData.GetGrade() < VIPData.GetVipGradeByPrivilegeType(E_VIP_Define.VIP_PRIVILEGE_CLODDOWN))
            {
                leftTime = data.leftTime - GlobalMethod.CalcTotalSeconds(System.DateTime.Now);
            }
            else
            {
                leftTime = 0;
                lbCooldown.text = "[0E7300]冷却：[-]    [692A00]00:00:00[-]";
            }
        }
        // Only a null argument, as from InitDisplay, brings the upgrade button back here. Data
        // updates at or below the threshold leave the buttons as UpdateCooldown last set them.
        if (leftTime > cdTime)
        {
            btnSmithing.gameObject.SetActive(false);
            btnClearCD.gameObject.SetActive(true);
        }
        else
        {
            if (obj == null)
            {
                btnSmithing.gameObject.SetActive(true);
                btnClearCD.gameObject.SetActive(false);
            }
        }

        // After equipment data arrives, or when the pressed slot is pnChip, the pressed entry is
        // refreshed and re-shown so the stats reflect the new level.
        if (SiftSlot.goPressed != null && (obj is CMD_G_EquipData || SiftSlot.goPressed.cachedTransform == pnChip.cachedTransform))
        {
            ItemEntrySlot entry = SiftSlot.goPressed.GetComponent<ItemEntrySlot>();
            entry.UpdateInfo(entry.Obj);
            ShowItemTip(entry.Obj);
        }
    }

    public override void ShowItemTip(object obj)
    {
        if (obj is Item)
        {
            // The first selection unlocks the upgrade button, which Start left greyed out and
            // without a collider.
            if (btnSmithing.collider.enabled == false)
            {
                btnSmithing.collider.enabled = true;
                GlobalMethod.SetImageButtonSkin(btnSmithing, "bt_lv", "bt_lv", "bt_cheng");
            }

            mItem = obj as Item;

            G_ItemBase itemBase = mItem.Base;
            CMD_G_EquipData equipData = Item.GetEquipData(ItemSelected.Data.key);
            G_Equipment eq = mItem.Equip;

            slotEquip.AddObj(mItem.Data, null);
            CMD_G_MasterData master = TownMain.GetMasterInfo();
            int price = mItem.SmithingPrice;
			ivGold.Init(price, string.Empty);
            // A shortfall only greys the skin and reddens the price. The collider stays enabled,
            // so OnBtnSmithing repeats the gold check and shows a toast.
            if (master.iGold < price)
            {
				ivGold.lbValue.color = Color.red;
                GlobalMethod.SetImageButtonSkin(btnSmithing, "bt_hui", "bt_hui", "bt_hui");
            }
            else
            {
				ivGold.lbValue.color = NGUIMath.HexToColor(0x692A00FFu);
                GlobalMethod.SetImageButtonSkin(btnSmithing, "bt_lv", "bt_lv", "bt_cheng");
            }

            // 名称、品级、强化等级
            Item.InitName(lbName, ref itemBase, equipData.iLevel);

            // Stops at the shorter of the status list and the label arrays, so extra stats are not
            // shown. An unknown iSID is logged but its values are still written.
            for (int i = 0; i < eq.Status.Length; i++)
            {
                if (i >= lbStatus.Length) break;
                string name = null;
                if (GWord.dictAttrType.TryGetValue(eq.Status[i].iSID, out name))
                {
                    if (string.IsNullOrEmpty(name)) 
                        lbStatus[i].transform.parent.gameObject.SetActive(false);
                    else
                    {
                        lbStatus[i].transform.parent.gameObject.SetActive(true);
                        lbStatus[i].text = name + "：";
                    }
                }
                else
                {
                    Debug.LogError("Wrong Status: " + eq.Status[i].iSID);
                }
                // With fValue 100, fIncValue 12 and level 3: base = 136 and next = 148, so it
                // shows "136" and "+12". The gain is taken after truncating both values to
                // integers.
                float baseValue = eq.Status[i].fValue + eq.Status[i].fIncValue * equipData.iLevel;
                float smithingValue = baseValue + eq.Status[i].fIncValue;
                lbBaseStatus[i].text = baseValue.ToString("0");
                lbSmithingStatus[i].text = "+" + ((int)smithingValue - (int)baseValue);
                spUpArrows[i].gameObject.SetActive(true);
            }

            // Recomputed from the item's current level before the cooldown label is redrawn.
            addTime = ScriptMethod.G_CalcSmithingCooldown(equipData.iLevel);
            UpdateCooldown();
        }
	}
}
