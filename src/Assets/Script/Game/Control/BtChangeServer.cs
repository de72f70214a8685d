/*
 * On click, flags a server change, then logs out through HandleGameNetMessage.
 */
using UnityEngine;

public class BtChangeServer : MonoBehaviour {
    void OnClick()
    {
        PlayerInfo.m_bChangeServer = true;
        HandleGameNetMessage.HInstance.OnLogout();
    }
}
