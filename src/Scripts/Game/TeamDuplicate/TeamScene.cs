/*
 * Base view for a team-dungeon scene entry, shared by room and scene list items. Init stores the
 * scene id and difficulty, and every text label is built from the config row that mTeamDuplicate
 * looks up for that pair.
 */
using UnityEngine;

public class TeamScene : MonoBehaviour {
    public UISprite mSpriteBackground;
    public UILabel mLabelName;
    public UILabel mLabelGrade;
    public UILabel mLabelPowerValue;

    protected int mSceneID;
    protected int mDifficulty;

    /// <summary>
    /// Each read runs a new ScriptInfo lookup into a fresh struct, so the value always matches the
    /// current mSceneID and mDifficulty.
    /// </summary>
    public G_TeamDuplicate mTeamDuplicate
    {
        get 
        {
            G_TeamDuplicate t = new G_TeamDuplicate();
            ScriptInfo.GetTeamDuplicate(mSceneID, mDifficulty, ref t);
            return t;
        }
    }
	// Use this for initialization
	void Start () 
    {
	}

	// Update is called once per frame
	void Update () 
    {
	}

    public virtual void Init(int sceneID, int difficulty)
    {
        mSceneID = sceneID;
        mDifficulty = difficulty;
        // The background alternates by scene id: scene 4 gives "win_fuben1" and scene 5 gives
        // "win_fuben2".
        mSpriteBackground.spriteName = "win_fuben" + (mSceneID % 2 + 1);

        mLabelName.text = "[692A00]" + ChatInput.BytesToString(mTeamDuplicate.cSceneName) + "[-]";
        mLabelGrade.text = "[FFEEAC]LV." + mTeamDuplicate.iOpenGrade + "[-]" + (difficulty > 0?
            "[FFFF00](精英)[-]":"[00FF00](普通)[-]");
        mLabelPowerValue.text = "[FFEEAC]推荐战斗力：" + mTeamDuplicate.iPowerValue + "[-]";
    }
}
