/*
 * Lists suggested friends and lets the player send a friend request to all of them at once. Start
 * asks the server for pushed friends under the player's game ID and wires ButtonAll. UpdateDisplay
 * starts InitDisplay, which loads the row prefab and, in its callback, rebuilds the rows from
 * SocialData.mFriendsPush. Exiting closes this window and reopens the friend list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WndFriendPush : SocialWnd
{
	public GameObject mUserList;

	public GameObject mButtonAll;

	private void Start()
	{
		CMD_G_Friend_Push cMD_G_Friend_Push = new CMD_G_Friend_Push();
		cMD_G_Friend_Push.dwUserID = PlayerInfo.m_dwGameID;
		byte[] buf = Converter.Struct2Bytes<CMD_G_Friend_Push>(cMD_G_Friend_Push);
		HandleGameNetMessage.SendNetData(buf, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_PUSH);
		GlobalMethod.RegistObjectMessage(this.mButtonAll, base.gameObject, "ButtonAll", UIButtonMessage.Trigger.OnClick, true);
	}

	private void Update()
	{
	}

	private void PrepareInit()
	{
		// Rows are added through AddChild by the same path, so they are built only after this
		// load's callback.
		AssetBundleLoader.LoadPrefab("DynamicPrefabs/Social/PushList", delegate(GameObject go)
		{
			this.initDisplay();
		});
	}

	private void initDisplay()
	{
		// The list is rebuilt from scratch on every update.
		GlobalMethod.DestroyChildren(this.mUserList.transform);
		int num = 0;
		Debug.LogError(SocialData.mFriendsPush.Count);
		foreach (KeyValuePair<uint, object> current in SocialData.mFriendsPush)
		{
			GameObject gameObject = AssetBundleLoader.AddChild("DynamicPrefabs/Social/PushList", this.mUserList);
			// Each row is named after the suggested user's ID.
			gameObject.name = ((CMD_G_FriendData)current.Value).dwF_UID.ToString();
			UserList component = gameObject.GetComponent<UserList>();
			component.Create(SocialType.FriendPush, (CMD_G_FriendData)current.Value, true, null, null);
			// Rows sit 48 units apart: row 0 at y -16 and row 2 at y -112.
			gameObject.transform.localPosition = new Vector3(226f, (float)(-16 - num * 48), 0f);
			num++;
		}
	}

	protected override IEnumerator InitDisplay()
	{
		this.PrepareInit();
		// The coroutine only starts the load and yields once; rows appear when the load callback
		// runs.
		yield return 1;
		yield break;
	}

	public override void UpdateDisplay(object obj = null)
	{
		base.StartCoroutine(this.InitDisplay());
	}

	private void ButtonAll()
	{
		// With no suggestions, a toast is shown and nothing is sent.
		if (SocialData.mFriendsPush.Count <= 0)
		{
			Toast.Show("当前无好友可以添加", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}
		// One entry per suggested user, each carrying the player's ID, the target ID and the
		// nickname, all sent in a single message.
		CMD_G_Friend_ARG[] array = new CMD_G_Friend_ARG[SocialData.mFriendsPush.Count];
		int num = 0;
		foreach (KeyValuePair<uint, object> current in SocialData.mFriendsPush)
		{
			CMD_G_Friend_ARG cMD_G_Friend_ARG = new CMD_G_Friend_ARG();
			cMD_G_Friend_ARG.dwUserID = PlayerInfo.m_dwGameID;
			cMD_G_Friend_ARG.dwF_UID = ((CMD_G_FriendData)current.Value).dwF_UID;
			cMD_G_Friend_ARG.cF_NickName = ((CMD_G_FriendData)current.Value).cF_NickName;
			array[num] = cMD_G_Friend_ARG;
			num++;
		}
		byte[] bytes = Converter.Structs2Bytes<CMD_G_Friend_ARG>(array);
		HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST);
	}

	public override void OnButtonExit(GameObject go)
	{
		// The current social window is destroyed before the friend tab is created.
		SocialWnd.Destroy();
		WndSocial.Create(SocialType.Friend);
	}
}
