// Stand-in for the game's platform (account) server and game server: listens on 127.0.0.1, prints what it receives and answers only from its script or a test's own calls, with payloads built from the game's own structs and Converter.
using System;
using System.Collections.Generic;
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
    }

    private readonly Dictionary<string, TcpListener> m_listeners = new Dictionary<string, TcpListener>();
    private readonly Dictionary<string, List<Socket>> m_clients = new Dictionary<string, List<Socket>>();
    private readonly Dictionary<string, List<Reply>> m_rules = new Dictionary<string, List<Reply>>();
    private readonly List<Message> m_received = new List<Message>();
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
                    foreach (Reply r in replies)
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

    // 收到 side 的 mainID/subID 后回复 (payload 见 Payload.Build)
    public void On(string side, uint mainID, uint subID, uint replyMain, uint replySub, string payload)
    {
        lock (m_rules)
        {
            List<Reply> list;
            if (!m_rules.TryGetValue(Key(side, mainID, subID), out list))
                m_rules[Key(side, mainID, subID)] = list = new List<Reply>();
            list.Add(new Reply { mainID = replyMain, subID = replySub, payload = payload });
        }
    }

    // 去掉某条消息的全部回复
    public void Forget(string side, uint mainID, uint subID)
    {
        lock (m_rules)
            m_rules.Remove(Key(side, mainID, subID));
    }

    // 脚本: "on <side> <main> <sub>" 一行, 之后缩进的每行是一条回复 "<main> <sub> [payload]"; # 开头为注释;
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
                if (words.Length < 3 || words[0] != "on")
                    throw new FormatException("line " + lineNo + ": expected 'on <side> <main> <sub>'");
                on = trimmed.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                continue;
            }
            if (on == null || words.Length < 2)
                throw new FormatException("line " + lineNo + ": a reply needs an 'on' line above it and '<main> <sub>'");
            On(on[1], uint.Parse(on[2]), uint.Parse(on[3]), uint.Parse(words[0]), uint.Parse(words[1]), words.Length > 2 ? words[2] : string.Empty);
        }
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
        foreach (TcpListener l in m_listeners.Values)
            l.Stop();
        Disconnect(PLATFORM);
        Disconnect(GAME);
    }
}
