/*
 * Team-duplicate lobby. Start registers the create, find and quick-join buttons, clears the shared
 * room list and sends the enter request. Each UpdateDisplay reruns InterfaceInit, which shows the
 * remaining reward count and sorts TeamDuplicateData.mRoomList (all rooms or one scene). It then
 * fills room slots, reusing existing slot objects before creating new ones, and places them in
 * pages of 3 by 2. Find takes its room ID from the input text, parsed when the input loses focus,
 * and sends a join request after checking that the room exists and is not full.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class WndTeamDuplicate : MasterWnd
{
	public Number mNumberReward;
	public UILabel mLabelRewardNum;
	public TeamUserInfo mTeamUserInfo;

	public GameObject mButtonCreate;
	public GameObject mButtonFind;
	public GameObject mButtonQuickJoin;
	public SortRoom mSortRoom;

	public UIInput mInputFind;

	public GameObject mGoRoomList;
	public UIPanel mPanelClip;

	UISwitchablePanel mSwitchablPanel;
	
	const int mRoomCols = 3;
	const int mRoomRows = 2;

	/// <summary>
	/// Room slots keyed by slot index times SortRoom.mSortKey, not by room ID; both the creation
	/// and the reuse code in InterfaceInit build keys this way.
	/// </summary>
	XMap<int, System.Object> mTeamRoomList = new XMap<int, System.Object>();

	void Start()
	{
		mSwitchablPanel = mPanelClip.GetComponent<UISwitchablePanel>();
		mSwitchablPanel.onSwitchFinished = null;
		mSortRoom.Init();
		// 注册按钮事件
		GlobalMethod.RegistObjectMessage(mButtonCreate, this.gameObject, "ButtonCreate", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(mButtonFind, this.gameObject, "ButtonFind", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(mButtonQuickJoin, this.gameObject, "ButtonQuickJoin", UIButtonMessage.Trigger.OnClick, true);
		// The shared room list is emptied before the enter request goes out.
		TeamDuplicateData.mRoomList.Clear();

		// 发送进入消息
		CMD_G_TeamDuplicateEnter cmd = new CMD_G_TeamDuplicateEnter();
		cmd.dwUserID = PlayerInfo.m_dwGameID;
		byte[] buf = Converter.Struct2Bytes(cmd);
		HandleGameNetMessage.SendNetData(buf, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_ENTER);
	}

	/// <summary>
	/// Set while the find input has focus, so the frame after focus is lost submits its text once.
	/// </summary>
	bool isCheck;
	void Update()
	{
		if (mInputFind.selected)
		{
			isCheck = true;
		}
		else
		{
			if (!isCheck) return;
			isCheck = false;
			OnSubmit(mInputFind.label.text);
		}
	}
	
	/// <summary>
	/// Places a slot by index in pages of mRoomCols by mRoomRows (6 per page), with each page
	/// shifted right by one page width.
	/// </summary>
	void AsignSlot(TeamRoomList room, int idx)
	{
		int offsetX = 7;
		int space = 8;

		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(room.transform);
		int offsetY = 15;
		float wSize = b.size.x;
		float hSize = b.size.y + offsetY;
		// Page number, e.g. idx 7 gives tp = 1.
		int tp = idx / (mRoomCols * mRoomRows);

		// Page width: left margin, three slot widths and a gap; with 200-wide slots this is 7 +
		// 600 + 8 = 615.
		float delta = offsetX + wSize * mRoomCols + space;
		float tpDt = tp * delta;

		// Row comes from (-idx % 6) / 3 in integer math, e.g. idx 4 gives -1 (row 1) and idx 7
		// gives 0 (row 0). With 200x100 slots (hSize 115), idx 4 lands at x = 7 + 200 + 100 = 307,
		// y = -115 - 50 = -165, and idx 7 at x = 7 + 615 + 200 + 100 = 922, y = -50.
		room.transform.localPosition = new Vector3((float)offsetX + tpDt + (float)(idx % mRoomCols) * b.size.x + b.size.x / 2f
			, -idx % (mRoomRows * mRoomCols) / mRoomCols * hSize - b.size.y / 2f
			, room.transform.localPosition.z);
	}

	protected IEnumerator InterfaceInit()
	{
		CMD_G_MasterData masterData = TownMain.GetMasterInfo();
		mTeamUserInfo.Init(masterData.cNickName, masterData.iOccupation, masterData.iGrade, MasterData.CalcMasterFightingPower());

		mSortRoom.Init();

		G_ValueRange value = new G_ValueRange();
		ScriptInfo.GetValueRange(1300, ref value);

		// Remaining rewards are range 1300's fMinVal minus fights already done, shown clamped at
		// 0, e.g. 5 and 7 give "0/5".
		int num = (int)value.fMinVal - masterData.iTeamDuplicateFightingTimes;
		mLabelRewardNum.text = (num > 0 ? num : 0) + "/" + (int)value.fMinVal;
		mNumberReward.SetValue((num > 0 ? num : 0).ToString());

		yield return 1;

		List<System.Object> roomList;
		// A negative mSceneID means no scene filter, so all rooms are sorted.
		if (mSortRoom.mSceneID < 0)
			roomList = SortRoom.SortRoomList(TeamDuplicateData.mRoomList);
		else
			roomList = SortRoom.SortByID(TeamDuplicateData.mRoomList, mSortRoom.mSceneID);
		
		// lastCount is how many slot objects already exist. The first lastCount rooms reuse them,
		// and later rooms get new slots.
		int lastCount = mTeamRoomList.Count;
		int count = 0;
		TeamRoomList.CreatePrefab((GameObject go) =>
		{
			foreach (CMD_G_TeamDuplicateRoom data in roomList)
			{
				if (lastCount <= 0)
				{
					TeamRoomList.Create(mGoRoomList, data, delegate(GameObject param)
					{
						var temp = param.GetComponent<TeamRoomList>();
						temp.gameObject.GetComponent<UISwitchPanelContants>().switchablePanel = mSwitchablPanel;
						// New slots are keyed by the map's size at callback time, so keys stay in
						// the same index-times-mSortKey form used for reuse.
						mTeamRoomList[mTeamRoomList.Count * SortRoom.mSortKey] = temp;
						AsignSlot(temp, count);
					});
				}
				else
				{
					TeamRoomList temp = (TeamRoomList)mTeamRoomList[count * SortRoom.mSortKey];
					temp.init(data);
					temp.gameObject.SetActive(true);
					AsignSlot(temp, count);
				}
				count++;
				lastCount--;
				mSwitchablPanel.ResetPosition();
			}
			// 隐藏多余的组件, 以免再次排序的时候出问题
			for (int i = 0; i < lastCount; i++)
			{
				TeamRoomList temp = (TeamRoomList)mTeamRoomList[(count + i) * SortRoom.mSortKey];
				temp.gameObject.SetActive(false);
			}
		});
	}
	
	public override void UpdateDisplay(System.Object obj)
	{
		// Each call starts a fresh InterfaceInit coroutine.
		StartCoroutine(InterfaceInit());
	}
	
	void ButtonCreate()
	{
		TeamDuplicateData.mRoomState = TeamRoomEnum.CREATE;
		WndBase.Create("TeamDuplicate/PanelTeamMap", this.gameObject, delegate(GameObject go)
		{
			// The map panel is opened at z = -33 so it sits in front of this window.
			go.transform.localPosition = new Vector3(0, 0, -33f);
		});
	}

	void ButtonQuickJoin()
	{
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
		TeamDuplicateData.mRoomState = TeamRoomEnum.JOIN;

		CMD_G_TeamDuplicateFastAddRoom cmd = new CMD_G_TeamDuplicateFastAddRoom();
		cmd.dwUserID = PlayerInfo.m_dwGameID;
		byte[] buf = Converter.Struct2Bytes(cmd);
		HandleGameNetMessage.SendNetData(buf, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_FASTADDROOM);
	}

	int mFindRoomId;
	public void OnSubmit(string text)
	{
		// TryParse leaves 0 on failure, so "12a" clears the input, while "007" is rewritten as
		// "7".
		int.TryParse(text, out mFindRoomId);
		mInputFind.text = mFindRoomId.ToString();
		if (mFindRoomId <= 0) mInputFind.text = string.Empty;
	}

	void ButtonFind()
	{
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
		if (!TeamDuplicateData.IsRoomExit(mFindRoomId))
		{
			Toast.Show("房间号不存在", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}

		// Rooms holding 3 or more members count as full.
		if (((CMD_G_TeamDuplicateRoom)TeamDuplicateData.mRoomList[mFindRoomId]).iCount >= 3)
		{
			Toast.Show("房间人数已满", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}

		TeamDuplicateData.mRoomState = TeamRoomEnum.JOIN;

		CMD_G_TeamDuplicateAddRoom cmd = new CMD_G_TeamDuplicateAddRoom();
		cmd.dwUserID = PlayerInfo.m_dwGameID;
		// The join request carries the room's own iRoomID, read from the entry found under
		// mFindRoomId.
		cmd.iRoomID = ((CMD_G_TeamDuplicateRoom)TeamDuplicateData.mRoomList[mFindRoomId]).iRoomID;

		byte[] buf = Converter.Struct2Bytes(cmd);
		HandleGameNetMessage.SendNetData(buf, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_ADDROOM);
	}
}
