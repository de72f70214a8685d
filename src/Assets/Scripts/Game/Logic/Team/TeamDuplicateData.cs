/*
 * Static store for team-duplicate state shared across windows: scene info, the room list, the
 * current room, its state and the auto-check flag. mWindowState reports which window is open, and
 * CreateRoom sends the create-room request and pauses the guide arrow. Destroy resets the maps and
 * flags but leaves mTeamRoomData as it is.
 */
using UnityEngine;

public class TeamDuplicateData : MonoBehaviour
{
	public static XMap<int, object> mScenesInfo = new XMap<int, object>();
	public static XMap<int, object> mRoomList = new XMap<int, object>();
	public static TeamRoomData mTeamRoomData = new TeamRoomData();
	public static TeamRoomEnum mRoomState = TeamRoomEnum.NULL;
	public static bool mAutoCheck = false;
	public static TeamWindowEnum mWindowState
	{
		get
		{
			if (MasterWnd.GetInstance<WndTeamDuplicate>() != null)
			{
				return TeamWindowEnum.RoomList;
			}
			if (MasterWnd.GetInstance<WndTeamRoom>() != null)
			{
				return TeamWindowEnum.Room;
			}
			return TeamWindowEnum.NULL;
		}
	}

	public static int mRewardCount
	{
		get
		{
			G_ValueRange tableRange = new G_ValueRange();
			ScriptInfo.GetValueRange(1300, ref tableRange);
			CMD_G_MasterData master = TownMain.GetMasterInfo();
			// The remaining count is the table's minimum value minus the times already fought,
			// floored at 0; for example, 3 minus 5 gives 0.
			int ret = (int)tableRange.fMinVal - master.iTeamDuplicateFightingTimes;
			return ret >= 0 ? ret : 0;
		}
	}

	void Start()
	{

	}

	void Update()
	{

	}

	public static bool IsRoomExit(int id)
	{
		if (mRoomList.ContainsKey(id))
		{
			return true;
		}
		return false;
	}

	public static void CreateRoom(int sceneID, int difficulty)
	{
		var recvData = new CMD_G_TeamDuplicateCreateRoom 
		{ 
			dwUserID = PlayerInfo.m_dwGameID, 
			iSceneID = sceneID, 
			iDifficulty = difficulty
		};
		byte[] sendData = Converter.Struct2Bytes(recvData);
		HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_CREATEROOM);

		GuideArrow.Pause();
	}

	public static void Destroy()
	{
		mScenesInfo.Clear();
		mRoomList.Clear();
		mRoomState = TeamRoomEnum.NULL;
		mAutoCheck = false;
	}
}
