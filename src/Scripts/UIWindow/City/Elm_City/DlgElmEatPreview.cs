/*
 * Previews feeding a selection of Elm items into one source Elm item. It shows the item count, the
 * resource cost, the experience gained, the predicted level, and the attributes before and after,
 * then sends the eat command on confirmation. Create packs its arguments into Params for the
 * loader, and Ready unpacks them into Init. EatSt holds either a partial or a full eat command,
 * and SendEatElm and OnButtonCancel branch on its runtime type.
 */
using UnityEngine;
using System;

public class DlgElmEatPreview : BaseDlg
{
    public UILabel lbName;
    public UILabel lbCount;
    public UILabel lbLevel;
    public UILabel lbAttrName;
    public UILabel lbAttrCurr;
    public UILabel lbAttrNext;
    public UILabel lbAddExp;
    public UILabel lbCost;
    public UISprite spIcon;
    public UIImageButton btnConfirm;
    public UIImageButton btnCancel;
    public UISlider barExp;
    private CMD_G_EatSomeElm eatInfo;
    /// <summary>
    /// Boxed command struct; only CMD_G_EatSomeElm and CMD_G_EatAllElm are acted on, and any other
    /// type sends nothing.
    /// </summary>
    private ValueType EatSt;
    /// <summary>
    /// Highest-quality consumed item with base experience, found in Init; its quality decides
    /// whether OnButtonConfirm asks for confirmation.
    /// </summary>
    private G_ItemBase itMax = new G_ItemBase();

    private class Params
    {
        public CMD_G_EatSomeElm stEat;
        public ValueType eatSt;
    }

    void Ready(object param)
    {
        Params p = param as Params;
        Init(ref p.stEat, ref p.eatSt);
    }

    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnConfirm.gameObject, gameObject, "OnButtonConfirm", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnCancel.gameObject, gameObject, "OnButtonCancel", UIButtonMessage.Trigger.OnClick);

    }

    void Update()
    {
    }

    void SendEatElm()
    {
        if (EatSt is CMD_G_EatSomeElm)
        {
            ElmPowerEventSender.Sender.SendEatSomeElement((CMD_G_EatSomeElm)EatSt);
            (MasterWnd.Wnd as ElmWndPower).EnterEatMode(null);
        }
        else if (EatSt is CMD_G_EatAllElm)
        {
            ElmPowerEventSender.Sender.SendEatAllElement((CMD_G_EatAllElm)EatSt);
        }
        Destroy(gameObject);
        ElmSlot.UnFocus();
    }

    void OnButtonConfirm()
    {
        // A quality above 1 among consumed items opens a Yes/No box whose answers call SendEatElm
        // or OnButtonCancel on this object; otherwise the command is sent at once.
        if (itMax.iQuality > 1)
        {
            MessageBox.Show(MessageBox.MB.YN, string.Format("吞噬纹章\0您当前吞噬的纹章中包括{0}，是否确认吞噬？", Item.ColorName(ref itMax)), gameObject, "SendEatElm", null, gameObject, "OnButtonCancel", null);
        }
        else
        {
            SendEatElm();
        }
    }

    void OnButtonCancel()
    {
        // Only the partial eat returns the master window to eat mode, the same as in SendEatElm.
        if (EatSt is CMD_G_EatSomeElm)
        {
            (MasterWnd.Wnd as ElmWndPower).EnterEatMode(null);
        }
        OnClose();
        ElmSlot.UnFocus();
    }


    private void Init(ref CMD_G_EatSomeElm stEat, ref ValueType eatSt)
    {
        this.eatInfo = stEat;
        this.EatSt = eatSt;
        CMD_G_ItemData data = PlayerData.MyData.GetData<CMD_G_ItemData>(PlayerData.ELM, eatInfo.iIdxSrc);
        CMD_G_ElmAttr attrs = PlayerData.MyData.GetData<CMD_G_ElmAttr>(PlayerData.ELMATTR, data.key);
        G_ItemBase itBase = Item.GetBase(data.iID);
        G_ElmMarrow elmMarrow = ElmPowerStructs.GetElmMarrow(data.iID);
        G_ElmUpgrade currUpgrade = ElmPowerStructs.GetElmUpgrade(elmMarrow.iRule, attrs.iLevel);
        G_ElmUpgrade nextUpgrade = ElmPowerStructs.GetElmUpgrade(elmMarrow.iRule, attrs.iLevel + 1);
        Item.InitName(lbName, ref itBase, attrs.iLevel);
        // Upgrade thresholds are cumulative, so progress within the current level is total
        // experience minus the current level's threshold. Threshold 100, next 250 and iExp 160
        // give 60/150 and a bar at 0.4; with no next level, expMax is not positive and the bar is
        // shown full.
        int exp = attrs.iExp - currUpgrade.iUpgradeExp;
        int expMax = nextUpgrade.iUpgradeExp - currUpgrade.iUpgradeExp;
        if (expMax > 0)
        {
            barExp.sliderValue = (float)exp / expMax;
            barExp.GetComponentInChildren<UILabel>().text = string.Format("{0}/{1}", exp, expMax);
        }
        else
        {
            barExp.sliderValue = 1;
            barExp.GetComponentInChildren<UILabel>().text = string.Format("{0}/{1}", exp, '-');
        }

        // Counts every stacked unit in the selection, for the cost.
        int eatNum = 0;
        foreach (int key in eatInfo.arrayDst)
        {
            CMD_G_ItemData preEat = PlayerData.MyData.GetData<CMD_G_ItemData>(PlayerData.ELM, key);
            eatNum += preEat.iCount;
        }
        CMD_G_MasterData stMaster = PlayerData.MyData.GetData<CMD_G_MasterData>();
        int nYuanbao = TownMain.GetDataByType(ref stMaster, currUpgrade.iCostResID);

        // The per-item cost is a signed delta added to the held amount, and red marks a result
        // below zero: a delta of -10, 3 items and 20 held gives -10, so the cost shows 30 in red.
        string color = nYuanbao + currUpgrade.iCostResCnt * eatNum < 0 ? "[FF0000]" : "[FFFFFF]";
        lbCount.text = string.Format("已选择吞噬数量：{0}", eatNum);
        lbCost.text = string.Format("吞噬消耗：      {0}{1}[-]", color, -currUpgrade.iCostResCnt * eatNum);
        spIcon.spriteName = CRes.dictIconName[currUpgrade.iCostResID];
        int exp2Add = 0;
        int emXuanhun = 0;
        foreach (int key in eatInfo.arrayDst)
        {
            // A zero key is treated as an empty entry.
            if (0 == key)
            {
                continue;
            }
            CMD_G_ItemData preEat = PlayerData.MyData.GetData<CMD_G_ItemData>(PlayerData.ELM, key);
            G_ItemBase itPre = Item.GetBase(preEat.iID);
            // Type 9 items give their base experience plus all the experience they had gathered.
            // Type 10 items give base experience per stacked unit, and those with zero base
            // experience are counted so that each grants a whole level instead.
            if (9 == itPre.iTID)
            {
                G_ElmMarrow marrowPre = ElmPowerStructs.GetElmMarrow(preEat.iID);
                CMD_G_ElmAttr attrPre = PlayerData.MyData.GetData<CMD_G_ElmAttr>(PlayerData.ELMATTR, preEat.key);
                exp2Add += marrowPre.iBaseExp + attrPre.iExp;
                if (0 < marrowPre.iBaseExp && itPre.iQuality > itMax.iQuality)
                {
                    itMax = itPre;
                }
            }
            else if (10 == itPre.iTID)
            {
                G_ElmRubble rbPre = ElmPowerStructs.GetElmRubble(preEat.iID);
                if (0 != rbPre.iBaseExp)
                {
                    exp2Add += rbPre.iBaseExp * preEat.iCount;
                }
                else
                {
                    emXuanhun++;
                }
            }
        }
        // Predicts the level by climbing while the next level exists and its threshold is within
        // the new total: 700 experience against next thresholds of 400 and 800 stops one level up.
        int lvNow = attrs.iLevel;
        int expNow = attrs.iExp + exp2Add;
        while (0 != ElmPowerStructs.G_GetElmUpgrade(elmMarrow.iRule, lvNow + 1, ref nextUpgrade))
        {
            if (nextUpgrade.iUpgradeExp > expNow)
            {
                break;
            }
            else
            {
                ++lvNow;
            }
        }
        G_ElmUpgrade prevUpgrade = new G_ElmUpgrade();
        G_ElmUpgrade nxtUpgrade = new G_ElmUpgrade();
        ElmPowerStructs.G_GetElmUpgrade(elmMarrow.iRule, lvNow, ref prevUpgrade);
        // Each zero-experience item adds one full level: starting from the predicted level, the
        // gap between consecutive thresholds is added to the shown gain.
        for (int i = 0; i < emXuanhun; ++i)
        {
            ElmPowerStructs.G_GetElmUpgrade(elmMarrow.iRule, ++lvNow, ref nxtUpgrade);
            exp2Add += (int)(nxtUpgrade.iUpgradeExp - prevUpgrade.iUpgradeExp);
            prevUpgrade = nxtUpgrade;
        }
        lbAddExp.text = "+" + exp2Add;

#pragma warning disable 618
        lbLevel.text = string.Format("[FFEEAC]lv{0}[-]                    [00FF00]lv{1}[-]", attrs.iLevel, lvNow);
#pragma warning restore

        string strAttr = string.Empty;
        string strAttrCurr = string.Empty;
        string strAttrNext = string.Empty;

        for (int i = 0; i < elmMarrow.elmAttr.Length; ++i)
        {
            if (0 == elmMarrow.elmAttr[i].iAID)
            {
                continue;
            }
            // The base attribute is interpolated between the item's min and max by the stored
            // fraction (min 10, max 20 and 0.3 give 13), then scaled for the current and predicted
            // levels. Entries with iAID 0 are empty and skipped.
            float attrInit = elmMarrow.elmAttr[i].fMin + (elmMarrow.elmAttr[i].fMax - elmMarrow.elmAttr[i].fMin) * attrs.attrs[i];
            strAttr += GWord.dictAttrType[elmMarrow.elmAttr[i].iAID] + "\n";
            strAttrCurr += EquipmentTip.AttrFormat(elmMarrow.elmAttr[i].iAID, ElmPowerStructs.G_CalcElmAttr(attrs.iLevel, attrInit), true) + "\n";
            strAttrNext += EquipmentTip.AttrFormat(elmMarrow.elmAttr[i].iAID, ElmPowerStructs.G_CalcElmAttr(lvNow, attrInit), true) + "\n";
        }
        lbAttrName.text = strAttr.TrimEnd(new char[] { '\n' });
        lbAttrCurr.text = strAttrCurr.TrimEnd(new char[] { '\n' });
        lbAttrNext.text = strAttrNext.TrimEnd(new char[] { '\n' });
        // Shows the source item's slot in the corner with its collider off, so it cannot be
        // clicked.
        Slot<Item, CMD_G_ItemData>.Create<ElmSlot>(gameObject, data, "DynamicPrefabs/UIUnit/ElmSlot",
            delegate (MSlot slot)
            {
                slot.cachedTransform.localPosition = new Vector3(115, 105, 0);
                slot.collider.enabled = false;
            });
    }

    public static void Create(GameObject parent, ref CMD_G_EatSomeElm _stEat, ValueType _eatSt)
    {
        Params param = new Params()
        {
            stEat = _stEat,
            eatSt = _eatSt
        };
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/DlgElmEatPreview", param);
    }
}
