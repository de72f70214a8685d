// Test helper: the stand-in servers in-process with their log-in script, and the Player (the start) run as its own process on typed commands, with the table rows of README's start.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

public class PlayerRun : IDisposable
{
    /// <summary>
    /// Paths start with a quote that Tap, Show and Drag close, so names with spaces stay one
    /// argument.
    /// </summary>
    public const string ANCHOR = "\"UI Root (2D)/Camera/Anchor";
    public const string WINDOW = ANCHOR + "/PanelUI 1 Window";
    public const string TO_ACCOUNT_LOGIN = "frames 100\ntap " + WINDOW + "/StartLoginPanel/m_btLogin\"\nframes 30\n";
    public const string CHOOSE_SERVER = "tap " + WINDOW + "/ServerListPanel/m_objAllList/ValidateServerButton(Clone)\"\nframes 10\ntap " + WINDOW + "/ServerListPanel/m_btLoginGame\"\nframes 150\n";
    public const string MESSAGE_BOX = ANCHOR + "/PanelUI 2 MessageBox";
    // 快速登录, 选服, 进入城镇, 关掉公告
    public const string TO_TOWN = TO_ACCOUNT_LOGIN + "tap " + WINDOW + "/AccountLoginPanel/m_btFastLogin\"\nframes 60\n" + CHOOSE_SERVER
        + "tap " + MESSAGE_BOX + "/GameAnnouncementPanel/btnClose\"\nframes 20\n";

    public readonly StandInServer Server;
    // 表模块的行 (Player 的 --tables), 默认是 README 的开始用的那份
    public string Tables;
    // 包的渠道 (Player 的 --channel), 默认 ZH
    public string Channel;
    // 数据目录: 第一次 Play 时新建, 再 Play 时接着用 (同一台设备再启动一次)
    public string Data;
    private readonly string m_Root;

    // 服务器的脚本: 登录的脚本, 再加上 scripts (stubs/Servers 中的文件名)
    public PlayerRun(params string[] scripts)
    {
        string dir = AppContext.BaseDirectory;
        // Walks up from the test output folder to the one holding Game.sln. With none, the walk
        // passes the root and Path.Combine throws on the null.
        while (!File.Exists(Path.Combine(dir, "Game.sln")))
            dir = Path.GetDirectoryName(dir);
        m_Root = dir;
        Server = new StandInServer(0, 0);
        Server.Quiet = true;
        dir = Path.Combine(m_Root, "stubs", "Servers");
        // login.txt always loads first, then the given scripts in order.
        Server.LoadScript(File.ReadAllText(Path.Combine(dir, "login.txt")), dir);
        foreach (string script in scripts)
            Server.LoadScript(File.ReadAllText(Path.Combine(dir, script)), dir);
        Tables = Path.Combine(m_Root, "stubs", "ScriptModule", "tables.txt");
    }

    // 在数据目录里启动 Player, 送入命令, 返回它的输出
    public string Play(string commands)
    {
        // The data folder is made once and kept, so a second Play starts on the same device state.
        string data = Data = Data ?? TestWorld.NewDataFolder();
        // 安装包带的文件 (StreamingAssets/ 与 Data/ 下的)
        foreach (string dir in new string[] { "StreamingAssets", "Data" })
        {
            foreach (string f in Directory.GetFiles(Path.Combine(m_Root, dir), "*", SearchOption.AllDirectories))
            {
                // The relative path keeps the StreamingAssets/ or Data/ prefix, and overwriting
                // puts the shipped files back on each Play.
                string dest = Path.Combine(data, Path.GetRelativePath(m_Root, f));
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.Copy(f, dest, true);
            }
        }
        string config = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
        ProcessStartInfo psi = new ProcessStartInfo("dotnet");
        psi.ArgumentList.Add(Path.Combine(m_Root, "examples", "Player", "bin", config, "net10.0", "Player.dll"));
        psi.ArgumentList.Add("--platform");
        // The platform port is read from this run's server, so the Player reaches no other.
        psi.ArgumentList.Add("127.0.0.1:" + Server.PlatformPort);
        if (Channel != null)
        {
            psi.ArgumentList.Add("--channel");
            psi.ArgumentList.Add(Channel);
        }
        if (Tables != null)
        {
            psi.ArgumentList.Add("--tables");
            psi.ArgumentList.Add(Tables);
        }
        psi.Environment["GAME_DATA"] = data;
        psi.RedirectStandardInput = true;
        psi.RedirectStandardOutput = true;
        psi.RedirectStandardError = true;
        psi.StandardOutputEncoding = Encoding.UTF8;
        StringBuilder output = new StringBuilder();
        // Both streams feed one builder from other threads, hence the lock. A null Data marks a
        // stream's end.
        DataReceivedEventHandler read = delegate (object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null)
                lock (output) output.AppendLine(e.Data);
        };
        using (Process p = new Process())
        {
            p.StartInfo = psi;
            p.OutputDataReceived += read;
            p.ErrorDataReceived += read;
            p.Start();
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            // quit makes the Player exit after the last command, and closing stdin ends its input.
            p.StandardInput.Write(commands + "\nquit\n");
            p.StandardInput.Close();
            // 卡住的 Player 在时限后结束, 测试失败并带上已读到的输出
            if (!p.WaitForExit(120000))
            {
                // Kill(true) also ends the Player's child processes.
                p.Kill(true);
                p.WaitForExit();
                Xunit.Assert.Fail("the Player did not quit within 120 s; its output so far:\n" + output);
            }
            // Waiting without a timeout also waits for the redirected output to be read to the
            // end, so the returned text is complete.
            p.WaitForExit();
            return output.ToString();
        }
    }

    // 命令: 点 path (以引号开头, 如 ANCHOR), 再走 frames 帧
    public static string Tap(string path, int frames)
    {
        return "tap " + path + "\"\nframes " + frames + "\n";
    }

    // 命令: 显示 path 下激活的物体
    public static string Show(string path)
    {
        return "show " + path + "\"\n";
    }

    // 消息 data 中 offset 起 size 字节的文字
    public static string Text(byte[] data, int offset, int size)
    {
        return Converter.RealTrim(Encoding.UTF8.GetString(data, offset, size));
    }

    // 服务器收到游戏的 main/sub 之后 (至多等 60 秒), 在另一线程做 action (推送, 换掉回复)
    public Thread AfterTheGameSends(uint main, uint sub, ThreadStart action)
    {
        Thread t = new Thread(delegate ()
        {
            // If main/sub is not sent within 60 s, the action is skipped and the thread ends, so
            // Join cannot hang.
            if (Server.WaitFor(StandInServer.GAME, main, sub, 60000) != null)
                action();
        });
        t.Start();
        return t;
    }

    // 服务器收到游戏的 main/sub 之后推送 commands (服务器控制台的 "send ..." 各一行)
    public Thread PushAfter(uint main, uint sub, params string[] commands)
    {
        return AfterTheGameSends(main, sub, delegate
        {
            foreach (string command in commands)
                Server.Command(command);
        });
    }

    // 城中的推送: 进入游戏 (游戏问询战队邀请列表) 一秒后, 服务器推送 command
    public Thread PushInTheTown(string command)
    {
        return AfterTheGameSends(32300, 120044, delegate
        {
            Thread.Sleep(1000);
            Server.Command(command);
        });
    }

    public void Dispose()
    {
        Server.Dispose();
    }
}
