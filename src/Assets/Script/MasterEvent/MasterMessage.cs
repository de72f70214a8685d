/*
 * Routes incoming game messages to parser objects by main and sub command. AddParser puts parsers
 * in the static dictEventParser, each on a new child GameObject named after its main command.
 * Start then registers every (main, sub) pair of every parser with the base handler and maps it to
 * the sub command's name, so AddParser calls must come before Start. HandleNetMsg later finds the
 * parser for the main id and uses SendMessage to call its method named like the sub command. The
 * first instance survives scene loads, and later ones destroy their GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;
using System.Runtime.InteropServices;//For Marshal
public class MasterMessage : GameMsgHandler
{
    public delegate void NetMesParserDelegate(CMD_Net_Mes nm);

    static MasterMessage mInstance;
    static bool m_bLoad = false;
    //每条协议都对应一个字符串！
    XMap<long, string> MesParser = new XMap<long, string>();
    public static XMap<int, object> dictEventParser = new XMap<int, object>();

    public static MasterMessage Instance
    {
        get
        {
            return MasterMessage.mInstance;
        }
    }

    void Awake()
    {
        if (mInstance != null)
            return;
        mInstance = this;
    }

    // Use this for initialization
    void Start()
    {
        if(!m_bLoad)
        {
            DontDestroyOnLoad(this);
            m_bLoad = true;
        }
        else
            Destroy(this.gameObject);

        RNE();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        if (MasterMessage.mInstance == this)
        {
            mInstance = null;
            m_bLoad = false;
        }
    }

    void RNE()
    {
        foreach(EventParser ep in dictEventParser.Values)
        {
            List<CMD_GAME> subList = ep.listSubMessages;
            foreach(CMD_GAME sub in subList)
            {
                this.Regist(ep.MainMessage, sub);
            }
        }
    }

    void Regist(CMD_GAME main, CMD_GAME sub)
    {
        this.RegisterNetEvent(main, sub);

        //保存协议对应的字符串方法
        long key = ((long)main << 32) + (int)sub;
        // The key puts main in the high 32 bits and sub in the low ones, so main 3 with sub 7
        // gives 12884901895.
        if (!MesParser.ContainsKey(key))
        {
            MesParser.Add(((long)main << 32) + (int)sub, sub.ToString());
        }
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        EventParser ep;
        string meth;
        if (MesParser.TryGetValue(((long)netData.dwMainID << 32) + netData.dwSubID, out meth))
        {
            object event_obj;
            if (dictEventParser.TryGetValue((int)netData.dwMainID, out event_obj))
            {
                ep = (EventParser)event_obj;
                // The parser must have a method named exactly like the CMD_GAME sub member, or
                // SendMessage finds no receiver.
                ep.gameObject.SendMessage(meth, netData);
            }
            else
                Debug.LogError("Parser for [" + (CMD_GAME)(int)netData.dwMainID + "] NOT exist!!");
        }
        else
        {
            Debug.LogError("Unhandle " + (CMD_GAME)(int)netData.dwMainID + ", " + (CMD_GAME)(int)netData.dwSubID);
        }
    }

    public static void Reset()
    {
        dictEventParser.Clear();
    }

    public static void AddParser<T>(GameObject parent, CMD_GAME main) where T:EventParser
    {
        T ep = NGUITools.AddChild<T>(parent);
        ep.name = main.ToString();
        dictEventParser.Add((int)main, ep);
    }

    public static void Send(string strRecv, object obj = null)
    {
        if(mInstance != null)
            mInstance.gameObject.SendMessage(strRecv, obj);
    }

    public static void Parse(CMD_GAME main, CMD_GAME sub, CMD_Net_Mes nm)
    {
        if (mInstance)
        {
            // Overwrites the ids in nm, then dispatches it locally as if it had been received;
            // does nothing while no instance exists.
            nm.dwMainID = (uint)main;
            nm.dwSubID = (uint)sub;
            mInstance.HandleNetMsg(nm);
        }
    }
}
