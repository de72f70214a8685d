/*
 * Steps the world map between world scenes with a left and a right button, wrapping from the first
 * world to the last and back. The current world index is kept in DuplicateWorldMap.entryIDTemp and
 * reached through worldMapID. Each button handler asks CheckOpen whether the neighbouring world
 * can be entered; if it can, the handler stores the new index and sends it through
 * DuplicateScenario.SendMessageEntryScene. Update shows or hides both buttons every frame, based
 * on DuplicateWorldMap.entryWorldSceneID.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {
    public GameObject leftButton;
    public GameObject rightButton;

    private int worldMapID { get { return DuplicateWorldMap.entryIDTemp; } set { DuplicateWorldMap.entryIDTemp = value; } }
    /// <summary>
    /// Only its length is used: a fresh array of CMD_BATTLE.WORLD_SCENE_COUNT entries, so
    /// isOpen.Length - 1 is the last world index.
    /// </summary>
    private byte[] isOpen { get { return new byte[CMD_BATTLE.WORLD_SCENE_COUNT] { 0, 0, 0, 0, 0, 0, 0 }; } }
    // Use this for initialization
    void Start() {
        GlobalMethod.RegistObjectMessage(leftButton, gameObject, "LeftButton", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(rightButton, gameObject, "RightButton", UIButtonMessage.Trigger.OnClick);
        if (DuplicateWorldMap.entryWorldSceneID == 0) {
            leftButton.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update() {
        leftButton.SetActive(DuplicateWorldMap.entryWorldSceneID == 0 ? false : true);
        rightButton.SetActive(DuplicateWorldMap.entryWorldSceneID == CMD_BATTLE.WORLD_SCENE_COUNT ? false : true);
    }
    private void LeftButton(GameObject go) {
        // From index 0 the left button wraps to the last world; with 7 worlds it goes to index 6.
        if (worldMapID > 0 && CheckOpen(worldMapID - 1)) {
            worldMapID--;
            DuplicateScenario.SendMessageEntryScene(worldMapID);
        } else if (worldMapID == 0 && CheckOpen(isOpen.Length - 1)) {
            worldMapID = isOpen.Length - 1;
            DuplicateScenario.SendMessageEntryScene(worldMapID);
        }
    }
    private void RightButton(GameObject go) {
        if (worldMapID < isOpen.Length - 1 && CheckOpen(worldMapID + 1)) {
            worldMapID++;
            DuplicateScenario.SendMessageEntryScene(worldMapID);
        } else if (worldMapID == isOpen.Length - 1 && CheckOpen(0)) {
            worldMapID = 0;
            DuplicateScenario.SendMessageEntryScene(worldMapID);
        }
    }

    /// <summary>
    /// Takes a 0-based world index, and the config lookup uses worldID + 1. It fails with a toast
    /// when the world has no config entry, when the player's grade is below iEnterGroup, or when
    /// DuplicateData does not yet mark the world open.
    /// </summary>
    private bool CheckOpen(int worldID) {
        CMD_G_MasterData sRole = TownMain.GetMasterInfo();
        G_WorldScene wScene = new G_WorldScene();
        if (ScriptInfo.GetWorldScene(worldID + 1, ref wScene) <= 0) {
            Toast.Show("副本尚未开启，更多副本内容敬请期待");
            return false;
        }
        if (sRole.iGrade < wScene.iEnterGroup) {
            Toast.Show(wScene.iEnterGroup + "级开启副本" + ChatInput.BytesToString(wScene.cSceneName));
            return false;
        }
        if (!DuplicateData.IsWorldSceneOpen(worldID)) {
            Toast.Show("请先通关当前场景副本");
            return false;
        }
        return true;
    }
}
