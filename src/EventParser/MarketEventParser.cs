/*
 * Handles market replies under the city market main command; each listed sub-message has a handler
 * of the same name. Goods updates go either into the shared GlobalData shop and mall tables or
 * into the player's own BlackShop and PersonalShop tables, depending on the market type. Refresh
 * messages rebuild those tables. The SHOPPING info and personal-market messages are decoded by
 * MasterMessage.Parse under the enter-environment command and then redraw the matching window.
 * Failures show text from ErrTxtMarket or a fixed string.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarketEventParser : EventParser
{
    /// <summary>
    /// Only these two failure codes have text here, keyed by the MARKET_FAIL value cast to int.
    /// </summary>
    private readonly XMap<int, string> ErrTxtMarket = new XMap<int, string>
    {
        { (int)MARKET_FAIL.MAEKET_DIAMOD_LACK, "钻石不足" },
        { (int)MARKET_FAIL.MARKET_BAG_FULL, "背包已满！" },
    };

    public override CMD_GAME MainMessage
    {
        get { return CMD_GAME.MAIN_G_MARKET_EVENT_CITY; }
    }

    /// <summary>
    /// A new list is built on every read.
    /// </summary>
    public override List<CMD_GAME> listSubMessages
    {
        get
        {
            List<CMD_GAME> list = new List<CMD_GAME>();
            list.Add(CMD_GAME.SUB_G_MARKET_PUSH_BLACK);
            list.Add(CMD_GAME.SUB_G_MARKET_PUSH_MALL);

            list.Add(CMD_GAME.SUB_G_MARKET_RESERVE_UPDATE);
            list.Add(CMD_GAME.SUB_G_MARKET_REFRESH);
            list.Add(CMD_GAME.SUB_G_MARKET_REFRESH_BLACK);
            list.Add(CMD_GAME.SUB_G_MARKET_REQUEST_FAIL);
            list.Add(CMD_GAME.SUB_G_MARKET_UPDATE_MASTER);
            list.Add(CMD_GAME.SUB_G_MARKET_DATA_ERROR);

            list.Add(CMD_GAME.SUB_G_SHOPPING_INFO);
            list.Add(CMD_GAME.SUB_G_SHOPPING_MALL_INFO);
            list.Add(CMD_GAME.SUB_G_SHOPPING_BLACKMARKET_INFO);

            list.Add(CMD_GAME.SUB_G_MARKET_PARSONAL);

            return list;
        }
    }

    void Start() { }

    void Update() { }

    /// <summary>
    /// The two push messages are accepted but have no effect.
    /// </summary>
    void SUB_G_MARKET_PUSH_BLACK(CMD_Net_Mes nm) { }

    void SUB_G_MARKET_PUSH_MALL(CMD_Net_Mes nm) { }

    void SUB_G_MARKET_RESERVE_UPDATE(CMD_Net_Mes nm)
    {
        CMD_G_MarketGoodsInfo st = Converter.Bytes2Struct<CMD_G_MarketGoodsInfo>(nm.byteData);
        // iIndex holds the market type here, not a bag slot; it appears in the log line below.
        CMD_G_ItemData item = new CMD_G_ItemData { iIndex = st.iMarketType, iID = st.iGoodsID, iCount = st.iNum };
        switch (st.iMarketType)
        {
            // Normal and mall stock is written whole into the shared tables, keyed by goods ID.
            case ScriptInfo.MARKET_NORMAL_TYPE:
                PlayerData.GlobalData[PlayerData.G_SHOP, item.iID] = item;
                break;
            case ScriptInfo.MARKET_MALL_TYPE:
                PlayerData.GlobalData[PlayerData.G_MALL, item.iID] = item;
                break;
            case ScriptInfo.MARKET_BLACK_TYPE:
            case ScriptInfo.MARKET_BLACK_PAY_TYPE:
                // For black-market types, the stored player entry is read, only its count is
                // replaced, and it is written back, so its other fields stay as they were.
                CMD_G_ItemData itemShop = PlayerData.MyData.GetData<CMD_G_ItemData>(PlayerData.BlackShop, item.iID);
                itemShop.iCount = item.iCount;
                PlayerData.MyData[PlayerData.BlackShop, item.iID] = itemShop;
                break;
            case ScriptInfo.MARKET_PARSONAL_TYPE:
                CMD_G_MarketPersonalInfo itemPersonal = PlayerData.MyData.GetData<CMD_G_MarketPersonalInfo>(PlayerData.PersonalShop, item.iID);
                itemPersonal.iGoodsCount = item.iCount;
                PlayerData.MyData[PlayerData.PersonalShop, itemPersonal.iGoodsID] = itemPersonal;
                break;
            default:
                // An unknown market type returns before the log and the redraw.
                return;
        }

        Debug.Log("Shop:" + item.iIndex + "; ID:" + item.iID + "; Cnt:" + item.iCount);
        MasterWnd.UpdateDisplay<ShopWnd>(item);
    }

    void SUB_G_MARKET_REFRESH(CMD_Net_Mes nm)
    {
        // Both shared tables are replaced with empty maps before the Init calls, so goods from
        // earlier stock do not survive the refresh.
        PlayerData.GlobalData[PlayerData.G_SHOP] = new XMap<long, System.ValueType>();
        PlayerData.GlobalData[PlayerData.G_MALL] = new XMap<long, System.ValueType>();
        MasterData.InitMarketNormalData();
        MasterData.InitMarketMallData();

        MasterWnd.UpdateDisplay<MasterShop>((XMap<long, System.ValueType>)PlayerData.GlobalData.GetDict(PlayerData.G_SHOP));
        MasterWnd.UpdateDisplay<MasterMall>((XMap<long, System.ValueType>)PlayerData.GlobalData.GetDict(PlayerData.G_MALL));
    }

    void SUB_G_MARKET_REFRESH_BLACK(CMD_Net_Mes nm)
    {
        CMD_G_MarketRefreshBlack st = Converter.Bytes2Struct<CMD_G_MarketRefreshBlack>(nm.byteData);
        CMD_G_ItemData item = new CMD_G_ItemData();
        G_MarketBlackGoods goods = new G_MarketBlackGoods();

        // The six goods IDs fill black-shop slots 1 to 6 in order. A slot is written only when the
        // conversion returns true; otherwise it keeps its previous entry. The same goods and item
        // variables are reused for every call.
        if (MasterData.BlackGoodDataToItemData(ref goods, ref item, st.iGoodsID1))
            PlayerData.MyData[PlayerData.BlackShop, 1] = item;
        if (MasterData.BlackGoodDataToItemData(ref goods, ref item, st.iGoodsID2))
            PlayerData.MyData[PlayerData.BlackShop, 2] = item;
        if (MasterData.BlackGoodDataToItemData(ref goods, ref item, st.iGoodsID3))
            PlayerData.MyData[PlayerData.BlackShop, 3] = item;
        if (MasterData.BlackGoodDataToItemData(ref goods, ref item, st.iGoodsID4))
            PlayerData.MyData[PlayerData.BlackShop, 4] = item;
        if (MasterData.BlackGoodDataToItemData(ref goods, ref item, st.iGoodsID5))
            PlayerData.MyData[PlayerData.BlackShop, 5] = item;
        if (MasterData.BlackGoodDataToItemData(ref goods, ref item, st.iGoodsID6))
            PlayerData.MyData[PlayerData.BlackShop, 6] = item;

        MasterWnd.UpdateDisplay<BlackShop>((XMap<long, System.ValueType>)PlayerData.MyData.GetDict(PlayerData.BlackShop));
    }

    void SUB_G_MARKET_REQUEST_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_MarketRequestFail st = Converter.Bytes2Struct<CMD_G_MarketRequestFail>(nm.byteData);
        // The message text is looked up by the failure enum; only the two codes listed in
        // ErrTxtMarket have an entry.
        Toast.Show(ErrTxtMarket[(int)st.enFail]);
    }

    void SUB_G_MARKET_UPDATE_MASTER(CMD_Net_Mes nm)
    {
        CMD_G_MarketMaster st = Converter.Bytes2Struct<CMD_G_MarketMaster>(nm.byteData);
        // Only gold and diamonds come from the message; the rest of the stored master data is kept
        // and published through SetMasterInfo.
        CMD_G_MasterData mas = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
        mas.iGold = st.iGold;
        mas.iDiamond = st.iDiamond;

        TownMain.SetMasterInfo(mas, false);
        MasterWnd.UpdateDisplay<ShopWnd>(null);
    }


    void SUB_G_SHOPPING_INFO(CMD_Net_Mes nm)
    {
        // Decoding is delegated to the enter-environment parser with the same sub code, which
        // fills the G_SHOP table before it is redrawn.
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_SHOPPING_INFO, nm);
        MasterWnd.UpdateDisplay<MasterShop>((XMap<long, System.ValueType>)PlayerData.GlobalData.GetDict(PlayerData.G_SHOP));
    }
    void SUB_G_SHOPPING_MALL_INFO(CMD_Net_Mes nm)
    {
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_SHOPPING_MALL_INFO, nm);
        MasterWnd.UpdateDisplay<MasterMall>((XMap<long, System.ValueType>)PlayerData.GlobalData.GetDict(PlayerData.G_MALL));
    }
    void SUB_G_SHOPPING_BLACKMARKET_INFO(CMD_Net_Mes nm)
    {
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_SHOPPING_BLACKMARKET_INFO, nm);
        MasterWnd.UpdateDisplay<BlackShop>((XMap<long, System.ValueType>)PlayerData.MyData.GetDict(PlayerData.BlackShop));
    }
    void SUB_G_MARKET_PARSONAL(CMD_Net_Mes nm)
    {
        // The personal shop table is passed to the MasterMall window after the enter-environment
        // parser has filled it.
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_MARKET_PARSONAL, nm);
        MasterWnd.UpdateDisplay<MasterMall>((XMap<long, System.ValueType>)PlayerData.MyData.GetDict(PlayerData.PersonalShop));
    }

    void SUB_G_MARKET_DATA_ERROR(CMD_Net_Mes nm)
    {
        // Shows a fixed data-error text; the payload is not read.
        Toast.Show("数据错误");
    }
}
