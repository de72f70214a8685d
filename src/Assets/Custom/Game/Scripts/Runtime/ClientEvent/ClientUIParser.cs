/*
 * Handles server UI-control pushes under CMD_GAME.MAIN_G_CTRL_UI, with one handler per listed sub
 * message, named after it. For a toast push the whole payload is the text, which is converted to a
 * string and shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClientUIParser : EventParser
{
    public ClientUIParser()
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public override CMD_GAME MainMessage { get {
            return CMD_GAME.MAIN_G_CTRL_UI;
    } }
    public override List<CMD_GAME> listSubMessages {
        get {
            List<CMD_GAME> hashSub = new List<CMD_GAME>();
            hashSub.Add(CMD_GAME.SUB_G_MB_CONTENT);
            hashSub.Add(CMD_GAME.SUB_G_TOAST_CONTENT);
            return hashSub; }
    }

    void SUB_G_MB_CONTENT(CMD_Net_Mes nm)
    {
    }

    void SUB_G_TOAST_CONTENT(CMD_Net_Mes nm)
    {
        Toast.Show(Converter.Bytes2String(nm.byteData));
    }
}
