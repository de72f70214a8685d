/*
 * SetServerInfo stores an IP and port; on click, that server is set and the client logs out.
 */
using UnityEngine;

public class BtChooseServer : MonoBehaviour
{
    string m_szIp;
    int m_iPort;
    public void SetServerInfo(string szIp, int iPort)
    {
        m_szIp = szIp;
        m_iPort = iPort;
    }

    void OnClick()
    {
        HandleGameNetMessage.SetServer(m_szIp, m_iPort);
        HandleGameNetMessage.HInstance.OnLogout();
    }
}
