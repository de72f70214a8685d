/*
 * Shows a small popup of action buttons for another player next to the current touch point, with
 * the button set chosen by the social context the popup was opened from. Show loads the container
 * prefab, replaces any popup already open, positions it and keeps it on screen. Create then loads
 * one button per action for the context and sizes a background frame around them. Each button
 * sends its action method name back to this component, and the methods share the player data that
 * Create stored in static fields. Every action destroys the popup after it runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PopupButtons : MonoBehaviour
{
    public static GameObject mPopupButtons;
    static SocialType mType;
    public static CMD_G_FriendData mUserData;
    /// <summary>
    /// Maps each social context to the names of the methods its buttons call when clicked. The
    /// lists match mTypeButtonName entry for entry, so the two lists for a context must keep the
    /// same length and order.
    /// </summary>
    static readonly XMap<int, List<object>> mTypeFunc = new XMap<int, List<object>>()
    {
        {(int)SocialType.Friend, new List<object>(){"ButtonLoopUpMove", "ButtonFriendDeleteAsk", "ButtonBackListAddAsk" }},
        {(int)SocialType.InviteFriendFighting, new List<object>(){"ButtonLoopUpMove"}},
        {(int)SocialType.FriendRequest, new List<object>(){"ButtonLoopUpMove" , "ButtonBackListDeleteAsk"}},
        {(int)SocialType.FriendPush, new List<object>(){"ButtonLoopUpMove"}},
        {(int)SocialType.ROOM_WORLD_LIST, new List<object>(){"ButtonLoopUpMove", "ButtonFriendRequest"}},
        {(int)SocialType.ROOM_LIST, new List<object>(){"ButtonLookUp", "ButtonFriendRequest", "ButtonBackListAddAsk", "ButtonPrivateChat"}},
        {(int)SocialType.TeamUserOnwer, new List<object>(){"ButtonLookUp", "ButtonFriendRequest", "ButtonBackListAddAsk","ButtonKickout"}},
		{(int)SocialType.TeamUser, new List<object>(){"ButtonLookUp", "ButtonFriendRequest", "ButtonBackListAddAsk"}},
        {(int)SocialType.WORLD, new List<object>(){"ButtonLookUp"}},
		{(int)SocialType.Team, new List<object>(){"ButtonLookUp"}}
    };

    /// <summary>
    /// Label text for each button, looked up by the same context and index as mTypeFunc.
    /// </summary>
    static readonly XMap<int, List<object>> mTypeButtonName = new XMap<int, List<object>>()
    {
        {(int)SocialType.Friend, new List<object>(){"查看", "删除", "黑名单"}},
        {(int)SocialType.InviteFriendFighting, new List<object>(){"查看" }},
        {(int)SocialType.FriendRequest, new List<object>(){"查看", "删除"}},
        {(int)SocialType.FriendPush, new List<object>(){"查看"}},
        {(int)SocialType.ROOM_WORLD_LIST, new List<object>(){"查看", "添加好友"}},
        {(int)SocialType.ROOM_LIST, new List<object>(){"查看", "添加好友","黑名单", "私聊"}},
        {(int)SocialType.TeamUserOnwer, new List<object>(){"查看", "添加好友","黑名单","踢出房间"}},
		{(int)SocialType.TeamUser, new List<object>(){"查看", "添加好友","黑名单"}},
        {(int)SocialType.WORLD, new List<object>(){"查看"}},
		{(int)SocialType.Team, new List<object>(){"查看"}}
    };
    
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public static void Show(SocialType type, CMD_G_FriendData friendData, GameObject parent = null)
    {
		// With no parent given, the popup goes under a scene object found by name.
		if (parent==null)
		    parent = GameObject.Find("PanelUI 2 MessageBox");
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Social/PopupButtons", null, delegate(GameObject go)
        {
            // Only one popup exists at a time, so an older one is destroyed before the new one is
            // stored.
            if (mPopupButtons != null)
            {
                Destroy(mPopupButtons);
                mPopupButtons = null;
            }
            mPopupButtons = go;
            // Create is called from the prefab callback and reads mPopupButtons, which has to be
            // assigned above before this call.
            AssetBundleLoader.LoadPrefab("DynamicPrefabs/Social/PopupButton", delegate(GameObject g)
            {
                Create(type, friendData);
            });
			
			// Converts the touch position from screen space to world space and then into the
			// parent's local space, so the popup appears where the user tapped.
			Vector3 toUIPos = new Vector3(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, 0);
			Vector3 toUIWorldPos = UICamera.currentCamera.ScreenToWorldPoint(toUIPos);
			
			Vector3 toLocalPos = mPopupButtons.transform.parent.InverseTransformPoint(toUIWorldPos);

			// Shifted 3 units right of the touch, with a fixed depth of -33.
			mPopupButtons.transform.localPosition = new Vector3(toLocalPos.x+3, toLocalPos.y, -33);
			LimitPos(mPopupButtons.transform);
            return;
        });
    }

    /// <summary>
    /// Keeps the popup inside the visible UI area with a 20-unit margin. Width comes from the
    /// root's manual height and the screen aspect ratio: a manual height of 640 on a 1280x720
    /// screen gives 1137.8. The transform is moved under the root so that its local position uses
    /// root coordinates, then it is put back under its first parent.
    /// </summary>
    static void LimitPos(Transform tf)
    { 
        GameObject root = GameObject.Find("UI Root (2D)");
        float height = root.GetComponent<UIRoot>().manualHeight;
        float width = Screen.width * height / Screen.height;

        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(tf);
        Transform titleTf = tf.parent;
        tf.parent = root.transform;
        Vector3 basePos = tf.localPosition;
        // Before the edge checks, the base x is moved right by the bounds' center plus half their
        // width.
        basePos.x += (b.center.x + b.size.x / 2);
        float minX = basePos.x + b.center.x - b.size.x / 2;
        float maxX = basePos.x + b.center.x + b.size.x / 2;
        float maxY = basePos.y + b.center.y + b.size.y / 2;
        float minY = basePos.y + b.center.y - b.size.y / 2;
        float space = 20;

        // Each check clamps one side. Right and top are checked after left and bottom, so they win
        // when the popup is larger than the screen.
        if (minX <= -width/2 + space)
        {
            basePos.x = -width / 2 + b.size.x / 2 - b.center.x + space;
        }
        if (maxX >= width / 2 - space)
        {
            basePos.x = width/2 - b.size.x/2 - b.center.x - space;
        }
        if (maxY >= height/2 - space)
        {
            basePos.y = height/2 - b.size.y/2 - b.center.y - space;
        }
        if (minY <= -height/2 + space)
        {
            basePos.y = -height/2 + b.size.y/2 - b.center.y + space;
        }
        tf.localPosition = basePos;
        tf.parent = titleTf;
    }

    /// <summary>
    /// Stores the context and player data in static fields for the button handlers. It then adds
    /// one button per entry in mTypeFunc, named by its index, stacked 40 units apart: the third
    /// button sits at y = -80.
    /// </summary>
    static void Create(SocialType type, CMD_G_FriendData friendData)
    {
        mType = type;
        mUserData = friendData;
        int i = 0;
        foreach (string func in mTypeFunc[(int)mType])
        {
            GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/Social/PopupButton", mPopupButtons);
            go.name = i.ToString();
            go.transform.localPosition = new Vector3(0, -40 * i, 0);
            // Looks up the label at the same index as the method name, so the two lists must line
            // up.
            go.GetComponentInChildren<UILabel>().text = (string)mTypeButtonName[(int)mType][i];
            // Sends clicks to mPopupButtons, so the method named by func runs on that object's
            // PopupButtons component.
            GlobalMethod.RegistObjectMessage(go, mPopupButtons, func, UIButtonMessage.Trigger.OnClick, true);
            ++i;
        }
        Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(mPopupButtons.transform);
        UISprite spriBackGround = mPopupButtons.transform.FindChild("Frame").GetComponent<UISprite>();
        // The frame is scaled to the buttons' total bounds plus 10 units and centered on them.
        spriBackGround.transform.localScale = new Vector3(bound.size.x + 10, bound.size.y + 10, 0);
        spriBackGround.transform.localPosition = new Vector3(bound.center.x, bound.center.y, 1);
        // Adds a collider that covers the whole popup.
        NGUITools.AddWidgetCollider(mPopupButtons);
    }

    void ButtonLookUp()
    {
        // A UID of zero means no player info is available, so a toast is shown and no request is
        // sent.
        if (mUserData.dwF_UID == 0)
        {
            Toast.Show("查找不到该玩家信息", null, "DynamicPrefabs/UIToast/Toast");
        }
        else
        {
            WndMasterInfo.SendMessage(mUserData.dwF_UID, false);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Behaves like ButtonLookUp, except that it passes true to WndMasterInfo.SendMessage.
    /// </summary>
    void ButtonLoopUpMove()
    {
        if (mUserData.dwF_UID == 0)
        {
            Toast.Show("查找不到该玩家信息", null, "DynamicPrefabs/UIToast/Toast");
        }
        else
        {
            WndMasterInfo.SendMessage(mUserData.dwF_UID, true);
        }
        Destroy(gameObject);
    }
    void ButtonFriendRequest()
    {
        HandleGameNetMessage.SendNetData(mByteFriendData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST);
        Destroy(gameObject);
    }

    /// <summary>
    /// Opens a confirm box. The nickname goes into the message, and the serialized friend data is
    /// passed with the name of the handler on SocialMessage.mGo. The popup closes right away,
    /// without waiting for the answer.
    /// </summary>
    void ButtonFriendDeleteAsk()
    {
        MessageBox.Show(MessageBox.MB.CONFIRM, "删除好友\0是否要删除好友" + mUserData.cF_NickName + "?", SocialMessage.mGo,"ButtonFriendDelete", mByteFriendData, null, null, null);
        Destroy(gameObject);
    }

    void ButtonBackListAddAsk()
    {
        MessageBox.Show(MessageBox.MB.CONFIRM, "加入黑名单\0是否要把用户" + mUserData.cF_NickName + "加入到黑名单中？", SocialMessage.mGo, "ButtonBackListAdd", mByteFriendData, null, null, null);
        Destroy(gameObject);
    }

    void ButtonBackListDeleteAsk()
    {
        MessageBox.Show(MessageBox.MB.CONFIRM, "删除黑名单\0是否要将用户" + mUserData.cF_NickName + "从黑名单中删除?", SocialMessage.mGo, "ButtonBackListDelete", mByteFriendData, null, null, null);
        Destroy(gameObject);
    }
    void ButtonPrivateChat()
    {
        // If MasterChat.IsExit is true, only the private chat switch is made. Otherwise the chat
        // window is opened with this player's nickname as the private target.
        if (MasterChat.IsExit)
        {
            MasterChat.ChatPrivateChange();
        }
        else
        {
            MasterChat.SetChatType(ChatChannelType.PRIVATE, mUserData.cF_NickName);
            MasterWnd2.Create("WndChat", null, null, EventBlocker.EventBlockType.Cancel);
        }
        Destroy(gameObject);
    }

    void ButtonKickout()
    {
        // Sends a leave request for the other player, with the local game ID as the sender.
        CMD_G_TeamDuplicateLeave leave = new CMD_G_TeamDuplicateLeave();
        leave.dwUserID = PlayerInfo.m_dwGameID;
        leave.dwDstID = mUserData.dwF_UID;
        byte[] byLeaveData=Converter.Struct2Bytes<CMD_G_TeamDuplicateLeave>(leave);
        HandleGameNetMessage.SendNetData(byLeaveData, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVE);
        Destroy(gameObject);
    }
    /// <summary>
    /// Built again on each read from the current mUserData and the local game ID, so it always
    /// matches the player Create stored last.
    /// </summary>
    byte[] mByteFriendData
    {
        get
        {
            return Converter.Struct2Bytes<CMD_G_Friend_ARG>(new CMD_G_Friend_ARG()
            {
                dwUserID = PlayerInfo.m_dwGameID,
                dwF_UID = mUserData.dwF_UID,
                cF_NickName = mUserData.cF_NickName
            });
        }
    }
}
