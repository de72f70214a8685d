/*
 * Shows one shop good with its name, price, currency icon and sold-out mark, and handles buying
 * it. AddObj reads data.iIndex as the shop type and fills the price fields from the matching
 * market table or from the player's personal-shop data. It then colours the button and price by
 * whether the player can pay. OnButtonBuy either calls SendBuyGood directly, opens a yes/no dialog
 * naming SendBuyGood, or opens BuyDialog. SendBuyGood checks diamonds itself and checks gold and
 * items through MasterData.CalcLackResource before sending SendBuyGoods.
 */
using UnityEngine;

public class ShopSlot : ItemSlot {
	
	public const string Prefab = "DynamicPrefabs/UIUnit/ShopSlot";
	
	public const int Width = 185;
	public const int Height = 135;
	
	public UIImageButton btnBuy;
	public UISprite icoMoney;
	public UILabel lbPrice;
	public UILabel lbName;
	GameObject goMark;
	
	/// <summary>
	/// Activity status of a normal-shop good. AddObj negates it when no activity with that id
	/// exists.
	/// </summary>
	[HideInInspector]
	public int goodStat = 0;
	/// <summary>
	/// Per-unit costs, kept positive. AddObj resets all four to 0 before each fill, so values from
	/// an earlier good never carry over.
	/// </summary>
	public int priceGold = 0;
	public int priceDiamond = 0;
	public int priceItemID = 0;	// 道具兑换
	public int priceItemNum = 0;
	/// <summary>
	/// Set by AddObj from the player's current stock. It drives the grey or green button skin and
	/// the price colour.
	/// </summary>
	[HideInInspector]
	public bool bBuyable = true;
	
	void Awake()
	{
		icoMoney = cachedTransform.FindChild("icoMoney").GetComponent<UISprite>();
		btnBuy = GetComponentInChildren<UIImageButton>();
		lbPrice = cachedTransform.FindChild("lbPrice").GetComponent<UILabel>();
		lbName = cachedTransform.FindChild("lbName").GetComponent<UILabel>();
		goMark = cachedTransform.Find("GOMark").gameObject;
		// Routes clicks on the buy button to OnButtonBuy on this object.
		GlobalMethod.RegistObjectMessage( btnBuy.gameObject, gameObject, "OnButtonBuy", UIButtonMessage.Trigger.OnClick );

		// The panel helpers go on both the slot and its button, so a swipe that starts on either
		// one still scrolls or switches the parent panel.
		UISwitchablePanel sp = cachedTransform.parent.GetComponent<UISwitchablePanel>();
		if( sp != null ) {
			gameObject.AddComponent<UISwitchPanelContants>().switchablePanel = sp;
			btnBuy.gameObject.AddComponent<UISwitchPanelContants>().switchablePanel = sp;
		}
		UIDraggablePanel dp = cachedTransform.parent.GetComponent<UIDraggablePanel>();
		if( dp != null ) {
			gameObject.AddComponent<UIDragPanelContents>().draggablePanel = dp;
			btnBuy.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = dp;
		}

		MvToggle = MoveToggle.None;
		// Offset where the item icon sits inside this larger slot.
		ObjPosition = new Vector3( -52, 24.5f, 0 );
	}
	
	public int BuyID
	{
		get
		{
			// In BlackShop, the GameObject's name is the purchase id and must parse as an integer,
			// or int.Parse throws. In other shops the good's item id is used.
			if( MasterWnd.Wnd is BlackShop ) //ID为位置
				return int.Parse( name );
			else //ID为商品ID
				return Obj.Data.iID;
		}
	}
	//抽取商城类型
	public ShopWnd.ShopType Type
	{
		get
		{
			ShopWnd swnd = MasterWnd.Wnd as ShopWnd ;
			if( swnd != null )
				return swnd.Type;
			// Returns None when the open window is not a ShopWnd.
			return ShopWnd.ShopType.None;
		} 
	}
	
	void	SendBuyGood( int nAmount ) //发送购买物品
	{
		CMD_G_MasterData masterData = TownMain.GetMasterInfo();
		// Diamonds are checked here first. With 100 held, a price of 30 and an amount of 4, the
		// result is -20, and the message reports 20 missing.
		int Diamond = masterData.iDiamond - priceDiamond * nAmount * 1;
		if( Diamond < 0 ) {	// 钻石不足
			MessageBox.ShosLackDiamond( "缺少 " + (-Diamond) + " 钻石" );
		}
		else {
			LackRes[] res = new LackRes[2];
			// Gold and the exchange item are checked together, typed by MARKETGOODS. The goods
			// request goes out only when CalcLackResource returns true.
			res[0].iType = (int)MARKETGOODS.GOLD;
			res[0].iID = 1;
			res[0].iCount = priceGold * nAmount;
			res[1].iType = (int)MARKETGOODS.ITEM;
			res[1].iID = priceItemID;
			res[1].iCount = priceItemNum  * nAmount;
			
			if( MasterData.CalcLackResource( ref res ) ) {
				BuyDialog.ST_BuyInfo info = new BuyDialog.ST_BuyInfo{ iID = BuyID, iCount = nAmount, iMarketType = (int)Type } ;
				MasterMessage.Send( "SendBuyGoods", info );
			}
		}
	}

	void	OnButtonBuy( GameObject go )
	{
		// A count of 0 means nothing is left to sell. The toast for the personal shop's lifetime
		// limit differs from the plain sold-out one.
		if( Obj.Data.iCount != 0 ) { //有商品出售
			
			// Black-market goods are bought as the whole listed count. A diamond price asks first,
			// passing SendBuyGood's name and that count to MessageBox.Show.
			if( MasterWnd.Wnd is BlackShop ) { //黑市直接让服务端处理
				if( priceDiamond != 0 ) {
					MessageBox.Show( MessageBox.MB.YN, "购买商品\0是否要消耗" + priceDiamond + "钻石购买 " + Item.ColorName( Obj.Data.iID ) + " X " + Obj.Data.iCount, gameObject, "SendBuyGood", Obj.Data.iCount );
				}
				else
					SendBuyGood( Obj.Data.iCount );
			}
			else {
				G_MarketMallGoods gMarket = new G_MarketMallGoods();
				
				// Mall and personal goods are both read into the same struct. For any other type
				// neither lookup runs, and gMarket keeps the values its constructor gave it.
				if(Type == ShopWnd.ShopType.Mall )
					ScriptInfo.GetMarketMallGood( Obj.Data.iID, ref gMarket );
				else if( Type == ShopWnd.ShopType.Personal )
					ScriptInfo.G_GetMarketPersonal( Obj.Data.iID, ref gMarket );
				
				// A once-number of 1 buys a single unit directly, asking first when diamonds are
				// spent. Any other value opens BuyDialog so the amount can be chosen.
				if( gMarket.iOnceNum == 1 ) { //一回买一枚
					if( priceDiamond != 0 ) {
						MessageBox.Show( MessageBox.MB.YN, "购买商品\0是否要购买" + Item.ColorName( gMarket.iGoodsID ), gameObject, "SendBuyGood", gMarket.iOnceNum );
					}
					else
						SendBuyGood( gMarket.iOnceNum );
				}
				else
					BuyDialog.Show( this );
			}
		}
		else { //先检查个人商城的出售标志
			if( Type == ShopWnd.ShopType.Personal )
				Toast.Show("您的角色已购买完该道具，终身无法再购买该限购道具。");
			else
				Toast.Show("该道具已售罄");
		}

	}
	
	public override	void	AddObj( CMD_G_ItemData data, GameObject parent = null )
	{
		// An empty id clears the slot first; the base AddObj and the rest of this method still
		// run.
		if( data.iID == 0 ) {
			RemoveObj();
		}
		base.AddObj ( data, parent );
		// The sold-out mark shows when stock is 0.
		goMark.SetActive( data.iCount == 0 );
		
		G_ItemBase itBase = Item.GetBase( data.iID );
		lbName.text = Item.ColorName( ref itBase, 6 );
		// Multiplier for the stock checks and the shown price. It stays 1 unless a black-market
		// entry sets its once-number.
		int itemNum = 1;
		// 设定数据
		goodStat = 0;
		priceGold = 0;
		priceDiamond = 0;
		priceItemID = 0;
		priceItemNum = 0;
		
		G_MarketNormalGoods normalMarket = new G_MarketNormalGoods();
		G_MarketMallGoods mallMarket = new G_MarketMallGoods();
		G_MarketBlackGoods blackMarket = new G_MarketBlackGoods();
		// Here iIndex carries the shop type, not a bag position.
		switch( data.iIndex )
		{
		case (int)ShopWnd.ShopType.Normal: {
			ScriptInfo.GetMarketNormalGood( data.iID, ref normalMarket );
			// Table costs are negated: a stored -200 gold becomes a priceGold of 200.
			priceGold = -normalMarket.iGold;
			priceDiamond = -normalMarket.iDiamod;
			priceItemID = normalMarket.iItemID;
			priceItemNum = -normalMarket.iNum;
			goodStat = normalMarket.iGoodsStatus;
			// A status of 7 with no activity 7 in ActivitiesData becomes -7.
			if( goodStat != 0 && ActivitiesData.GetByID( normalMarket.iGoodsStatus ) == null )
				goodStat = -goodStat;
			//商品活动状态
		}break;
		case (int)ShopWnd.ShopType.Mall: {
			ScriptInfo.GetMarketMallGood( data.iID, ref mallMarket );
			priceDiamond = -mallMarket.iDiamod;
		}break;
		case (int)ShopWnd.ShopType.Black:
		// Both black-market types read the same table, and itemNum becomes its once-number.
		case (int)ShopWnd.ShopType.Black + 1: {
			itemNum = 0;
			ScriptInfo.GetMarketBlackGood( data.iID, ref blackMarket );
			priceGold = -blackMarket.iGold;
			priceDiamond = -blackMarket.iDiamod;
			itemNum = blackMarket.iOnceNum;
		}break;
		case (int)ShopWnd.ShopType.Personal: {
			CMD_G_MarketPersonalInfo data1 = PlayerData.MyData.GetData<CMD_G_MarketPersonalInfo>( (int)MyData.PERSONALGOODS, data.iID );
			// A personal good with id 0 leaves every price at 0. Otherwise iNum is charged as
			// bound gold or as diamonds, as iType says.
			if( data1.iGoodsID != 0 ) {
				if( data1.iType == (int)CURRENCE.GOLD_BIND )
					priceGold = -data1.iNum;
				else if( data1.iType == (int)CURRENCE.DIAMOND )
					priceDiamond = -data1.iNum;
			}
		}break;
		}
		
		// 其他货币消耗
		int price = 0;
		bBuyable = true;
		// icon及文本颜色设置
		if( priceItemID != 0 && priceItemNum != 0 ) {
			// The exchange item takes priority over gold and diamonds when both its id and its
			// number are set. Its icon is set in the atlas callback, which reads itBase after
			// GetItemBase has refilled it.
			ScriptInfo.GetItemBase( priceItemID, ref itBase );
			AssetBundleLoader.LoadAtlas( "DynamicPrefabs/Icon/ICOItem", icoMoney, ( atlas, sp )=>{ 
				sp.spriteName = Converter.RealTrim( ref itBase.szIcon );
			});
			price = priceItemNum;
			if( MasterItem.GetItemCount( priceItemID ) < priceItemNum * itemNum )
				bBuyable = false;
		}
		else {
			// Otherwise gold is shown when it is nonzero, else diamonds, even when the diamond
			// price is 0.
			CMD_G_MasterData masterData = PlayerData.MyData.GetData<CMD_G_MasterData>();
			// 请求 atlas
			icoMoney.atlas = btnBuy.target.atlas;
			if( priceGold != 0 ) {
				//绑定金币显示
				price = priceGold;
				icoMoney.spriteName = CRes.dictIconName[(int)CURRENCE.GOLD_BIND];
				// With 50 gold per unit and an itemNum of 3, 150 gold is needed.
				if( masterData.iGold < priceGold * itemNum )
					bBuyable = false;
			}
			else {  
				//钻石显示
				price = priceDiamond;
				icoMoney.spriteName = CRes.dictIconName[(int)CURRENCE.DIAMOND];
				if( masterData.iDiamond < priceDiamond  * itemNum )
					bBuyable = false;
			}
			icoMoney.MakePixelPerfect();
		}
		GlobalMethod.ScaleSprite( icoMoney, 25 );
		// For example, 20 diamonds with an itemNum of 5 shows 100.
		lbPrice.text = ( price * itemNum ).ToString();

		// An unaffordable good gets a grey button and a red price; an affordable one gets the
		// green skins and a green price.
		if( !bBuyable ) {
			GlobalMethod.SetImageButtonSkin( btnBuy, "bt_hui", "bt_hui", "bt_hui" );
			lbPrice.color = Color.red;
		}
		else{
			GlobalMethod.SetImageButtonSkin( btnBuy, "bt_lv", "bt_lv", "bt_cheng" );
			lbPrice.color = NGUIMath.HexToColor( 0x0E7300FFu );
		}
	}
}
