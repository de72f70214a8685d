// The Player's scene and prefab tables for daily sign-in and quests, tasks, chat, friends, feedback, pets, sacrifice, VIP.
using UnityEngine;

public static partial class Program
{
    private static void FillDaily()
    {
        // 每日签到 (公告关闭时打开): 七天的签到格, 各带其天数
        EngineLoop.AddPrefab("WndDaily", "", typeof(MasterDaily));
        // The order of the names fixes each index: SignIns[0] is SignIn1 and SignIns[6] is
        // SignIn7.
        EngineLoop.AddPrefab("WndDaily", "", Elements(typeof(MasterDaily), "SignIns", "SignIn1", "SignIn2", "SignIn3", "SignIn4", "SignIn5", "SignIn6", "SignIn7"));
        for (int day = 1; day <= 7; day++)
        {
            EngineLoop.AddPrefab("WndDaily", "SignIn" + day, typeof(SignInEntry));
            // Each entry's Day equals the number in its object name, 1 to 7.
            EngineLoop.AddPrefab("WndDaily", "SignIn" + day, Field(typeof(SignInEntry), "Day", day));
        }
        // 签到与活跃度两页的切换 (CheckDailyFunc 找 GOCheck/Button0, Button1): 未选中的一页打开它的窗口
        NavigationButtons("GOCheck/Button", 0, "WndDaily", "WndActive");
        // 活跃度: 五级奖励各有其格, 领取按钮与已领取的标记
        EngineLoop.AddPrefab("WndActive", "", typeof(MasterActive));
        // goLevels, btnGets and goMarks run in parallel: index i of each belongs to Level(i+1), so
        // the three lists must stay in the same order.
        EngineLoop.AddPrefab("WndActive", "", Elements(typeof(MasterActive), "goLevels", "Level1", "Level2", "Level3", "Level4", "Level5"));
        EngineLoop.AddPrefab("WndActive", "", Elements(typeof(MasterActive), "btnGets", "Level1/btnGet", "Level2/btnGet", "Level3/btnGet", "Level4/btnGet", "Level5/btnGet"));
        EngineLoop.AddPrefab("WndActive", "", Elements(typeof(MasterActive), "goMarks", "Level1/goMark", "Level2/goMark", "Level3/goMark", "Level4/goMark", "Level5/goMark"));

        // 聊天: 主界面的聊天按钮, 小镇聊天条 (找 Label 子物体, 私聊与战队的快捷按钮)
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnChat", typeof(ButtonChat));
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/TownChat", typeof(TownChat));
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/TownChat", Elements(typeof(TownChat), "buttonChannel", "Camera/Anchor/PanelUI/TownChat/ButtonChannel0", "Camera/Anchor/PanelUI/TownChat/ButtonChannel1"));
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/TownChat/Label", typeof(UILabel));
        // The label wraps at 400 in NGUI's units, the same width the chat window's list uses.
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/TownChat/Label", Field(typeof(UILabel), "mLineWidth", 400));
        // 聊天窗口: 内容列表 (有宽度才折行), 发言类型的下拉 (两个可选的类型按钮), 世界/战队与私聊的输入框 (提交即发言)
        EngineLoop.AddPrefab("WndChat", "", typeof(MasterChat));
        EngineLoop.AddPrefab("WndChat", "m_textList", typeof(UITextListEx));
        EngineLoop.AddPrefab("WndChat", "m_textList", Field(typeof(UITextListEx), "maxWidth", 400f));
        EngineLoop.AddPrefab("WndChat", "PopupList", typeof(PopupList));
        EngineLoop.AddPrefab("WndChat", "PopupList", Elements(typeof(PopupList), "buttonChooseList", "PopupList/go/Button0", "PopupList/go/Button1"));
        // Both type buttons send the same SelectChatType message to PopupList.
        EngineLoop.AddPrefab("WndChat", "PopupList/go/Button0", Message("SelectChatType", "PopupList"));
        EngineLoop.AddPrefab("WndChat", "PopupList/go/Button1", Message("SelectChatType", "PopupList"));
        EngineLoop.AddPrefab("WndChat", "PopupList/wholeInput", typeof(UIInput), typeof(ChatInput));
        // Both inputs call the same SubmitMessage; the input that submits tells the channel apart.
        EngineLoop.AddPrefab("WndChat", "PopupList/wholeInput", Field(typeof(UIInput), "functionName", "SubmitMessage"));
        EngineLoop.AddPrefab("WndChat", "PopupList/privateInput", typeof(UIInput), typeof(ChatInput));
        EngineLoop.AddPrefab("WndChat", "PopupList/privateInput", Field(typeof(UIInput), "functionName", "SubmitMessage"));

        // 好友: 主界面的好友按钮; 好友窗口上方的四个页签以类型为名 (ButtonChangeType 读名字), 列表的一项
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnFriend", typeof(btEntrySocial));
        // This names the tabs mButtonsUp0..3 "0".."3", so each tab's name is its index.
        for (int i = 0; i < 4; i++)
            EngineLoop.AddPrefab("WndSocial", "mButtonsUp" + i, Name(i.ToString()));
        // 查找好友的小窗放在好友窗口的 Panel 下 (WndFindFriend.Show 按 "WndSocial/Panel" 找)
        EngineLoop.AddPrefab("WndSocial", "Panel");
        EngineLoop.AddPrefab("FriendList", "", typeof(UserList));
        // 列表项的底图 (Unit.Toggle 按其精灵名换选中的样子), 项上的按钮是 UIImageButton (UserList.ButtonInit 按此找)
        EngineLoop.AddPrefab("FriendList", "Bg", Field(typeof(UISprite), "mSpriteName", "win_xiaokuang"));
        EngineLoop.AddPrefab("ListButton", "", typeof(UIImageButton));

        // 宠物: 城镇里的 PetMain (宠物消息的处理者, 城里走动的宠物的容器, PetModel 按名字找它)
        EngineLoop.AddScene("Town", "PetMain", typeof(PetMain));

        // 宠物场的训练: 预制件 BuildingPanel/ProductPanel 是只有生产项的面板 ProductOnlyPanel (PetFieldPanel.ClickTrain 向它发 InitBaseInfo)
        EngineLoop.AddPrefab("ProductPanel", "", typeof(ProductOnlyPanel));
        // 洞穴的探索项 (PetCavePanel 按 ProductItemNew 用它)
        EngineLoop.AddPrefab("ProductItemCave", "", typeof(ProductItemNew));

        // 祭祀: 三位女神的栏, 后两位未开放时的遮挡 (带需要的等级)
        EngineLoop.AddPrefab("WndSacrificeMain", "", Elements(typeof(WndSacrificeMain), "sacrificeInfoList", "Goddess1", "Goddess2", "Goddess3"));
        // blockList has only two entries, so index 0 is Goddess2 and index 1 is Goddess3 (the
        // goddess number minus 2).
        EngineLoop.AddPrefab("WndSacrificeMain", "", Elements(typeof(WndSacrificeMain), "blockList", "Goddess2/Block", "Goddess3/Block"));

        // VIP: 主界面上的 VIP 等级打开 VIP 窗口 (会员时看剩余时间, 否则开通); 奖励按钮打开的两个奖励窗口
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/m_lbVipGrade", typeof(ButtonVIP));
        EngineLoop.AddPrefab("WndRewardVIP", "", typeof(RewardVipWnd));
        EngineLoop.AddPrefab("WndRewardRank", "", typeof(RewardRankWnd));
    }
}
