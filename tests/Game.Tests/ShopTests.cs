// Tests of the shop, battle and dungeon jobs, through the Player and the game's own code against the stand-in servers (login.txt with shop.txt or blackmarket.txt): buying stamina, the mall, the black market, the dungeon map, a stage's fight, the refusals.
using Xunit;

public class ShopTests
{
    const string A = PlayerRun.ANCHOR;
    const string W = PlayerRun.WINDOW;
    const string BOX = PlayerRun.MESSAGE_BOX;
    const string CENTER = "\"UI Root (2D)/Camera/AnchorCenter";
    const string TO_MAP = PlayerRun.TO_TOWN + "tap " + A + "/PanelUI/btnDungeon\"\nframes 40\n";
    const string TO_STAGE_2 = TO_MAP + "tap " + W + "/PanelScenario/Panel - BG/EnemyMap/1/m_ButtonIcon\"\nframes 40\n";

    [Fact]
    public void BuyingStaminaAsksWithThePriceAndTheReplyChangesTheDiamonds()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + A + "/PanelUI/btnBuyStamina\"\nframes 20\nshow " + BOX + "\"\ntap " + BOX + "/MessageBox/ButtonOK\"\nframes 30\nshow " + A + "/PanelUI\"");
            Assert.Contains("lbContent \"是否花费20个钻石购买60点体力？\"", shown);
            CMD_G_BuyStatmina sent = Converter.Bytes2Struct<CMD_G_BuyStatmina>(run.Server.WaitFor(StandInServer.GAME, 31300, 102010, 0).data);
            Assert.Equal(-20, sent.iDiamod);
            Assert.Contains("m_lbDiamond \"60\"", shown);
            Assert.Contains("sldStamina \"120/100\"", shown);
        }
    }

    [Fact]
    public void TheMallShowsItsGoodsAndBuyingOneChangesTheDiamondsAndTheBag()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + A + "/PanelUI/Button - Mall\"\nframes 30\nshow " + W + "\"\ntap " + W + "/WndMall/pnClip/301/btnBuy\"\nframes 10\n"
                + "show " + BOX + "\"\ntap " + BOX + "/MessageBox/ButtonOK\"\nframes 30\nshow " + W + "\"\nshow " + A + "/PanelUI 3 Toast\"");
            Assert.Contains("lbName \"[FFF2C5]体力药水[-]\"", shown);
            Assert.Contains("lbPrice \"100\"", shown);
            Assert.Contains("lbContent \"是否要购买[FFF2C5]体力药水[-]\"", shown);
            CMD_G_MarketShoppingInfo sent = Converter.Bytes2Struct<CMD_G_MarketShoppingInfo>(run.Server.WaitFor(StandInServer.GAME, 31300, 102001, 0).data);
            Assert.Equal(301, sent.iGoodsID);
            Assert.Equal(2, sent.iMarketType);
            Assert.Contains("lbCnt \"4\"", shown);
            Assert.Contains("lbMoney \"70\"", shown);
            Assert.Contains("Label \"[FFF2C5]［体力药水］[-]x1\"", shown);
        }
    }

    [Fact]
    public void BuyingWithoutEnoughDiamondsIsRefusedAndNothingIsSent()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + A + "/PanelUI/Button - Mall\"\nframes 30\ntap " + W + "/WndMall/pnClip/302/btnBuy\"\nframes 10\n"
                + "tap " + BOX + "/MessageBox/ButtonOK\"\nframes 20\nshow " + BOX + "\"");
            Assert.Contains("缺少 20 钻石", shown);
            Assert.Null(run.Server.WaitFor(StandInServer.GAME, 31300, 102001, 0));
        }
    }

    [Fact]
    public void TheBlackMarketRefreshesAndSellsByPlace()
    {
        using (PlayerRun run = new PlayerRun("blackmarket.txt"))
        {
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + A + "/PanelGame/City/TownItem/ProfiteerModel\"\nframes 30\nshow " + W + "\"\ntap " + W + "/WndBlack/btnRefresh\"\nframes 20\n"
                + "tap " + W + "/WndBlack/pnClip/1/btnBuy\"\nframes 10\nshow " + BOX + "\"\ntap " + BOX + "/MessageBox/ButtonOK\"\nframes 30\nshow " + W + "\"");
            Assert.Contains("lbName \"[FFF2C5]铁矿石[-]\"", shown);
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 31300, 102002, 0));
            Assert.Contains("lbName \"[FFF2C5]木材[-]\"", shown);
            Assert.Contains("lbContent \"是否要消耗30钻石购买 [D501AB]秘银[-] X 1\"", shown);
            CMD_G_MarketShoppingInfo sent = Converter.Bytes2Struct<CMD_G_MarketShoppingInfo>(run.Server.WaitFor(StandInServer.GAME, 31300, 102001, 0).data);
            Assert.Equal(1, sent.iGoodsID);
            Assert.Equal(3, sent.iMarketType);
            Assert.Contains("lbCnt \"0\"", shown);
            Assert.Contains("lbMoney \"50\"", shown);
        }
    }

    [Fact]
    public void TheDungeonMapShowsTheWorldsStagesAndAStagesInfo()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            string shown = run.Play(TO_MAP + "show " + W + "\"\ntap " + W + "/PanelScenario/buttonWorldMap\"\nframes 40\ntap " + W + "/PanelWorldMap/WorldScene/0\"\nframes 40\n"
                + "tap " + W + "/PanelScenario/Panel - BG/EnemyMap/0/m_ButtonIcon\"\nframes 40\nshow " + W + "\"");
            Assert.Contains("labelSceneName \"幽暗森林 1-50级\"", shown);
            Assert.Contains("mLabelPercent \"50%\"", shown);
            Assert.Contains("进入世界场景：ID= 0", shown);
            Assert.Contains("labelEnemyName \"林间小道\"", shown);
            // 通过了的关卡首次打开时选中精英难度: 精英的消耗与次数
            Assert.Contains("Sprite [win_jingying_2]", shown);
            Assert.Contains("labelConsume \"12  食物X20[-]\"", shown);
            Assert.Contains("labelHardEntryNum \"3/3\"", shown);
        }
    }

    [Fact]
    public void AStagesFightPlaysInTheBattleSceneAndReturnsToTheTownWithTheReward()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            string shown = run.Play(TO_STAGE_2 + "tap " + W + "/PanelScenario/WndEnemyInfo/buttonBattle\"\nframes 60\nshow BattleMain\nshow " + CENTER + "/PanelGame/BattleUnit6\"\nframes 150\n"
                + "show " + CENTER + "\"\ntap " + CENTER + "/PanelUI/WndBattleResult(Clone)/btBack\"\nframes 60\ntap " + W + "/PanelScenario/buttonExit\"\nframes 150\nshow " + A + "/PanelUI\"");
            CMD_G_EnterScene sent = Converter.Bytes2Struct<CMD_G_EnterScene>(run.Server.WaitFor(StandInServer.GAME, 30800, 61002, 0).data);
            Assert.Equal(1, sent.iSceneID);
            Assert.Contains("Battle Type: Duplicate", shown);
            Assert.Contains("m_lbEnemyName \"灰狼\"", shown);
            Assert.Contains("dead:6", shown);
            Assert.Contains("m_lbGold \"150\"", shown);
            Assert.Contains("m_lbItemName0 \"[FFF2C5]铁矿石[-]\"", shown);
            // 战斗中领主的状态为 STAT_BATTLE, 回到副本地图时恢复
            Assert.True(shown.LastIndexOf("MASTER STAT: STAT_TOWN") > shown.IndexOf("MASTER STAT: STAT_BATTLE"));
            Assert.Contains("m_lbGold \"5150\"", shown);
        }
    }

    [Fact]
    public void AnEntryTheServerRefusesForStaminaOffersToBuyIt()
    {
        using (PlayerRun run = new PlayerRun("shop.txt"))
        {
            run.Server.Forget(StandInServer.GAME, 30800, 61002);
            run.Server.On(StandInServer.GAME, 30800, 61002, 30800, 61010, "CMD_G_ErrorScene {dwUserID: 5001, cbErrorScene: 2, iDiamod: -20}");
            string shown = run.Play(TO_STAGE_2 + "tap " + W + "/PanelScenario/WndEnemyInfo/buttonBattle\"\nframes 30\nshow " + BOX + "\"");
            Assert.Contains("体力不足，是否花费20个钻石购买60点体力？", shown);
            Assert.DoesNotContain("Battle Type", shown);
        }
    }
}
