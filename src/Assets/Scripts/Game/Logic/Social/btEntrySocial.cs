/*
 * Opens the social window on the request tab when friend requests are waiting, otherwise on
 * friends. GetClanData asks for clan members and returns false when ClanData.MyData lacks them.
 */
using UnityEngine;

public class btEntrySocial : MonoBehaviour
{

	void Start()
	{

	}

	void Update()
	{

	}

	void OnClick()
	{
		if (SocialData.mFriendsRequest.Count > 0)
		{
			WndSocial.Create(SocialType.FriendRequest);
		}
		else
		{
			WndSocial.Create(SocialType.Friend);
		}
	}

	static public bool GetClanData()
	{
		if (ClanData.MyData != null && !ClanData.MyData.hasData(ClanData.MEMBER))
		{
			ClanEventSender.Sender.SendClanListMember();
			return false;
		}
		return true;
	}
}
