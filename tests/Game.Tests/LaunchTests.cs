// Tests of the start's edges, through the Player and the game's own code against the stand-in servers: a newer version's patch, channel log-ins refused, change server, log out, a new player's master, the guide, sound settings, charging.
using System.IO;
using Xunit;

public class LaunchTests
{
    /// <summary>
    /// A, W and BOX each begin with an opening quote, so every command built from them must close
    /// the path with a trailing quote, as SETTINGS does after btnSetting.
    /// </summary>
    const string A = PlayerRun.ANCHOR;
    const string W = PlayerRun.WINDOW;
    const string BOX = PlayerRun.MESSAGE_BOX;
    /// <summary>
    /// Taps the town's settings button and waits 20 frames; it only works once TO_TOWN has reached
    /// the town, which is why every use comes after it.
    /// </summary>
    const string SETTINGS = "tap " + A + "/PanelUI/btnSetting\"\nframes 20\n";

    [Fact]
    public void ANewerVersionsPatchIsConfirmedDownloadedAndUnpackedBeforeTheLogin()
    {
        using (PlayerRun run = new PlayerRun("patch.txt"))
        {
            // Waits 100 frames for the launcher, prints it with the patch prompt, taps the
            // prompt's left button, then gives the download and unpacking 200 frames before
            // dumping the window layer.
            string shown = run.Play("frames 100\nshow GameLauncher\ntap GameLauncher/uiPatch/btnLeft\nframes 200\nshow " + W + "\"");
            // The prompt's status text is the one about WLAN being off, so the patch must be
            // confirmed by a tap before anything is downloaded.
            Assert.Contains("lbStatus \"推荐使用WLAN下载，检测到您当前WLAN还未打开或连接，是否继续下载？\"", shown);
            Assert.Contains("btnLeft \"继续\"", shown);
            // 解出的清单带新的资源版本, 再检查时报的就是它
            Assert.Contains("Refresh VER: Res=65839", shown);
            // The version the game sends the platform server as 20001/64 must be 65839, the same
            // value the log line above reports.
            Assert.Equal(65839, Converter.Bytes2Struct<CMD_PS_VersionValidate>(run.Server.WaitFor(StandInServer.PLATFORM, 20001, 64, 0).data).iVersion);
            // The login panel appears only after the patch has been unpacked.
            Assert.Contains("StartLoginPanel", shown);
        }
    }

    /// <summary>
    /// Each row gives a channel, the toast text its refusal must show, and the platform sub code
    /// that must then never be sent.
    /// </summary>
    [Theory]
    [InlineData("UC", "登录失败(-2), 无法连接UC平台", 70u)]
    [InlineData("DU", "登录失败！0", 80u)]
    public void AChannelsLogInIsRefusedWithTheCodesMessage(string channel, string message, uint sdkLogin)
    {
        using (PlayerRun run = new PlayerRun())
        {
            // Channel is set before Play, so the Player is started with --channel and this value.
            run.Channel = channel;
            string shown = run.Play("frames 200\ntap " + W + "/StartLoginPanel/m_btLogin\"\nframes 30\nshow " + A + "/PanelUI 3 Toast\"");
            Assert.Contains("Label \"" + message + "\"", shown);
            // No 20001 message with the row's sub code reaches the platform server, so the refused
            // login ends in the client.
            Assert.Null(run.Server.WaitFor(StandInServer.PLATFORM, 20001, sdkLogin, 0));
        }
    }

    [Fact]
    public void ChangingServerLeavesTheTownForTheServerList()
    {
        using (PlayerRun run = new PlayerRun())
        {
            string shown = run.Play(PlayerRun.TO_TOWN + SETTINGS + "tap " + W + "/WndSetting/m_btChangeServer\"\nframes 100\nshow " + W + "\"");
            // The game server receives 30002/0, the same message the confirmed logout sends.
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 30002, 0, 0));
            Assert.Contains("ServerListPanel", shown);
            Assert.Contains("m_lbName \"测试服\"", shown);
        }
    }

    [Fact]
    public void LoggingOutAsksTheAppsDialogAndOnlyItsConfirmLeavesTheGame()
    {
        using (PlayerRun run = new PlayerRun())
        {
            // The logout tap is used twice: the first dialog is cancelled and the second one is
            // confirmed.
            string logout = "tap " + W + "/WndSetting/m_btLogout\"\nframes 5\n";
            string shown = run.Play(PlayerRun.TO_TOWN + SETTINGS + logout + "show AndroidDialog\ntap AndroidDialog/Negative\nframes 5\nshow " + W + "\"\n"
                + logout + "tap AndroidDialog/Positive\nframes 5\nshow " + W + "\"");
            // Both of the dialog's buttons are shown.
            Assert.Contains("AndroidDialog\n  Positive\n  Negative", shown);
            // 取消: 设置窗口还在; 确认: 离开游戏服, 游戏退出 (之后的 show 不再执行)
            Assert.Equal(2, shown.Split("\n  WndSetting\n").Length);
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 30002, 0, 0));
        }
    }

    [Fact]
    public void ANewPlayerSeesTheStoryAndItsBattleThenCreatesAMasterAndEntersTheTown()
    {
        using (PlayerRun run = new PlayerRun("newplayer.txt"))
        {
            string lords = W + "/CreateLordsPanel/";
            // Goes straight from choosing the server to the opening story and its battle, then
            // picks the first master button, types the name, creates the master and waits 150
            // frames for the town.
            string shown = run.Play(PlayerRun.TO_ACCOUNT_LOGIN + "tap " + W + "/AccountLoginPanel/m_btFastLogin\"\nframes 60\n" + PlayerRun.CHOOSE_SERVER
                + "show " + W + "/OpeningStory(Clone)\"\ntap " + W + "/OpeningStory(Clone)\"\nframes 150\nshow BattleMain\ntap BattleMain/m_ButtonStroySkip\nframes 30\n"
                + "tap " + lords + "m_btLords1\"\ntype " + lords + "m_inputLordsName\" 风之领主\ntap " + lords + "m_btCreateLords\"\nframes 150\nshow " + A + "/PanelUI\"");
            Assert.Contains("labelText \"很久以前，部落的土地上燃起了战火。", shown);
            Assert.Contains("m_ButtonStroySkip", shown);
            // The master is created with 50001/255 on the game server.
            CMD_V_CreateRole role = Converter.Bytes2Struct<CMD_V_CreateRole>(run.Server.WaitFor(StandInServer.GAME, 50001, 255, 0).data);
            Assert.Equal("风之领主", role.cUserName);
            // Tapping m_btLords1 gives profession 2.
            Assert.Equal(2, role.cProfession);
            // After the creation the game also sends 30001/0.
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 30001, 0, 0));
            Assert.Contains("m_lbName \"风之领主\"", shown);
        }
    }

    [Fact]
    public void TheFirstTasksGuideSpeaksThenPointsTheWayStepByStep()
    {
        using (PlayerRun run = new PlayerRun("launch.txt"))
        {
            // In the town, prints the guide's dialog, taps it, taps task 101 in the task list, and
            // then taps the find button of its first sub-task.
            string shown = run.Play(PlayerRun.TO_TOWN + "show " + BOX + "\"\ntap " + BOX + "/GuideDialog\"\nframes 20\nshow " + BOX + "\"\n"
                + "tap " + A + "/PanelUI/goTask/m_taskListObj/101\"\nframes 30\nshow " + W + "/TaskPanel\"\ntap " + W + "/TaskPanel/Destination/SubTaskItem0/btFind\"\nframes 30\nshow " + BOX + "\"");
            // 章节的台词 (%player 换成主公的名字)
            Assert.Contains("lbSpeaker \"村长\"", shown);
            Assert.Contains("Words \"风之领主，部落需要你，先让自己变得更强吧。\"", shown);
            // A GuideMark clone appears once the guide points the way.
            Assert.Contains("GuideMark(Clone)", shown);
            // Step 0 of 2 points at task 101 in the town's task list; tapping it moves the guide
            // to step 1 at the TaskPanel's find button.
            Assert.Contains("Launch: 0/2:UI Root (2D)/Camera/Anchor/PanelUI/goTask/m_taskListObj/101(True)", shown);
            Assert.Contains("Next: Success -> 1/2:TaskPanel/Destination/SubTaskItem0/btFind(True)", shown);
            Assert.Contains("lbName \"领主成长\"", shown);
            // 子任务 (升级主公) 的去处: 提示怎样获得经验
            Assert.Contains("完成任务、升级建筑、副本征战可以获得大量经验值。", shown);
        }
    }

    [Fact]
    public void SoundSettingsAreKeptInTheirFileAndReadBackOnTheNextStart()
    {
        using (PlayerRun run = new PlayerRun())
        {
            string setting = W + "/WndSetting/";
            // The first start turns both the music and the sound checkbox off, waiting 2 frames
            // after each tap.
            run.Play(PlayerRun.TO_TOWN + SETTINGS + "tap " + setting + "cbBgm\"\nframes 2\ntap " + setting + "cbSfx\"\nframes 2");
            string file = Path.Combine(run.Data, "persistent", "SettingFile");
            // The file holds eight zero bytes, so both stored values are 0.
            Assert.Equal(new byte[8], File.ReadAllBytes(file));
            // 再启动: 设置窗口按读回的设置勾选 (没读回则会存回 1), 再打开音乐
            run.Play(PlayerRun.TO_TOWN + SETTINGS + "frames 2\ntap " + setting + "cbBgm\"\nframes 2");
            AudioMain.GameSetting kept = Converter.Bytes2Struct<AudioMain.GameSetting>(File.ReadAllBytes(file));
            // The music is 1 again and the sound is still 0, which shows the cleared sound was
            // read back instead of saved as 1.
            Assert.Equal(1f, kept.fMusicVol);
            Assert.Equal(0f, kept.fSound);
        }
    }

    [Fact]
    public void AChargeEntryPlacesTheOrderWhichEndsUnpaidAndFirstChargeShowsItsReward()
    {
        using (PlayerRun run = new PlayerRun("launch.txt"))
        {
            // Opens the charge window, buys entry 1, prints the message layer, leaves, and then
            // opens the first-charge panel.
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + A + "/PanelUI/btnCharge\"\nframes 20\nshow " + W + "\"\ntap " + W + "/WndCharge/pnClip/1/btnBuy\"\nframes 30\n"
                + "show " + BOX + "\"\ntap " + W + "/WndCharge/btnExit\"\nframes 5\ntap " + A + "/PanelUI/btnFirstCharge\"\nframes 20\nshow " + W + "\"");
            // Entry 1 shows 300 diamonds plus a 30 bonus for 30 yuan.
            Assert.Contains("lbDiamond \"300 + 30\"", shown);
            Assert.Contains("lbRMB \"30 元\"", shown);
            // The charge request 30400/14100 carries product id 1.
            Assert.Equal(1, Converter.Bytes2Struct<CMD_G_Charge>(run.Server.WaitFor(StandInServer.GAME, 30400, 14100, 0).data).iPID);
            // The SDK pay call gets product 1 and the order ORDER0001 the server returned, with an
            // empty third argument.
            Assert.Contains("SDK Pay(1, ORDER0001, )", shown);
            // The order ends unpaid, so no success text is shown.
            Assert.DoesNotContain("充值成功", shown);
            Assert.Contains("FirstChargePanel", shown);
            Assert.Contains("CRes(Clone) \"1000\"", shown);
        }
    }
}
