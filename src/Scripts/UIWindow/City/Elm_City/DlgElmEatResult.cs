/*
 * Shows the outcome of an Elm eat: the crit count, the level before and after, the attributes at
 * both levels, and a tip line for specific result codes. Init draws the bar at the pre-eat
 * experience and records the target. Update then animates the bar and the gained-experience label
 * from prevExp up to totalExp, recomputing the level each frame. Destroying the dialog unfocuses
 * the Elm slot.
 */
using UnityEngine;
using System;

public class DlgElmEatResult : BaseDlg
{
    public Number numCrit;
    public UILabel lbExtraTip;
    public UILabel lbName;
    public UILabel lbLevel;
    public UILabel lbAttrName;
    public UILabel lbAttrCurr;
    public UILabel lbAttrNext;
    public UILabel lbAddExp;
    public UISlider barExp;
    public GameObject goBlocker;     //背景遮挡, 点击关闭

    /// <summary>
    /// totalExp is the item's cumulative experience after the eat, prevExp is the value before it,
    /// addedExp is how far the animation has got, and rule selects the upgrade table.
    /// </summary>
    private int totalExp = 0;
    private int prevExp = 0;
    private int addedExp = 0;
    private int rule = 0;

    private class Params
    {
        public uint key;
        public int preLv;
        public int preExp;
        public int nCrit;
        public ENUM_UseItemFail enRet;
    }

    void Ready(object param)
    {
        Params p = param as Params;
        Init(p.key, p.preLv, p.preExp, p.nCrit, p.enRet);
    }

    void Start()
    {
        GlobalMethod.RegistObjectMessage(goBlocker, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick);
    }

    void Update()
    {
        if (prevExp + addedExp < totalExp)
        {
            // The step is one fiftieth of the gain and at least 1, so larger gains fill in about
            // 50 frames: going from 100 to 600 steps by 10, while a gain of 30 moves 1 per frame.
            float flt = (float)(totalExp - prevExp) / 25 / 2;
            if (flt < 1)
            {
                flt = 1;
            }
            addedExp += (int)flt;
            int showExp = addedExp + prevExp;
            if (showExp > totalExp)
            {
                showExp = totalExp;
            }
            // The level is rebuilt from level 1 for the shown value each frame; once a level has
            // no next threshold, the shown value jumps to the total.
            int lvNow = 1;
            int t = 0;
            while (true)
            {
                G_ElmUpgrade tgUpgrade = ElmPowerStructs.GetElmUpgrade(rule, lvNow + 1);
                if (0 == tgUpgrade.iUpgradeExp)
                {
                    showExp = totalExp;
                    break;
                }
                if (showExp >= tgUpgrade.iUpgradeExp)
                {
                    ++lvNow;
                }
                else
                {
                    break;
                }
                ++t;
            }
            G_ElmUpgrade currUpgrade = ElmPowerStructs.GetElmUpgrade(rule, lvNow);
            G_ElmUpgrade nextUpgrade = ElmPowerStructs.GetElmUpgrade(rule, lvNow + 1);
            int exp = showExp - currUpgrade.iUpgradeExp;
            int expMax = nextUpgrade.iUpgradeExp - currUpgrade.iUpgradeExp;
            // At the top level expMax is not positive, so the bar is full and the label shows /0.
            if (expMax > 0)
            {
                barExp.sliderValue = (float)exp / expMax;
                barExp.GetComponentInChildren<UILabel>().text = string.Format("{0}/{1}", exp, expMax);
            }
            else
            {
                barExp.sliderValue = 1;
                barExp.GetComponentInChildren<UILabel>().text = string.Format("{0}/{1}", exp, 0);
            }
            lbAddExp.text = "+" + (showExp - prevExp);
        }
    }

    private void OnDestroy()
    {
        ElmSlot.UnFocus();
    }

    private void Init(uint key, int preLv, int preExp, int nCrit, ENUM_UseItemFail enRet)
    {
        XMap<long, ValueType> itemData = PlayerData.MyData.GetDict(PlayerData.ELM);
        CMD_G_ItemData stItem = new CMD_G_ItemData();
        // Linear search by key over the stored Elm items; with no match, stItem keeps its default
        // value.
        foreach (CMD_G_ItemData item in itemData.Values)
        {
            if (item.key == key)
            {
                stItem = item;
                break;
            }
        }
        CMD_G_ElmAttr attrs = PlayerData.MyData.GetData<CMD_G_ElmAttr>(PlayerData.ELMATTR, stItem.key);
        G_ItemBase itBase = Item.GetBase(stItem.iID);
        Item.InitName(lbName, ref itBase, attrs.iLevel);
        // Without a crit, the number's parent object is hidden rather than the number alone.
        if (nCrit > 0)
        {
            numCrit.SetValue(string.Format("x{0}", nCrit));
        }
        else
        {
            numCrit.transform.parent.gameObject.SetActive(false);
        }
        G_ElmMarrow elmMarrow = ElmPowerStructs.GetElmMarrow(stItem.iID);
        G_ElmUpgrade currUpgrade = ElmPowerStructs.GetElmUpgrade(elmMarrow.iRule, preLv);

#pragma warning disable 618
        lbLevel.text = string.Format("[FFEEAC]lv{0}[-]                    [00FF00]lv{1}[-]", preLv, attrs.iLevel);
#pragma warning restore

        G_ElmUpgrade nextUpgrade = ElmPowerStructs.GetElmUpgrade(elmMarrow.iRule, preLv + 1);
        // The bar starts at the pre-eat state, with preExp measured against the thresholds of
        // preLv.
        int exp = preExp - currUpgrade.iUpgradeExp;
        int expMax = nextUpgrade.iUpgradeExp - currUpgrade.iUpgradeExp;
        barExp.sliderValue = (expMax > 0) ? (float)exp / expMax : 1;
        barExp.GetComponentInChildren<UILabel>().text = string.Format("{0}/{1}", exp, expMax);
        lbAddExp.text = "+0";

        rule = elmMarrow.iRule;
        totalExp = attrs.iExp;
        prevExp = preExp;
        addedExp = 0;
        string strAttr = string.Empty;
        string strAttrCurr = string.Empty;
        string strAttrNext = string.Empty;

        // The loop runs over the stored attribute fractions while indexing elmMarrow.elmAttr, so
        // elmAttr needs at least as many entries; values are shown at preLv and at the current
        // level.
        for (int i = 0; i < attrs.attrs.Length; ++i)
        {
            if (0 == elmMarrow.elmAttr[i].iAID)
            {
                continue;
            }
            float attrInit = elmMarrow.elmAttr[i].fMin + (elmMarrow.elmAttr[i].fMax - elmMarrow.elmAttr[i].fMin) * attrs.attrs[i];
            strAttr += GWord.dictAttrType[elmMarrow.elmAttr[i].iAID] + "\n";
            strAttrCurr += EquipmentTip.AttrFormat(elmMarrow.elmAttr[i].iAID, ElmPowerStructs.G_CalcElmAttr(preLv, attrInit), true) + "\n";
            strAttrNext += EquipmentTip.AttrFormat(elmMarrow.elmAttr[i].iAID, ElmPowerStructs.G_CalcElmAttr(attrs.iLevel, attrInit), true) + "\n";
        }
        lbAttrName.text = strAttr.TrimEnd(new char[] { '\n' });
        lbAttrCurr.text = strAttrCurr.TrimEnd(new char[] { '\n' });
        lbAttrNext.text = strAttrNext.TrimEnd(new char[] { '\n' });
        // Only the level-cap and lack-of-cost codes show a tip; any other code leaves the line
        // blank.
        switch (enRet)
        {
            default:
                lbExtraTip.text = string.Empty;
                break;

            case ENUM_UseItemFail.EUI_ELM_LEVEL_MAX:
                lbExtraTip.text = "等级到达上限，无法吞噬";
                break;

            case ENUM_UseItemFail.EUI_ELM_LACK_OF_COST:
                lbExtraTip.text = "消耗资源不足，无法吞噬";
                break;
        }

        Slot<Item, CMD_G_ItemData>.Create<ElmSlot>(gameObject, stItem, "DynamicPrefabs/UIUnit/ElmSlot",
            delegate (MSlot slot)
            {
                slot.cachedTransform.localPosition = new Vector3(120, 80, 0);
                slot.collider.enabled = false;
            });
    }

    public static void Create(GameObject parent, uint _key, int _preLv, int _preExp, int _nCrit, ENUM_UseItemFail _enRet)
    {
        // A null parent creates nothing.
        if (parent != null)
        {
            Params param = new Params()
            {
                key = _key,
                preLv = _preLv,
                preExp = _preExp,
                nCrit = _nCrit,
                enRet = _enRet
            };
            AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/DlgElmEatResult", param);
        }
    }
}
