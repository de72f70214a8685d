// CCSocket: 平台服务器与游戏服务器共用的 TCP 客户端 (包头 12 字节小端: 主ID, 子ID, 数据大小; 之后是数据), 接收线程把消息放进线程安全的队列
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs one TCP connection at a time. Connect opens it on a thread-pool thread, Receive starts a
/// background thread that reads framed messages into a locked queue, and the owner polls GetNS and
/// GetNetMes from its own thread. Each connect or Close bumps m_iConnectID under m_lock. Worker
/// threads remember the ID they started with and drop their results once it no longer matches, so a
/// reconnect retires older threads without waiting for them.
/// </summary>
public class CCSocket
{
    /// <summary>
    /// The header is three 4-byte unsigned ints: main ID at offset 0, sub ID at 4, payload size at
    /// 8. The size counts only the payload, not these 12 bytes.
    /// </summary>
    private const int HEAD_SIZE = 12;

    private Socket m_socket = null;
    private NetState m_ns = NetState.NSNull;
    /// <summary>
    /// Generation counter for the current socket, compared by every worker thread before it writes
    /// shared state.
    /// </summary>
    private int m_iConnectID = 0;
    /// <summary>
    /// Generation that already has a receive thread. It starts at -1 so it differs from every
    /// generation, which begin at 0 and only grow.
    /// </summary>
    private int m_iReceiveID = -1;
    /// <summary>
    /// Guards m_socket, m_ns, both IDs and the queue, which the caller, the connect worker and the
    /// receive thread all touch.
    /// </summary>
    private readonly object m_lock = new object();
    private readonly Queue<CMD_Net_Mes> m_mesQueue = new Queue<CMD_Net_Mes>();

    public NetState GetNS()
    {
        return m_ns;
    }

    //连接服务器, 只使用IP地址
    public void ConnectIP(string strIP, int iPort)
    {
        // IPAddress.Parse throws FormatException for text that is not an IP literal, before any
        // socket is touched; ValidateServer relies on this to fall back to ConnectHost.
        Connect(IPAddress.Parse(strIP), null, iPort);
    }

    //连接服务器, 可以是域名或IP地址
    public void ConnectHost(string strHost, int iPort)
    {
        Connect(null, strHost, iPort);
    }

    private void Connect(IPAddress address, string strHost, int iPort)
    {
        // Close retires the previous socket and its threads first. The ++ below then gives this
        // attempt a generation no older thread holds.
        Close();
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        int iConnectID;
        lock (m_lock)
        {
            m_socket = socket;
            // Captured locally so the worker can tell, when it finishes, whether it still belongs
            // to the current connection.
            iConnectID = ++m_iConnectID;
            m_ns = NetState.NSConnecting;
        }
        // 连接在后台进行, 状态由 GetNS 读取
        ThreadPool.QueueUserWorkItem(delegate
        {
            NetState ns;
            try
            {
                // With no parsed address, the host string is resolved by name inside
                // Socket.Connect on the worker thread.
                if (address == null)
                    socket.Connect(strHost, iPort);
                else
                    socket.Connect(address, iPort);
                ns = NetState.NSConnected;
            }
            catch (SocketException e)
            {
                Debug.Log("CCSocket connect: " + e.Message);
                // A failed name lookup (HostNotFound or NoData) becomes NSNetInvalid, meaning a
                // bad address. Refusals, timeouts and other socket errors become NSNetError.
                ns = e.SocketErrorCode == SocketError.HostNotFound || e.SocketErrorCode == SocketError.NoData ? NetState.NSNetInvalid : NetState.NSNetError;
            }
            catch (ArgumentException e)
            {
                Debug.Log("CCSocket connect: " + e.Message);
                ns = NetState.NSNetInvalid;
            }
            catch (ObjectDisposedException)
            {
                // Disposed means Close already ran on this socket, so the attempt ends without
                // touching the state.
                return;
            }
            lock (m_lock)
            {
                // Only the newest attempt may publish its result; a stale attempt finishing after
                // a reconnect would otherwise overwrite the new state.
                if (iConnectID == m_iConnectID)
                    m_ns = ns;
            }
        });
    }

    //开始接收 (每个连接一个接收线程; 版本检查重发请求时会再次调用)
    public void Receive()
    {
        Socket socket;
        int iConnectID;
        lock (m_lock)
        {
            // A repeated call for the same generation returns without starting a second thread, so
            // calling Receive again is harmless.
            if (m_iReceiveID == m_iConnectID)
                return;
            socket = m_socket;
            // Socket and generation are read together under the lock, so the thread reads the
            // socket that belongs to that ID.
            iConnectID = m_iReceiveID = m_iConnectID;
        }
        Thread thread = new Thread(delegate () { ReceiveLoop(socket, iConnectID); });
        thread.IsBackground = true;
        thread.Start();
    }

    /// <summary>
    /// Loops because Socket.Receive may return fewer bytes than asked. A return of 0 means the peer
    /// closed, and ReadFull returns false. A zero-length buffer returns true at once, which lets
    /// empty payloads through.
    /// </summary>
    private static bool ReadFull(Socket socket, byte[] buffer)
    {
        int iRead = 0;
        while (iRead < buffer.Length)
        {
            int n = socket.Receive(buffer, iRead, buffer.Length - iRead, SocketFlags.None);
            if (n <= 0)
                return false;
            iRead += n;
        }
        return true;
    }

    private void ReceiveLoop(Socket socket, int iConnectID)
    {
        byte[] head = new byte[HEAD_SIZE];
        try
        {
            while (ReadFull(socket, head))
            {
                CMD_Net_Mes mes = new CMD_Net_Mes();
                // Example: header bytes 01 00 00 00 02 00 00 00 08 00 00 00 decode on a
                // little-endian host as main 1, sub 2 and an 8-byte payload.
                mes.dwMainID = BitConverter.ToUInt32(head, 0);
                mes.dwSubID = BitConverter.ToUInt32(head, 4);
                mes.dwDataSize = BitConverter.ToUInt32(head, 8);
                mes.nsNet = NetState.NSConnected;
                mes.byteData = new byte[mes.dwDataSize];
                // A connection lost partway through the payload drops the partial message and
                // falls through to the error marking below.
                if (!ReadFull(socket, mes.byteData))
                    break;
                lock (m_lock)
                {
                    // A stale thread, after Close or a reconnect, exits without queueing. The
                    // return also skips the error marking below.
                    if (iConnectID != m_iConnectID)
                        return;
                    m_mesQueue.Enqueue(mes);
                }
            }
        }
        catch (SocketException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
        // 对方断开或出错: 网络错误 (本地 Close 则不改变状态)
        lock (m_lock)
        {
            // Only the current generation while connected turns into NSNetError. After a local
            // Close the ID differs, so the state stays NSNetClose.
            if (iConnectID == m_iConnectID && m_ns == NetState.NSConnected)
                m_ns = NetState.NSNetError;
        }
    }

    //取一条网络消息, 没有则返回 false
    public bool GetNetMes(ref object oMes)
    {
        lock (m_lock)
        {
            // oMes is set to null when the queue is empty. Callers loop until false to drain every
            // queued message.
            if (m_mesQueue.Count == 0)
            {
                oMes = null;
                return false;
            }
            oMes = m_mesQueue.Dequeue();
            return true;
        }
    }

    //发送: 在当前线程立即发出
    public void Send(uint mainID, uint subID, byte[] data, uint dataSize)
    {
        // Example: a 20-byte payload gives a 32-byte packet, with 20 written at offset 8 and the
        // payload at offset 12. Array.Copy reads dataSize bytes, so data must be at least that
        // long.
        byte[] packet = new byte[HEAD_SIZE + dataSize];
        BitConverter.GetBytes(mainID).CopyTo(packet, 0);
        BitConverter.GetBytes(subID).CopyTo(packet, 4);
        BitConverter.GetBytes(dataSize).CopyTo(packet, 8);
        Array.Copy(data, 0, packet, HEAD_SIZE, dataSize);
        Socket socket;
        int iConnectID;
        // Snapshot taken so a failure is charged to the connection the packet was meant for, not
        // to one opened later.
        lock (m_lock)
        {
            socket = m_socket;
            iConnectID = m_iConnectID;
        }
        try
        {
            socket.Send(packet);
        }
        catch (Exception e)
        {
            Debug.Log("CCSocket send: " + e.Message);
            lock (m_lock)
            {
                // Same rule as the receive loop: a send failure marks only the current, connected
                // generation as NSNetError.
                if (iConnectID == m_iConnectID && m_ns == NetState.NSConnected)
                    m_ns = NetState.NSNetError;
            }
        }
    }

    //bSync 与 bEncrypt: 调用方总是 true, false (同步发出, 协议数据不加密)
    public void Send(uint mainID, uint subID, byte[] data, uint dataSize, bool bSync, bool bEncrypt)
    {
        // bSync and bEncrypt are not used; this forwards to the four-argument Send.
        Send(mainID, subID, data, dataSize);
    }

    //关闭连接, 丢弃未取的消息
    public void Close()
    {
        Socket socket;
        lock (m_lock)
        {
            socket = m_socket;
            m_socket = null;
            // Bumping the ID retires the connect and receive threads of the old socket. Clearing
            // the queue discards messages not yet read.
            m_iConnectID++;
            m_mesQueue.Clear();
            // The state becomes NSNetClose whenever there was a socket or an earlier state. An
            // object that never connected stays NSNull.
            if (socket != null || m_ns != NetState.NSNull)
                m_ns = NetState.NSNetClose;
        }
        if (socket != null)
        {
            try
            {
                // Shutdown is attempted only on a connected socket, and its SocketException is
                // swallowed so the socket is still closed.
                if (socket.Connected)
                    socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            // Closing unblocks the receive thread's pending Receive with an exception, which
            // ReceiveLoop catches. Because the ID has changed, the state is left as NSNetClose.
            socket.Close();
        }
    }
}
