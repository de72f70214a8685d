/*
 * Team room window. It shows up to three members from the shared TeamDuplicateData.mTeamRoomData,
 * sets the buttons for owner or member, and sends leave, begin and ready requests. The owner can
 * tick an auto-start box. onStateChange then arms a 5-second countdown that calls ButtonBattle
 * once the room has 3 or more members who are all ready. UpdateDisplay takes new room info, a
 * selected user, or null to refresh, and after Start it also rechecks the countdown.
 */
using System.Collections.Generic;
using UnityEngine;

public class WndTeamRoom : MasterWnd
{
	// 统一使用, 到 update display 那里统一调用
	public bool mIsCheck
	{
		// Stored only in the checkbox, so the value is lost when the window goes away unless
		// OnDestroy copies it out.
		set
		{
			mAutoCheck.isChecked = value;
		}
		get
		{
			return mAutoCheck.isChecked;
		}
	}
	
	public TeamRoomInfo mRoomInfo;

	public GameObject mButtonExitRoom;
	public GameObject mButtonInvite;
	public GameObject mButtonBattle;
	public UICheckbox mAutoCheck;

	public List<TeamUserSlot> mUserInfoList;

	public UILabel mLabelRewardNum;

	/// <summary>
	/// Countdown length in seconds used by the auto start.
	/// </summary>
	float mAutoTime = 5.0f;
	bool mAutoStart;
	float mDelayTime;

	public bool mIsReady;

	bool mIsInit;

	void Start()
	{
		TeamDuplicateData.mAutoCheck = false;

		// Runs before mIsInit is set, so this first refresh does not check the auto start.
		UpdateDisplay(null);

		mAutoCheck.eventReceiver = this.gameObject;
		mAutoCheck.functionName = "onStateChange";
		// The shared flag was just set to false, so the box always starts unticked.
		mIsCheck = TeamDuplicateData.mAutoCheck;

		GlobalMethod.RegistObjectMessage(mButtonExitRoom, this.gameObject, "ButtonExitRoom", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(mButtonInvite, this.gameObject, "ButtonInvite", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(mButtonBattle, this.gameObject, "ButtonBattle", UIButtonMessage.Trigger.OnClick, true);

		mIsQuickExit = false;

		mIsInit = true;

		ButtonChat.SetChatWndParen(gameObject);

		GuideArrow.Continue();
	}

	void Update()
	{
		if (mAutoStart)
		{
			// Counts down from mAutoTime and fires ButtonBattle once, e.g. with 5 s at 60 fps it
			// fires after about 300 frames.
			mDelayTime -= Time.deltaTime;
			if (mDelayTime < 0.0f)
			{
				mAutoStart = false;
				ButtonBattle();
			}
		}
	}

	// auto battle select
	public void onStateChange()
	{
		// Any call cancels a running countdown. Because UpdateDisplay also calls this, every room
		// update restarts the 5 seconds when the conditions still hold.
		mAutoStart = false;

		if (mIsRoomOnwer && mIsCheck &&
		     (TeamDuplicateData.mTeamRoomData.GetTeamUserNum() >= 3) &&
		     TeamDuplicateData.mTeamRoomData.mIsAllReady)
		{
			mDelayTime = mAutoTime;
			mAutoStart = true;
		}
	}

	public static bool mIsQuickExit = false;

	public CMD_G_TeamDuplicateRoomInfo mRoomData
	{
		get
		{
			// Reads and writes the shared room data, so other windows see the same room info.
			return TeamDuplicateData.mTeamRoomData.mRoomInfo;
		}
		set
		{
			TeamDuplicateData.mTeamRoomData.mRoomInfo = value;
		}
	}

	public bool mIsRoomOnwer
	{
		get
		{
			// The local player owns the room when the room master ID equals their game ID.
			return mRoomData.dwRoomMasterID == PlayerInfo.m_dwGameID ? true : false;
		}
	}

	public override void UpdateDisplay(System.Object obj)
	{
		SelectUser su = new SelectUser();
		if (obj != null)
		{
			// Types other than room info or SelectUser are ignored with no refresh, while null
			// just redraws.
			if (obj is CMD_G_TeamDuplicateRoomInfo)
				mRoomData = (CMD_G_TeamDuplicateRoomInfo)obj;
			else if (obj is SelectUser)
				su = (SelectUser)obj;
			else
				return;
		}

		if (mIsInit)
			onStateChange();

		mRoomInfo.Init(mRoomData.iSceneID, mRoomData.iDifficulty);

		G_ValueRange valueRange = new G_ValueRange();
		ScriptInfo.GetValueRange(1300, ref valueRange);

		CMD_G_MasterData data = TownMain.GetMasterInfo();
		int num = (int)valueRange.fMinVal - data.iTeamDuplicateFightingTimes;
		mLabelRewardNum.text = "剩余奖励次数：" + (num > 0 ? num : 0);
		
		int start = 0;
		for (int i = 0; i < 3; ++i)
		{
			// i walks the three on-screen slots and start walks UserInfo; they drift apart only
			// when a seat is skipped below.
			mUserInfoList[i].bActivate = mIsRoomOnwer;
			// 当选择是自己的头像的时候跳转到第二位上
			if (Unit.goTemp != null && mIsRoomOnwer && su.userID != 0 &&
				su.userID == mRoomData.UserInfo[start].dwUserID)
			{
				// When the owner has selected a user in seat start, that seat is skipped and slot
				// i is left as is. For example, a selection in seat 0 leaves slot 0 unchanged and
				// slots 1 and 2 show seats 1 and 2.
				++start;
				continue;
			}

			// A user ID of 0 marks an empty seat, whose status and info are hidden and whose user
			// object is removed.
			if (mRoomData.UserInfo[start].dwUserID != 0)
			{
				mUserInfoList[i].gameObject.SetActive(true);
				mUserInfoList[i].AddObj(TeamUserInit(mRoomData.UserInfo[start].dwUserID), null);
				mUserInfoList[i].mGoStatus.SetActive(true);
				mUserInfoList[i].mGoUserInfo.SetActive(true);
			}
			else
			{
				mUserInfoList[i].mGoStatus.SetActive(false);
				mUserInfoList[i].mGoUserInfo.SetActive(false);
				if (mUserInfoList[i].Obj != null)
					mUserInfoList[i].RemoveObj(null);
			}

			if (PopupButtons.mPopupButtons != null)
			{
				int seat = -1;
				// The popup's parent name holds its seat number. The popup is closed when that
				// seat now holds the popup's user or is empty.
				int.TryParse(PopupButtons.mPopupButtons.transform.parent.name, out seat);
				if (seat == start)
				{
					if (PopupButtons.mUserData.dwF_UID == mRoomData.UserInfo[start].dwUserID || mRoomData.UserInfo[start].dwUserID == 0)
						Destroy(PopupButtons.mPopupButtons);
				}
			}
			start++;
		}

		ButtonInit();
	}

	public static TeamUserStruct TeamUserInit(uint userID)
	{
		int temp = TeamDuplicateData.mTeamRoomData.GetPositionOrder(userID);
		// Users not found in the room get a default struct.
		if (temp < 0)
			return new TeamUserStruct();

		CMD_G_TeamDuplicateRoomInfo roomData = TeamDuplicateData.mTeamRoomData.mRoomInfo;
		TeamUserStruct slotData = new TeamUserStruct();
		slotData.dwUserID = roomData.UserInfo[temp].dwUserID;
		slotData.cUserName = roomData.UserInfo[temp].cUserName;
		slotData.iFightingPower = roomData.UserInfo[temp].iFightingPower;
		slotData.iGrade = roomData.UserInfo[temp].iGrade;
		slotData.iOccupation = roomData.UserInfo[temp].iOccupation;
		// Status comes from iStatus at the same seat index as the user info.
		slotData.status = roomData.iStatus[temp];
		slotData.isRoomOnwer = (slotData.dwUserID == roomData.dwRoomMasterID) ? true : false;
		slotData.EquipedElmData = roomData.UserInfo[temp].EquipedElmData;

		return slotData;
	}

	public void ButtonInit()
	{
		UILabel buttonUILabel = mButtonBattle.GetComponentInChildren<UILabel>();
		if (mIsRoomOnwer)
		{
			// Owners see the start label, the invite button and the auto checkbox. Members see a
			// ready or cancel label chosen by mIsReady.
			buttonUILabel.text = "开始战斗";
			mButtonInvite.SetActive(true);
			mAutoCheck.gameObject.SetActive(true);
		}
		else
		{
			if (mIsReady) mButtonBattle.GetComponentInChildren<UILabel>().text = "取消准备";
			else mButtonBattle.GetComponentInChildren<UILabel>().text = "准  备";
			mButtonInvite.SetActive(false);
			mAutoCheck.gameObject.SetActive(false);
		}

		foreach (var obj in mUserInfoList)
		{
			if (obj.Obj != null)
			{
				// Only slots holding a user with a non-zero ID refresh their ready state.
				if (obj.Obj.Data.dwUserID > 0)
				{
					obj.ReadyInit();
				}
			}
		}
	}

	public override void OnButtonExit(GameObject go)
	{
		// A leave request is sent whenever the player is still in a room, but the window is only
		// closed here when go is null, which also marks a quick exit.
		ButtonExitRoom();
		if (go == null)
		{
			mIsQuickExit = true;
			base.OnButtonExit(go);
		}
	}

	public static void SendMessageExitRoom()
	{
		TeamDuplicateData.mRoomState = TeamRoomEnum.NULL;
		CMD_G_TeamDuplicateLeave cmd = new CMD_G_TeamDuplicateLeave();
		cmd.dwUserID = PlayerInfo.m_dwGameID;
		// The destination is the sender, so this request removes the local player.
		cmd.dwDstID = cmd.dwUserID;
		byte[] buf = Converter.Struct2Bytes(cmd);
		HandleGameNetMessage.SendNetData(buf, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVE);
	}

	void ButtonExitRoom()
	{
		if (TeamDuplicateData.mTeamRoomData.IsInRoom())
		{
			SendMessageExitRoom();
		}
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
	}

	void ButtonInvite()
	{
		WndInvite.Show(mRoomData.iRoomID, mRoomData.iSceneID, mRoomData.iDifficulty, this.gameObject, delegate(System.Object param)
		{
			WndInvite go = (WndInvite)param;
			go.transform.localPosition = new Vector3(0, 0, -10);
			AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
		});
	}

	void ButtonBattle()
	{
		// Ignored while the player is already in battle.
		if (MasterData.Status == MasterData.MasterStatus.STAT_BATTLE)
			return;

		int emptySlot = MasterItem.CalcEmptySlot(100);
		if (emptySlot <= 0)
		{
			// With no free bag space a confirm box is shown, which calls CheckBattle by name on
			// this object when confirmed.
			MessageBox.Show(MessageBox.MB.CONFIRM, "您的背包已满，将无法获得奖励物品，是否继续？", gameObject, "CheckBattle");
		}
		else
		{
			CheckBattle();
		}
	}

	void CheckBattle()
	{
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
		if (mIsRoomOnwer)
		{
			// The owner needs at least 3 members, all ready, and enough stamina before the begin
			// request is sent.
			if (TeamDuplicateData.mTeamRoomData.GetTeamUserNum() < 3)
			{
				Toast.Show("至少" + 3 + "个人才能开始战斗", null, "DynamicPrefabs/UIToast/Toast");
				return;
			}

			if (!TeamDuplicateData.mTeamRoomData.mIsAllReady)
			{
				Toast.Show("队员未准备", null, "DynamicPrefabs/UIToast/Toast");
				return;
			}

			G_TeamDuplicate teamDuplicate = new G_TeamDuplicate();
			ScriptInfo.GetTeamDuplicate(mRoomData.iSceneID, mRoomData.iDifficulty, ref teamDuplicate);

			CMD_G_MasterData data = TownMain.GetMasterInfo();
			// The stamina cost is added, so it is taken as a non-positive amount, e.g. stamina 5
			// with cost -6 gives -1, which is too little.
			if (data.iStamina + teamDuplicate.iCostStamina < 0)
			{
				Toast.Show("体力不足", null, "DynamicPrefabs/UIToast/Toast");
				return;
			}

			CMD_G_TeamDuplicateBegin room = new CMD_G_TeamDuplicateBegin();
			room.dwUserID = PlayerInfo.m_dwGameID;
			room.iRoomID = mRoomData.iRoomID;

			byte[] buf = Converter.Struct2Bytes(room);
			HandleGameNetMessage.SendNetData(buf, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_BEGIN);
		}
		else
		{
			// Members send this same ready request whether they are getting ready or cancelling.
			CMD_G_TeamDuplicateReady ready = new CMD_G_TeamDuplicateReady();
			ready.dwUserID = PlayerInfo.m_dwGameID;
			ready.iRoomID = mRoomData.iRoomID;

			byte[] buf = Converter.Struct2Bytes(ready);
			HandleGameNetMessage.SendNetData(buf, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_READY);
		}
	}

	public void SetReady()
	{
		// Flips the local ready flag that ButtonInit reads for the member's button label.
		mIsReady = !mIsReady;
	}

	protected override void OnDestroy()
	{
        TeamDuplicateData.mAutoCheck = mIsCheck;
		base.OnDestroy();
	}
}
