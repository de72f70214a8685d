/*
 * Lists this server's participating clans during the seat contest, placing the names alternately
 * in two labels. The static bOpen flag blocks a second window until OnDestroy clears it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 本服参战战队列表（席位争夺战的时候查看）
/// </summary>
public class WndSCClanInfo : BaseWnd
{
	public GameObject buttonOK;
    public UILabel labelLeft;
    public UILabel labelRight;

    public static bool bOpen = false;

	void Start ()
	{
        GlobalMethod.RegistObjectMessage(buttonOK, gameObject, "ButtonOK");
	}

	void Update ()
	{
	}

    void OnDestroy()
    {
        bOpen = false;
    }

    public void Init(List<CMD_G_CSSeatFightReady> clanList)
    {
        if(clanList == null)
        {
            Toast.Show("list is null", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }


        int i = 0;
        foreach(var clan in clanList)
        {
            string str = clan.FightTeamName + ServerClanPvPData.GetServerName(clan.iGameServerID) + "\n";

            // Even entries go to the left label and odd entries to the right. With five clans, the
            // left gets entries 0, 2 and 4 and the right gets 1 and 3.
            if(i % 2 == 0)
                labelLeft.text += str;
            else
                labelRight.text += str;

            ++i;
        }
    }

	void ButtonOK(GameObject go)
    {
        Destroy(gameObject);
    }

    public static void Create(GameObject parent, List<CMD_G_CSSeatFightReady> clanList)
    {
        if (parent == null)
            parent = GameObject.Find("PanelUI 2 MessageBox");

        if (parent == null || bOpen)
            return;

        // bOpen is set before the asynchronous load ends, so repeated clicks made while the window
        // is loading are ignored as well.
        bOpen = true;

        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ServerClanPvP/WndSCPvPClanInfo", null,
        delegate(GameObject go)
        {
            go.GetComponent<WndSCClanInfo>().Init(clanList);
        });
    }
}
