/*
 * Shows an item's details in a tooltip: its name, class and level requirements, description and
 * price, plus for item type 1 its material list and resulting item. Show creates the tooltip
 * prefab with either an Item or a bare item ID, and Ready sends each case down its own path. Init
 * stores the item in the static mObj shared by every ToolTip<Item, CMD_G_ItemData>, then InitByID
 * fills the labels, AdjustButtons picks which buttons appear, and AdjustLayout stacks the visible
 * parts and sizes the background. AdjustLayout must run last because it reads which buttons
 * AdjustButtons left active.
 */
using System.Text;
using UnityEngine;

public class ItemTip : ToolTip<Item, CMD_G_ItemData>
{
    private const int width = 180;
    /// <summary>
    /// Prefix that InitByID puts before the sell price; AdjustButtons swaps it for the shop's price
    /// text when the item sits in a shop slot.
    /// </summary>
    protected const string strPrePrice = "[FFEEAC]售价：    [-]";
    public ItemSlot slotItem;
    public UIImageButton btnUse;
    public UIImageButton btnShow;
    public UIImageButton btnSell;
    public UIButton btnExit;

    public UILabel lbName;
    public UILabel lbDesc;
    public UILabel lbPrice;
    public UISprite spMoney;
    public GameObject[] goSegments;

    public UISlicedSprite spBg;

    private void Awake()
    {
        gameObject.name = "ItemTip";
    }

    void Ready(object param)
    {
        Item it = param as Item;
        // Unity's object truth test, so a destroyed Item counts as absent here.
        if (it)
            Init(it);
        else
        {
            // mObj is static, so it is cleared here; otherwise an item from an earlier tooltip
            // would stay set and AdjustButtons would show its buttons for this ID-only tooltip.
            mObj = null;
            InitByID((int)param);
        }
    }

    // Use this for initialization
    void Start()
    {
        BoxCollider box = NGUITools.AddWidgetCollider(gameObject);
        // The collider's z is moved to -0.5, slightly in front of the tooltip, so it catches
        // touches meant for widgets underneath.
        box.center = new Vector3(box.center.x, box.center.y, -0.5f);

        EventBlocker block = gameObject.AddComponent<EventBlocker>();
        block.m_evb = EventBlocker.EventBlockType.Cancel;
    }

    // Update is called once per frame
    void Update()
    {
    }

    #region UI函数
    void OnButtonUse(GameObject go)
    {
        // In the shop window the press is sent as an OnButtonBuy message to the parent of the
        // selected shop item, rather than using the item.
        if (MasterWnd.Wnd is ShopWnd)
        {
            ShopWnd.SelectedItem.transform.parent.gameObject.SendMessage("OnButtonBuy", go);
        }
        else
            mObj.Use(0);

        // The tooltip is destroyed in both cases.
        Object.Destroy(gameObject);
    }

    void OnButtonShow()
    {
        Debug.Log("Show Item " + mObj.Base.iID);
    }

    void OnButtonSell()
    {
        mObj.Sell();
        // The tooltip closes right after the sale.
        OnButtonExit();
    }

    void OnButtonExit()
    {
        Object.Destroy(gameObject);
    }

    #endregion

    /// <summary>
    /// Gives the class name for display, or keeps the default label when the lookup fails. ID 0 is
    /// never coloured; any other ID that differs from the player's occupation is wrapped in NGUI
    /// red markup, e.g. class 3 for a class-5 player gives "[FF0000]name[-]".
    /// </summary>
    static string strClass(int classID)
    {
        G_ClassStatus classStatus = new G_ClassStatus();
        string szClass = "不限";
        if (ScriptInfo.GetClassStatus(classID, ref classStatus))
        {
            szClass = Converter.RealTrim(ref classStatus.strName);
        }

        if (classID != 0 && classID != TownMain.MasterInfo.iOccupation)
            szClass = "[FF0000]" + szClass + "[-]";
        return szClass;
    }

    static string strGrade(int grade)
    {
        string szGrade = grade.ToString();
        // The required grade turns red only when it is above the player's grade, e.g. 30 against
        // 25 gives "[FF0000]30[-]"; an equal grade stays plain.
        if (grade > TownMain.MasterInfo.iGrade)
            szGrade = "[FF0000]" + szGrade + "[-]";
        return szGrade;
    }

    /// <summary>
    /// 获取道具显示信息
    /// </summary>
    /// <param name="itBase"></param>
    /// <returns></returns>
    protected static string strDescription(ref G_ItemBase itBase)
    {
        // Builds the description as a class line, then a level line only when iLevel is above 0,
        // then the trimmed description coloured by Item.ColorDesc.
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("职业：{0}", strClass(itBase.iClass));
        if (itBase.iLevel > 0)
            sb.AppendFormat("\n等级需求：{0}", strGrade(itBase.iLevel));

        sb.AppendFormat("\n{0}", Item.ColorDesc(Converter.RealTrim(ref itBase.szDesc)));
        return sb.ToString();
    }

    public override void Init(Item itemInfo)
    {
        // base.Init stores the item in mObj before InitByID runs, so AdjustButtons can see it.
        base.Init(itemInfo);
        InitByID(itemInfo.Data.iID);
    }

    public virtual void InitByID(int itemID)
    {
        G_ItemBase itBase = new G_ItemBase();
        ScriptInfo.GetItemBase(itemID, ref itBase);

        CMD_G_ItemData itData = new CMD_G_ItemData();
        itData.iID = itemID;

        // The slot icon gets a fresh data struct with only iID set; every other field keeps its
        // default.
        slotItem.AddObj(itData, null);

        Item.InitName(lbName, ref itBase, 0);

        // Sell price text; AdjustButtons may replace it with the shop price or with the
        // not-for-sale text.
        lbPrice.text = strPrePrice + itBase.iSellPrice;

        lbDesc.text = strDescription(ref itBase);
        // Type 1 is an equipment design (see the case in AdjustButtons); its material list and
        // resulting item are appended to the description.
        if (itBase.iTID == 1)
        {
            G_ItemDesign itDesign = new G_ItemDesign();
            ScriptInfo.GetItemDesign(itemID, ref itDesign);
            StringBuilder sb = new StringBuilder("\n材料：");
            // 0 用来做合成的装备，为1 是合成材料
            for (int i = 1; i < itDesign.materials.Length; i++)
            {
                G_ItemBase matItBase = new G_ItemBase();
                if (ScriptInfo.GetItemBase(itDesign.materials[i].iMID, ref matItBase))
                {
                    // The separator goes before each material listed after index 1.
                    if (i > 1)
                        sb.Append("，");
                    sb.Append(Item.QuoteName(itDesign.materials[i].iMID, itDesign.materials[i].iCount));
                }
            }
            // Closes the material list, then names the crafted item on a new line with a count of
            // 0.
            sb.AppendLine("。").Append("合成：").Append(Item.QuoteName(itDesign.iItemID, 0));
            lbDesc.text += sb.ToString();
        }

        // AdjustButtons must run before AdjustLayout, because the layout places only the buttons
        // and segments that are active.
        AdjustButtons();
        AdjustLayout();
    }

    protected virtual void AdjustButtons()
    {
        // The button handlers are registered again on every call, once for each of the three
        // buttons.
        GlobalMethod.RegistObjectMessage(btnUse.gameObject, gameObject, "OnButtonUse");
        GlobalMethod.RegistObjectMessage(btnSell.gameObject, gameObject, "OnButtonSell");
        GlobalMethod.RegistObjectMessage(btnExit.gameObject, gameObject, "OnButtonExit");

        // Three cases: an item in a shop slot gets a buy button; an item in the MasterItem window
        // gets buttons chosen by slot index and item type; no item, or any other window, hides
        // both Use and Sell.
        if (ItemTip.mObj != null)
        {
            // A shop item is recognised by a ShopSlot component on the item's parent.
            ShopSlot shopSlot = mObj.transform.parent.GetComponent<ShopSlot>();
            if (shopSlot)
            {
                btnUse.gameObject.SetActive(true);
                btnSell.gameObject.SetActive(false);

                btnUse.GetComponentInChildren<UILabel>().text = "购 买";

                spMoney.atlas = shopSlot.icoMoney.atlas;
                spMoney.spriteName = shopSlot.icoMoney.spriteName;
                lbPrice.color = shopSlot.lbPrice.color;
                // The shop slot's price label text and colour replace the item's sell price.
                lbPrice.text = string.Format("[FFEEAC]价格：    [-]{0}", shopSlot.lbPrice.text);

                // An item that can't be bought keeps its button, but the button gets the grey
                // skin.
                if (!shopSlot.bBuyable)
                    GlobalMethod.SetImageButtonSkin(btnUse, "bt_hui", "bt_hui", "bt_hui");
                else
                    GlobalMethod.SetImageButtonSkin(btnUse, "bt_lv", "bt_lv", "bt_cheng");
            }
            else
            {
                if (MasterWnd.Wnd is MasterItem)
                {
                    int iIndex = mObj.Data.iIndex;
                    // Index 0 hides both buttons (see the else branch below).
                    if (iIndex != 0)		//道具
                    {
                        G_ItemBase baseData = mObj.Base;
                        int type = baseData.iTID;
                        switch (type)
                        {
                            case 0:         //药品
                            case 8:         //任务
                            case 11:        //宝石
                            case 12:        //卡片
                                btnUse.gameObject.SetActive(false);
                                break;
                            case 4:
                                // Type 4 with an index below 100 gets the unequip label and can't
                                // be sold, e.g. index 5; an index of 100 or more, e.g. 120, gets
                                // the equip label and keeps Sell.
                                if (iIndex < 100)
                                {
                                    btnUse.GetComponentInChildren<UILabel>().text = "卸 下";
                                    btnSell.gameObject.SetActive(false);
                                }
                                else
                                {
                                    btnUse.GetComponentInChildren<UILabel>().text = "装 备";
                                }
                                break;
                            case 1:     //装备图谱
                                btnUse.GetComponentInChildren<UILabel>().text = "合 成";
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        btnUse.gameObject.SetActive(false);
                        btnSell.gameObject.SetActive(false);
                    }
                }
                else
                {
                    btnUse.gameObject.SetActive(false);
                    btnSell.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            btnUse.gameObject.SetActive(false);
            btnSell.gameObject.SetActive(false);
        }

        // Scales the money icon to 25.
        GlobalMethod.ScaleSprite(spMoney, 25);

        // Colour tags are stripped first, so only the visible price text is checked. Any "-" in
        // it, such as a sell price of -1, hides Sell and the money icon and shows the not-for-sale
        // text. This runs after every branch, so it also overrides a shop price.
        string price = NGUITools.StripSymbols(lbPrice.text);
        if (price.Contains("-"))
        {
            btnSell.gameObject.SetActive(false);
            spMoney.gameObject.SetActive(false);
            lbPrice.text = "无法出售";
        }
    }

    /// <summary>
    /// Grows the background downward from its top border. Each active segment is placed at the
    /// current height, then 5 units of gap are added. With border.y 10 and segments 20 and 30 high,
    /// they sit at y -10 and -35, and the height becomes 70.
    /// </summary>
    protected void AdjustLayout()
    {
        Vector3 scale = spBg.transform.localScale;
        scale.y = spBg.border.y;
        spBg.transform.localScale = scale;
        for (int i = 0; i < goSegments.Length; i++)
        {
            if (!goSegments[i].activeSelf)
                continue;
            Vector3 pos = goSegments[i].transform.localPosition;
            pos.y = -scale.y;
            Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(goSegments[i].transform);
            // A segment that would cross the background's right inner edge is moved left until it
            // fits.
            if (pos.x + bound.size.x > scale.x - spBg.border.z)
                pos.x = scale.x - spBg.border.z - bound.size.x;
            goSegments[i].transform.localPosition = pos;

            scale.y += bound.size.y + 5;
        }

        GameObject go = null;
        if (btnUse.gameObject.activeInHierarchy)
            go = btnUse.gameObject;
        // When both buttons are active, Sell's bounds stand for both buttons' height.
        if (btnSell.gameObject.activeInHierarchy)
            go = btnSell.gameObject;

        if (go != null)
        {
            Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
            // Button centres go half a button below the content. With height 70 and a 40-high
            // button, they sit at -90, and the height becomes 110.
            scale.y += bound.size.y / 2;
            if (btnUse.gameObject.activeInHierarchy && btnSell.gameObject.activeInHierarchy)
            {
                btnUse.transform.localPosition = new Vector3(btnUse.transform.localPosition.x, -scale.y, btnUse.transform.localPosition.z);
                btnSell.transform.localPosition = new Vector3(btnSell.transform.localPosition.x, -scale.y, btnSell.transform.localPosition.z);
            }
            else
            {
                // A single button is centred across the background width; the x scale is still the
                // prefab width, because only y has changed so far.
                go.transform.localPosition = new Vector3(spBg.transform.localScale.x / 2, -scale.y, go.transform.localPosition.z);
            }

            scale.y += bound.size.y / 2;
        }
        else
            scale.y -= 5;

        // The bottom border completes the height, e.g. 110 + 10 = 120.
        scale.y += spBg.border.w;
        spBg.transform.localScale = scale;
    }

    public static void Show(GameObject parent, Item it, AssetBundleLoader.DelegateAdded onCreated = null)
    {
        // Both Show overloads load the same prefab; the parameter, an Item here and an int ID
        // below, is what Ready tells apart.
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIToolTip/ItemTip", it, onCreated);
    }

    public static void Show(GameObject parent, int itemID, AssetBundleLoader.DelegateAdded onCreated = null)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIToolTip/ItemTip", itemID, onCreated);
    }
}
