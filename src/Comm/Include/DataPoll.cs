/*
 * Value-type key pairing a message main ID with its sub ID, used to look up handlers.
 */
using UnityEngine;
using System;

public struct NetKey
{
    public UInt32 MainId; //消息、事件ID
    public UInt32 SubId; //在本模块内部 对每一个消息的编号

    public NetKey(UInt32 mainId, UInt32 subId)
    {
        MainId = mainId;
        SubId = subId;
    }

    public NetKey(CMD_GAME main, CMD_GAME sub)
    {
        MainId = (uint)main;
        SubId = (uint)sub;
    }
}
