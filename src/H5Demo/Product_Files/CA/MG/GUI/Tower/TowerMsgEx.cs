/*
 * Pairs a tower message's display name with the OnTimeEnd callback run for it.
 */
using UnityEngine;

// 消息
public struct TowerMsgEx
{
    public string strName;
    public OnTimeEnd fun;

    public TowerMsgEx(string Name, OnTimeEnd Fun)
    {
        strName = Name;
        fun = Fun;
    }
}
