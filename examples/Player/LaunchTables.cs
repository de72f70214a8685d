// The Player's scene and prefab tables for the start's edges: patch, channel log-ins, settings, a new player's master, guide and story, charging.
using UnityEngine;

public static partial class Program
{
    private static void FillLaunch()
    {
        // 设置窗口: 换服与注销按钮带的脚本 (Setting 不注册它们); 音乐、音效、花费提示的复选框通知 Setting
        EngineLoop.AddPrefab("WndSetting", "m_btChangeServer", typeof(BtChangeServer));
        EngineLoop.AddPrefab("WndSetting", "m_btLogout", typeof(BtLogOut));
        EngineLoop.AddPrefab("WndSetting", "cbBgm", Receiver("OnActiveBgm", ""));
        EngineLoop.AddPrefab("WndSetting", "cbSfx", Receiver("OnActiveSfx", ""));
        EngineLoop.AddPrefab("WndSetting", "cbCostAlert", Receiver("OnActiveCostAlert", ""));
        // 选服窗口的公告: 列表的宽度 (UITextListEx 按它折行, 预制件中由碰撞框量出)
        EngineLoop.AddPrefab("ServerListPanel", "m_lbNotice", Field(typeof(UITextListEx), "maxWidth", 400f));
        // 充值窗口 (MainUI.OnButtonCharge 按预制件名 WndCharge 打开)
        EngineLoop.AddPrefab("WndCharge", "", typeof(ChargeWnd));
        // 子任务的 "前往" 按钮: 引导按名字 btFind 指向它, 点击交给子任务 (SubTaskItem.OnClick 前往目的地)
        EngineLoop.AddPrefab("SubTaskItem", "m_btFind", Message("OnClick", ""));
        EngineLoop.AddPrefab("SubTaskItem", "m_btFind", Name("btFind"));
    }
}
