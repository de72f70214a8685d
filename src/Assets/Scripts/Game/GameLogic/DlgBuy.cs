/*
 * Runs one shared dialog that either buys from a shop slot or sells from a bag slot, and sends the
 * chosen quantity to the server. Show loads the prefab, reuses the static instance if there is
 * one, and calls the Init overload that matches the slot type; Init sets the unit price, the
 * starting amount and the button caption. Every change to the amount goes through the nAmount
 * setter. The setter checks the mall per-purchase cap, the stock count and, when buying, the bag
 * capacity from CalcBagLoadItems, and only then updates the price and input labels. The buy or
 * sell button sends a MasterMessage and closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyDialog : BaseDlg
{
    /// <summary>
    /// Instance reused by Show. OnButtonCancel clears it only while it still points to this dialog.
    /// </summary>
    private static BuyDialog mInstance;

    #region children

    public UILabel lbBtnCap;
    public Item item;
    public UILabel lbName;
    public UILabel lbPrice;
    public UISprite spMoney;
    public UIButton btnMax;
    public UIButton btnPlus;
    public UIButton btnMinus;
    public UIImageButton btnBuy;
    public UIInput inputAmount;

    #endregion

    private readonly string strPrice = "价格：    ";

    /// <summary>
    /// Set to true by the bag-slot Init. While it is true, the setter skips the bag-capacity check.
    /// </summary>
    private bool bSell;    // 购买 or 售出

    /// <summary>
    /// The validated amount, which OnButtonBuy puts into the purchase packet.
    /// </summary>
    public int Num { get { return nAmount; } }
    public int ItemID { get { return item.Data.iID; } }
    public int ItemCnt { get { return item.Data.iCount; } }

    /// <summary>
    /// Written only when every check in the setter passes, so a rejected value keeps the previous
    /// amount.
    /// </summary>
    private int mAmount;    // 购买 or 售出数量
    /// <summary>
    /// Values of 0 or less are ignored. With a mall cap of 10, asking for 12 shows the cap toast
    /// and leaves the amount unchanged.
    /// </summary>
    private int nAmount
    {
        get
        {
            return mAmount;
        }
        set
        {
            if (value > 0)
            {
                // Means no cap unless a mall goods record is found for this item.
                int OnceBuy = int.MaxValue;
                //检查商品购买数量限制
                ShopSlot shop = slot as ShopSlot;
                // Unity's bool conversion is false when the slot is not a ShopSlot.
                if (shop)
                {
                    G_MarketMallGoods good = new G_MarketMallGoods();
                    if (shop.Type == ShopWnd.ShopType.Mall)
                    {
                        if (ScriptInfo.GetMarketMallGood(ItemID, ref good))
                        {
                            OnceBuy = good.iOnceNum;
                        }
                    }
                }
                if (OnceBuy >= value)
                {
                    // An ItemCnt of -1 means the item has no stock limit.
                    if (ItemCnt == -1 || ItemCnt >= value)   // 无数量限制 or 有足够的数量
                    {
                        if (bSell || CalcBagLoadItems() >= value)   // 出售总可 or 背包可容纳
                        {
                            mAmount = value;
                            // The label shows the total, for example unit price 50 times amount 3
                            // gives 150.
                            lbPrice.text = strPrice + nPrice * mAmount;
                            inputAmount.label.text = mAmount.ToString();
                        }
                        else
                        {
                            Toast.Error(GSTR.dictErrorInfo, 4);
                            // If not even one item fits in the bag, the dialog destroys itself.
                            if (value == 1)  // 不可购买
                            {
                                Destroy(gameObject);
                            }
                        }
                    }
                    else
                    {
                        // 数量不足
                    }
                }
                else
                {
                    Toast.Show("每次购买数量上限: " + OnceBuy);
                }
            }
            else
            {
                // 不可售出0件
            }
        }
    }

    /// <summary>
    /// Comes from the item's SellPrice when selling, or is parsed from the shop slot's price label
    /// when buying.
    /// </summary>
    private int nPrice; // 商品单价
    /// <summary>
    /// Set by OnSubmit and consumed on the next Update.
    /// </summary>
    private bool bResetAmount;

    /// <summary>
    /// The slot type decides between buying and selling in OnButtonMax and OnButtonBuy.
    /// </summary>
    private Slot<Item, CMD_G_ItemData> slot;

    /// <summary>
    /// Button clicks reach these private handlers by method name, so renaming a handler breaks its
    /// button.
    /// </summary>
    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnMax.gameObject, gameObject, "OnButtonMax", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnPlus.gameObject, gameObject, "OnButtonPlus", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnMinus.gameObject, gameObject, "OnButtonMinus", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnBuy.gameObject, gameObject, "OnButtonBuy", UIButtonMessage.Trigger.OnClick);
    }

    void Update()
    {
        if (bResetAmount)
        {
            // The self-assignment reruns the setter, which rewrites the input label with the
            // stored amount and replaces any rejected typed value.
            nAmount = nAmount;
            bResetAmount = false;
        }
    }

    /// <summary>
    /// In a bag slot the maximum is the whole stack. In a shop it is the smallest of bag capacity,
    /// the mall cap, the affordable count and positive stock. For example capacity 40, cap 10, 500
    /// gold at price 60 (8) and stock 5 gives 5.
    /// </summary>
    private void OnButtonMax()
    {
        if (slot is BagSlot)
        {
            nAmount = ItemCnt;
        }
        else
        {
            ShopSlot shop = slot as ShopSlot;
            if (shop)
            {
                int AmountMax = CalcBagLoadItems();
                // The mall cap applies only when the current master window is a MasterMall and the
                // shop type is Mall.
                if (MasterWnd.Wnd is MasterMall)
                {
                    G_MarketMallGoods good = new G_MarketMallGoods();
                    if (shop.Type == ShopWnd.ShopType.Mall)
                    {
                        if (ScriptInfo.GetMarketMallGood(ItemID, ref good))
                        {
                            if (AmountMax > good.iOnceNum)
                            {
                                AmountMax = good.iOnceNum;
                            }
                        }
                    }
                }

                // Only the first nonzero price is used. If all prices are zero, curRes stays 0,
                // AmountMax drops to 0 or lower, and the setter ignores it.
                int curRes = 0;
                CMD_G_MasterData master = TownMain.GetMasterInfo();
                if (shop.priceGold != 0)
                {
                    curRes = master.iGold / shop.priceGold;
                }
                else if (shop.priceDiamond != 0)
                {
                    curRes = master.iDiamond / shop.priceDiamond;
                }
                else if (shop.priceItemID != 0)
                {
                    // Integer division rounds down. Owning 7 items at 3 per purchase allows 2.
                    curRes = MasterItem.GetItemCount(shop.priceItemID) / shop.priceItemNum;
                }
                if (AmountMax > curRes)
                {
                    AmountMax = curRes;
                }
                // Stock limits only when it is positive, so -1 (unlimited) is skipped.
                if (shop.Obj.Data.iCount > 0)
                {
                    if (AmountMax > shop.Obj.Data.iCount)
                    {
                        AmountMax = shop.Obj.Data.iCount;
                    }
                }

                nAmount = AmountMax;
            }
        }
    }

    private void OnButtonPlus()
    {
        ++nAmount;
    }

    private void OnButtonMinus()
    {
        // At an amount of 1 this is ignored, because the setter rejects 0.
        --nAmount;
    }

    /// <summary>
    /// The flag is set whether parsing succeeds or throws, so the next Update rewrites the label
    /// with the stored amount.
    /// </summary>
    private void OnSubmit(string text)
    {
        try
        {
            nAmount = int.Parse(text);
        }
        finally
        {
            bResetAmount = true;
        }
    }

    private void OnButtonBuy()
    {
        // The buy path checks gold, diamond and price-item needs together. An unused price
        // currency gives a count of 0.
        if (slot is ShopSlot)
        {
            ShopSlot shop = slot as ShopSlot;
            LackRes[] needs = new LackRes[3];
            needs[0].iType = (int)GuideLack.ELackType.ELT_RES;
            needs[0].iID = ScriptInfo.VALUE_TYPE_GOLD;
            needs[0].iCount = shop.priceGold * nAmount;
            needs[1].iType = (int)GuideLack.ELackType.ELT_RES;
            needs[1].iID = ScriptInfo.VALUE_TYPE_DIAMOND;
            needs[1].iCount = shop.priceDiamond * nAmount;
            needs[2].iType = (int)GuideLack.ELackType.ELT_ITEM;
            needs[2].iID = shop.priceItemID;
            needs[2].iCount = shop.priceItemNum * nAmount;
            // The purchase is sent only if CalcLackResource returns true.
            if (MasterData.CalcLackResource(ref needs))
            {
                ST_BuyInfo info = new ST_BuyInfo();
                info.iID = shop.BuyID;
                info.iCount = Num;
                info.iMarketType = (int)shop.Type;
                MasterMessage.Send("SendBuyGoods", info);
                OnButtonCancel();
            }
        }
        else // sell
        {
            Item it = slot.Obj;
            CMD_G_ItemData data = it.Data;
            // The data that is sent carries the chosen amount, not the full stack count.
            data.iCount = nAmount;
            G_ItemBase Base = it.Base;
            // Items with iTID 4 get an extra check of their equip record.
            if (Base.iTID == 4)
            {
                string alertStr = "提醒！\0您要出售的这件装备";
                CMD_G_EquipData equipdata = PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, it.Data.key);
                // A key of 0 means no separate equip record, so no warning lines are added.
                if (equipdata.key != 0)//非自身属性
                {
                    if (equipdata.iLevel > 0) alertStr += "\n强化等级为" + equipdata.iLevel;
                    for (int i = 0; i < equipdata.Gem.Length; ++i)
                    {
                        if (equipdata.Gem[i] != 0)
                        {
                            alertStr += "\n镶嵌有符文";
                            break;
                        }
                    }
                }
                // The text differs from the base only if an enhancement or gem line was appended.
                // In that case a confirmation box forwards data to SendSellItem, and this dialog
                // closes at once.
                if (alertStr != "提醒！\0您要出售的这件装备")
                {
                    alertStr += "\n[FF0000]确认要出售吗？[-]";
                    MessageBox.Show(MessageBox.MB.CONFIRM, alertStr, MasterMessage.Instance.gameObject, "SendSellItem", data, null, null, null);
                    OnButtonCancel();
                    return;
                }
                
            }
            MasterMessage.Send("SendSellItem", data);
            OnButtonCancel();
        }
    }

    private void OnButtonCancel()
    {
        // Keeps the static reference when a newer dialog has already replaced it.
        if (mInstance == this)
        {
            mInstance = null;
        }
        OnClose();
    }

    private void Init(ItemSlot slot)
    {
        // Selling mode, so the setter skips the capacity check.
        bSell = true;
        this.slot = slot;
        item.Init(slot.Obj.Data);
        item.lbCnt.text = string.Empty;
        // Must be set before nAmount, because the setter multiplies it into the price label.
        nPrice = item.SellPrice;
        // Starts at the whole stack count, clamped by the same setter rules.
        nAmount = item.Data.iCount;
        G_ItemBase toBase = item.Base;
        CMD_G_EquipData equipData = Item.GetEquipData(slot.Obj.Data.key);
        Item.InitName(lbName, ref toBase, equipData.iLevel);
        GlobalMethod.ScaleSprite(this.spMoney, 0, 25);
        inputAmount.label.text = nAmount.ToString();
        lbBtnCap.text = "出 售";
    }

    private void Init(ShopSlot good)
    {
        this.slot = good;
        item.Init(slot.Obj.Data);
        item.GetComponentInChildren<UILabel>().text = string.Empty;
        // int.Parse throws if the shop's price label is not a plain integer.
        nPrice = int.Parse(good.lbPrice.text);
        // If the bag cannot hold even this one item, the setter destroys the dialog.
        nAmount = 1;

        G_ItemBase toBase = item.Base;
        Item.InitName(lbName, ref toBase, 0);
        this.spMoney.atlas = good.icoMoney.atlas;
        this.spMoney.spriteName = good.icoMoney.spriteName;
        GlobalMethod.ScaleSprite(this.spMoney, 0, 25);
        inputAmount.label.text = nAmount.ToString();
        lbBtnCap.text = "购 买";
    }

    /// <summary>
    /// 计算背包可容纳的货物数量
    /// </summary>
    private int CalcBagLoadItems()
    {
        // Capacity equals stack size times empty bag slots plus the free space in each existing
        // stack. For example stack 99, 2 empty slots and stacks of 50 and 99 give 198 + 49 + 0 =
        // 247.
        G_ItemBase Base = item.Base;    // 商品

        // 商品栏位占用
        List<CMD_G_ItemData> the;
        the = new List<CMD_G_ItemData>();
        // Fills the list with every bag stack of this item ID.
        MasterItem.SearchItemData(Base.iID, the);

        // 玩家栏位未满占用
        int nPlayerSpareSlots = MasterItem.CalcEmptySlot(ScriptInfo.ITEM_SLOT_BAG);   // 玩家

        // 最大可购买量 = 物品栏位占用 + 玩家栏位未满占用
        int nAmount = Base.iStackNum * nPlayerSpareSlots;
        foreach (CMD_G_ItemData it in the)
        {
            GlobalMethod.Debug(it.iID, it.iIndex, it.iCount);
            nAmount += Base.iStackNum - it.iCount;
        }
        return nAmount;
    }

    public static void Show(Slot<Item, CMD_G_ItemData> slot)
    {
        BaseTip.Hide(null);
        // The prefab loads asynchronously, so the instance and Init run inside the callback.
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIDialog/BuyDialog", delegate(GameObject go)
        {
            if (mInstance == null)
            {
                // Only the first call creates the dialog under Unit.goTemp. Later calls re-Init
                // the same instance.
                mInstance = NGUITools.AddChild(Unit.goTemp, go).GetComponent<BuyDialog>();
            }
            
            ShopSlot shop = slot as ShopSlot;
            if (slot is ShopSlot)
            {
                mInstance.Init(shop);
            }
            else
            {
                // Any slot that is not a ShopSlot is treated as a bag ItemSlot.
                ItemSlot bag = slot as ItemSlot;
                mInstance.Init(bag);
            }

            // Opened after Init, so the labels already hold the new item.
            mInstance.OnOpen();
        });
    }

    /// <summary>
    /// Payload for SendBuyGoods. It holds the shop BuyID, the count, and the shop type as an int.
    /// </summary>
    public struct ST_BuyInfo
    {
        public int iID;
        public int iCount;
        public int iMarketType;
    }
}
