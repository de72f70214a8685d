/*
 * Plays back a recorded battle as a turn-by-turn animation, then opens the matching result window.
 * Static setters such as SetFightData, SetMasterData, SetPvpEnemyData, SetMonsterData and the
 * SetResultData overloads are called before the screen opens and fill the static fields and
 * BattleMultiplayer with frames, teams and rewards. Start finds the ten unit objects (slots 0–4
 * are the left side, 5–9 the right), loads the background, and calls RestartBattle to build both
 * sides. Every load is asynchronous and counted in m_InitState. Update does nothing until that
 * count is complete, then moves through ActionState once per fight frame, handing each stage to a
 * BattleProgress* object. When the last frame finishes, ActionBattleEnd shows the result window,
 * or runs the story ending for scripted Scene battles.
 */
using System;
using UnityEngine;
/// <summary>
///     战斗模块
///     [一般资源名称]game/battle/UI/BattleMain
/// </summary>
public class BattleMain : GameMsgHandler
{
    /// <summary>
    /// Stored in the static m_BattleType before the screen loads. It chooses the default background
    /// in Start, whether the early-exit button is shown, and which result window and reward struct
    /// ShowWndBattleResult uses.
    /// </summary>
    public enum BattleType
    {
        NULL,       //空战斗
        Scene,      //场景战斗
        Duplicate,  //副本战斗
        PVP,        //pvp战斗
        Event,      //随机遭遇战
        Replay,     //战报回放
        Watch,      //观战PVP
        TeamPVE,    //组队副本战斗
        TowerPVE,   //天空塔闯关战斗
        TowerPVP,   //天空塔决斗战斗
        TeamBossPVE,//组队BOSS副本战斗
        WorldBossPVE,//世界BOSS战斗
    }
    /// <summary>
    /// 战斗界面元素准备情况
    /// 数据传输验证
    /// </summary>
    public enum BattleDataInitState
    {
        /// <summary>
        /// Bit flags that are ORed into m_BattleDataInitState.
        /// </summary>
        NULL = 0x0000,
        /// <summary>
        /// BattleData works out to 0x0111. With RewardData (0x1000) ORed in, the total is 0x1111,
        /// which is BattleDataFullNum.
        /// </summary>
        BattleData = 0x0100 | 0x0010 | 0x0001,
        RewardData = 0x1000,
    };
    /// <summary>
    /// IsBattleDataFull requires an exact match with this value, so a missing bit or any extra bit
    /// makes it return false.
    /// </summary>
    private const int BattleDataFullNum = 0x1111;

    #region 战斗状态枚举
    /// <summary>
    /// Update moves through these states in the order listed, one cycle per fight frame. Caster is
    /// skipped when the same unit attacks in two frames in a row, and BattleEnd is reached only
    /// after the last frame.
    /// </summary>
    public enum ActionState
    {
        NULL,
        BattleStart,
        Start,
        Caster,    
        Skill,      
        Target,    
        End,  
        BattleEnd,  
    }
    #endregion
    #region 战动数据

    /// <summary>
    /// Static, so the value set before the screen opens is still there when Start reads it.
    /// Changing it during a battle also changes later choices, such as the result window.
    /// </summary>
    public static BattleType m_BattleType = BattleType.NULL;
    public static string m_szPvpMasterName = string.Empty;
    // 连击数计数、伤害和结算
    public static int m_iComboCount = 0;
    public static int m_iComboDmgSum = 0;
    // 战斗总帧数
    public static int m_iBattleTotalFrames = 0;
    // 下一场战斗帧数
    public static int m_iNextBattleFrameSum = 0;
    // 当前第几场
    public static int m_iCurrentBattleIndex = 0;
    // 最终胜者
    public static int m_iFinalWinner = 0;
    // 战斗背景
    public static int m_iSceneBg = 0;
    /// <summary>
    /// Tower id used as the key into mTowerBGColors for Tower battles. It is set by SetTowerParam.
    /// </summary>
    public static int m_iSceneIndex = 0;
    //当前行为状态
    private static ActionState m_ActionState = ActionState.NULL;
    // 技能效果信息
    public static G_SkillAffect[] m_SkillAffect = new G_SkillAffect[4];
    public static G_SkillMain m_SkillMain;
    /// <summary>
    /// 共十个战斗单位，合并为一个数组
    /// </summary>
    public static GameObject[] m_goBattleUnit = new GameObject[10];
    /// <summary>
    /// SetFightData sets this to false. When it is false, Start hides the two side-portrait widgets
    /// for each side, and InitLeftUnits/InitRightUnits skip filling them.
    /// </summary>
    public static bool m_bMultiplayerBattle = false;
    /// <summary>
    /// Index of the team now on the field in BattleMultiplayer.m_LeftUnitsData or m_RightUnitsData.
    /// Update increases it when that side loses a round, and RestartBattle resets it to 0.
    /// </summary>
    private int m_iLeftUnitIndex = 0;
    private int m_iRightUnitIndex = 0;
    /// <summary>
    /// Seconds since the last ChangeActionState. The NULL and BattleEnd states each wait until it
    /// passes 1 before acting.
    /// </summary>
    private float m_fTimer = 0.000f;
    /// <summary>
    /// Start also reads this: if it is true, the end-battle button stays visible even for
    /// first-time Duplicate, Tower, team-boss and world-boss battles.
    /// </summary>
    public static bool m_bScenarioPassed = false;//保存关卡通关状态，用于处理跳过过场动画
    /// <summary>
    /// Index into BattleMultiplayer.m_FightData of the frame now being animated. It runs from 0 up
    /// to m_iBattleTotalFrames - 1.
    /// </summary>
    private int m_iCurrentFrameIndex = 0;
    public ArtDigits m_MasterLevel;
    public ArtDigits m_EnemyLevel;
    /// <summary>
    /// InitLeftUnits hides both skill-chance labels and both arrows each time a left team is built.
    /// </summary>
    public UILabel m_lbSkill2Chance = null;
    public UILabel m_lbSkill3Chance = null;
    public GameObject m_spSkill2Arrow = null;
    public GameObject m_spSkill3Arrow = null;
    /// <summary>
    /// Header widgets for the two team leaders. InitLeftUnits fills the player widgets, and
    /// InitRightUnits or InitSceneUnits fill the enemy widgets.
    /// </summary>
    public UISprite m_PlayerAvatar;
    public UISprite m_EnemyAvatar;
    public UILabel m_lbPlayerName;
    public UILabel m_lbEnemyName;
    public UISlider m_SelfTotalHpBar;
    public UISlider m_EnemyTotalHpBar;
    public GameObject m_goSkillSet;
    /// <summary>
    /// Side portraits for the two teams that are not fighting right now. In multiplayer battles
    /// they are filled per round. Otherwise Start hides all twenty of these objects.
    /// </summary>
    public GameObject m_LeftRole1Bg;
    public GameObject m_LeftRole1LvBg;
    public GameObject m_LeftRole2Bg;
    public GameObject m_LeftRole2LvBg;
    public UISprite m_LeftRole1Sp;
    public UISprite m_LeftRole2Sp;
    public UISprite m_LeftRole1SpX;//战死的蒙灰
    public UISprite m_LeftRole2SpX;
    public ArtDigits m_LeftRole1Lvl;
    public ArtDigits m_LeftRole2Lvl;
    public GameObject m_RightRole1Bg;
    public GameObject m_RightRole1LvBg;
    public GameObject m_RightRole2Bg;
    public GameObject m_RightRole2LvBg;
    public UISprite m_RightRole1Sp;
    public UISprite m_RightRole2Sp;
    public UISprite m_RightRole1SpX;//战死的蒙灰
    public UISprite m_RightRole2SpX;
    public ArtDigits m_RightRole1Lvl;
    public ArtDigits m_RightRole2Lvl;
    /// <summary>
    /// The background atlas is chosen from m_iSceneBg in Start. Tower battles also tint it.
    /// </summary>
    public UISprite m_spBattleBg;
    /// <summary>
    /// 战斗界面元素准备数值
    /// </summary>
    public static int m_BattleDataInitState = 0;
    /// <summary>
    /// Counts the outstanding asynchronous loads. Each AddInit here is matched by a SetFinishNum in
    /// the load callback, and Update stays idle until IsInitFinish reports that every load is done.
    /// </summary>
    private InitState m_InitState = new InitState();
    /// <summary>
    /// One-shot guard for SceneInit, which runs from Update.
    /// </summary>
    private bool bSceneInit;
    /// <summary>
    /// The three skill icons in the player's bar. Slot i holds the skill whose id is stored in
    /// m_iPlayerSkills[i].
    /// </summary>
    public UnityEngine.Transform[] m_tPlayerSkills = new Transform[3];
    /// <summary>
    /// Skill ids filled by the InitLeftUnits atlas callbacks, with 0 for an empty slot.
    /// PlayerSkillCast compares each frame's action against these ids.
    /// </summary>
    private int[] m_iPlayerSkills = new int[3];

    /// <summary>
    /// 战斗行为阶段集
    /// 每个阶段放在一个类中
    /// </summary>
    BattleProgressStageStart m_ActionStageStart = new BattleProgressStageStart();
    /// <summary>
    /// Each stage object is set up once with Init in Start. After that, Update calls Reset when
    /// entering the stage, Progress every frame, and IsProgressEnd to decide when to leave.
    /// </summary>
    BattleProgressStageEnd m_ActionStageEnd = new BattleProgressStageEnd();
    BattleProgressStart m_ActionStart = new BattleProgressStart();
    BattleProgressCaster m_ActionCaster = new BattleProgressCaster();
    BattleProgressSkill m_ActionSkill = new BattleProgressSkill();
    BattleProgressTarget m_ActionTarget = new BattleProgressTarget();
    BattleProgressEnd m_ActionEnd = new BattleProgressEnd();
    /// <summary>
    /// Set in the Start state from the frame's attacker slot. Both fields are passed by ref to the
    /// Caster and Skill stage resets, so those stages can replace them.
    /// </summary>
    GameObject m_goCaster;
    GameObject m_goCasterSprite;

    //战斗场造型
    public GameObject m_goEndBattleButton;
    public GameObject m_goChat;
    /// <summary>
    /// Objects hidden at Start for scripted Scene battles. Null entries are skipped.
    /// </summary>
    public GameObject[] m_HideInScene;
    /// <summary>
    /// Hidden in Awake. SceneInit shows it and wires its click to ButtonStroySkip only for Scene
    /// battles.
    /// </summary>
    public GameObject m_ButtonStroySkip;
    /// <summary>
    /// Makes sure the end-of-battle result runs only once, whichever path gets there first:
    /// ActionBattleEnd after the last frame, or UserEndBattle. RestartBattle clears it.
    /// </summary>
    private bool m_bInitResult;
    /// <summary>
    /// Set when the story is skipped, so ActionBattleEnd does not also open the ending dialog.
    /// </summary>
    private bool isStroySkip;

    /// <summary>
    /// Star count given to the win window for Duplicate and Replay battles. Other win types pass a
    /// fixed 6.
    /// </summary>
    public static int m_StarMax = 0;
    public enum MoveType
    {
        NULL,
        Fighter, // 战士移动
        Mage, // 法师移动
    }

    /// <summary>
    /// Slot of the player's leader within the left team, taken from the team's iPosition.
    /// PlayerSkillCast compares it with each frame's attacker slot.
    /// </summary>
    private int m_iPlayerMasterPosition;

    /// <summary>
    /// OnDestroy zeroes both values.
    /// </summary>
    public static int m_TotalHp = 0;
    public static int m_CurHp = 0;

    /// <summary>
    /// Rewards stored by the SetResultData overloads and SetPvpResultData and read when the result
    /// window opens. ClearResultData resets all three.
    /// </summary>
    private static CMD_G_FightingReward m_FightReward = default(CMD_G_FightingReward);
    private static CMD_G_WorldBossBattleReward m_WorldBossReward = default(CMD_G_WorldBossBattleReward);
    private static CMD_G_PVPFightingReward m_FightPvpReward = default(CMD_G_PVPFightingReward);
    /// <summary>
    /// Only stored and returned here, through SetReOpenWndName and GetReOpenWndName.
    /// </summary>
    private static string reOpenWndName = string.Empty;
    #endregion

    /// <summary>
    /// Starts the battle music, keeps the story-skip button hidden until SceneInit decides to show
    /// it, and clears DuplicateMessage.flagBattle.
    /// </summary>
    private void Awake()
    {
        AudioMain.PlayMusicAudio(Loading.PreloadSceneMusic("Battle"));
        if (m_ButtonStroySkip != null)
        {
            m_ButtonStroySkip.SetActive(false);
        }
        DuplicateMessage.flagBattle = false;
    }

    private void Start()
    {
        Debug.Log("Battle Type: " + m_BattleType);
        LoadingBattle.Hide();
        // For recorded battles, the end button is hidden only for a first-time Duplicate,
        // TowerPVE, TeamBossPVE or WorldBossPVE battle, meaning one that is not a replay and whose
        // stage is not already passed. Every other case shows it.
        if (m_BattleType != BattleType.Scene)
        {
            bool bEndBattle = true;
            // Both conditions must be false for the button to be hidden. A replay or an
            // already-passed stage keeps it visible for every type.
            if (!BtBackToTown.m_bReplay && !m_bScenarioPassed)
            {
                if (m_BattleType == BattleType.Duplicate ||
                    m_BattleType == BattleType.TowerPVE ||
                    m_BattleType == BattleType.TeamBossPVE ||
                    m_BattleType == BattleType.WorldBossPVE)//未通关战报回看界面，强制提前退出按钮
                {
                    bEndBattle = false;
                }
            }
            if (null != m_goEndBattleButton)
            {
                m_goEndBattleButton.SetActive(bEndBattle);
            }
            Debug.Log("======= BattleMain =======");
            // Heartbeat registration is done only for recorded battles, not for scripted Scene
            // battles.
            HeartTicks.RegisterHeart();
            RNE();
        }
        else
        {
            // Scripted Scene battles hide the chat and every object in m_HideInScene instead.
            m_goChat.SetActive(false);
            if (m_HideInScene != null)
            {
                for (int i = 0; i < m_HideInScene.Length; i++)
                {
                    if (null != m_HideInScene[i])
                    { m_HideInScene[i].gameObject.SetActive(false); }
                }
            }
        }

        // Frees assets left over from the previous screen before this screen starts loading its
        // own unit and background atlases.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // Binds slot i to the object named "BattleUnit" + (i+1). For example, slot 5 becomes
        // "BattleUnit6", the first right-side unit. GameObject.Find only returns active objects,
        // so all ten must be active when Start runs.
        for(int i=0; i<10; i++)
        {
            m_goBattleUnit[i] = GameObject.Find("BattleUnit"+(i+1).ToString());
        }
        // Both HP bars start empty. RefreshTotalHpBar then eases them toward the side totals once
        // the state machine leaves NULL.
        if (null != m_SelfTotalHpBar)
        {
            m_SelfTotalHpBar.sliderValue = 0.000f;
        }
        if (null != m_EnemyTotalHpBar)
        {
            m_EnemyTotalHpBar.sliderValue = 0.0f;
        }
        if (null != m_spBattleBg)
        {
            // A value of 0 means no background was preset (SetTowerParam presets one), so one is
            // chosen by type. For example, a PVP battle loads the atlas
            // "DynamicPrefabs/BattleBg/btmap_11".
            if (m_iSceneBg == 0)
            {
                switch (m_BattleType)
                {
                    case BattleType.Scene:
                        m_iSceneBg = 5;
                        break;
                    case BattleType.PVP:
                    case BattleType.Watch:
                        m_iSceneBg = 11;
                        break;
                    case BattleType.TowerPVE:
                    case BattleType.TowerPVP:
                        m_iSceneBg = 7;
                        break;
                    default:
                        m_iSceneBg = 1;
                        break;
                }
            }
            // Registered before the load begins, so Update waits until the callback below has
            // finished setting the background.
            m_InitState.AddInit(BattleInitState.BG, "BG", 1);
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleBg/btmap_" + m_iSceneBg.ToString(), null, (atlas, sp) =>
            {
                m_spBattleBg.atlas = atlas;
                m_spBattleBg.spriteName = "default";
                // Tower backgrounds are tinted by tower id. The Color32-to-Color cast scales each
                // channel from 0–255 to 0–1. An id not in mTowerBGColors logs an error and keeps
                // the sprite's current color.
                if (m_BattleType == BattleType.TowerPVP || m_BattleType == BattleType.TowerPVE)
                {
                    if (mTowerBGColors.ContainsKey(m_iSceneIndex))
                    {
                        m_spBattleBg.color = (Color)(Color32)mTowerBGColors[m_iSceneIndex];
                    }
                    else
                    {
                        Debug.LogError("查找不到该背景颜色， towerID = " + m_iSceneIndex);
                    }
                }
                m_InitState.SetFinishNum(BattleInitState.BG, "BG", 1);
            });
        }
        // Every stage is initialised before RestartBattle runs, because RestartBattle already
        // calls m_ActionStart.Reset.
        m_ActionStageStart.Init();
        m_ActionStageEnd.Init();
        m_ActionStart.Init();
        m_ActionCaster.Init();
        m_ActionSkill.Init();
        m_ActionTarget.Init();
        m_ActionEnd.Init();
        // Outside multiplayer battles there is only one team per side, so every side-portrait
        // widget is hidden.
        if (!m_bMultiplayerBattle)
        {
            m_LeftRole1Bg.gameObject.SetActive(false);
            m_LeftRole1LvBg.gameObject.SetActive(false);
            m_LeftRole2Bg.gameObject.SetActive(false);
            m_LeftRole2LvBg.gameObject.SetActive(false);
            m_LeftRole1Sp.gameObject.SetActive(false);
            m_LeftRole2Sp.gameObject.SetActive(false);
            m_LeftRole1SpX.gameObject.SetActive(false);
            m_LeftRole2SpX.gameObject.SetActive(false);
            m_LeftRole1Lvl.gameObject.SetActive(false);
            m_LeftRole2Lvl.gameObject.SetActive(false);
            m_RightRole1Bg.gameObject.SetActive(false);
            m_RightRole1LvBg.gameObject.SetActive(false);
            m_RightRole2Bg.gameObject.SetActive(false);
            m_RightRole2LvBg.gameObject.SetActive(false);
            m_RightRole1Sp.gameObject.SetActive(false);
            m_RightRole2Sp.gameObject.SetActive(false);
            m_RightRole1SpX.gameObject.SetActive(false);
            m_RightRole2SpX.gameObject.SetActive(false);
            m_RightRole1Lvl.gameObject.SetActive(false);
            m_RightRole2Lvl.gameObject.SetActive(false);
        }
        RestartBattle();
        // battleShowNewSkill is a 1-based skill slot. For example, 2 animates m_tPlayerSkills[1]
        // after 0.5 s. It is then set to -1 so the animation plays only once.
        if (GuidePrompt.battleShowNewSkill > 0)
        {
            StartCoroutine(m_tPlayerSkills[GuidePrompt.battleShowNewSkill - 1].GetComponent<BattleSkill>().AnimateNewSkill(0.5f));
            GuidePrompt.battleShowNewSkill = -1;
        }
    }

    /// <summary>
    /// Resets the shared HP totals and all frame and round counters, then builds both sides from
    /// the first team of each. After this, Update waits one second in NULL before starting.
    /// </summary>
    public void RestartBattle()
    {
        BattleUnit.m_fRightTotalHpRate = 0.0f;
        BattleUnit.m_fLeftTotalHpRate = 0.0f;
        BattleUnit.m_iRightTotalHpCurrent = 0;
        BattleUnit.m_iLeftTotalHpCurrent = 0;
        BattleUnit.m_iRightTotalHpMax = 0;
        BattleUnit.m_iLeftTotalHpMax = 0;
        // Clearing this re-arms the one-time end-of-battle result.
        this.m_bInitResult = false;
        m_BattleDataInitState = 0;
        m_iCurrentFrameIndex = 0;
        m_iCurrentBattleIndex = 0;
        m_iNextBattleFrameSum = 0;
        m_iLeftUnitIndex = 0;
        m_iRightUnitIndex = 0;
        m_iComboCount = 0;
        m_iComboDmgSum = 0;
        // Scripted battles take both teams and the frame list from a BattleScript component added
        // to this object. All other types read what the static setters put in BattleMultiplayer.
        if (m_BattleType == BattleType.Scene)
        {
            var bs = this.gameObject.AddComponent<BattleScript>();
            bs.LoadScript();
            InitSceneUnits(bs.m_LeftUnits, bs.m_RightUnits);
            InitSceneFightSave(bs.m_FightSave);
        }
        else
        {
            this.InitLeftUnits(0);
            this.InitRightUnits(0);
            // With no frames there is nothing to animate. The winner is set to 2, the value
            // ShowWndBattleResult treats as a left-side win, and the result opens at once. The
            // return skips the state reset below.
            if (BattleMultiplayer.m_FightData.Length == 0)
            {
                m_iFinalWinner = 2;
                UserEndBattle();
                return;
            }
        }
        // Entering NULL also zeroes the timer. Together with the reset below, this makes the first
        // cycle start at frame 0 after a one-second pause.
        ChangeActionState(ActionState.NULL);
        m_ActionStart.Reset(m_iCurrentFrameIndex);
        this.m_fTimer = 0.0f;
    }
    /// <summary>
    /// Clears the static HP values so the next battle does not start with stale numbers.
    /// </summary>
    private void OnDestroy()
    {
        m_TotalHp = 0;
        m_CurHp = 0;
        System.GC.Collect();
    }

    public delegate void DelegateFinish();

    /// <summary>
    /// 添加技能动作条
    /// </summary>
    /// <param name="parent">父组件</param>
    /// <param name="addPath">动作外框路径</param>
    /// <param name="atlasPath">动作图集路径</param>
    /// <param name="goName">物体名称</param>
    /// <param name="localPos">位置</param>
    /// <param name="initState">初始状态量</param>
    /// <param name="state">当前战斗状态</param>
    /// <param name="isLoop">是否循环</param>
    /// <param name="spriteIndex">状态名</param>
    /// <param name="func">回调函数</param>
    public static void AddSkillEffect(GameObject parent, string addPath, string atlasPath, string goName, Vector3 localPos, InitState initState = null, BattleInitState state = 0, bool isLoop = true, string spriteIndex = "", AssetBundleLoader.DelegateAtlas func = null)
    {
        // Registered before loading starts and finished in the innermost callback, so a caller
        // that passes initState keeps Update idle until this effect is ready.
        if (initState != null)
        {
            initState.AddInit(state, goName, 1);
        }

        // Two loads run one inside the other: first the frame prefab is added under parent, then
        // the atlas for that prefab's UISprite is loaded into it.
        AssetBundleLoader.AddChild(parent, addPath, null, (go) =>
        {
            go.name = goName;
            go.transform.localPosition = localPos;
            UISprite sp = go.GetComponent<UISprite>();
            AssetBundleLoader.LoadAtlas(atlasPath, sp, (atlas, sprite) =>
              {
                  // A null sprite means the target object was destroyed before the atlas arrived.
                  // The callback logs the problem and returns, skipping the init count and func.
                  if (sprite == null)
                  {
                      Debug.LogError(parent.transform.parent.name + ",,," + atlas.name + "..gameobject 已销毁");
                      return;
                  }
                  sprite.atlas = atlas;
                  sprite.MakePixelPerfect();
                  // Any existing animation component is replaced by a new one that runs at 11
                  // frames per second, so settings from an earlier effect on the same sprite do
                  // not carry over.
                  UISpriteAnimationEx ani = sprite.GetComponent<UISpriteAnimationEx>();
                  if (ani != null)
                  {
                      Destroy(ani);
                  }
              ani = sprite.gameObject.AddComponent<UISpriteAnimationEx>();
                  ani.mFPS = 11;

                  // Looping mode plays the sequence named by spriteIndex continuously. Otherwise
                  // the animation runs once through.
                  if (isLoop)
                  {
                      ani.SetCurSprite(spriteIndex, true);
                  }
                  else
                  {
                      ani.AniOnce();
                  }

                  if (initState != null)
                  {
                      initState.SetFinishNum(state, goName, 1);
                  }
                  if (func != null)
                  {
                      func(atlas, sprite);
                  }
              });

        });
    }

    /// <summary>
    /// 加载技能动作条 填充默认地址
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="skillID">技能类型对应动作类型</param>
    /// <param name="goName"></param>
    /// <param name="localPos"></param>
    /// <param name="initState"></param>
    /// <param name="state"></param>
    /// <param name="isLoop"></param>
    /// <param name="spriteIndex"></param>
    /// <param name="func"></param>
    public static void AddSkillEffect(GameObject parent, int skillID, string goName, Vector3 localPos, InitState initState = null, BattleInitState state = 0, bool isLoop = true, string spriteIndex = "", AssetBundleLoader.DelegateAtlas func = null)
    {
        // The atlas path is built from the skill id. For example, skillID 12 loads
        // "DynamicPrefabs/SkillEffects/sk_12" into the default effect frame.
        AddSkillEffect(parent, "DynamicPrefabs/SkillEffects/SkillEffect", "DynamicPrefabs/SkillEffects/sk_" + skillID, goName, localPos, initState, state, isLoop, spriteIndex, func);
    }

    /// <summary>
    /// 加载技能动作条 填充默认框地址
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="atlasPath">动作图集路径</param>
    /// <param name="goName"></param>
    /// <param name="localPos"></param>
    /// <param name="initState"></param>
    /// <param name="state"></param>
    /// <param name="isLoop"></param>
    /// <param name="spriteIndex"></param>
    /// <param name="func"></param>
    public static void AddSkillEffect(GameObject parent, string atlasPath, string goName, Vector3 localPos, InitState initState = null, BattleInitState state = 0, bool isLoop = true, string spriteIndex = "", AssetBundleLoader.DelegateAtlas func = null)
    {
        // Same as the full overload, with the default effect-frame prefab filled in.
        AddSkillEffect(parent, "DynamicPrefabs/SkillEffects/SkillEffect", atlasPath, goName, localPos, initState, state, isLoop, spriteIndex, func);
    }

    /// <summary>
    /// 添加技能子弹 默认Sprite 填充路径
    /// </summary>
    /// <param name="parent">父组件</param>
    /// <param name="skillID">技能类型对应动作类型</param>
    /// <param name="goName">物体名称</param>
    /// <param name="localPos">位置</param>
    /// <param name="initState">初始状态量</param>
    /// <param name="state">当前战斗状态</param>
    /// <param name="isLoop">是否循环</param>
    /// <param name="spriteIndex">状态名</param>
    /// <param name="func">回调函数</param>
    public static void AddSkillBullet(GameObject parent, int skillID, string goName, Vector3 localPos, InitState initState = null, BattleInitState state = 0, bool isLoop = true, string spriteIndex = "", AssetBundleLoader.DelegateAtlas func = null)
    {
        // Follows the same registration pattern as AddSkillEffect: one AddInit before loading and
        // one SetFinishNum in the atlas callback.
        if (initState != null)
        {
            initState.AddInit(state, goName, 1);
        }

        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/BattleBullet/SkillBullet", null, (go) =>
        {
            go.name = goName;
            // Unlike AddSkillEffect, this sets the world position and resets the scale to 1, so
            // localPos is taken as a world coordinate here.
            go.transform.position = localPos;
            go.transform.localScale = new Vector3(1, 1, 1);
            // The bullet's sprite is on the child "sp" rather than on the prefab root.
            UISprite sprite = go.transform.FindChild("sp").gameObject.GetComponent<UISprite>(); ;
            // The atlas comes from the same sk_<skillID> path as the effect overload, and the
            // sprite is drawn at depth 10.
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/SkillEffects/sk_" + skillID, sprite, (atlas, sp) =>
              {
                  if (sp == null)
                  {
                      Debug.LogError("gameobject 已销毁");
                      return;
                  }
                  sp.atlas = atlas;
                  sp.depth = 10;
                  sp.MakePixelPerfect();
                  // The animation component is replaced and configured as in AddSkillEffect: 11
                  // fps, looping or played once.
                  UISpriteAnimationEx ani = sprite.GetComponent<UISpriteAnimationEx>();
                  if (ani != null)
                  {
                      Destroy(ani);
                  }
              ani = sprite.gameObject.AddComponent<UISpriteAnimationEx>();
                  ani.mFPS = 11;

                  if (isLoop)
                  {
                      ani.SetCurSprite(spriteIndex, true);
                  }
                  else
                  {
                      ani.AniOnce();
                  }

                  if (initState != null)
                  {
                      initState.SetFinishNum(state, goName, 1);
                  }
                  if (func != null)
                  {
                      func(atlas, sp);
                  }
              });

        });
    }

    #region 战斗内容初始化
    void RNE()
    {
    }
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
    }
    #endregion

    #region 血条
    /// <summary>
    /// Moves each bar halfway toward its target side-total rate on every frame. For example, with a
    /// bar at 0 and a target of 0.8, the bar shows 0.4, 0.6, 0.7, and so on.
    /// </summary>
    void RefreshTotalHpBar()
    {
        // While the state is NULL, the bars stay at the zero set in Start.
        if (m_ActionState == ActionState.NULL)
        {
            return;
        }
        if (null != this.m_SelfTotalHpBar)
        {
            this.m_SelfTotalHpBar.sliderValue += (BattleUnit.m_fLeftTotalHpRate - this.m_SelfTotalHpBar.sliderValue) / 2;
        }
        if (null != this.m_EnemyTotalHpBar)
        {
            this.m_EnemyTotalHpBar.sliderValue += (BattleUnit.m_fRightTotalHpRate - this.m_EnemyTotalHpBar.sliderValue) / 2;
        }
    }
    #endregion

    /// <summary>
    /// Scene 战斗初始化
    /// </summary>
    private void SceneInit()
    {
        // Runs on the first Update after all loads finish, and only once.
        if (!this.bSceneInit)
        {
            bSceneInit = true;
            // The click is routed by message name to ButtonStroySkip on this object.
            if (m_BattleType == BattleType.Scene && m_ButtonStroySkip != null)
            {
                this.m_ButtonStroySkip.SetActive(true);
                GlobalMethod.RegistObjectMessage(m_ButtonStroySkip, this.gameObject, "ButtonStroySkip", UIButtonMessage.Trigger.OnClick, true);
            }   
        }

    }

    #region 战斗状态推进
    /// <summary>
    /// Drives the battle. Each frame it checks the current stage and either advances that stage or,
    /// when the stage reports it is done, resets the next stage and switches to it.
    /// </summary>
    void Update()
    {
        // Nothing moves until every load registered in m_InitState has finished, including units,
        // background and effects.
        if (!m_InitState.IsInitFinish())
        {
            return;
        }

        SceneInit();
        // The timer counts from the last state change, because ChangeActionState zeroes it.
        this.m_fTimer += Time.deltaTime;
        RefreshTotalHpBar();
        switch (m_ActionState)
        {
            // A one-second pause before the battle intro stage begins.
            case ActionState.NULL:
                if (m_fTimer > 1)
                {
                    ChangeActionState(ActionState.BattleStart);
                    m_ActionStageStart.Reset();
                }
                break;
            // The intro plays; then the Start stage is reset for the current frame.
            case ActionState.BattleStart:
                if (m_ActionStageStart.IsProgressEnd())
                {
                    ChangeActionState(ActionState.Start);
                    m_ActionStart.Reset(m_iCurrentFrameIndex);
                }
                else
                {
                    m_ActionStageStart.Progress();
                }
                break;
            // When Start finishes, the frame's attacker slot (0–9) is used directly as an index
            // into m_goBattleUnit. The unit's animated sprite is the child at SpObj/sp.
            case ActionState.Start:
                if (m_ActionStart.IsProgressEnd())
                {
                    m_goCaster = m_goBattleUnit[BattleMultiplayer.m_FightData[m_iCurrentFrameIndex].cbAttackUser];
                    m_goCasterSprite = m_goCaster.transform.FindChild("SpObj/sp").gameObject;

                    // The Caster stage runs on frame 0 and whenever the attacker changes. For
                    // example, attackers 3, 3, 7 give Caster for frame 0, straight to Skill for
                    // frame 1, and Caster for frame 2. The index check prevents reading frame -1.
                    if (m_iCurrentFrameIndex != 0)
                    {
                        if (BattleMultiplayer.m_FightData[m_iCurrentFrameIndex - 1].cbAttackUser != BattleMultiplayer.m_FightData[m_iCurrentFrameIndex].cbAttackUser)
                        {
                            ChangeActionState(ActionState.Caster);
                            m_ActionCaster.Reset(m_iCurrentFrameIndex, ref m_goCaster, ref m_goCasterSprite);
                        }
                        else
                        {
                            ChangeActionState(ActionState.Skill);
                            m_ActionSkill.Reset(m_iCurrentFrameIndex, ref m_goCaster, ref m_goCasterSprite);
                            PlayerSkillCast();
                        }
                    }
                    else
                    {
                        ChangeActionState(ActionState.Caster);
                        m_ActionCaster.Reset(m_iCurrentFrameIndex, ref m_goCaster, ref m_goCasterSprite);
                    }
                }
                else
                {
                    m_ActionStart.Progress();
                }
                break;
            // PlayerSkillCast is called whenever Skill is entered, on both this path and the
            // direct path from Start.
            case ActionState.Caster:
                if (m_ActionCaster.IsProgressEnd())
                {
                    ChangeActionState(ActionState.Skill);
                    m_ActionSkill.Reset(m_iCurrentFrameIndex, ref m_goCaster, ref m_goCasterSprite);
                    PlayerSkillCast();
                }
                else
                {
                    m_ActionCaster.Progress();
                }
                break;
            // Skill, Target and End each run to completion before the next one is reset.
            case ActionState.Skill:
                if (m_ActionSkill.IsProgressEnd())
                {
                    ChangeActionState(ActionState.Target);
                    m_ActionTarget.Reset();
                }
                else
                {
                    m_ActionSkill.Progress();
                }
                break;
            case ActionState.Target:
                if (m_ActionTarget.IsProgressEnd())
                {
                    ChangeActionState(ActionState.End);
                    m_ActionEnd.Reset();
                }
                else
                {
                    m_ActionTarget.Progress();
                }
                break;
            // When End finishes there are three outcomes, checked in this order: it was the last
            // frame, so the battle ends; it was the last frame of a round, so a new round begins;
            // or the next frame starts. Because the last-frame check comes first, a final round
            // ending on the final frame ends the battle.
            case ActionState.End:
                if (m_ActionEnd.IsProgressEnd())
                {
                    if (m_iCurrentFrameIndex == m_iBattleTotalFrames - 1)
                    {
                        ChangeActionState(ActionState.BattleEnd);
                    }
                    else
                    if (m_iCurrentFrameIndex == m_iNextBattleFrameSum - 1)
                    {
                        // Starting a new round moves to the next frame and round, and replays the
                        // BattleStart intro before that frame.
                        m_iCurrentFrameIndex++;
                        m_iCurrentBattleIndex++;
                        ChangeActionState(ActionState.BattleStart);
                        m_ActionStageStart.Reset();
                        // The round index was just increased, so it is at least 1 here, and the
                        // round that just ended is m_iWinners[m_iCurrentBattleIndex - 1].
                        if (m_iCurrentBattleIndex != 0)
                        {
                            string szWiner = string.Empty;
                            string szLoser = string.Empty;
                            string szNew = string.Empty;
                            switch (BattleMultiplayer.m_iWinners[m_iCurrentBattleIndex - 1])
                            {
                                // Winner 2: the right side lost the round. Its five units (slots
                                // 5–9, from Length/2 up to Length) drop their atlases, unused
                                // assets are unloaded, and the next right team is built.
                                case 2:
                                    szWiner = m_lbPlayerName.text;
                                    szLoser = m_lbEnemyName.text;
                                    for (int i = m_goBattleUnit.Length / 2; i < m_goBattleUnit.Length; i++)
                                    {
                                        m_goBattleUnit[i].GetComponent<BattleUnit>().ClearAtlas();
                                    }
                                    Resources.UnloadUnusedAssets();
                                    System.GC.Collect();
                                    // Pre-increment, so the next team is loaded. For example,
                                    // after the first right team loses, the index goes from 0 to 1
                                    // and InitRightUnits(1) runs.
                                    this.InitRightUnits(++m_iRightUnitIndex);
                                    szNew = m_lbEnemyName.text;
                                    break;
                                // Winner 1 is the mirror case: the left side lost, so slots 0–4
                                // are cleared and the next left team is loaded.
                                case 1:
                                    szWiner = m_lbEnemyName.text;
                                    szLoser = m_lbPlayerName.text;
                                    for (int i = 0; i < m_goBattleUnit.Length / 2; i++)
                                    {
                                        m_goBattleUnit[i].GetComponent<BattleUnit>().ClearAtlas();
                                    }
                                    Resources.UnloadUnusedAssets();
                                    System.GC.Collect();
                                    this.InitLeftUnits(++m_iLeftUnitIndex);
                                    szNew = m_lbPlayerName.text;
                                    break;
                                default:
                                    Debug.LogError("NULL WINER:" + BattleMultiplayer.m_iWinners[m_iCurrentBattleIndex - 1]);
                                    break;
                            }
                            // szNew is read after the Init call because InitLeftUnits and
                            // InitRightUnits set the name labels synchronously.
                            Debug.Log(szWiner + "击败了" + szLoser + ", " + szNew + "上阵!");
                            // Shows the round-change text near the centre of the UI and destroys
                            // it after 1.5 seconds.
                            AssetBundleLoader.AddChild(GameObject.Find("AnchorCenter/PanelUI"), "DynamicPrefabs/SkillText/sktxt_sys", null, (go) =>
                              {
                                  GameObject obj = go;
                                  obj.name = "ExchangeInfo";
                                  obj.GetComponent<UILabel>().text = szWiner + "击败了" + szLoser + ", " + szNew + "上阵!";
                                  obj.transform.localPosition = new Vector3(0, -40, -2);
                                  obj.transform.localScale = new Vector3(30, 30, 1);
                                  Destroy(obj, 1.5f);
                              });
                        }
                    }
                    else
                    {
                        // Normal case: move to the next frame within the same round.
                        m_iCurrentFrameIndex++;
                        ChangeActionState(ActionState.Start);
                        m_ActionStart.Reset(m_iCurrentFrameIndex);
                    }
                }
                else
                {
                    m_ActionEnd.Progress();
                }
                break;
            // ActionBattleEnd is called every frame in this state but acts only once, after one
            // second.
            case ActionState.BattleEnd:
                ActionBattleEnd();
                break;
            default:
                break;
        } 
    }

    /// <summary>
    /// Flashes the player's skill icon when the current frame's attacker is the player's leader and
    /// its action id matches one of the three stored skill ids. Only the first matching slot is
    /// used, and an action with no match changes nothing.
    /// </summary>
    private void PlayerSkillCast()
    {
        if (BattleMultiplayer.m_FightData[m_iCurrentFrameIndex].cbAttackUser == m_iPlayerMasterPosition)
        {
            for (int i = 0; i < 3; i++)
            {
                if (BattleMultiplayer.m_FightData[m_iCurrentFrameIndex].cbAction == m_iPlayerSkills[i])
                {
                    m_tPlayerSkills[i].GetComponent<BattleSkill>().CastOnce();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Every state change also restarts the timer, which the NULL and BattleEnd waits depend on.
    /// m_ActionState is static, so GetActionState reports this change to other code.
    /// </summary>
    private void ChangeActionState(ActionState act)
    {
        m_fTimer = 0.0f;
        m_ActionState = act;
    }
    #endregion

    #region 战斗结束
    /// <summary>
    /// 拉起胜利界面
    /// </summary>
    void ActionBattleEndStart()
    {
        // Opens the result window. UserEndBattle and ButtonStroySkip move the frame index to the
        // last frame before calling this, so the check below passes for them as well.
        Debug.Log("ActionBattleEndStart");
        // The result is shown only when the current frame is the last one. Otherwise an error is
        // logged and nothing opens.
        if (m_iBattleTotalFrames - 1 != m_iCurrentFrameIndex)
        {
            Debug.LogError("Battle End Error");
            return;
        }

        string wndBattleResultNew = "DynamicPrefabs/WndBattleResult";
        string wndBossBattleResult = "DynamicPrefabs/WorldBoss/WndBossBattleResult";
        // World-boss battles use their own window filled from m_WorldBossReward. Every other type
        // goes through ShowWndBattleResult.
        if (m_BattleType == BattleType.WorldBossPVE)
        {
            AssetBundleLoader.AddChild(GameObject.Find("AnchorCenter/PanelUI"), wndBossBattleResult, null, (go) =>
            {
                go.GetComponent<WndBossBattleResult>().InterfaceInit(m_WorldBossReward);
            });
        }
        else
        {
            AssetBundleLoader.AddChild(GameObject.Find("AnchorCenter/PanelUI"), wndBattleResultNew, null, (go) =>
            {
                ShowWndBattleResult(go);
            });
        }
    }

    /// <summary>
    /// Selects the result page from m_iFinalWinner and m_BattleType. 2 shows a win page, 1 shows a
    /// lose page, and 0 or 3 add nothing to the window.
    /// </summary>
    void ShowWndBattleResult(GameObject go)
    {
        GameObject wndBattleResult = go;
        wndBattleResult.transform.localScale = Vector3.one;
        wndBattleResult.transform.localPosition = new Vector3(0, 0, -10);
        Debug.Log("winer : " + m_iFinalWinner);
        switch (m_iFinalWinner)
        {
            case 0:
                break;
            case 3:
                break;
            case 2:
                Debug.Log("WINER_LEFT");
                // The win page gets 6 stars, except Duplicate and Replay, which use m_StarMax.
                int star = 6;
                if (m_BattleType == BattleType.Duplicate || m_BattleType == BattleType.Replay)
                {
                    star = m_StarMax;
                }
                // Duplicate, Event, Replay and team PvE wins use the mob-win page with
                // m_FightReward. TowerPVE uses the tower-win page with a fixed 6 stars. PvP-style
                // types use the PvP page with m_FightPvpReward. Any other type logs an error but
                // still plays the win sound.
                switch (m_BattleType)
                {
                    case BattleType.Duplicate:
                    case BattleType.Event:
                    case BattleType.Replay:
                    case BattleType.TeamPVE:
                    case BattleType.TeamBossPVE:
                        wndBattleResult.GetComponent<WndBattleResultNew>().SetWnd(WndBattleResultNew.EWndType.MobWin);
                        wndBattleResult.GetComponentInChildren<WndBrMobWin>().SetData(m_FightReward, star);
                        break;
                    case BattleType.TowerPVE:
                        wndBattleResult.GetComponent<WndBattleResultNew>().SetWnd(WndBattleResultNew.EWndType.TowerWin);
                        wndBattleResult.GetComponentInChildren<WndBrMobWin>().SetData(m_FightReward, 6);
                        break;
                    case BattleType.PVP:
                    case BattleType.Watch:
                    case BattleType.TowerPVP:
                        wndBattleResult.GetComponent<WndBattleResultNew>().SetWnd(WndBattleResultNew.EWndType.PvpWin);
                        wndBattleResult.GetComponentInChildren<WndBrPvpWin>().SetData(m_FightPvpReward);
                        break;
                    default:
                        Debug.LogError("m_BattleType: " + m_BattleType);
                        break;
                }
                AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_BATTLE_WIN, AudioMain.STYLE.New);
                break;
            // On a loss, TowerPVE shares the mob-lose page with the other PvE types. Types not
            // listed log an error, and the lose sound plays either way.
            case 1:
                Debug.Log("WINER_RIGHT");
                switch (m_BattleType)
                {
                    case BattleType.Duplicate:
                    case BattleType.Event:
                    case BattleType.Replay:
                    case BattleType.TeamPVE:
                    case BattleType.TowerPVE:
                    case BattleType.TeamBossPVE:
                        wndBattleResult.GetComponent<WndBattleResultNew>().SetWnd(WndBattleResultNew.EWndType.MobLose);
                        wndBattleResult.GetComponentInChildren<WndBrMobLose>().SetData(m_FightReward);
                        break;
                    case BattleType.PVP:
                    case BattleType.Watch:
                    case BattleType.TowerPVP:
                        wndBattleResult.GetComponent<WndBattleResultNew>().SetWnd(WndBattleResultNew.EWndType.PvpLose);
                        wndBattleResult.GetComponentInChildren<WndBrPvpLose>().SetData(m_FightPvpReward);
                        break;
                    default:
                        Debug.LogError("m_BattleType: " + m_BattleType);
                        break;
                }
                AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_BATTLE_LOSE, AudioMain.STYLE.New);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs once, one second after BattleEnd is entered. Recorded battles open the result window.
    /// Scene battles open the ending dialog unless the story was skipped.
    /// </summary>
    void ActionBattleEnd()
    {
        // If UserEndBattle has already set m_bInitResult, nothing happens here.
        if (!this.m_bInitResult && this.m_fTimer > 1)
        {
            this.m_bInitResult = true;
            if (m_BattleType != BattleType.Scene)
            {
                ActionBattleEndStart();
            }
            else
            {
                if (!isStroySkip)
                {
                    InitEndBattleDialog();
                }
            }

        }
        else
        {
            return;
        }
    }
    /// <summary>
    /// Called by the click message registered in SceneInit. It jumps to the last frame and the
    /// BattleEnd state and sets isStroySkip, so the ending dialog is not opened. It then clears
    /// popups and opens the lord-creation panel.
    /// </summary>
    void ButtonStroySkip()
    {
        Debug.LogError("开场动画跳过，弹出创角界面 ==========================");
        m_ButtonStroySkip.SetActive(false);
        isStroySkip = true;
        // Setting the index to the last frame makes later checks treat the battle as fully played.
        m_iCurrentFrameIndex = m_iBattleTotalFrames - 1;
        ChangeActionState(ActionState.BattleEnd);
        if (PopupWnd.Instance != null)
        {
            Destroy(PopupWnd.Instance.gameObject);
        }
        PopupWnd.ClearQueue();
        CreateLordsPanel.Create();
    }
    //引导
    void InitEndBattleDialog()
    {
        // Reached only from ActionBattleEnd for Scene battles when the story was not skipped. It
        // hides the skip button and calls GuideStory.OpeningDialog with 2.
        m_ButtonStroySkip.SetActive(false);
        GuideStory.OpeningDialog(2);
        Debug.LogError("开场动画引导 2 ==========================");
    }

    /// <summary>
    /// Public way to end early, used by RestartBattle when there are no fight frames. It jumps to
    /// the last frame and opens the result window right away. Because m_bInitResult is set here,
    /// ActionBattleEnd will not open it a second time.
    /// </summary>
    public void UserEndBattle()
    {
        Debug.Log("m_bInitResult" + this.m_bInitResult);
        if (!this.m_bInitResult)
        {
            this.m_bInitResult = true;
            m_iCurrentFrameIndex = m_iBattleTotalFrames - 1;
            ChangeActionState(ActionState.BattleEnd);
            ActionBattleEndStart();
        }
    }

    #endregion
    #region 数据交流
    /// <summary>
    /// Parses a single-round fight message. The message is a CMD_G_FightingInfo header followed by
    /// the frame records, which may be compressed. It fills BattleMultiplayer with one winner, one
    /// length and the frame array.
    /// </summary>
    public static void SetFightData(CMD_Net_Mes NetData)
    {
        m_bMultiplayerBattle = false;
        Debug.Log("SetFightData");
        // headLen is the marshalled size of the header. dataLen is the size of one frame record,
        // used below to turn a byte count into a frame count.
        int headLen = System.Runtime.InteropServices.Marshal.SizeOf(typeof(CMD_G_FightingInfo));
        int dataLen = System.Runtime.InteropServices.Marshal.SizeOf(typeof(CMD_G_FightingSave));
        // The header bytes are copied into unmanaged memory so Marshal.PtrToStructure can read
        // them as the struct. The memory is freed right after.
        IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(headLen);
        System.Runtime.InteropServices.Marshal.Copy(NetData.byteData, 0, ptr, headLen);
        CMD_G_FightingInfo info = (CMD_G_FightingInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, typeof(CMD_G_FightingInfo));
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
        // Everything after the header is the frame body.
        byte[] recvInfo = new byte[NetData.byteData.Length - headLen];
        Array.Copy(NetData.byteData, headLen, recvInfo, 0, NetData.byteData.Length - headLen);
        // A nonzero bCompression means the body is decompressed with CLZF2 before it is parsed.
        if (info.bCompression != 0)//解压战斗结果
        {
            recvInfo = CLZF2.DllDecompress(recvInfo);
        }
        BattleMultiplayer.m_iLengths = new int[1];
        BattleMultiplayer.m_iWinners = new int[1];
        BattleMultiplayer.m_iWinners[0] = info.iWiner;
        // The frame count comes from the header's byte length. For example, if one record were 48
        // bytes, iLen 480 would give 10 frames.
        BattleMultiplayer.m_iLengths[0] = info.iLen / dataLen;
        m_iFinalWinner = info.iWiner;
        // Scans the winners from last to first and takes the first entry that is 1 or 2. Here
        // there is one entry, so a 1 or 2 confirms iWiner, and any other value leaves
        // m_iFinalWinner as iWiner.
        for (int i = BattleMultiplayer.m_iWinners.Length - 1; i >= 0; i--)
        {
            if (BattleMultiplayer.m_iWinners[i] == 1 || BattleMultiplayer.m_iWinners[i] == 2)
            {
                m_iFinalWinner = BattleMultiplayer.m_iWinners[i];
                break;
            }
        }
        // The total frame count used by Update comes from the header length, not from the size of
        // the parsed array below.
        m_iBattleTotalFrames = BattleMultiplayer.m_iLengths[0];
        BattleMultiplayer.m_FightData = StructTool.StructsFromBytes<CMD_G_FightingSave>(recvInfo, 0);
        // The result is also copied to DuplicateMessage.lastBattleResult for use outside this
        // screen.
        DuplicateMessage.lastBattleResult = m_iFinalWinner;
    }
    /// <summary>
    /// Stores one right-side team, parsed directly from the message bytes.
    /// </summary>
    public static void SetPvpEnemyData(CMD_Net_Mes NetData)
    {
        Debug.Log("SetPvpEnemyData");
        BattleMultiplayer.m_RightUnitsData = new CMD_G_MasterInfo[1];
        BattleMultiplayer.m_RightUnitsData[0] = Converter.Bytes2Struct<CMD_G_MasterInfo>(NetData.byteData);
    }
    /// <summary>
    /// Builds right team iIndex: the header name, level and avatar, the side portraits in
    /// multiplayer battles, and then the units through UnitsInit.
    /// </summary>
    private void InitRightUnits(int iIndex)
    {
        // For later teams, the sprite holders of slots 5–9 are first moved one screen width to the
        // right.
        if (iIndex != 0)
        {
            for (int i = 0; i < 5; i++)
            {
                m_goBattleUnit[5 + i].transform.FindChild("SpObj").localPosition = new Vector3(Screen.width, 0.0f, 0.0f);
            }
        }
        // Resets the right-side HP totals before UnitsInit loads the new units.
        BattleUnit.m_iRightTotalHpMax = 0;
        BattleUnit.m_iRightTotalHpCurrent = 0;
        var mi = BattleMultiplayer.m_RightUnitsData[iIndex];
        // A nonzero iOccupation means the team is led by a player, so the header comes from the
        // team data. Monster teams, which SetMonsterData marks with occupation 0, use the
        // precomputed top level, name and avatar arrays instead.
        if (mi.iOccupation != 0)
        {
            if (null != m_EnemyLevel)
            {
                m_EnemyLevel.SetValueEffect(mi.iGrade, ArtDigits.EAlign.Middle);
            }
            if (null != m_lbEnemyName)
            {
                m_lbEnemyName.text = Converter.RealTrim(ref mi.cNickName);
            }
            if (null != m_EnemyAvatar)
            {
                AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + mi.iOccupation.ToString(), null, (atlas, sp) =>
                {
                    m_EnemyAvatar.atlas = atlas;
                });
            }
        }
        else
        {
            if (null != m_EnemyLevel)
            {
                // Event battles show the player's own grade as the enemy level. World-boss battles
                // show the boss grade taken from PlayerData.GlobalData[27].
                if (m_BattleType == BattleType.Event)
                {
                    CMD_G_MasterData mstData = TownMain.GetMasterInfo();
                    BattleMultiplayer.m_RightUnitTopLevels[0] = mstData.iGrade;
                }
                else
                if (m_BattleType == BattleType.WorldBossPVE)
                {
                    BattleMultiplayer.m_RightUnitTopLevels[0] = ((WorldBossData)(PlayerData.GlobalData[27])).bossGrade;
                }
                m_EnemyLevel.SetValueEffect(BattleMultiplayer.m_RightUnitTopLevels[iIndex], ArtDigits.EAlign.Middle);
            }
            if (null != m_lbEnemyName)
            {
                m_lbEnemyName.text = BattleMultiplayer.m_RightUnitTopNames[iIndex];
            }
            if (null != m_EnemyAvatar)
            {
                AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_RightUnitTopAvatars[iIndex].ToString(), null, (atlas, sp) =>
                {
                    m_EnemyAvatar.atlas = atlas;
                });
            }
        }
        // In multiplayer battles the two side portraits show the other two teams. Teams already
        // beaten are greyed with the X overlay, and teams still waiting stay white. An avatar of 0
        // means the slot is empty, so the portrait and its level are cleared.
        if (m_bMultiplayerBattle)
        {
            switch (iIndex)
            {
                // Team 0 is fighting, so teams 1 and 2 are both still waiting and are shown white.
                case 0:
                    if (BattleMultiplayer.m_RightUnitTopAvatars[1] != 0)
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_RightUnitTopAvatars[1].ToString(), null, (atlas, sp) =>
                        {
                            m_RightRole1Sp.atlas = atlas;
                            m_RightRole1Lvl.SetValueEffect(BattleMultiplayer.m_RightUnitTopLevels[1], ArtDigits.EAlign.Middle);
                            m_RightRole1Sp.color = Color.white;
                            m_RightRole1SpX.gameObject.SetActive(false);
                        });
                    }
                    else
                    {
                        m_RightRole1Sp.atlas = null;
                        m_RightRole1Lvl.ClearDigits();
                        m_RightRole1Sp.color = Color.white;
                        m_RightRole1SpX.gameObject.SetActive(false);
                    }
                    if (BattleMultiplayer.m_RightUnitTopAvatars[2] != 0)
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_RightUnitTopAvatars[2].ToString(), null, (atlas, sp) =>
                        {
                            m_RightRole2Sp.atlas = atlas;
                            m_RightRole2Lvl.SetValueEffect(BattleMultiplayer.m_RightUnitTopLevels[2], ArtDigits.EAlign.Middle);
                            m_RightRole2Sp.color = Color.white;
                            m_RightRole2SpX.gameObject.SetActive(false);
                        });
                    }
                    else
                    {
                        m_RightRole2Sp.atlas = null;
                        m_RightRole2Lvl.ClearDigits();
                        m_RightRole2Sp.color = Color.white;
                        m_RightRole2SpX.gameObject.SetActive(false);
                    }
                    break;
                // Team 1 is fighting: Role1 shows team 2, still waiting, and Role2 shows team 0,
                // already beaten.
                case 1:
                    if (BattleMultiplayer.m_RightUnitTopAvatars[2] != 0)
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_RightUnitTopAvatars[2].ToString(), null, (atlas, sp) =>
                        {
                            m_RightRole1Sp.atlas = atlas;
                            m_RightRole1Lvl.SetValueEffect(BattleMultiplayer.m_RightUnitTopLevels[2], ArtDigits.EAlign.Middle);
                            m_RightRole1Sp.color = Color.white;
                            m_RightRole1SpX.gameObject.SetActive(false);
                        });
                    }
                    else
                    {
                        m_RightRole1Sp.atlas = null;
                        m_RightRole1Lvl.ClearDigits();
                        m_RightRole1Sp.color = Color.white;
                        m_RightRole1SpX.gameObject.SetActive(false);
                    }
                    if (BattleMultiplayer.m_RightUnitTopAvatars[0] != 0)
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_RightUnitTopAvatars[0].ToString(), null, (atlas, sp) =>
                        {
                            m_RightRole2Sp.atlas = atlas;
                            m_RightRole2Lvl.SetValueEffect(BattleMultiplayer.m_RightUnitTopLevels[0], ArtDigits.EAlign.Middle);
                            m_RightRole2Sp.color = Color.grey;
                            m_RightRole2SpX.gameObject.SetActive(true);
                        });
                    }
                    else
                    {
                        m_RightRole2Sp.atlas = null;
                        m_RightRole2Lvl.ClearDigits();
                        m_RightRole2Sp.color = Color.white;
                        m_RightRole2SpX.gameObject.SetActive(false);
                    }
                    break;
                // Team 2 is fighting, so both teams 0 and 1 have been beaten and are greyed.
                case 2:
                    if (BattleMultiplayer.m_RightUnitTopAvatars[0] != 0)
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_RightUnitTopAvatars[0].ToString(), null, (atlas, sp) =>
                        {
                            m_RightRole1Sp.atlas = atlas;
                            m_RightRole1Lvl.SetValueEffect(BattleMultiplayer.m_RightUnitTopLevels[0], ArtDigits.EAlign.Middle);
                            m_RightRole1Sp.color = Color.grey;
                            m_RightRole1SpX.gameObject.SetActive(true);
                        });
                    }
                    else
                    {
                        m_RightRole1Sp.atlas = null;
                        m_RightRole1Lvl.ClearDigits();
                        m_RightRole1Sp.color = Color.white;
                        m_RightRole1SpX.gameObject.SetActive(false);
                    }
                    if (BattleMultiplayer.m_RightUnitTopAvatars[1] != 0)
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_RightUnitTopAvatars[1].ToString(), null, (atlas, sp) =>
                        {
                            m_RightRole2Sp.atlas = atlas;
                            m_RightRole2Lvl.SetValueEffect(BattleMultiplayer.m_RightUnitTopLevels[1], ArtDigits.EAlign.Middle);
                            m_RightRole2Sp.color = Color.grey;
                            m_RightRole2SpX.gameObject.SetActive(true);
                        });
                    }
                    else
                    {
                        m_RightRole2Sp.atlas = null;
                        m_RightRole2Lvl.ClearDigits();
                        m_RightRole2Sp.color = Color.white;
                        m_RightRole2SpX.gameObject.SetActive(false);
                    }
                    break;
                default:
                    Debug.LogError("index err:" + iIndex);
                    break;
            }
        }
        UnitsInit(mi, BattleInitState.RightData);
    }

    /// <summary>
    /// Turns a monster encounter into a right-side team record with iOccupation 0, so the code
    /// treats it as a team with no leader unit. The header values come from the highest-grade
    /// monster.
    /// </summary>
    public static void SetMonsterData(CMD_Net_Mes NetData)
    {
        Debug.Log("SetMonsterData");
        CMD_G_MonsterInfo mi = new CMD_G_MonsterInfo();
        mi = StructTool.StructFromBytes<CMD_G_MonsterInfo>(NetData.byteData);
        BattleMultiplayer.m_RightUnitsData = new CMD_G_MasterInfo[1];
        // Occupation 0 is the marker InitRightUnits and UnitsInit check to skip the leader unit
        // and use the top-monster header.
        BattleMultiplayer.m_RightUnitsData[0].iOccupation = 0;
        BattleMultiplayer.m_RightUnitsData[0].iArmyID = mi.iMonsterID;
        BattleMultiplayer.m_RightUnitsData[0].iHpMax = mi.iMaxHP;
        BattleMultiplayer.m_RightUnitsData[0].iMpMax = mi.iMaxMP;
        BattleMultiplayer.m_RightUnitsData[0].iSkillEquip = new EnuipSkillInfo[5];
        BattleMultiplayer.m_RightUnitTopAvatars = new int[1];
        BattleMultiplayer.m_RightUnitTopLevels = new int[1];
        BattleMultiplayer.m_RightUnitTopNames = new string[1];
        // Only a grade strictly greater than the current best wins. For example, grades 5, 8, 8
        // pick the first monster with grade 8. If every slot is empty, the top arrays keep their
        // default 0 and null.
        int maxLv = 0;
        G_MonsterBaseInfo mbi = new G_MonsterBaseInfo();
        for (int i = 0; i < 5; i++)
        {
            if (BattleMultiplayer.m_RightUnitsData[0].iArmyID[i] != 0)
            {
                ScriptInfo.GetMonsterBaseInfoData(BattleMultiplayer.m_RightUnitsData[0].iArmyID[i], ref mbi);
                if (mbi.iGrade > maxLv)
                {
                    maxLv = mbi.iGrade;
                    BattleMultiplayer.m_RightUnitTopLevels[0] = mbi.iGrade;
                    BattleMultiplayer.m_RightUnitTopAvatars[0] = mbi.iType;
                    BattleMultiplayer.m_RightUnitTopNames[0] = Converter.RealTrim(ref mbi.cName);
                }
            }
        }
    }

    /// <summary>
    /// Stores one left-side team, parsed directly from the message bytes.
    /// </summary>
    public static void SetMasterData(CMD_Net_Mes NetData)
    {
        Debug.Log("SetMasterData");
        BattleMultiplayer.m_LeftUnitsData = new CMD_G_MasterInfo[1];
        BattleMultiplayer.m_LeftUnitsData[0] = Converter.Bytes2Struct<CMD_G_MasterInfo>(NetData.byteData);
    }
    /// <summary>
    /// Builds both sides of a scripted Scene battle from monster info. Left army ids are loaded as
    /// leader atlases under Masters/&lt;id&gt;. Right ids are looked up as monsters and loaded by
    /// type under Monsters/&lt;type&gt;. Each load is counted under SceneData.
    /// </summary>
    private void InitSceneUnits(CMD_G_MonsterInfo leftMi, CMD_G_MonsterInfo rightMi)
    {
        BattleMultiplayer.m_LeftUnitsData = new CMD_G_MasterInfo[1];
        BattleMultiplayer.m_RightUnitsData = new CMD_G_MasterInfo[1];
        BattleMultiplayer.m_RightUnitTopAvatars = new int[1];
        BattleMultiplayer.m_RightUnitTopLevels = new int[1];
        BattleMultiplayer.m_RightUnitTopNames = new string[1];
        BattleMultiplayer.m_LeftUnitsData[0].iArmyID = leftMi.iMonsterID;
        BattleMultiplayer.m_LeftUnitsData[0].iHpMax = leftMi.iMaxHP;
        BattleMultiplayer.m_LeftUnitsData[0].iMpMax = leftMi.iMaxMP;
        BattleMultiplayer.m_RightUnitsData[0].iArmyID = rightMi.iMonsterID;
        BattleMultiplayer.m_RightUnitsData[0].iHpMax = rightMi.iMaxHP;
        BattleMultiplayer.m_RightUnitsData[0].iMpMax = rightMi.iMaxMP;
        BattleMultiplayer.m_RightUnitsData[0].iSkillEquip = new EnuipSkillInfo[5];
        // Only slots with a nonzero id are loaded. Each slot is registered before its load and
        // finished in its callback.
        for (int i = 0; i < 5; i++)
        {
            if (BattleMultiplayer.m_LeftUnitsData[0].iArmyID[i] != 0)
            {
                // The loop index is copied into a local so each callback reads its own slot
                // instead of the shared loop variable.
                int index = i;
                GameObject goAlly = m_goBattleUnit[index];
                m_InitState.AddInit(BattleInitState.SceneData, "Left", 1);
                goAlly.GetComponent<BattleUnit>().LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + BattleMultiplayer.m_LeftUnitsData[0].iArmyID[index] 
                    + "/ma" + BattleMultiplayer.m_LeftUnitsData[0].iArmyID[index], false, string.Empty, BattleMultiplayer.m_LeftUnitsData[0].iArmyID[index], () =>
                {
                    goAlly.SetActive(true);
                    G_ClassStatus cs = new G_ClassStatus();
                    ScriptInfo.GetClassStatus(BattleMultiplayer.m_LeftUnitsData[0].iArmyID[index], ref cs);
                    if (cs.iHitSound != 0)
                    {
                        goAlly.GetComponent<BattleUnit>().LoadHitSound("BattleSfx/bsfx_" + cs.iHitSound.ToString());
                    }
                    // Every unit is set to the "daiji" sequence as its default and current
                    // animation once its atlas is loaded.
                    goAlly.transform.FindChild("SpObj/sp").gameObject.GetComponent<UISpriteAnimationEx>().SetDefaultSprite("daiji");
                    goAlly.transform.FindChild("SpObj/sp").gameObject.GetComponent<UISpriteAnimationEx>().SetCurSprite("daiji", false);
                    // Left scripted units start with 0 for the third MP argument. Right ones use
                    // the monster's iBaseMP.
                    goAlly.GetComponent<BattleUnit>().SetMaxHpMp(BattleMultiplayer.m_LeftUnitsData[0].iHpMax[index], BattleMultiplayer.m_LeftUnitsData[0].iMpMax[index], 0);
                    m_InitState.SetFinishNum(BattleInitState.SceneData, "Left", 1);
                });
            }
        }
        // The enemy header uses the same strictly-greater, highest-grade rule as SetMonsterData.
        int maxLv = 0;
        for (int i = 0; i < 5; i++)
        {
            int index = i;
            // mbi is declared inside the loop so each callback keeps the monster data for its own
            // slot.
            G_MonsterBaseInfo mbi = new G_MonsterBaseInfo();
            if (BattleMultiplayer.m_RightUnitsData[0].iArmyID[index] != 0)
            {
                ScriptInfo.GetMonsterBaseInfoData(BattleMultiplayer.m_RightUnitsData[0].iArmyID[index], ref mbi);
                if (mbi.iGrade > maxLv)
                {
                    maxLv = mbi.iGrade;
                    BattleMultiplayer.m_RightUnitTopLevels[0] = mbi.iGrade;
                    BattleMultiplayer.m_RightUnitTopAvatars[0] = mbi.iType;
                    BattleMultiplayer.m_RightUnitTopNames[0] = Converter.RealTrim(ref mbi.cName);
                }
                GameObject goEnemy = m_goBattleUnit[index + 5];
                m_InitState.AddInit(BattleInitState.SceneData, "Right", 1);
                goEnemy.GetComponent<BattleUnit>().LoadAtlas("DynamicPrefabs/BattleUnit/Monsters/" + mbi.iType.ToString() + "/mo" + mbi.iType.ToString(), false, Converter.RealTrim(ref mbi.cName), 0, () =>
                {
                    goEnemy.SetActive(true);
                    if (mbi.iHitSound != 0)
                    {
                        goEnemy.GetComponent<BattleUnit>().LoadHitSound("BattleSfx/bsfx_" + mbi.iHitSound.ToString());
                    }
                    goEnemy.transform.FindChild("SpObj/sp").gameObject.GetComponent<UISpriteAnimationEx>().SetDefaultSprite("daiji");
                    goEnemy.transform.FindChild("SpObj/sp").gameObject.GetComponent<UISpriteAnimationEx>().SetCurSprite("daiji", false);
                    goEnemy.GetComponent<BattleUnit>().SetMaxHpMp(BattleMultiplayer.m_RightUnitsData[0].iHpMax[index], BattleMultiplayer.m_RightUnitsData[0].iMpMax[index], mbi.iBaseMP);
                    m_InitState.SetFinishNum(BattleInitState.SceneData, "Right", 1);
                });
            }
        }
        // The header level is set with SetValue here. The other init paths use SetValueEffect.
        if (null != m_EnemyLevel)
        {
            m_EnemyLevel.SetValue(BattleMultiplayer.m_RightUnitTopLevels[0], ArtDigits.EAlign.Middle);
        }
        if (null != m_lbEnemyName)
        {
            m_lbEnemyName.text = BattleMultiplayer.m_RightUnitTopNames[0];
        }
        if (null != m_EnemyAvatar)
        {
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_RightUnitTopAvatars[0].ToString(), null, (atlas, sp) =>
            {
                m_EnemyAvatar.atlas = atlas;
            });
        }
    }

    /// <summary>
    /// The script's frames become a single round, with the total frame count equal to the array
    /// length.
    /// </summary>
    private void InitSceneFightSave(CMD_G_FightingSave[] fightData)
    {
        BattleMultiplayer.m_FightData = fightData;
        BattleMultiplayer.m_iLengths = new int[1];
        BattleMultiplayer.m_iLengths[0] = fightData.Length;
        m_iBattleTotalFrames = fightData.Length;
    }

    /// <summary>
    /// Builds left team iIndex. It is the mirror of InitRightUnits, and it also records the
    /// leader's slot and sets up the three skill icons.
    /// </summary>
    private void InitLeftUnits(int iIndex)
    {
        // For later teams, the sprite holders of slots 0–4 are first moved one screen width to the
        // left.
        if (iIndex != 0)
        {
            for (int i = 0; i < 5; i++)
            {
                m_goBattleUnit[i].transform.FindChild("SpObj").localPosition = new Vector3(-Screen.width, 0.0f, 0.0f);
            }
        }
        BattleUnit.m_iLeftTotalHpMax = 0;
        BattleUnit.m_iLeftTotalHpCurrent = 0;
        var mi = BattleMultiplayer.m_LeftUnitsData[iIndex];
        // PlayerSkillCast uses this slot to recognise the player's own attacks.
        m_iPlayerMasterPosition = mi.iPosition;
        if (null != m_MasterLevel)
        {
            m_MasterLevel.SetValueEffect(mi.iGrade, ArtDigits.EAlign.Middle);
        }
        if (null != m_lbPlayerName)
        {
            m_lbPlayerName.text = Converter.RealTrim(ref mi.cNickName);
        }
        if (null != m_PlayerAvatar)
        {
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + mi.iOccupation.ToString(), null, (atlas, sp) =>
            {
                m_PlayerAvatar.atlas = atlas;
            });
            Debug.Log("mi avatar:" + mi.iOccupation);
        }
        // Side portraits follow the same rule as the right side, using each left team's
        // iOccupation as its avatar. Teams already beaten are greyed with the X overlay, and
        // waiting teams stay white.
        if (m_bMultiplayerBattle)
        {
            switch (iIndex)
            {
                case 0:
                    if (BattleMultiplayer.m_LeftUnitsData[1].iOccupation != 0)
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_LeftUnitsData[1].iOccupation.ToString(), null, (atlas, sp) =>
                        {
                            m_LeftRole1Sp.atlas = atlas;
                            m_LeftRole1Lvl.SetValueEffect(BattleMultiplayer.m_LeftUnitsData[1].iGrade, ArtDigits.EAlign.Middle);
                            m_LeftRole1Sp.color = Color.white;
                            m_LeftRole1SpX.gameObject.SetActive(false);
                        });
                    }
                    else
                    {
                        m_LeftRole1Sp.atlas = null;
                        m_LeftRole1Lvl.ClearDigits();
                        m_LeftRole1Sp.color = Color.white;
                        m_LeftRole1SpX.gameObject.SetActive(false);
                    }
                    if (BattleMultiplayer.m_LeftUnitsData[2].iOccupation != 0)
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_LeftUnitsData[2].iOccupation.ToString(), null, (atlas, sp) =>
                        {
                            m_LeftRole2Sp.atlas = atlas;
                            m_LeftRole2Lvl.SetValueEffect(BattleMultiplayer.m_LeftUnitsData[2].iGrade, ArtDigits.EAlign.Middle);
                            m_LeftRole2Sp.color = Color.white;
                            m_LeftRole2SpX.gameObject.SetActive(false);
                        });
                    }
                    else
                    {
                        m_LeftRole2Sp.atlas = null;
                        m_LeftRole2Lvl.ClearDigits();
                        m_LeftRole2Sp.color = Color.white;
                        m_LeftRole2SpX.gameObject.SetActive(false);
                    }
                    break;
                case 1:
                    if (BattleMultiplayer.m_LeftUnitsData[2].iOccupation != 0)
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_LeftUnitsData[2].iOccupation.ToString(), null, (atlas, sp) =>
                        {
                            m_LeftRole1Sp.atlas = atlas;
                            m_LeftRole1Lvl.SetValueEffect(BattleMultiplayer.m_LeftUnitsData[2].iGrade, ArtDigits.EAlign.Middle);
                            m_LeftRole1Sp.color = Color.white;
                            m_LeftRole1SpX.gameObject.SetActive(false);
                        });
                    }
                    else
                    {
                        m_LeftRole1Sp.atlas = null;
                        m_LeftRole1Lvl.ClearDigits();
                        m_LeftRole1Sp.color = Color.white;
                        m_LeftRole1SpX.gameObject.SetActive(false);
                    }
                    if (BattleMultiplayer.m_LeftUnitsData[0].iOccupation != 0)
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_LeftUnitsData[0].iOccupation.ToString(), null, (atlas, sp) =>
                        {
                            m_LeftRole2Sp.atlas = atlas;
                            m_LeftRole2Lvl.SetValueEffect(BattleMultiplayer.m_LeftUnitsData[0].iGrade, ArtDigits.EAlign.Middle);
                            m_LeftRole2Sp.color = Color.grey;
                            m_LeftRole2SpX.gameObject.SetActive(true);
                        });
                    }
                    else
                    {
                        m_LeftRole2Sp.atlas = null;
                        m_LeftRole2Lvl.ClearDigits();
                        m_LeftRole2Sp.color = Color.white;
                        m_LeftRole2SpX.gameObject.SetActive(false);
                    }
                    break;
                case 2:
                    if (BattleMultiplayer.m_LeftUnitsData[0].iOccupation != 0)
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_LeftUnitsData[0].iOccupation.ToString(), null, (atlas, sp) =>
                        {
                            m_LeftRole1Sp.atlas = atlas;
                            m_LeftRole1Lvl.SetValueEffect(BattleMultiplayer.m_LeftUnitsData[0].iGrade, ArtDigits.EAlign.Middle);
                            m_LeftRole1Sp.color = Color.grey;
                            m_LeftRole1SpX.gameObject.SetActive(true);
                        });
                    }
                    else
                    {
                        m_LeftRole1Sp.atlas = null;
                        m_LeftRole1Lvl.ClearDigits();
                        m_LeftRole1Sp.color = Color.white;
                        m_LeftRole1SpX.gameObject.SetActive(false);
                    }
                    if (BattleMultiplayer.m_LeftUnitsData[1].iOccupation != 0)
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + BattleMultiplayer.m_LeftUnitsData[1].iOccupation.ToString(), null, (atlas, sp) =>
                        {
                            m_LeftRole2Sp.atlas = atlas;
                            m_LeftRole2Lvl.SetValueEffect(BattleMultiplayer.m_LeftUnitsData[1].iGrade, ArtDigits.EAlign.Middle);
                            m_LeftRole2Sp.color = Color.grey;
                            m_LeftRole2SpX.gameObject.SetActive(true);
                        });
                    }
                    else
                    {
                        m_LeftRole2Sp.atlas = null;
                        m_LeftRole2Lvl.ClearDigits();
                        m_LeftRole2Sp.color = Color.white;
                        m_LeftRole2SpX.gameObject.SetActive(false);
                    }
                    break;
                default:
                    Debug.LogError("index err:" + iIndex);
                    break;
            }
        }
        // A skill id loads the skill icon atlas with the sprite "sk_" plus its icon number. A 0 id
        // shows the "win_suo" sprite from UICommon. m_iPlayerSkills is only written inside these
        // callbacks, which m_InitState does not count.
        for (int i = 0; i < mi.iSkillID.Length; i++)
        {
            int index = i;
            if (mi.iSkillID[index] != 0)
            {
                Debug.Log("skills:" + mi.iSkillID[index]);
                AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOSkill", null, (atlas, sp) =>
                {
                    m_tPlayerSkills[index].GetComponent<UISprite>().atlas = atlas;
                    G_SkillMain sm = new G_SkillMain();
                    ScriptInfo.GetSkillMain(mi.iSkillID[index], ref sm);
                    m_tPlayerSkills[index].GetComponent<UISprite>().spriteName = "sk_" + sm.iIcon;
                    m_iPlayerSkills[index] = mi.iSkillID[index];
                });
            }
            else
            {
                AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null, (atlas, sp) =>
                {
                    m_tPlayerSkills[index].GetComponent<UISprite>().atlas = atlas;
                    m_tPlayerSkills[index].GetComponent<UISprite>().spriteName = "win_suo";
                    m_tPlayerSkills[index].GetComponent<UISprite>().MakePixelPerfect();                
                    m_iPlayerSkills[index] = 0;
                });
            }
        }

        // The skill-chance labels and arrows start hidden for every left team.
        m_lbSkill2Chance.gameObject.SetActive(false);
        m_spSkill2Arrow.SetActive(false);
        m_lbSkill3Chance.gameObject.SetActive(false);
        m_spSkill3Arrow.SetActive(false);
        // Unit loading is done last, after the header and skill bar are set.
        UnitsInit(mi, BattleInitState.LeftData);
    }
    void AddInitInfo(string name, int num)
    {

    }
    /// <summary>
    /// Loads one team's units into the left slots (0–4) or the right slots (5–9). The leader, when
    /// present, uses a Masters atlas. Army slots use Monsters atlases. Every load is counted in
    /// m_InitState so Update waits for them.
    /// </summary>
    public void UnitsInit(CMD_G_MasterInfo mi, BattleInitState initState, DelegateFinish func = null)
    {
        // Slot offset within m_goBattleUnit. For example, a right-side leader at position 2 goes
        // into m_goBattleUnit[7].
        int realPos = initState == BattleInitState.RightData ? 5 : 0;
        // Occupation 0 marks a team with no leader unit, such as a monster team, so only army
        // slots are loaded.
        if (mi.iOccupation != 0)
        {
            GameObject goMaster = m_goBattleUnit[mi.iPosition + realPos];
            goMaster.SetActive(true);
            Debug.LogWarning("mi atlas:" + mi.iOccupation);
            // Every load made here, left or right, is registered and finished under LeftData.
            m_InitState.AddInit(BattleInitState.LeftData, "master", 1);
            goMaster.GetComponent<BattleUnit>().LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + mi.iOccupation.ToString() + "/ma" + mi.iOccupation.ToString(), true, Converter.RealTrim(ref mi.cNickName), mi.iOccupation, () =>
            {
                G_ClassStatus cs = new G_ClassStatus();
                ScriptInfo.GetClassStatus(mi.iOccupation, ref cs);
                if (cs.iHitSound != 0)
                {
                    goMaster.GetComponent<BattleUnit>().LoadHitSound("BattleSfx/bsfx_" + cs.iHitSound.ToString());
                }
                goMaster.transform.FindChild("SpObj/sp").gameObject.GetComponent<UISpriteAnimationEx>().SetDefaultSprite("daiji");
                goMaster.transform.FindChild("SpObj/sp").gameObject.GetComponent<UISpriteAnimationEx>().SetCurSprite("daiji", false);
                // The leader's max HP and MP are read at its own position, and its current MP
                // comes from mi.iMP.
                goMaster.GetComponent<BattleUnit>().SetMaxHpMp(mi.iHpMax[mi.iPosition], mi.iMpMax[mi.iPosition], mi.iMP);
                goMaster.GetComponent<BattleUnit>().SetHeraldryData(mi.iSkillEquip[mi.iPosition], true);
                m_InitState.SetFinishNum(BattleInitState.LeftData, "master", 1);
            });
        }
        // Loads every nonzero army id in the five team slots. On the left side, the leader's own
        // slot is skipped.
        for (int i = 0; i < 5; i++)
        {
            if (mi.iPosition == i && initState == BattleInitState.LeftData)
            {
                continue;
            }
            if (mi.iArmyID[i] != 0)
            {
                G_MonsterBaseInfo mbi = new G_MonsterBaseInfo();
                ScriptInfo.GetMonsterBaseInfoData(mi.iArmyID[i], ref mbi);
                Debug.Log("Army:" + mi.iArmyID[i] + "," + mbi.iType);

                // index is the position in the unit array, including the side offset. index2 is
                // the slot within the team and is used for the HP, MP and equipment arrays.
                int index = i + realPos;
                GameObject goAlly = m_goBattleUnit[index];
                goAlly.SetActive(true);
                m_InitState.AddInit(BattleInitState.LeftData, "moster", 1);
                BattleUnit battleUnit = goAlly.GetComponent<BattleUnit>();
                int index2 = i;
                
                battleUnit.LoadAtlas("DynamicPrefabs/BattleUnit/Monsters/" + mbi.iType.ToString() + "/mo" + mbi.iType.ToString(), false, Converter.RealTrim(ref mbi.cName), 0, () =>
                {
                    if (mbi.iHitSound != 0)
                    {
                        battleUnit.LoadHitSound("BattleSfx/bsfx_" + mbi.iHitSound.ToString());
                    }
                    goAlly.transform.FindChild("SpObj/sp").gameObject.GetComponent<UISpriteAnimationEx>().SetDefaultSprite("daiji");
                    goAlly.transform.FindChild("SpObj/sp").gameObject.GetComponent<UISpriteAnimationEx>().SetCurSprite("daiji", false);
                    // Army units take their third MP value from the monster's iBaseMP.
                    battleUnit.SetMaxHpMp(mi.iHpMax[index2], mi.iMpMax[index2], mbi.iBaseMP);
                    battleUnit.SetHeraldryData(mi.iSkillEquip[index2], true);
                    m_InitState.SetFinishNum(BattleInitState.LeftData, "moster", 1);
                });
            }
        }
    }

    /// <summary>
    /// Sets the reward bit (0x1000) in m_BattleDataInitState, keeps the reward for the result
    /// window, and adds experience, gold, diamonds, potential and skill points to the cached player
    /// data. Each call adds again on top of the current values.
    /// </summary>
    public static void SetResultData(CMD_Net_Mes NetData)
    {
        m_BattleDataInitState |= 0x1000;
        m_FightReward = StructTool.StructFromBytes<CMD_G_FightingReward>(NetData.byteData);
        CMD_G_MasterData mstData = TownMain.GetMasterInfo();
        mstData.iGradeXp += m_FightReward.iExperience;
        mstData.iGold += m_FightReward.iGold;
        mstData.iDiamond += m_FightReward.iDiamond;
        mstData.iPotential += m_FightReward.iPotential;
        mstData.iSkillSoul += m_FightReward.iSkillPoint;
        TownMain.SetMasterInfo(mstData, false);
    }

    /// <summary>
    /// Same as the message overload, but takes an already-parsed reward.
    /// </summary>
    public static void SetResultData(CMD_G_FightingReward fr)
    {
        m_BattleDataInitState |= 0x1000;
        m_FightReward = fr;
        CMD_G_MasterData mstData = TownMain.GetMasterInfo();
        mstData.iGradeXp += m_FightReward.iExperience;
        mstData.iGold += m_FightReward.iGold;
        mstData.iDiamond += m_FightReward.iDiamond;
        mstData.iPotential += m_FightReward.iPotential;
        mstData.iSkillSoul += m_FightReward.iSkillPoint;
        TownMain.SetMasterInfo(mstData, false);
    }

    /// <summary>
    /// World-boss rewards add only diamonds, gold and experience. They are kept for the boss result
    /// window.
    /// </summary>
    public static void SetResultData(CMD_G_WorldBossBattleReward wbr)
    {
        m_BattleDataInitState |= 0x1000;
        m_WorldBossReward = wbr;
        CMD_G_MasterData mstData = TownMain.GetMasterInfo();
        mstData.iDiamond += wbr.iDiamod;
        mstData.iGold += wbr.iGold;
        mstData.iGradeXp += wbr.iCurrentExp;
        TownMain.SetMasterInfo(mstData, false);
    }

    /// <summary>
    /// Keeps the PvP reward and adds gold, experience and rank experience. Unlike the SetResultData
    /// overloads, it does not change m_BattleDataInitState.
    /// </summary>
    public static void SetPvpResultData(CMD_Net_Mes NetData)
    {
        m_FightPvpReward = Converter.Bytes2Struct<CMD_G_PVPFightingReward>(NetData.byteData);
        CMD_G_MasterData mstData = TownMain.GetMasterInfo();
        mstData.iGold += m_FightPvpReward.iGold;
        mstData.iGradeXp += m_FightPvpReward.iCurrentExp;
        mstData.iRankXp += m_FightPvpReward.iRankExp;
        TownMain.SetMasterInfo(mstData, false);
    }

    /// <summary>
    /// 为了复用战斗界面加背景，需要保存一些参数
    /// </summary>
    public static void SetTowerParam(int towerID, bool isPass)
    {
        // Presetting background 7 makes Start skip its type-based choice. towerID selects the tint
        // in mTowerBGColors, and isPass controls whether the end button is shown.
        m_iSceneBg = 7;
        m_iSceneIndex = towerID;
        m_bScenarioPassed = isPass;
    }

    /// <summary>
    /// 用于判定战斗界面元素初始化状态
    /// </summary>
    /// <returns></returns>
    public static bool IsBattleDataFull()
    {
        // True only when every data and reward bit is present and no other bit is set.
        if (m_BattleDataInitState == BattleDataFullNum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Replaces all three stored rewards with default values.
    /// </summary>
    public static void ClearResultData()
    {
        m_FightPvpReward = new CMD_G_PVPFightingReward();
        m_FightReward = new CMD_G_FightingReward();
        m_WorldBossReward = new CMD_G_WorldBossBattleReward();
    }

    /// <summary>
    /// Static read-only access to the current stage for other components.
    /// </summary>
    public static ActionState GetActionState
    {
        get { return m_ActionState; }
    }

    /// <summary>
    /// Stores a window name that is only returned later by GetReOpenWndName.
    /// </summary>
    public static void SetReOpenWndName(string name)
    {
        reOpenWndName = name;
    }

    public static string GetReOpenWndName()
    {
        return reOpenWndName;
    }

    /// <summary>
    /// Background tints for tower ids 1–6, applied in Start's background callback. It is an
    /// instance field initialiser, so it is ready before Start runs.
    /// </summary>
    private XMap<int, object> mTowerBGColors = new XMap<int, object>()
    {
        {1, new Color32(255, 100, 255, 255)},
        {2, new Color32(255, 255, 80, 255)},
        {3, new Color32(255, 144, 255, 255)},
        {4, new Color32(0, 255, 255, 255)},
        {5, new Color32(255, 70, 50, 255)},
        {6, new Color32(255, 255, 40, 255)},
    };
    #endregion
}
