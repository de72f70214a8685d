using UnityEngine;

public class BtRankPlayerInfo : MonoBehaviour {
    
    private PVPUserInfo m_PlayerData;

    void Start()
    {

    }

    // Set player ID according need later open "what Player" info window
    public void SetPlayerID(PVPUserInfo userData)
    {
        m_PlayerData = userData;
    }

    public void OnClick()
    {
        // An ID of 0 marks an empty entry, and such entries ignore clicks.
        if (m_PlayerData.dwUserID != 0)
        {
            WndMasterInfo.SendMessage(m_PlayerData.dwUserID, false);
        }
    }
}
