/*
 * Tip that shows one fight team's details and offers a request to join it. Show loads the prefab
 * with a Param holding the team info and a flag, and Ready passes them to Init and then opens the
 * window. Init fills the labels and keeps the team ID and name for the request. When clan.iIcon is
 * nonzero, Init disables the request button, greys it and relabels it. Start greys the button when
 * the player already has a team, and OnButtonRequest checks that again, together with the master
 * grade, before sending the join message.
 */
using System;
using UnityEngine;

/** 战队提示类
 *	for All Sorts
 */
public class ClanTip : BaseTip
{
	public UILabel lbFlag;
	public UILabel lbClanKey;
	public UILabel lbClanValue;
	public UILabel lbClanName;
	public UILabel lbLevel;
	public UISprite spLeader;
	public UILabel lbMember;
	public UILabel lbMemberList;
	public UILabel lbLeaderName;
	public UILabel lbAnnounce;
	public UIImageButton btnRequest;

	public UIButton btnExit;

    private uint dwFTID;
    private string cFTName;

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnRequest.gameObject, this.gameObject, "OnButtonRequest",
			UIButtonMessage.Trigger.OnClick);
		if (ClanData.MyData != null)
		{
			GlobalMethod.SetImageButtonSkin(btnRequest, "bt_hui", "bt_hui", "bt_hui");
		}

		GlobalMethod.RegistObjectMessage(btnExit.gameObject, this.gameObject, "OnClose",
            UIButtonMessage.Trigger.OnClick);
	}

	void Update()
	{
	}
	
	void OnButtonRequest()
	{
		if (ClanData.MyData == null)
		{
			G_ValueRange vr;
			vr = new G_ValueRange();
			// The required grade is the fMaxVal of value range 909; below it, a toast shows that
			// grade and nothing is sent.
			ScriptInfo.GetValueRange(909, ref vr);
			int iNeedGrade = (int)vr.fMaxVal;
        
			CMD_G_MasterData info = TownMain.GetMasterInfo();
			if (iNeedGrade > info.iGrade)
			{
				Toast.Show("需要领主等级达到" + (int)vr.fMaxVal, null, "DynamicPrefabs/UIToast/Toast");
				return;
			}
	
	        CMD_G_FightTeam_ARG fightTeam = new CMD_G_FightTeam_ARG{
				dwUserID = PlayerInfo.m_dwGameID,
				dwFTID = dwFTID,
				cFightTeamName = cFTName};
	        MasterMessage.Send("SendJoinClan", fightTeam);
	        OnClose();
		}
		else
		{
			Toast.Show("你已经在一个战队中了", null, "DynamicPrefabs/UIToast/Toast");
		}
    }

	public void Init(ref CMD_G_FightTeamInfo clan, bool flag = true)
    {
        dwFTID = clan.dwFTID;
	    cFTName = clan.cFightTeamName;
	    
        lbClanName.text = clan.cFightTeamName;
        lbFlag.text = GlobalMethod.GetFirstChar(lbClanName.text);

        lbClanValue.text = clan.iFightingPower + "\n"
                            + clan.iTop + "\n"
                            + clan.iResCount;
        lbLevel.text = "[692A00]等级: [-][0E7300]" + clan.iGrade + "[-]";

		lbMemberList.text = string.Empty;
		// Member 0 is taken as the leader; empty names are skipped, and the trailing newline is
		// trimmed after the loop.
		for(int i = 0; i<clan.iCount; ++i)//约定第一个，一定是战队长
		{
			string name = clan.cMember[i].cName;
			if (!string.IsNullOrEmpty(name))
			{
				if(i == 0 ) lbLeaderName.text = name;
				lbMemberList.text += name + "\n";
			}
		}
		G_FightTeamUpgrade ftu = FightTeamStructs.GetFightTeamUpgrade(clan.iGrade);
		lbMemberList.text = lbMemberList.text.TrimEnd(new char[]{'\n'});
        // Shows the member count against iPeopleNum from the upgrade entry for the team's grade,
        // for example 8/20.
        lbMember.text = "战队成员: " + clan.iCount + "/" + ftu.iPeopleNum;

        lbAnnounce.text = clan.cDescription;

		AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + clan.iOccupation, spLeader);

		if (clan.iIcon != 0)
		{
			btnRequest.GetComponent<BoxCollider>().enabled = false;
			GlobalMethod.SetImageButtonSkin(
			    btnRequest, "bt_hui", "bt_hui", "bt_hui");
			btnRequest.GetComponentInChildren<UILabel>().text = "已申请";
		}

		// flag only sets the request button's visibility; the disabling above still applies when
		// the button is shown.
		btnRequest.gameObject.SetActive(flag);
    }
    // Static
    void Ready(object param)
    {
        CMD_G_FightTeamInfo clan = ((Param)param).clan;
        Init(ref clan, ((Param)param).flag);
        OnOpen();
    }
    public static void Show(GameObject parent, ref CMD_G_FightTeamInfo clan, bool flag = true)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIToolTip/ClanTip"
		    , new Param(){ clan = clan, flag = flag}, null);
    }
    struct Param
    {
        public CMD_G_FightTeamInfo clan;
        public bool flag;
    }
}
