/*
 * Shows one recruiting clan as a card with a join button, and opens a clan tip when the card is
 * clicked. Start wires the button and greys it when the player already has a clan. OnButtonJoin
 * checks membership and a minimum level before sending the join request. OnClick converts the
 * recruit record into a clan info record for ClanTip, and CompareTo orders cards by iNew.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class ClanRecruitEntry : ClientEntry<CMD_G_FightTeamRecruit>
{
	public const string PATH = "DynamicPrefabs/UIUnit/ClanRecruitEntry";

	public static Vector2 Size = new Vector2(170, 380);

	public UILabel lbFlag;
	public UILabel lbName;
	public UILabel lbMember;
	public UILabel lbRank;
	public UILabel lbRecruitInfo;
	public UIImageButton btnJoin;
	
	private void Start()
	{
		GlobalMethod.RegistObjectMessage(btnJoin.gameObject, gameObject, "OnButtonJoin", UIButtonMessage.Trigger.OnClick);

		// Only the skin changes here and the collider stays on, so clicks still reach
		// OnButtonJoin, which then shows a message instead of joining.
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
			G_ValueRange g_Valuerange = new G_ValueRange();
			ScriptInfo.GetValueRange(909, ref g_Valuerange);

			// The required level is the maximum of value range 909, truncated to int. Example:
			// 10.0 requires grade 10, so a grade 9 player gets the toast.
			int needLevel = (int)g_Valuerange.fMaxVal;

			CMD_G_MasterData data = TownMain.GetMasterInfo();
			if (needLevel > data.iGrade)
			{
				Toast.Show("需要领主等级达到" + (int)g_Valuerange.fMaxVal);
			}
			else
			{
				CMD_G_FightTeamRecruit ftInfo = getData();

				// 填写数据
				CMD_G_FightTeam_ARG arg = new CMD_G_FightTeam_ARG
				{
					dwUserID = PlayerInfo.m_dwGameID,
					dwFTID = ftInfo.dwFTID,
					cFightTeamName = ftInfo.cFightTeamName
				};

				MasterMessage.Send("SendJoinClan", arg);
			}
		}
		else
		{
			Toast.Show("你已经在一个战队中了");
		}
	}
	
	private void OnClick()
	{
		BaseTip.Hide(null);

		CMD_G_FightTeamInfo ftInfo = new CMD_G_FightTeamInfo();
		CMD_G_FightTeamRecruit recruitInfo = getData();

		// 拷贝
		byte[] bufRecruitInfo = recruitInfo.Struct2Bytes<CMD_G_FightTeamRecruit>();
		byte[] bufFtInfo = new byte[Marshal.SizeOf(typeof(CMD_G_FightTeamInfo))];
		Array.Copy(bufRecruitInfo, bufFtInfo, bufFtInfo.Length);

		ftInfo = bufFtInfo.Bytes2Struct<CMD_G_FightTeamInfo>();

		// 显示战队属性
		ClanTip.Show(Unit.goTemp, ref ftInfo, true);
	}

	public override int CompareTo(object obj)
	{
		ClanRecruitEntry other = obj as ClanRecruitEntry;

		if (other)
		{
			// Sorting is ascending by iNew, so a negative result puts this card first. Comparing
			// with anything other than a ClanRecruitEntry throws.
			return getData().iNew - other.getData().iNew;
		}

		throw new ArgumentException("obj is NOT a ClanRecruitEntry");
	}
	
    public void Init(ClientData client, CMD_G_FightTeamRecruit data)
    {
		Init(client, (int)Entry.ClanRecruit, data.dwFTID);
		
		lbName.text = Converter.RealTrim(ref data.cFightTeamName);
		lbFlag.text = GlobalMethod.GetFirstChar(lbName.text);
		// The member cap shown is fixed at 6.
		lbMember.text = "人数：" + data.iCount + "/" + 6;
		lbRank.text = "排名：" + data.iTop;
		Debug.Log(data.iNew);
		// When iNew is 1, a fixed greeting replaces the clan's own recruit text.
		lbRecruitInfo.text = data.iNew == 1 ? "欢迎来到部落！" : Converter.RealTrim(ref data.cRecruit);

		// A nonzero iIcon disables the button's collider, greys it and relabels it.
		if (data.iIcon != 0)
		{
			// 关闭碰撞组件
			btnJoin.GetComponent<BoxCollider>().enabled = false;
			GlobalMethod.SetImageButtonSkin(btnJoin, "bt_hui", "bt_hui", "bt_hui");
			btnJoin.GetComponentInChildren<UILabel>().text = "已申请";
		}
	}
}
