/*
 * Drives the social window. The top tabs pick a social type, InterfaceInit shows and wires the
 * bottom buttons for that type, and UpdateDisplay rebuilds the scrolling user list. The rebuild
 * runs in a coroutine that loads the row prefab and then calls initDisplay, which reads the type's
 * SocialData map, puts status-1 users ahead of status-0 users, orders each group with SortPinYin
 * and lays out pooled rows. Clicks reach the handlers by name through
 * GlobalMethod.RegistObjectMessage, so renaming a handler also means changing its string here.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class WndSocial : SocialWnd
{
	public GameObject mUserList;
	/// <summary>
	/// Bottom buttons by slot, as fixed in InterfaceInit: Friend uses 0 and 1, FriendRequest uses 2
	/// and 3, Team uses 4 and BlackList uses 5.
	/// </summary>
	public GameObject[] mButtonsDown = new GameObject[6];

	/// <summary>
	/// Top tabs are indexed by SocialType value, and each tab's GameObject name must parse to that
	/// value for ButtonChangeType.
	/// </summary>
	public GameObject[] mButtonsUp = new GameObject[4];

	Vector3  mUserListPos;
	Vector4 mUserListClipRange;

	public SocialType mType;

	XMap<int, List<string> > mTypeButtonsDown = new XMap<int, List<string>>
	{
		{ (int)SocialType.Friend, new List<string>{ "ButtonPush", "ButtonFind" }},
		{ (int)SocialType.FriendRequest, new List<string>{ "ButtonAcceptAll", "ButtonRefuseAll" }},
		{ (int)SocialType.Team, new List<string>{ "ButtonTeamChat" }},
		{ (int)SocialType.BlackList, new List<string>{ "ButtonAddBackList" }},
	};

	/// <summary>
	/// This is set once the friend online-status request has been sent; after that, opening the
	/// Friend tab refreshes from SocialData without sending the request again.
	/// </summary>
	bool linkFriend;

	void Start()
	{
		Unit.CreateSubPanel(gameObject);
		mUserListPos = mUserList.transform.localPosition;
		mUserListClipRange = mUserList.GetComponent<UIPanel>().clipRange;
	}
	
	void Update()
	{
	
	}
	
	public static void Create(SocialType type)
	{
		Create("Social/WndSocial", true, 0,	go =>
		{
				go.GetComponent<WndSocial>().InterfaceInit(type);
		});
	}

	public void InterfaceInit(SocialType type)
	{
		mType = type;
		foreach (var obj in mButtonsDown)
		{
			obj.SetActive(false);
		}
		int num = 0;
		if (mTypeButtonsDown.ContainsKey((int)mType))
		{
			switch (mType)
			{
			case SocialType.Friend:
				
				foreach (var item in mTypeButtonsDown[(int)mType])
				{
				mButtonsDown[num].SetActive(true);
					GlobalMethod.RegistObjectMessage(mButtonsDown[num], gameObject, item, UIButtonMessage.Trigger.OnClick);
				num++;
				}
				if (linkFriend)
				{
						UpdateDisplay();
				}
				else if (SocialData.mFriends.Count > 0)
				{
						// When there are friends but no status request has been sent yet, the list
						// isn't refreshed in this call.
						var recvData = new CMD_G_Friend_ARG
						{
							dwUserID = PlayerInfo.m_dwGameID,
							dwF_UID = 0U,
							cF_NickName = string.Empty
						};
						byte[] sendData = Converter.Struct2Bytes(recvData);
						HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_LINE);
						linkFriend = true;
				}
				else
				{
					UpdateDisplay();
				}
				break;
			case SocialType.FriendRequest:
				
				foreach (var item in mTypeButtonsDown[(int)mType])
				{
					mButtonsDown[2 + num].SetActive(true);
					GlobalMethod.RegistObjectMessage(mButtonsDown[2 + num], gameObject, item, UIButtonMessage.Trigger.OnClick);
					num++;
				}
				UpdateDisplay();
				break;
			case SocialType.Team:
				mButtonsDown[4].SetActive(true);
				GlobalMethod.RegistObjectMessage(mButtonsDown[4], gameObject, mTypeButtonsDown[3][0], UIButtonMessage.Trigger.OnClick);
				// GetClanData returns false after requesting the clan members, and in that case
				// the list isn't refreshed in this call.
				if (btEntrySocial.GetClanData()) { UpdateDisplay(); }
				break;
			case SocialType.BlackList:
				mButtonsDown[5].SetActive(true);
				GlobalMethod.RegistObjectMessage(mButtonsDown[5], gameObject, mTypeButtonsDown[1][0], UIButtonMessage.Trigger.OnClick);
				UpdateDisplay();
				break;
			default:
				break;
			}
		}

		foreach (var item in mButtonsUp)
		{
			GlobalMethod.RegistObjectMessage(item, gameObject, "ButtonChangeType", UIButtonMessage.Trigger.OnClick);
			item.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "bt_biaoqian2";
		}
		mButtonsUp[(int)mType].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "bt_biaoqian1";
	}

	readonly string[] mButtonUpSpriteName = { "bt_biaoqian2", "bt_biaoqian1" };

	// Prepare User List and its data
	void PrepareInit(bool isReset)
	{
			// The loaded object is ignored; the callback only starts initDisplay, so rows are
			// built once the prefab load reports back.
			AssetBundleLoader.LoadPrefab("DynamicPrefabs/Social/FriendList", mUserList => 
				initDisplay(isReset));
	}

	List<UserList> liUser = new List<UserList>();

	// init display list according to type
	void initDisplay(bool isReset)
	{
		UserList.mSelectUserList = null;

		XMap<uint, object> data = new XMap<uint, object>();
		switch (mType)
		{
		case SocialType.Friend:
			data = SocialData.mFriends;
			break;
		case SocialType.BlackList:
			data = SocialData.mBlacklist;
			break;
		case SocialType.FriendRequest:
			data = SocialData.mFriendsRequest;
			break;
		case SocialType.Team:
			data = SocialData.mClan;
			break;
		default:
			break;
		}

		// sep[0] and sep[1] hold id-to-name pairs keyed by iF_Status, so any status other than 0
		// or 1 falls outside the array.
		XMap<uint, object>[] sep = { new XMap<uint, object>(), new XMap<uint, object>() };
		foreach (var item in data)
		{
			sep[((CMD_G_FriendData)item.Value).iF_Status].Add(item.Key, ((CMD_G_FriendData)item.Value).cF_NickName);
		}
		int index = 0;
		// k runs 1 and then 0, so status-1 users fill the first rows; index counts the rows used
		// across both groups.
		for (int k = 1; k >= 0; k--)
		{
			List<ValueType> arr = SortPinYin(sep[k]);
			for (int i = 0; i < arr.Count; i++)
			{
				UserList user;
				if (index < liUser.Count)
				{
					liUser[index].gameObject.SetActive(true);
					user = liUser[index];
				}
				else
				{
					user = AssetBundleLoader.AddChild("DynamicPrefabs/Social/FriendList", mUserList).GetComponent<UserList>();
					liUser.Add(user);
				}
				uint key = (uint)arr[i];
				user.name = ((CMD_G_FriendData)data[key]).dwF_UID.ToString();
				user.Create(mType, (CMD_G_FriendData)data[key], ((CMD_G_FriendData)data[key]).iF_Status > 0 ? true : false);
				index++;
			}
		}

		for (int j = index; j < liUser.Count; j++)
		{
			liUser[j].gameObject.SetActive(false);
		}

		int k2 = 0;
		// Rows are re-ordered by UserList's own comparison before placement, so the vertical order
		// follows that comparison.
		liUser.Sort();
		for (int l = 0; l < liUser.Count; l++)
		{
			if (liUser[l].gameObject.activeSelf)
			{
				// Active rows step down by 53 units: the first sits at y -25, the second at -78
				// and the third at -131.
				liUser[l].cachedTransform.localPosition = new Vector3(206f, -25 - k2++ * 53, 0f);
			}
		}
		if (isReset)
		{
			mUserList.GetComponent<UIDraggablePanel>().ResetPosition();
		}
	}

	private System.Collections.IEnumerator InitDisplay(bool isReset = true)
	{

		PrepareInit(isReset);
		yield return 1;
	}

	public override void UpdateDisplay(object obj = null)
	{
		bool isReset = true;
		// A non-null obj must be a SocialType. An update for another type is ignored, and a
		// matching one keeps the scroll position by skipping ResetPosition.
		if (obj != null)
		{
			if (mType != (SocialType)obj) { return; }
			isReset = false;
		}

		if (UserList.mSelectUserList) { UserList.mSelectUserList.Toggle(false); }
		StartCoroutine(InitDisplay(isReset));
	}

	void ButtonPush()
	{
		Destroy();
		Create("Social/WndFriendPush", false);
	}

	void ButtonFind()
	{
		WndFindFriend.Show(SocialType.Friend);
	}

	void ButtonAcceptAll()
	{
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
		if (SocialData.mFriendsRequest.Count <= 0)
		{
			Toast.Show("当前无好友请求");
			return;
		}
		// This sends a single accept message with the player's game id and a friend id of zero;
		// the local request map isn't changed here.
		var recvData = new CMD_G_Friend_ARG
		{
			dwUserID = PlayerInfo.m_dwGameID,
			dwF_UID = 0U,
			cF_NickName = string.Empty
		};
		byte[] sendData = Converter.Struct2Bytes(recvData);
		HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_ACCEPT);
	}

	void ButtonRefuseAll()
	{
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
		if (SocialData.mFriendsRequest.Count <= 0)
		{
			Toast.Show("当前无好友请求");
			return;
		}
		var recvData = new CMD_G_Friend_ARG
		{
			dwUserID = PlayerInfo.m_dwGameID,
			dwF_UID = 0U,
			cF_NickName = string.Empty
		};
		byte[] sendData = Converter.Struct2Bytes(recvData);
		HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REJECT);

	}

	void ButtonTeamChat()
	{
		SocialWnd.Destroy();
		MasterChat.SetChatType(ChatChannelType.TEAM);
		MasterWnd2.Create("WndChat", null, null, EventBlocker.EventBlockType.Cancel);
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
	}

	void ButtonAddBackList()
	{
		WndFindFriend.Show(SocialType.BlackList);
	}

	void ButtonChangeType(GameObject go)
	{
		int id = 0;
		// A tab name that doesn't parse leaves id at 0, and clicking the current tab does nothing.
		int.TryParse(go.name, out id);
		if (mType == (SocialType)id)
		{
			return;
		}
		
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
		mType = (SocialType)id;
		InterfaceInit(mType);
	}

	static public List<ValueType> SortPinYin(XMap<uint, object> idToNames)
	{
		if (idToNames.Count <= 0)
		{
			return new List<ValueType>();
		}
	
		Dictionary<object, ValueType> dic = new Dictionary<object, ValueType>();
		foreach (var p in idToNames)
		{
			// Names become the keys here, so when two users share a name only the last id read is
			// kept and the other user drops out of the result; values must be strings for the cast
			// below.
			dic[p.Value] = p.Key;
		}

		string[] arr = new string[dic.Count];
		int k = 0;
		foreach (var p in dic)
		{
			arr[k++] = (string)p.Key;
		}
		Array.Sort(arr, StringComparer.Create(System.Globalization.CultureInfo.GetCultureInfo("zh-CN"), false));
		List<ValueType> ids = new List<ValueType>();
		foreach (var p in arr)
		{
			ids.Add(dic[p]);
		}
		return ids;
	}
}
