/*
 * Drives the challenge chest button. It compares WndPvp.m_iChallengePoint with the maximum of
 * value range 503 to pick the chest state, then updates the sprite, progress bar and label to
 * match. A click in the open state marks the chest received and sends a chest message to the
 * server. The state is a static that BtChallengePlayerFight also reads, to ask for confirmation
 * while the chest is open.
 */
using UnityEngine;

public class BtChallengeChest : MonoBehaviour
{
    
    /// <summary>
    /// Static, so every chest instance and other scripts share one state; it starts at the enum's
    /// zero value.
    /// </summary>
    public static BtPvp.CHESTSTATUS m_iChestState = 0;

    public UISlider m_ChestProgress;
    public UISprite m_ChestSp;
    public UILabel m_ChestValue;

    void Start()
    {
        G_ValueRange valueRange = new G_ValueRange();
        ScriptInfo.GetValueRange(503, ref valueRange);

        // Passes 1 when the points reach the range maximum and 0 otherwise; SetChestState casts
        // this to the enum and compares it with CHEST_STATUS_OPEN.
        SetChestState((WndPvp.m_iChallengePoint >= valueRange.fMaxVal)?1:0);
    }

    public void SetChestState(int iType)
    {
        m_iChestState = (BtPvp.CHESTSTATUS)iType;
        bool bCanOpen = BtPvp.CHESTSTATUS.CHEST_STATUS_OPEN == m_iChestState;
        // Disabling the collider blocks clicks whenever the chest is not open.
        collider.enabled = bCanOpen;
        if (m_ChestSp != null)
        {
            m_ChestSp.spriteName = bCanOpen ? "icon_baoxiang1" : "icon_baoxiang3";
        }
        G_ValueRange valueRange = new G_ValueRange();
        ScriptInfo.GetValueRange(503, ref valueRange);
        if (m_ChestProgress != null)
        {
            m_ChestProgress.sliderValue = WndPvp.m_iChallengePoint / valueRange.fMaxVal;
        }
        if (m_ChestValue != null)
        {
            // With 30 points and a maximum of 100, the label reads "30 / 100".
            m_ChestValue.text = WndPvp.m_iChallengePoint.ToString() + " / " + valueRange.fMaxVal;
        }
    }

    public void EnableChest()
    {
        m_iChestState = BtPvp.CHESTSTATUS.CHEST_STATUS_OPEN;
        collider.enabled = true;
        if (m_ChestSp != null)
        {
            m_ChestSp.spriteName = "icon_baoxiang1";
        }
        if (m_ChestProgress != null)
        {
            m_ChestProgress.sliderValue = 1.0f;
        }
    }

    void OnClick() {
        if(m_iChestState != BtPvp.CHESTSTATUS.CHEST_STATUS_OPEN)
        {
            print("click chest false");
            return;
        }
        // State and collider change before the message is sent, so a second click cannot send
        // another request.
        m_iChestState = BtPvp.CHESTSTATUS.CHEST_STATUS_RECEIVE;
        collider.enabled = false;
        if (m_ChestSp != null)
        {
            m_ChestSp.spriteName = "icon_baoxiang3";
        }
        if (m_ChestProgress != null)
        {
            m_ChestProgress.sliderValue = 0.0f;
        }

        CMD_G_Chest MsgSend = new CMD_G_Chest();
        MsgSend.dwUserID = PlayerInfo.m_dwGameID;
        byte[] data = Converter.Struct2Bytes<CMD_G_Chest>(MsgSend);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_CHEST);
        print("CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_CHEST");
        
    }
}
