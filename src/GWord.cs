/*
 * Maps numeric game codes to Chinese display names for item types, equipment slots, enchant
 * families, effect attributes and resource types, and keeps one plain list of enchant tier names.
 * The enchant table takes its keys from ScriptInfo constants rather than literals.
 */
using System.Collections.Generic;

/// <summary>
/// In dictAttrType, keys 13 and 14 share the same life label, and key 5 has the same stamina text
/// in both dictAttrType and dictResType.
/// </summary>
public static class GWord {

	// 物品    Param.ItemType
	public static readonly XMap<int, string> dictItemType	= new XMap<int, string> {
		{0,	"材料"},
		{1,	"图纸"},
		{2,	"卷轴"},
		{3,	"碎片"},

		{4,	"装备"},
		{5,	"符文"},
		{6,	"宝箱"},
		{7,	"补给"},
		{8,	"宠物蛋"},
	};

	// 装备    Param.EquipType
	public static readonly XMap<int, string> dictEquipType	= new XMap<int, string> {
		{11,	"衣服"},
		{13,	"项链"},
		{12,	"勋章"},
		{14,	"戒指"},

		{15,	"武器"},
		{16,	"帽子"},
	};

	// 附魔属性
	public static readonly XMap<int, string> dictEnchantType		= new XMap<int, string> {
		{ScriptInfo.ENCHANT_ZEUS, "宙斯"},
		{ScriptInfo.ENCHANT_POSEIDON, "波塞冬"},
		{ScriptInfo.ENCHANT_ARES, "阿瑞斯"},
		{ScriptInfo.ENCHANT_HARDESS, "哈迪斯"},
		{ScriptInfo.ENCHANT_HERA, "赫拉"},
		{ScriptInfo.ENCHANT_ATHENA, "雅典娜"},
	};
    /// <summary>
    /// Read by position, with the three names at indices 0 to 2; the field is neither readonly nor
    /// const, so any code can change it.
    /// </summary>
    public static List<string> liEnchantIdx = new List<string>() {
        "愤怒",
        "狂暴",
        "魔化",
    };

	// 属性    EffectAttr
	public static readonly XMap<int, string> dictAttrType	= new XMap<int, string> {
		{0,	""},
		{13,	"生命"},
		{14,	"生命"},
		{15,	"能量"},
		{16,	"攻击"},
		{17,	"防御"},
		{18,	"力量"},
		{19,	"体质"},
		{20,	"精神"},
		{21,	"意志"},
        {22, "命中" },
        {23, "闪避" },
        {24, "暴击" },
        {25, "免爆" },
        {26, "伤害" },
        {27, "免伤" },
		{41,	"生命回复"},
		{42,	"能量回复"},

		{34,	"内政收益"},
		{35,	"征战收益"},

		{5,	"体力"},

		{47,	"装备属性"},
	};

	// 资源    ECrystalType
	public static readonly XMap<int, string> dictResType	= new XMap<int, string> {
		{0,	""},
		{1,	"金币"},
		{2,	"钻石"},
		{4,	"食物"},
		{6,	"潜能"},
		{10,	"经验"},
		{11,	"声望"},
		{5,	"体力"},
		{43,	"贡献"},
		{44,	"资源"},
		{45,	"战魂"},
		{46,	"VIP提升一级"},
	};
}
