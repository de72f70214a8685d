// Tests of the shop, battle and dungeon jobs, through the Player and the game's own code against the stand-in servers (login.txt with shop.txt or blackmarket.txt): buying stamina, the mall, the black market, the dungeon map, a stage's fight, a replay, a sweep, the team dungeon, the town's fight events and region locks, the refusals.
using System.Threading;
using Xunit;

/// <summary>
/// Runs the shop, dungeon and town-event flows end to end. Each test opens a PlayerRun on a server
/// script and passes Play a text script of tap, type, frames and show commands; Play returns
/// everything the shown objects printed. The assertions check two sides: labels in that printed
/// text, and the request the game sent, taken from run.Server.WaitFor and unpacked into its packet
/// struct with Converter.Bytes2Struct. A test that changes the server's answer calls Forget and On
/// before Play, because Play has finished all its steps by the time it returns.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// A and W are PlayerRun's paths. Every use adds the rest of a path and then an escaped closing
    /// quote, so each of these constants forms the opening of one quoted path in the script.
    /// </summary>
    const string A = PlayerRun.ANCHOR;
    const string W = PlayerRun.WINDOW;
    const string BOX = PlayerRun.MESSAGE_BOX;
    /// <summary>
    /// CENTER starts with a quote and never ends with one. Its uses append the rest of the path and
    /// the closing quote, so a path containing spaces, such as "UI Root (2D)", still reaches the
    /// script as one quoted argument.
    /// </summary>
    const string CENTER = "\"UI Root (2D)/Camera/AnchorCenter";
    /// <summary>
    /// TO_MAP goes to the town, taps the dungeon button and waits 40 frames. Later steps that tap
    /// inside the map window depend on that wait.
    /// </summary>
    const string TO_MAP = PlayerRun.TO_TOWN + "tap " + A + "/PanelUI/btnDungeon\"\nframes 40\n";
    /// <summary>
    /// TO_STAGE_2 taps entry 1 of EnemyMap. This is why the fight and replay tests below expect
    /// iSceneID 1 in the packets they read back.
    /// </summary>
    const string TO_STAGE_2 = TO_MAP + "tap " + W + "/PanelScenario/Panel - BG/EnemyMap/1/m_ButtonIcon\"\nframes 40\n";
    /// <summary>
    /// "(Clone)" is the name Unity gives an instantiated object, so the result window is matched by
    /// that name.
    /// </summary>
    const string RESULT = CENTER + "/PanelUI/WndBattleResult(Clone)";
    /// <summary>
    /// The battle event slots and the region locks tested at the end of the file are children of
    /// this city node.
    /// </summary>
    const string CITY = A + "/PanelGame/City";

    [Fact]
    public void BuyingStaminaAsksWithThePriceAndTheReplyChangesTheDiamonds()
    {
        // The using block disposes the run at the end of the test, so each test starts from its
        // own run and server script.
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            // The box is shown before OK so that its price text is captured. The panel is shown 30
            // frames after OK so that the server's reply has already been applied.
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + A + "/PanelUI/btnBuyStamina\"\nframes 20\nshow " + BOX + "\"\ntap " + BOX + "/MessageBox/ButtonOK\"\nframes 30\nshow " + A + "/PanelUI\"");
            Assert.Contains("lbContent \"是否花费20个钻石购买60点体力？\"", shown);
            // WaitFor picks out the request on 31300/102010, and its iDiamod of -20 carries the 20
            // diamonds named in the prompt as a negative change.
            CMD_G_BuyStatmina sent = Converter.Bytes2Struct<CMD_G_BuyStatmina>(run.Server.WaitFor(StandInServer.GAME, 31300, 102010, 0).data);
            Assert.Equal(-20, sent.iDiamod);
            Assert.Contains("m_lbDiamond \"60\"", shown);
            // The label reads 120 against a cap of 100, so the stamina set from the reply is shown
            // without being clipped to the cap.
            Assert.Contains("sldStamina \"120/100\"", shown);
        }
    }

    [Fact]
    public void TheMallShowsItsGoodsAndBuyingOneChangesTheDiamondsAndTheBag()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            // Tapping btnBuy on goods 301 only opens a confirm box. The purchase request is sent
            // only when ButtonOK is tapped.
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + A + "/PanelUI/Button - Mall\"\nframes 30\nshow " + W + "\"\ntap " + W + "/WndMall/pnClip/301/btnBuy\"\nframes 10\n"
                + "show " + BOX + "\"\ntap " + BOX + "/MessageBox/ButtonOK\"\nframes 30\nshow " + W + "\"\nshow " + A + "/PanelUI 3 Toast\"");
            Assert.Contains("lbName \"[FFF2C5]体力药水[-]\"", shown);
            Assert.Contains("lbPrice \"100\"", shown);
            Assert.Contains("lbContent \"是否要购买[FFF2C5]体力药水[-]\"", shown);
            // The mall sends iMarketType 2. The town market in TownTests sends 1 and the black
            // market below sends 3, so this field is the only thing in the request that tells the
            // markets apart.
            CMD_G_MarketShoppingInfo sent = Converter.Bytes2Struct<CMD_G_MarketShoppingInfo>(run.Server.WaitFor(StandInServer.GAME, 31300, 102001, 0).data);
            Assert.Equal(301, sent.iGoodsID);
            Assert.Equal(2, sent.iMarketType);
            Assert.Contains("lbCnt \"4\"", shown);
            Assert.Contains("lbMoney \"70\"", shown);
            // The toast names the potion with a count of 1, which shows the bought item reached
            // the bag.
            Assert.Contains("Label \"[FFF2C5]［体力药水］[-]x1\"", shown);
        }
    }

    [Fact]
    public void BuyingWithoutEnoughDiamondsIsRefusedAndNothingIsSent()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            // Goods 302 costs more than the player has. The first OK sends nothing and opens a
            // second box naming the shortfall; the script shows that box, closes it and shows the
            // box layer again.
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + A + "/PanelUI/Button - Mall\"\nframes 30\ntap " + W + "/WndMall/pnClip/302/btnBuy\"\nframes 10\n"
                + "tap " + BOX + "/MessageBox/ButtonOK\"\nframes 20\nshow " + BOX + "\"\ntap " + BOX + "/MessageBox/ButtonClose\"\nframes 20\nshow " + BOX + "\"");
            Assert.Contains("缺少 20 钻石", shown);
            // A null from WaitFor is the proof that no purchase request went out.
            Assert.Null(run.Server.WaitFor(StandInServer.GAME, 31300, 102001, 0));
            // 缺钻石的框由它的关闭按钮关上
            Assert.DoesNotContain("ButtonClose", shown.Substring(shown.LastIndexOf("PanelUI 2 MessageBox")));
        }
    }

    [Fact]
    public void TheBlackMarketRefreshesAndSellsByPlace()
    {
        using (PlayerRun run = new PlayerRun("blackmarket.txt"))
        {
            // The black market is opened by tapping the ProfiteerModel in the town rather than a
            // panel button. Refresh is tapped before the buy, so the purchase acts on the
            // refreshed list.
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + A + "/PanelGame/City/TownItem/ProfiteerModel\"\nframes 30\nshow " + W + "\"\ntap " + W + "/WndBlack/btnRefresh\"\nframes 20\n"
                + "tap " + W + "/WndBlack/pnClip/1/btnBuy\"\nframes 10\nshow " + BOX + "\"\ntap " + BOX + "/MessageBox/ButtonOK\"\nframes 30\nshow " + W + "\"");
            Assert.Contains("lbName \"[FFF2C5]铁矿石[-]\"", shown);
            // The refresh sends 102002. Different item names appear before and after it, which
            // shows the list is rebuilt from the refresh reply.
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 31300, 102002, 0));
            Assert.Contains("lbName \"[FFF2C5]木材[-]\"", shown);
            Assert.Contains("lbContent \"是否要消耗30钻石购买 [D501AB]秘银[-] X 1\"", shown);
            CMD_G_MarketShoppingInfo sent = Converter.Bytes2Struct<CMD_G_MarketShoppingInfo>(run.Server.WaitFor(StandInServer.GAME, 31300, 102001, 0).data);
            // iGoodsID is the place in the list (1, the pnClip child that was tapped), which is
            // what "by place" in the test name refers to.
            Assert.Equal(1, sent.iGoodsID);
            Assert.Equal(3, sent.iMarketType);
            // After the buy, place 1's count shows 0.
            Assert.Contains("lbCnt \"0\"", shown);
            Assert.Contains("lbMoney \"50\"", shown);
        }
    }

    [Fact]
    public void TheDungeonMapShowsTheWorldsStagesAndAStagesInfo()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            // The script goes from world map, to world 0, to enemy 0. Each tap waits 40 frames, so
            // the next window is built before it is tapped.
            string shown = run.Play(TO_MAP + "show " + W + "\"\ntap " + W + "/PanelScenario/buttonWorldMap\"\nframes 40\ntap " + W + "/PanelWorldMap/WorldScene/0\"\nframes 40\n"
                + "tap " + W + "/PanelScenario/Panel - BG/EnemyMap/0/m_ButtonIcon\"\nframes 40\nshow " + W + "\"");
            Assert.Contains("labelSceneName \"幽暗森林 1-50级\"", shown);
            Assert.Contains("mLabelPercent \"50%\"", shown);
            // This log line confirms that the tap on WorldScene/0 chose world 0.
            Assert.Contains("进入世界场景：ID= 0", shown);
            Assert.Contains("labelEnemyName \"林间小道\"", shown);
            // 通过了的关卡首次打开时选中精英难度: 精英的消耗与次数
            Assert.Contains("Sprite [win_jingying_2]", shown);
            Assert.Contains("labelConsume \"12  食物X20[-]\"", shown);
            // A full 3/3 means that no elite entries have been used for this stage.
            Assert.Contains("labelHardEntryNum \"3/3\"", shown);
        }
    }

    [Fact]
    public void AStagesFightPlaysInTheBattleSceneAndReturnsToTheTownWithTheReward()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            // The first 60 frames load the battle scene; the 150 frames that follow let the fight
            // reach its result. After btBack and buttonExit, another 150 frames pass before the
            // town panel is shown.
            string shown = run.Play(TO_STAGE_2 + "tap " + W + "/PanelScenario/WndEnemyInfo/buttonBattle\"\nframes 60\nshow BattleMain\nshow " + CENTER + "/PanelGame/BattleUnit6\"\nframes 150\n"
                + "show " + CENTER + "\"\ntap " + CENTER + "/PanelUI/WndBattleResult(Clone)/btBack\"\nframes 60\ntap " + W + "/PanelScenario/buttonExit\"\nframes 150\nshow " + A + "/PanelUI\"");
            // Entering a stage sends 30800/61002. Its iSceneID matches the EnemyMap entry tapped
            // in TO_STAGE_2.
            CMD_G_EnterScene sent = Converter.Bytes2Struct<CMD_G_EnterScene>(run.Server.WaitFor(StandInServer.GAME, 30800, 61002, 0).data);
            Assert.Equal(1, sent.iSceneID);
            Assert.Contains("Battle Type: Duplicate", shown);
            Assert.Contains("m_lbEnemyName \"灰狼\"", shown);
            Assert.Contains("dead:6", shown);
            // The result window shows 150 gold. In town the label later reads 5150, so that 150
            // has been added to the gold the player already had.
            Assert.Contains("m_lbGold \"150\"", shown);
            Assert.Contains("m_lbItemName0 \"[FFF2C5]铁矿石[-]\"", shown);
            // 战斗中领主的状态为 STAT_BATTLE, 回到副本地图时恢复
            Assert.True(shown.LastIndexOf("MASTER STAT: STAT_TOWN") > shown.IndexOf("MASTER STAT: STAT_BATTLE"));
            Assert.Contains("m_lbGold \"5150\"", shown);
            // 战斗之后服务器发来的领主数据: 花掉的体力与食物
            Assert.Contains("sldStamina \"54/100\"", shown);
            // The food figure, like the stamina before it, comes from the master data the server
            // sends after the battle, not from the result window.
            Assert.Contains("m_lbFood \"2990\"", shown);
        }
    }

    [Fact]
    public void AnEntryTheServerRefusesForStaminaOffersToBuyIt()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            // Forget removes the script's normal answer to the entry request. On then makes the
            // server answer with 61010, an error reply whose iDiamod of -20 becomes the "20个钻石" in
            // the prompt.
            run.Server.Forget(StandInServer.GAME, 30800, 61002);
            run.Server.On(StandInServer.GAME, 30800, 61002, 30800, 61010, "CMD_G_ErrorScene {dwUserID: 5001, cbErrorScene: 2, iDiamod: -20}");
            string shown = run.Play(TO_STAGE_2 + "tap " + W + "/PanelScenario/WndEnemyInfo/buttonBattle\"\nframes 30\nshow " + BOX + "\"");
            Assert.Contains("体力不足，是否花费20个钻石购买60点体力？", shown);
            // No "Battle Type" line means the battle scene never loaded after the refusal.
            Assert.DoesNotContain("Battle Type", shown);
        }
    }

    [Fact]
    public void AStagesSavedFightIsReplayedInTheBattleScene()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            // buttonStrategy replays a recorded fight. It sends 61009 (LookFighting) instead of
            // the 61002 entry that buttonBattle sends.
            string shown = run.Play(TO_STAGE_2 + "tap " + W + "/PanelScenario/WndEnemyInfo/buttonStrategy\"\nframes 60\nshow BattleMain\nframes 150\nshow " + RESULT + "\"");
            CMD_G_LookFighting sent = Converter.Bytes2Struct<CMD_G_LookFighting>(run.Server.WaitFor(StandInServer.GAME, 30800, 61009, 0).data);
            Assert.Equal(1, sent.iSceneID);
            Assert.Contains("Battle Type: Replay", shown);
            // The player name shown is the one in the replay's data, not the account's own.
            Assert.Contains("m_lbPlayerName \"攻略者\"", shown);
            Assert.Contains("dead:6", shown);
            Assert.Contains("m_WndMobWin", shown);
        }
    }

    [Fact]
    public void SweepingAPassedStageShowsTheRaidsRewards()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            // t is the path prefix of the sweep window; the three mButtonMinus taps and the final
            // sweep tap use it.
            string t = W + "/WndTrusteeship/";
            // Normal is tapped before the sweep window opens, so the difficulty sent is 0. Each of
            // the three mButtonMinus taps lowers the raid count from its starting value.
            string shown = run.Play(TO_MAP + "tap " + W + "/PanelScenario/Panel - BG/EnemyMap/0/m_ButtonIcon\"\nframes 40\ntap " + W + "/PanelScenario/WndEnemyInfo/Difficulty/Normal\"\nframes 20\n"
                + "tap " + W + "/PanelScenario/WndEnemyInfo/buttonTrusteeship\"\nframes 30\nshow " + W + "\"\ntap " + t + "mButtonMinus\"\ntap " + t + "mButtonMinus\"\ntap " + t + "mButtonMinus\"\n"
                + "tap " + t + "mButtonTrusteeship\"\nframes 30\nshow " + W + "\"");
            Assert.Contains("mLabelStamina \"30\"", shown);
            Assert.Contains("mLabelEnemyInfo \"野狼X1[-]\"", shown);
            CMD_G_DuplicateRaids sent = Converter.Bytes2Struct<CMD_G_DuplicateRaids>(run.Server.WaitFor(StandInServer.GAME, 30800, 108002, 0).data);
            // After the three minus taps the request carries 2 raids.
            Assert.Equal(2, sent.iRaidsCount);
            Assert.Equal(0, sent.iDifficulty);
            // "第2次扫荡完成" (the 2nd sweep is done) agrees with the two raids that were sent.
            Assert.Contains("第2次扫荡完成", shown);
            Assert.Contains("【[FFF2C5]铁矿石[-]】", shown);
            // The accumulated gold, 200, is the total over both raids.
            Assert.Contains("mLabelGold \"[FF9625]累计金钱： 200\"", shown);
        }
    }

    [Fact]
    public void TheTeamDungeonsRoomsInvitationAndFight()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            // 离开自己建的房间后, 服务器推送 6001 的邀请
            Thread push = run.PushAfter(32200, 111011, "send game 32200 111020 CMD_G_TeamDuplicateInvitePlayer {dwUserID: 6001, dwFirendID: 5001, iRoomID: 7, iSceneID: 1, iDifficulty: 0}");
            // The push thread above waits for 111011 (leaving the room) and then sends the invite
            // for room 7. That is why the script exits the room before it shows the invite box.
            string room = W + "/WndTeamRoom/";
            // The 260 frames after mButtonBattle cover loading and playing the team fight. The 150
            // frames after btBack allow the return to the room.
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + A + "/PanelUI/btnTeamDuplicate\"\nframes 40\nshow " + W + "\"\ntap " + W + "/WndTeamDuplicate/mButtonCreate\"\nframes 40\n"
                + "tap " + W + "/WndTeamDuplicate/PanelTeamMap/SceneList/1\"\nframes 40\nshow " + room + "mRoomInfo\"\ntap " + room + "mButtonExitRoom\"\nframes 60\n"
                + "show " + BOX + "\"\ntap " + BOX + "/MessageBox/ButtonOK\"\nframes 40\nshow " + room + "\"\ntap " + room + "mButtonBattle\"\nframes 260\n"
                + "tap " + RESULT + "/btBack\"\nframes 150\nshow " + W + "\"\ntap " + room + "mButtonExitRoom\"\nframes 40\ntap " + W + "/WndTeamDuplicate/mButtonQuickJoin\"\nframes 40\nshow " + W + "\"");
            // Joining the push thread makes sure it has finished before the assertions run.
            push.Join();
            Assert.Contains("mLabelName \"[692A00]NO.7  [692A00]巨魔营地[-][-]\"", shown);
            Assert.Contains("mLabelName \"NO.8  [692A00]巨魔营地[-]\"", shown);
            Assert.Contains("lbTitle \"邀请您打巨魔营地副本\"", shown);
            // Accepting the invite sends AddRoom with the iRoomID of 7 taken from the pushed
            // invite.
            Assert.Equal(7, Converter.Bytes2Struct<CMD_G_TeamDuplicateAddRoom>(run.Server.WaitFor(StandInServer.GAME, 32200, 111002, 0).data).iRoomID);
            Assert.Contains("mLabelName \"[FFECAC]林中法师[-]\"", shown);
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 32200, 111005, 0));
            Assert.Contains("Battle Type: TeamPVE", shown);
            Assert.Contains("dead:6", shown);
            // 战后回到房间, 奖励次数少了一次; 离开后快速加入
            Assert.Contains("mLabelRewardNum \"剩余奖励次数：4\"", shown);
            // mButtonQuickJoin sends 111003.
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 32200, 111003, 0));
            // The search starts from the FASTADDROOM log line, so room 7 is checked as the result
            // of the quick join and not as the earlier invited room.
            Assert.Contains("mLabelName \"NO.7  [692A00]巨魔营地[-]\"", shown.Substring(shown.IndexOf("SUB_G_TEAMDUPLICATE_FASTADDROOM")));
        }
    }

    [Fact]
    public void AFightEventInTheTownIsFoughtInTheBattleScene()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            // The push is sent only after the game is in the town. It puts an EVENT_FIGHT with
            // index 21 there, which the script then finds in the battle event slots.
            Thread push = run.PushInTheTown("send game 30600 41200 CMD_G_Event {dwUserID: 5001, iIndex: 21, et: EVENT_FIGHT}");
            // The 60 frames let the pushed event reach a slot before the slots are shown. Tapping
            // Slot2's head starts the fight.
            string shown = run.Play(PlayerRun.TO_TOWN + "frames 60\nshow " + CITY + "/BattleEventManager\"\ntap " + CITY + "/BattleEventManager/Slot2/m_headState\"\nframes 260\n"
                + "tap " + RESULT + "/btBack\"\nframes 150\nshow " + A + "/PanelUI\"");
            push.Join();
            // The event landed in slot 2, the slot the script taps.
            Assert.Contains("SetEventIdSlot2:21", shown);
            Assert.Contains("moster", shown);
            // The tap sends ApplyAwardEvent with the same index, 21, that the push gave the event.
            CMD_G_ApplyAwardEvent sent = Converter.Bytes2Struct<CMD_G_ApplyAwardEvent>(run.Server.WaitFor(StandInServer.GAME, 30600, 41220, 0).data);
            Assert.Equal(21, sent.iIndex);
            Assert.Contains("Battle Type: Event", shown);
            Assert.Contains("dead:6", shown);
            // The town gold goes to 5080 after this event's fight, against 5150 after the stage
            // fight above.
            Assert.Contains("m_lbGold \"5080\"", shown);
        }
    }

    [Fact]
    public void TheTownsRegionsOpenFromTheRegionInfoAndUnlockWithGold()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            // The push's raw payload is sent once the game is in the town, before the locks are
            // shown.
            Thread push = run.PushInTheTown("send game 30001 101 hex 01000000");
            string shown = run.Play(PlayerRun.TO_TOWN + "frames 60\nshow " + CITY + "/MapLock\"\ntap " + CITY + "/MapLock/Lock3\"\nframes 20\nshow " + BOX + "\"\ntap " + BOX + "/MessageBox/ButtonOK\"\nframes 10\n"
                + "tap " + CITY + "/MapLock/Lock2\"\nframes 20\nshow " + BOX + "\"\ntap " + BOX + "/SelectBox/m_btA\"\nframes 30\nshow " + A + "/PanelUI\"\nshow " + CITY + "/MapLock\"");
            push.Join();
            // Lock1 never appears in the output; only Lock2 and Lock3 are tapped.
            Assert.DoesNotContain("Lock1", shown);
            // Tapping Lock3 is refused with "请先解锁邻接区域" (unlock an adjacent region first), and the
            // box is closed with OK.
            Assert.Contains("lbTitle \"请先解锁邻接区域\"", shown);
            Assert.Contains("m_selectA \"1000\"", shown);
            // Choosing m_btA on Lock2's select box sends region 2 with iReType 1.
            CMD_G_RegionUnlock sent = Converter.Bytes2Struct<CMD_G_RegionUnlock>(run.Server.WaitFor(StandInServer.GAME, 30900, 71001, 0).data);
            Assert.Equal(2, sent.iRegionID);
            Assert.Equal(1, sent.iReType);
            // m_selectA showed 1000. Gold reading 4000 afterwards matches 5000 before the unlock.
            Assert.Contains("m_lbGold \"4000\"", shown);
            // After the unlock, the last MapLock shown lists only Lock3. TrimEnd and removing "\r"
            // let the check pass with either line ending.
            Assert.EndsWith("MapLock\n  Lock3", shown.TrimEnd().Replace("\r", ""));
        }
    }
}
