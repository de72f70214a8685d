/*
 * Runs the dungeon-scene window for one world. Create opens the window, and Start loads that
 * world's background atlas; its callback records the world through SendMessageEntryScene, which
 * raises the static isUpdate flag. The next Update calls DrawBackground and then UpdateInit, which
 * loads the world's enemy-map prefab. When the prefab arrives, EnemyPointInit sets every scene
 * marker's state, difficulty and selection, then sets bDisplayReady, so a later Update finishes
 * the guide, queue and team-invite steps. Per-world difficulty and scene selection are static,
 * keyed by DuplicateWorldMap.entryWorldSceneID, and kept across window instances until the static
 * Destroy resets them. DuplicateTrusteeship tracks the countdowns of a timed repeat run of one
 * scene and posts a reward request each time a countdown ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class DuplicateScenario : WndBase
{
    /// <summary>
    /// EnemyPointInit still draws a closed scene as VISIBLE when its index is at most this value.
    /// </summary>
    private int m_VisibleSceneIDMax;                               //可视剧情关卡ID极限值
    /// <summary>
    /// The number of scenes in the current world that are open and have at least one star.
    /// EnemyPointInit recomputes it, and DuplicateScenarioInit uses it for the completion
    /// percentage.
    /// </summary>
    private int m_PassLevelNum;                       // 记录上一次战斗通过关卡数
    private int m_LastWorldID = 0;                     //记录上次进入世界场景ID
    /// <summary>
    /// Indexed as [worldID][scene index], with 10 rows of 40 zeros. iDifficultyCur reads and writes
    /// the cell of the selected scene, and the first-entry step in EnemyPointInit may set a cell to
    /// 1.
    /// </summary>
    public static int[][] difficulty = new int[][] //每个世界地图的各副本难度，每个地图预留40个
    { 
       ArrayInit(0,40), ArrayInit(0,40), ArrayInit(0,40), ArrayInit(0,40), ArrayInit(0,40), ArrayInit(0,40), ArrayInit(0,40),ArrayInit(0,40),ArrayInit(0,40),ArrayInit(0,40) 
    };
    /// <summary>
    /// Starts negative, so the first DrawBackground call with a non-negative world ID always loads
    /// an atlas instead of reusing one.
    /// </summary>
    private int bgID = -33;                      //背景id
    // 0-: World01   1-: World02   2-: World03   3-: World04   4-: World05    5-: World06    6-: Boss
    public static byte isUpdate = 0;
    /// <summary>
    /// sceneSelectID reads and writes the entry for the current world. GuideScene writes an entry
    /// directly.
    /// </summary>
    public static int[] m_SceneSelectID = new int[7];  //关卡选择ID 下标表示大世界ID 数字表示大世界中的第几个副本 [世界ID][副本ID]
    /// <summary>
    /// The loaded enemy-map instance. DrawBackground and EnemyInit destroy it before anything new
    /// is loaded.
    /// </summary>
    public static GameObject EnemyMap = null;
    public UILabel labelSceneName;              // 关卡场景名
    public UILabel labelStar;                          // 战斗星星数
    public Reward reward;
    public GameObject buttonWorldMap;
    public UILabel mLabelPercent;
    public UISlicedSprite spBlack;
    public GameObject buttonChat;                    //聊天地图
    private delegate void DelegateDo();
    public static int m_EntryID = 0;            //入口场景ID
    /// <summary>
    /// Keys are worldID * 1000 + sceneID. GetTaskSceneID adds or replaces entries, and GetTaskEnemy
    /// checks them to flag scenes that have an unfinished dungeon task.
    /// </summary>
    public XMap<int, object> mTaskEnemy = new XMap<int, object>();
    public static Vector3 m_MapPos;
    /// <summary>
    /// The pass count from the previous EnemyPointInit. It is static so a newly passed scene can
    /// still be detected after the window is reopened. Destroy resets it to 0.
    /// </summary>
    static private int mLastPassLevelNum = 0;
    /// <summary>
    /// Set by the enemy-map load callback. Update runs the one-time post-load steps and then clears
    /// it.
    /// </summary>
    private bool bDisplayReady = false;
    public GameObject BG;

    /// <summary>
    /// Added to "Panel - BG" the first time an atlas is applied, then reused.
    /// </summary>
    private SceneMove sceneMove;

    private InitState mInitState = new InitState();

    // ================================ Init ======================================
    /*初始会话*/
    void Awake()
    {
        // Resets the static flags so that a refresh request left by an earlier instance does not
        // trigger a reload before Start has drawn anything.
        EnemyMap = null;
        isUpdate = 0;
        AudioMain.PlayMusicAudio(Loading.PreloadSceneMusic("World"));
        bDisplayReady = false;
        // Sizes the black cover sprite to three manual screen widths by one screen height plus 2.
        spBlack.cachedTransform.localScale = new Vector3(AutoScale.iManualWidth * 3, AutoScale.iManualHeight + 2, 1);
        EnterGame.bGuideInit = false;
    }

    void Start()
    {
        GlobalMethod.RegistObjectMessage(buttonWorldMap, gameObject, "ButtonWorldMap", UIButtonMessage.Trigger.OnClick, true);

        // Draws the chosen world's background. EntryScene then sets entryWorldSceneID and
        // isUpdate, so the full data setup happens in a later Update.
        DrawBackground(DuplicateWorldMap.entryIDTemp, EntryScene);
        labelSceneName.text = DuplicateWorldMap.GetTitle(DuplicateWorldMap.entryIDTemp, -1);
        // The exit button shows only while the town is open; OnButtonExit also does nothing else
        // in that case.
        buttonExit.SetActive(DuplicateData.mTownOpen);
    }

    /// <summary>
    /// Turns every UIAnchor under "Panel - UI" on or off. OnClose turns them off so the anchors
    /// stop repositioning the UI while the close tween moves the window.
    /// </summary>
    void EnableAnchor(bool bEnable)
    {
        Transform UI = transform.Find("Panel - UI");
        if (UI)
        {
            UIAnchor[] UIChildArray = UI.GetComponentsInChildren<UIAnchor>();
            foreach (UIAnchor anchor in UIChildArray)
            {
                anchor.enabled = bEnable;
            }
        }
    }

    private void OnHideFinish(UITweener tween)
    {
        GameObject.Destroy(gameObject);
    }

    protected override void OnOpen()
    {
        OnOpenSound();
    }

    protected override void OnClose()
    {
        OnCloseSound();
        // Slides the window up by the screen height plus 2 over 0.5 seconds, keeping its z.
        // OnHideFinish destroys the object when the tween ends.
        TweenPosition tweenPos = TweenPosition.Begin(gameObject, 0.5f, new Vector3(0, AutoScale.iManualHeight + 2, transform.localPosition.z));
        tweenPos.method = UITweener.Method.EaseIn;
        tweenPos.onFinished = OnHideFinish;
        EnableAnchor(false);
    }

    // ================================ Update ======================================
    void Update()
    {
        // Runs once after each enemy-map load, because the flag is cleared straight away.
        if (bDisplayReady)
        {
            bDisplayReady = false;
            EnterGame.EnterGuide();
            MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
            Toast.Dequeue();
            PopupWnd.Dequeue();
            ToastSingle.Dequeue();

            // Points the map scroller at the selected scene of the current world.
            sceneMove.SetAimSceneID(sceneSelectID);

            GuideArrow.Continue();
            // Invite state 1 shows the invite prompt. State 3 sends a join request for the
            // inviting player's room and resets the state to 0.
            if (TeamDuplicateMessage.mInviteState == 1)
            {
                TeamDuplicateMessage.MessageBoxInvite();
            }
            else if (TeamDuplicateMessage.mInviteState == 3)
            {
                TeamRoomList.SendAddRoomMessage(TeamDuplicateMessage.mInvitePlayer.iRoomID);
                TeamDuplicateMessage.mInviteState = 0;
            }
        }

        if (isUpdate > 0)
        {
            isUpdate = 0;
            // Uses entryWorldSceneID, which SendMessageEntryScene has just set, rather than
            // entryIDTemp.
            DrawBackground(DuplicateWorldMap.entryWorldSceneID, UpdateInit);
        }
    }

    /* 更新数据 */
    private void UpdateInit()
    {
        DuplicateScenarioInit();
        reward.CheckReword();
    }

    /*进入场景*/
    void EntryScene() { SendMessageEntryScene(DuplicateWorldMap.entryIDTemp); }

    /// <summary>
    /// Only records the world ID and raises the refresh flags. The actual reload happens in the
    /// next Update of an open instance.
    /// </summary>
    public static void SendMessageEntryScene(int ID)
    {
        Debug.Log("进入场景ID = " + ID);
        DuplicateWorldMap.entryWorldSceneID = ID;
        isUpdate = 1;
        Reward.isUpdate = true;
    }


    /* 背景 */
    void DrawBackground(int worldID, DelegateDo func = null)
    {
        // The old enemy map is destroyed even when the background itself is reused, so stale
        // markers never stay on screen.
        if (EnemyMap != null)
        {
            Destroy(EnemyMap);
            EnemyMap = null;
        }
        // Same world: the atlas load is skipped and func runs synchronously. Otherwise func runs
        // inside the load callback, after the atlas has been applied.
        if (bgID == worldID)
        {
            if (func != null)
            {
                func();
            }
            return;
        }

        // A negative ID is only logged, and loading still goes on with it.
        if (worldID < 0)
        {
            Debug.LogError("错误世界场景ID = " + worldID);
        }
        bgID = worldID;
        // IDs above 6 share the last atlas. The atlas name uses bgID + 1: world 2 loads
        // "bg_fuben3", and world 9 is clamped to 6 and loads "bg_fuben7". Because the clamped
        // value is stored, bgID never equals such an ID, so those worlds reload the atlas on every
        // call.
        if (bgID > 6)
            bgID = 6;

        AssetBundleLoader.LoadAtlas("Atlas/Background/bg_fuben" + (bgID + 1), null,
            delegate(UIAtlas atlas, UISprite sprite)
            {
                DrawBackground(atlas);
                if (func != null)
                {
                    func();
                }
            });
    }


    /// <summary>
    /// Applies the atlas and sizes the scroller and input collider to the result. MakePixelPerfect
    /// sets the native size, and dividing by 0.8 enlarges it 1.25 times, so a 1024-wide sprite
    /// becomes 1280.
    /// </summary>
    void DrawBackground(UIAtlas atlas)
    {
        UISprite backgroud = BG.transform.FindChild("Background").GetComponent<UISprite>();
        backgroud.atlas = atlas;
        backgroud.MakePixelPerfect();
        backgroud.transform.localScale = new Vector3(backgroud.transform.localScale.x/0.8f, backgroud.transform.localScale.y / 0.8f,
                                                    backgroud.transform.localScale.z); //local

        GameObject panelBg = GameObject.Find("PanelScenario/Panel - BG");
        // Moves the panel back to its origin so a newly drawn map does not keep the previous map's
        // scroll offset.
        panelBg.transform.localPosition = Vector3.zero;

        if (sceneMove == null)
            sceneMove = panelBg.AddComponent<SceneMove>();

        UISprite sprite = BG.transform.FindChild("Background").GetComponent<UISprite>();
        sceneMove.mapHeight = sprite.transform.localScale.y;
        sceneMove.mapWidth = sprite.transform.localScale.x;
        sceneMove.m_PositionType = ItemMove.PositionType.Buttom_Left;
        BoxCollider boxCollider = panelBg.GetComponentInChildren<BoxCollider>();
        Vector3 size = new Vector3(sprite.transform.localScale.x, sprite.transform.localScale.y, 0);
        // The collider covers the whole scaled background.
        boxCollider.size = size;
    }

    /* 场景数量 */
    private static int sceneNum { get { return DuplicateData.SceneCount(DuplicateWorldMap.entryWorldSceneID); } }

    /* 初始化副本场景 */
    private void DuplicateScenarioInit()
    {
        EnemyInit();
        labelSceneName.text = DuplicateWorldMap.GetTitle(DuplicateWorldMap.entryWorldSceneID, -1);

        // 求场景完成度
        int count = 0;
        for (int i = 0; i <= sceneNum; i++)
        {
            G_FightingScene g_FightingSceneInfo;
            g_FightingSceneInfo = new G_FightingScene();
            // Table lookups use 1-based world and scene numbers together with the scene's stored
            // difficulty.
            ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, i + 1, difficulty[DuplicateWorldMap.entryWorldSceneID][i], ref g_FightingSceneInfo);
            if (g_FightingSceneInfo.iOpenCondition == -1)
            {
                count++;
            }
        }
        mLabelPercent.text = m_PassLevelNum * 100 / (sceneNum - count) + "%";
    }

    /*初始化敌人地图*/
    private void EnemyInit()
    {
        int ID = DuplicateWorldMap.entryWorldSceneID;
        if (EnemyMap != null)
        {
            Destroy(EnemyMap);
            EnemyMap = null;
        }

        // Loads prefab "EnemyMap" + world ID under "Panel - BG". The callback stores and renames
        // the instance, sets up the markers and then flags the display as ready.
        AssetBundleLoader.AddChild(GameObject.Find("Panel - BG"),
                                "DynamicPrefabs/Duplicate/EnemyMap/EnemyMap" + ID,
                                null, 
                                delegate(GameObject go)
                                {
                                    EnemyMap = go;
                                    EnemyMap.name = "EnemyMap";
                                    EnemyPointInit();
                                    bDisplayReady = true;
                                });
    }

    private void EnemyPointInit() //每次打开都要刷新一次
    {
        // Refreshes the task map first, so that GetTaskEnemy below sees the current tasks.
        GetTaskSceneID();

        m_PassLevelNum = 0;
        for (int i = 0; i < sceneNum; i++)                 //先统计当前大副本的总通过量
        {
            // Only element 0 of each scene's info array decides whether the scene is open and
            // passed.
            if (mSceneInfoEx[i][0].isOpen && mSceneInfoEx[i][0].sceneInfo.iSceneStar > 0)
            {
                m_PassLevelNum++;
            }
        }

        // Auto-selects a newly unlocked scene. This needs the same world as last time, not every
        // scene passed, a previous count, and a changed count. If scenes are passed in order,
        // index m_PassLevelNum is the first unpassed one: going from 3 passed to 4 selects scene
        // 4.
        if (m_LastWorldID == DuplicateWorldMap.entryWorldSceneID && m_PassLevelNum != sceneNum && mLastPassLevelNum != 0 && mLastPassLevelNum != m_PassLevelNum)  // 本次打开世界解锁了一个场景
        {
            sceneSelectID = m_PassLevelNum;
        }
        m_LastWorldID = DuplicateWorldMap.entryWorldSceneID;

        // An active trusteeship run overrides the selection with its own scene.
        if (DuplicateData.mTrusteeship.mState != TrusteeshipState.NULL)
        {
            sceneSelectID = DuplicateData.mTrusteeship.mSceneID;
        }

        // bSelect becomes true only when the selected scene is open. Its button is clicked after
        // every marker has been created.
        bool bSelect = false;
        for (int i = 0; i < sceneNum; i++)
        {
            bool bEvent = false;
            // States are INVISIBLE by default, VISIBLE_CAN_FIGHTING when open, VISIBLE_AND_FOUGHT
            // when open with stars, and VISIBLE when closed but within m_VisibleSceneIDMax.
            EnemyState state = EnemyState.INVISIBLE;
            if (mSceneInfoEx[i][0].isOpen)
            {
                state = EnemyState.VISIBLE_CAN_FIGHTING;
                if (mSceneInfoEx[i][0].sceneInfo.iSceneStar > 0)
                {
                    state = EnemyState.VISIBLE_AND_FOUGHT;
                }
                if (GetTaskEnemy(DuplicateWorldMap.entryWorldSceneID, i))
                {
                    bEvent = true;
                }
                if (i == sceneSelectID)
                {
                    bSelect = true;
                }
            }
            else
            {
                if (i <= m_VisibleSceneIDMax)
                    state = EnemyState.VISIBLE;
            }

            // Only on the first entry since Destroy: a fought scene that has more than one
            // difficulty defaults to difficulty 1. mIsFirstEntry is cleared at the end, so this
            // runs once.
            if (DuplicateData.mIsFirstEntry)
            {
                G_FightingScene g_FightingSceneInfo;
                g_FightingSceneInfo = new G_FightingScene();
                // Difficulty 0 is used here only to read iDifficultyNum.
                ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, i + 1, 0, ref g_FightingSceneInfo);
                if (g_FightingSceneInfo.iDifficultyNum > 1 && state == EnemyState.VISIBLE_AND_FOUGHT)
                {
                    difficulty[DuplicateWorldMap.entryWorldSceneID][i] = 1;
                }
            }

            // Markers are children of the map named by their index, as "0", "1" and so on.
            Transform enemyObject = EnemyMap.transform.FindChild(i.ToString());
            enemyObject.GetComponentInChildren<Enemy>().EnemyCreate(EnemyMap, i, difficulty[DuplicateWorldMap.entryWorldSceneID][i],
                                                                    state, bEvent, i == sceneSelectID);
        }

        // Stored so the next EnemyPointInit can compare pass counts.
        mLastPassLevelNum = m_PassLevelNum;

        if (bSelect)
        {
            // Simulates a click on the selected marker's button.
            EnemyMap.transform.FindChild(sceneSelectID.ToString()).GetComponentInChildren<ImageButton>().OnClick();
        }

        DuplicateData.mIsFirstEntry = false;
    }

    // ================================ Delegate ======================================
    private static int[] ArrayInit(int a,int len)
    {
        int[] array = new int[len];
        for(int i = 0;i < array.Length;i++)
        {
            array[i] = a;
        }
        return array;
    }
    /// <summary>
    /// Returns one array per scene of the current world. If the world has no data, it logs an error
    /// and returns DuplicateData.SceneInfoInit() instead.
    /// </summary>
    public static SceneInfoEx[][] mSceneInfoEx
    {
        get
        {
            if(DuplicateData.mSceneData.ContainsKey(DuplicateWorldMap.entryWorldSceneID))
            {
                return ((SceneDataClass)DuplicateData.mSceneData[DuplicateWorldMap.entryWorldSceneID]).scene;
            }
            else
            {
                Debug.LogError("没有该世界场景数据：id = " + DuplicateWorldMap.entryWorldSceneID);
                return DuplicateData.SceneInfoInit();
            }
        }
    }

    public static int sceneSelectID
    {
        get { return m_SceneSelectID[DuplicateWorldMap.entryWorldSceneID]; }
        set { m_SceneSelectID[DuplicateWorldMap.entryWorldSceneID] = value; }
    }

    /* 星星总数 */
     public static int starNumMax
     {
         get
         {
             // Adds up iMaxStar over every scene at difficulties 0 and 1 only.
             int num = 0;
             for (int i = 0; i < DuplicateData.SceneCount(DuplicateWorldMap.entryWorldSceneID); i++)
             {
                 for (int j = 0; j < 2; j++)
                 {
                     G_FightingScene scene;
                     scene = new G_FightingScene();
                     ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, i + 1, j, ref scene);
                     num += scene.iMaxStar;
                 }
             }
             return num;
         }
     }

     /* 现有星星数 */
     public static int starNumCur
     {
         get
         {
             // Adds up the stars of every entry in every scene's array.
             if (mSceneInfoEx == null)
             {
                 return 0;
             }

             int num = 0;
             foreach (SceneInfoEx[] sceneE in mSceneInfoEx)
                 foreach (SceneInfoEx se in sceneE)
                     num += se.sceneInfo.iSceneStar;
             return num; 
         }
     }

    /*当前难度*/
    public static int iDifficultyCur
    {
        // Indexed by the current world and the selected scene. CheckDuplicateTask compares task
        // difficulties against this value.
        get { return difficulty[DuplicateWorldMap.entryWorldSceneID][sceneSelectID]; }
        set { difficulty[DuplicateWorldMap.entryWorldSceneID][sceneSelectID] = value; }
    }
   
    /* 当前进度ID值 */
    public static int SceneProgressID
    {
        get
        {
            // Returns the first open scene with no stars, or sceneNum when there is none. With
            // scenes 0 to 2 starred and scene 3 open but unstarred, the result is 3.
            for (int i = 0; i < sceneNum; i++)
            {
                if (mSceneInfoEx[i][0].isOpen && mSceneInfoEx[i][0].sceneInfo.iSceneStar <= 0)
                {
                    return i;
                }
            }
            return sceneNum;
        }
    }

    public override void OnButtonExit(GameObject go)
    {
        // Clears the guard so that Create can open the window again.
        isButtonPress = false;
        if (!DuplicateData.mTownOpen)
            return;  //避免返回主城时发送退出本地图的消息

        // Loads the Town level unless that level is already next or the world map was opened from
        // this window. Otherwise the window closes normally and the music switches to the town
        // track.
        if(Loading.NextLevelName != "Town" && !mIsOpenWorldScene)
        {
            Loading.LoadLevel("Town");
        }
        else
        {
            base.OnButtonExit(go);
            AudioMain.PlayMusicAudio(Loading.PreloadSceneMusic("Town"));
        }

        mIsOpenWorldScene = false;
        DuplicateMessage.m_ReOpen = false;

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Set by ButtonWorldMap and cleared on exit.
    /// </summary>
    bool mIsOpenWorldScene = false;
    private void ButtonWorldMap(GameObject go)
    {
        mIsOpenWorldScene = true;
        WndBase.Create("PanelWorldMap");
    }

    /// <summary>
    /// While true, Create ignores calls. OnDestroy, OnButtonExit and Destroy clear it.
    /// </summary>
    static bool isButtonPress = false;
    void OnDestroy() { isButtonPress = false; }
    /// <summary>
    /// Resets the shared static state: difficulty rows 0 to 6, selections, pass history, the
    /// first-entry flag and the trusteeship.
    /// </summary>
    public static void Destroy()
    {
        isButtonPress = false;
        for(int i = 0; i < 7; i++)
        {
            difficulty[i] = ArrayInit(0,40);
        }
        isUpdate = 0;
        m_SceneSelectID = new int[7];
        DuplicateMessage.m_ReOpen = false;
        mLastPassLevelNum = 0;
        DuplicateData.mIsFirstEntry = true;
        DuplicateData.mTrusteeship = new DuplicateTrusteeship();
    }

    private void GetTaskSceneID()
    {
        // Collects only type-2000 subtasks that are not yet complete (iDoneTime < iTotalTime).
        // Values of iCheckP at or below 100000 are skipped.
        foreach(KeyValuePair<int,object> kv in TASKS.m_taskData)
        {
            var taskList = kv.Value as TaskData;
            if(taskList.subTaskList ==null)
                continue;
            foreach(SubTaskInfo subTask in taskList.subTaskList)
            {
                if(subTask.iType == 2000 && subTask.iDoneTime < subTask.iTotalTime)  //任务类型2000副本任务
                {
                    G_TaskDuplicate g_DupTask;
                    g_DupTask = new G_TaskDuplicate();
                    ScriptInfo.GetDuplicateTaskInfo(subTask.iSubID,ref g_DupTask);
                    if (g_DupTask.iCheckP <= 100000) { continue; }
                    // Decodes iCheckP into 0-based parts. For example, 203005 gives difficulty 2 -
                    // 1 = 1, world 3005 / 1000 - 1 = 2, and scene 5 - 1 = 4.
                    int worldID = g_DupTask.iCheckP % 100000 / 1000 - 1;
                    int sceneID = g_DupTask.iCheckP % 1000 - 1;
                    int difficulty = g_DupTask.iCheckP / 100000 - 1;
                    TaskDuplicate td = new TaskDuplicate();
                    td.worldID = worldID;
                    td.sceneID = sceneID;
                    td.difficulty = difficulty;

                    // World 2, scene 4 gives key 2004. The decoded difficulty is stored but plays
                    // no part in the key.
                    int key = worldID * 1000 + sceneID;  //拼接key值 worldID * 1000 + sceneID
                    if (mTaskEnemy.ContainsKey(key))
                    {
                        mTaskEnemy[key] = td;
                    }
                    else
                    {
                        mTaskEnemy.Add(key, td);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when any recorded unfinished dungeon task targets this world and scene, whatever its
    /// difficulty.
    /// </summary>
    private bool GetTaskEnemy(int worldID, int sceneID)
    {
        if (mTaskEnemy.ContainsKey(worldID * 1000 + sceneID))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ignored while the guard is set. Opens "PanelScenario", sets its z to 100, clears the team
    /// battle flag and passes the new object to func.
    /// </summary>
    public static void Create(AssetBundleLoader.DelegateFinish func=null)
    {
        if (isButtonPress)
            return;
        isButtonPress = true;
        WndBase.Create("PanelScenario", null, go =>
        {
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 100);
            TeamDuplicateMessage.mIsBattle = false;
            if (func != null)  //直接选择引导
            {
                func(go);
            }
        });
    }

    /// <summary>
    /// Returns -1 for a bad world and -2 for a bad scene. Otherwise it returns 1 when no instance
    /// is open, 2 when one is open on the same world, and 3 when one is open on another world,
    /// which also requests a reload. In every valid case it then stores the world and the scene
    /// selection for that world.
    /// </summary>
    public static int GuideScene(int worldID, int sceneID)
    {
        int flag = 1;

        if(worldID < 0 || worldID > 7)
        {
            Debug.LogError("副本引导错误，世界场景ID = " + worldID);
            return -1;
        }
        if(sceneID < 0 || sceneID > 40)
        {
            Debug.LogError("副本引导错误，子场景ID = " + sceneID);
            return -2;
        }

        DuplicateScenario ds = WndBase.GetInstance<DuplicateScenario>();
        if (ds != null)
        {
            if (DuplicateWorldMap.entryWorldSceneID != worldID)  //正在副本中
            {
                SendMessageEntryScene(worldID);
                flag = 3;
            }
            else
            {
                flag = 2;
            }
        }
        DuplicateWorldMap.entryIDTemp = worldID;
        m_SceneSelectID[worldID] = sceneID;
        Debug.Log("GuideScene flag = " + flag);
        return flag;
    }

    /// <summary>
    /// Returns false when a completed task has a type-2000 subtask whose decoded world, scene and
    /// difficulty match the current world, the selected scene and iDifficultyCur, and true
    /// otherwise. m_ReOpen is cleared either way.
    /// </summary>
    public static bool CheckDuplicateTask()
    {
        DuplicateMessage.m_ReOpen = false;
        foreach (KeyValuePair<int, object> kv in TASKS.m_taskData)
        {
            TaskData taskD = kv.Value as TaskData;
            if (taskD.bIsDone)
            {
                foreach(SubTaskInfo subTask in taskD.subTaskList)
                {
                    if(subTask.iType == 2000)
                    {
                        G_TaskDuplicate g_DupTask;
                        g_DupTask = new G_TaskDuplicate();
                        ScriptInfo.GetDuplicateTaskInfo(subTask.iSubID, ref g_DupTask);
                        if (g_DupTask.iCheckP <= 100000) { continue; }
                        int worldID = g_DupTask.iCheckP % 100000 / 1000 - 1;
                        int sceneID = g_DupTask.iCheckP % 1000 - 1;
                        int difficulty = g_DupTask.iCheckP / 100000 - 1;
                        if (worldID == DuplicateWorldMap.entryWorldSceneID && sceneID == sceneSelectID && difficulty == DuplicateScenario.iDifficultyCur)
                        {
                            DuplicateMessage.m_ReOpen = false;
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }
}

/// <summary>
/// Holds the state of a timed repeat run of one scene. Init or Next starts a countdown, Playing
/// counts it down and requests the reward, and the Raid methods stop, cancel or close the run.
/// </summary>
public class DuplicateTrusteeship
{
    public bool mIsPlaying;
    public float mDelayTime = DuplicateData.mTrusteeDelayTime;
    public float mCurrentDelayTime;
    public int mTotalNum;
    public int mCurrentNum;

    /// <summary>
    /// The remaining time: a full delay for each run after the current one, plus the current
    /// countdown. With a delay of 30, total 5, current 2 and a countdown of 12, this gives 30 * 2 +
    /// 12 = 72.
    /// </summary>
    public float mTotalTime { get { return mDelayTime * (mTotalNum - mCurrentNum - 1) + mCurrentDelayTime; } }
    public TrusteeshipState mState = TrusteeshipState.NULL;

    public int mWorldID;
    public int mSceneID;
    public int mDifficulty = 1;

    public int mDiamond;

    public XMap<int, object> mRaidsRewardMap = new XMap<int,object>();

    /// <summary>
    /// Each call subtracts Time.deltaTime. PLAYING becomes END at zero, and END becomes WAIT and
    /// posts one reward request. WAIT remains until Next or RadisPlaying restarts the countdown.
    /// </summary>
    public void Playing()
    {
        if (! mIsPlaying)
        {
            return;
        }

        // mIsPlaying stays true only while mCurrentNum is at most mTotalNum.
        if ((mIsPlaying = CheckPlaying()))
        {
            switch(mState)
            {
                case TrusteeshipState.PLAYING:
                    mCurrentDelayTime -= Time.deltaTime;
                    if (mCurrentDelayTime <= 0)
                    {
                        mCurrentDelayTime = 0;
                        mState = TrusteeshipState.END;
                    }
                    break;
                case TrusteeshipState.END:
                    // The state switches to WAIT before the post, so each countdown sends only one
                    // request.
                    mState = TrusteeshipState.WAIT;
                    CMD_G_RequestReward cmd = new CMD_G_RequestReward();
                    cmd.dwUserID = PlayerInfo.m_dwGameID;
                    cmd.iWorldID = mWorldID;
                    cmd.iSceneID = mSceneID;
                    cmd.iDifficulty = mDifficulty;
                    byte[] message = Converter.Struct2Bytes(cmd);
                    HandleGameNetMessage.PostNetData(message, CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_REQUEST_REWARD);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// With isStart false the run starts in WAIT rather than counting down. Rewards from any
    /// earlier run are cleared.
    /// </summary>
    public void Init(int worldID, int sceneID, int difficulty, int num, int currentNum, float delayTime, bool isStart = true)
    {
        mIsPlaying = true;
        mWorldID = worldID; 
        mSceneID = sceneID;
        mDifficulty = difficulty;
        mTotalNum = num;
        mCurrentNum = currentNum;
        mCurrentDelayTime = delayTime;
        if(isStart)
        {
            mState = TrusteeshipState.PLAYING;
        }
        else
        {
            mState = TrusteeshipState.WAIT;
        }
        mRaidsRewardMap.Clear();
    }

    private bool CheckPlaying()
    {
        if (mCurrentNum <= mTotalNum)
        {
            return true;
        }
        return false;
    }

    public void Next(long time, int currentNum)
    {
        mCurrentNum = currentNum;
        mCurrentDelayTime = TimeToDelayTime(time);
        mState = TrusteeshipState.PLAYING;
    }

    public void TimeMatch(long time)
    {
        // Resets the countdown without changing the state.
        mCurrentDelayTime = TimeToDelayTime(time);
    }

    public void RadisPlaying(long time)
    {
        mState = TrusteeshipState.PLAYING;
        mCurrentDelayTime = TimeToDelayTime(time);
    }

    public void RaidStop()
    {
        mIsPlaying = false;
        mState = TrusteeshipState.STOP;
    }

    public void RaidCancle()
    {
        // mIsPlaying is left as it is, and Playing does nothing in this state.
        mState = TrusteeshipState.CANCLE;
    }

    public void RaidClose()
    {
        // NULL is the state that EnemyPointInit treats as no active run.
        mState = TrusteeshipState.NULL;
        mIsPlaying = false;
        mRaidsRewardMap.Clear();
    }

    private bool CheckCondition()
    {
        G_FightingScene g_FightingSceneInfo;
        g_FightingSceneInfo = new G_FightingScene();
        ScriptInfo.GetFightingScene(mWorldID + 1, mSceneID + 1, mDifficulty, ref g_FightingSceneInfo);
        CMD_G_MasterData cmd = TownMain.GetMasterInfo();
        // Fails when the player's food or stamina, added to the scene's value, would fall below
        // zero.
        if (cmd.iFood + g_FightingSceneInfo.iFood < 0)
        {
            Toast.Show("食物不足,扫荡中止");
            return false;
        }
        if (cmd.iStamina + g_FightingSceneInfo.iPphysical < 0)
        {
            Toast.Show("体力不足， 扫荡中止");
            return false;
        }

        return true;
    }

    private float TimeToDelayTime(long time)
    {
        // Converts the value to float unchanged.
        return time;
    }
}
