// The Player's scene and prefab tables for the master's windows: details, bag, equipment, smithing, skills, talents, battle array, element power.
using System;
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
        // 格子的预制件不带格子脚本: 代码按用处加上 (背包格 BagSlot, 商店格 ShopSlot...), 回收池再销毁其全部脚本 (Slot.DestroyPooled)
        EngineLoop.AddPrefab("ItemSlot", "", go => UnityEngine.Object.DestroyImmediate(go.GetComponent<ItemSlot>()));
        // 格子的底图 (Unit 按图名取其选中与禁用的皮肤): 背包格
        EngineLoop.AddPrefab("ItemSlot", "Bg", Field(typeof(UISprite), "mSpriteName", "win_beibaoge"));
        EngineLoop.AddPrefab("SkillSlot", "Bg", Field(typeof(UISprite), "mSpriteName", "win_dikuang"));
        EngineLoop.AddPrefab("DlgNewSkill", "SkillSlot/Bg", Field(typeof(UISprite), "mSpriteName", "win_dikuang"));
        EngineLoop.AddPrefab("WndTalent", "skillLearn/Bg", Field(typeof(UISprite), "mSpriteName", "win_dikuang"));
        EngineLoop.AddPrefab("ItemTip", "slotItem/Bg", Field(typeof(UISprite), "mSpriteName", "win_beibaoge"));
        // 领主的窗口: 预制件名与脚本名不同
        EngineLoop.AddPrefab("WndItem", "", typeof(MasterItem));
        // 背包的格子在 "Panel - Slots" 下 (引导按 "WndItem/Panel - Slots/<格>" 点)
        EngineLoop.AddPrefab("WndItem", "pnClip", Name("Panel - Slots"));
        // 背包的装备栏: 以装备位 (11..16) 命名, 在 "Panel - Back" 下 (MasterItem.EquipItem 按此查找)
        EngineLoop.AddPrefab("WndItem", "", Elements(typeof(MasterItem), "slotEquip", "Panel - Back/11", "Panel - Back/12", "Panel - Back/13", "Panel - Back/14", "Panel - Back/15", "Panel - Back/16"));
        EngineLoop.AddPrefab("WndDetail", "", typeof(MasterDetail));
        EngineLoop.AddPrefab("WndArray", "", typeof(MasterArray));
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
        // 天赋窗口的学习按钮: 其图片是按钮上的精灵 (MasterTalent.Awake 就设它)
        EngineLoop.AddPrefab("WndTalent", "btnLearn", go => go.GetComponent<UIImageButton>().target = go.GetComponent<UISprite>());
        // 窗口的页签 (ButtonWnd, 点未选中的一页开其窗口; 本窗口的一页开始时选中): 领主 (MasterWnd.CheckMasterFunc 的次序) 与铁匠铺 (CheckSmithyFunc)
        Tabs("MasterFrame", "WndItem", "WndDetail", "WndRank", "WndTalent", "WndEnchant");
        Tabs("SmithyFrame", "WndSmithing", "WndEmbed", "WndDesign", "WndForge");
    }

    private static void Tabs(string frame, params string[] windows)
    {
        foreach (string wnd in windows)
        {
            for (int i = 0; i < windows.Length; i++)
            {
                EngineLoop.AddPrefab(wnd, frame + "/Button" + i, typeof(ButtonWnd));
                EngineLoop.AddPrefab(wnd, frame + "/Button" + i, Field(typeof(ButtonWnd), "StrWnd", windows[i]));
                EngineLoop.AddPrefab(wnd, frame + "/Button" + i, Field(typeof(ButtonWnd), "startsChecked", windows[i] == wnd));
            }
        }
    }
}
