// 活动类型：G_ActiveEventData.iType（服务器活动表的类型值），ActivitiesData.GetFirstDataByType/GetCurDataByType 按它查活动
public enum ENUM_ActiveType
{
    ACTIVE_FIRST_CHARGE     = 19,   // 首充礼包：MainUI.ClickFirstCharge、FirstChargePanel 都按 19 取
    ACTIVE_LIMITGIFT        = 20,   // 限时礼包：MainUI.OnButtonLimitGift 打开 BuyGiftBagPanel.Create(20)
    ACTIVE_ONLINEGIFT       = 21,   // 在线礼包：ActivitiesData.FindCurOnlineGift 按 21 取
    ACTIVE_LOTTERY          = 22,   // 金币大转盘：ActivitiesData.GetCompeleteState 对 22 查转盘次数
    ACTIVE_LUCK_MONEY       = ACTIVE_LOTTERY,   // 活动面板里同样打开转盘界面 LotteryActivitiesPanel
    ACTIVE_VIP              = 27,   // VIP：GetCompeleteState 对 27 查 VIP 是否已满
    ACTIVE_DAILY_LOGIN      = 29,   // 每日登录：GetCompeleteState 对 29 用 MainUI.CalcDailyStatus
    ACTIVE_RED_BAG          = 32,   // 加班费红包：WorkerMain 按 32 取，ActivitiesNetMsg 对 32 派红包工人
    ACTIVE_TIME_COUNTDOWN   = 33,   // 倒计时：ActivitiesNetMsg.ManagerStatusChange 对 33 开启 TimeCountDown
    ACTIVE_BUY_GIFT         = 34,   // 购买礼包：BuyGiftBagPanel 对 34 显示礼包图
    ACTIVE_SERVER_PVE       = 38,   // 跨服战队战：WndServerClanPvPActivity 按 38 取活动
    ACTIVE_CLAN_PVP         = 39,   // 跨服战队战时间：WndServerClanPvPActivity 按 39 取，ActivitiesNetMsg 对 39 刷新八强
    ACTIVE_WISHING          = 40,   // 龙珠许愿：GetCompeleteState 对 40 查 DragonBallData

    // 以下类型值由代码推出: ActivityAwardItem 的说明 (1 累计充值, 2 单笔充值, 3 累计[消费]), ActivitiesData.ACTIVITY_ICON_NAME
    // 给 1, 3, 23, 24 各自的图标 (ActivityButton 按类型取图标), ActivitiesMainPanel 列出 1..35, MasterMall 的特卖页查 25
    ACTIVE_CHARGE           = 1,    // 累计充值（AccumulateChargePanel）
    ACTIVE_TYPE_CHARGE      = ACTIVE_CHARGE,
    ACTIVE_SINGLECHARGE     = 2,    // 单笔充值
    ACTIVE_TYPE_CONSUME     = 3,    // 累计消费（AccumulateChargePanel）
    ACTIVE_CDKEY            = 23,   // 兑换码
    ACTIVE_PHONEV           = 24,   // 手机验证
    ACTIVE_TYPE_MOBILE_CHECK = ACTIVE_PHONEV,   // 同上，都打开 PhoneVerficationPanel
    ACTIVE_DISCOUNT         = 25,   // 特卖
    ACTIVE_TYPE_TEMAI       = ACTIVE_DISCOUNT,
    ACTIVE_CITY_LIGHT       = ScriptInfo.ACTIVE_CITY_LIGHT,   // 城市灯光（CityDayAndLight）
    ACTIVE_YUANXIAO         = ScriptInfo.ACTIVE_NEW_YEAR,     // 元宵城市装扮（CityActivityFace）
}
