/*
 * Shows the scene panel of the current team room. Init first runs TeamScene's setup for the scene
 * and difficulty, then prefixes the room number to the name, fills the drop list from the scene
 * reward and adjusts the layout. Only the room owner sees the tips and can click the scene button.
 * The click marks a scene change and opens the map panel.
 */
using UnityEngine;

public class TeamRoomInfo : TeamScene
{
    public DropType mDropList;
    public GameObject mButtonScene;
    public UILabel mLabelRoomID;
    public UILabel mLabelTips;
    public UISprite mSpriteFrame;

    void Start()
    {

    }

    void Update()
    {

    }

    public override void Init(int sceneID, int difficulty)
    {
        base.Init(sceneID, difficulty);
        mLabelName.text = "NO." + TeamDuplicateData.mTeamRoomData.mRoomInfo.iRoomID + "  " + mLabelName.text;
        G_SceneReward rd = new G_SceneReward();
        ScriptInfo.GetSceneReward(mSceneID, mTeamDuplicate.iRewardID, ref rd);
        mDropList.DropTypeInit(rd.iGoodsID, true);

        mLabelTips.gameObject.SetActive(TeamDuplicateData.mTeamRoomData.mIsRoomOnwer);
        // Owners get a taller frame (80 units high) to fit the visible tips label. Others get 50.
        if (TeamDuplicateData.mTeamRoomData.mIsRoomOnwer)
        {
            GlobalMethod.RegistObjectMessage(mButtonScene, this.gameObject, "ButtonScene", UIButtonMessage.Trigger.OnClick, true);
            mSpriteFrame.transform.localScale = new Vector3(mSpriteFrame.transform.localScale.x, 80.0f, 0f);
           
        }
        else
        {
            mSpriteFrame.transform.localScale = new Vector3(mSpriteFrame.transform.localScale.x, 50.0f, 0f);
        }
    }

    void ButtonScene()
    {
        // Marks a scene change as pending. When the server's RoomInfo for this player arrives,
        // this state falls to RoomInfo's default branch, which exits the window through
        // WndBase.wnd if a WndTeamMap exists.
        TeamDuplicateData.mRoomState = TeamRoomEnum.SCENE_CHANGE;
        WndBase.Create("TeamDuplicate/PanelTeamMap", transform.parent.gameObject, delegate(GameObject go) {
            go.transform.localPosition = new Vector3(0.0f, 0.0f, -33f);
        });
    }
}
