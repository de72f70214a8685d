/*
 * Switches the current dungeon difficulty between Normal and Hard from two buttons and shows which
 * one is chosen. The difficulty itself lives in DuplicateScenario.iDifficultyCur. Select sets it,
 * swaps the two button sprites and moves a loaded highlight onto the chosen button. When asked, it
 * also has enemyInfo refresh for the new difficulty. init applies the stored difficulty without
 * that refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeDifficulty : MonoBehaviour {
    private int difficulty { get { return DuplicateScenario.iDifficultyCur; } set { DuplicateScenario.iDifficultyCur = value; } }
    /// <summary>
    /// Looks up the fighting scene for the current world, scene and difficulty, converting the
    /// 0-based world and scene indices to 1-based config IDs.
    /// </summary>
    private G_FightingScene scenario {
        get {
            G_FightingScene data = new G_FightingScene();
            ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, DuplicateScenario.sceneSelectID + 1,
                                        DuplicateScenario.iDifficultyCur, ref data);
            return data;
        }
    }

    public WndEnemyInfo enemyInfo;
    public List<UISprite> sprite;
    public GameObject[] selectFrame;
    private List<string> listName = new List<string> {
        "Normal",
        "Hard"
    };

    private GameObject mGoLight;    //高亮框
    // Use this for initialization
    void Start() {
        // Select matches on the clicked object's name, so these parent objects must be named
        // "Normal" and "Hard".
        GlobalMethod.RegistObjectMessage(sprite[0].transform.parent.gameObject, gameObject, "Select", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(sprite[1].transform.parent.gameObject, gameObject, "Select", UIButtonMessage.Trigger.OnClick);
    }

    // Update is called once per frame
    void Update() {

    }

    public void init() {
        // Uses the stored difficulty as an index into listName, so it expects a value of 0 or 1.
        Select(listName[difficulty], false);
    }

    private void Select(GameObject go) {
        Debug.Log(go.name);
        Select(go.name, true);
    }
    private void Select(string objectName, bool flag) {  //flag 改变难度后刷新情报界面
        // Any earlier highlight is removed first; a name other than "Normal" or "Hard" then
        // returns without changing the difficulty.
        if (mGoLight != null) {
            GameObject.Destroy(mGoLight);
        }
        bool isHard = false;
        if (objectName == "Normal") {
            difficulty = (int)ScensEnterDifficult.SCENE_DIFFICULT_NORMAL;
            ChangeSprite(sprite[0], "win_putong_2");
            ChangeSprite(sprite[1], "win_jingying_1");
        } else if (objectName == "Hard") {
            difficulty = (int)ScensEnterDifficult.SCENE_DIFFICULT_HARD;
            ChangeSprite(sprite[0], "win_putong_1");
            ChangeSprite(sprite[1], "win_jingying_2");
            isHard = true;
        } else {
            return;
        }
        AssetBundleLoader.AddChild(sprite[isHard ? 1 : 0].transform.parent.gameObject, "DynamicPrefabs/Duplicate/Light1", null, delegate(GameObject go) {
            mGoLight = go;
            mGoLight.transform.localPosition = new Vector3(0f, 0f, -3f);
            selectFrame[0].SetActive(isHard ? false : true);
            selectFrame[1].SetActive(isHard);
            // init passes false, so the enemy info is refreshed only after a click.
            if (!flag) {
                return;
            }
            enemyInfo.InfoInit();
        });
    }
    private void ChangeSprite(UISprite sprite, string name) {
        sprite.spriteName = name;
        sprite.MakePixelPerfect();
    }
}
