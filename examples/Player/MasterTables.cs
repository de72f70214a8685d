// The Player's scene and prefab tables for the master's windows: details, bag, equipment, smithing, skills, talents, battle array, element power.
using UnityEngine;

public static partial class Program
{
    private static void FillMaster()
    {
        // 主界面的背包, 技能, 阵型按钮: MainUI.OnButtonPrefabWindow 按名字 "Button - X" 开 WndX (引导按 "Button - Array" 找, AwardItem 按 "Button - Item")
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnBag", Name("Button - Item"));
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnSkill", Name("Button - Skill"));
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnArray", Name("Button - Array"));
        foreach (string bt in new string[] { "btnBag", "btnSkill", "btnArray" })
            EngineLoop.AddScene("Town", ANCHOR + "PanelUI/" + bt, Message("OnButtonPrefabWindow", "Camera/Anchor/PanelUI"));
        // 头像: MainUI.ShowOverview 开天赋窗口 (引导按此路径点)
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/TOPLEFT/GOPortrait/FullInfo/GOIcon/Icon - Master", Message("ShowOverview", "Camera/Anchor/PanelUI"));
        // 格子的预制件不带格子脚本: 代码放好格子后按用处加上 (背包格 BagSlot, 商店格 ShopSlot; Slot.Create 取不到才加), 回收池再销毁其全部脚本
        NoScript("ItemSlot", typeof(ItemSlot));
        NoScript("ArmySlot", typeof(ArmySlot));
        NoScript("ItemEntrySlot", typeof(ItemEntrySlot));
        NoScript("ElmSlot", typeof(ElmSlot));
        // 格子的底图 (Unit 按图名取其选中与禁用的皮肤; 物品格的在 Program.cs)
        EngineLoop.AddPrefab("SkillSlot", "Bg", Field(typeof(UISprite), "mSpriteName", "win_dikuang"));
        EngineLoop.AddPrefab("ArmySlot", "Bg", Field(typeof(UISprite), "mSpriteName", "win_wenzhangdi1"));
        EngineLoop.AddPrefab("DlgNewSkill", "SkillSlot/Bg", Field(typeof(UISprite), "mSpriteName", "win_dikuang"));
        EngineLoop.AddPrefab("WndTalent", "skillLearn/Bg", Field(typeof(UISprite), "mSpriteName", "win_dikuang"));
        EngineLoop.AddPrefab("ItemTip", "slotItem/Bg", Field(typeof(UISprite), "mSpriteName", "win_beibaoge"));
        EngineLoop.AddPrefab("ElmSlot", "Bg", Field(typeof(UISprite), "mSpriteName", "win_beibaoge"));
        EngineLoop.AddPrefab("ItemEntrySlot", "Bg", Field(typeof(UISprite), "mSpriteName", "win_xiaokuang"));
        foreach (string wnd in new string[] { "WndSmithing", "WndEmbed", "WndForge" })
            EngineLoop.AddPrefab(wnd, "slotEquip/Bg", Field(typeof(UISprite), "mSpriteName", "win_beibaoge"));
        EngineLoop.AddPrefab("WndInherit", "slotSrc/Bg", Field(typeof(UISprite), "mSpriteName", "win_beibaoge"));
        EngineLoop.AddPrefab("WndInherit", "slotDst/Bg", Field(typeof(UISprite), "mSpriteName", "win_beibaoge"));
        // 领主的窗口: 预制件名与脚本名不同
        EngineLoop.AddPrefab("WndItem", "", typeof(MasterItem));
        // 背包的格子在 "Panel - Slots" 下 (引导按 "WndItem/Panel - Slots/<格>" 点)
        EngineLoop.AddPrefab("WndItem", "pnClip", Name("Panel - Slots"));
        // 背包的装备栏: 以装备位 (11..16) 命名, 在 "Panel - Back" 下 (MasterItem.EquipItem 按此查找)
        EngineLoop.AddPrefab("WndItem", "", Elements(typeof(MasterItem), "slotEquip", "Panel - Back/11", "Panel - Back/12", "Panel - Back/13", "Panel - Back/14", "Panel - Back/15", "Panel - Back/16"));
        EngineLoop.AddPrefab("WndDetail", "", typeof(MasterDetail));
        EngineLoop.AddPrefab("WndArray", "", typeof(MasterArray));
        // 军阶 (WndRank 带 MasterRank): 升级按钮在下一军阶的 GONext 下 (没有下一军阶时 InitRankStatus 隐藏其父物体)
        EngineLoop.AddPrefab("WndRank", "", typeof(MasterRank));
        EngineLoop.AddPrefab("WndRank", "", Ref(typeof(MasterRank), "btnUpgrade", "GONext/btnUpgrade"));
        EngineLoop.AddPrefab("WndSkill", "", typeof(MasterSkill));
        EngineLoop.AddPrefab("WndTalent", "", typeof(MasterTalent));
        EngineLoop.AddPrefab("WndEnchant", "", typeof(MasterEnchant));
        EngineLoop.AddPrefab("WndSmithing", "", typeof(MasterSmithing));
        EngineLoop.AddPrefab("WndInherit", "", typeof(MasterInherit));
        EngineLoop.AddPrefab("WndDesign", "", typeof(EquipDesignWnd));
        EngineLoop.AddPrefab("WndForge", "", typeof(MasterForge));
        EngineLoop.AddPrefab("WndEmbed", "", typeof(MasterEmbed));
        EngineLoop.AddPrefab("WndElmPower", "", typeof(ElmWndPower));
        EngineLoop.AddPrefab("WndMasterUpgrade", "", typeof(MasterUpgradeWnd));
        // 技能窗口的三行 (技能的 iSkillPos)
        EngineLoop.AddPrefab("WndSkill", "", Elements(typeof(MasterSkill), "goSkillRow", "goSkillRow0", "goSkillRow1", "goSkillRow2"));
        // 阵型窗口: 部队在 "Panel - Entries" 下, 五个阵位在 GOArray 下 (引导从 "WndArray/Panel - Entries/<部队>" 拖到 "WndArray/GOArray/0")
        EngineLoop.AddPrefab("WndArray", "pnClip", Name("Panel - Entries"));
        EngineLoop.AddPrefab("WndArray", "", Elements(typeof(MasterArray), "slotArray", "GOArray/0", "GOArray/1", "GOArray/2", "GOArray/3", "GOArray/4"));
        // 各阵位是前军, 中军或后军 (ArraySlot.ArrayIndexMap: 第 1..5 位)
        for (int i = 0; i < 5; i++)
            EngineLoop.AddPrefab("WndArray", "GOArray/" + i, Field(typeof(ArraySlot), "pos", (ArraySlot.ArrayPos)ArraySlot.ArrayIndexMap[i + 1]));
        // 镶嵌窗口的六个宝石孔: "GOGemSlots/Slot <i>" (MasterEventSender.SendEmbedEquip 按此查找), 各带其序号
        EngineLoop.AddPrefab("WndEmbed", "", Elements(typeof(MasterEmbed), "slotGem", "GOGemSlots/Slot 0", "GOGemSlots/Slot 1", "GOGemSlots/Slot 2", "GOGemSlots/Slot 3", "GOGemSlots/Slot 4", "GOGemSlots/Slot 5"));
        for (int i = 0; i < 6; i++)
        {
            EngineLoop.AddPrefab("WndEmbed", "GOGemSlots/Slot " + i, Field(typeof(GemSlot), "slotIndex", i));
            EngineLoop.AddPrefab("WndEmbed", "GOGemSlots/Slot " + i + "/Bg", Field(typeof(UISprite), "mSpriteName", "win_beibaoge"));
        }
        // 附魔窗口: 六个身体 ("small/GOBody/<身体>", MasterEnchant 按此点第一个可附魔的), 一个身体的三条属性 (单选, 同在 Attrs 下,
        // 选中时转动其选中图, 选中通知窗口的 OnActivate)
        EngineLoop.AddPrefab("WndEnchant", "", Elements(typeof(MasterEnchant), "unitEnchants", "small/GOBody/1", "small/GOBody/2", "small/GOBody/3", "small/GOBody/4", "small/GOBody/5", "small/GOBody/6"));
        for (int i = 1; i <= 6; i++)
            EngineLoop.AddPrefab("WndEnchant", "small/GOBody/" + i + "/Bg", Field(typeof(UISprite), "mSpriteName", "win_dikuang"));
        EngineLoop.AddPrefab("WndEnchant", "", Elements(typeof(MasterEnchant), "Attrs", "Attrs/1", "Attrs/2", "Attrs/3"));
        for (int i = 1; i <= 3; i++)
        {
            string attr = "Attrs/" + i;
            EngineLoop.AddPrefab("WndEnchant", attr, Ref(typeof(EnchantEntry), "radioButtonRoot", "Attrs"));
            EngineLoop.AddPrefab("WndEnchant", attr, Ref(typeof(EnchantEntry), "checkSprite", attr + "/Check"));
            EngineLoop.AddPrefab("WndEnchant", attr, Field(typeof(EnchantEntry), "startsChecked", false));
            EngineLoop.AddPrefab("WndEnchant", attr, Receiver("OnActivate", ""));
        }
        // 纹章窗口: 吞噬的确定与取消只在吞噬模式中出现 (ElmWndPower.EnterEatMode)
        EngineLoop.AddPrefab("WndElmPower", "btnConfirm", go => go.SetActive(false));
        EngineLoop.AddPrefab("WndElmPower", "btnCancel", go => go.SetActive(false));
        // 吞噬结果: 暴击数在其一组之下 (没有暴击时 DlgElmEatResult 隐藏这一组)
        EngineLoop.AddPrefab("DlgElmEatResult", "", Ref(typeof(DlgElmEatResult), "numCrit", "GOCrit/numCrit"));
        // 天赋窗口的学习按钮: 其图片是按钮上的精灵 (MasterTalent.Awake 就设它)
        EngineLoop.AddPrefab("WndTalent", "btnLearn", Ref(typeof(UIImageButton), "target", "btnLearn"));
        // 窗口的页签 (ButtonWnd, 点未选中的一页开其窗口; 本窗口的一页开始时选中): 领主 (MasterWnd.CheckMasterFunc 的次序) 与铁匠铺 (CheckSmithyFunc)
        NavigationButtons("MasterFrame/Button", 0, "WndItem", "WndDetail", "WndRank", "WndTalent", "WndEnchant");
        NavigationButtons("SmithyFrame/Button", 0, "WndSmithing", "WndEmbed", "WndDesign", "WndForge");
        // 铁匠铺窗口的装备列表 (ForgeWnd.pnChip) 在 "Panel - Entries" 下 (引导按 "WndSmithing/Panel - Entries/<格>" 点)
        foreach (string wnd in new string[] { "WndSmithing", "WndEmbed", "WndDesign", "WndForge", "WndInherit" })
            EngineLoop.AddPrefab(wnd, "pnChip", Name("Panel - Entries"));
        // 继承窗口: 两个继承格与继承按钮 (引导按这些名字拖放与点击)
        EngineLoop.AddPrefab("WndInherit", "slotSrc", Name("SlotParent"));
        EngineLoop.AddPrefab("WndInherit", "slotDst", Name("SlotChild"));
        EngineLoop.AddPrefab("WndInherit", "btnInherit", Name("Button - Inherit"));
    }
}
