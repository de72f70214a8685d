/*
 * Holds, in static fields, which scenes of each world and difficulty the player has opened, along
 * with per-world reward IDs and trusteeship state, for the dungeon screens to query. SceneDataInit
 * builds one SceneDataClass for each world index from 0 to CMD_BATTLE.WORLD_SCENE_COUNT - 1. Each
 * holds a [scene][difficulty] table with every entry closed. SetSceneInfo then stores received
 * scene data and marks that entry open. IsLawful guards the indexed lookups and logs bad indices.
 */
using UnityEngine;

/// <summary>
/// 副本中存储的场景信息类
/// </summary>
public class SceneDataClass {
    /// <summary>
    /// Indexed [sceneID][difficulty], sized CMD_BATTLE.SCENE_COUNT by SCENE_DIFFICULT_MAX.
    /// </summary>
    public SceneInfoEx[][] scene;
}

/// <summary>
/// 副本系统存储的场景信息
/// </summary>
public class DuplicateData : MonoBehaviour {
    public static bool mIsFirstEntry = true;
    public static bool mTownOpen = true;
    public static DuplicateTrusteeship mTrusteeship = new DuplicateTrusteeship();
    public static bool mIsWatchStrategy = false;
    public static XMap<int, System.Object> mSceneData = new XMap<int, System.Object>();
    /// <summary>
    /// Replaced by a 7-entry array in SceneDataInit, where -1 marks a world without a reward.
    /// </summary>
    public static int[] mRewardInfo = new int[8];
    public static int mBuyFightingNum = 0;
    /// <summary>
    /// Filled in Start from the minimum of the raids-time value range.
    /// </summary>
    public static int mTrusteeDelayTime = 0;

    // Use this for initialization
    void Start() {
        SceneDataInit();
        G_ValueRange vaRange = new G_ValueRange();
        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_RAIDS_TIME, ref vaRange);
        mTrusteeDelayTime = (int)vaRange.fMinVal;
    }

    // Update is called once per frame
    void Update() {
        // Advances the shared trusteeship once per frame while this component runs.
        if (mTrusteeship != null) {
            mTrusteeship.Playing();
        }
    }

    public static void SceneDataInit() {
        mBuyFightingNum = 0;
        // Entries up to WORLD_SCENE_COUNT are reset to -1. mSceneData is cleared before it is
        // refilled, so repeated calls do not add the same world key twice.
        mRewardInfo = new int[7];
        for (int i = 0; i < CMD_BATTLE.WORLD_SCENE_COUNT; i++) {
            mRewardInfo[i] = -1;
        }

        mSceneData.Clear();
        for (int i = 0; i < CMD_BATTLE.WORLD_SCENE_COUNT; i++) {
            SceneDataClass temp = new SceneDataClass();
            temp.scene = SceneInfoInit();
            mSceneData.Add(i, temp);
        }
    }

    /// <summary>
    /// 查询指定场景是否开启
    /// </summary>
    /// <param name="sceneID"></param>
    /// <param name="difficulty"></param>
    /// <returns></returns>
    public static bool IsSceneOpen(int worldID, int sceneID, int difficulty = (int)ScensEnterDifficult.SCENE_DIFFICULT_NORMAL) {
        // The && short-circuits, so the table is indexed only after IsLawful passes.
        if (IsLawful(worldID, sceneID, difficulty) && ((SceneDataClass)mSceneData[worldID]).scene[sceneID][difficulty].isOpen == true) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 查询指定副本最大场景个数
    /// </summary>
    /// <param name="worldID"></param>
    /// <returns></returns>
    public static int SceneCount(int worldID) {
        G_WorldScene worldScene = new G_WorldScene();
        // World config IDs are 1-based, hence worldID + 1.
        ScriptInfo.GetWorldScene(worldID + 1, ref worldScene);
        return worldScene.iSceneNum;
    }

    /// <summary>
    /// 设置奖励信息
    /// </summary>
    /// <param name="worldId"></param>
    /// <param name="rewardID"></param>
    public static void SetRewardInfo(int worldID, int rewardID) {
        // Only the upper bound of worldID is checked here.
        if (worldID >= mRewardInfo.Length) {
            Debug.LogError("副本奖励世界id越界, 世界id = " + worldID);
            return;
        }
        mRewardInfo[worldID] = rewardID;
        Debug.Log("奖励信息：世界id=" + worldID + ",奖励ID=" + rewardID);
    }


    /// <summary>
    /// 设置指定场景的信息
    /// </summary>
    /// <param name="scene"></param>
    public static void SetSceneInfo(SceneInfo scene) {
        // The scene's own world, scene and difficulty fields choose the table entry; an invalid
        // combination is only logged.
        if (IsLawful(scene.iWorldSceneID, scene.iSceneID, scene.iDifficulty)) {
            ((SceneDataClass)mSceneData[scene.iWorldSceneID]).scene[scene.iSceneID][scene.iDifficulty].sceneInfo = scene;
            ((SceneDataClass)mSceneData[scene.iWorldSceneID]).scene[scene.iSceneID][scene.iDifficulty].isOpen = true;
        } else {
            Debug.LogError("查找不到对应的场景信息");
        }
    }

    /// <summary>
    /// 查询副本章是否开启
    /// </summary>
    /// <param name="worldID"></param>
    /// <returns></returns>
    public static bool IsWorldSceneOpen(int worldID) {
        // A world counts as open once its first scene at difficulty index 0 is open.
        if (mSceneData.ContainsKey(worldID) && ((SceneDataClass)mSceneData[worldID]).scene[0][0].isOpen == true) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断是否存有指定场景--查看现有mSceneData中是否含有worldID对应的内容
    /// </summary>
    /// <param name="sceneID"></param>
    /// <param name="difficulty"></param>
    /// <returns></returns>
    public static bool IsLawful(int worldID, int sceneID, int difficulty) {
        // Requires the world to be loaded and the scene and difficulty to be below their maxima.
        if (mSceneData.ContainsKey(worldID) && sceneID < CMD_BATTLE.SCENE_COUNT &&
            difficulty < (int)ScensEnterDifficult.SCENE_DIFFICULT_MAX) {
            return true;
        }
        Debug.LogError("指定场景不合法: worldID=" + worldID + ", sceneID" + sceneID + ", difficulty" + difficulty);
        return false;
    }

    public static SceneInfoEx[][] SceneInfoInit() {
        // Every entry starts closed.
        SceneInfoEx[][] scene = new SceneInfoEx[CMD_BATTLE.SCENE_COUNT][];
        for (int i = 0; i < CMD_BATTLE.SCENE_COUNT; i++) {
            scene[i] = new SceneInfoEx[(int)ScensEnterDifficult.SCENE_DIFFICULT_MAX];
            for (int j = 0; j < (int)ScensEnterDifficult.SCENE_DIFFICULT_MAX; j++) {
                scene[i][j].isOpen = false;
            }
        }
        return scene;

    }
}
