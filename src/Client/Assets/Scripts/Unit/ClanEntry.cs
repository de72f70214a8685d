/*
 * A clan entry in a join list, registered as a CT_CLAN client entry keyed by the clan id. It shows
 * the name, its first character as a flag, members against capacity, and rank. The join button is
 * greyed when the player already has a clan. It is also disabled and relabelled when the record's
 * iIcon is non-zero. Joining requires a minimum lord grade and sends SendJoinClan, and a click
 * opens ClanTip.
 */
using UnityEngine;

public class ClanEntry : ClientEntry<CMD_G_FightTeamInfo>
{
    public const string PATH = "DynamicPrefabs/UIUnit/ClanEntry";
    public static Vector2 Size = new Vector2(170, 190);

    public UILabel lbFlag;
    public UILabel lbName;
    public UILabel lbMember;
    public UILabel lbRank;
    public UIImageButton btnJoin;

    private void Start()
    {
        // Routes clicks on btnJoin to OnButtonJoin on this object.
        GlobalMethod.RegistObjectMessage(btnJoin.gameObject, gameObject, "OnButtonJoin", UIButtonMessage.Trigger.OnClick, true);

        if (ClanData.MyData != null)
        {
            GlobalMethod.SetImageButtonSkin(btnJoin, "bt_hui", "bt_hui", "bt_hui");
        }
    }

    private void Update()
    {

    }

    private void OnButtonJoin()
    {
        if (ClanData.MyData == null)
        {
            G_ValueRange sValueRange = new G_ValueRange();
            // The required grade is the truncated fMaxVal of value range 909. For example, 20.0
            // against grade 15 shows a toast and returns.
            ScriptInfo.GetValueRange(909, ref sValueRange);
            int needLe = (int)sValueRange.fMaxVal;

            CMD_G_MasterData sMasterInfo = TownMain.GetMasterInfo();
            if (needLe > sMasterInfo.iGrade)
            {
                Toast.Show("需要领主等级达到" + (int)sValueRange.fMaxVal);
                return;
            }

            var data = getData();
            CMD_G_FightTeam_ARG arg = new CMD_G_FightTeam_ARG();
            arg.dwUserID = PlayerInfo.m_dwGameID;
            arg.dwFTID = data.dwFTID;
            arg.cFightTeamName = data.cFightTeamName;

            MasterMessage.Send("SendJoinClan", arg);
        }
        else
        {
            Toast.Show("你已经在一个战队中了");
        }
    }

    void OnClick()
    {
        BaseTip.Hide();

        var data = getData();
        ClanTip.Show(Unit.goTemp, ref data);
    }

    /// <summary>
    /// Full when the member count reaches the iPeopleNum of the upgrade record for the clan's
    /// grade; for example, 30 members out of 30 gives true.
    /// </summary>
    public bool isFull()
    {
        var data = getData();
        var mData = FightTeamStructs.GetFightTeamUpgrade(data.iGrade);

        return data.iCount >= mData.iPeopleNum;
    }

    public void Init(ClientData client, CMD_G_FightTeamInfo data)
    {
        Init(client, (int)ClientType.CT_CLAN, data.dwFTID);
        var info = FightTeamStructs.GetFightTeamUpgrade(data.iGrade);

        this.lbName.text = Converter.RealTrim(ref data.cFightTeamName);
        this.lbFlag.text = GlobalMethod.GetFirstChar(this.lbName.text);
        // The [RRGGBB]…[-] segments are NGUI color markup around the label and the value.
        this.lbMember.text = string.Concat("[692A00]人数：[-][0E7300]", data.iCount, "/", info.iPeopleNum, "[-]");
        this.lbRank.text = "[692A00]排名：[-][0E7300]" + data.iTop + "[-]";

        // A non-zero iIcon disables the button's collider and labels it as already applied.
        if (data.iIcon != 0){
            btnJoin.GetComponent <BoxCollider> ().enabled = false;
            GlobalMethod.SetImageButtonSkin(this.btnJoin, "bt_hui", "bt_hui", "bt_hui");
            this.btnJoin.GetComponentInChildren<UILabel>().text = "已申请";
        }
    }
}
