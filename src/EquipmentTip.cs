/*
 * Fills equipment tooltips and provides static helpers that turn battle attribute ids and values
 * into colored text. The tooltip prefab has a "Left" panel and a "Right" panel, both holding an
 * EquipmentTip. One Show overload fills Left with the equipped item and Right with the compared
 * item. The other fills only Right from a bare item id. Init, InitBySlot and InitByID each gather
 * an item base and equip data, and most of the display work goes through InitInfo or the
 * AttrFormat family. ElmTip also uses AttrValue, AttrSuffix, AttrFormat and ColorElm.
 */
using System;
using System.Text;
using UnityEngine;

public class EquipmentTip : ItemTip
{
    public UISprite[] spEmbedHole;
    public UISprite[] spEmbedPoint;
    public UILabel[] lbEmbedAttr;
    public UILabel lbForge;
    public UILabel lbExtern;
    public Number numPower;
    #region Logic
    class Params
    {
        public int slot;
        public Item item;
        public Params(int index, Item it)
        {
            this.slot = index;
            this.item = it;
        }
    }

    /// <summary>
    /// Renames the prefab root, which is the parent of both panels, to "ItemTip".
    /// </summary>
    void Awake()
    {
        transform.parent.name = "ItemTip";
    }

    void Update()
    {
    }

    /// <summary>
    /// Destroys the parent, so one exit removes both panels together.
    /// </summary>
    void OnButtonExit()
    {
        Destroy(transform.parent.gameObject);
    }

    void OnDestroy()
    {
        Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// Renders one equipped item: name, price by level, type, description, status lines with level
    /// bonuses, gem holes, forge lines and fighting power. It then adjusts buttons and layout.
    /// </summary>
    void InitInfo(ref G_ItemBase itBase, ref CMD_G_EquipData eqData)
    {
        CMD_G_ItemData itemData = new CMD_G_ItemData();
        itemData.iID = itBase.iID;
        slotItem.AddObj(itemData);

        Item.InitName(lbName, ref itBase, eqData.iLevel);

        lbPrice.text = strPrePrice + Item.CalcSellPrice(itBase.iID, eqData.iLevel);

        G_Equipment eq = Item.GetEquip(itBase.iID);

        StringBuilder stb = new StringBuilder();
        stb.AppendFormat("{0}\n{1}", GWord.dictEquipType[eq.iEID], ItemTip.strDescription(ref itBase));
        for (int i = 0; i < eq.Status.Length; ++i)
        {
            if (eq.Status[i].iSID != 0)
            {
                stb.Append('\n').Append(AttrInfoFormat(eq.Status[i].iSID, eq.Status[i].fValue, eqData.iLevel, eq.Status[i].fIncValue));
            }
        }
        lbDesc.text = stb.ToString();

        for (int i = 0; i < eqData.nSlot; ++i)
        {
            spEmbedHole[i].transform.parent.gameObject.SetActive(true);
            // Raises each shown hole by 22 units. Because the change is added to localPosition, it
            // accumulates if this method runs again on the same panel.
            spEmbedHole[i].transform.parent.localPosition += new Vector3(0, 22, 0);

            if (eqData.Gem[i] != 0)
            {
                spEmbedPoint[i].gameObject.SetActive(true);

                G_ItemGem gem = new G_ItemGem();
                if (ScriptInfo.GetItemGem(eqData.Gem[i], ref gem))
                {
                    string strGem = string.Empty;
                    foreach (var attr in gem.Attr)
                    {
                        if (attr.iAID != 0)
                        {
                            if (GWord.dictAttrType.ContainsKey(attr.iAID))
                            {
                                strGem += AttrInfoFormat(attr.iAID, attr.fValue) + "\n";
                            }
                        }
                    }
                    // Each gem attribute line ends with a newline, and the final one is trimmed.
                    lbEmbedAttr[i].text = strGem.TrimEnd('\n');
                }
            }
        }

        string strForge = string.Empty;
        for (int i = 0; i < eqData.Forge.Length; i++)
        {
            if (eqData.Forge[i].iAID != 0)
            {
                // Every forge line is prefixed with a newline, and the leading one is trimmed
                // below. An empty result means there are no forge attributes, so the label is
                // hidden.
                strForge += "\n" + AttrForgeFormat(itemData.iID, eqData.Forge[i].iAID, eqData.Forge[i].fValue);
            }
        }
        if (string.IsNullOrEmpty(strForge))
        {
            lbForge.gameObject.SetActive(false);
        }
        else
        {
            lbForge.text = "[05DFE7]" + strForge.TrimStart('\n') + "[-]";
        }

        lbExtern.text = "[A907A9]附魔";
        if (lbExtern.text == "[A907A9]附魔")
        {
            lbExtern.gameObject.SetActive(false);
        }

        numPower.SetValue(MasterData.CalcEquipmentFightingPower(itBase.iID, ref eqData).ToString());

        AdjustButtons();
        AdjustLayout();
    }

    public override void Init(Item itemInfo)
    {
        // Sets mObj directly and then takes equip data from ExtraData if present, otherwise from a
        // lookup by Data.key.
        mObj = itemInfo;

        G_ItemBase itBase = mObj.Base;
        CMD_G_EquipData eqData = mObj.ExtraData != null ? (CMD_G_EquipData)mObj.ExtraData : Item.GetEquipData(mObj.Data.key);

        InitInfo(ref itBase, ref eqData);
    }

    // 穿上时的Tip
    public void InitBySlot(int iSlot)   // Only for left
    {
        // Clears mObj for the equipped panel and reads the item from the player's data for slot
        // iSlot. An iIndex of 0 means the slot is empty, so the panel is hidden.
        mObj = null;
        CMD_G_ItemData item = PlayerData.MyData.GetData<CMD_G_ItemData>(3, (long)iSlot);
        if (item.iIndex == 0)
        {
            this.gameObject.SetActive(false);
            return;
        }

        G_ItemBase itBase = Item.GetBase(item.iID);
        CMD_G_EquipData eqData = Item.GetEquipData(item.key);
        InitInfo(ref itBase, ref eqData);
    }

    // 商店，镶嵌和宝石界面的Tip
    public override void InitByID(int itemID)
    {
        G_ItemBase itBase = new G_ItemBase();
        ScriptInfo.GetItemBase(itemID, ref itBase);

        G_Equipment eq = new G_Equipment();
        ScriptInfo.GetEquipment(itemID, ref eq);

        CMD_G_ItemData item = new CMD_G_ItemData();
        item.iID = itemID;
        slotItem.AddObj(item);

        Item.InitName(lbName, ref itBase, 0);

        lbPrice.text = strPrePrice + itBase.iSellPrice;

        lbDesc.text = GWord.dictEquipType[eq.iEID] + "\n" + ItemTip.strDescription(ref itBase);

        for (int i = 0; i < eq.Status.Length; ++i)
        {
            if (eq.Status[i].iSID != 0)
            {
                lbDesc.text += "\n" + AttrInfoFormat(eq.Status[i].iSID, eq.Status[i].fValue);
            }
        }

        lbForge.gameObject.SetActive(false);
        lbExtern.gameObject.SetActive(false);


        // Gives the power calculation a blank equip record, with empty forge and gem arrays of
        // sizes 2 and 6 rather than null.
        CMD_G_EquipData equipData = new CMD_G_EquipData();
        equipData.Forge = new CMD_G_Forge[2];
        equipData.Gem = new int[6];
        numPower.SetValue(MasterData.CalcEquipmentFightingPower(itBase.iID, ref equipData).ToString());

        AdjustButtons();
        AdjustLayout();
    }
    #endregion

    #region Static Member
    /// <summary>
    /// 穿上时的Tip
    /// </summary>
    public static void Show(GameObject parent, int iSlot, Item it, AssetBundleLoader.DelegateAdded onCreated = null)
    {
        // Passes no parameter to the loader. Both panels are filled in the callback once the
        // prefab exists, and then the caller's onCreated runs.
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIToolTip/EquipmentTip", null, (go) =>
            {
                go.transform.FindChild("Left").GetComponent<EquipmentTip>().InitBySlot(iSlot);
                go.transform.FindChild("Right").GetComponent<EquipmentTip>().Init(it);
                if (onCreated != null)
                {
                    onCreated(go);
                }
            });
    }
    // 商店，镶嵌和宝石界面的Tip
    public static void Show(GameObject parent, int itemID, AssetBundleLoader.DelegateAdded onCreated = null)
    {
        // Fills only the Right panel from the item id and hides Left.
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIToolTip/EquipmentTip", null, (go) =>
            {
                go.transform.FindChild("Right").GetComponent<EquipmentTip>().InitByID(itemID);
                go.transform.FindChild("Left").gameObject.SetActive(false);
                if (onCreated != null)
                {
                    onCreated(go);
                }
            });
    }

    /// <summary>
    /// Attributes 22 to 25 take a "%" only in real format. Attributes 26, 27, 34, 35, 14 and 47
    /// always take "%". All others get no suffix.
    /// </summary>
    public static string AttrSuffix(int iAID, bool realfmt = false)
    {
        string suffix = string.Empty;
        switch (iAID)
        {
            case 22:
            case 23:
            case 24:
            case 25:
                suffix = realfmt ? "%" : string.Empty;
                break;

            case 26:
            case 27:
            case 34:
            case 35:
            case 14:
            case 47:
                suffix = "%";
                break;
        }
        return suffix;
    }
    /// <summary>
    /// Scales a raw value for display. Attributes 22 to 25 are multiplied by 100 in real format and
    /// by 1000 otherwise. Attributes 26, 27, 34, 35, 14 and 47 are multiplied by 100. Id 0 gives 0,
    /// and any other id is left unchanged.
    /// </summary>
    public static float AttrValue(int iAID, float fValue, bool realfmt = false)
    {
        int multi = 1;
        switch (iAID)
        {
            case 22:
            case 23:
            case 24:
            case 25:
                multi = realfmt ? 100 : 1000;
                break;

            case 26:
            case 27:
            case 34:
            case 35:
            case 14:
            case 47:
                multi = 100;
                break;
            case 0:
                multi = 0;
                break;
        }
        return fValue * multi;
    }
    /// <summary>
    /// Attributes 22 to 25 and 47 keep decimals. For example, id 22 with 0.0123 gives "1.23%" in
    /// real format and "12" otherwise. Other ids are rounded to an integer before the suffix is
    /// added.
    /// </summary>
    public static string AttrFormat(int iAID, float fValue, bool realfmt = false)
    {
        string attrvalue = string.Empty;
        switch (iAID)
        {
            case 22:
            case 23:
            case 24:
            case 25:
            case 47:
                float fVal = AttrValue(iAID, fValue, realfmt);
                if (realfmt)
                {
                    attrvalue = fVal.ToString("0.00").TrimEnd('0'); // 显示实际值，去掉无用的0
                    attrvalue = attrvalue.TrimEnd('.');
                }
                else
                {
                    attrvalue = fVal.ToString("0");
                }
                break;

            default:
                attrvalue = Mathf.RoundToInt(AttrValue(iAID, fValue, realfmt)).ToString();
                break;
        }

        return attrvalue + AttrSuffix(iAID, realfmt);
    }
    /// <summary>
    /// An id missing from GWord.dictAttrType logs an error and returns an empty string. The orange
    /// bonus uses iLevel × fInc, so level 5 with an increment of 2 shows "(+10)".
    /// </summary>
    public static string AttrInfoFormat(int iAID, float fValue, int iLevel = 0, float fInc = 0, bool realfmt = false)
    {
        StringBuilder stb = new StringBuilder();

        string name;
        if (GWord.dictAttrType.TryGetValue(iAID, out name))
        {
            stb.AppendFormat("[FFEEAC]{0} +{1}[-]", name, AttrFormat(iAID, fValue, realfmt));
            if (iLevel > 0 && fInc > 0.0f)
            {
                stb.AppendFormat("[FF7F1A](+{0})[-]", AttrFormat(iAID, iLevel * fInc, realfmt));
            }
        }
        else
        {
            Debug.LogError("Bad Battle Attr: " + iAID);
        }

        return stb.ToString();
    }

    // 强化颜色和提示(提示总强化上限和下限)
    public static string ColorForgeAttr(int itemID, int iAID, float Value, bool toggleUpper = false)
    {
        G_ItemBase bRole;
        bRole = Item.GetBase(itemID);

        G_EquipForge equipForge;
        equipForge = new G_EquipForge();
        EquipStructs.G_GetEquipForge(bRole.iLevel, iAID, ref equipForge);

        float lower = 0f;
        float upper = 0f;
        if (VIPData.IsVIP())
        {
            lower = equipForge.fVIPLower;
            upper = equipForge.fVIPUpper;
        }
        else
        {
            lower = equipForge.fLower;
            upper = equipForge.fUpper;
        }

        // Thresholds sit at 30% and 80% of the range. With lower 10 and upper 20, the thresholds
        // are 13 and 18, so a value of 15 gets the color at index 3.
        float incVal = upper - lower;
        float lowerBound = lower + incVal * 0.3f;
        float upperBound = lower + incVal * 0.8f;

        string Qabestr = string.Empty;
        if (Value < lowerBound)
        {
            Qabestr = NGUITools.EncodeColor(Item.ItemQualityColor[2]);
        }
        else if (Value < upperBound)
        {
            Qabestr = NGUITools.EncodeColor(Item.ItemQualityColor[3]);
        }
        else
        {
            Qabestr = NGUITools.EncodeColor(Item.ItemQualityColor[4]);
        }
        StringBuilder result;
        result = new StringBuilder();
        result.AppendFormat("[{0}]{1}[-]", Qabestr, AttrFormat(iAID, Value));

        // When toggleUpper is set, the range's upper limit is appended in the top color.
        if (toggleUpper)
        {
            result.AppendFormat("[{0}]({1})[-]", NGUITools.EncodeColor(Item.ItemQualityColor[4]), AttrFormat(iAID, upper));
        }
        return result.ToString();
    }

    /// <summary>
    /// Unknown attribute ids log an error and yield an empty string, as in AttrInfoFormat.
    /// </summary>
    public static string AttrForgeFormat(int itemID, int iAID, float Value)
    {
        StringBuilder stb = new StringBuilder();

        string name;
        if (GWord.dictAttrType.TryGetValue(iAID, out name))
        {
            stb.AppendFormat("{0} +{1}", name, ColorForgeAttr(itemID, iAID, Value));
        }
        else
        {
            Debug.LogError("Bad Battle Attr: " + iAID);
        }

        return stb.ToString();
    }

    // 纹章专属
    public static string ColorElm(float f)
    {
        string color = string.Empty;
        if (f < 0.3f)
            color = NGUITools.EncodeColor(Item.ItemQualityColor[2]);
        else if (f < 0.8f)
            color = NGUITools.EncodeColor(Item.ItemQualityColor[3]);
        else
            color = NGUITools.EncodeColor(Item.ItemQualityColor[4]);
        return color;
    }
    #endregion
}
