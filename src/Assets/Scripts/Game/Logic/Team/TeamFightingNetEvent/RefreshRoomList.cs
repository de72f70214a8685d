/*
 * Polls the server for the room list. Setting the static mState to WaitMessage starts a countdown
 * from mRefreshTime; when it runs out, SendRefresh posts an update request and goes back to
 * WaitMessage, repeating until mState is set to NULL. Start resets mState to NULL.
 */
using UnityEngine;

public enum RefreshRoomState
{
	NULL,
	WaitMessage,
	CountTime,
	SendRefresh
}

public class RefreshRoomList : MonoBehaviour {

	public float mRefreshTime = 10.0f;

	public float mDelayTiem;

	public static RefreshRoomState mState;

	void Start () {
		mState = RefreshRoomState.NULL;
		mDelayTiem = mRefreshTime;
	}
	
	void Update () {
		switch(mState)
		{
			case RefreshRoomState.NULL:
				break;
			case RefreshRoomState.WaitMessage:
				mDelayTiem = mRefreshTime;
				mState = RefreshRoomState.CountTime;
				break;
			case RefreshRoomState.CountTime:
				mDelayTiem -= Time.deltaTime;
				if(mDelayTiem <= 0.0f)
				{
					mState = RefreshRoomState.SendRefresh;
				}
				break;
			case RefreshRoomState.SendRefresh:
				// Going back to WaitMessage first restarts the countdown on the next frame.
				mState = RefreshRoomState.WaitMessage;
				CMD_G_TeamDuplicateEnter recvData;
				recvData = new CMD_G_TeamDuplicateEnter
				{
					dwUserID = PlayerInfo.m_dwGameID,

				};
				byte[] sendData = Converter.Struct2Bytes(recvData);
				HandleGameNetMessage.PostNetData(sendData, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_UPDATROOM);

				break;
			default:
				break;
		}
	}
}
