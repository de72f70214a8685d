/*
 * Sends element-power requests to the server through a single instance that registers itself in
 * Start. Each request method fills a request struct, serializes it through SendMessage under
 * MAIN_G_ELEMENT_POWER with its own sub code, and then writes a debug log line.
 */
using System.Text;
using UnityEngine;

public class ElmPowerEventSender : MonoBehaviour
{
    /// <summary>
    /// This is null until some instance's Start has run; if several instances exist, the last one
    /// started replaces the others.
    /// </summary>
    static ElmPowerEventSender mSender;
    public static ElmPowerEventSender Sender { get { return mSender; } }

    void Start() { mSender = this; }
    void Update() { }

    /// <summary>
    /// T must be a struct because Converter.Struct2Bytes turns the value's bytes directly into the
    /// payload.
    /// </summary>
    public void SendMessage<T>(T st, CMD_GAME sub) where T : struct
    {
        byte[] bytes = Converter.Struct2Bytes(st);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_POWER, sub);
    }

    public void SendBattleFlagUpgrade(int iType)
    {
        CMD_G_BattleFlagUpgrade st = new CMD_G_BattleFlagUpgrade()
        {
            dwUserID = PlayerData.MyData.UserID,
            iType = iType,
        };
        SendMessage(st, CMD_GAME.SUB_G_BATTLE_FLAG_UPGRADE);

        Debug.Log("Send Req: Flag Upgrade " + iType);
    }

    public void SendEatElement(CMD_G_EatElm st)
    {
        SendMessage(st, CMD_GAME.SUB_G_EAT_ELM);

        Debug.Log("Send Req: Eat Elm " + st.iIdxSrc + " --> " + st.iIdxDst);
    }

    public void SendEatSomeElement(CMD_G_EatSomeElm st)
    {
        SendMessage(st, CMD_GAME.SUB_G_EAT_SOMEELM);

        StringBuilder sb = new StringBuilder();
        // Zero entries in arrayDst are left out of the log text only; the struct is sent
        // unchanged.
        foreach (int idx in st.arrayDst)
        {
            if (idx != 0)
                sb.Append(idx).Append(' ');
        }

        Debug.Log("Send Req: Eat Some Elm " + st.iIdxSrc + " --> " + sb.ToString());
    }

    public void SendEatAllElement(CMD_G_EatAllElm st)
    {
        SendMessage(st, CMD_GAME.SUB_G_EAT_ALLELM);

        Debug.Log("Send Req: Eat All Elm");
    }

    public void SendEquipElement(CMD_G_EquipElm st)
    {
        SendMessage(st, CMD_GAME.SUB_G_EQUIP_ELM);
        
        Debug.Log(string.Format("Send Req: Equip Elm [{0}] = {1} -> {2}", st.iType, st.iSlotFrom, st.iSlotTo));
    }

    public void SendIncElmSlot()
    {
        // Each request asks for a fixed 4 extra slots.
        CMD_G_IncBagSlot st = new CMD_G_IncBagSlot()
        {
            dwUserID = PlayerData.MyData.UserID,
            iCount = 4,
        };
        SendMessage(st, CMD_GAME.SUB_G_INC_ELMSLOT);
    }
}
