/*
 * Fills an item tooltip for two kinds of item, choosing the branch by the item's iTID. Items with
 * iTID 9 get their name, attribute lines, experience bar and fighting power from an
 * ElmPowerStructs marrow record plus the per-item CMD_G_ElmAttr. Every other item gets a short
 * panel built from a rubble record, and most of its sections are hidden. Init picks the attribute
 * data and calls InitInfo. InitInfo must write lbPrice before it calls AdjustButtons, because
 * AdjustButtons parses that text to decide whether the item can be sold.
 */
using UnityEngine;
using System.Text;

public class ElmTip : ItemTip
{
	public UILabel lbBase;
	public UILabel lbCurr;
	public UILabel lbCritExp;
	public UISlider barCurrExp;
	public Number numLv;
	public Number numPower;

	void Ready(object param)
	{
		Init(param as Item);
	}

	/// <summary>
	/// Builds the whole tooltip for one item and finishes by choosing button states and laying out
	/// the panel. The per-item attrs array holds fractions from 0 to 1, each placing a value
	/// between a marrow attribute's fMin and fMax.
	/// </summary>
	void InitInfo(ref G_ItemBase itBase, ref CMD_G_ElmAttr elmAttr)
	{
		CMD_G_ItemData itemData = new CMD_G_ItemData();
		itemData.iID = itBase.iID;
		slotItem.AddObj(itemData);

		// Only iTID 9 items have a marrow record with attribute ranges and upgrade rules. The else
		// branch treats the item as rubble.
		if (itBase.iTID == 9)
		{
            Item.InitName(lbName, ref itBase, elmAttr.iLevel);

			G_ElmMarrow marrow = ElmPowerStructs.GetElmMarrow(itBase.iID);

			G_ValueRange valueRange = new G_ValueRange();
			ScriptInfo.GetValueRange(3200, ref valueRange);

			// A negative iBaseExp marks a marrow that cannot be consumed, so the crit-experience
			// line is cleared. Further down, the same test shows the "cannot be devoured" text in
			// place of the experience value.
			if (marrow.iBaseExp >= 0)
			{
				lbCritExp.text = string.Format("同类型吞噬[00FF00]{0}%[-]概率\n(额外+{1}点经验)", marrow.fExtraExpRate * 100, (int)valueRange.fMaxVal);
			}
			else
			{
				lbCritExp.text = string.Empty;
			}

			StringBuilder stb = new StringBuilder("[FFC001]基础属性[-]\n");
			for (int i = 0; i < elmAttr.attrs.Length; ++i)
			{
				int iAID = marrow.elmAttr[i].iAID;
				float fMin = marrow.elmAttr[i].fMin;
				float fMax = marrow.elmAttr[i].fMax;
				// Interpolates the stored fraction. For example, fMin 10, fMax 20 and attrs[i]
				// 0.25 give 10 + 10 × 0.25 = 12.5.
				float fValue = fMin + (fMax - fMin) * elmAttr.attrs[i];

				// The base block always shows values scaled at level 1. The current block further
				// down scales by the item's real level.
				int iLevel = 1;

				if (iAID != 0)
				{
					string attrName;
					// When the range is empty (width at most 1e-6), the fraction is meaningless,
					// so 1 is passed. That makes ColorElm pick the top color.
					float fRange = fMax - fMin > 1e-6 ? elmAttr.attrs[i] : 1;
					if (GWord.dictAttrType.TryGetValue((int)iAID, out attrName))
					{
						stb.Append(attrName).AppendFormat(" [{0}]+", EquipmentTip.ColorElm(fRange));
					}

					// Formats to two decimals and strips trailing zeros, then strips a dangling
					// dot. So 12.50 becomes "12.5", and 3.00 becomes "3." and then "3".
					string strValue = EquipmentTip.AttrValue(iAID, ElmPowerStructs.G_CalcElmAttr(iLevel, fValue), true).ToString("0.00").TrimEnd('0');
					strValue = strValue.TrimEnd('.') + EquipmentTip.AttrSuffix(iAID, true);
					stb.AppendFormat("{0} [-]({1}~{2})", strValue, EquipmentTip.AttrFormat(iAID, ElmPowerStructs.G_CalcElmAttr(iLevel, fMin), true), EquipmentTip.AttrFormat(iAID, ElmPowerStructs.G_CalcElmAttr(iLevel, fMax), true)).Append('\n');
				}
			}
			// Each attribute line ends with a newline, so the last one is trimmed before the text
			// is assigned.
			lbBase.text = stb.ToString().TrimEnd('\n');

			if (elmAttr.iLevel > 0)
			{
				G_ElmUpgrade upgCurrent = ElmPowerStructs.GetElmUpgrade(marrow.iRule, elmAttr.iLevel);

				// Clears the builder and reuses it for the current-level block in lbCurr.
				stb.Remove(0, stb.Length);
				for (int i = 0; i < marrow.elmAttr.Length; ++i)
				{
					if (marrow.elmAttr[i].iAID != 0)
					{
						string attrName;
						if (GWord.dictAttrType.TryGetValue(marrow.elmAttr[i].iAID, out attrName))
						{
							float fDelta = marrow.elmAttr[i].fMax - marrow.elmAttr[i].fMin;
							float fRange = fDelta > 1e-6 ? elmAttr.attrs[i] : 1;
							stb.AppendFormat("当前{0} [{1}]+", attrName, EquipmentTip.ColorElm(fRange));

							float fMin = marrow.elmAttr[i].fMin;
							float fValue = fMin + fDelta * elmAttr.attrs[i];
							stb.Append(EquipmentTip.AttrFormat(marrow.elmAttr[i].iAID, ElmPowerStructs.G_CalcElmAttr(elmAttr.iLevel, fValue), true)).Append("[-]\n");
						}
					}
				}
				if (marrow.iBaseExp >= 0)
				{
					stb.AppendFormat("吞噬经验值 [FFFF00]{0}[-]", marrow.iBaseExp);
				}
				else
				{
					stb.Append("无法被吞噬");
				}
				if (itBase.iEquipSkill != 0)
				{
					int iSID = 0;
					ScriptInfo.G_GetEquipSkill(itBase.iEquipSkill, elmAttr.iLevel, ref iSID);
					G_SkillMain skillMain = new G_SkillMain();
					ScriptInfo.GetSkillMain(iSID, ref skillMain);
					stb.AppendFormat("\n[FFC001]被动技能【{0}】[-]\n", Converter.Bytes2String(skillMain.szName)).Append(Converter.Bytes2String(skillMain.szDesc));
				}
				lbCurr.text = stb.ToString();


				G_ElmUpgrade upgNext = ElmPowerStructs.GetElmUpgrade(marrow.iRule, elmAttr.iLevel + 1);

				// Experience is shown relative to the current level's threshold. For example,
				// thresholds of 100 and 250 with iExp 160 give 60/150 and a slider value of 0.4.
				int iDoneExp = elmAttr.iExp - upgCurrent.iUpgradeExp;
				int iWantExp = upgNext.iUpgradeExp - upgCurrent.iUpgradeExp;

				// A non-positive gap, such as identical thresholds, would divide by zero. In that
				// case the bar is shown full with "0/0".
				if (iWantExp > 0)
				{
					barCurrExp.sliderValue = (float)iDoneExp / (float)iWantExp;
					barCurrExp.GetComponentInChildren<UILabel>().text = string.Format("{0}/{1}", iDoneExp, iWantExp);
				}
				else
				{
					barCurrExp.sliderValue = 1f;
					barCurrExp.GetComponentInChildren<UILabel>().text = "0/0";
				}

				G_BattleFlag bFlag = new G_BattleFlag();
				numLv.SetValue("l" + upgNext.iLevel);
				numPower.SetValue(MasterData.CalcElmMarrowFightingPower(ref marrow, ref elmAttr, ref bFlag).ToString());
			}
			else
			{
				// A level-0 item hides the current-stats panel, the experience bar and the power
				// panel.
				lbCurr.cachedTransform.parent.gameObject.SetActive(false);
				barCurrExp.gameObject.SetActive(false);
				numPower.transform.parent.gameObject.SetActive(false);
			}
		}
		else
		{
            lbName.text = string.Format("{0}{1}", GlobalMethod.getIDStr(itBase.iID), Item.ColorName(ref itBase, int.MaxValue));

			G_ElmRubble rubble = ElmPowerStructs.GetElmRubble(itBase.iID);

			// A positive rubble iBaseExp is shown as experience. Otherwise the text says it raises
			// the crest level by one directly.
			if (rubble.iBaseExp > 0)
			{
				lbCurr.text = string.Format("吞噬经验值 [FFFF00]{0}[-]", rubble.iBaseExp);
			}
			else
			{
				lbCurr.text = "把纹章等级直接提升1级";
			}

			lbCritExp.gameObject.SetActive(false);
			barCurrExp.gameObject.SetActive(false);
			// Hides the layout segments at indexes 1, 2, 4, 5 and 6, which this kind of item does
			// not use.
			goSegments[1].SetActive(false);
			goSegments[2].SetActive(false);
			goSegments[4].SetActive(false);
			goSegments[5].SetActive(false);
            goSegments[6].SetActive(false);
		}

		lbDesc.text = Item.ColorDesc(Converter.RealTrim(ref itBase.szDesc));
        lbPrice.text = strPrePrice + itBase.iSellPrice;

		// Both calls rely on lbPrice already holding strPrePrice followed by the number.
		AdjustButtons();
		AdjustLayout();
	}

	public override void Init(Item obj)
	{
		base.Init(obj);

		G_ItemBase itBase = obj.Base;
		// ExtraData, when set, is used as the elm attribute record. Otherwise the record is looked
		// up through the item's Data.key.
		CMD_G_ElmAttr itBaseAttr = mObj.ExtraData != null ? (CMD_G_ElmAttr)mObj.ExtraData : Item.GetElmAttrData(mObj.Data.key);
		// A key of 0 gets a two-element zero array, so the attribute loop in InitInfo has entries
		// to read.
		if (itBaseAttr.key == 0)
		{
			itBaseAttr.attrs = new float[2] { 0, 0 };
		}
		InitInfo(ref itBase, ref itBaseAttr);
	}

    public override void InitByID(int itemID)
    {
    }

    /// <summary>
    /// Wires the use, sell and exit buttons, then adjusts them for the open window. Inside the elm
    /// power window, locked slots offer unlocking and other items offer devouring. In a shop, the
    /// buttons become a buy button. Anywhere else, use and sell are hidden.
    /// </summary>
    protected override void AdjustButtons()
	{
		GlobalMethod.RegistObjectMessage(this.btnUse.gameObject, this.gameObject, "OnButtonUse", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(this.btnSell.gameObject, this.gameObject, "OnButtonSell", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(this.btnExit.gameObject, this.gameObject, "OnButtonExit", UIButtonMessage.Trigger.OnClick, true);

        ElmWndPower wnd = MasterWnd.Wnd as ElmWndPower;
        if (wnd)
        {
            ItemSlot slot = mObj.cachedTransform.parent.GetComponent<ItemSlot>();
            ElmSlot esSlot = slot as ElmSlot;
            // When the tip's parent slot is not an ElmSlot, the matching ElmSlot is found through
            // the window by the slot item's iIndex.
            if (!esSlot)
            {
                esSlot = wnd.GetSlotByIndex(slot.Obj.Data.iIndex);
            }
            if (esSlot && esSlot.isLock)
            {
                this.btnUse.GetComponentInChildren<UILabel>().text = "解 锁";
                this.btnSell.gameObject.SetActive(false);

                // Registers the use button again, this time targeting the slot's UnLockElm
                // handler.
                GlobalMethod.RegistObjectMessage(this.btnUse.gameObject, esSlot.gameObject, "UnLockElm", UIButtonMessage.Trigger.OnClick, true);
            }
            else
            {
                if (mObj.Base.iTID == 10)
                {
                    btnUse.gameObject.SetActive(false);
                }
                else
                {
                    this.btnUse.GetComponentInChildren<UILabel>().text = "吞 噬";
                    // Items whose iIndex is above 65536 get no sell button.
                    if (mObj.Data.iIndex > 65536)
                    {
                        this.btnSell.gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (MasterWnd.Wnd is ShopWnd)
            {
                this.btnUse.GetComponentInChildren<UILabel>().text = "购 买";
                this.btnSell.gameObject.SetActive(false);

                ShopSlot slot = mObj.transform.parent.GetComponent<ShopSlot>();
                this.spMoney.atlas = slot.icoMoney.atlas;
                this.spMoney.spriteName = slot.icoMoney.spriteName;
                this.lbPrice.color = slot.lbPrice.color;
                this.lbPrice.text = string.Format("[FFEEAC]价格：    [-]{0}", slot.lbPrice.text);

                if (!slot.bBuyable)
                {
                    GlobalMethod.SetImageButtonSkin(this.btnUse, "bt_hui", "bt_hui", "bt_hui");
                }
                else
                {
                    GlobalMethod.SetImageButtonSkin(this.btnUse, "bt_lv", "bt_lv", "bt_cheng");
                }
                // Returns early because lbPrice now starts with the shop's own prefix rather than
                // strPrePrice. The parse below would misread it.
                return;
            }
            else
            {
                this.btnSell.gameObject.SetActive(false);
                this.btnUse.gameObject.SetActive(false);
            }
        }

		// Strips strPrePrice and the color symbols, then parses what remains. int.Parse throws if
		// the rest is not an integer, and a negative price turns the price area into "cannot be
		// sold".
		string strPrice = this.lbPrice.text.Substring(strPrePrice.Length);
		strPrice = NGUITools.StripSymbols(strPrice);
		int iPrice = int.Parse(strPrice);
		if (iPrice < 0)
		{
			this.btnSell.gameObject.SetActive(false);
			this.spMoney.gameObject.SetActive(false);
			lbPrice.text = "无法出售";
		}
	}

	public static void Show(GameObject parent, Item it, AssetBundleLoader.DelegateAdded onCreated = null)
	{
		// Loads the ElmTip prefab under parent and hands the item to the loader as its parameter.
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIToolTip/ElmTip", it, onCreated);
	}
}
