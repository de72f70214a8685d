/*
 * A row in a social list that shows one user's name, grade, class, power and online state, plus
 * action buttons for the list type. Create fills the labels from a CMD_G_FriendData, then loads
 * the button prefab and lays out one button per handler name. Each button's click calls the method
 * of that name on this row. The handlers serialize the row's user into a CMD_G_Friend_ARG and send
 * the matching friend command, and replies are handled by the network message handlers. CompareTo
 * orders rows so that online users come first and offline users follow by most recent logout.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserList : Unit 
{
    public const string PATH = "DynamicPrefabs/Social/FriendList";

    public UILabel mLabelName;
    public UILabel mLabelGrade;
    public UILabel mLabelOccupation;
    public UILabel mLabelPowerValue;
    public UILabel mLabelLeaveTime;
    public GameObject mButtons;
    public UISprite mSpriteFrame;
    public SocialType mType;

    public CMD_G_FriendData mUserData;
    
    /// <summary>
    /// Default handler method names for each SocialType; mTypeButtonName holds the labels at the
    /// same indexes, so both lists for a type must have the same length.
    /// </summary>
    protected XMap<int, List<string>> mTypeButtons;
    protected XMap<int, List<string>> mTypeButtonName;

    /// <summary>
    /// 字体颜色(-1:灰色，1：黄色)
    /// </summary>
    private readonly string[] mColor = new string[] { "[808080]", "[692A00]" };
    
    /// <summary>
    /// Each handler name must match a method of this class, because ButtonInit wires clicks by
    /// method name.
    /// </summary>
    public UserList()
    {
        XMap<int, List<string>> buttons = new XMap<int, List<string>>();
        buttons.Add((int)SocialType.WorldChat, new List<string>() { "ButtonPrivateChat" });
        buttons.Add((int)SocialType.BlackList, new List<string>() { "ButtonBackListDelete" });
        buttons.Add((int)SocialType.FriendRequest, new List<string>() { "ButtonFriendAccept", "ButtonFriendReject" });
        buttons.Add((int)SocialType.Plaza, new List<string>() { "ButtonFriendRequest" });
        buttons.Add((int)SocialType.Friend, new List<string>() { "ButtonPrivateChat" });

        mTypeButtons = buttons;

        buttons = new XMap<int, List<string>>();
        buttons.Add((int)SocialType.WorldChat, new List<string>() { "私聊" });
        buttons.Add((int)SocialType.BlackList, new List<string>() { "删除" });
        buttons.Add((int)SocialType.FriendRequest, new List<string>() { "接受", "拒绝" });
        buttons.Add((int)SocialType.Plaza, new List<string>() { "添加" });
        buttons.Add((int)SocialType.Friend, new List<string>() { "私聊" });

        mTypeButtonName = buttons;
    }

    public override int CompareTo(object obj)
    {
        UserList item = obj as UserList;
        if (item)
        {
            // A higher status sorts first: if this row has status 0 and the other has 1, the
            // result is 1 and this row goes after it. Two offline rows compare by logout time, so
            // another exit time of 200 against this row's 100 gives 100 and the more recent logout
            // comes first. Two online rows compare equal.
            if (item.mUserData.iF_Status == mUserData.iF_Status)
            {
                if (mUserData.iF_Status > 0) return 0;
                else return (int)(item.mUserData.iLastExitTime - mUserData.iLastExitTime);
            }
            else
                return item.mUserData.iF_Status - mUserData.iF_Status;
        }
        else
            throw new System.ArgumentException("object is not a UserList");
    }

    void Start() {}
    void Update() {}

    /// <summary>
    /// bLine chooses the text color: true uses mColor[1] and false uses mColor[0]. Every label is
    /// wrapped in that NGUI color tag and closed with [-].
    /// </summary>
    public virtual void Create(SocialType type, CMD_G_FriendData friendData, bool bLine = true, List<string> funcNameList = null, List<string> buttonNameList = null)
    {
        mType = type;
        mUserData = friendData;

        //背景框显示状态控制
        switch (type)
        {
            case SocialType.Friend:
                break;
            case SocialType.BlackList:
                break;
            case SocialType.FriendRequest:
                break;
        }
        
        //字体显示状态控制
        string color_head = mColor[bLine ? 1 : 0];
        //名字
        mLabelName.text = color_head + mUserData.cF_NickName + "[-]";
        //等级
        mLabelGrade.text = color_head + mUserData.iF_Grade + "[-]";
        //职业
        G_ClassStatus classStatus = new G_ClassStatus();
        // The class name comes from the script table entry for iF_Occupation, converted from
        // bytes.
        ScriptInfo.GetClassStatus(mUserData.iF_Occupation, ref classStatus);
        mLabelOccupation.text = color_head + ChatInput.BytesToString(classStatus.strName) + "[-]";
        //战斗力
        if (mLabelPowerValue != null)
            mLabelPowerValue.text = color_head + mUserData.iF_FightingPower + "[-]";
        //下线时间
        string time = string.Empty;
        // Friend requests show no time; other types show the online text when status is above 0,
        // otherwise the time since iLastExitTime.
        if (mType != SocialType.FriendRequest)
        {
            if (friendData.iF_Status > 0)
                time = "在线";
            else
                time = string.Empty + GlobalMethod.TimeFromNow(friendData.iLastExitTime);
        }

        if (mLabelLeaveTime)
            mLabelLeaveTime.text = color_head + time + "[-]";

        // Explicit lists replace the defaults only when both are given; a type with no default
        // entry gets no buttons.
        if (funcNameList == null || buttonNameList == null)
        {
            if (mTypeButtons.ContainsKey((int)mType))
                PrepareButton(mTypeButtons[(int)mType], mTypeButtonName[(int)mType]);
        }
        else
        {
            PrepareButton(funcNameList, buttonNameList);
        }
    }

    void PrepareButton(List<string> funcNameList, List<string> buttonNameList)
    {
        // ButtonInit runs in the load callback, so buttons are laid out only after the ListButton
        // prefab, which it may instantiate, has loaded.
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/Social/ListButton", delegate(GameObject go)
        {
            ButtonInit(funcNameList, buttonNameList);
        }
        ); 
    }

    void ButtonInit(List<string> funcNameList, List<string> buttonNameList)
    {
        int i = 0;
        float offsetX = 0;
        // Two or more buttons start 10 units to the left: with two buttons they sit at x -10 and
        // 60.
        if (funcNameList.Count > 1)
            offsetX = -10;

        UIImageButton[] ibtns = mButtons.GetComponentsInChildren<UIImageButton>();
        //按钮初始化
        GameObject prefabItem;
        foreach (string item in funcNameList)
        {
            // Existing buttons are reused in order and new ones are added only when the list is
            // longer; leftover buttons are hidden after the loop.
            if (ibtns != null && ibtns.Length > i)
            {
                prefabItem = ibtns[i].gameObject;
                prefabItem.SetActive(true);
            }
            else
            {
                prefabItem = AssetBundleLoader.AddChild("DynamicPrefabs/Social/ListButton", mButtons);
            }

            prefabItem.name = i.ToString();
            prefabItem.GetComponentInChildren<UILabel>().text = buttonNameList[i];
            prefabItem.transform.localPosition = new Vector3(offsetX + 70 * i, 0, 0);

            // A click sends the handler name as a message to this row, so item must name one of
            // the Button methods here.
            GlobalMethod.RegistObjectMessage(prefabItem, gameObject, item, UIButtonMessage.Trigger.OnClick, true);
            i++;
        }
        if (ibtns != null)
        {
            for (int j = i; j < ibtns.Length; j++)
            {
                ibtns[j].gameObject.SetActive(false);
            }
        }
    }

    void ButtonLookUp()
    {
    }
    void ButtonPrivateChat()
    {
        // Closes all social panels before opening the chat window on the private channel addressed
        // to this user's nickname.
        SocialWnd.Destroy();
        MasterChat.SetChatType(ChatChannelType.PRIVATE, mUserData.cF_NickName);
        MasterWnd2.Create("WndChat"
            , blockType:EventBlocker.EventBlockType.Cancel);
    }
    /// <summary>
    /// Request body for the friend commands: the local player's game ID plus this row's UID and
    /// nickname, serialized again on each read.
    /// </summary>
    private byte[] mByteFriendData
    {
        get
        {
            CMD_G_Friend_ARG friend = new CMD_G_Friend_ARG();
            friend.dwUserID = PlayerInfo.m_dwGameID;
            friend.dwF_UID = mUserData.dwF_UID;
            friend.cF_NickName = mUserData.cF_NickName;

            return Converter.Struct2Bytes<CMD_G_Friend_ARG>(friend);
        }
    }

    void ButtonFriendDelete()
    {
        //好友删除
        HandleGameNetMessage.SendNetData(mByteFriendData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_DELETE);
    }
    void ButtonBackListAdd()
    {
        //加入到黑名单
        HandleGameNetMessage.SendNetData(mByteFriendData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK);
    }
    void ButtonFriendRequest()
    {
        //加为好友请求
        SocialData.SendAddFriend(mUserData.dwF_UID, mUserData.cF_NickName);
    }
    void ButtonFriendAccept()
    {
        //接受对方好友请求
        HandleGameNetMessage.SendNetData(mByteFriendData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_ACCEPT); 
    }

    void ButtonFriendReject()
    {
        //拒绝对方好友请求
        HandleGameNetMessage.SendNetData(mByteFriendData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REJECT);
    }
    void ButtonBackListDelete()
    {
        //黑名单删除
        HandleGameNetMessage.SendNetData(mByteFriendData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK_DELETE);
    }
    void ButtonInviteFighting()
    {
        CMD_G_TeamDuplicateInvitePlayer tdip = new CMD_G_TeamDuplicateInvitePlayer();
        tdip.dwUserID = PlayerInfo.m_dwGameID;
        tdip.dwFirendID = mUserData.dwF_UID;
        tdip.iType = 22;

        byte[] data = Converter.Struct2Bytes<CMD_G_TeamDuplicateInvitePlayer>(tdip);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_INVITEPLAYER);
    }
    
    /// <summary>
    /// Wraps the shared goPressed; the setter stores null for a null or destroyed row, using
    /// Unity's object truth test.
    /// </summary>
    public static UserList mSelectUserList
    {
        get
        {
            return goPressed as UserList;
        }
        set
        {
            goPressed = value ? value : null;
        }
    }

    protected void OnClick()
    {
        // Marks this row as selected before showing the popup for its type and user.
        Toggle(true);
        PopupButtons.Show(mType, mUserData, gameObject);
    }
}
