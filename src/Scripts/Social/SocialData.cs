/*
 * Keeps the local player's social lists as static maps keyed by the other player's UID, with boxed
 * CMD_G_FriendData values. It also sends friend, blacklist and online-status requests to the
 * server, and formats how long ago a player left. The clan list is built again from clan data on
 * each read instead of being stored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SocialData : MonoBehaviour
{
    /// <summary>
    /// Other code casts the values back to CMD_G_FriendData, so only that struct should be stored
    /// here.
    /// </summary>
    public static XMap<uint, object> mFriends = new XMap<uint, object>();
    public static XMap<uint, object> mFriendsRequest = new XMap<uint, object>();
    public static XMap<uint, object> mBlacklist = new XMap<uint, object>();
    public static XMap<uint, object> mFriendsPush = new XMap<uint, object>();
	/// <summary>
	/// Returns a new map on each read. It is empty when there is no clan data, and it leaves out
	/// the local player. Clan members are copied into friend records so that friend screens can
	/// show them.
	/// </summary>
	public static XMap<uint, object> mClan
	{
		get
		{
			XMap<uint, object> clanData = new XMap<uint, object>();
			if (ClanData.MyData == null)
				return clanData;
			XMap<long,ValueType> members = ClanData.MyData.GetDict(ClanData.MEMBER);
			foreach (CMD_G_FightTeamMember m in members.Values)
			{
				if (m.dwUserID == PlayerInfo.m_dwGameID)
					continue;
				CMD_G_FriendData friend = new CMD_G_FriendData();
				friend.dwUserID = PlayerInfo.m_dwGameID;
				friend.dwF_UID = m.dwUserID;
				friend.cF_NickName = m.cNickName;
				friend.iF_FightingPower = m.iFightingPower;
				friend.iF_Grade = m.iGrade;
				friend.iF_Occupation = m.iOccupation;
				// Stored as 1 when ClientData.GetStatus(1, iStatus) is true and 0 otherwise.
				friend.iF_Status = ClientData.GetStatus(1, m.iStatus)  ?1:0;
				friend.iLastExitTime = m.iLastExitTime;
				clanData.Add(friend.dwF_UID, friend);
			}
			return clanData;
		}
	}

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Clears the four stored lists. mClan has no storage of its own, so it needs no clearing.
    /// </summary>
    public static void Destroy()
    {
        mFriends.Clear();
        mFriendsRequest.Clear();
        mBlacklist.Clear();
        mFriendsPush.Clear();
    }

    public static void SendUpdateStatus()
    {
        // Sent only when there is at least one friend. The message carries a zero target UID and
        // an empty nickname.
        if (mFriends.Count > 0)
        {
            CMD_G_Friend_ARG friend = new CMD_G_Friend_ARG();
            friend.dwUserID = PlayerInfo.m_dwGameID;
            friend.dwF_UID = 0;
            friend.cF_NickName = string.Empty;
			byte[] str = Converter.Struct2Bytes<CMD_G_Friend_ARG>(friend);
            HandleGameNetMessage.SendNetData(str, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_LINE);
        }
    }

    public static bool IsFriend(uint userID)
    {
        if (mFriends.ContainsKey(userID))
            return true;
        return false;
    }
    /// <summary>
    /// Checks each friend's nickname in turn, so its cost grows with the size of the list.
    /// </summary>
    public static bool IsFriend(string name)
    {
        foreach (KeyValuePair<uint, object> kvp in mFriends)
        {
            CMD_G_FriendData fdata = (CMD_G_FriendData)kvp.Value;
            if (fdata.cF_NickName == name)
            {
                return true;
            }
        }
        return false;
    }
	public static bool IsBackList(string name)
	{
		foreach (KeyValuePair<uint, object> kvp in mBlacklist)
		{
			CMD_G_FriendData fdata = (CMD_G_FriendData)kvp.Value;
			if (fdata.cF_NickName == name)
				return true;
		}
		return false;
	}
	
    public static void SendAddFriend(uint userID, string userName)
    {
        // A request is refused if the player already matches a friend by nickname or by UID.
        if (IsFriend(userName)||IsFriend(userID))
        {
            Toast.Show(userName + "已经是您的好友", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        CMD_G_MasterData mdata = TownMain.GetMasterInfo();
        // Blocks adding yourself, checked by nickname only.
        if (mdata.cNickName == userName)
        {
            Toast.Show("不能添加自己为好友", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        CMD_G_Friend_ARG friend = new CMD_G_Friend_ARG();
        friend.dwUserID = PlayerInfo.m_dwGameID;
        friend.dwF_UID = userID;
        friend.cF_NickName = userName;
		byte[] str = Converter.Struct2Bytes<CMD_G_Friend_ARG>(friend);
        HandleGameNetMessage.SendNetData(str, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST);
    }
	public static void SendAddBackList(uint userID, string userName)
	{
		// Checks only by nickname. UID is not checked, unlike SendAddFriend.
		if (IsBackList(userName))
		{
			Toast.Show(userName + "已经在您的黑名单中", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}
		CMD_G_MasterData mdata = TownMain.GetMasterInfo();
		if (mdata.cNickName == userName)
		{
			Toast.Show("不能添加自己为黑名单", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}
		CMD_G_Friend_ARG friend = new CMD_G_Friend_ARG();
		friend.dwUserID = PlayerInfo.m_dwGameID;
		friend.dwF_UID = userID;
		friend.cF_NickName = userName;
		byte[] str = Converter.Struct2Bytes<CMD_G_Friend_ARG>(friend);
		HandleGameNetMessage.SendNetData(str, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK);
	}
    /// <summary>
    /// leaveTime is in the same seconds unit that GlobalMethod.CalcTotalSeconds returns. interval
    /// is whole hours elapsed, rounded down.
    /// </summary>
    public static string GetUserLeaveTimeInfo(long leaveTime)
    {
        string result = string.Empty;
        long currentTime = GlobalMethod.CalcTotalSeconds(DateTime.Now);
        long interval = (currentTime - leaveTime) / (60 * 60);

        // Below 23 hours, the count is rounded up by one: 5h10m gives interval 5 and shows 6
        // hours. At 23 hours or more it shows (interval + 1) / 24 days: 30 hours gives 31 / 24 = 1
        // day.
        if (interval < 23)
        {
            result = (interval + 1) + "小时";
        }
        else
        {
            result = (interval + 1) / (24 * 1) + "天";
        }
        return result;
    }

}
