/*
 * Asks the game server to let the local player watch one PvP fight, chosen by index. Before
 * sending, it stores that fight's master name in BattleMain.
 */
using UnityEngine;

public class BtWatchBattle : MonoBehaviour 
{
    /// <summary>
    /// -1 means no fight is chosen, and SetIndex hides the button in that case.
    /// </summary>
    private int m_iIndex = -1;

    public void SetIndex(int i)
    {
        m_iIndex = i;
        gameObject.SetActive(-1 != m_iIndex);
    }

    private string m_szName = string.Empty;

    public void SetName(string szName)
    {
        m_szName = szName;
    }

    void OnClick()
    {
        // With no index or an empty name, the click hides the button instead of sending a request.
        if (m_iIndex == -1 || string.Empty == m_szName)
        {
            gameObject.SetActive(false);
            return;
        }

        BattleMain.m_szPvpMasterName = m_szName;

        CMD_G_PVPLookFighting pvpLookFighting = new CMD_G_PVPLookFighting();
        pvpLookFighting.dwUserID = PlayerInfo.m_dwGameID;

        pvpLookFighting.iIndex = m_iIndex;

        byte[] bytebuffer = Converter.Struct2Bytes(pvpLookFighting);
        HandleGameNetMessage.SendNetData(bytebuffer, CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_LOOK_FIGHITNG);
    }
}
