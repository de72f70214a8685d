/*
 * An invitation entry for a clan, registered as a CT_CLAN_INVITE client entry keyed by clan id. It
 * shows name, flag, members, rank, fighting power and the leader's name. Accept sends
 * SendServedClan and refuse sends SendRejectClan, both with the player id and clan id. Clicking
 * the entry opens ClanTip.
 */
using UnityEngine;

public class ClanInviteEntry : ClientEntry<CMD_G_FightTeamInfo> {
    public const string PATH = "DynamicPrefabs/UIUnit/ClanInviteEntry";

    public UILabel lbFlag;
    public UILabel lbName;
    public UILabel lbPower;
    public UILabel lbLeader;
    public UILabel lbRank;
    public UILabel lbMember;
    public UIImageButton btnAccept;
    public UIImageButton btnRefuse;

    void Start()
    {
        // Routes the accept and refuse button clicks to their handlers on this object.
        GlobalMethod.RegistObjectMessage(btnAccept.gameObject, gameObject, "OnButtonAccept", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnRefuse.gameObject, gameObject, "OnButtonRefuse", UIButtonMessage.Trigger.OnClick, true);
    }

    void Update()
    {

    }

    void OnButtonAccept()
    {
        var data = getData();
        CMD_G_FightTeam_Served arg = new CMD_G_FightTeam_Served();
        arg.dwUserID = PlayerInfo.m_dwGameID;
        arg.dwFTID = data.dwFTID;

        MasterMessage.Send("SendServedClan", arg);
    }

    void OnButtonRefuse()
    {
        var data = getData();
        CMD_G_FightTeam_Reject arg = new CMD_G_FightTeam_Reject();
        arg.dwUserID = PlayerInfo.m_dwGameID;
        arg.dwFTID = data.dwFTID;

        MasterMessage.Send("SendRejectClan", arg);
    }

    void OnClick()
    {
        BaseTip.Hide();

        var data = getData();
        ClanTip.Show(Unit.goTemp, ref data);
    }

    public void Init(ClientData client, CMD_G_FightTeamInfo data)
    {
        Init(client, (int)ClientType.CT_CLAN_INVITE, data.dwFTID);

        var info = FightTeamStructs.GetFightTeamUpgrade(data.iGrade);

        this.lbName.text = data.cFightTeamName;
        this.lbFlag.text = GlobalMethod.GetFirstChar(this.lbName.text);
        this.lbMember.text = string.Concat("[692A00]人数：[-][0E7300]", data.iCount, "/", info.iPeopleNum, "[-]");
        this.lbRank.text = "[692A00]排名：[-][0E7300]" + data.iTop + "[-]";
        this.lbPower.text = "[692A00]战斗力：[-][0E7300]" + data.iFightingPower + "[-]";
        // The leader's name is taken from the first entry in cMember.
        this.lbLeader.text = "[692A00]队长：[-][0E7300]" + data.cMember[0].cName + "[-]";
    }
}
