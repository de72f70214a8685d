// Tests of CCSocket, the TCP client both servers are reached through: framing across split and joined reads, sending, and a closed connection.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class CCSocketTests
{
    /// <summary>
    /// Packet builds one frame the way the tests expect CCSocket to read and write it: mainID,
    /// subID and the payload length, each a 4-byte uint in the host's byte order, then the payload.
    /// The header is 12 bytes, so Packet(20001, 58, five bytes) is 17 bytes long.
    /// </summary>
    static byte[] Packet(uint mainID, uint subID, byte[] data)
    {
        List<byte> p = new List<byte>();
        p.AddRange(BitConverter.GetBytes(mainID));
        p.AddRange(BitConverter.GetBytes(subID));
        p.AddRange(BitConverter.GetBytes((uint)data.Length));
        p.AddRange(data);
        return p.ToArray();
    }

    /// <summary>
    /// WaitFor polls up to 500 times at 10 ms, about five seconds, then checks the condition once
    /// more, so a timeout fails the assertion instead of hanging the test.
    /// </summary>
    static void WaitFor(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++)
            Thread.Sleep(10);
        Assert.True(condition());
    }

    /// <summary>
    /// Next polls GetNetMes until it returns true. If no message arrives within the 500 tries, mes
    /// stays null and the NotNull assertion fails.
    /// </summary>
    static CMD_Net_Mes Next(CCSocket socket)
    {
        object mes = null;
        for (int i = 0; i < 500 && !socket.GetNetMes(ref mes); i++)
            Thread.Sleep(10);
        Assert.NotNull(mes);
        return (CMD_Net_Mes)mes;
    }

    [Fact]
    public void MessagesSurviveSplitAndJoinedReadsAndACloseIsANetError()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        CCSocket socket = new CCSocket();
        Assert.Equal(NetState.NSNull, socket.GetNS());
        socket.ConnectIP("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        Socket server = listener.AcceptSocket();
        WaitFor(() => socket.GetNS() == NetState.NSConnected);
        // Receive is started only after the connected state is seen. The frames the server sends
        // below are read back through Next.
        socket.Receive();

        byte[] first = Packet(20001, 58, new byte[] { 1, 2, 3, 4, 5 });
        // Cutting at byte 7 splits the 12-byte header after mainID and three bytes of subID. The
        // client must therefore keep a partial header across reads, and the 50 ms pause makes it
        // likely that the two halves arrive separately.
        server.Send(first, 0, 7, SocketFlags.None);
        Thread.Sleep(50);
        server.Send(first, 7, first.Length - 7, SocketFlags.None);
        // Two frames go out in one Send: a 12-byte frame with an empty payload, then a 13-byte
        // frame. One read may hold both, and the client has to split them.
        List<byte> joined = new List<byte>(Packet(30001, 1, new byte[0]));
        joined.AddRange(Packet(30001, 2, new byte[] { 9 }));
        server.Send(joined.ToArray());

        CMD_Net_Mes a = Next(socket);
        Assert.Equal(20001u, a.dwMainID);
        Assert.Equal(58u, a.dwSubID);
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, a.byteData);
        Assert.Equal(1u, Next(socket).dwSubID);
        CMD_Net_Mes c = Next(socket);
        Assert.Equal(2u, c.dwSubID);
        Assert.Equal(new byte[] { 9 }, c.byteData);

        // Only 2 of the 3 array bytes are sent. The expected 14 bytes are a 12-byte header with
        // length 2 plus the bytes 7 and 8.
        socket.Send(20001, 55, new byte[] { 7, 8, 0 }, 2);
        byte[] got = new byte[14];
        int read = 0;
        // The loop is needed because a TCP Receive may return fewer bytes than were asked for.
        while (read < got.Length)
            read += server.Receive(got, read, got.Length - read, SocketFlags.None);
        Assert.Equal(Packet(20001, 55, new byte[] { 7, 8 }), got);

        // A close from the server side is reported as NSNetError. Only the client's own Close
        // leads to NSNetClose.
        server.Close();
        WaitFor(() => socket.GetNS() == NetState.NSNetError);
        socket.Close();
        Assert.Equal(NetState.NSNetClose, socket.GetNS());
        listener.Stop();
    }

    [Fact]
    public void NoServerIsANetErrorAndABadHostIsInvalid()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // Stopping the listener frees the port, so the connect below is refused and ends in
        // NSNetError.
        listener.Stop();
        CCSocket socket = new CCSocket();
        socket.ConnectIP("127.0.0.1", port);
        WaitFor(() => socket.GetNS() == NetState.NSNetError);
        // ConnectIP throws FormatException right away for a host name that is not an address
        // literal, instead of changing the state.
        Assert.Throws<FormatException>(() => socket.ConnectIP("no-such-host.invalid", port));
        socket.ConnectHost(new string('x', 256), port);     // 长过 255 的主机名在查询之前就被拒绝
        WaitFor(() => socket.GetNS() == NetState.NSNetInvalid);
    }
}
