/*
 * Detects a lost connection while logged in: every heartbeat reply resets a timestamp, and Update
 * shows a reconnect-or-exit dialog once real time since that reply exceeds HEARTTIME.
 */
using UnityEngine;

/// <summary>
/// 类的主要功能是客户端通过定时的发送心跳消息到服务器
/// </summary>
public class HeartTicks : GameMsgHandler
{
    private const float MAX_SLEEP_TIME = 300.0f;
    private float HEARTTIME = 15.0f;
    private float m_fReHeartTickTime;
    private float m_fSleepTime;
    void Start()
    {
        G_ValueRange g;
        g = new G_ValueRange();
        ScriptInfo.GetValueRange(402, ref g);
        // The timeout comes from value range 402 as (fMinVal + 10) * 3, so a minimum of 5 gives 45
        // seconds; the 15-second default holds only until Start runs.
        HEARTTIME = (g.fMinVal + 10) * 3f;

        m_fReHeartTickTime = Time.realtimeSinceStartup;

        m_fSleepTime      = Time.realtimeSinceStartup - Time.time;

        RegisterNetEvent(CMD_GAME.MAIN_G_HEART_BEAT, 0);

    }

    void Update()
    {
        if (CityMain.HasLogined())
        {
            if (Time.realtimeSinceStartup - m_fReHeartTickTime > HEARTTIME)
            {
                // 回登陆页 心跳是回登陆页生成的
                if (CityMain.m_bInMainScence == false)
                    return;

                if (!PopupWnd.Instance)
                {
                    Debug.LogError("no heart msg !" + (Time.realtimeSinceStartup - m_fReHeartTickTime) + "old : " + m_fReHeartTickTime + "new :" + Time.realtimeSinceStartup);
                    // Pushing the timestamp 99999 seconds ahead keeps this branch from firing
                    // again until a heartbeat reply or a logout resets it.
                    m_fReHeartTickTime = Time.realtimeSinceStartup + 99999;
                    HandleGameNetMessage.Socket.Close();
                    CityMain.SetLoginState(false);
                                      
                    MessageBox.Show(MessageBox.MB.CONFIRM, "网络连接失败\0\0重连\0退出", gameObject, "HeartReconnectAgain", null, gameObject, "HeartOnLogout");
                    NetWaiting.Hide();
                }
            }
        }
        else
        {
            // While logged out the timestamp tracks the current time, so the timeout counts only
            // from login.
            m_fReHeartTickTime = Time.realtimeSinceStartup;
        }
    }

    void HeartReconnectAgain()
    {
        HandleGameNetMessage.HInstance.Reconnect();
    }

    void HeartOnLogout()
    {
        HandleGameNetMessage.HInstance.OnLogout();
    }

    /// <summary>
    /// 服务器回复 也存在处理
    /// </summary>
    /// <param name="netData"></param>
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Each heartbeat resets the timeout and is sent straight back with the same IDs and
        // payload; PostNetData skips its log line for heartbeats.
        m_fReHeartTickTime = Time.realtimeSinceStartup;
        HandleGameNetMessage.PostNetData(netData.byteData, (CMD_GAME)netData.dwMainID, (CMD_GAME)netData.dwSubID);

    }

    public static void RegisterHeart()
    {
        GameObject.Find("NetControl").GetComponent<HeartTicks>().Start();
    }

    void OnDestroy()
    {
        UnregisterNetEventSelf();
    }
}
