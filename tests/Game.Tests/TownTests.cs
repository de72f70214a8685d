// Tests of the town's buildings, through the Player and the game's own code against the stand-in servers (login.txt and town.txt): a building's functions, build, upgrade, speed-ups, production, harvest, town grade, workers, treasure, city events, a refused build.
using System;
using System.Threading;
using Xunit;
using static PlayerRun;

/// <summary>
/// Checks the town's building flows. Each test enters the town with TO_TOWN, taps a building under
/// CITY, works its panels, and asserts both on the printed labels and on the request read back from
/// GAME. Tap and Show come from PlayerRun through the using static, and After cuts the output at a
/// logged message, so a label is checked only in the state after the server's reply. Answering
/// builds a run whose reply to one request is replaced, for flows the default script answers
/// differently. Pushes from PushAfter or PushInTheTown are joined before asserting.
/// </summary>
public class TownTests
{
    /// <summary>
    /// W, BOX, CITY and GAME are shorthands for PlayerRun's paths and the game server's name, used
    /// in every script below.
    /// </summary>
    const string W = PlayerRun.WINDOW;
    const string BOX = PlayerRun.MESSAGE_BOX;
    const string CITY = PlayerRun.ANCHOR + "/PanelGame/City";
    const string GAME = StandInServer.GAME;

    /// <summary>
    /// Taps a building in BuildingList by its node name and waits 20 frames for its panel.
    /// </summary>
    static string TapBuilding(string name)
    {
        return Tap(CITY + "/BuildingList/" + name, 20);
    }

    // 建造第二块农田: 点它, 点建造
    const string BUILD_FARM = "tap " + CITY + "/BuildingList/16Nongtian\"\nframes 20\ntap " + W + "/BuildingBuildPanel/m_btBuild\"\nframes 30\n";

    // 输出中 marker 这一行之后的部分
    static string After(string shown, string marker)
    {
        // The Assert fails with the whole output in its message when the marker is missing,
        // instead of Substring throwing on an index of -1. BUILD_FARM above is used as a first
        // step so the second farm is under construction before a later speed-up.
        int i = shown.IndexOf(marker);
        Assert.True(i >= 0, "no '" + marker + "' in:\n" + shown);
        return shown.Substring(i);
    }

    // town.txt, 其中 main/sub 的回复换成 reply (如另一座建筑的回复)
    static PlayerRun Answering(uint main, uint sub, uint replyMain, uint replySub, string reply)
    {
        // The returned run is not disposed here. The caller takes ownership and disposes it with
        // its own using block.
        PlayerRun run = new PlayerRun("town.txt");
        run.Server.Forget(GAME, main, sub);
        run.Server.On(GAME, main, sub, replyMain, replySub, reply);
        return run;
    }

    [Fact]
    public void TappingABuiltBuildingListsItsFunctionsAndEachOpensItsWindow()
    {
        using (PlayerRun run = new PlayerRun("town.txt"))
        {
            // BtList/23 opens WndInherit, which is closed with btnExit before the element tower is
            // tapped, so the last window shown is the tower's.
            string shown = run.Play(PlayerRun.TO_TOWN + TapBuilding("12Tiejiangpu") + Show(W) + Tap(W + "/BuildingFunctionPanel/BtList/23", 20) + Show(W)
                + Tap(W + "/WndInherit/btnExit", 10) + TapBuilding("106Yuanshuzhita") + Show(W));
            Assert.Contains("m_lbName \"铁匠铺 LV1\"", shown);
            // The expected text lists the smithy's buttons 11, 21, 22 and 23 in that order and at
            // that indentation. "\r" is removed so the check works with either line ending.
            Assert.Contains("BtList\n      11\n      21\n      22\n      23\n", shown.Replace("\r", ""));
            Assert.Contains("  WndInherit", shown);
            // 元素塔点击即进入其界面
            Assert.Contains("  TowerMainPanel", shown);
        }
    }

    [Fact]
    public void TheMarketsShopSellsItsGoodsForGoldThroughTheBuyDialog()
    {
        using (PlayerRun run = new PlayerRun("town.txt"))
        {
            string shop = W + "/WndShop";
            // BtList/27 opens the market's shop. Goods 301 is bought through BuyDialog's btnBuy,
            // not through its own pnClip button.
            string shown = run.Play(PlayerRun.TO_TOWN + TapBuilding("14Jishi") + Tap(W + "/BuildingFunctionPanel/BtList/27", 30) + Show(shop + "/pnClip")
                + Tap(shop + "/pnClip/301/btnBuy", 10) + Tap(shop + "/pnUnit/BuyDialog(Clone)/btnBuy", 20) + Show(shop));
            Assert.Contains("lbPrice \"200\"", shown);
            CMD_G_MarketShoppingInfo sent = Converter.Bytes2Struct<CMD_G_MarketShoppingInfo>(run.Server.WaitFor(GAME, 31300, 102001, 0).data);
            Assert.Equal(301, sent.iGoodsID);
            // The town market sends iMarketType 1, while the mall and the black market in
            // ShopTests send 2 and 3.
            Assert.Equal(1, sent.iMarketType);
            Assert.Contains("lbCnt \"9\"", shown);
            // 4800 is the gold left after the 200 price shown on the goods.
            Assert.Contains("lbValue \"4800\"", shown);
            // 对话框不是商品格: 它的购买只由 BuyDialog 处理
            Assert.DoesNotContain("NullReferenceException", shown);
        }
    }

    [Fact]
    public void TheMarketsShopShowsTheGoodsInfoTheServerSendsWhileItIsOpen()
    {
        using (PlayerRun run = new PlayerRun("town.txt"))
        {
            string shop = W + "/WndShop";
            // After the purchase request 102001, the push sends goods info for 301 with iNum 3.
            Thread push = run.PushAfter(31300, 102001, "send game 31300 111 CMD_G_MarketGoodsInfo {iMarketType: 1, iGoodsID: 301, iNum: 3}");
            string shown = run.Play(PlayerRun.TO_TOWN + TapBuilding("14Jishi") + Tap(W + "/BuildingFunctionPanel/BtList/27", 30)
                + Tap(shop + "/pnClip/301/btnBuy", 10) + Tap(shop + "/pnUnit/BuyDialog(Clone)/btnBuy", 20) + Show(shop + "/pnClip"));
            push.Join();
            // The count reads 3, so the pushed goods info replaces the count left by the purchase.
            Assert.Contains("lbCnt \"3\"", shown);
        }
    }

    [Fact]
    public void TheBarracksTrainsASoldier()
    {
        // master.txt is loaded with town.txt. The push above finishes the barracks upgrade once
        // the game is in the town, which is why the script waits 150 frames before tapping it.
        using (PlayerRun run = new PlayerRun("town.txt", "master.txt"))
        {
            // 兵营的升级在城中完成
            Thread push = run.PushInTheTown("send game 30200 11112 CMD_G_UpgradeBuildingFinish {dwUserID: 5001, iBID: 8, iGrade: 2, iMaxWorker: 6, iWorker: 5}");
            string army = W + "/WndArmyTrain";
            string shown = run.Play(PlayerRun.TO_TOWN + "frames 150\n" + TapBuilding("8Binying") + Tap(W + "/BuildingFunctionPanel/BtList/17", 30) + Show(army + "/pnClip")
                + Tap(army + "/pnClip/1", 10) + Tap(army + "/btnTrain", 30) + Show(army + "/lbInfo") + Show(PlayerRun.ANCHOR + "/PanelUI/m_lbGold"));
            push.Join();
            // The army list shows "弓箭手" (archer) in the barracks' training list.
            Assert.Contains("Army(Clone) \"[692A00]弓箭手[-]\"", shown);
            // Tapping pnClip/1 and btnTrain sends ArmyUpGrade with iArmyTypeID 21; the child's
            // index and the type ID differ.
            Assert.Equal(21, Converter.Bytes2Struct<CMD_G_ArmyUpGrade>(run.Server.WaitFor(GAME, 30400, 21290, 0).data).iArmyTypeID);
            Assert.Contains("lbInfo \"[692A00]长枪兵[-]  [0E7300]LV.6[-]\"", shown);
            // Training leaves the gold at 4600.
            Assert.Contains("m_lbGold \"4600\"", shown);
        }
    }

    [Fact]
    public void BuildingTheSecondFarmTakesItsGoldAndWorkers()
    {
        using (PlayerRun run = new PlayerRun("town.txt"))
        {
            // Tapping the unbuilt 16Nongtian opens the build panel, not the function list that a
            // built building shows.
            string shown = run.Play(PlayerRun.TO_TOWN + TapBuilding("16Nongtian") + Show(W) + Tap(W + "/BuildingBuildPanel/m_btBuild", 30)
                + Show(PlayerRun.ANCHOR + "/PanelUI") + Show(CITY + "/PanelUI Building/16Nongtian"));
            Assert.Contains("m_lbName \"农田\"", shown);
            // The build cost shown is 200. The gold then reads 4800 after building.
            Assert.Contains("m_labelNum \"200\"", shown);
            CMD_G_UpgradeBuild sent = Converter.Bytes2Struct<CMD_G_UpgradeBuild>(run.Server.WaitFor(GAME, 30200, 11116, 0).data);
            Assert.Equal(16, sent.iBuildID);
            Assert.Contains("m_lbGold \"4800\"", shown);
            // Building takes workers, leaving 2 of 6 free.
            Assert.Contains("m_lbWorker \"2/6\"", shown);
            // Only the prefix "00:00:5" is matched, so any countdown in the fifties passes once a
            // few frames have run.
            Assert.Contains("m_labelTime \"00:00:5", shown);
        }
    }

    [Fact]
    public void UpgradingTheSmithySendsItsUpgradeAndTheReplyStartsIt()
    {
        // The upgrade request 11116 is answered with UpgradeBuildingSuc for building 12, lasting
        // 300 seconds, with 4500 gold.
        using (PlayerRun run = Answering(30200, 11116, 30200, 11111, "CMD_G_UpgradeBuildingSuc {dwUserID: 5001, iBID: 12, iLastingTime: 300, iGold: 4500, iDiamod: 80, iMaxWorker: 6, iWorker: 3, iFood: 3000}"))
        {
            string shown = run.Play(PlayerRun.TO_TOWN + TapBuilding("12Tiejiangpu") + Tap(W + "/BuildingFunctionPanel/BtList/11", 20) + Show(W)
                + Tap(W + "/BuildingUpgradePanel/m_btUpgrade", 30) + Show(PlayerRun.ANCHOR + "/PanelUI") + Show(CITY + "/PanelUI Building/12Tiejiangpu"));
            Assert.Contains("m_lbNameGrade \"[087300]铁匠铺 LV1[-]\"", shown);
            Assert.Contains("m_labelNum \"500\"", shown);
            Assert.Equal(12, Converter.Bytes2Struct<CMD_G_UpgradeBuild>(run.Server.WaitFor(GAME, 30200, 11116, 0).data).iBuildID);
            Assert.Contains("m_lbGold \"4500\"", shown);
            // 300 seconds is 00:05:00. After the 30 frames the countdown reads 00:04:5x, which the
            // prefix matches.
            Assert.Contains("m_labelTime \"00:04:5", shown);
        }
    }

    [Fact]
    public void SpeedingUpTheFarmsBuildingFinishesItWithAToast()
    {
        using (PlayerRun run = new PlayerRun("town.txt"))
        {
            // BUILD_FARM runs first, so tapping the farm opens UpgradeSpeedPanel rather than the
            // build panel.
            string shown = run.Play(PlayerRun.TO_TOWN + BUILD_FARM + TapBuilding("16Nongtian") + Tap(W + "/UpgradeSpeedPanel/m_btSpeed", 10) + Show(BOX)
                + Tap(BOX + "/MessageBox/ButtonOK", 30) + Show(PlayerRun.ANCHOR + "/PanelUI 3 Toast") + Show(PlayerRun.ANCHOR + "/PanelUI") + Show(CITY + "/PanelUI Building/16Nongtian"));
            Assert.Contains("lbTitle \"升级加速\"", shown);
            // The speed-up is sent as 11113 with the farm's ID, 16.
            Assert.Equal(16, Converter.Bytes2Struct<CMD_G_UpgradeBuildSpeedUp>(run.Server.WaitFor(GAME, 30200, 11113, 0).data).iBuildID);
            Assert.Contains("Label \"[00FF00]农田[-]升到了[00FF00]1[-]级\"", shown);
            Assert.Contains("m_lbDiamond \"70\"", shown);
            Assert.Contains("m_lbWorker \"4/6\"", shown);
            // The grade label is read only after the BUILD_FINISH log line, where the new farm
            // shows grade 1.
            Assert.Contains("lbGrade \"  1\"", After(shown, "SUB_G_UPGRADE_BUILD_FINISH"));
        }
    }

    [Fact]
    public void SpeedingUpTheFarmsProductionMakesItReadyToHarvest()
    {
        using (PlayerRun run = new PlayerRun("town.txt"))
        {
            // 进入时第一块农田在生产粮食
            run.Server.On(GAME, 30001, 0, 30001, 10007, "CMD_G_ProductingBuildingData {iBID: 6, iNeedTime: 300, iProductType: 201}");
            // The On call above adds a producing state for farm 6 to the answers given on
            // entering, so tapping it opens ProductSpeedPanel.
            string shown = run.Play(PlayerRun.TO_TOWN + TapBuilding("6Nongtian") + Show(W) + Tap(W + "/ProductSpeedPanel/m_btSpeed", 10) + Show(BOX)
                + Tap(BOX + "/MessageBox/ButtonOK", 30) + Show(PlayerRun.ANCHOR + "/PanelUI") + Show(CITY + "/PanelUI Building/6Nongtian"));
            Assert.Contains("m_lbNameGrade \"[fff6bb]农田 LV2[-]\"", shown);
            Assert.Contains("lbTitle \"生产加速\"", shown);
            // Speeding up production sends 30300/13029 with building 6.
            Assert.Equal(6, Converter.Bytes2Struct<CMD_G_ProductBuildSpeedUp>(run.Server.WaitFor(GAME, 30300, 13029, 0).data).iBuildID);
            Assert.Contains("m_lbDiamond \"70\"", shown);
            // The food icon is checked after the CAN_HARVEST message, so it shows the
            // harvest-ready state.
            Assert.Contains("m_spIcon [icon_shiwu]", After(shown, "SUB_G_BUILDING_PRODUCT_CAN_HARVEST"));
        }
    }

    [Fact]
    public void ProducingFoodOnTheFarmSendsTheProductAndTakesAWorker()
    {
        using (PlayerRun run = new PlayerRun("town.txt"))
        {
            // BtList/12 opens the product panel, and tapping item 201 starts food production.
            string shown = run.Play(PlayerRun.TO_TOWN + TapBuilding("6Nongtian") + Tap(W + "/BuildingFunctionPanel/BtList/12", 20) + Show(W)
                + Tap(W + "/BuildingProductPanel/m_productList/201", 30) + Show(PlayerRun.ANCHOR + "/PanelUI") + Show(CITY + "/PanelUI Building/6Nongtian"));
            // The product time reads 00:05:00 before the tap.
            Assert.Contains("m_labelTime \"00:05:00\"", shown);
            CMD_G_Product sent = Converter.Bytes2Struct<CMD_G_Product>(run.Server.WaitFor(GAME, 30300, 13023, 0).data);
            Assert.Equal(6, sent.iBID);
            Assert.Equal(201, sent.iType);
            // Starting production takes a worker, leaving 3 of 6.
            Assert.Contains("m_lbWorker \"3/6\"", shown);
            // After the PRODUCT_SUC reply, the building's own countdown reads 00:04:5x.
            Assert.Contains("m_labelTime \"00:04:5", After(shown, "SUB_G_BUILDING_PRODUCT_SUC"));
        }
    }

    [Fact]
    public void HarvestingTheFarmBringsItsFood()
    {
        using (PlayerRun run = new PlayerRun("town.txt"))
        {
            // 进入后第一块农田的生产已完成
            run.Server.On(GAME, 30001, 0, 30300, 13026, "CMD_G_ProductHarvest {dwUserID: 5001, iBuildID: 6, iWorker: 4}");
            string shown = run.Play(PlayerRun.TO_TOWN + Show(CITY + "/PanelUI Building/6Nongtian") + TapBuilding("6Nongtian") + Show(PlayerRun.ANCHOR + "/PanelUI")
                + Show(CITY + "/PanelUI Building/6Nongtian"));
            // Before the tap, the food icon from the harvest answer set up above already shows on
            // farm 6.
            Assert.Contains("m_spIcon [icon_shiwu]", shown);
            // Tapping the ready farm sends the harvest request 13027 with building 6.
            Assert.Equal(6, Converter.Bytes2Struct<CMD_G_RequestHavest>(run.Server.WaitFor(GAME, 30300, 13027, 0).data).iBuildID);
            string after = After(shown, "SUB_G_BUILDING_PRODUCT_FINISH");
            // After PRODUCT_FINISH the food reads 3200 and the food icon is gone.
            Assert.Contains("m_lbFood \"3200\"", after);
            Assert.DoesNotContain("icon_shiwu", after);
        }
    }

    [Fact]
    public void TheTownsGradeUpShowsFireworksAndTheTotemsCivilPanel()
    {
        using (PlayerRun run = new PlayerRun("town.txt"))
        {
            // This adds a town level-up push, level 1 with 120 XP, to the answers given on
            // entering.
            run.Server.On(GAME, 30001, 0, 30300, 12022, "CMD_G_LevelUpgradeSuc {dwUser: 5001, iLevel: 1, iXp: 120}");
            string shown = run.Play(PlayerRun.TO_TOWN + Show(PlayerRun.ANCHOR + "/PanelUI 3 Toast") + TapBuilding("1Tuteng") + Tap(W + "/BuildingFunctionPanel/BtList/29", 20) + Show(W));
            Assert.Contains("  Firework(Clone)", shown);
            Assert.Contains("m_lbNameGrade \"部落LV 1\"", shown);
            // The 120 XP from the push shows as 120 of 500 in the totem's civil panel.
            Assert.Contains("m_lbCiviliProgress \"120/500\"", shown);
        }
    }

    [Fact]
    public void AWorkerBuildsTheBarracksAndTheFinishedUpgradeFreesHim()
    {
        using (PlayerRun run = Answering(30200, 11113, 30200, 11112, "CMD_G_UpgradeBuildingFinish {dwUserID: 5001, iBID: 8, iGrade: 2, iMaxWorker: 6, iWorker: 5, iCivil: 0, iXP: 0}"))
        {
            // workers shows the city events. It is used three times, 20 frames apart, before the
            // speed-up, then once after it.
            string workers = Show(CITY + "/CityEvent");
            string shown = run.Play(PlayerRun.TO_TOWN + workers + "frames 20\n" + workers + "frames 20\n" + workers + TapBuilding("8Binying") + Tap(W + "/UpgradeSpeedPanel/m_btSpeed", 10)
                + Tap(BOX + "/MessageBox/ButtonOK", 30) + workers + Show(PlayerRun.ANCHOR + "/PanelUI"));
            // before holds only the output from before the speed panel was created, so the worker
            // checks there are made while the barracks is still being upgraded.
            string before = shown.Substring(0, shown.IndexOf("Wnd Create: BuildingPanel/UpgradeSpeedPanel"));
            // 工人在升级中的兵营干活 (建造时显示 m_effectAir), 升级完成后回到空闲
            Assert.Contains("Worker", before);
            Assert.Contains("m_effectAir", before);
            string after = After(shown, "SUB_G_UPGRADE_BUILD_FINISH");
            Assert.Contains("Worker", after);
            Assert.DoesNotContain("m_effectAir", after);
            // After the finish reply the workers read 5/6, matching the iWorker of 5 in the
            // answer.
            Assert.Contains("m_lbWorker \"5/6\"", after);
        }
    }

    [Fact]
    public void TappingTheTreasureGetsItsAward()
    {
        // The award request 41220 is answered with an AwardEvent for index 2.
        using (PlayerRun run = Answering(30600, 41220, 30600, 41210, "CMD_G_AwardEvent {dwUserID: 5001, iIndex: 2, et: 4, iAwardID: 0}"))
        {
            string shown = run.Play(PlayerRun.TO_TOWN + Show(CITY + "/CityEvent/Treasure") + Tap(CITY + "/CityEvent/Treasure", 20) + Show(CITY + "/CityEvent"));
            Assert.Contains("m_sprite [icon_baoxiang]", shown);
            CMD_G_ApplyAwardEvent sent = Converter.Bytes2Struct<CMD_G_ApplyAwardEvent>(run.Server.WaitFor(GAME, 30600, 41220, 0).data);
            Assert.Equal(2, sent.iIndex);
            // The treasure's request carries index 2 and EVENT_TREASURE as its type.
            Assert.Equal(ENUM_EventType.EVENT_TREASURE, sent.et);
            string after = After(shown, "SUB_G_AWARD_EVENT");
            // After the award, the chest sprite changes to baoxiang_2 and a gold icon appears.
            Assert.Contains("m_sprite [baoxiang_2]", after);
            Assert.Contains("m_typeSprite [icon_jinbi]", after);
        }
    }

    [Fact]
    public void TappingTheHousesFireGetsTheEventsAward()
    {
        using (PlayerRun run = new PlayerRun("town.txt"))
        {
            // house is shown before and after the tap, so both the fire and its removal appear in
            // the output.
            string house = Show(CITY + "/PanelUI Building/2Minju");
            string shown = run.Play(PlayerRun.TO_TOWN + house + TapBuilding("2Minju") + house + Show(CITY + "/CityEvent"));
            Assert.Contains("m_spIcon [icon_shihuo]", shown);
            Assert.Contains("EffectFire", shown);
            CMD_G_ApplyAwardEvent sent = Converter.Bytes2Struct<CMD_G_ApplyAwardEvent>(run.Server.WaitFor(GAME, 30600, 41220, 0).data);
            Assert.Equal(1, sent.iIndex);
            // The fire on the house is sent as an EVENT_BUILDING with index 1.
            Assert.Equal(ENUM_EventType.EVENT_BUILDING, sent.et);
            string after = After(shown, "SUB_G_AWARD_EVENT");
            Assert.DoesNotContain("icon_shihuo", after);
            Assert.DoesNotContain("EffectFire", after);
            Assert.Contains("m_typeSprite [icon_jinbi]", after);
        }
    }

    [Fact]
    public void BuildingAHouseWithTooLittleGoldIsRefusedAndNothingIsSent()
    {
        using (PlayerRun run = new PlayerRun("town.txt"))
        {
            // Tapping build on 15Minju without enough gold shows the lack box instead of sending
            // anything.
            string shown = run.Play(PlayerRun.TO_TOWN + TapBuilding("15Minju") + Tap(W + "/BuildingBuildPanel/m_btBuild", 20) + Show(BOX));
            Assert.Contains("lbTitle \"[FF0000]缺少以下条件[-]\"", shown);
            // The lack box lists the gold needed as "x 3000".
            Assert.Contains("LackObj(Clone) \"x 3000\"", shown);
            // A null here shows the refused build never sent 11116.
            Assert.Null(run.Server.WaitFor(GAME, 30200, 11116, 0));
        }
    }
}
