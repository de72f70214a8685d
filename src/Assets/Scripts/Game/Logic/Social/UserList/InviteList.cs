/*
 * Fills a user-list row for the two fight-invite social types by handing the base class the
 * handler name and button label stored for that type. Its one handler sends a team-duplicate
 * invite for the row's user unless that user is already in the current room.
 */
using UnityEngine;
using System.Collections.Generic;

public class InviteList : UserList
{
	public XMap<int, List<string>> mFuncNames = new XMap<int, List<string>>
	{
		{ (int)SocialType.InviteFriendFighting, new List<string>{ "ButtonInviteFighting" }},
		{ (int)SocialType.InviteTeamFighting, new List<string>{ "ButtonInviteFighting" }}
	};

	public XMap<int, List<string>> mButtonNames = new XMap<int, List<string>>
	{
	    { (int)SocialType.InviteFriendFighting, new List<string>{ "邀请"}},
		{ (int)SocialType.InviteTeamFighting, new List<string>{ "邀请"}}
	};

	void Start()
	{

	}

	void Update()
	{

	}

	public override void Create(SocialType type, CMD_G_FriendData friendData, bool bLine = true, List<string> funcNameList = null, List<string> buttonNameList = null)
	{
		// The funcNameList and buttonNameList arguments are ignored and replaced by the lists
		// stored for this type.
		base.Create(type, friendData, bLine, mFuncNames[(int)type], mButtonNames[(int)type]);
	}


	void ButtonInviteFighting()
	{
		if (TeamDuplicateData.mTeamRoomData.UserInRoom(mUserData.dwF_UID))
		{
			Toast.Show("玩家" + ChatMessage.GetUserName(mUserData.dwF_UID) + "已在您的房间里!");
			return;
		}
		// Room, scene and difficulty come from static fields on WndInvite, so they must be set
		// before the button is clicked.
		var recvData = new CMD_G_TeamDuplicateInvitePlayer
		{
			dwUserID = PlayerInfo.m_dwGameID,
			dwFirendID = mUserData.dwF_UID,
			iRoomID = WndInvite.mRoomID,
			iSceneID = WndInvite.mSceneID,
			iDifficulty = WndInvite.mDifficulty,
			iType = (int)mType
		};

		byte[] sendData = Converter.Struct2Bytes(recvData);
		HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_INVITEPLAYER);
	}
}
