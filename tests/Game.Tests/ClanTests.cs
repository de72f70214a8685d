// Tests of the arena, leaderboard, clan and cross-server clan fight jobs, through the Player and the game's own code against the stand-in servers (login.txt and clan.txt).
using System.Threading;
using Xunit;
using static PlayerRun;

public class ClanTests
{
    /// <summary>
    /// A and W are path prefixes from PlayerRun that every UI path in these tests starts with.
    /// </summary>
    const string A = PlayerRun.ANCHOR;
    const string W = PlayerRun.WINDOW;
    /// <summary>
    /// TOAST ends with a closing quote, like the paths written out by hand in DailyTests, so it
    /// forms a whole quoted path.
    /// </summary>
    const string TOAST = A + "/PanelUI 3 Toast\"";

    // 没有战队时点战队按钮, 从招募列表切到战队列表, 创建名为 name 的战队
    static string CreateClan(string name)
    {
        // The type line writes the name after the quoted input path and ends with a newline. With
        // an empty name the script still goes on to tap btnCreate, which
        // CreatingAClanWithAnEmptyNameIsRefused relies on.
        return Tap(A + "/PanelUI/btnClan", 30) + Tap(W + "/WndClanRecruit/ClanFrame/Button3", 30) + Tap(W + "/WndClanList/btnCreate", 20)
            + "type " + W + "/WndClanList/pnUnit/ClanDlgCreate(Clone)/inputName\" " + name + "\n" + Tap(W + "/WndClanList/pnUnit/ClanDlgCreate(Clone)/btnCreate", 40);
    }

    [Fact]
    public void TheArenaShowsItsOpponentsAndAChallengeLoadsTheFight()
    {
        using (PlayerRun run = new PlayerRun("town.txt", "clan.txt"))
        {
            const string PVP = W + "/WndPvp";
            // The script opens the arena through building 13Jinjichang and function 26, claims the
            // chest, refreshes the opponents, then fights the second row, CP1. It gives the fight
            // 60 frames, and a bare show at the end dumps the loaded scene.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelGame/City/BuildingList/13Jinjichang", 20) + Tap(W + "/BuildingFunctionPanel/BtList/26", 30)
                + Show(PVP) + Tap(PVP + "/BtGetChest", 20) + Show(A + "/PanelUI/m_lbGold") + Tap(PVP + "/BtRefresh", 20) + Show(PVP + "/PnTbChallenge/ChallengePlayers/CP0")
                + Tap(PVP + "/PnTbChallenge/ChallengePlayers/CP1/BtFight", 60) + "show");
            Assert.Contains("LabelName \"赤焰\"", shown);
            Assert.Contains("m_txtChances \"今天可挑战次数\n[A75301]5[-]\"", shown);
            Assert.Contains("Save0 \"[633100]你挑战[-][A55300]疾风[-][633100]胜利了。\"", shown);
            // WaitFor returns what the client sent under the given main and sub ID, or null when
            // nothing was sent, as CreatingAClanWithAnEmptyNameIsRefused checks. Here only the
            // presence of the 101003 request is checked.
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 31200, 101003, 0));
            Assert.Contains("m_lbGold \"5500\"", shown);
            Assert.Contains("LabelName \"赤焰二\"", shown);
            // Bytes2Struct decodes the request body into the struct. Since CP1 was tapped, the
            // fight must name that row's player, 7102, not the one shown in CP0.
            CMD_G_PVPFighting fight = Converter.Bytes2Struct<CMD_G_PVPFighting>(run.Server.WaitFor(StandInServer.GAME, 31200, 101004, 0).data);
            Assert.Equal(7102u, fight.dwDstUserID);
            // Both markers come from the final bare show, so they prove that the fight scene was
            // loaded, not only requested.
            Assert.Contains("Battle Type: PVP", shown);
            Assert.Contains("BattleMain", shown);
        }
    }

    [Fact]
    public void TheLeaderboardSwitchesTabsShowsAPlayerAndAPaidChallengeIsConfirmed()
    {
        using (PlayerRun run = new PlayerRun("clan.txt"))
        {
            // 今天的免费挑战用完了: 再挑战要花钻石 (TOPCHANLLENGE_PAY)
            run.Server.Forget(StandInServer.GAME, 32400, 130016);
            // Forget is called before On, so the challenge request 32400/130016 is answered with a
            // 130018 failure. That reply carries error code 6 and iDiamond -10.
            run.Server.On(StandInServer.GAME, 32400, 130016, 32400, 130018, "CMD_G_TopChallengeFail {dwDstUserID: 6002, iErrorCode: 6, iDiamond: -10}");
            const string LB = W + "/WndLeaderboard";
            // menu ends in '#' so that an index can be appended. Entry 0 opens the player view,
            // checked through 130011, and entry 2 starts the challenge, checked through 130016.
            string menu = LB + "/pnUnit/Float Menu/New Game Object#";
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/btnLeaderBoard", 30) + Show(LB + "/m_ListGrid")
                + Tap(LB + "/BtPower", 20) + Tap(LB + "/BtName", 20) + Tap(LB + "/BtTeam", 20) + Tap(LB + "/BtFlag", 20) + Show(LB)
                + Tap(LB + "/m_ListGrid/0", 20) + Tap(menu + "0", 20) + Show(LB + "/WndMasterInfo/ViewBase")
                + Tap(LB + "/WndMasterInfo/buttonExit", 10) + Tap(LB + "/BtChain", 20) + Tap(LB + "/m_ListGrid/0", 20) + Tap(menu + "2", 20)
                + Show(PlayerRun.MESSAGE_BOX) + Tap(PlayerRun.MESSAGE_BOX + "/MessageBox/ButtonOK", 20));
            Assert.Contains("m_lbNickName \"[692a00]风之领主[-]\"", shown);
            // Each of the six list requests, from opening the board and the five tab taps, must
            // have reached the server. The loop checks only that each is there, not their order.
            foreach (uint sub in new uint[] { 130002, 130003, 130001, 130004, 130013, 130005 })
                Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 32400, sub, 0));
            Assert.Contains("m_lbSelfIndicator \"我的纹章排行:\"", shown);
            Assert.Contains("mLabelName \"天榜之主\"", shown);
            // Row 0 of the list was viewed, so the view request must name user 6001.
            Assert.Equal(6001u, Converter.Bytes2Struct<CMD_G_ViewUser>(run.Server.WaitFor(StandInServer.GAME, 32400, 130011, 0).data).dwDstUserID);
            Assert.Contains("lbTitle \"今天免费挑战次数已用完，是否花费10钻石立刻挑战？\"", shown);
            // The challenge is only sent again after ButtonOK on the message box. Its target 6002
            // and cost -10 match the failure reply set up above.
            CMD_G_TOPCHALLENGE paid = Converter.Bytes2Struct<CMD_G_TOPCHALLENGE>(run.Server.WaitFor(StandInServer.GAME, 32400, 130016, 0).data);
            Assert.Equal(6002u, paid.dwDstUserID);
            Assert.Equal(-10, paid.iDiamond);
        }
    }

    [Fact]
    public void WithoutAClanTheRecruitsAndClansAreListedSearchedAppliedToAndAnInvitationIsAccepted()
    {
        using (PlayerRun run = new PlayerRun("clan.txt"))
        {
            // PushAfter runs on its own thread and sends the 120012 FightTeamInfo that becomes the
            // invitation in the message box. Join below makes sure the thread has finished before
            // the asserts read the server.
            Thread push = run.PushAfter(32300, 120042,
                "send game 32300 120012 CMD_G_FightTeamInfo {dwFTID: 702, cFightTeamName: \"风之团\", iCount: 8, iTop: 2, iGrade: 2, cMember: [{cName: \"团长\"}]}");
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/btnClan", 30) + Show(W + "/WndClanRecruit/pnClip")
                + Tap(W + "/WndClanRecruit/pnClip/ClanRecruitEntry(Clone)/btnJoin", 20) + Show(TOAST)
                + Tap(W + "/WndClanRecruit/ClanFrame/Button3", 30) + Show(W + "/WndClanList/pnClip")
                + "type " + W + "/WndClanList/inputSearch\" 风之团\n" + Tap(W + "/WndClanList/btnSearch", 20) + Show(W + "/WndClanList/pnClip")
                + Show(PlayerRun.MESSAGE_BOX) + Tap(PlayerRun.MESSAGE_BOX + "/MessageBox/ButtonOK", 40) + Show(W));
            push.Join();
            Assert.Contains("lbRecruitInfo \"招收勇士\"", shown);
            // Join on the first recruit entry sends 120004 for clan 701.
            Assert.Equal(701u, Converter.Bytes2Struct<CMD_G_FightTeam_ARG>(run.Server.WaitFor(StandInServer.GAME, 32300, 120004, 0).data).dwFTID);
            Assert.Contains("Label \"申请已发送\"", shown);
            Assert.Contains("lbName \"龙之队\"", shown);
            // The search sends the typed name as it is in cFightTeamName.
            Assert.Equal("风之团", Converter.Bytes2Struct<CMD_G_FightTeam_Seek>(run.Server.WaitFor(StandInServer.GAME, 32300, 120032, 0).data).cFightTeamName);
            Assert.Contains("lbContent \"[00ff00]团长[-]邀请你加入[FFEEAC]风之团[-]战队\"", shown);
            // Accepting with ButtonOK answers with 120015 for clan 702, the dwFTID taken from the
            // pushed invitation.
            Assert.Equal(702u, Converter.Bytes2Struct<CMD_G_FightTeam_Served>(run.Server.WaitFor(StandInServer.GAME, 32300, 120015, 0).data).dwFTID);
            // The leader label is filled from cMember of the pushed info, so the window now shows
            // the joined clan.
            Assert.Contains("lbLeader \"[692A00]队长: [-][0E7300]团长[-]\"", shown);
        }
    }

    [Fact]
    public void ACreatedClanShowsItsMembersApprovesARequestInvitesDonatesUpgradesAScienceLogsEventsSendsACrusadeAndFightsTheRelic()
    {
        using (PlayerRun run = new PlayerRun("town.txt", "clan.txt"))
        {
            const string CRUSADE = W + "/WndClanCrusade";
            // The script covers the clan windows in order: donate in info, then manage for
            // requests and invites, science, the event log, and the crusade slots. It ends at the
            // relic in building 107Zaowuzhuyiji, with 100 frames left for the relic fight to load.
            string shown = run.Play(PlayerRun.TO_TOWN + CreateClan("新星队") + Show(W + "/WndClanInfo")
                + Tap(W + "/WndClanInfo/btnDonate", 20) + Tap(W + "/WndClanInfo/pnDialog/ClanDlgDonate(Clone)/btnDonateFood", 20) + Show(TOAST)
                + Tap(W + "/WndClanInfo/ClanViewFrame/Button2", 30) + Tap(W + "/WndClanManage/btnRequests", 30)
                + Tap(W + "/WndClanManage/pnDialog/ClanDlgRequest(Clone)/pnClip/ClanMemberRequestEntry(Clone)/btnAgree", 20)
                + Tap(W + "/WndClanManage/pnDialog/ClanDlgRequest(Clone)/btnClose", 30) + Tap(W + "/WndClanManage/btnInvite", 20)
                + Tap(W + "/WndClanManage/pnDialog/ClanDlgInvite(Clone)/ckRandom", 30)
                + Tap(W + "/WndClanManage/pnDialog/ClanDlgInvite(Clone)/pnClip/ClanMemberInviteEntry(Clone)/btnCtrl", 20) + Show(W + "/WndClanManage/pnDialog")
                + Tap(W + "/WndClanManage/ClanViewFrame/Button1", 30) + Tap(W + "/WndClanScience/pnSci/1/btnUp", 20)
                + Tap(W + "/WndClanScience/pnUnit/ClanDlgBless(Clone)/upGrade", 20) + Show(W + "/WndClanScience/pnSci")
                + Tap(W + "/WndClanScience/ClanViewFrame/Button3", 30) + Show(W + "/WndClanEventLog/pnClip")
                + Tap(W + "/WndClanEventLog/ClanViewFrame/Button4", 30) + "drag " + CRUSADE + "/pnClip/ClanMemberSlot(Clone)#1\" " + CRUSADE + "/Crusade1\"\nframes 10\n"
                + Tap(CRUSADE + "/btnSave", 20) + Show(CRUSADE) + Show(TOAST) + Tap(CRUSADE + "/btnExit", 20)
                + Tap(A + "/PanelGame/City/BuildingList/107Zaowuzhuyiji", 30) + Show(W + "/WndClanRelicView") + Tap(W + "/WndClanRelicView/btnSummon", 30)
                + Show(W + "/WndClanRelicFight/goMember") + Tap(W + "/WndClanRelicFight/btnFight", 100) + "show");
            Assert.Equal("新星队", Converter.Bytes2Struct<CMD_G_FightTeam_Create>(run.Server.WaitFor(StandInServer.GAME, 32300, 120001, 0).data).cFightTeamName);
            Assert.Contains("lbName \"林中猎手\"", shown);
            // The food donation sends iFood 20000. Only food was donated, so this is the one field
            // checked.
            Assert.Equal(20000, Converter.Bytes2Struct<CMD_G_FightTeam_Donate>(run.Server.WaitFor(StandInServer.GAME, 32300, 120020, 0).data).iFood);
            Assert.Contains("Label \"捐献成功\"", shown);
            // Agreeing to the one pending request sends 120007 with player 6004.
            Assert.Equal(6004u, Converter.Bytes2Struct<CMD_G_FightTeam_Employ>(run.Server.WaitFor(StandInServer.GAME, 32300, 120007, 0).data).dwPlayerID);
            // The same 32300/120012 pair is the pushed FightTeamInfo in the previous test. Here it
            // is the invite the client sends, naming player 6005 from the random list.
            Assert.Equal(6005u, Converter.Bytes2Struct<CMD_G_FightTeamMember_ARG>(run.Server.WaitFor(StandInServer.GAME, 32300, 120012, 0).data).dwPlayerID);
            Assert.Contains("btnCtrl \"已邀\"", shown);
            // The tap on pnSci/1 sends science 1, and the label below then shows LV1.
            Assert.Equal(1, Converter.Bytes2Struct<CMD_G_FightTeamScienceUpGrade>(run.Server.WaitFor(StandInServer.GAME, 32300, 120059, 0).data).iScienceID);
            Assert.Contains("lbValue \"[692a00]LV1[-](1)\n+10\"", shown);
            Assert.Contains("lbEvent \"风之领主创建了战队\"", shown);
            // 出征: 林中猎手放进第二个出战格, 保存
            Assert.Contains("Crusade1\n    lbName \"[FFEEAC]林中猎手[-]\"", shown.Replace("\r", ""));
            // The crusade holds three slots. Only the middle one, index 1, matches Crusade1 and
            // holds 6003, the member dragged in; the other two stay 0.
            Assert.Equal(new uint[] { 0, 6003, 0 }, Converter.Bytes2Struct<CMD_G_FightTeam_Crusade>(run.Server.WaitFor(StandInServer.GAME, 32300, 120026, 0).data).dwPlayerID);
            Assert.Contains("Label \"出战设置成功\"", shown);
            // 遗迹: 召唤魔神, 三名成员入阵, 挑战在战斗场景中
            Assert.Contains("lbBossName \"遗迹魔神\"", shown);
            // Summoning from the relic view sends boss index 1.
            Assert.Equal(1, Converter.Bytes2Struct<CMD_G_FightTeamSummonBoss>(run.Server.WaitFor(StandInServer.GAME, 32300, 120061, 0).data).iBossIndex);
            Assert.Contains("Label \"山谷游侠 lv.12", shown);
            // btnFight sends 120069; the battle type below shows that the fight scene loaded.
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 32300, 120069, 0));
            Assert.Contains("Battle Type: TeamBossPVE", shown);
            Assert.Contains("BattleMain", shown);
        }
    }

    [Fact]
    public void CreatingAClanWithAnEmptyNameIsRefused()
    {
        using (PlayerRun run = new PlayerRun("clan.txt"))
        {
            string shown = run.Play(PlayerRun.TO_TOWN + CreateClan("") + Show(TOAST));
            Assert.Contains("Label \"请输入战队名称！\"", shown);
            // A null here shows that no create request left the client at all, so the empty name
            // was caught locally.
            Assert.Null(run.Server.WaitFor(StandInServer.GAME, 32300, 120001, 0));
        }
    }

    [Fact]
    public void TheCrossServerClanFightShowsTheSeatsTheClansTheFinalEightSupportRankingAndBattleReady()
    {
        using (PlayerRun run = new PlayerRun("clan.txt"))
        {
            // 玩家带领着战队进入游戏
            run.Server.On(StandInServer.GAME, 30001, 0, 32300, 120030, "CMD_G_FightTeamBase {dwFTID: 801, cFightTeamName: \"新星队\", dwBossUID: 5001, cBossName: \"风之领主\", iGrade: 1, nMember: 1}");
            const string FE = W + "/WndSCPvPFinalEight";
            // eight leaves its fe list open, without the closing "]}". Each use appends more
            // entries and closes the list, as mine does.
            string eight = "send game 32900 160007 CMD_G_CSFinalEight {fe: [{iPos: 1, iGameServerID: 2, FightTeamInfo: {dwFTID: 901, cFightTeamName: \"远方之狼\"}}, {iPos: 2, iGameServerID: 3, FightTeamInfo: {dwFTID: 902, cFightTeamName: \"北境守卫\"}}";
            // After the client's 120036 request, two messages are pushed: status 4 and the seat
            // fight info. Its one report pairs server 2 on the left with server 1 on the right.
            // The left label then reads 远方之狼（2服）, built from the name and iLeftGameServerID.
            Thread seats = run.PushAfter(32300, 120036, "send game 32900 160001 CMD_G_CrossBaseInfo {iStatus: 4}", "send game 32900 160005 CMD_G_CSSeatFightInfo {iPos: [0, 2, 0, 0, 0, 0, 0, 0], iQualification: 1, "
                + "csfr: [{index: \"1\", cLeftFightTeamName: \"远方之狼\", cRightFightTeamName: \"新星队\", iWiner: 1, iLeftGameServerID: 2, iRightGameServerID: 1, iLeftPos: 1, iRightPos: 2}]}");
            // 更新了参战数据后八强赛开始 (席位窗口向服务器要八强); 支持了一个战队后, 八强里有了自己的战队
            Thread final = run.PushAfter(32900, 160025, "send game 32900 160001 CMD_G_CrossBaseInfo {iStatus: 0}");
            Thread mine = run.PushAfter(32900, 160018, eight + ", {iPos: 3, iGameServerID: 1, FightTeamInfo: {dwFTID: 801, cFightTeamName: \"新星队\"}}]}");
            // 先从主界面的活动按钮条打开跨服战的活动 (类型 38 的按钮按排序号命名); 玩家在战队的事件窗口里时, 服务器开始了席位争夺战
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/ActivityButtonList/m_objDragItem/000003", 30) + Show(W + "/WndSCPvPActivity")
                + Tap(W + "/WndSCPvPActivity/btnExit", 20) + Tap(A + "/PanelUI/btnClan", 30) + Tap(W + "/WndClanInfo/ClanViewFrame/Button3", 60) + Show(W + "/WndSCPvPSeat")
                + Tap(W + "/WndSCPvPSeat/buttonRaceClan", 30) + Show(W + "/WndSCPvPSeat/pnUnit") + Tap(W + "/WndSCPvPSeat/buttonMyRace", 30) + Show(W + "/WndSCPvPSeat")
                + Tap(W + "/WndSCPvPSeat/buttonUpdateUser", 60)
                + Tap(FE + "/Clan1/buttonSupport", 20) + Show(FE + "/pnUnit/WndSCPvPSupport(Clone)/Bets") + Tap(FE + "/pnUnit/WndSCPvPSupport(Clone)/Bets/1", 1)
                + Tap(FE + "/pnUnit/WndSCPvPSupport(Clone)/buttonSupport", 40) + Show(TOAST) + Show(A + "/PanelUI/m_lbGold")
                + Tap(FE + "/buttonPopularRanking", 30) + Show(FE + "/pnUnit") + Tap(FE + "/buttonBattleReady", 20)
                + Tap(FE + "/pnUnit/WndSCPvPBattleReady(Clone)/buttonPowerUpgrade", 20) + Show(FE + "/pnUnit/WndSCPvPBattleReady(Clone)"));
            // All three push threads are joined first, so each pushed message was sent before the
            // asserts read the output.
            seats.Join();
            final.Join();
            mine.Join();
            Assert.Contains("Label - 1 \"[FFFF00]席位争夺赛\"", shown);
            Assert.Contains("Seat1\n    spIcon [om_txdyduiqi_3]\n  Seat2\n    spIcon [om_txdyduiqi_1]", shown.Replace("\r", ""));
            Assert.Contains("labelLeft \"远方之狼（2服）\n\"", shown);
            // 席位战的战报
            Assert.Contains("labelLeftClan \"远方之狼（2服）\"\n        labelRightClan \"新星队（1服）\"", shown.Replace("\r", ""));
            CMD_G_CSSupportApply support = Converter.Bytes2Struct<CMD_G_CSSupportApply>(run.Server.WaitFor(StandInServer.GAME, 32900, 160018, 0).data);
            Assert.Equal(901u, support.iFightTeamID);
            Assert.Equal(1, support.iIndex);
            Assert.Contains("Label \"支持成功!\"", shown);
            // 押金币: 押注的图标与支持后的金币
            Assert.Contains("icon_jinbi", shown.Substring(shown.IndexOf("Bets")));
            Assert.Contains("m_lbGold \"4000\"", shown);
            Assert.Contains("labelNum \"30\"", shown);
            // Only the presence of these two requests is checked, not their bodies.
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 32900, 160020, 0));
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 32900, 160021, 0));
            // labelGrade is read from the battle-ready window, shown after buttonPowerUpgrade was
            // tapped.
            Assert.Contains("labelGrade \"2\"", shown);
        }
    }
}
