/*
 * Scene list entry with two difficulty buttons. It creates a room or changes the current room's
 * scene, depending on TeamDuplicateData.mRoomState. Create sets mOpen before calling Init, and
 * Start later uses mOpen to decide which difficulty buttons are shown and wired to
 * ButtonDifficulty. Init first redraws the button highlights and then the shared labels. A
 * difficulty click changes mDifficulty and runs Init again, so the labels and highlight follow the
 * chosen difficulty.
 */
using UnityEngine;

public class TeamSceneList : TeamScene
{
    public GameObject[] mButtonDifficulty = new GameObject[2];
    public int[] mOpen = new int[2];
    /// <summary>
    /// Sprite index 0 is normal, index 1 is elite, and index 2 is the unselected look used for both
    /// buttons.
    /// </summary>
    readonly string[] spriteNames = new string[] { "bt_putong", "bt_jingying", "bt_weixuanzhogn" };

    // Use this for initialization
    void Start () 
    {
        for (int i = 0; i < 2; i++)
        {
            // A difficulty whose mOpen entry is 0 or less has its button hidden, so it cannot be
            // picked.
            if (mOpen[i] > 0)
            {
                GlobalMethod.RegistObjectMessage(mButtonDifficulty[i], gameObject,
                    "ButtonDifficulty", UIButtonMessage.Trigger.OnClick, true);
                mButtonDifficulty[i].SetActive(true);
            }
            else
            {
                mButtonDifficulty[i].SetActive(false);
            }
        }
	}

	// Update is called once per frame
	void Update () 
    {
	}

    public override void Init(int sceneID, int difficulty)
    {
        ButtonInit(difficulty, mOpen);
        // The button highlight must be set before base.Init. The difficulty value must be 0 or 1,
        // because it indexes both two-element arrays.
        base.Init(sceneID, difficulty);
    }

    private void ButtonInit(int difficulty, int[] open)
    {
        UISprite[] bgSprite = new UISprite[2];

        // Both buttons are first reset to the unselected sprite. The second button is mirrored by
        // a negative x scale so the two share one image.
        for (int i = 0; i < 2; i++)
        {
            bgSprite[i] = mButtonDifficulty[i].transform.FindChild("Background").GetComponent<UISprite>();
            bgSprite[i].spriteName = spriteNames[2];
            bgSprite[i].MakePixelPerfect();
            if (i == 1)
                bgSprite[i].transform.localScale = new Vector3(
                    -Mathf.Abs(bgSprite[i].transform.localScale.x), bgSprite[i].transform.localScale.y,
                    bgSprite[i].transform.localScale.z);
        }

        // Only the chosen button gets its own sprite and a positive x scale. For example,
        // difficulty 1 shows "bt_jingying" on the second button, no longer mirrored, while the
        // first button stays unselected.
        bgSprite[difficulty].spriteName = spriteNames[difficulty];
        bgSprite[difficulty].MakePixelPerfect();
        bgSprite[difficulty].transform.localScale = new Vector3(
            Mathf.Abs(bgSprite[difficulty].transform.localScale.x), bgSprite[difficulty].transform.localScale.y,
            bgSprite[difficulty].transform.localScale.z);
    }

    public void ButtonDifficulty(GameObject go)
    {
        // The difficulty is read from the button's GameObject name, so the buttons must be named
        // "0" and "1". Convert.ToInt32 throws a FormatException on a name that is not a number.
        mDifficulty = System.Convert.ToInt32(go.name);
        Init(mSceneID, mDifficulty);
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
    }

    public void OnClick()
    {
        if (TeamDuplicateData.mRoomState == TeamRoomEnum.CREATE)
        {
            if (TeamDuplicateData.mRewardCount > 0)
            {
                CreateRoom();
            }
            else
            {
                // "CreateRoom" is passed as a method name string and must match the CreateRoom
                // method below.
                MessageBox.Show(MessageBox.MB.CONFIRM, "奖励次数不足，无法获得奖励，是否创建？",
                  gameObject, "CreateRoom", null);
            }
        }
        else if (TeamDuplicateData.mRoomState == TeamRoomEnum.SCENE_CHANGE)
        {
            CMD_G_TeamDuplicateChangeRoomInfo rs = new CMD_G_TeamDuplicateChangeRoomInfo();
            rs.dwUserID = PlayerInfo.m_dwGameID;
            // The room change request carries whichever scene and difficulty this entry currently
            // shows.
            rs.iSceneID = mSceneID;
            rs.iDifficulty = mDifficulty;
            byte[] array = Converter.Struct2Bytes(rs);
            HandleGameNetMessage.SendNetData(array, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_CHANGEROOMINFO);
        }
        else
        {
            Debug.LogError("点击场景错误，" + TeamDuplicateData.mRoomState);
        }
    }

    public static void Create(GameObject parent, int sceneID, int difficulty, int[] open, 
        AssetBundleLoader.DelegateAdded func = null)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/TeamDuplicate/SceneList", null,
            (GameObject go) =>
            {
                TeamSceneList comp = go.GetComponent<TeamSceneList>();
                comp.mOpen = open;
                comp.Init(sceneID, difficulty);

                if (func != null)
                    func(go);
            });
    }

    void CreateRoom()
    {
        TeamDuplicateData.CreateRoom(mSceneID, mDifficulty);
    }
}
