/*
 * Window for placing a support bet on a cross-server clan team. Init shows the team name and its
 * first-character flag, hides every bet slot, then enables one slot for each bet found for the
 * current round. The chosen bet is kept in the static SelectResSlot.selectID, which is reset to 1
 * on Start and on OnDestroy. ButtonSupport checks that the support activity is open, that a bet is
 * selected and that no rewards are pending, and only then sends the bet.
 */
using UnityEngine;

public class WndSCPVPSupport : BaseWnd
{
    public GameObject buttonExit;
    public UILabel labelClanName;
    public UILabel labelClanFlag;
    
    public GameObject buttonSupport;

    public SelectResSlot[] selectRes;

    private CMD_G_CSPopTopInfo popTopInfo;


    public static WndSCPVPSupport mInstance = null;

	int selectID { get { return SelectResSlot.selectID; } }

    /// <summary>
    /// A field initializer runs when the component is created, so the round is fixed at that moment
    /// and does not follow later state changes.
    /// </summary>
    int iRound = (int)ServerClanPvPData.myData.GetState() + 1;

	void Start ()
	{
        mInstance = this;

        GlobalMethod.RegistObjectMessage(buttonExit, gameObject, "ButtonExit");
        GlobalMethod.RegistObjectMessage(buttonSupport, gameObject, "ButtonSupport");
        SelectResSlot.selectID = 1;
	}

	void Update ()
	{
	}

    void OnDestroy()
    {
        mInstance = null;
        SelectResSlot.selectID = 1;
    }

    public void Init(CMD_G_CSPopTopInfo info)
    {
        popTopInfo = info;
        labelClanName.text = info.FightTeamName + ServerClanPvPData.GetServerName(info.iGameServerID);
        labelClanFlag.text = GlobalMethod.GetFirstChar(info.FightTeamName);

		for(int i = 0; i < selectRes.Length; ++i)
		{
			selectRes[i].gameObject.SetActive(false);
		}

        int[] idList = new int[100];
        // num is the count of IDs written into idList. A bet whose lookup returns 0 or less leaves
        // its slot hidden.
        int num = SCPvPStruct.GetCSFightBetList(iRound, ref idList);
        Debug.LogError("投注列表数：" + num);
        for(int i = 0; i < num; ++i)
        {
            G_CSFightBet bet = new G_CSFightBet();
            if(SCPvPStruct.GetCSFightBet(iRound, idList[i], ref bet) > 0)
            {
                selectRes[i].gameObject.SetActive(true);
                selectRes[i].Init(bet);
            }
        }
    }

    void ButtonSupport(GameObject go)
    {
        if(!ServerClanPvPData.ActivitySupportOpen())
        {
            Toast.Show("支持活动未开启", null, "DynamicPrefabs/UIToast/Toast");
            Destroy(gameObject);
            return;
        }

        if(selectID < 0)
        {
            Toast.Show("请选择一种投注方式!", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        // Pending rewards stop the bet. The confirm box leads to ButtonReward, which only requests
        // the rewards, so the player must press support again afterwards.
        if (ServerClanPvPData.myData.rewardList.Count > 0)
        {
            MessageBox.Show(MessageBox.MB.F_CONFIRM, "存在奖励未领取，是否现在领取？", gameObject,
                "ButtonReward");
            return;
        }

        ServerClanPvPMessage.SendSupport(popTopInfo.dwFTID, popTopInfo.iGameServerID, selectID);
    }
    void ButtonReward()
    {
        ServerClanPvPMessage.SendRewardGet();
    }

    void ButtonExit(GameObject go)
    {
        Destroy(gameObject);
    }

    public static void Create(GameObject parent, CMD_G_CSPopTopInfo info)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ServerClanPvP/WndSCPvPSupport", null,                
        delegate(GameObject go)
        {
            go.GetComponent<WndSCPVPSupport>().Init(info);
            go.transform.localPosition = new Vector3(0, 0, 30);
        }
        );
    }
}
