/*
 * Holds the client-side state of a team dungeon room. There are three seats, indexed 0 to 2, each
 * with a user, a status and a fight time, kept in a CMD_G_TeamDuplicateRoomInfo struct. The
 * helpers look up, toggle, count and clear seats by user id. GetPositionOrder is the shared
 * lookup.
 */
using UnityEngine;


public class TeamDuplicateSceneData
{
	public CMD_G_TeamDuplicateScene mSceneInfo = new CMD_G_TeamDuplicateScene();
}
public class TeamRoomData
{
	public CMD_G_TeamDuplicateRoomInfo mRoomInfo;

	public bool IsInRoom()
	{
		if (mRoomInfo.dwRoomMasterID > 0)
			return true;
		return false;
	}

	/// <summary>
	/// Returns the seat index 0 to 2, or -1 after logging when the id is not seated. Callers such
	/// as SetReady, GetUserName and ClearUserData check for -1.
	/// </summary>
	public int GetPositionOrder(uint userID)
	{
		for (int i = 0; i < 3; ++i)
		{
			if (mRoomInfo.UserInfo[i].dwUserID == userID)
			{
				return i;
			}
		}
		Debug.LogError("ID = " + userID + "找不到");
		return -1;
	}

	public void SetReady(uint userID)
	{
		int order = GetPositionOrder(userID);
		if (order >= 0)
		{
			ENUM_TeamDuplicate type = (ENUM_TeamDuplicate)mRoomInfo.iStatus[order];
			// Toggles the state: a ready seat becomes free, and any other status becomes ready.
			type = type == ENUM_TeamDuplicate.TEAMDUPLICATE_STATUS_READY ? ENUM_TeamDuplicate.TEAMDUPLICATE_STATUS_FREE : ENUM_TeamDuplicate.TEAMDUPLICATE_STATUS_READY;
			mRoomInfo.iStatus[order] = (int)type;
		}
		else
		{
			Debug.LogError("玩家准备：找不到该玩家 ,id=" + userID);
		}
	}

	public string GetUserName(uint userID)
	{
		int order = GetPositionOrder(userID);
		if (order < 0) return string.Empty;
		return mRoomInfo.UserInfo[order].cUserName;
	}
	/// <summary>
	/// Skips the room master's seat and counts ready seats. True only when both non-master seats
	/// are ready, for example seats 1 and 2 ready with the master in seat 0.
	/// </summary>
	public bool mIsAllReady
	{
		get
		{
			int num = 0;
			for (int i = 0; i < 3; i++)
			{
				if (mRoomInfo.dwRoomMasterID == mRoomInfo.UserInfo[i].dwUserID)
					continue;
				if (mRoomInfo.iStatus[i] == (int)ENUM_TeamDuplicate.TEAMDUPLICATE_STATUS_READY)
					num++;
			}
			if (num >= 2)
			{
				return true;
			}
			return false;
		}
	}
	public bool mIsRoomOnwer
	{
		get
		{
			if (mRoomInfo.dwRoomMasterID == PlayerInfo.m_dwGameID)
			{
				return true;
			}
			return false;
		}
	}

	public int GetTeamUserNum()
	{
		int num = 0;
		for (int i = 0; i < 3; i++)
		{
			if (mRoomInfo.UserInfo[i].dwUserID > 0)
				num++;
		}
		return num;
	}

	public void ClearUserData(uint userID)
	{
		int order = GetPositionOrder(userID);
		if (order < 0) return;
		mRoomInfo.UserInfo[order] = new PVPUserInfo();
		mRoomInfo.iStatus[order] = (int)ENUM_TeamDuplicate.TEAMDUPLICATE_STATUS_FREE;
		mRoomInfo.iFightingTime[order] = 0;
	}
	/// <summary>
	/// An id of 0 is never treated as seated, even if a seat holds id 0.
	/// </summary>
	public bool UserInRoom(uint userID)
	{
		if (userID == 0)	//体力不足时允许自己不在房间
			return false;

		for (int i = 0; i < 3; i++)
		{
			if (mRoomInfo.UserInfo[i].dwUserID == userID)
				return true;
		}
		return false;
	}

}
