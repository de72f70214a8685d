/*
 * Sends player feedback to the game server and handles its success reply. SendCustomerFeedback
 * packs the game id, a phone field and the message into one byte buffer and sends it. After Start
 * registers for the feedback success message, HandleNetMsg routes it to RecFeedbackSuc, which
 * updates the ServicePanel and shows a thank-you box. OnDestroy undoes the registration.
 */
using UnityEngine;
using System;

public class CustomerServerNet : GameMsgHandler
{
    // Use this for initialization
    void Start()
    {
        RegisterNetEvent(CMD_GAME.MAIN_G_CUSTOMER_FEEDBACK, CMD_GAME.SUB_G_CUSTOMER_FEEDBACK_SUC);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Any other main or sub id reaching this handler is ignored.
        CMD_GAME mainID = (CMD_GAME)netData.dwMainID;

        switch (mainID)
        {
            case CMD_GAME.MAIN_G_CUSTOMER_FEEDBACK:
                {
                    CMD_GAME subID = (CMD_GAME)netData.dwSubID;
                    switch (subID)
                    {
                        case CMD_GAME.SUB_G_CUSTOMER_FEEDBACK_SUC:
                            {
                                RecFeedbackSuc(netData.byteData);
                            }
                            break;
                    }
                }
                break;
        }
    }

    void RecFeedbackSuc(byte[] bData)
    {
        MasterWnd2.UpdateDisplay<ServicePanel>(null);
        MessageBox.Show(MessageBox.MB.CONFIRM,//MessageBox.MB type
         "感谢您对我们的支持！",//msg string
         null,//clickObj
         null,//clickFuncName
         null,//paramObj
         null,//closeObj
         null,//closeFuncName
         null);
    }

    void OnDestroy()
    {
        UnregisterNetEventSelf();
    }


    public static void SendCustomerFeedback(string strTL, string strCTT)
    {
        // Nothing is sent if either text is null or empty.
        if (strTL == null ||
            strTL == string.Empty)
        {
            return;
        }

        if (strCTT == null ||
            strCTT == string.Empty)
        {
            return;
        }

        byte[] dwID = Converter.Int2Bytes((int)PlayerInfo.m_dwGameID);
        byte[] tlLength = System.Text.Encoding.UTF8.GetBytes(strTL);
        byte[] cttLength = System.Text.Encoding.UTF8.GetBytes(strCTT);

        int iTLLength = tlLength.Length > 16 ? 16 : tlLength.Length;
        int iCTTLength = cttLength.Length > 256 ? 256 : cttLength.Length;

        // Layout: 4 bytes for the id, a fixed 16-byte phone slot, then content with no length
        // prefix. Lengths are UTF-8 byte counts, so 300 content bytes give 4+16+256 = 276.
        byte[] sendBytes = new byte[4 + 16 + iCTTLength];

        int index = 0;

        Array.Copy(dwID, 0, sendBytes, index, dwID.Length);
        index += dwID.Length;
        Array.Copy(tlLength, 0, sendBytes, index, iTLLength);
        // Always steps the full 16-byte slot, so a shorter phone text leaves zero bytes after it.
        index += 16;
        Array.Copy(cttLength, 0, sendBytes, index, iCTTLength);

        HandleGameNetMessage.SendNetData(sendBytes, CMD_GAME.MAIN_G_CUSTOMER_FEEDBACK, CMD_GAME.SUB_G_CUSTOMER_FEEDBACK);
    }
}
