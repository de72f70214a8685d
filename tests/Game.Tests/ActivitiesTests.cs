// Tests of the activities, the world boss, the element tower and resource grab, through the Player and the game's own code against the stand-in servers (login.txt and activities.txt; town.txt too for the buildings that open the last three).
using System.Threading;
using Xunit;
using static PlayerRun;

/// <summary>
/// Each test opens a PlayerRun over one or two script files in a using block, so it is disposed
/// when the test ends. It hands Play a script built from Tap and Show pieces, then checks two
/// things: the requests the game sent, read back with run.Server.WaitFor and decoded by
/// Converter.Bytes2Struct, and the text Play returned.
/// </summary>
public class ActivitiesTests
{
    const string A = PlayerRun.ANCHOR;
    const string W = PlayerRun.WINDOW;
    const string BOX = PlayerRun.MESSAGE_BOX;
    /// <summary>
    /// Paths in a script are written between double quotes. CENTER opens the quote itself, and
    /// whatever script text follows a path closes it, as the hand-written tap, drag and type lines
    /// further down show with their closing quote after the path.
    /// </summary>
    const string CENTER = "\"UI Root (2D)/Camera/AnchorCenter/PanelUI";
    const string TOAST = A + "/PanelUI 3 Toast";
    // 主界面上的活动按钮条中的各个活动 (按活动类型的排序号命名)
    const string BUTTONS = A + "/PanelUI/ActivityButtonList/m_objDragItem/";
    /// <summary>
    /// First argument to every Server.WaitFor, On and Forget call in this class.
    /// </summary>
    const string GAME = StandInServer.GAME;
    /// <summary>
    /// Town buildings are addressed under this prefix by a number plus a name, such as
    /// 108Fumoshendian for the world boss and 106Yuanshuzhita for the tower.
    /// </summary>
    const string CITY = A + "/PanelGame/City/BuildingList/";

    // 请求的活动编号 (CMD_G_ActiveEventRewardRequest)
    static int Claimed(PlayerRun run)
    {
        // Decodes the request sent to GAME under 31700/105003 as CMD_G_ActiveEventRewardRequest
        // and returns its iActiveID, so a test can check which activity was claimed. When nothing
        // was sent, WaitFor yields null, as AnEmptyCdKeyIsRefused expects, and the .data access
        // here throws instead of returning a value.
        return Converter.Bytes2Struct<CMD_G_ActiveEventRewardRequest>(run.Server.WaitFor(GAME, 31700, 105003, 0).data).iActiveID;
    }

    [Fact]
    public void TheActivityListShowsTheOpenActivitiesAndAnActivitysRewardIsClaimed()
    {
        using (PlayerRun run = new PlayerRun("activities.txt"))
        {
            string list = W + "/ActivitiesMainPanel/";
            // The number after each path is the number of frames to let run, the same form as the
            // hand-written "tap" followed by "frames 30" in CDKEY. The award tapped is row 601,
            // which is why Claimed must return 601.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/btnActivity", 30) + Show(W) + Tap(list + "m_obActivitiesList/6", 20)
                + Tap(list + "m_obAwardList/601/m_btGet", 30) + Show(W) + Show(A + "/PanelUI/m_lbFood"));
            Assert.Equal(601, Claimed(run));
            Assert.Contains("m_lbName \"累计充值\"", shown);
            Assert.Contains("m_lbName \"首充礼包\"", shown);
            Assert.Contains("m_lbExplain \"[EE3C0C]1、累计充值100钻石 奖励[-]\"", shown);
            Assert.Contains("m_lbExplain \"[EE3C0C]1、领主等级达到10级 奖励[-]\"", shown);
            // After the claim, the same award's button tip reads as already claimed, so the reply
            // was applied to the row that was tapped.
            Assert.Contains("m_lbBtGetTip \"已领取\"", shown);
            Assert.Contains("m_lbFood \"3500\"", shown);
        }
    }

    [Fact]
    public void TheFirstChargeGiftIsClaimedFromTheTownBar()
    {
        using (PlayerRun run = new PlayerRun("activities.txt"))
        {
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/btnFirstCharge", 30) + Show(W) + Tap(W + "/FirstChargePanel/m_btRecive", 30));
            // 1901 is the id the first-charge panel's receive button sends, with no list to choose
            // from.
            Assert.Equal(1901, Claimed(run));
            Assert.Contains("CRes(Clone) \"1000\"", shown);
        }
    }

    [Fact]
    public void TheLimitedGiftBagIsBoughtWithDiamonds()
    {
        using (PlayerRun run = new PlayerRun("activities.txt"))
        {
            run.Server.Forget(GAME, 31700, 105003);
            // The reply set here carries gold 7000 and diamond 50, and the assertions on m_lbGold
            // "7000" and m_lbDiamond "50" check that the top bar took these exact values from the
            // reward.
            run.Server.On(GAME, 31700, 105003, 31700, 105001, "CMD_G_ActiveEventReward {iAEID: 2001, iGold: 7000, iFood: 3000, iStamina: 60, iDiamod: 50}");
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/btnLimitGift", 30) + Show(W) + Tap(W + "/BuyGiftBagPanel/m_btBuy", 30)
                + Show(A + "/PanelUI"));
            Assert.Equal(2001, Claimed(run));
            Assert.Contains("m_lbDesc \"限时特价礼包\n每人限购一次\"", shown);
            Assert.Contains("m_labelNum \"30\"", shown);
            Assert.Contains("CRes(Clone) \"2000\"", shown);
            Assert.Contains("m_lbGold \"7000\"", shown);
            Assert.Contains("m_lbDiamond \"50\"", shown);
            // Only the text after the last "PanelUI\n", which is the final Show of the PanelUI, is
            // searched. Earlier dumps taken while the button still existed therefore cannot make
            // this check fail.
            Assert.DoesNotContain("btnLimitGift", shown.Substring(shown.LastIndexOf("PanelUI\n")));
        }
    }

    [Fact]
    public void TheActivityButtonsClaimTheOnlineGiftAndOpenTheAccumulatedChargeSignInAndTurntable()
    {
        using (PlayerRun run = new PlayerRun("activities.txt"))
        {
            // 今天还没有签到: 关掉公告时打开的签到窗口
            run.Server.On(GAME, 30001, 0, 30001, 10009, "CMD_G_DailyLogin {dwUserID: 5001, iCurrent: 2, iFinish: 7, bReward: 0}");
            // The buttons are tapped in the order the test name gives: 000001 online gift, 000007
            // accumulated charge, 000006 sign in, 000005 turntable. WndDaily is closed first so
            // that its window does not stand over the bar.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(W + "/WndDaily/btnExit", 10) + Show(A + "/PanelUI/ActivityButtonList") + Tap(BUTTONS + "000001", 30)
                + Tap(BUTTONS + "000007", 30) + Show(W) + Tap(BUTTONS + "000006", 30) + Show(W) + Tap(BUTTONS + "000005", 30) + Show(W));
            // Of the four buttons only the online gift sends a claim, and 2101 is its id.
            Assert.Equal(2101, Claimed(run));
            Assert.Contains("lbOnlineTime \"可领取\"", shown);
            Assert.Contains("m_lbNextTip \"已累计充值100钻石 离下一个宝箱激活需要充值[ff8b00]0[-]钻石\"", shown);
            Assert.Contains("  WndDaily", shown);
            // One draw is left before any pull, and PullingTheTurntablesLeverDrawsAPrize sees this
            // drop to 0 after one draw.
            Assert.Contains("m_lbTime \"今日剩余次数：1\"", shown);
            Assert.Contains("m_propList2", shown);
        }
    }

    [Fact]
    public void PullingTheTurntablesLeverDrawsAPrize()
    {
        using (PlayerRun run = new PlayerRun("activities.txt"))
        {
            // 摇杆的球拖到底端 (过了中间), 放开时抽奖; 转盘转完 (15 秒) 显示奖品
            string lever = W + "/LotteryActivitiesPanel/Rocker/";
            // Tap only taps, so the lever's drag is written out by hand: from the ball's button to
            // the Foot, each path closed by its own quote.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(BUTTONS + "000005", 30) + "drag " + lever + "Ball/BtRocker\" " + lever + "Foot\"\nframes 400\n"
                + Show(W + "/LotteryActivitiesPanel/m_lbTime") + Show(TOAST) + Show(A + "/PanelUI/m_lbGold"));
            // The draw request names turntable 1, the one the 000005 button opened.
            Assert.Equal(1, Converter.Bytes2Struct<CMD_G_TurntableDrawRequest>(run.Server.WaitFor(GAME, 31700, 105009, 0).data).iTurntableID);
            Assert.Contains("m_lbTime \"今日剩余次数：0\"", shown);
            Assert.Contains("Label \"[00FF00]+1000[-]\"", shown);
            Assert.Contains("m_lbGold \"6000\"", shown);
        }
    }

    /// <summary>
    /// Shared prefix of both CD key tests: go to town, tap button 000002 to open CDKeyPanel, then
    /// let 30 frames run.
    /// </summary>
    const string CDKEY = PlayerRun.TO_TOWN + "tap " + BUTTONS + "000002\"\nframes 30\n";

    [Fact]
    public void ACdKeyIsSentAndItsRewardShown()
    {
        using (PlayerRun run = new PlayerRun("activities.txt"))
        {
            string shown = run.Play(CDKEY + "type " + W + "/CDKeyPanel/m_inputCDKey\" ABCD1234\n" + Tap(W + "/CDKeyPanel/m_btOK", 30) + Show(A + "/PanelUI/m_lbGold"));
            // The key sent is exactly the text typed into m_inputCDKey.
            Assert.Equal("ABCD1234", Converter.Bytes2Struct<CMD_G_CDKEYReward>(run.Server.WaitFor(GAME, 31700, 105014, 0).data).cCDKEY);
            Assert.Contains("m_lbGold \"5800\"", shown);
        }
    }

    [Fact]
    public void AnEmptyCdKeyIsRefused()
    {
        using (PlayerRun run = new PlayerRun("activities.txt"))
        {
            // No type line comes before OK, so the input is empty. The toast reports the refusal,
            // and no 105014 request reaches the server.
            string shown = run.Play(CDKEY + Tap(W + "/CDKeyPanel/m_btOK", 10) + Show(TOAST));
            Assert.Contains("Label \"CDKey不能为空哦！\"", shown);
            Assert.Null(run.Server.WaitFor(GAME, 31700, 105014, 0));
        }
    }

    [Fact]
    public void ACompensationPresentIsClaimedFromTheRewardButton()
    {
        using (PlayerRun run = new PlayerRun("activities.txt"))
        {
            // The reward button opens WndRewardPush, and its first cloned slot's btnGet is the one
            // that claims.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/btnVIP", 30) + Show(W) + Tap(W + "/WndRewardPush/slotRoot/slotReward(Clone)/btnGet", 30)
                + Show(W) + Show(TOAST));
            // The present claimed is index 2, the one for the first slot shown.
            Assert.Equal(2, Converter.Bytes2Struct<CMD_G_Present>(run.Server.WaitFor(GAME, 31700, 105018, 0).data).iIndex);
            Assert.Contains("m_lbTip \"[633100]停服维护的补偿\"", shown);
            Assert.Contains("spIcon [icon_xiang]", shown);
            Assert.Contains("btnGet \"已领取\"", shown);
            Assert.Contains("Label \"奖励领取成功!\"", shown);
        }
    }

    [Fact]
    public void TheLastDragonBallIsFoundAndAWishMade()
    {
        using (PlayerRun run = new PlayerRun("activities.txt"))
        {
            string ball = W + "/WndDragonBall/";
            string find = ball + "pnUnit/WndDragonBallFind(Clone)/";
            // Find opens the finder, and its result dialog is closed with OK. Find is tapped again
            // with 150 frames before the wish is made from Wish2.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(BUTTONS + "000008", 30) + Tap(ball + "panelDragonBall/dbButtonFind", 30) + Tap(find + "buttonFind", 80)
                + Show(W) + Tap(find + "WndDBFindResult(Clone)/buttonOK", 10) + Tap(ball + "panelDragonBall/dbButtonFind", 150) + Tap(ball + "Wish2/buttonWishing", 30)
                + Show(A + "/PanelUI/m_lbDiamond") + Show(W));
            Assert.NotNull(run.Server.WaitFor(GAME, 31700, 105025, 0));
            // The wish chosen in Wish2 sends reward id 102.
            Assert.Equal(102, Converter.Bytes2Struct<CMD_G_DragonBallWish>(run.Server.WaitFor(GAME, 31700, 105028, 0).data).iRewordID);
            Assert.Contains("labelInfo \"幸运的您获得了一颗[FFFF00]7[-]星龙珠，及\"", shown);
            Assert.Contains("m_lbDiamond \"180\"", shown);
            Assert.Contains("goDragon", shown);
            // 点击之后触点不留下 (WishingBallSlot 每帧查它)
            Assert.DoesNotContain("..goItems0", shown);
        }
    }

    [Fact]
    public void TheReunionDinnerInTheTownIsClaimed()
    {
        using (PlayerRun run = new PlayerRun("activities.txt"))
        {
            string dinner = A + "/PanelGame/City/TownItem/FamilyReunionDinner(Clone)";
            // The dinner is a cloned town item, so it is shown and tapped directly in the town,
            // with no window in between.
            string shown = run.Play(PlayerRun.TO_TOWN + Show(dinner) + Tap(dinner, 20));
            // Tapping the dinner claims activity 3101 through the same request as the activity
            // list.
            Assert.Equal(3101, Claimed(run));
            Assert.Contains("m_spDesk [canzhuo3]", shown);
            Assert.Contains("m_effect", shown);
        }
    }

    // ---- the world boss, the element tower and resource grab: from the town's enchant temple, tower and portal ----

    [Fact]
    public void TheWorldBossIsJoinedInspiredFoughtAndItsRewardClaimed()
    {
        // Both files are loaded because the world boss is reached through a town building, and the
        // remaining tests do the same.
        using (PlayerRun run = new PlayerRun("town.txt", "activities.txt"))
        {
            // 神明倒下时 (此时还在战斗中) 推送本次活动的奖励, 回城后弹出
            Thread push = run.PushAfter(32700, 150008, "send game 32700 150011 CMD_G_WorldBossActiveReward {reward: [{iType: 1, iPropID: 13001, iPropNum: 1}], dwLastUID: 6001, cLastNickName: \"雷之领主\", iHurtValue: 8000, fHurtPercent: 0.08}");
            string boss = W + "/WndWorldBossBattle/";
            // Route: the enchant temple, function 33, the boss info window's battle button, a
            // normal encourage, the battle with 200 frames for it to finish, the result's back
            // button, then the reward box's get button and the exit.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(CITY + "108Fumoshendian", 20) + Tap(W + "/BuildingFunctionPanel/BtList/33", 30) + Show(W)
                + Tap(W + "/WndWorldBossInfo/buttonBattle", 30) + Tap(boss + "btEncourageNormal", 30) + Show(W) + Tap(boss + "buttonBattle", 200) + Show(CENTER)
                + Tap(CENTER + "/WndBossBattleResult(Clone)/btBack", 200) + Show(BOX) + Tap(BOX + "/WndBossReward/btGet", 30) + Show(BOX) + Tap(boss + "buttonExit", 20));
            // The pushing thread is joined before any assertion, so its message has been sent when
            // the server's record is read.
            push.Join();
            Assert.NotNull(run.Server.WaitFor(GAME, 32700, 150002, 0));
            // The normal encourage button sends encourage type 1, and labelEncourage then shows
            // "10%".
            Assert.Equal(1, Converter.Bytes2Struct<CMD_G_WorldBossEncourage>(run.Server.WaitFor(GAME, 32700, 150005, 0).data).iEncourageType);
            Assert.NotNull(run.Server.WaitFor(GAME, 32700, 150008, 0));
            Assert.NotNull(run.Server.WaitFor(GAME, 32700, 150011, 0));
            Assert.NotNull(run.Server.WaitFor(GAME, 32700, 150017, 0));
            Assert.Contains("labelRemaingTime \"火焰之神已降临", shown);
            // The last hitter's name and the 8000 in labelBattleInfo are the cLastNickName and
            // iHurtValue of the pushed reward.
            Assert.Contains("labelName \"[DD5402]雷之领主\"", shown);
            Assert.Contains("labelHp \"80000/100000\"", shown);
            Assert.Contains("labelEncourage \"10%\"", shown);
            Assert.Contains("Battle Type: WorldBossPVE", shown);
            Assert.Contains("labelHurt \"3000\"", shown);
            Assert.Contains("labelBattleInfo \"本次战斗共造成8000点伤害。", shown);
        }
    }

    [Fact]
    public void ATowerCheckpointIsFoughtAndItsFirstPassShown()
    {
        using (PlayerRun run = new PlayerRun("town.txt", "activities.txt"))
        {
            // BtGoPass starts the tower battle, and 250 frames let it finish before the result's
            // back button is tapped.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(CITY + "106Yuanshuzhita", 30) + Show(W) + Tap(W + "/TowerMainPanel/Active/NoPassCPInfoPanel/BtGoPass", 250)
                + Tap(CENTER + "/WndBattleResult(Clone)/btBack", 200) + Show(W) + Show(A + "/PanelUI/m_lbGold"));
            CMD_G_ElementTowerInfoApply area = Converter.Bytes2Struct<CMD_G_ElementTowerInfoApply>(run.Server.WaitFor(GAME, 32500, 140002, 0).data);
            Assert.Equal(1, area.iTowerID);
            // Opening the tower asks for tower 1 with a floor height of 10.
            Assert.Equal(10, area.iFloorHigh);
            // The checkpoint fought is 2, which is the one m_lbCPName names.
            Assert.Equal(2, Converter.Bytes2Struct<CMD_G_TowerPassApply>(run.Server.WaitFor(GAME, 32500, 140103, 0).data).iCPID);
            Assert.Contains("m_lbCPName \"火之二层\"", shown);
            Assert.Contains("m_lbAdds0 \"攻击 [2dcf22]+10[-]\"", shown);
            Assert.Contains("Battle Type: TowerPVE", shown);
            Assert.Contains("    TowerFirstPassPanel", shown);
            Assert.Contains("m_lbGold \"5200\"", shown);
        }
    }

    [Fact]
    public void TheTowersFightRecordAndFastestPassAreWatched()
    {
        using (PlayerRun run = new PlayerRun("town.txt", "activities.txt"))
        {
            string tower = W + "/TowerMainPanel/";
            // The same back tap closes the result of each of the two watched battles.
            string back = Tap(CENTER + "/WndBattleResult(Clone)/btBack", 200);
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(CITY + "106Yuanshuzhita", 30) + Tap(tower + "m_btRecode", 20) + Show(tower + "TowerFightRecodePanel")
                + Tap(tower + "TowerFightRecodePanel/m_grid/0/m_bt", 250) + back + Tap(tower + "m_btFastPass", 20) + Show(tower + "TowerFastPassPanel")
                + Tap(tower + "TowerFastPassPanel/m_btName0", 250) + back);
            // Row 0 of the fight record is fight 71, and watching it plays a TowerPVP battle.
            Assert.Equal(71, Converter.Bytes2Struct<CMD_G_ElementLookFighting>(run.Server.WaitFor(GAME, 32500, 140016, 0).data).iFightingID);
            CMD_G_TowerLookFight look = Converter.Bytes2Struct<CMD_G_TowerLookFight>(run.Server.WaitFor(GAME, 32500, 140122, 0).data);
            // The fastest-pass replay asks for checkpoint 2 with iTime 1, and it plays as
            // TowerPVE.
            Assert.Equal(2, look.iCPID);
            Assert.Equal(1, look.iTime);
            Assert.Contains("m_lbTip \"[A55300]雷之领主[-][633100] 打败了你，还抢了你的东西，可怜。(火之一层)\"", shown);
            Assert.Contains("Battle Type: TowerPVP", shown);
            Assert.Contains("m_lbName0 \"雷之领主\"", shown);
            Assert.Contains("Battle Type: TowerPVE", shown);
        }
    }

    [Fact]
    public void TowerCheckpointsAreRaidedASlotsAwardTakenAndASlotOccupied()
    {
        using (PlayerRun run = new PlayerRun("town.txt", "activities.txt"))
        {
            // 以前通过了第七层 (扫荡到它下面五层)
            run.Server.On(GAME, 30001, 0, 30001, 140101, "CMD_G_TowerData {dwUserID: 5001, iCPID: 7, iTime: 0}");
            string tower = W + "/TowerMainPanel/";
            // Tapped twice. The first occupy is refused by a message box because a reward is still
            // unclaimed. After OK opens TowerRewardPanel and it is exited, the second occupy sends
            // 140004.
            string occupy = Tap(tower + "Active/PassCPInfoPanel/SlotInfoList/0/m_btOccupy", 20);
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(CITY + "106Yuanshuzhita", 30) + Tap(tower + "m_btRaids", 30) + Show(A + "/PanelUI/m_lbGold")
                + Tap(tower + "Active/CPListPanel/List/0", 20) + occupy + Show(BOX) + Tap(BOX + "/MessageBox/ButtonOK", 30) + Show(tower + "TowerRewardPanel")
                + Tap(tower + "TowerRewardPanel/m_btExit", 10) + occupy + Show(tower + "Active/PassCPInfoPanel/SlotInfoList/0") + Show(A + "/PanelUI/sldStamina"));
            CMD_G_TowerRaidsApply raids = Converter.Bytes2Struct<CMD_G_TowerRaidsApply>(run.Server.WaitFor(GAME, 32500, 140107, 0).data);
            // With checkpoint 7 passed and five floors raided below it, the raid begins at 7 minus
            // 5, that is 2.
            Assert.Equal(2, raids.iBeginCPID);
            Assert.Equal(2, raids.iEndCPID);
            // The slot award taken on the way is for floor 1.
            Assert.Equal(1, Converter.Bytes2Struct<CMD_G_TowerSlotAwardGet>(run.Server.WaitFor(GAME, 32500, 140117, 0).data).iFloor);
            CMD_G_ElementFloorOccupyApply apply = Converter.Bytes2Struct<CMD_G_ElementFloorOccupyApply>(run.Server.WaitFor(GAME, 32500, 140004, 0).data);
            // The occupy asks for floor 1, slot 0, which is the SlotInfoList row 0 tapped.
            Assert.Equal(1, apply.iFoor);
            Assert.Equal(0, apply.iSlotID);
            Assert.Contains("m_lbGold \"5600\"", shown);
            Assert.Contains("lbContent \"您现在有占领获得的奖励未领取，需要领取奖励后才可进行占领\"", shown);
            Assert.Contains("CRes(Clone) \"400\"", shown);
            Assert.Contains("m_lbNameGrade \"[2dcf22]风之领主[-] [ff8b00]lv12[-]\"", shown);
            Assert.Contains("sldStamina \"55/100\"", shown);
        }
    }

    [Fact]
    public void AResourceRegionsSceneIsEnteredAndAMonstersSpotOccupiedByAFight()
    {
        using (PlayerRun run = new PlayerRun("town.txt", "activities.txt"))
        {
            string scene = W + "/ResourceScencePanel/";
            // The portal opens the resource scene. Spot item 0 is opened, and 250 frames let the
            // occupy battle run before the centre panel is shown.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(CITY + "105Chuansongmen", 30) + Tap(scene + "m_btRegionMap", 20) + Show(W) + Tap(scene + "m_spotItemList0", 20)
                + Show(W + "/ResourceSpotPanel") + Tap(W + "/ResourceSpotPanel/m_btOccupy", 250) + Show(CENTER));
            CMD_G_ResSenceApply enter = Converter.Bytes2Struct<CMD_G_ResSenceApply>(run.Server.WaitFor(GAME, 32100, 110001, 0).data);
            Assert.Equal(1, enter.iAreaID);
            Assert.Equal(11, enter.iSceneID);
            CMD_G_ResSpotOccupyApply occupy = Converter.Bytes2Struct<CMD_G_ResSpotOccupyApply>(run.Server.WaitFor(GAME, 32100, 110002, 0).data);
            // List item 0 sends spot 1. In the next test item 3 sends spot 4 and item 1 sends spot
            // 2, so the item index is the spot id minus one.
            Assert.Equal(1, occupy.iSpotID);
            Assert.Equal(801u, occupy.dwTeamID);
            Assert.Contains("m_lbNameGrade \"北境矿区\n(LV.10--30)\"", shown);
            // 进入游戏时的资源点活动时间: 一小时后开始
            Assert.Contains("m_lbTimeTip \"下次活动时间 00:59", shown);
            Assert.Contains("m_lbTeamName \"[ffc001]雷之队[-]\"", shown);
            Assert.Contains("m_lbVictorySign \"我是野怪我怕谁!\"", shown);
            Assert.Contains("m_lbName \"火焰精灵\"", shown);
            Assert.Contains("Battle Type: TeamPVE", shown);
        }
    }

    [Fact]
    public void TheClansSpotsAreHarvestedProducedDefendedAndGivenUp()
    {
        using (PlayerRun run = new PlayerRun("town.txt", "activities.txt"))
        {
            string scene = W + "/ResourceScencePanel/";
            string spot = W + "/ResourceSpotPanel/";
            string setting = W + "/SpotSettingPanel/";
            // Item 3 is harvested, and item 1 is set producing, defended with a typed victory
            // sign, then reopened and given up. The list item is shown once more before the scene
            // is exited.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(CITY + "105Chuansongmen", 30) + Tap(scene + "m_spotItemList3", 20) + Tap(scene + "m_spotItemList1", 20)
                + Tap(spot + "m_btProduct", 20) + Show(A + "/PanelUI") + Tap(spot + "m_btDepend", 20) + "type " + setting + "m_inputVectorySign\" 来者必败\n"
                + Tap(setting + "m_btSave", 20) + Tap(scene + "m_spotItemList1", 20) + Tap(spot + "m_btGiveUp", 20) + Show(scene + "m_spotItemList1") + Tap(scene + "btnExit", 20));
            Assert.Equal(4, Converter.Bytes2Struct<CMD_G_ResSpotApply>(run.Server.WaitFor(GAME, 32100, 110031, 0).data).iSpotID);
            // Producing and giving up both name spot 2, the one behind m_spotItemList1.
            Assert.Equal(2, Converter.Bytes2Struct<CMD_G_ResSpotApply>(run.Server.WaitFor(GAME, 32100, 110015, 0).data).iSpotID);
            Assert.Equal("来者必败", Converter.Bytes2Struct<CMD_G_ResSpotDependApply>(run.Server.WaitFor(GAME, 32100, 110019, 0).data).cVictorySign);
            Assert.Equal(2, Converter.Bytes2Struct<CMD_G_ResSpotApply>(run.Server.WaitFor(GAME, 32100, 110119, 0).data).iSpotID);
            Assert.NotNull(run.Server.WaitFor(GAME, 32100, 110130, 0));
            Assert.Contains("m_lbGold \"5600\"", shown);
            Assert.Contains("m_lbWorker \"3/6\"", shown);
            // Only the dump after the last m_spotItemList1 is searched, so the team name may still
            // appear before the give-up but not after it.
            Assert.DoesNotContain("新星队", shown.Substring(shown.LastIndexOf("m_spotItemList1")));
        }
    }

    [Fact]
    public void AResourceActivityOpeningGivesAProducingSpotTheActivitysProductTime()
    {
        using (PlayerRun run = new PlayerRun("town.txt", "activities.txt"))
        {
            // 场景里自己只有 2 号点; 生产开始后活动开启, 它按活动的 600 秒产出 (传送门的时间条显示最快产完的点)
            run.Server.Forget(GAME, 32100, 110001);
            // The scene reply holds only spot 2, idle, for team 801, so m_spotItemList1 is that
            // spot.
            run.Server.On(GAME, 32100, 110001, 32100, 110000, "CMD_G_ResSpotInfo {dwUserID: 5001, iScenceID: 11, iSpotID: 2, teamInfo: {dwTeamID: 801, cName: \"新星队\"}, iStatuts: SPOT_IDLE, iResType: 1, iResID: 1, iLeftOccupyTime: 5000}");
            // The push is sent once the produce request 110015 has been seen, so the activity
            // opens after production has started.
            Thread push = run.PushAfter(32100, 110015, "send game 32100 110140 hex 08070000 0b000000 02000000 00000000 01000000 01000000 64000000 58020000 00000000 00000000 00000000 00000000");
            string scene = W + "/ResourceScencePanel/";
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(CITY + "105Chuansongmen", 30) + Tap(scene + "m_spotItemList1", 20)
                + Tap(W + "/ResourceSpotPanel/m_btProduct", 30) + Show(A + "/PanelGame/City/PanelUI Building/105Chuansongmen"));
            push.Join();
            // This is the 600 seconds of the activity, shown one second lower at 00:09:59.
            Assert.Contains("m_labelTime \"00:09:59\"", shown);
        }
    }
}
