// 商城商品的状态 (商城表 G_MarketMallGoods.iGoodsStatus)，商城按它分页：普通、活动限定、活动专享
public enum G_Goods_State
{
	// 代码里没有定出这几个值：取平常的 0、1、2 (普通商品为 0，同普通商店表 iGoodsStatus 为 0 表示普通)
	SalesNormal = 0,    // 普通
	SalesLimit = 1,     // 活动限定
	SpecialLeft = 2,    // 活动专享 (个人商店, G_GetMarketPersonal)
}
