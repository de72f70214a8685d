/*
 * Holds the client's player-facing Chinese text as compile-time string constants, plus a few
 * read-only tables that map server result codes or enum values to messages. Many strings follow
 * shared conventions: {n} marks are .NET composite-format items, bracketed hex colors such as
 * [00FF00] are closed by [-], and NUL characters ('\0') split a dialog string into a title, a
 * message and sometimes button labels. The tables are XMap instances filled through collection
 * initializers. Some entries reuse constants declared here, so one wording can serve several
 * codes.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GSTR
{
	/// <summary>
	/// {0} is the space needed and {1} the space left, both in megabytes; formatting with 300 and
	/// 120 gives a message saying 300M are needed and 120M remain.
	/// </summary>
	public const	string		ERR_DiskFull				= "磁盘剩余空间不足！（需要{0}M，剩余{1}M）";

	public const	string		ERR_NetError				= "请确保网络正常后再登录游戏!";
	/// <summary>
	/// Four NUL-separated parts: a title, the message, a retry label and an exit label. Splitting
	/// on '\0' yields exactly four fields, so a NUL added inside any part would shift the button
	/// labels.
	/// </summary>
	public const	string		ASK_NetError				= "网络错误\0无法建立网络连接，请检查你的网络后重试\0重试\0退出";
	public const	string		TIP_Connecting				= "奋力连接中.....";
	public const	string		ERR_DBConnectFail			= "数据库连接失败!";
	public const	string		ERR_LoginFail_ValidateFail	= "身份验证过期，请重新登录！";
	/// <summary>
	/// Uses the same four-part layout, but nothing sits between the first two separators, so the
	/// message field is empty and only the title and the reconnect and exit labels carry text.
	/// </summary>
	public const	string		ERR_LoginFail_DataIncomplete= "登录失败\0\0重连\0退出";
	public const	string		WRN_ForceLogout				= "系统已强制您下线，请重新登录";
	public const	string		WRN_PlayerFull				= "当前服务器人数过多，请选择其他服务器";
	public const string			WRN_OtherClientLogin		= "账号在其他地方登陆";

	public const	string		ERR_AccountExists			= "账户名已存在";
	public const	string		ERR_AccountLength			= "账户名尺寸错误";
	public const	string		ERR_InvalidAccount			= "帐号错误";
	public const	string		ERR_InvalidPassword			= "帐号密码错误";
	/// <summary>
	/// {0} takes the customer-service contact, which is placed after the advice to use quick login.
	/// </summary>
	public const	string		ERR_LoginFail_Suggest		= "账号若无法正常登陆请使用快速登陆，或联系客服{0}";
	public const	string		ERR_LoginFail_DB			= "数据库错误";
	public const	string		ERR_LoginFail_Unkown		= "未知错误";
	public const	string		ERR_Account_Ban				= "账号已被封！";

	public const	string		TIP_BindAccount_Suc			= "账号绑定成功！";
	public const	string		ERR_BindAccount_Noneed		= "没有需要绑定账号！";
	public const	string		ERR_BindAccount_Fail		= "账号绑定失败！";
	public const	string		ERR_BindAccount_Unkown		= "未知错误";

	public const	string		TIP_NoServerList			= "无服务器列表";
	public const	string		TIP_ServerMaintenance		= "服务器正在维护！";
	public const	string		ERR_LoadServerListFail		= "加载游戏列表失败";

	/// <summary>
	/// Four parts again: title, confirmation question, confirm label and cancel label.
	/// </summary>
	public const	string		ASK_QuitGame				= "退出游戏\0确认要退出游戏吗？\0确认\0取消";
	/// <summary>
	/// Unlike the other ASK_ strings, this one has no NUL separators, so it is a single question
	/// with no title or button labels.
	/// </summary>
	public const	string		ASK_GoChargeForDiamond		= "您的钻石不足，是否进行充值？";
	/// <summary>
	/// {0} is the lord level that is required.
	/// </summary>
	public const	string		ERR_GradeFail_Higher		= "需要领主等级达到{0}";

	#region GameErr
	public const	string		ERR_NET_MSG_DATA_ERROR			= "数据错误";
	public const	string		ERR_NET_MSG_LACK_OF_EXP			= "经验值不足";
	public const	string		ERR_NET_MSG_HIGHEST_LEVEL		= "已经到达最高等级";
	public const	string		ERR_NET_MSG_LACK_OF_PRESTIGE	= "声望不足";
	public const	string		ERR_NET_MSG_HIGHEST_RANK		= "已经到达最高等级";
	public const	string		ERR_NET_MSG_LACK_OF_TALENT		= "潜能点数不足";
	public const	string		ERR_NET_MSG_NO_PREV_TALENT		= "前置神器未激活";
	public const	string		ERR_NET_MSG_NO_MASTER_GRADE		= "领主等级不足";
	public const	string		ERR_NET_MSG_LEARNED_TALENT		= "您已经激活了这个神器";
	public const	string		ERR_NET_MSG_NO_SKILL			= "未学会这个技能";
	public const	string		ERR_NET_MSG_POS_ERR				= "技能位置错误";
	public const	string		ERR_NET_MSG_LACK_OF_SKILLSOUL	= "技魂点数不足";
	public const	string		ERR_NET_MSG_LACK_OF_LEVEL		= "未达到需要等级";
	public const	string		ERR_NET_MSG_LEARNED_SKILL		= "您已经学会了这个技能";
	public const	string		ERR_NET_MSG_ITEM_MUST_INBAG		= "道具必须放在背包内";
	public const	string		ERR_NET_MSG_ITEM_CANNOT_SELL	= "该道具无法出售";
	public const	string		ERR_NET_MSG_LACK_OF_GOLD		= "金币不足";
	public const	string		ERR_NET_MSG_LACK_OF_FOOD		= "食物不足";
	public const	string		ERR_NET_MSG_LACK_OF_DIAMOND		= "钻石不足";
	public const	string		ERR_NET_MSG_LACK_OF_STONE		= "强化石不足";
	public const	string		ERR_NET_MSG_CANNOT_FORGE		= "该装备无法洗练（等级不足/品质不足）";
	public const	string		ERR_NET_MSG_HIGHEST_EQUIP_LEVEL	= "已经强化到最高等级";
	public const	string		ERR_NET_MSG_MAX_EQUIP_SLOT		= "已经达到最多插孔数";
	public const	string		ERR_NET_MSG_INHERIT_NO_SRC		= "被继承装备的强化等级不足";
	public const	string		ERR_NET_MSG_INHERIT_NO_DIFF		= "继承的双方是同一件装备";
	public const	string		ERR_NET_MSG_LACK_OF_ARMYCAMP	= "兵营等级不足";
	public const	string		ERR_NET_MSG_LACK_OF_ARMYLEVEL	= "军队等级不足";
	public const	string		ERR_NET_MSG_MAX_COOLDOWN		= "冷却时间达到上限";
	public const	string		ERR_NET_MSG_MAX_BAG_SLOT		= "背包格子已达到最大数量";
	public const	string		ERR_NET_MSG_NO_RANK				= "没有这个军衔等级";
	public const	string		ERR_NET_MSG_HAS_REQ				= "已经领取";

	public const	string		ERR_CLI_NOT_READY_INHERIT		= "请拖放装备到两个继承槽内";
	public const	string		TIP_INHERIT_SUCCESS				= "继承成功";
	public const	string		TIP_NOT_CONNECTED				= "没有网络连接";
	public const	string		TIP_CONNECTING					= "正在连接...";

	/// <summary>
	/// Maps the result code of a bag expansion to its text: -1 is the generic data error, 1 is too
	/// few diamonds and 2 means the bag is already at its maximum slot count. A collection
	/// initializer calls Add(key, value) for each pair, so XMap has to provide that method.
	/// </summary>
	public static readonly XMap<int, string> ErrTxtIncBagSlot	= new XMap<int, string> {
		{-1,	ERR_NET_MSG_DATA_ERROR},
		{ 1,	"钻石不足"},
		{ 2,	ERR_NET_MSG_MAX_BAG_SLOT},
	};
	/// <summary>
	/// Item, emblem, battle-flag and element result codes. Every code from 1 to 34 has an entry,
	/// listed partly out of numeric order (29 comes before 15). Codes -1, 101 and 102 all share the
	/// generic data-error text.
	/// </summary>
	public static readonly XMap<int, string> dictErrorInfo		= new XMap<int, string> {
		{-1,	ERR_NET_MSG_DATA_ERROR},
		{ 1,	"物品不存在"},
		{ 2,	"错误的物品信息"},
		{ 3,	"物品不能使用"},
		{ 4,	"背包已满！"},
		{ 5,	"缺少物品"},
		{ 6,	"未达到使用条件"},
		{ 7,	"未达到装备等级"},
		{ 8,	"生命值已满"},
		{ 9,	"法力值已满"},
		{10,	"您已经获得更强大的效果"},
		{11,	"类型不对"},
		{12,	ERR_NET_MSG_ITEM_MUST_INBAG},
		{13,	"金币不足"},
		{14,	ERR_NET_MSG_ITEM_CANNOT_SELL},

		{29,	"无法吞噬更高级的纹章"},
		{15,	"纹章等级已经达到最高级"},
		{16,	"纹章等级不够"},
		{17,	"装备失败，不可装备同类型纹章"},
		{18,	"类型错误"},
		{19,	"战旗不存在"},
		{20,	"战旗孔位未开启"},
		{21,	"战旗已达到最高等级"},

		{22,	"道具不足"},
		{23,	"指定元素不存在"},
		{24,	"元素微粒不能进行吞噬"},
		{25,	"缺少资源"},
		{26,	"未定义的消耗资源"},
		{27,	"背包中没有可以键吞噬的纹章"},
		{28,	"吞噬错误"},
		{30,	"纹章包已满！"},
		{31,	"开启魔盒至少需要两个背包格子"},
		{32,	"附魔未激活"},
		{33,	"不符合使用条件"},
		{34,	"某些部位不符合使用条件"},

		{101,	ERR_NET_MSG_DATA_ERROR},
		{102,	ERR_NET_MSG_DATA_ERROR},
	};
	/// <summary>
	/// Clan result codes, keyed 1 to 44 with no entry for 35. Code 36 refers to
	/// ERR_NET_BAG_NO_SPACE, which is declared further down; this compiles because const values are
	/// fixed at compile time, not in declaration order. Codes 20 and 21 carry green and red color
	/// tags. Code 41 ends with a colon and has no placeholder, so the remaining cooldown must be
	/// appended after it.
	/// </summary>
	public static readonly XMap<int, string> dictClanErrorTxt		= new XMap<int, string> {
		{1,  "等级不够"},
		{2,  "费用不够"},
		{3,  "非法名称！"},
		{4,  "战队已存在"},
		{5,  "战队未找到"},
		{6,  "战队已满员"},
		{7,  "玩家已加入别的战队"},
		{8,  "玩家不存在"},
		{9,  "队长必须出战"},
		{10,  "精英队员重复"},
		{11,  "非本队队员"},
		{12,  "粮食不够"},
		{13,  "钻石不足"},
		{14,  "不能踢出"},
		{15,  "道具不足"},
		{16,  "升级成功"},
		{17,  ERR_NET_MSG_DATA_ERROR},
		{18,  "今天的捐献次数已达到上限"},
		{19,  "不是队长"},
		{20,  "[00FF00]恭喜你！科技升级成功[-]"},
		{21,  "[FF0000]科技升级失败，继续努力[-]"},
		{22,  "没有此科技"},
		{23,  "战队等级不足"},
		{24,  "贡献不足"},
		{25,  "召唤成功"},
		{26,  "召唤次数不足"},
		{27,  "无召唤BOSS"},
		{28,  "已协助"},
		{29,  "奖励已领取"},
		{30,  "奖励领取成功"},
		{31,  "奖励领取次数"},
		{32,  "助阵成功"},
		{33,  "协助人满"},
		{34,  "没有召唤"},
		{36,  ERR_NET_BAG_NO_SPACE},
		{37,  "不是召唤成员"},
		{38,  "召唤战斗胜利"},
		{39,  "还没拥有此建筑/士兵"},
		{40,  "您不是VIP"},
		{41,  "现在暂时不能创建或加入战队！\n剩余冷却时间："},
		{42,  "没有通过BOSS！"},
		{43,  "科技已经达到等级上限"},
		{44,  "跨服战期间不能解散战队和踢出队友"},
	};
    /// <summary>
    /// Ten descriptions in ascending order of fight team level, each listing what that level
    /// unlocks; the last one announces the top level. The field is neither readonly nor const, so
    /// any code can replace or edit the list, and every reader then sees the change.
    /// </summary>
    public static List<string> listFightTeamSciDes = new List<string>() {
        "1、战队可在资源矿点占领一个矿点。\n2、战队开放粮食捐献、战魂捐献。",
        "1、开放新的战队科技内容：农田科技与金矿科技。\n2、农田科技开放等级为[00FF00]7[-]级。\n3、金矿科技开放等级为[00FF00]7[-]级。",
        "1、农田科技开放等级提升至[00FF00]8[-]级。\n2、金矿科技开放等级提升至[00FF00]8[-]级。\n3、开放造物主遗迹BOSS：巨蝎。",
        "1、战队可占领资源矿点数量[00FF00]+1[-]。\n2、农田科技开放等级提升至[00FF00]9[-]级。\n3、金矿科技开放等级提升至[00FF00]9[-]级。\n4、开放造物主遗迹BOSS:唤炎法师。",
        "1、开放新的战队科技内容：\n   1）领主力量与守护祝福，开放等级为[00FF00]5[-]级。\n   2）军队力量与守护祝福，开放等级为[00FF00]5[-]级。\n2、农田科技开放等级提升至[00FF00]10[-]级。\n3、金矿科技开放等级提升至[00FF00]10[-]级。\n4、开放造物主遗迹BOSS:骷髅领主。",
        "1、开放新的战队科技内容：\n   1）领主坚韧祝福，开放等级为[00FF00]6[-]级。\n   2）军队坚韧祝福，开放等级为[00FF00]6[-]级。\n   3）资源场科技。\n2、科技能力等级上限提升：\n   1）领主坚韧与守护祝福，开放等级提升至[00FF00]6[-]级。\n   2）军队坚韧与守护祝福，开放等级提升至[00FF00]6[-]级。\n3、开放造物主遗迹BOSS:黑骑士。",
        "1、战队可占领资源矿点数量+1。\n2、科技能力等级上限提升：\n   1）领主坚韧、守护与力量祝福，开放等级提升至[00FF00]7[-]级。\n   2）军队坚韧、守护与力量祝福，开放等级提升至[00FF00]7[-]级。\n3、开放造物主遗迹BOSS:黑法师。",
        "1、科技能力等级上限提升：\n   1）领主坚韧、守护与力量祝福，开放等级提升至[00FF00]8[-]级。\n   2）军队坚韧、守护与力量祝福，开放等级提升至[00FF00]8[-]级。\n2、开放造物主遗迹BOSS:双头龙。",
        "1、科技能力等级上限提升：\n   1）领主坚韧、守护与力量祝福，开放等级提升至[00FF00]9[-]级。\n   2）军队坚韧、守护与力量祝福，开放等级提升至[00FF00]9[-]级。\n2、开放造物主遗迹BOSS:雪猿。",
        "[00FF00]恭喜您，您的战队已达到最高等级！[-]\n1、科技能力等级上限提升：\n   1）领主坚韧、守护与力量祝福，开放等级提升至[00FF00]10[-]级。\n   2）军队坚韧、守护与力量祝福，开放等级提升至[00FF00]10[-]级。\n2、开放造物主遗迹BOSS:寒冰怪。",
    };

	#endregion // GameErr
    #region RegionErr
    /// <summary>
    /// The gold and diamond texts in this region repeat the wording of ERR_NET_MSG_LACK_OF_GOLD and
    /// ERR_NET_MSG_LACK_OF_DIAMOND as separate literals, so editing one does not change the other.
    /// </summary>
    public const string ERR_NET_REGION_REGION_UNLOCK	= "用户已解锁";
    public const string ERR_NET_REGION_NO_REGION		= "区域不存在";
    public const string ERR_NET_REGION_NO_LINK_REGION	= "没有邻接区域开发";
    public const string ERR_NET_REGION_MASTER_LEVEL		= "领主等级不够";
    public const string ERR_NET_REGION_GLOD_LACK		= "金币不足";
    public const string ERR_NET_REGION_DIAMOD_LACK		= "钻石不足";
    #endregion
    #region TaskErr
    /// <summary>
    /// The embedded newline splits this message over two lines.
    /// </summary>
    public const string ERR_NET_TASK_BAG_FULL			= "背包空间不足\n请先整理背包后再领取奖励哦!亲";
    public const string ERR_NET_TASK_DIAMOD_LACK		= "钻石不足";
    public const string ERR_NET_TASK_UNCOMPLETED		= "任务未完成";
    #endregion
    #region CityErr
    public const string ERR_NET_IN_EVENT				= "目前正在执行事件";
    public const string ERR_NET_IN_PRODUCT				= "目前正在生产";
    public const string ERR_NET_IN_NEED_WAIT			= "还不能收获，需要等待";
    public const string ERR_NET_NO_WORKER				= "工人不足";
    public const string ERR_NET_ERR_PRODUCT_TYPE		= "生产类型错误（可能是生产类型没有开启）";
    public const string ERR_NET_NO_STAMINA				= "体力值不足";
    public const string ERR_NET_BUILDING_UPGRADE		= "建筑升级    ";
    public const string ERR_NET_BUINGING_EVENT			= "建筑事件中";
    /// <summary>
    /// Code 36 of dictClanErrorTxt uses this constant, so editing this text also changes that
    /// table's message.
    /// </summary>
    public const string ERR_NET_BAG_NO_SPACE			= "背包空间不足";
    public const string ERR_NET_NO_DIAMOD				= "钻石不足";
    public const string ERR_NET_NO_GOLD					= "金币不足";
    #endregion
	/// <summary>
	/// The two-character minimum appears only in the text; nothing in this class enforces it.
	/// </summary>
	public const    string      ERR_LOCAL_NAME_SHORT    = "名字不能少于2个字符";
	public const	string		ERR_LOCAL_NAME_ERR		= "名字中含有非法字符";

	public const    string      TXT_FightTeam_Name      = "战队名称";
	public const    string      TXT_FightTeam_Announce  = "欢迎来到部落！";
    /// <summary>
    /// {0} is the creation cost; the run of spaces before it is part of the string and appears in
    /// the formatted output.
    /// </summary>
    public const string TXT_CreateFightTeam_Cost        = "创建需要花费        {0}";
    /// <summary>
    /// {0} is the maximum name length in characters.
    /// </summary>
    public const string ERR_FightTeam_Name_Length       = "战队名称不可以超过{0}个字符";
    public const string ERR_FightTeam_Name_Empty        = "请输入战队名称！";
    public const string TXT_Default_RecruitInfo = "欢迎来到部落！";
    public const string TIP_FightTeam_Upgrade           = "你的战队升到了{0}级！";
    /// <summary>
    /// Two NUL-separated parts, an orange title and a warning, with no button labels, unlike the
    /// four-part ASK_ strings.
    /// </summary>
    public const string WRN_QuitFightTeam               = "[FF8401]退出战队[-]\0当前贡献度会清空，请慎重考虑！";
    public const string WRN_DismissFightTeam            = "[FF8401]解散战队[-]\0所有战队成员的贡献度会清空，请慎重考虑！";
    /// <summary>
    /// Two parts: a red title and the message that the leader cannot leave the team.
    /// </summary>
    public const string ERR_LeaderQuitFightTeam         = "[FF0000]出错了！[-]\0队长不能退出战队。";
    
    public const string ERR_FTBless_MaxGrade            = "科技已达到等级上限";
    public const string ERR_FTBless_UpperGrade          = "需要提升战队等级才可以升级该科技。";
	public const	string		ERR_FightTeam_UpperGrade	= "战队已达到等级上限";
	/// <summary>
	/// {0} is the current level and {1} the target level; 3 and 5 give a message that the team
	/// cannot go from level 3 to level 5.
	/// </summary>
	public const	string		ERR_FightTeam_JumpUpgrade	= "战队等级不能从{0}提升到{1}";
	/// <summary>
	/// {0} is the boss name, shown in green.
	/// </summary>
	public const	string		ERR_FightTeam_KillBoss		= "需要击杀BOSS[00FF00]{0}[-]";

	public const	string		ERR_SummonJoin_NoFightTeam	= "需要加入一个战队才能进入造物主遗迹";
	/// <summary>
	/// {0} is the fight team level needed to enter.
	/// </summary>
	public const	string		ERR_SummonJoin_NeedFtGrade	= "需要战队等级达到{0}才可进入幻境";
	public const	string		ERR_SummonJoin_NeedBuilding	= "需要拥有造物主遗迹才可进入幻境";

	public const	string		ERR_SummonFail_FightTeamGrade	= "战队等级不足，不能开启召唤法阵";
	public const	string		ERR_SummonFail_NotLeader		= "您不是战队队长，不能开启召唤法阵";

	public const	string		ERR_SummonChest_Opened			= "这个宝箱已经被打开了！";
	public const	string		ERR_SummonChest_Normal			= "您已经领取了一个普通宝箱";
	public const	string		ERR_SummonChest_VIP				= "您已经领取了一个VIP宝箱";
	public const	string		ERR_SummonChest_NotVIP			= "您不是VIP，不能领取VIP宝箱";
	public const	string		ERR_SummonChest_NoFight			= "您没有参加本次挑战，不能打开宝箱";
	/// <summary>
	/// {0} is the minimum number of participants.
	/// </summary>
	public const	string		ERR_SummonFight_Involed			= "参与人数少于{0}人，无法进行挑战！";


	public const    string      ERR_FightTeam_NotLeader			= "您不是战队队长";
	public const    string      ERR_FightTeam_NoTeam			= "你目前还没有加入任何战队！";
	public const    string      TIP_FightTeam_InviteSuc			= "已成功发出邀请";
	public const    string      TIP_CLAN_BOSS_SOMMON			= "战队BOSS已经被召唤！";

	/// <summary>
	/// {0} is the defeated boss's name, shown in green; the next line uses the same slot for the
	/// boss being summoned.
	/// </summary>
	public const	string		TIP_BossDefeated				= "已经击败了BOSS[00FF00]{0}[-]，快去查看战果吧";
	public const	string		TIP_BossSummoning				= "正在召唤BOSS[00FF00]{0}[-]，快去协助挑战吧";
	public const	string		ERR_BossSummonCount				= "今天召唤次数已经用尽";
	/// <summary>
	/// Two parts: a title, then a question where {0} is the name of the item, one unit of which is
	/// used per donation.
	/// </summary>
	public const	string		TIP_DonateItem					= "捐献道具\0此次捐献需要消耗1个{0}，是否确认捐献？";
	public const	string		TIP_DONATE_SUCCESS				= "捐献成功";
	public const	string		TIP_DONATE_FAIL					= "捐献失败";

	public const	string		ERR_FIGHTTEAM_BLESS_UPGRADE_FAIL = "科技升级失败";

	public const	string		TIP_DISMISS_CLAN_BOSS			= "召唤法阵解散了";
	public const	string		TIP_SET_ELITE_SUC				= "出战设置成功";

	/// <summary>
	/// This prompt and the next are two-part title and question strings, with no button labels.
	/// </summary>
	public const	string		ASK_LEADER_LEAVE_SUMMON			= "提示\0关闭界面会关闭召唤法阵，是否确定？";
	public const	string		ASK_MEMBER_LEAVE_SUMMON			= "提示\0关闭界面会离开召唤法阵，是否确定？";
	public const	string		TIP_LEAVE_SUMMON_BOSS			= "您离开了召唤法阵";

	public const	string		ENCHANT_ERROR_REAPPLY			= "您已经领取过该奖励";
	public const	string		ENCHANT_ERROR_CANNOT			= "还没有达到领取条件，继续努力吧";
	public const	string		ENCHANT_ERROR_ITEM_ERR			= "条件不足，无法使用该道具";
	/// <summary>
	/// Two parts: a title and a question asking whether to use the item even though some enchant
	/// conditions are unmet.
	/// </summary>
	public const	string		ENCHANT_ERROR_WARRNING			= "提示\0您有几项附魔属性没有达到条件，可能无法升级，是否任然使用该道具?";

	public const    string      MSG_WAITING_FOR_MASTERDATA      = "正在获取领主数据......";

	public const	string		PROMPT_TALENT_CAN_LEARN			= "新潜能可学";
	public const	string		PROMPT_GET_NEW_SKILL			= "学会新技能";
	public const	string		PROMPT_RANK_CAN_UPGRADE			= "军衔可提升";
	public const	string		PROMPT_FULL_STAMINA				= "体力满了啊";
	public const	string		PROMPT_COMBAT_FAIL				= "您输了，回去再练10年";
	public const	string		PROMPT_CITY_EVENT				= "打雷了，下雨了，快去收衣服啊";
	public const	string		PROMPT_WORKER_IDLE				= "工人偷懒了";
	public const	string		PROMPT_HARVEST					= "种瓜得瓜，种豆得豆";
	public const	string		PROMPT_GET_EQUIPMENT			= "获得了一件装备，变的更加强力了";

	public const	string		ERR_ARMY_ID					= "布阵失败：错误的士兵信息";
	public const	string		ERR_ARMY_CAMP				= "布阵失败：错误的兵营信息";
	public const	string		ERR_ARMY_MASTER				= "布阵失败：领主不在阵位";
	public const	string		ERR_ARMY_DUP				= "布阵失败：重复的士兵";
	public const	string		ERR_ARMY_COUNT				= "布阵失败：上阵人数过多";

	public const	string		TIP_SMS_SEND_SUC			= "短信发送成功";
	public const	string		TIP_END_FIRST_CHARGE		= "您已完成了首充活动";
	public const	string		ERR_PLATFORM_ANDROID		= "需要在安卓平台";
	public const	string		ERR_SMS_RMB					= "短信支付仅支持10元订单";
	public const	string		ERR_SMS_CLOSED				= "短信支付未开启";

	public const	string		ERR_CHOOSE_NO_ELM_FOR_EAT	= "请至少选择一个纹章或者微粒进行吞噬！";
	public const	string		ERR_FUNC_LOCK				= "该功能尚未开启";
    public const string ERR_PersonalShop_SoldOut = "您的角色已购买完该道具，终身无法再购买该限购道具。";
	public const	string		ERR_Shop_SoldOut			= "该道具已售罄";

    #region   Elm & SubElm
	public const	string		TIP_EAT_ELM_SUC				= "吞噬成功！";
	/// <summary>
	/// Two parts: a title, then an explanation with an embedded newline that ends in a confirmation
	/// question.
	/// </summary>
	public const	string		TIP_EatElm_All				= "一键吞噬\0自动选择最优的纹章，吞噬其他未装备的纹章和微粒。\n确认要执行吗？";
	public const	string		TIP_EatElm_MaxLevel			= "等级到达上限，无法吞噬";
	public const	string		TIP_EatElm_LackCost			= "消耗资源不足，无法吞噬";

	public const	string		ERR_EatElm_MaxLevel			= "纹章等级到达上限";
	public const	string		ERR_FORBIG_SWITCH_FLAG		= "战旗上的纹章进入了吞噬模式，禁止切换战旗";

	/// <summary>
	/// {0} is the battle-flag level needed to unlock the slot.
	/// </summary>
	public const	string		TIP_UnlockFlagSlot			= "解锁该孔位需要战旗提升至{0}级";
	public const	string		ERR_BattleFlag_MaxLevel		= "战旗已达到最高等级！";

	public const	string		ERR_LockElm_Equipped		= "不能锁定已装备的纹章";
	public const	string		ERR_EatElm_NotFoundElm		= "没有可以吞噬的纹章或者微粒";
	public const	string		ERR_EatElm_NoPriority		= "不能吞噬品质更高的纹章";
	public const	string		ERR_EatElm_ForbidMove		= "吞噬模式中，不允许移动纹章或微粒";
	/// <summary>
	/// Two parts: a title, then a question where {0} names the emblems being consumed.
	/// </summary>
	public const	string		TIP_EatFineMarrow			= "吞噬纹章\0您当前吞噬的纹章中包括{0}，是否确认吞噬？";
	#endregion // Elm

	#region   txt desc
	/// <summary>
	/// The yellow tag is closed by [-] only after the newline, so the color covers the whole first
	/// line; {0} is the level.
	/// </summary>
	public const	string		TXT_FightTeamUpgrade_Locked	= "[FFFF00]升至{0}级可解锁：\n[-]";
	public const	string		TXT_FightTeamUpgrade_Unlocked	= "[FFFF00]等级{0}已解锁：\n[-]";


	public const	string		TXT_BattleFlagUpgrade_Cap	= "升至{0}级可获得";
	/// <summary>
	/// {0} is the emblem slot number and {1} the bonus percentage; 3 and 10 give a line unlocking
	/// the third emblem slot and a second line with a 10% bonus.
	/// </summary>
	public const	string		TXT_BattleFlagUpgrade_Effect = "解锁第{0}个纹章位\n纹章加成提升{1}%";
	public const	string		ERR_Equip_In_EatMode			= "吞噬模式下不能进行该操作";
	/// <summary>
	/// Three lines: {0} is the participant count in light yellow, {1} a line of effect text, and
	/// {2} the minimum count in red.
	/// </summary>
	public const	string		TXT_SummonInvoled_Effect	= "参加人数：[FFEEAC]{0}[-]\n{1}\n[FF0000]最低召唤人数：{2}[-]";
	public const	string		TXT_SummonView_FightingPower	= "推荐出战战斗力：[FFEEAC]{0}[-]";

	public const    string      TXT_BossIsDead                  = "[FF0000]今日挑战已结束[-]";
	/// <summary>
	/// The tags are nested: the first [-] closes the yellow around {0}, and the last closes the
	/// outer green.
	/// </summary>
	public const    string      TXT_SummoningBoss               = "[00FF00]正在进行[FFFF00]{0}[-]魔神挑战[-]";
    #endregion


	#region   战役相关
	/// <summary>
	/// Keyed by ENUM_TopChallenge values rather than ints. The PAY text takes the diamond cost in
	/// {0}, and the TIME text ends with a colon and no placeholder, so the remaining time must be
	/// appended.
	/// </summary>
	public static readonly XMap<ENUM_TopChallenge, string> dictTopChallengErrorTxt		= new XMap<ENUM_TopChallenge, string> {
		{ENUM_TopChallenge.TOPCHANLLENGE_PAY,	"今天免费挑战次数已用完，是否花费{0}钻石立刻挑战？"},
		{ENUM_TopChallenge.TOPCHALLENGE_MAX_NUM,"今天挑战次数已达上限"},
		{ENUM_TopChallenge.TOPCHALLENGE_TIME,	"下次挑战剩余时间："},
		{ENUM_TopChallenge.TOPCHALLENGE_DATA,	ERR_NET_MSG_DATA_ERROR},
		{ENUM_TopChallenge.TOPCHALLENGE_DIAMOND,"钻石不足"},
		{ENUM_TopChallenge.TOPCHANLLENGE_USERID,"挑战用户错误"}
	};
	#endregion // 战役相关
    #region   跨服战相关
    /// <summary>
    /// Only three ServerClanPvPState values have labels: Final_Eight shows the quarter-final name,
    /// Final_Four the semi-final and Final_Two the final.
    /// </summary>
    public static readonly XMap<ServerClanPvPState, string> dictSCProgressTxt = new XMap<ServerClanPvPState, string> {
		{ServerClanPvPState.Final_Eight, "四强赛"},
        {ServerClanPvPState.Final_Four, "半决赛"},
        {ServerClanPvPState.Final_Two, "总决赛"}
	};
	
    #endregion // 跨服战相关

	public const	string		TIP_CONNECT_TIMEOUT				= "连接超时";
	/// <summary>
	/// Two parts: a title, then a question where {0} is the diamond cost and {1}, in green on a
	/// second line, is the number of slots added.
	/// </summary>
	public const	string		ASK_INCREACE_BAGSLOT			= "扩展背包\0需要消耗{0}钻石, 确认扩展吗？\n[00ff00]本次扩充可增加{1}个背包格子[-]";
	/// <summary>
	/// Two parts: a title, then a question where {0} is the gold cost of opening the socket.
	/// </summary>
	public const	string		ASK_PUNCH_EQUIP					= "装备打孔\0打开这个孔位将消耗{0}金币, 确认打孔吗？";

	public const	string		TIP_Operation_TooOften			= "请稍后再进行此操作";

	public const	string		TIP_RANK_UPGRADE_SUC			= "军衔提升成功！";

	public const	string		TIP_MASTER_MUST_EMBATTLE		= "领主必须上阵";

	public const string TIP_CHOOSE_SKILL_FIRST                  = "请选择一个技能";

	/// <summary>
	/// There is no placeholder here, so the level must be appended after the text.
	/// </summary>
	public const string TIP_MASTER_UPGRADE_TO                = "领主等级到达";
	public const string TIP_TOO_MANY_EMBATTLE = "上阵单位过多";

	public const	string		TIP_CASTSLOT_FULL				= "没有空余的技能栏";
	public const	string		TIP_SKILL_EQUIPED				= "该技能已装备";

	/// <summary>
	/// FAIL is for the player's own capture attempt failing, while FAILED is for the team's seat
	/// being taken by another team.
	/// </summary>
	public const string SC_SEAT_BATTLE_RESULT_FAIL              = "抢夺席位失败，请继续努力！";
	public const string SC_SEAT_BATTLE_RESULT_FAILED            = "你的席位被其他战队抢占了，赶快抢回来吧";
	public const string SC_SEAT_BATTLE_RESULT_WIN               = "恭喜你获得了一个席位，请保持到下一个活动开启";
	/// <summary>
	/// Label for a seat that no clan holds.
	/// </summary>
	public const string SC_SEAT_NO_CLAN                         = "空席位";
}
