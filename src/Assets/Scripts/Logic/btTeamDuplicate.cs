/*
 * Entry button for the team duplicate: a click opens the lobby window. On its second Update it
 * reopens the room window (mReopen 1) or the lobby (mReopen 2) and resets mReopen. It then shows
 * the pending invite box (mInviteState 1) or sends a join for the invited room (state 3).
 */
using UnityEngine;

public class btTeamDuplicate : MonoBehaviour
{
	int flag;

	void Start()
	{
		TeamDuplicateMessage.mIsBattle = false;
		flag = 0;
	}

	// Update is called once per frame
	void Update()
	{
		// flag stops counting at 3, so the checks below run only on the second frame.
		if (flag > 2) return;
		flag++;
		if (flag != 2) return;

		if (TeamDuplicateMessage.mReopen == 1)
		{
			MasterWnd.Create("TeamDuplicate/WndTeamRoom", null, null);
			TeamDuplicateMessage.mReopen = 0;
		}
		else if (TeamDuplicateMessage.mReopen == 2)
		{
			MasterWnd.Create("TeamDuplicate/WndTeamDuplicate", null, null);
			TeamDuplicateMessage.mReopen = 0;
		}
		// 邀请
		if (TeamDuplicateMessage.mInviteState == 1)
		{
			TeamDuplicateMessage.MessageBoxInvite();
		}
		else if (TeamDuplicateMessage.mInviteState == 3)
		{
			TeamRoomList.SendAddRoomMessage(TeamDuplicateMessage.mInvitePlayer.iRoomID);
			TeamDuplicateMessage.mInviteState = 0;
		}
	}
	void OnClick()
	{
		MasterWnd.Create("TeamDuplicate/WndTeamDuplicate", null, null);
	}
}
