// The Player's scene and prefab tables for the shop, battle and dungeons: mall, black market, dungeon map, the Battle scene, team dungeon.
using System;
using UnityEngine;

public static partial class Program
{
    private static void FillShop()
    {
        // 主界面的商城按钮: OnButtonPrefabWindow 按名字 "Button - Mall" 打开 WndMall
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnMall", Name("Button - Mall"));
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnMall", Message("OnButtonPrefabWindow", "Camera/Anchor/PanelUI"));
        // 商城 (WndMall 带 MasterMall): 分页的复选框 (MasterMall.OnActivate 按名字分类), 普通商品页先选中
        EngineLoop.AddPrefab("WndMall", "", typeof(MasterMall));
        EngineLoop.AddPrefab("WndMall", "", Elements(typeof(MasterMall), "ckTab", "ckNormal", "ckLimited", "ckSpecial"));
        EngineLoop.AddPrefab("WndMall", "ckNormal", Receiver("OnActivate", ""));
        EngineLoop.AddPrefab("WndMall", "ckLimited", Receiver("OnActivate", ""));
        EngineLoop.AddPrefab("WndMall", "ckLimited", Field(typeof(UICheckbox), "startsChecked", false));
        EngineLoop.AddPrefab("WndMall", "ckSpecial", Receiver("OnActivate", ""));
        EngineLoop.AddPrefab("WndMall", "ckSpecial", Field(typeof(UICheckbox), "startsChecked", false));
        // 城中 NPC 的父物体 (NPCRole.Born 找 "City/TownItem"): 黑市商人 ProfiteerModel 在此
        EngineLoop.AddScene("Town", ANCHOR + "PanelGame/City/TownItem");
        // 黑市 (WndBlack 带 BlackShop)
        EngineLoop.AddPrefab("WndBlack", "", typeof(BlackShop));
        // 商品格的预制件带普通的 MSlot: 放进窗口后 CreatePooled 才换上 ShopSlot (ShopSlot.Awake 要读父物体)
        EngineLoop.AddPrefab("ShopSlot", "", typeof(MSlot));
        // 购买按钮的图 (ShopSlot.AddObj 用它的图集与换肤)
        EngineLoop.AddPrefab("ShopSlot", "btnBuy", go => go.AddComponent<UIImageButton>().target = go.AddComponent<UISprite>());
    }
}
