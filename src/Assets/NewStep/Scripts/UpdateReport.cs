// UpdateReport: 启动器的更新报告, 把更新中的事件 (首次启动、补丁 MD5 校验失败等) 连同渠道和资源版本发给平台服务器 (MAIN_PS_CLIENT / SUB_PS_CLIENT_FAIL)
using System.Collections;
using System.Net;
using UnityEngine;

/// <summary>
/// Sends one-off event reports from the launcher to a platform server. Each Report call starts a
/// coroutine that opens its own CCSocket and waits for the connection. It then sends a
/// CMD_PS_ClientFail holding the vendor channel, resource version, operation and text, and closes
/// the socket. A failed connection is only logged and never retried.
/// </summary>
public class UpdateReport : MonoBehaviour
{
    // 报告的方式: 更新
    private const string OPERATION = "UPDATE";

    void Log(string log)
    {
        Debug.Log(string.Format("[REPORT] >> {0}", log));
    }

    // host 为 "地址:端口"
    public void Report(string host, string info)
    {
        // A host without a colon makes hostPort[1] throw, and a non-numeric port makes int.Parse
        // throw; both happen before any coroutine starts.
        string[] hostPort = host.Split(':');
        Report(hostPort[0], int.Parse(hostPort[1]), info);
    }

    public void Report(string host, int port, string info)
    {
        StartCoroutine(SendReport(host, port, info));
    }

    // 每个报告单独连一次: 连上就发, 发完断开
    IEnumerator SendReport(string host, int port, string info)
    {
        CCSocket socket = new CCSocket();
        IPAddress address;
        if (IPAddress.TryParse(host, out address))
            socket.ConnectIP(host, port);
        else
            socket.ConnectHost(host, port);

        // Polls once per frame until the socket leaves the connecting state.
        while (socket.GetNS() == NetState.NSConnecting)
            yield return null;

        if (socket.GetNS() == NetState.NSConnected)
        {
            CMD_PS_ClientFail report = new CMD_PS_ClientFail(true);
            report.iChannelID = (int)VersionDefine.m_vandorID;
            report.iVersionID = GameLauncher.ResourceVer;
            report.cOperation = OPERATION;
            report.cInfo = info;
            byte[] buffer = Converter.Struct2Bytes(report);
            socket.Send(CMD_PlatformServer.MAIN_PS_CLIENT, CMD_PlatformServer.SUB_PS_CLIENT_FAIL, buffer, (uint)buffer.Length);
            Log(string.Format("{0}:{1} {2}", host, port, info));
        }
        else
        {
            Log(string.Format("{0}:{1} {2} FAILED: {3}", host, port, info, socket.GetNS()));
        }
        // Runs whether or not the send happened, so each coroutine ends with its socket closed.
        socket.Close();
    }
}
