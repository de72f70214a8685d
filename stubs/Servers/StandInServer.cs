// Stand-in for the game's platform (account) server and game server: listens on 127.0.0.1, prints what it receives and answers only from its script or a test's own calls, with payloads built from the game's own structs and Converter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class StandInServer : IDisposable
{
    public const string PLATFORM = "platform";
    public const string GAME = "game";

    public class Message
    {
        public string side;
        public uint mainID;
        public uint subID;
        public byte[] data;
    }

    private class Reply
    {
        public uint mainID;
        public uint subID;
        public string payload;
        // 只回复内容与它相同的消息 (null: 都回复)
        public byte[] match;
    }

    private readonly Dictionary<string, TcpListener> m_listeners = new Dictionary<string, TcpListener>();
    private readonly Dictionary<string, List<Socket>> m_clients = new Dictionary<string, List<Socket>>();
    private readonly Dictionary<string, List<Reply>> m_rules = new Dictionary<string, List<Reply>>();
    private readonly List<Message> m_received = new List<Message>();
    private readonly Dictionary<string, Timer> m_timers = new Dictionary<string, Timer>();
    private bool m_bStopped;

    public bool Quiet;

    public StandInServer(int platformPort, int gamePort)
    {
        Listen(PLATFORM, platformPort);
        Listen(GAME, gamePort);
    }

    public int PlatformPort
    {
        get { return ((IPEndPoint)m_listeners[PLATFORM].LocalEndpoint).Port; }
    }

    public int GamePort
    {
        get { return ((IPEndPoint)m_listeners[GAME].LocalEndpoint).Port; }
    }

    private void Listen(string side, int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        m_listeners[side] = listener;
        m_clients[side] = new List<Socket>();
        Thread t = new Thread(delegate () { AcceptLoop(side, listener); });
        t.IsBackground = true;
        t.Start();
    }

    private void AcceptLoop(string side, TcpListener listener)
    {
        while (!m_bStopped)
        {
            Socket client;
            try
            {
                client = listener.AcceptSocket();
            }
            catch (Exception)
            {
                return;
            }
            lock (m_clients)
                m_clients[side].Add(client);
            Thread t = new Thread(delegate () { ReadLoop(side, client); });
            t.IsBackground = true;
            t.Start();
        }
    }

    private static bool ReadFull(Socket s, byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = s.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
            if (n <= 0)
                return false;
            read += n;
        }
        return true;
    }

    private void ReadLoop(string side, Socket client)
    {
        byte[] head = new byte[12];
        try
        {
            while (ReadFull(client, head))
            {
                Message m = new Message();
                m.side = side;
                m.mainID = BitConverter.ToUInt32(head, 0);
                m.subID = BitConverter.ToUInt32(head, 4);
                m.data = new byte[BitConverter.ToUInt32(head, 8)];
                if (!ReadFull(client, m.data))
                    break;
                if (!Quiet)
                    Console.WriteLine("<<< " + m.mainID + " " + m.subID + " " + m.data.Length + " (" + side + ")");
                List<Reply> replies;
                lock (m_rules)
                    m_rules.TryGetValue(Key(side, m.mainID, m.subID), out replies);
                if (replies != null)
                {
                    foreach (Reply r in replies.FindAll(x => x.match == null || x.match.AsSpan().SequenceEqual(m.data)))
                        SendTo(client, r.mainID, r.subID, Payload.Build(r.payload));
                }
                lock (m_received)
                {
                    m_received.Add(m);
                    Monitor.PulseAll(m_received);
                }
            }
        }
        catch (SocketException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
        lock (m_clients)
            m_clients[side].Remove(client);
    }

    private static string Key(string side, uint mainID, uint subID)
    {
        return side + " " + mainID + " " + subID;
    }

    // 收到 side 的 mainID/subID (给了 match 时, 只是内容与它相同的) 后回复 (payload, match 见 Payload.Build)
    public void On(string side, uint mainID, uint subID, uint replyMain, uint replySub, string payload, string match = null)
    {
        lock (m_rules)
        {
            List<Reply> list;
            if (!m_rules.TryGetValue(Key(side, mainID, subID), out list))
                m_rules[Key(side, mainID, subID)] = list = new List<Reply>();
            list.Add(new Reply { mainID = replyMain, subID = replySub, payload = payload, match = match == null ? null : Payload.Build(match) });
        }
    }

    // 去掉某条消息的全部回复
    public void Forget(string side, uint mainID, uint subID)
    {
        lock (m_rules)
            m_rules.Remove(Key(side, mainID, subID));
    }

    // 脚本: "on <side> <main> <sub> [payload]" 一行 (给了 payload 时只对内容相同的消息), 之后缩进的每行是一条回复 "<main> <sub> [payload]";
    // "every <seconds> <side>" 一行, 之后缩进的每行是每隔 seconds 秒推送给 side 的一条消息 (如心跳);
    // "forget <side> <main> <sub>" 一行去掉之前的脚本给这条消息的回复 (之后的 on 换上自己的); # 开头为注释;
    // $platform, $game 换成两个端口, $dir 换成脚本所在目录
    public void LoadScript(string text, string dir)
    {
        text = text.Replace("$platform", PlatformPort.ToString()).Replace("$game", GamePort.ToString()).Replace("$dir", dir.Replace('\\', '/'));
        string[] on = null;
        int lineNo = 0;
        foreach (string raw in text.Split('\n'))
        {
            lineNo++;
            string line = raw.TrimEnd('\r');
            string trimmed = line.Trim();
            if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                continue;
            string[] words = trimmed.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
            if (!char.IsWhiteSpace(line[0]))
            {
                if (words.Length < 3 || (words[0] != "on" && words[0] != "every" && words[0] != "forget"))
                    throw new FormatException("line " + lineNo + ": expected 'on <side> <main> <sub>', 'every <seconds> <side>' or 'forget <side> <main> <sub>'");
                on = trimmed.Split((char[])null, 5, StringSplitOptions.RemoveEmptyEntries);
                if (on[0] == "forget")
                {
                    Forget(on[1], uint.Parse(on[2]), uint.Parse(on[3]));
                    on = null;
                }
                continue;
            }
            if (on == null || words.Length < 2)
                throw new FormatException("line " + lineNo + ": a reply needs an 'on' line above it and '<main> <sub>'");
            if (on[0] == "every")
                Every(double.Parse(on[1], CultureInfo.InvariantCulture), on[2], uint.Parse(words[0]), uint.Parse(words[1]), words.Length > 2 ? words[2] : string.Empty);
            else
                On(on[1], uint.Parse(on[2]), uint.Parse(on[3]), uint.Parse(words[0]), uint.Parse(words[1]), words.Length > 2 ? words[2] : string.Empty, on.Length > 4 ? on[4] : null);
        }
    }

    // side 已连上的客户端
    private Socket[] Clients(string side)
    {
        lock (m_clients)
        {
            if (!m_clients.ContainsKey(side))
                throw new FormatException("no side '" + side + "': " + PLATFORM + " or " + GAME);
            return m_clients[side].ToArray();
        }
    }

    // 主动推送给 side 已连上的客户端 (payload 见 Payload.Build), 如真服务器推送聊天、邮件、活动开启
    public void Push(string side, uint mainID, uint subID, string payload)
    {
        byte[] data = Payload.Build(payload);
        foreach (Socket c in Clients(side))
            SendTo(c, mainID, subID, data);
    }

    // 每隔 seconds 秒 (实际时间) 推送一次, 如心跳; Dispose 时停止
    public void Every(double seconds, string side, uint mainID, uint subID, string payload)
    {
        // 先在这里检查, 错误不留到定时器的线程里
        Payload.Build(payload);
        Clients(side);
        int ms = (int)(seconds * 1000);
        lock (m_timers)
        {
            StopEvery(side, mainID, subID);
            m_timers[Key(side, mainID, subID)] = new Timer(delegate { Push(side, mainID, subID, payload); }, null, ms, ms);
        }
    }

    // 停止某条消息的重复推送
    public void StopEvery(string side, uint mainID, uint subID)
    {
        Timer t;
        lock (m_timers)
        {
            if (m_timers.Remove(Key(side, mainID, subID), out t))
                t.Dispose();
        }
    }

    // 控制台的一行: "send <side> <main> <sub> [payload]" 推送给 side 已连上的客户端
    public void Command(string line)
    {
        string[] words = line.Trim().Split((char[])null, 5, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 4 || words[0] != "send")
            throw new FormatException("expected 'send <side> <main> <sub> [Struct {...}]' or 'quit'");
        Push(words[1], uint.Parse(words[2]), uint.Parse(words[3]), words.Length > 4 ? words[4] : string.Empty);
    }

    // 等待收到 side 的 mainID/subID, 返回最后一条
    public Message WaitFor(string side, uint mainID, uint subID, int timeoutMs)
    {
        DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
        lock (m_received)
        {
            while (true)
            {
                Message m = m_received.FindLast(x => x.side == side && x.mainID == mainID && x.subID == subID);
                if (m != null)
                    return m;
                int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                if (left <= 0)
                    return null;
                Monitor.Wait(m_received, left);
            }
        }
    }

    // 断开 side 的所有连接
    private void Disconnect(string side)
    {
        Socket[] clients;
        lock (m_clients)
            clients = m_clients[side].ToArray();
        foreach (Socket c in clients)
        {
            c.Shutdown(SocketShutdown.Both);
            c.Close();
        }
    }

    private void SendTo(Socket client, uint mainID, uint subID, byte[] data)
    {
        byte[] packet = new byte[12 + data.Length];
        BitConverter.GetBytes(mainID).CopyTo(packet, 0);
        BitConverter.GetBytes(subID).CopyTo(packet, 4);
        BitConverter.GetBytes((uint)data.Length).CopyTo(packet, 8);
        data.CopyTo(packet, 12);
        if (!Quiet)
            Console.WriteLine(">>> " + mainID + " " + subID + " " + data.Length);
        try
        {
            lock (client)
                client.Send(packet);
        }
        catch (Exception e)
        {
            Console.WriteLine("send failed: " + e.Message);
        }
    }

    public void Dispose()
    {
        m_bStopped = true;
        lock (m_timers)
        {
            foreach (Timer t in m_timers.Values)
                t.Dispose();
            m_timers.Clear();
        }
        foreach (TcpListener l in m_listeners.Values)
            l.Stop();
        Disconnect(PLATFORM);
        Disconnect(GAME);
    }
}
