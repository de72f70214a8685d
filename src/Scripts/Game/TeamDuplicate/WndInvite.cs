/*
 * Invite window for a team room. It lists online friends or clan members, each with an invite
 * button, and can also start auto-matching. The top buttons switch mType through ButtonChangeType.
 * Picking friends or clan leads to a list rebuild, either right away for clan or after a status
 * refresh request for friends. Picking auto-match sends a match request and closes the window.
 * UpdateDisplay either marks one user as invited or rebuilds the list. The ListInit coroutine
 * rebuilds the rows and keeps mInviteList keyed by user id so later updates can find each row.
 * Show stores the room, scene and difficulty in static fields shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class WndInvite : WndBase
{
    public GameObject mUserList;
    public GameObject[] mButtonsUp;
    readonly string[] mButtonUpSpriteName = new string[] { "bt_cheng", "bt_huang" };
    Vector3 mUserListPos;
    Vector4 mUserListClipRange;

    public SocialType mType = SocialType.InviteFriendFighting;
    /// <summary>
    /// Maps each listed user id to its InviteList component; UpdateDisplay looks rows up here by
    /// id.
    /// </summary>
    XMap<uint, object> mInviteList = new XMap<uint, object>();

    public static int mRoomID;
    public static int mSceneID;
    public static int mDifficulty;

    void Awake()
    {
        GuideArrow.Pause();
    }
    
    // Use this for initialization
    void Start () 
    {
        SocialData.SendUpdateStatus();

        // The list's starting position and clip range are saved so each rebuild can scroll the
        // list back to the top.
        mUserListPos = mUserList.transform.localPosition;
        mUserListClipRange = mUserList.GetComponent<UIPanel>().clipRange;

        InterfaceInit();
    }

	// Update is called once per frame
	void Update () 
    {
	}

    void InterfaceInit()
    {
        foreach (var btn in mButtonsUp)
        {
            GlobalMethod.RegistObjectMessage(btn, gameObject, "ButtonChangeType", UIButtonMessage.Trigger.OnClick, true);
        }
    }

    System.Collections.IEnumerator ListInit()
    {
        // Waits one frame before clearing and rebuilding the list.
        yield return 1;

        mInviteList.Clear();
        // The shared selection is cleared because the rows it could point at are about to be
        // destroyed.
        UserList.mSelectUserList = null;
        GlobalMethod.DestroyChildren(mUserList.transform);
        mUserList.transform.localPosition = mUserListPos;
        mUserList.GetComponent<UIPanel>().clipRange = mUserListClipRange;

        XMap<uint, object> friendsData = new XMap<uint, object>();
        switch (mType)
        {
            case SocialType.InviteFriendFighting:
                friendsData = SocialData.mFriends;
                break;
            case SocialType.InviteTeamFighting:
                friendsData = SocialData.mClan;
                break;
        }

        // Entries are sorted into two buckets by iF_Status, which is used as the array index, so
        // it must be 0 or 1. Only bucket 1 is listed, sorted by SortPinYin.
        XMap<uint, object>[] idToNames = new XMap<uint, object>[]{
            new XMap<uint,object>(), new XMap<uint,object>()};
        foreach (KeyValuePair<uint, object> userData in friendsData)
        {
            idToNames[((CMD_G_FriendData)userData.Value).iF_Status].Add(
                userData.Key, ((CMD_G_FriendData)userData.Value).cF_NickName);
        }
        
        int count = 0;
        List<System.ValueType> idList = WndSocial.SortPinYin(idToNames[1]);
        foreach (uint id in idList)
        {
            AssetBundleLoader.AddChild(mUserList, "DynamicPrefabs/TeamDuplicate/InviteList", null,
            delegate(GameObject go)
            {
                GameObject userList = go;
                userList.name = ((CMD_G_FriendData)friendsData[id]).dwF_UID.ToString();
                InviteList comp = userList.GetComponent<InviteList>();
                comp.Create(mType, (CMD_G_FriendData)friendsData[id], true);
                // Rows stack 48 units apart in the order their load callbacks run: the first at y
                // -25, the second at -73, and so on.
                userList.transform.localPosition = new Vector3(233, -25 - count * 48, 0);
                ++count;
                mInviteList.Add(id, comp);
            });
        }

        // Dragging is turned on only when more than six rows have been counted by the time this
        // line runs. Rows whose callbacks have not run yet are not counted.
        mUserList.GetComponent<UIDraggablePanel>().enabled = (count > 6 ? true : false);
    }

    public override void UpdateDisplay(object obj = null)
    {
        if (obj != null)
        {
            uint id = (uint)obj;
            // Button "0" of the matching row becomes "已邀请" and loses its collider, so the same
            // user cannot be invited twice. The id must already be in mInviteList.
            Transform btn = ((InviteList)mInviteList[id]).mButtons.transform.FindChild("0");
            btn.GetComponentInChildren<UILabel>().text = "已邀请";
            btn.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            InterfaceInit();
            // The row prefab is loaded before the rebuild coroutine starts.
            AssetBundleLoader.LoadPrefab("DynamicPrefabs/TeamDuplicate/InviteList", delegate(GameObject go)
            {
                StartCoroutine(ListInit());
            });
        }
    }

    void ButtonChangeType(GameObject go)
    {
        int type = 0;
        // The new type is read from the button's GameObject name. Clicking the type that is
        // already active does nothing.
        int.TryParse(go.name, out type);
        if ((int)mType == type)
            return;

        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
        mType = (SocialType)type;

        if (mType == SocialType.InviteAuto)
        {
            // With 3 or more members the room is full, so the window closes and shows a toast
            // instead of matching.
            if (TeamDuplicateData.mTeamRoomData.GetTeamUserNum() >= 3)
            {
                Destroy(gameObject);
                Toast.Show("房间人数已满，无法自动匹配", null, "DynamicPrefabs/UIToast/Toast");
                return;
            }

            CMD_G_TeamDuplicateAutoMatch rs = new CMD_G_TeamDuplicateAutoMatch();
            rs.dwUserID = PlayerInfo.m_dwGameID;
            byte[] array = Converter.Struct2Bytes(rs);
            HandleGameNetMessage.SendNetData(array, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_AUTOMATCH);
            Destroy(gameObject);
        }
        else
        {
            // Every top button is reset to the plain sprite, and then only the clicked one is
            // highlighted.
            foreach (GameObject button in mButtonsUp)
            {
                button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = mButtonUpSpriteName[0];
            }
            go.transform.FindChild("Background").GetComponent<UISprite>().spriteName = mButtonUpSpriteName[1];

            if (mType == SocialType.InviteFriendFighting)
            {
                SocialData.SendUpdateStatus();
            }
            else if (mType == SocialType.InviteTeamFighting)
            {
                // Clan data is rebuilt at once only when GetClanData returns true.
                if (btEntrySocial.GetClanData())
                    UpdateDisplay();
            }
        }
    }

    public static void Show(int roomID, int sceneID, int difficulty, GameObject parent = null, AssetBundleLoader.DelegateFinish func = null)
    {
        // With no parent given, the window is attached to MasterWnd when it exists.
        if (parent == null && MasterWnd.Wnd != null)
            parent = MasterWnd.Wnd.gameObject;

        WndBase.Create("TeamDuplicate/WndInvite", parent,
        delegate(GameObject go)
        {
            WndInvite comp = go.GetComponent<WndInvite>();
            // The static fields are set only after the window prefab has been created, so code
            // reading them before then still sees the previous values.
            mRoomID = roomID;
            mSceneID = sceneID;
            mDifficulty = difficulty;

            if (func != null)
                func(comp);
        });
    }
}
