/*
 * Shows one joinable team-dungeon room as a list entry and joins it when clicked. Create
 * instantiates the prefab and calls init, which reuses TeamScene.Init for the scene name, level
 * and power labels and then adds the room number and member count. OnClick runs a fixed chain of
 * checks and stops at the first one that fails: scene unlocked, difficulty unlocked, level,
 * stamina. It then either sends the join request or asks for confirmation when no reward attempts
 * are left. SendAddRoomMessage is static, so code outside this class can also send a join request
 * by room id.
 */
using UnityEngine;

public class TeamRoomList : TeamScene
{
    CMD_G_TeamDuplicateRoom mRoomData;
    public UILabel mLabelPeopleNum;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

    }

    public void init(CMD_G_TeamDuplicateRoom roomData)
    {
        mRoomData = roomData;
        // The base Init must run first, because it writes the scene name into mLabelName, and the
        // next line wraps that text.
        Init(mRoomData.iSceneID, mRoomData.iDifficulty);

        mLabelName.text = "[692A00]NO." + mRoomData.iRoomID + "  " + mLabelName.text + "[-]";
        // The member count is shown out of a fixed capacity of 3; for example, iCount 2 gives
        // "2/3".
        mLabelPeopleNum.text = "[FFEEAC]" + mRoomData.iCount  + "/" + 3 + "[-]";
    }

    void OnClick()
    {
        if (!TeamDuplicateData.mScenesInfo.ContainsKey(mRoomData.iSceneID))
        {
            Toast.Show("该场景您尚未开启", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        // The difficulty value indexes the scene's iDifficulty array, and a value of 0 or less
        // there means this difficulty is still locked.
        if (((TeamDuplicateSceneData)(TeamDuplicateData.mScenesInfo[mRoomData.iSceneID])).mSceneInfo.iDifficulty[mRoomData.iDifficulty] <= 0)
        {
            Toast.Show("该场景难度您尚未开启", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
        if (masterInfo.iGrade < mTeamDuplicate.iOpenGrade)
        {
            Toast.Show("等级不足", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        // The stamina cost is added to the player's stamina as stored, so with 5 stamina and a
        // cost of -6 the sum is -1 and the join is refused.
        if (masterInfo.iStamina + mTeamDuplicate.iCostStamina < 0)
        {
            Toast.Show("体力不足", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }


        if (TeamDuplicateData.mRewardCount > 0)
        {
            SendAddRoomMessage(mRoomData.iRoomID);
        }
        else
        {
            // The method name "AddRoom" is passed as a string, so it must match the AddRoom method
            // below.
            MessageBox.Show(MessageBox.MB.CONFIRM, "奖励次数不足，无法获得奖励，是否进入？",
              gameObject, "AddRoom", null);
        }
    }
    public static void CreatePrefab(AssetBundleLoader.DelegateAdded finish = null)
    {
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/TeamDuplicate/TeamRoomList", finish);
    }
    public static void Create(GameObject parent, CMD_G_TeamDuplicateRoom roomData = new CMD_G_TeamDuplicateRoom(),
        AssetBundleLoader.DelegateAdded finish = null)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/TeamDuplicate/TeamRoomList", null,
        (GameObject go) =>
        {
            TeamRoomList comp = go.GetComponent<TeamRoomList>();
            comp.init(roomData);
            if (finish != null)
                finish(go);
        });
    }

    void AddRoom()
    {
        SendAddRoomMessage(mRoomData.iRoomID);
    }

    public static void SendAddRoomMessage(int roomID)
    {
        // The room state is set to JOIN before sending, so anything that reads mRoomState later
        // sees this request as a join.
        TeamDuplicateData.mRoomState = TeamRoomEnum.JOIN;
        CMD_G_TeamDuplicateAddRoom rs = new CMD_G_TeamDuplicateAddRoom();
        rs.dwUserID = PlayerInfo.m_dwGameID;
        rs.iRoomID = roomID;
        byte[] array = Converter.Struct2Bytes(rs);
        HandleGameNetMessage.SendNetData(array, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_ADDROOM);
    }
}
