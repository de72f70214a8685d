// Tests of the start's jobs, through the Player and the game's own code against the stand-in servers: log-in, refusal, registering, fast log-in, binding, entering the town, a wrong password, the heartbeat and the network-lost box, a server's push.
using System;
using System.Threading;
using Xunit;

/// <summary>
/// Checks the path from the start screen to the town. Each test builds a script from LoginAs,
/// CHOOSE_SERVER or InTheTownFor, runs it with Play, and checks both the printed labels and the
/// platform or game request read back with WaitFor and Bytes2Struct. Password fields are compared
/// with ToolEncode.GetMd5 of the typed password, so the requests carry the hash and not the text.
/// The failure cases change the server before Play: Forget and On to swap a login answer, and
/// StopEvery to drop heartbeats.
/// </summary>
public class StartTests
{
    /// <summary>
    /// W, LOGIN and CHOOSE_SERVER are PlayerRun's script pieces; they are copied here so the
    /// scripts below stay short.
    /// </summary>
    const string W = PlayerRun.WINDOW;
    const string LOGIN = PlayerRun.TO_ACCOUNT_LOGIN;
    const string CHOOSE_SERVER = PlayerRun.CHOOSE_SERVER;

    /// <summary>
    /// Types the account and password into the login panel, taps login and waits 60 frames. Tests
    /// append CHOOSE_SERVER or a show step after it.
    /// </summary>
    static string LoginAs(string account, string password)
    {
        return LOGIN + "type " + W + "/AccountLoginPanel/m_inputAccount\" " + account + "\ntype " + W + "/AccountLoginPanel/m_inputPassword\" " + password
            + "\ntap " + W + "/AccountLoginPanel/m_btLogin\"\nframes 60\n";
    }

    [Fact]
    public void LoginWithAccountAndPasswordShowsTheServerList()
    {
        // With no script file named, the run uses PlayerRun's default server answers.
        using (PlayerRun run = new PlayerRun())
        {
            string shown = run.Play(LoginAs("player01", "secret1") + "show " + W + "\"");
            // The login request goes to the platform server on 20001/55.
            StandInServer.Message login = run.Server.WaitFor(StandInServer.PLATFORM, 20001, 55, 0);
            Assert.NotNull(login);
            CMD_PS_Login sent = Converter.Bytes2Struct<CMD_PS_Login>(login.data);
            Assert.Equal("player01", sent.cUserAccount);
            // The password travels as its MD5 string, so the test compares it with GetMd5 of
            // "secret1".
            Assert.Equal(ToolEncode.GetMd5("secret1"), sent.cUserPassWord);
            Assert.Contains("m_lbAccount \"player01\"", shown);
            Assert.Contains("m_lbName \"测试服\"", shown);
        }
    }

    [Fact]
    public void LoginWithAnEmptyAccountIsRefused()
    {
        using (PlayerRun run = new PlayerRun())
        {
            // Login is tapped with both fields empty. The toast demands at least 6 characters for
            // the account, which is why the other tests use 8-character accounts such as
            // "player01".
            string shown = run.Play(LOGIN + "tap " + W + "/AccountLoginPanel/m_btLogin\"\nframes 30\nshow " + PlayerRun.ANCHOR + "/PanelUI 3 Toast\"");
            Assert.Contains("\"账号长度不能小于6个字符\"", shown);
            // The refusal happens before any request, so nothing is recorded on 20001/55.
            Assert.Null(run.Server.WaitFor(StandInServer.PLATFORM, 20001, 55, 0));
        }
    }

    [Fact]
    public void RegisteringAnAccountLogsItIn()
    {
        using (PlayerRun run = new PlayerRun())
        {
            string r = W + "/RegisterPanel/";
            // The password is typed twice, in m_inputPassword1 and m_inputPassword2, before
            // registering.
            string shown = run.Play(LOGIN + "tap " + W + "/AccountLoginPanel/m_btRegister\"\nframes 20\ntype " + r + "m_inputAccount\" newbie01\ntype " + r + "m_inputPassword1\" secret3\ntype "
                + r + "m_inputPassword2\" secret3\ntap " + r + "m_btRegister\"\nframes 60\nshow " + W + "\"");
            // Registering sends 20001/52. The account shown afterwards is the new one, so a
            // successful register also logs in.
            CMD_PS_Register sent = Converter.Bytes2Struct<CMD_PS_Register>(run.Server.WaitFor(StandInServer.PLATFORM, 20001, 52, 0).data);
            Assert.Equal("newbie01", sent.cUserAccount);
            Assert.Contains("m_lbAccount \"newbie01\"", shown);
        }
    }

    [Fact]
    public void FastLoginNeedsNoAccount()
    {
        using (PlayerRun run = new PlayerRun())
        {
            // Fast login sends 20001/61 with no typed fields, and the account label shows "游客"
            // (guest).
            string shown = run.Play(LOGIN + "tap " + W + "/AccountLoginPanel/m_btFastLogin\"\nframes 60\nshow " + W + "\"");
            Assert.NotNull(run.Server.WaitFor(StandInServer.PLATFORM, 20001, 61, 0));
            Assert.Contains("m_lbAccount \"游客\"", shown);
        }
    }

    [Fact]
    public void EnteringTheGameReachesTheTownWithTheMastersNameLevelAndStamina()
    {
        using (PlayerRun run = new PlayerRun())
        {
            string shown = run.Play(LoginAs("player01", "secret1") + CHOOSE_SERVER + "show " + PlayerRun.ANCHOR + "/PanelUI\"");
            // Entering the game sends 50001/251 and then 30001/0; both must be recorded before the
            // town is reached.
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 50001, 251, 0));
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 30001, 0, 0));
            Assert.Contains("m_lbName \"风之领主\"", shown);
            // The digit checks are made on the text after m_numGrade, so "1 [1]" and "2 [2]" are
            // matched inside the grade widget and not elsewhere in the output.
            int grade = shown.IndexOf("m_numGrade");
            Assert.True(grade > 0);
            Assert.Contains("1 [1]", shown.Substring(grade));
            Assert.Contains("2 [2]", shown.Substring(grade));
            // 体力上限来自表 (tables.txt 的 G_GetValueRange 28)
            Assert.Contains("sldStamina \"60/100\"", shown);
        }
    }

    [Fact]
    public void AFastLoginAccountIsBoundToANameAndPassword()
    {
        using (PlayerRun run = new PlayerRun())
        {
            string b = W + "/BindAccountWindow/";
            // Binding is reached through the settings window after a fast login. The announcement
            // box is closed afterwards so that the message box shown is the bind result.
            string shown = run.Play(LOGIN + "tap " + W + "/AccountLoginPanel/m_btFastLogin\"\nframes 60\n" + CHOOSE_SERVER
                + "tap " + PlayerRun.ANCHOR + "/PanelUI/btnSetting\"\nframes 20\ntap " + W + "/WndSetting/m_btBindAccount\"\nframes 20\n"
                + "type " + b + "m_inputAccount\" player02\ntype " + b + "m_inputPassword1\" secret2\ntype " + b + "m_inputPassword2\" secret2\ntap " + b + "m_btBind\"\nframes 60\n"
                + "tap " + PlayerRun.ANCHOR + "/PanelUI 2 MessageBox/GameAnnouncementPanel/btnClose\"\nframes 30\nshow " + PlayerRun.ANCHOR + "/PanelUI 2 MessageBox\"");
            CMD_PS_BindAccount sent = Converter.Bytes2Struct<CMD_PS_BindAccount>(run.Server.WaitFor(StandInServer.PLATFORM, 20001, 62, 0).data);
            Assert.Equal("player02", sent.cNewAccount);
            // The new password is sent as GetMd5 of "secret2", the same hashing the login uses.
            Assert.Equal(ToolEncode.GetMd5("secret2"), sent.cNewPassWord);
            Assert.Contains("账号绑定成功！", shown);
        }
    }

    [Fact]
    public void AWrongPasswordAnswerShowsTheErrorBox()
    {
        using (PlayerRun run = new PlayerRun())
        {
            // The normal login answer is removed and replaced with a 57 LoginLost reply, so the
            // same login script now ends in the error box.
            run.Server.Forget(StandInServer.PLATFORM, 20001, 55);
            run.Server.On(StandInServer.PLATFORM, 20001, 55, 20001, 57, "CMD_PS_LoginLost {iLoginLost: 4}");
            string shown = run.Play(LoginAs("player01", "wrong11") + "show " + PlayerRun.ANCHOR + "/PanelUI 2 MessageBox\"");
            Assert.Contains("账号若无法正常登陆请使用快速登陆", shown);
        }
    }

    // 进城, 关掉公告, 再过 frames 帧, 看消息框
    static string InTheTownFor(int frames)
    {
        // The announcement is closed first, so the box layer shown after the frames holds only
        // boxes that came later, such as the network-lost box.
        return LoginAs("player01", "secret1") + CHOOSE_SERVER + "tap " + PlayerRun.ANCHOR + "/PanelUI 2 MessageBox/GameAnnouncementPanel/btnClose\"\nframes " + frames
            + "\nshow " + PlayerRun.ANCHOR + "/PanelUI 2 MessageBox\"";
    }

    [Fact]
    public void TheLoginScriptsHeartbeatKeepsTheTownConnected()
    {
        using (PlayerRun run = new PlayerRun())
        {
            // 城内 60 秒以上 (游戏时间), 心跳超时为 30 秒
            string shown = run.Play(InTheTownFor(1500));
            // 30003/0 is the heartbeat request. Seeing it recorded, with no lost-connection box,
            // shows the heartbeats kept the link open.
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 30003, 0, 0));
            Assert.DoesNotContain("网络连接失败", shown);
        }
    }

    [Fact]
    public void WithoutHeartbeatsTheTownLosesTheConnectionAndItsBoxReconnectsOrLeaves()
    {
        using (PlayerRun run = new PlayerRun())
        {
            // StopEvery leaves heartbeats unanswered. Since 1500 frames cover more than 60
            // seconds, the 750 frames in town cover more than the 30-second timeout.
            run.Server.StopEvery(StandInServer.GAME, 30003, 0);
            string box = PlayerRun.MESSAGE_BOX + "/MessageBox/";
            // OK on the first lost box reconnects. The 800 frames then let the connection be lost
            // again, and Cancel on the second box leaves for the login screen.
            string shown = run.Play(InTheTownFor(750) + "\ntap " + box + "ButtonOK\"\nframes 800\nshow " + PlayerRun.MESSAGE_BOX + "\"\ntap " + box + "ButtonCancel\"\nframes 60\nshow " + W + "\"");
            Assert.Contains("lbTitle \"网络连接失败\"", shown);
            // 重连: 再次进入游戏; 又断开后退出: 回到登录
            Assert.Equal(3, shown.Split(">>> MAIN_G_ENTER_ENV, 0").Length);
            // Split giving 3 parts means the title appears exactly twice, once for each loss.
            Assert.Equal(3, shown.Split("lbTitle \"网络连接失败\"").Length);
            Assert.Contains("StartLoginPanel", shown);
        }
    }

    [Fact]
    public void APushSentFromTheServersConsoleReachesTheTown()
    {
        using (PlayerRun run = new PlayerRun())
        {
            // 进入游戏后, 服务器推送主公数据的同步 (MAIN_G_SYNC_DATA, SUB_G_PLAYER_DATA): 主公 5001, 资源 (类型 0) 2 钻石 = 999
            Thread push = run.PushAfter(30001, 0, "send game 30100 1000 hex 89130000 00000000 02000000 e7030000");
            // The push thread above waits for the enter request 30001/0 and then sends its data,
            // so the town panel shown at the end already holds the pushed diamonds.
            string shown = run.Play(LoginAs("player01", "secret1") + CHOOSE_SERVER + "show " + PlayerRun.ANCHOR + "/PanelUI\"");
            // Join makes sure the push was sent before the label is checked.
            push.Join();
            Assert.Contains("m_lbDiamond \"999\"", shown);
        }
    }
}
