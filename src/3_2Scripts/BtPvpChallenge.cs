/*
 * Handles the buttons on the PVP challenge panel. BtChallengePlayer shows an opponent's name and
 * level and opens that opponent's info window. BtChallengeRefresh sends one free refresh, then
 * works through a diamond confirmation box for paid refreshes. BtChallengePlayerFight sends a
 * fight request for its slot. They share statics with WndPvp: the refresh mode and cost, the
 * remaining fight chances, and the target kept for a diamond fight.
 */
using UnityEngine;

public class BtChallengePlayer : MonoBehaviour
{
    private PVPUserInfo m_Player;

    void Start()
    {
    }

    public void SetPlayerInfo(PVPUserInfo player, int index)
    {
        m_Player = player;
        transform.FindChild("LabelName").GetComponent<UILabel>().text = m_Player.cUserName;
        // A grade of 12 shows as "Lv.12"; the player is kept so OnClick can open its info window.
        transform.FindChild("LabelLevel").GetComponent<UILabel>().text = "Lv." + m_Player.iGrade.ToString();
    }

    void OnClick()
    {
        WndMasterInfo.Create(m_Player, null, null);
    }
}


public class BtChallengeRefresh : MonoBehaviour
{
    /// <summary>
    /// True means the next click takes the paid route; WndPvp.Update clears it when the cooldown
    /// ends.
    /// </summary>
    public static bool m_bDiamondRefresh = false;
    public GameObject m_DiamondMessageBox;
    public UILabel m_lbCostMessage;
    public UILabel m_lbButtonText;
    private bool m_bLackDiamond;

    void OnClick()
    {
        if (m_bDiamondRefresh)
        {
            Debug.Log("m_DiamondMessageBox.SetActive");
            m_DiamondMessageBox.SetActive(true);

            G_ValueRange valueRange = new G_ValueRange();
            ScriptInfo.GetValueRange(512, ref valueRange);
            // The cost from value range 512 is stored as a negative number and added to the
            // diamond count. With a cost of -20, 15 diamonds give -5 and the recharge prompt,
            // while 20 diamonds give 0 and the cost message.
            WndPvp.m_iRefreshDiamondCost = Mathf.RoundToInt(valueRange.fMinVal);
            if (TownMain.GetMasterInfo().iDiamond + WndPvp.m_iRefreshDiamondCost >= 0)
            {
                m_lbCostMessage.text = "消耗" + (-WndPvp.m_iRefreshDiamondCost) + "钻石进行刷新";
                m_bLackDiamond = false;
            }
            else
            {
                m_lbCostMessage.text = "钻石不足，是否充值";
                m_bLackDiamond = true;
            }
        }
        else
        {
            Debug.Log("BtChallengeRefresh OnClick");
            // The free path spends the free refresh at once: it greys the button and switches to
            // paid mode before sending the request with 0 diamonds.
            WndPvp.m_bRefreshEnable = false;
            transform.FindChild("Background").GetComponent<UISprite>().color = Color.grey;
            BtChallengeRefresh.m_bDiamondRefresh = true;
            SetText(false);
            
            CMD_G_Refresh MsgSend = new CMD_G_Refresh();
            MsgSend.dwUserID = PlayerInfo.m_dwGameID;
            MsgSend.iDiamond = 0;
            byte[] data = Converter.Struct2Bytes<CMD_G_Refresh>(MsgSend);
            HandleGameNetMessage.SendNetData(data,CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_REFRESH);
        }
    }

    public void SetText(bool bFree)
    {
        if (m_lbButtonText != null)
        {
            m_lbButtonText.text = bFree ? "免费刷新" : "付费刷新";
        }
    }

    void OnDiamondYes()
    {
        m_DiamondMessageBox.SetActive(false);
        // If the countdown turned the mode back to free while the box was open, the click is
        // replayed and takes the free path.
        if (!m_bDiamondRefresh)
        {
            OnClick();
        }
        else
        {
            if (m_bLackDiamond)
            {
                MasterWnd.Create("WndCharge", null, null);
            }
            else
            {
                // Diamonds are taken from the local master data before the server answers, by
                // adding the negative cost.
                CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
                masterInfo.iDiamond += WndPvp.m_iRefreshDiamondCost;
                TownMain.SetMasterInfo(masterInfo, false);

                CMD_G_Refresh MsgSend = new CMD_G_Refresh();
                MsgSend.dwUserID = PlayerInfo.m_dwGameID;
                MsgSend.iDiamond = WndPvp.m_iRefreshDiamondCost;
                byte[] data = Converter.Struct2Bytes<CMD_G_Refresh>(MsgSend);
                HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_REFRESH);
            }
        }
    }

    void OnDiamondNo()
    {
        m_DiamondMessageBox.SetActive(false);
    }
}

public class BtChallengePlayerFight : MonoBehaviour
{
    public static string m_szDiamondFightMasterName = string.Empty;
    public static uint m_uiDiamondFightDestID = 0;
    public static int m_iDiamondFightIndex = -1;
    private int m_iIndex = -1; //index
    private uint m_iDestID = 0; // User ID
    private string m_szDestName = string.Empty;
    public BtChallengeChest m_ChestButton;

    public void SetInfo(int iIndex, uint iUserID, string szName)
    {
        m_iIndex = iIndex;
        m_iDestID = iUserID;
        m_szDestName = szName;
    }

    void OnClick()
    {
        // A slot that SetInfo has not filled has index -1 or user ID 0, and it ignores clicks.
        if (m_iIndex == -1 || m_iDestID == 0)
        {
            return;
        }
        // While the chest can be opened, the player must confirm, and the message box calls
        // TryFight on this object. With no chest button assigned, the click does nothing.
        if (BtChallengeChest.m_iChestState == BtPvp.CHESTSTATUS.CHEST_STATUS_OPEN)
        {
            if (m_ChestButton != null)
            {
                MessageBox.Show(MessageBox.MB.CONFIRM, "温馨提示\0您的竞技宝箱可领取，如果继续挑战将不再累积竞技点数，是否要继续挑战？", gameObject, "TryFight", null);
            }
        }
        else
        {
            TryFight();
        }
    }

    void TryFight()
    {
        // With no chances left, the target is recorded in the statics that WndPvp.DiamondFightYes
        // reads; the request with 0 diamonds is still sent.
        if (WndPvp.m_iFightChance == 0)
        {
            m_szDiamondFightMasterName = m_szDestName;
            m_uiDiamondFightDestID = m_iDestID;
            m_iDiamondFightIndex = m_iIndex;
        }

        CMD_G_PVPFighting MsgSend = new CMD_G_PVPFighting();
        MsgSend.dwUserID = PlayerInfo.m_dwGameID;
        MsgSend.dwDstUserID = m_iDestID;
        MsgSend.iIndex = m_iIndex;
        MsgSend.iDiamond = 0;
        BattleMain.m_szPvpMasterName = m_szDestName;
        byte[] data = Converter.Struct2Bytes<CMD_G_PVPFighting>(MsgSend);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_FIGHTING);
    }
}

public class BtPIPet : MonoBehaviour {
    void OnClick()
    {
    }
}

public class BtPIPlayer : MonoBehaviour {
    void OnClick()
    {
    }
}
