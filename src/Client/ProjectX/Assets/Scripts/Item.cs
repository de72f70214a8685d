/*
 * Item is a bag-slot UI component built on Obj<CMD_G_ItemData>. Init takes the item record, looks
 * up its config row by iID and loads the icon and border sprites. It then sets a level badge and a
 * stack-count label, and it destroys the GameObject when the lookup yields ID 0. Setting ExtraData
 * re-runs Init through Refresh, so per-instance data changes what is shown. Use and Sell choose an
 * action by item type: they send a MasterMessage, open a window or dialog, or show a toast. Static
 * helpers wrap config lookups, price formulas, tooltip selection and NGUI color-tagged names keyed
 * by quality.
 */
using System.Collections.Generic;

using UnityEngine;

public class Item : Obj<CMD_G_ItemData>
{
    /// <summary>
    /// Values double as int keys into the quality tables below, and Sell compares iQuality against
    /// RARE to decide whether a single item needs confirmation.
    /// </summary>
    public enum Quality
    {
        POOR = 0,
        COMMON = 1,
        UNCOMMON = 2,
        RARE = 3,
        EPIC = 4
    }

    public const float itemWidth    = 60f;
    public const float itemHeight   = 60f;

    /// <summary>
    /// Border sprite per quality for ordinary items, where POOR and COMMON share one sprite; Init
    /// indexes it with itBase.iQuality, so only qualities 0 to 4 have an entry.
    /// </summary>
    public static readonly XMap<int, string> ItemQualityBorder = new XMap<int, string>()
    {
        { (int)Quality.POOR,        "gd_344"      },
        { (int)Quality.COMMON,      "gd_344"      },
        { (int)Quality.UNCOMMON,    "gd_345"      },
        { (int)Quality.RARE,        "gd_346"      },
        { (int)Quality.EPIC,        "gd_347"      },
    };

    //圆圈装备专用，只是换了花纹，实际效果一致
    public static readonly XMap<int, string> ElmQualityBorder = new XMap<int, string>()
    {
        { (int)Quality.POOR,        "win_yuanbaidi"      },
        { (int)Quality.COMMON,      "win_yuanbaidi"      },
        { (int)Quality.UNCOMMON,    "win_yuanlandi"      },
        { (int)Quality.RARE,        "win_yuanzidi"       },
        { (int)Quality.EPIC,        "win_yuanchendi"     },
    };

    /// <summary>
    /// Text color per quality, used by ColorValue, ColorName and QuoteName to wrap names in NGUI
    /// color tags.
    /// </summary>
    public static readonly XMap<int, Color> ItemQualityColor = new XMap<int, Color>
    {
        { (int)Quality.POOR,        NGUIMath.HexToColor(0xd3d3d3ff) },   //白
        { (int)Quality.COMMON,      NGUIMath.HexToColor(0xfff2c5ff) },
        { (int)Quality.UNCOMMON,    NGUIMath.HexToColor(0x68E9ff) },    //蓝
        { (int)Quality.RARE,        NGUIMath.HexToColor(0xd501abff) },   //紫
        { (int)Quality.EPIC,        NGUIMath.HexToColor(0xdd5402ff) }    //橙
    };

    /// <summary>
    /// Indexed directly by gem level, with index 0 empty so level 3 maps to "III"; valid levels are
    /// 0 to 12.
    /// </summary>
    public static readonly List<string> liRomanNum = new List<string>()
    {
        {string.Empty},
        {"I"}, {"II"}, {"III"}, {"IV" }, {"V"  }, {"VI"  }, {"VII" },
        {"VIII"}, {"IX"}, {"X" }, {"XI"}, {"XII"}
    };

    /// <summary>
    /// Optional per-instance data; Init casts it to CMD_G_ElmAttr for element marrow items in place
    /// of the player's stored attributes. Restart clears it.
    /// </summary>
    private System.ValueType mExtra = null;

    public UISprite spIcon;
    public UILabel lbCnt;
    public UISprite spBorder;
    public Number numLevel;

    /// <summary>
    /// Each property runs a new config lookup on every read, so Init and Use read Base once into a
    /// local and reuse it.
    /// </summary>
    public G_ItemBase       Base            { get { return GetBase(mData.iID);      } }
    public G_ItemGem        Gem             { get { return GetGem (mData.iID);      } }
    public G_ItemDesign     Design          { get { return GetDesign(mData.iID);    } }
    public G_Equipment      Equip           { get { return GetEquip(mData.iID);     } }

    /// <summary>
    /// Both prices take the level from the player's stored equipment record for Data.key; when no
    /// record is stored, GetEquipData returns the default record and its iLevel is used.
    /// </summary>
    public int              SellPrice       { get { return CalcSellPrice(mData.iID, GetEquipData(Data.key).iLevel); } }
    public int              SmithingPrice   { get { return CalcSmithingPrice(mData.iID, GetEquipData(Data.key).iLevel); } }
    /// <summary>
    /// The setter calls Refresh at once, so assigning ExtraData redraws the item with the current
    /// Data.
    /// </summary>
    public System.ValueType ExtraData
    {
        get { return this.mExtra; }
        set { this.mExtra = value; Refresh(); }
    }

    #region MonoBehaviour

    private void Start()
    {

    }

    private void Restart()
    {
        this.mExtra = null;
    }

    private void Update()
    {
    }
    #endregion

    #region Static Method

    /// <summary>
    /// When the ID is missing, these lookups log an error and return the default-constructed
    /// record; callers detect failure by a zero iID, as Init does.
    /// </summary>
    public static G_ItemBase GetBase(int id)
    {
        G_ItemBase item = new G_ItemBase();
        if (!ScriptInfo.GetItemBase(id, ref item))
        {
            Debug.LogError("GetItemBase Fail! Item of ID<" + id + "> NOT found!");
        }
        return item;
    }

    public static G_ItemGem GetGem(int id)
    {
        G_ItemGem itGem = new G_ItemGem();
        if (!ScriptInfo.GetItemGem(id, ref itGem))
        {
            Debug.LogError("GetItemGem Fail! Item of ID<" + id + "> NOT found!");
        }
        return itGem;
    }

    public static G_ItemDesign GetDesign(int id)
    {
        G_ItemDesign itDesign = new G_ItemDesign();
        if (!ScriptInfo.GetItemDesign(id, ref itDesign))
        {
            Debug.LogError("GetItemDesign Fail! Item of ID<" + id + "> NOT found!");
        }
        return itDesign;
    }

    public static G_Equipment GetEquip(int id)
    {
        G_Equipment equip = new G_Equipment();
        if (!ScriptInfo.GetEquipment(id, ref equip))
        {
            Debug.LogError("GetEquipment Fail! Item of ID<" + id + "> NOT found!");
        }
        return equip;
    }

    /// <summary>
    /// A returned key of 0 means nothing is stored for this bag key; the record then gets a 6-slot
    /// Gem array and a 2-slot Forge array, so Sell can walk Gem without a null check.
    /// </summary>
    public static CMD_G_EquipData GetEquipData(uint key)
    {
        CMD_G_EquipData equip = PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, (long)key);
        // 没有取到的装备，初始化数据
        if (equip.key == (uint)0)
        {
            equip.Gem = new int[6];
            equip.Forge = new CMD_G_Forge[2];
        }

        return equip;
    }

    /// <summary>
    /// Same fallback as GetEquipData: an unstored record gets a two-entry attrs array.
    /// </summary>
    public static CMD_G_ElmAttr GetElmAttrData(uint key)
    {
        CMD_G_ElmAttr elmAttr = PlayerData.MyData.GetData<CMD_G_ElmAttr>(PlayerData.ELMATTR, (long)key);
        if (elmAttr.key == (uint)0)
        {
            elmAttr.attrs = new float[2];
        }
        return elmAttr;
    }

    /// <summary>
    /// Equipment price comes from G_GetItemSell with the base sell price, the level and the
    /// equipment's two gold coefficients; every other type sells at its flat iSellPrice.
    /// </summary>
    public static int CalcSellPrice(int id, int level)
    {
        G_ItemBase item = GetBase(id);

        if (item.iTID == ScriptInfo.ITEM_TYPE_EQUIPMENT)
        {
            //特殊装备价格计算
            G_Equipment equip = GetEquip(id);
            return ScriptMethod.G_GetItemSell(item.iSellPrice, level, equip.fGoldCoefficient1, equip.fGoldCoefficient2);
        }
        else
        {
            return item.iSellPrice;
        }
    }

    /// <summary>
    /// Returns the negated strengthen cost for equipment; for any other type it logs an error and
    /// returns 0.
    /// </summary>
    public static int CalcSmithingPrice(int id, int level)
    {
        G_ItemBase item = GetBase(id);
        if (item.iTID == ScriptInfo.ITEM_TYPE_EQUIPMENT)
        {
            G_Equipment equip = GetEquip(id);
            return -ScriptMethod.G_GetItemStrengthenGold(level, equip.fGoldCoefficient1, equip.fGoldCoefficient2);
        }
        else
        {
            Debug.LogError("Not an Equipment!!");
        }
        return 0;
    }
    #endregion

    public override void Init(CMD_G_ItemData data)
    {
        // The record must be stored first, because Base reads mData.iID.
        base.Init(data);

        G_ItemBase itBase = this.Base;
        // An ID of 0 means the config lookup failed, and the object is destroyed instead of shown.
        if (itBase.iID != 0)
        {
            string strIcon = Converter.Bytes2String(itBase.szIcon);

            // The icon name is applied in the callback once the atlas has loaded, so the icon can
            // appear after the border and labels are set.
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", spIcon, (atlas, sp) =>
            {
                sp.spriteName = strIcon;
                sp.MakePixelPerfect();
            });


            AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", spBorder, null);

            //如果元素装备材料, 切换相应材质
            if (itBase.iTID == ScriptInfo.ITEM_TYPE_ELMMARROW || itBase.iTID == ScriptInfo.ITEM_TYPE_ELMRUBBLE || MasterWnd.Wnd is LotteryActivitiesPanel)
            {
                spBorder.spriteName = Item.ElmQualityBorder[itBase.iQuality];
                if (numLevel)
                {
                    // Only marrow reads element attributes, from ExtraData when set and otherwise
                    // from the player's stored record. Rubble and lottery items keep this empty
                    // record, whose iLevel is 0, so their badge is cleared.
                    CMD_G_ElmAttr elmAttr = new CMD_G_ElmAttr();
                    if (itBase.iTID == ScriptInfo.ITEM_TYPE_ELMMARROW)
                    {
                        elmAttr = (ExtraData != null) ?
                            (CMD_G_ElmAttr)ExtraData : Item.GetElmAttrData(Data.key);
                    }
                    if (elmAttr.iLevel > 0)
                    {
                        // The badge sits centered below the icon's center and is only shown for a
                        // level above 0.
                        numLevel.cachedTransform.localPosition = new Vector3(0f, -20f, -5f);
                        numLevel.align = Number.ALIGN.MIDDLE;
                        numLevel.preffix = "txt_6_";
                        numLevel.SetValue("{lv}" + elmAttr.iLevel);
                    }
                    else
                    {
                        numLevel.ClearnNum();
                    }
                }


            }
            else
            {
                spBorder.spriteName = Item.ItemQualityBorder[itBase.iQuality];
                if (itBase.iTID == ScriptInfo.ITEM_TYPE_GEM)
                {
                    G_ItemGem itGem = this.Gem;
                    if (numLevel)
                    {
                        numLevel.cachedTransform.localPosition = new Vector3(-25f, 20f, -5f);
                        numLevel.align = Number.ALIGN.LEFT;
                        numLevel.split = new Vector2(-3f, -3f);
                        numLevel.preffix = "txt_";
                        numLevel.SetValue(Item.liRomanNum[itGem.iLevel]);
                    }
                }
                else if (numLevel)
                {
                    numLevel.ClearnNum();
                }

            }
            spBorder.MakePixelPerfect();

            string strCnt = string.Empty;
            // No count is shown for non-stacking items (iStackNum 1) or when the count or the
            // index is negative.
            if (itBase.iStackNum == 1 || mData.iCount < 0 || mData.iIndex < 0)
            {
                strCnt = string.Empty;
            }
            else
            {
                // A count above the stack limit turns red only in MasterItem or ElmWndPower
                // windows. For example, 25 with iStackNum 20 shows "[FF0000]25[-]" there and a
                // plain "25" elsewhere.
                if (mData.iCount > itBase.iStackNum)
                {
                    if ((MasterWnd.Wnd is MasterItem || MasterWnd.Wnd is ElmWndPower))
                    {
                        strCnt = "[FF0000]" + mData.iCount + "[-]";
                    }
                    else
                    {
                        strCnt = string.Empty + mData.iCount; //不加红色
                    }
                }
                else
                {
                    strCnt = string.Empty + mData.iCount;
                }
            }
            // Inside an ItemTip the count label is always blank.
            if (NGUITools.FindInParents<ItemTip>(gameObject))
            {
                lbCnt.text = string.Empty;
            }
            else
            {
                lbCnt.text = strCnt;

                // An item in a ShopSlot with a count of 0 is greyed out. Otherwise the color is
                // reset to white, because an earlier Init on this object may have greyed it.
                if (this.cachedTransform.parent.GetComponent<ShopSlot>() && mData.iCount == 0)
                {
                    spIcon.color = Color.grey;
                }
                else
                {
                    spIcon.color = Color.white;
                }
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Refresh()
    {
        // Redraws from the stored record; ExtraData's setter relies on this.
        Init(this.Data);
    }

    public void SetIndex(int index)
    {
        // Changes only the stored index and does not redraw, although Init hides the count while
        // the index is negative.
        this.mData.iIndex = index;
    }

    public void Use(int nCnt = 0)
    {
        // The checks run in order: unusable types first, then required grade (chests skip it),
        // then class, then actions per type. The final branch sends a single use or opens
        // UseDialog for a stack. Data is a struct, so setting iCount to 1 on newData leaves mData
        // unchanged.
        G_ItemBase itBase = this.Base;

        if (itBase.iTID == (int)G_ItemType.ITT_SOURCE || itBase.iTID == (int)G_ItemType.ITT_TASK)
        {
            Debug.Log("该类型的道具无法使用");
        }
        else if (itBase.iLevel > TownMain.MasterInfo.iGrade && itBase.iTID != ScriptInfo.ITEM_TYPE_CHEST)
        {
            Toast.Show("需要领主等级达到" + itBase.iLevel, null);
        }
        else if (itBase.iClass != 0 && itBase.iClass != TownMain.MasterInfo.iOccupation)
        {
            Toast.Show("职业需求不符合", null);
        }
        else if (itBase.iTID == ScriptInfo.ITEM_TYPE_DESIGN || itBase.iTID == ScriptInfo.ITEM_TYPE_NONE)
        {
            //打开图纸强化面板
            if(MainUI.GetFunc(MainUI.FUNC.Design))MasterWnd.Create("WndDesign", null, (go) =>
            {
                EquipDesignWnd ew = go.GetComponent<EquipDesignWnd>();
                ew.AutoSelected = itBase.iID;
            });
            else Toast.Show("您还未开启合成功能", null);
        }
        else if (itBase.iTID == ScriptInfo.ITEM_TYPE_GEM)
        {
            G_ItemChip itChip = new G_ItemChip();
            // When a chip record exists for this gem and names a target item, the design window
            // opens preselected on this item; otherwise the gem is reported as top level.
            if (ScriptInfo.G_GetItemChip(itBase.iID, ref itChip) != 0 && itChip.iItemID != 0)
            {
                //宝石碎片，打开图纸强化面板，达到合成宝石界面
                if (MainUI.GetFunc(MainUI.FUNC.Design)) MasterWnd.Create("WndDesign", null, (go) =>
                {
                    EquipDesignWnd ew = go.GetComponent<EquipDesignWnd>();
                    ew.AutoSelected = itBase.iID;
                });
                else Toast.Show("您还未开启合成功能", null);
            }
            else
            {
                Toast.Show("已经是最高级的宝石", null);
            }
        }   //Magic
        else if (itBase.iTID == ScriptInfo.ITEM_TYPE_ELMMARROW)
        {
            // Marrow is only usable while ElmWndPower is the active window, which enters eat mode
            // with this item; in any other window nothing happens.
            ElmWndPower eWnd = MasterWnd.Wnd as ElmWndPower;
            if (eWnd)
            {
                eWnd.EnterEatMode(this);
            }
        }
        else if (itBase.iTID == ScriptInfo.ITEM_TYPE_CHEST)
        {
            G_ItemChest itChest = new G_ItemChest();
            if (ScriptInfo.G_GetItemChest(itBase.iID, ref itChest) != 0
                && itChest.iID != 0)
            {
                // The chest's two goods IDs are checked for guaranteed drops. If there are any,
                // ChestTip previews them and its confirm sends SendUseItem, and nothing happens
                // when no window is open. Without guaranteed drops, the use is sent at once.
                int[] rewards = new int[2];
                rewards[0] = itChest.iGoods1;
                rewards[1] = itChest.iGoods2;
                List<TeamItem> mustCnt = ItemStructs.GetMustDrop(rewards);
                if (mustCnt.Count > 0)
                {
                    if (MasterWnd.Wnd != null)
                    {
                        CMD_G_ItemData newData = Data;
                        newData.iCount = 1;
                        ChestTip.Create(MasterWnd.Wnd.gameObject, mustCnt, itChest.stRes, MasterMessage.Instance.gameObject, "SendUseItem", newData, (go) =>
                        {
                            ChestTip ct = go.GetComponent<ChestTip>();
                            ct.SetTitle("[FFC104]" + Converter.RealTrim(itBase.szName) + "[-]", "领取");
                            ct.transform.localPosition = new Vector3(0f, 30f, -40f);
                        });
                    }
                }
                else
                {
                    CMD_G_ItemData newData = Data;
                    newData.iCount = 1;

                    MasterMessage.Send("SendUseItem", newData);
                }
            }
        }   //附魔
        else if (itBase.iTID == ScriptInfo.ITEM_TYPE_ENCHANTITEM)
        {
            G_ItemEffect itEff = new G_ItemEffect();
            ItemStructs.GetItemEffect(itBase.iID, ref itEff);
            // iObject packs a body ID in the tens and a slot index in the units; 23 gives eBID 2
            // and eIdx 3.
            int eBID = itEff.iObject / 10;
            int eIdx = itEff.iObject % 10;

            // A result of -1 blocks use, a positive value asks for confirmation before sending,
            // and 0 sends directly.
            int overLimit = EnchantEntry.CheckLimit(eBID, eIdx, itEff.iLimit);
            if (overLimit == -1)
            {
                Toast.Show("条件不足，无法使用该道具", null);
            }
            else if (overLimit > 0)
            {
                CMD_G_ItemData newData = Data;
                newData.iCount = 1;
                MessageBox.Show(MessageBox.MB.YN, "提示\0您有几项附魔属性没有达到条件，可能无法升级，是否任然使用该道具?", MasterMessage.Instance.gameObject, "SendUseItem", newData);
            }
            else
            {
                CMD_G_ItemData newData = Data;
                newData.iCount = 1;

                MasterMessage.Send("SendUseItem", newData);
            }
        }
        else if (Data.iCount == 1 || nCnt == 1 || itBase.iTID == ScriptInfo.ITEM_TYPE_CHEST
            || itBase.iTID == (int)G_ItemType.ITT_BATTLE || itBase.iTID == (int)G_ItemType.ITT_NEW_BATTLE)
        {
            CMD_G_ItemData newData = Data;
            newData.iCount = 1;
            MasterMessage.Send("SendUseItem", newData);
        }
        else
        {
            UseDialog.Show(NGUITools.FindInParents<BagSlot>(gameObject));
        }
    }

    public void Sell()
    {
        // A negative iSellPrice means the item cannot be sold.
        G_ItemBase itBase = this.Base;

        if (itBase.iSellPrice < 0)
        {
            Toast.Show("该道具无法出售", null);
        }
        else
        {
            if (itBase.iTID == ScriptInfo.ITEM_TYPE_EQUIPMENT)
            {
                string tips = string.Empty;
                CMD_G_EquipData equip = GetEquipData(this.Data.key);
                // tips only gets text when a gem slot is filled; equipment in that case always
                // goes through the confirmation box and returns early.
                if (equip.key != 0)
                {
                    for (int i = 0; i < equip.Gem.Length; ++i)
                    {
                        if (equip.Gem[i] != 0)
                        {
                            tips += "\n装备镶嵌有符文";
                            break;
                        }
                    }
                }
                if (tips != string.Empty)
                {
                    tips += "\n[FF0000]确认要出售吗？[-]";
                }

                if(!string.IsNullOrEmpty(tips))
                {
                    MessageBox.Show(MessageBox.MB.YN, "出售装备\0" + Item.ColorName(ref itBase) + tips, MasterMessage.Instance.gameObject, "SendSellItem", this.Data);
                    return;
                }
            }

            // A single item sells at once below RARE and asks for confirmation at RARE or EPIC; a
            // stack opens BuyDialog on the parent slot.
            if (Data.iCount == 1)
            {
                if (itBase.iQuality < (int)Item.Quality.RARE)
                {
                    MasterMessage.Send("SendSellItem", Data);
                }
                else
                {
                    MessageBox.Show(MessageBox.MB.YN, "出售稀有道具\0是否要出售 " + Item.ColorName(ref itBase) + "?", MasterMessage.Instance.gameObject, "SendSellItem", this.Data);
                }
            }
            else
            {
                BuyDialog.Show(transform.parent.GetComponent<Slot<Item, CMD_G_ItemData>>());
            }
        }
    }

    //Magic
    public bool TryEat(Item elm)
    {
        // Decides whether this item, which must be marrow, can absorb elm. Rubble is always
        // accepted, and a marrow with negative iBaseExp is refused. Otherwise elm must not outrank
        // this item: a RARE item can absorb UNCOMMON but not EPIC.
        G_ItemBase eatenInfo = this.Base;
        if (eatenInfo.iTID != ScriptInfo.ITEM_TYPE_ELMMARROW) return false;
        G_ItemBase elmInfo = elm.Base;
        if (elmInfo.iTID == ScriptInfo.ITEM_TYPE_ELMRUBBLE) return true;
        G_ElmMarrow marrowInfo = ElmPowerStructs.GetElmMarrow(elmInfo.iID);
        if (marrowInfo.iBaseExp < 0) return false;

        if (eatenInfo.iQuality != elmInfo.iQuality)
            return eatenInfo.iQuality >= elmInfo.iQuality;
        
        return true;
    }

    public void ToolTip(GameObject parent, Transform transObj = null, bool bComp = false)
    {
        //找取父框体对象
        if (parent == null)
        {
            // With no parent given, the tip attaches to Unit.goTemp and is positioned against this
            // item's transform unless transObj is supplied.
            parent = Unit.goTemp;
        }

        if (transObj == null) transObj = transform;
        AssetBundleLoader.DelegateAdded action = (go) => { BaseTip.AdjustPosition(go.transform, transObj); };
        switch (Base.iTID)
        {
            case ScriptInfo.ITEM_TYPE_EQUIPMENT:
                // A comparison equipment ID is passed only when bComp is set and the item's index
                // differs from its own iEID; otherwise 0 is passed.
                int EID = Equip.iEID;
                if (!bComp || Data.iIndex == EID)//若不比较则传0
                {
                    EID = 0;
                }
                EquipmentTip.Show(parent, EID, this, action);
                break;
            case ScriptInfo.ITEM_TYPE_ELMMARROW:
            case ScriptInfo.ITEM_TYPE_ELMRUBBLE:
                ElmTip.Show(parent, this, action);
                break;
            default:
                ItemTip.Show(parent, this, action);
                break;
        }
    }

    public static void ToolTip(GameObject parent, GameObject goItem, int itemID)
    {
        // Builds a tooltip from a config item ID alone, without an Item instance; a null parent
        // only logs a warning.
        if (parent == null)
        {
            Debug.LogWarning("Parent GameObject for Tip isn't EXIST!");
            return;
        }

        //生成需要调整坐标
        AssetBundleLoader.DelegateAdded action = (go) => { BaseTip.AdjustPosition(go.transform, goItem.transform); };

        G_ItemBase itBase = new G_ItemBase();
        if (ScriptInfo.GetItemBase(itemID, ref itBase))
        {
            if (itBase.iTID == ScriptInfo.ITEM_TYPE_EQUIPMENT)
            {
                EquipmentTip.Show(parent, itemID, action);
            }
            else
            {
                ItemTip.Show(parent, itemID, action);
            }
        }
        else
        {
            Debug.LogError("Item [" + itemID + "] not found in config!");
        }
    }

    public static void InitName(UILabel label, ref G_ItemBase itBase, int level = 0)
    {
        // Both branches build the same colored name; only the level suffix differs, "+5" for
        // ordinary items and a new line with "5级" for marrow.
        if (itBase.iTID != ScriptInfo.ITEM_TYPE_ELMMARROW)
        {
            label.text = GlobalMethod.getIDStr(itBase.iID) + ColorName(ref itBase);
            if (level > 0)
            {
                label.text += "[00FF00]+" + level + "[-]";
            }
        }
        else
        {
            label.text = GlobalMethod.getIDStr(itBase.iID) + ColorName(ref itBase);
            if (level > 0)
            {
                label.text += "[00FF00]\n" + level + "级[-]";
            }
        }
    }

    public static string ColorValue(ref G_ItemBase itBase)
    {
        // Returns only the opening color tag, so the caller must close it with [-].
        return string.Format("[{0}]", NGUITools.EncodeColor((Color)Item.ItemQualityColor[itBase.iQuality]));
    }

    public static string ColorName(ref G_ItemBase itBase, int nCut = int.MaxValue)
    {
        // nCut limits the name length through CutHanString, and the default int.MaxValue keeps the
        // whole name.
        return string.Format("[{0}]{1}[-]", NGUITools.EncodeColor((Color)Item.ItemQualityColor[itBase.iQuality]), GlobalMethod.CutHanString(Converter.RealTrim(ref itBase.szName), nCut));
    }

    public static string ColorName(int itemID, int nCut = int.MaxValue)
    {
        G_ItemBase itBase = GetBase(itemID);
        return ColorName(ref itBase, nCut);
    }

    public static string QuoteName(ref G_ItemBase itBase, int Count = 0)
    {
        // Wraps the trimmed name in full-width brackets and the quality color; a positive Count
        // appends "x3"-style text after it.
        string c = NGUITools.EncodeColor((Color)Item.ItemQualityColor[itBase.iQuality]);
        System.Text.StringBuilder szVal = new System.Text.StringBuilder();
        szVal.AppendFormat("[{0}]［{1}］[-]", c, Converter.RealTrim(ref itBase.szName));
        if (Count > 0)
        {
            szVal.Append('x').Append(Count.ToString());
        }
        return szVal.ToString();
    }

    public static string QuoteName(int itemID, int Count = 0)
    {
        G_ItemBase itBase = GetBase(itemID);
        return QuoteName(ref itBase, Count);
    }

    //描述
    public static string ColorDesc(string strDesc)
    {
        // Wraps description text in a fixed NGUI color tag.
        return "[E6C35C]" + strDesc + "[-]";
    }
}
