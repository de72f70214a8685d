/*
 * Routes friend-system network messages to handlers that keep the shared SocialData maps (friends,
 * requests, blacklist, recommendations) up to date and refresh the open social panels. Start
 * stores this GameObject in the static mGo and calls RegisterMsg. RegisterMsg uses Regist to pair
 * each main/sub command with a handler in MesParser, and HandleNetMsg later looks up the incoming
 * pair and calls the matching handler. Most handlers decode the payload with Converter, update one
 * or more SocialData maps keyed by the friend UID, and record nicknames with ChatMessage. They
 * then call SocialWnd.UpdateDisplayEx with a panel name, so only panels with that name redraw.
 */
using UnityEngine;

public class SocialMessage : GameMsgHandler 
{

    public static GameObject mGo = null;

    // Use this for initialization
    void Start()
    {
        mGo = gameObject;
        // Registration happens in Start, so this component dispatches no friend messages before it
        // has started.
        RegisterMsg();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Every handler stored in MesParser must have this signature, because HandleNetMsg casts the
    /// stored object back to this type before calling it.
    /// </summary>
    delegate void ReceiveMsg(CMD_Net_Mes nm);

    /// <summary>
    /// Dispatch table keyed by the main command in the high 32 bits and the sub command in the low
    /// 32 bits; the values are ReceiveMsg delegates stored as object.
    /// </summary>
    XMap<long, object> MesParser = new XMap<long, object>();

    void RegisterMsg()
    {
        // Unregisters and drops whatever the table already holds, so running RegisterMsg again
        // starts from an empty table instead of adding the same keys a second time.
        ClearMessage();
        // The three initial-list commands share one handler, which chooses the target map from the
        // sub command.
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_FRIEND_INFO, EnterFriendInfo);
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_FRIEND_REQ, EnterFriendInfo);
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_FRIEND_BLACKNAME, EnterFriendInfo);

        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_LIMIT, FriendLimit);		//自己好友数量达到上限					
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_NO_FOUND, FriendNotFound);		// 查找不到不到此玩家					
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST, FriendRequest);			// 好友请求					
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_ACCEPT, FriendAccept);			// 接受好友请求					
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REJECT, FriendReject);			// 拒绝好友请求					
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_DELETE, FriendDelete);			//删除好友					
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK_LIMIT, BlackLimit);		//黑名单达到上限					
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK, BlackRequestSuc);		//添加到黑名单					
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK_DELETE, BlackDelete);		//黑名单删除					

        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_PUSH, FriendPush);				//推荐好友列表					
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_LINE, FriendOnLine);			//好友状态					

        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST_S, FriendRequestSuc);	//加为好友请求回应					
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_ACCEPT_S, FriendAcceptSuc);//接受对方好友请求回复					
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REJECT_S, FriendRejectSuc);//拒绝对方好友请求回复					
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_DELETE_S, FriendDeletePush);//删除好友返回				
    }

    void Regist(CMD_GAME main, CMD_GAME sub, ReceiveMsg parser)
    {
        RegisterNetEvent(main, sub);
        // Packs both commands into one key: for main 5 and sub 3 the key is (5 << 32) + 3 =
        // 21474836483. HandleNetMsg builds its lookup key the same way.
        MesParser.Add(((long)main << 32) + (int)sub, parser);
    }

    void ClearMessage()
    {
        foreach (var item in MesParser)
        {
            // Reverses the packing in Regist: shifting right by 32 gives the main command and
            // masking the low 32 bits gives the sub command, so 21474836483 yields 5 and 3.
            long id = item.Key >> 32;
            long sub = item.Key & 0xFFFFFFFF;
            UnregisterNetEvent((CMD_GAME)id, (CMD_GAME)sub);
        }
        MesParser.Clear();
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Same key layout as Regist; main/sub pairs that were never registered are ignored without
        // any message.
        long mask = ((long)netData.dwMainID << 32) + netData.dwSubID;
        if (MesParser.ContainsKey(mask))
        {
            ((ReceiveMsg)MesParser[mask])(netData);
        }
    }

    /// <summary>
    /// Merges a packet of friend records into the given map by UID: existing entries are
    /// overwritten, new ones are added, and entries absent from the packet are kept. Each nickname
    /// and UID is also passed to ChatMessage.
    /// </summary>
    void FriendInfo(ref XMap<uint, object> data, CMD_Net_Mes nm)
    {
        CMD_G_FriendData[] friends = Converter.Bytes2Structs<CMD_G_FriendData>(nm.byteData, 0);
        foreach (CMD_G_FriendData item in friends)
        {
            if (data.ContainsKey(item.dwF_UID))
                data[item.dwF_UID] = item;
            else
                data.Add(item.dwF_UID, item);

            //收集玩家信息
            ChatMessage.CollectUserInfo(item.cF_NickName, item.dwF_UID);
        }
    }

    void EnterFriendInfo(CMD_Net_Mes nm)
    {
        // Chooses which SocialData map the initial list fills: friends, pending requests or
        // blacklist. Any other sub command does nothing.
        switch ((CMD_GAME)nm.dwSubID)
        {
            case CMD_GAME.SUB_G_FRIEND_INFO:
                FriendInfo(ref SocialData.mFriends, nm);
                break;
            case CMD_GAME.SUB_G_FRIEND_REQ:
                FriendInfo(ref SocialData.mFriendsRequest, nm);
                break;
            case CMD_GAME.SUB_G_FRIEND_BLACKNAME:
                FriendInfo(ref SocialData.mBlacklist, nm);
                break;
        }
    }
    void FriendLimit(CMD_Net_Mes nm) { }
    void FriendNotFound(CMD_Net_Mes nm)
    {
        CMD_G_Friend_ARG user = Converter.Bytes2Struct<CMD_G_Friend_ARG>(nm.byteData);

        // After the toast, the unknown UID is dropped from the recommendation list and only the
        // panel named WndFriendPush redraws.
        Toast.Show("用户不存在", null, "DynamicPrefabs/UIToast/Toast");
        //主界面删除
        SocialData.mFriendsPush.Remove(user.dwF_UID);
        SocialWnd.UpdateDisplayEx("WndFriendPush");
    }
    void FriendRequest(CMD_Net_Mes nm)
    {
        CMD_G_FriendData user = Converter.Bytes2Struct<CMD_G_FriendData>(nm.byteData);
        // Inserts or replaces the incoming request by UID, then redraws the social panel on its
        // request tab and refreshes the main layout.
        if (SocialData.mFriendsRequest.ContainsKey(user.dwF_UID))
            SocialData.mFriendsRequest[user.dwF_UID] = user;
        else
            SocialData.mFriendsRequest.Add(user.dwF_UID, user);

        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.FriendRequest);
        ChatMessage.CollectUserInfo(user.cF_NickName, user.dwF_UID);
        MainUI.UpdateLayout();
    }
    void FriendAccept(CMD_Net_Mes nm)
    {
        CMD_G_FriendData user = Converter.Bytes2Struct<CMD_G_FriendData>(nm.byteData);
        if (SocialData.mFriends.ContainsKey(user.dwF_UID))
            SocialData.mFriends[user.dwF_UID] = user;
        else
            SocialData.mFriends.Add(user.dwF_UID, user);

        // An accepted user is removed from pending requests so they appear under friends only.
        if (SocialData.mFriendsRequest.ContainsKey(user.dwF_UID))
            SocialData.mFriendsRequest.Remove(user.dwF_UID);

        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.Friend);
        ChatMessage.CollectUserInfo(user.cF_NickName, user.dwF_UID);
    }
    void FriendReject(CMD_Net_Mes nm)
    {
        CMD_G_FriendData user = Converter.Bytes2Struct<CMD_G_FriendData>(nm.byteData);

        ChatMessage.CollectUserInfo(user.cF_NickName, user.dwF_UID);
    }
    void FriendDelete(CMD_Net_Mes nm)
    {
        CMD_G_Friend_ARG user = Converter.Bytes2Struct<CMD_G_Friend_ARG>(nm.byteData);

        // Removes the UID from both friends and pending requests; a UID found in neither still
        // triggers the redraw.
        if (SocialData.mFriends.ContainsKey(user.dwF_UID))
            SocialData.mFriends.Remove(user.dwF_UID);
        if (SocialData.mFriendsRequest.ContainsKey(user.dwF_UID))
            SocialData.mFriendsRequest.Remove(user.dwF_UID);

        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.Friend);
    }
    void FriendDeletePush(CMD_Net_Mes nm)
    {
        // The incoming delete event and the reply to the player's own delete request follow the
        // same path.
        FriendDelete(nm);
    }
    void BlackLimit(CMD_Net_Mes nm)
    {
        Toast.Show("黑名单已满", null, "DynamicPrefabs/UIToast/Toast");
    }
    void BlackRequestSuc(CMD_Net_Mes nm)
    {
        CMD_G_FriendData user = Converter.Bytes2Struct<CMD_G_FriendData>(nm.byteData);

        if (SocialData.mBlacklist.ContainsKey(user.dwF_UID))
            SocialData.mBlacklist[user.dwF_UID] = user;
        else
            SocialData.mBlacklist.Add(user.dwF_UID, user);

        // Blacklisting also removes the user from friends and pending requests, so the UID ends up
        // only in the blacklist.
        SocialData.mFriends.Remove(user.dwF_UID);
        SocialData.mFriendsRequest.Remove(user.dwF_UID);

        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.BlackList);
    }
    void BlackDelete(CMD_Net_Mes nm)
    {
        CMD_G_Friend_ARG user = Converter.Bytes2Struct<CMD_G_Friend_ARG>(nm.byteData);

        if (SocialData.mBlacklist.ContainsKey(user.dwF_UID))
            SocialData.mBlacklist.Remove(user.dwF_UID);

        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.BlackList);
    }
    void FriendPush(CMD_Net_Mes nm)
    {
        CMD_G_FriendData[] friends = Converter.Bytes2Structs<CMD_G_FriendData>(nm.byteData, 0);

        // Clearing first means each push replaces the whole recommendation set instead of adding
        // to it.
        SocialData.mFriendsPush.Clear();
        foreach (var item in friends)
        {
            SocialData.mFriendsPush[item.dwF_UID] = item;
            ChatMessage.CollectUserInfo(item.cF_NickName, item.dwF_UID);
        }
        
        SocialWnd.UpdateDisplayEx("WndFriendPush");
    }
    void FriendOnLine(CMD_Net_Mes nm)
    {
        CMD_G_FriendDataLine[] friends = Converter.Bytes2Structs<CMD_G_FriendDataLine>(nm.byteData, 0);
        foreach (CMD_G_FriendDataLine item in friends)
        {
            if (SocialData.mFriends.ContainsKey(item.dwF_UID))
            {
                // The cast from the object map may yield a copy, so the changed record is written
                // back below to make the update persist.
                CMD_G_FriendData friend = (CMD_G_FriendData)SocialData.mFriends[item.dwF_UID];
                // Records the logout time only when a friend goes from online to offline: a stored
                // status of 1 with a packet status of 0 sets iLastExitTime to now, while 0
                // followed by 0 keeps the earlier time.
                if (friend.iF_Status > 0 && item.iF_Status == 0)
                    friend.iLastExitTime = GlobalMethod.CalcTotalSeconds(System.DateTime.Now);
                friend.iF_FightingPower = item.iF_FightingPower;
                friend.iF_Grade = item.iF_Grade;
                friend.iF_Status = item.iF_Status;
                SocialData.mFriends[item.dwF_UID] = friend;
            }
            else
            {
                // Status for a UID that isn't a friend is only logged; no entry is created.
                Debug.LogError("玩家在线信息，不在好友列表中, id=" + item.dwF_UID);
            }
        }
        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.Friend);
        // Besides the friend tab, the WndInvite window is asked to redraw with the new statuses.
        WndBase.UpdateDisplay<WndInvite>(null);
    }

    void FriendRequestSuc(CMD_Net_Mes nm)
    {
        CMD_G_Friend_RSP[] arg = Converter.Bytes2Structs<CMD_G_Friend_RSP>(nm.byteData, 0);
        foreach (CMD_G_Friend_RSP item in arg)
        {
            // Result codes 0 to 3 each show a toast and any other code shows nothing. In every
            // case the UID is removed from the recommendation list below.
            switch (item.iResult)
            {
                case 0:
                    Toast.Show(item.cF_NickName + ":好友请求成功", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                case 1:
                    Toast.Show(item.cF_NickName + "好友请求失败,已达好友上限", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                case 2:
                    Toast.Show(item.cF_NickName + "好友请求失败,对方已达好友上限", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                case 3:
                    Toast.Show(item.cF_NickName + "不存在", null, "DynamicPrefabs/UIToast/Toast");
                    break;
            }
            SocialData.mFriendsPush.Remove(item.dwF_UID);
            SocialWnd.UpdateDisplayEx("WndFriendPush");
        }
    }

    void FriendAcceptSuc(CMD_Net_Mes nm)
    {
        CMD_G_Friend_RSP[] arg = Converter.Bytes2Structs<CMD_G_Friend_RSP>(nm.byteData, 0);
        foreach (CMD_G_Friend_RSP item in arg)
        {
            switch (item.iResult)
            {
                case 0:
                    Debug.Log("接受对方为好友， id=" + item.dwF_UID);
                    // On success the stored request record moves into friends; if no request is
                    // stored for that UID, nothing moves and no panel redraws.
                    if (SocialData.mFriendsRequest.ContainsKey(item.dwF_UID))
                    {
                        SocialData.mFriends[item.dwF_UID] = SocialData.mFriendsRequest[item.dwF_UID];
                        SocialData.mFriendsRequest.Remove(item.dwF_UID);
                        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.FriendRequest);
                    }
                    break;
                case 1:
                    Toast.Show(item.cF_NickName + "好友请求失败,已达好友上限", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                case 2:
                    Toast.Show(item.cF_NickName + "好友请求失败,对方已达好友上限", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                case 3:
                    Toast.Show(item.cF_NickName + "不存在", null, "DynamicPrefabs/UIToast/Toast");
                    break;
            }
            MainUI.UpdateLayout();
        }
    }

    void FriendRejectSuc(CMD_Net_Mes nm)
    {
        CMD_G_Friend_ARG user = Converter.Bytes2Struct<CMD_G_Friend_ARG>(nm.byteData);

        // A UID of 0 with no matching entry clears every pending request; any other unknown UID is
        // only logged.
        if (SocialData.mFriendsRequest.ContainsKey(user.dwF_UID))
            SocialData.mFriendsRequest.Remove(user.dwF_UID);
        else if (user.dwF_UID == 0)
            SocialData.mFriendsRequest.Clear();
        else
            Debug.LogError("不存在该拒绝该玩家请求, id=" + user.dwF_UID);

        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.FriendRequest);
        MainUI.UpdateLayout();
    }

    /// <summary>
    /// Sends the caller's serialized bytes unchanged under the delete command; replies under
    /// SUB_G_FRIEND_DELETE_S are handled by FriendDeletePush.
    /// </summary>
    void ButtonFriendDelete(byte[] bData)
    {
        //好友删除
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_DELETE);
    }
    void ButtonBackListAdd(byte[] bData)
    {
        //加入到黑名单
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK);
    }
    void ButtonBackListDelete(byte[] bData)
    {
        //黑名单删除
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK_DELETE);
    }
}
