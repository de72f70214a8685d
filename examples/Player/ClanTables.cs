// The Player's scene and prefab tables for arena, leaderboards, clan and the cross-server clan fight.
using System;
using UnityEngine;

public static partial class Program
{
    /// <summary>
    /// Called from FillScenes. Each entry here only registers a setup step for a prefab, keyed by
    /// prefab name and a path. The Ref, Elements and Field helpers in Program.cs resolve every such
    /// path from the prefab's root, whichever node the step is registered on.
    /// </summary>
    private static void FillClan()
    {
        // 竞技场: 八个对手 (WndPvp 按 PnTbChallenge/ChallengePlayers/CP<i> 找其 BtInfo 与 BtFight, 引导点 CP<i>/BtFight), 挑战页是
        // m_PnChallenge; 宝箱按钮 BtGetChest 与刷新按钮 BtRefresh (引导按此点击); 两条简短战报与五条战报 (各有查看玩家与观看录像按钮)
        for (int i = 0; i < 8; i++)
        {
            // There are eight passes, i from 0 to 7, so the challengers are CP0 through CP7. Each
            // info button gets BtChallengePlayer and each fight button gets
            // BtChallengePlayerFight.
            EngineLoop.AddPrefab("WndPvp", "PnTbChallenge/ChallengePlayers/CP" + i + "/BtInfo", typeof(BtChallengePlayer));
            EngineLoop.AddPrefab("WndPvp", "PnTbChallenge/ChallengePlayers/CP" + i + "/BtFight", typeof(BtChallengePlayerFight));
            // Ref resolves "BtGetChest" from the prefab root, not from the fight button. So all
            // eight fight buttons point at the one chest button at the root, and what they store
            // is its BtChallengeChest component rather than the GameObject.
            EngineLoop.AddPrefab("WndPvp", "PnTbChallenge/ChallengePlayers/CP" + i + "/BtFight", Ref(typeof(BtChallengePlayerFight), "m_ChestButton", "BtGetChest", typeof(BtChallengeChest)));
        }
        // With GameObject as the target type, Ref stores the PnTbChallenge object itself instead
        // of a component on it.
        EngineLoop.AddPrefab("WndPvp", "", Ref(typeof(WndPvp), "m_PnChallenge", "PnTbChallenge", typeof(GameObject)));
        EngineLoop.AddPrefab("WndPvp", "BtGetChest", typeof(BtChallengeChest));
        // The window and every fight button share this same chest button.
        EngineLoop.AddPrefab("WndPvp", "", Ref(typeof(WndPvp), "m_BtChallengeChest", "BtGetChest", typeof(BtChallengeChest)));
        EngineLoop.AddPrefab("WndPvp", "BtRefresh", typeof(BtChallengeRefresh));
        EngineLoop.AddPrefab("WndPvp", "", Ref(typeof(WndPvp), "m_btChallengeRefresh", "BtRefresh", typeof(BtChallengeRefresh)));
        // Elements builds a two-item array in the order of these paths and adds the element type
        // to either node that lacks it.
        EngineLoop.AddPrefab("WndPvp", "", Elements(typeof(WndPvp), "m_FightSaveListShort", "PnTbChallenge/Save0", "PnTbChallenge/Save1"));
        for (int i = 0; i < 5; i++)
        {
            // There are five saves, Save0 to Save4, under the grid, and each gets a player-info
            // script and a watch-replay script on its two buttons.
            EngineLoop.AddPrefab("WndPvp", "m_tFightSaveListGrid/Save" + i + "/ButtonPlayerInfo", typeof(BtBattleSavePlayerInfo));
            EngineLoop.AddPrefab("WndPvp", "m_tFightSaveListGrid/Save" + i + "/ButtonWatchBattle", typeof(BtWatchBattle));
        }
        // 挑战与排行页签在 WndPvp 的孙辈 (按 transform.parent.parent 找窗口), 各自记着另一个
        EngineLoop.AddPrefab("WndPvp", "PnTabs/BtTabChallenge", typeof(BtTabChallenge));
        EngineLoop.AddPrefab("WndPvp", "PnTabs/BtTabRank", typeof(BtTabRank));
        // Each tab's m_BtOther holds the other tab's UIImageButton, so the two entries are
        // crosswise: Challenge points at Rank and Rank points at Challenge.
        EngineLoop.AddPrefab("WndPvp", "PnTabs/BtTabChallenge", Ref(typeof(BtTabChallenge), "m_BtOther", "PnTabs/BtTabRank", typeof(UIImageButton)));
        EngineLoop.AddPrefab("WndPvp", "PnTabs/BtTabRank", Ref(typeof(BtTabRank), "m_BtOther", "PnTabs/BtTabChallenge", typeof(UIImageButton)));
        // This sets each tab's UIImageButton.target to the UISprite on that tab's own Background
        // child.
        ButtonImages("WndPvp", "PnTabs/BtTabChallenge", "PnTabs/BtTabRank");
        // 排行榜的页签: LBTabButton 按名字 BtLevel 认出初始页, 点击时让所在窗口 (m_Window) 换到它的页 (m_Tab)
        foreach (WndLeaderboard.EActiveLeaderboard tab in Enum.GetValues(typeof(WndLeaderboard.EActiveLeaderboard)))
        {
            // Enum.GetValues walks every member of EActiveLeaderboard, and string concatenation
            // uses the member's name, so a member named Level maps to the button BtLevel.
            EngineLoop.AddPrefab("WndLeaderboard", "Bt" + tab, typeof(LBTabButton));
            // Field writes the boxed enum member into m_Tab, so each button carries the page it
            // stands for.
            EngineLoop.AddPrefab("WndLeaderboard", "Bt" + tab, Field(typeof(LBTabButton), "m_Tab", tab));
            // An empty path resolves to the prefab root, so every tab's m_Window is the
            // WndLeaderboard on the window itself.
            EngineLoop.AddPrefab("WndLeaderboard", "Bt" + tab, Ref(typeof(LBTabButton), "m_Window", "", typeof(WndLeaderboard)));
        }
        // 战队的窗口: 预制件名与脚本不同名 (MainUI.OnButtonClan, ClanViewInfo 等按预制件名打开)
        EngineLoop.AddPrefab("WndClanRecruit", "", typeof(ClanSeekRecruit));
        EngineLoop.AddPrefab("WndClanList", "", typeof(ClanSeekList));
        EngineLoop.AddPrefab("WndClanInvitation", "", typeof(ClanSeekInvitation));
        EngineLoop.AddPrefab("WndClanInfo", "", typeof(ClanViewInfo));
        EngineLoop.AddPrefab("WndClanScience", "", typeof(ClanViewScience));
        EngineLoop.AddPrefab("WndClanManage", "", typeof(ClanViewManage));
        EngineLoop.AddPrefab("WndClanEventLog", "", typeof(ClanViewEventLog));
        EngineLoop.AddPrefab("WndClanCrusade", "", typeof(ClanViewCrusade));
        EngineLoop.AddPrefab("WndClanRelicView", "", typeof(ClanRelicView));
        EngineLoop.AddPrefab("WndClanRelicFight", "", typeof(ClanRelicFight));
        EngineLoop.AddPrefab("WndClanRelicReward", "", typeof(ClanRelicReward));
        EngineLoop.AddPrefab("FightTeamUpgrade", "", typeof(ClanDlgFightTeamUpgrade));
        // 战队窗口的导航: ButtonWnd 打开 StrWnd 的窗口, 本窗口的那个按钮 startsChecked; 没有战队时 ClanFrame/Button2 是邀请
        // (ClanWndSeek 在它上面显示邀请数), 有战队时 ClanViewFrame/Button1 是科技, Button3 是事件 (GuideConfig 按此点击)
        NavigationButtons("ClanFrame/Button", 1, "WndClanRecruit", "WndClanInvitation", "WndClanList");
        // With first = 0 the five windows map to Button0 through Button4, so Button1 opens
        // WndClanScience and Button3 opens WndClanEventLog. That makes 25 entries in all, five per
        // prefab.
        NavigationButtons("ClanViewFrame/Button", 0, "WndClanInfo", "WndClanScience", "WndClanManage", "WndClanEventLog", "WndClanCrusade");
        // 图片按钮的图 (UIImageButton.target): 窗口在按钮 Start 之前换它的皮肤 (申请, 创建; 非队长时变灰的管理, 出征, 公告按钮)
        ButtonImages("ClanRecruitEntry", "btnJoin");
        // Each named button's UIImageButton.target becomes the UISprite on that button's
        // Background child, with the path taken from the prefab root.
        ButtonImages("WndClanList", "btnCreate");
        ButtonImages("WndClanInfo", "btnAnnounce");
        ButtonImages("WndClanManage", "btnInvite", "btnRecruit", "btnRequests", "btnAnnounce", "btnDismiss");
        ButtonImages("WndClanCrusade", "btnSave", "btnReset");
        ButtonImages("FightTeamUpgrade", "btnUpgrade", "btnPrev", "btnNext");
        ButtonImages("ClanScience", "btnUp");
        ButtonImages("ClanMemberInviteEntry", "btnCtrl");
        // 页签 (单选组, 接收者是窗口的 OnActivate, 按名字分页): 邀请的好友/随机玩家, 事件的战队事件/成员事件
        RadioGroup("ClanDlgInvite", typeof(ClanDlgInvite), "cks", "ckFriend", "ckRandom");
        // The event log works the same way, and ckClanEvent starts checked because it is the first
        // box.
        RadioGroup("WndClanEventLog", typeof(ClanViewEventLog), "cks", "ckClanEvent", "ckMemberEvent");
        // 科技升级对话框的升级按钮是 upGrade (GuideConfig 按此点击)
        EngineLoop.AddPrefab("ClanDlgBless", "", Ref(typeof(ClanDlgBless), "btnUpGrade", "upGrade", typeof(UIImageButton)));
        // 成员格的预制件不带格子脚本: 出征窗口建好格子后加上 ClanMemberSlot, 资源点的驻守设置加上 TeamMemberSlot (Slot.Create 取不到才加);
        // 出征窗口的三个出战格 (CMD_G_FightTeam_Crusade 的三人)
        NoScript("ClanMemberSlot", typeof(ClanMemberSlot));
        // These are the three crusade slots, Crusade0 to Crusade2, in array order.
        EngineLoop.AddPrefab("WndClanCrusade", "", Elements(typeof(ClanViewCrusade), "slotCrusade", "Crusade0", "Crusade1", "Crusade2"));
        // 召唤法阵的成员格: 加入按钮是格下的图片按钮 (ClanRelicSlot 按 GetComponentInChildren 找它, 开始时隐藏)
        EngineLoop.AddPrefab("ClanRelicSlot", "btnJoin", typeof(UIImageButton));
        // 战队的资源点 (引导按 GOSpots/Spot1/btnCtrl 点击)
        EngineLoop.AddPrefab("ClanDlgSpot", "", Elements(typeof(ClanDlgSpot), "ClanSpots", "GOSpots/Spot1", "GOSpots/Spot2", "GOSpots/Spot3"));
        // 战队升级的需求: 每项是 goNeed 下的一格 (图标 Icon 与文字), 第一格是要击败的 BOSS (lbBoss 所在格, 复制它得到其余各格)
        EngineLoop.AddPrefab("FightTeamUpgrade", "", Ref(typeof(ClanDlgFightTeamUpgrade), "lbBoss", "goNeed/Need/lbBoss", typeof(UILabel)));
        // 跨服战队战: 预制件名与脚本不同名的窗口; 席位战的八个席位 (席位号 1~8), 八强赛的八个战队格, 七场比赛的连线与观看战报按钮
        // (按钮名是比赛序号, WndSCPvPFinalEight.ButtonRecordLook 按名字取战报)
        EngineLoop.AddPrefab("WndSCPvPActivity", "", typeof(WndServerClanPvPActivity));
        // Like the activity window above, these windows have prefab names that differ from their
        // script names.
        EngineLoop.AddPrefab("WndSCPvPClanInfo", "", typeof(WndSCClanInfo));
        EngineLoop.AddPrefab("WndSCPvPSupport", "", typeof(WndSCPVPSupport));
        // The eight seats are listed from Seat1 to Seat8, so array index k holds the seat whose
        // seatID the loop below sets to k + 1.
        EngineLoop.AddPrefab("WndSCPvPSeat", "", Elements(typeof(WndSCPvPSeat), "SeatSlots", "Seat1", "Seat2", "Seat3", "Seat4", "Seat5", "Seat6", "Seat7", "Seat8"));
        for (int i = 1; i <= 8; i++)
        {
            // Seat i and final-eight cell Clan i both get seatID i, with i running from 1 to 8.
            EngineLoop.AddPrefab("WndSCPvPSeat", "Seat" + i, Field(typeof(SeatSlot), "seatID", i));
            EngineLoop.AddPrefab("WndSCPvPFinalEight", "Clan" + i, Field(typeof(FinalEightSlot), "seatID", i));
        }
        // 每场比赛的连线: 通向两边的两段
        for (int i = 1; i <= 7; i++)
            EngineLoop.AddPrefab("WndSCPvPFinalEight", "Line" + i, Elements(typeof(SCPvPLine), "lines", "Line" + i + "/Left", "Line" + i + "/Right"));
        // Index 0 of finalEightSlots is Clan1, which matches the seatID 1 set in the loop above.
        EngineLoop.AddPrefab("WndSCPvPFinalEight", "", Elements(typeof(WndSCPvPFinalEight), "finalEightSlots", "Clan1", "Clan2", "Clan3", "Clan4", "Clan5", "Clan6", "Clan7", "Clan8"));
        // These are the seven match lines, Line1 to Line7, each already given its Left and Right
        // segments above.
        EngineLoop.AddPrefab("WndSCPvPFinalEight", "", Elements(typeof(WndSCPvPFinalEight), "pvpLines", "Line1", "Line2", "Line3", "Line4", "Line5", "Line6", "Line7"));
        // The seven replay buttons are listed in match order, 1 to 7, under Look.
        EngineLoop.AddPrefab("WndSCPvPFinalEight", "", Elements(typeof(WndSCPvPFinalEight), "btRecordLookList", "Look/1", "Look/2", "Look/3", "Look/4", "Look/5", "Look/6", "Look/7"));
        // 支持战队的投注方式 (名字是投注序号, SelectResSlot 按名字在兄弟中找已选的), 战前准备的两队各三名队员
        EngineLoop.AddPrefab("WndSCPvPSupport", "", Elements(typeof(WndSCPVPSupport), "selectRes", "Bets/1", "Bets/2"));
        // Each bet button carries a resID equal to the number in its name.
        EngineLoop.AddPrefab("WndSCPvPSupport", "Bets/1", Field(typeof(SelectResSlot), "resID", 1));
        EngineLoop.AddPrefab("WndSCPvPSupport", "Bets/2", Field(typeof(SelectResSlot), "resID", 2));
        // These are the two sides, Clan1 and Clan2, and each side's memberPower array then gets
        // its three members in order.
        EngineLoop.AddPrefab("WndSCPvPBattleReady", "", Elements(typeof(WndSCPvPBattleReady), "battleClan", "Clan1", "Clan2"));
        EngineLoop.AddPrefab("WndSCPvPBattleReady", "Clan1", Elements(typeof(SCPvPBattleClan), "memberPower", "Clan1/Member1", "Clan1/Member2", "Clan1/Member3"));
        EngineLoop.AddPrefab("WndSCPvPBattleReady", "Clan2", Elements(typeof(SCPvPBattleClan), "memberPower", "Clan2/Member1", "Clan2/Member2", "Clan2/Member3"));
        // 查看玩家: 六个装备格, 格名是装备位 (11~16, 同 MasterItem.slotEquip), ViewPlayerBaseInfo 按格名放装备
        EngineLoop.AddPrefab("WndMasterInfo", "ViewBase", Elements(typeof(ViewPlayerBaseInfo), "mSlotEquip", "ViewBase/11", "ViewBase/12", "ViewBase/13", "ViewBase/14", "ViewBase/15", "ViewBase/16"));
    }

    // 图片按钮的图是按钮下的 Background
    private static void ButtonImages(string prefab, params string[] buttons)
    {
        // Because Ref resolves from the prefab root, each button must be named by its full path
        // from that root, as with PnTabs/BtTabChallenge. Its sprite is then found at that path
        // plus "/Background".
        foreach (string button in buttons)
            EngineLoop.AddPrefab(prefab, button, Ref(typeof(UIImageButton), "target", button + "/Background", typeof(UISprite)));
    }
}
