/*
 * Shows the world boss info and lobby screen. On start it picks the activity stored in
 * WorldBossData, or the first configured one, and then either builds the view or asks the server
 * for boss info. InterfaceInit draws the countdown, the boss name, head and description, the
 * ranking, and a reward strip that is built only once. The left and right buttons cycle through
 * the configured activity ids and rebuild the view. The static RemaingTime builds countdown text
 * that the battle screen also uses.
 */
using UnityEngine;
using System;

public class WndWorldBossInfo : MasterWnd
{
    /// <summary>
    /// The number of seconds before the start at which this screen switches to a live hh:mm:ss
    /// countdown and OnDestroy starts prompting.
    /// </summary>
    public const int ReadyTime = 300;
    public UILabel labelRemaingTime;
    public UISprite spName;
    public UILabel labelName;
    public UILabel labelInfo;
    public UISprite spHead;

    public GameObject buttonLeft;
    public GameObject buttonRight;

    public GameObject goRewardList;

    public GameObject buttonBattle;
    public BossRankingInfo rankingInfo;

    /// <summary>
    /// activityNum is how many ids GetBossAEIDList filled into activityIDList, and orderNum is the
    /// index of activityID in that list.
    /// </summary>
    private int activityNum;
    private int orderNum;
    int[] activityIDList = new int[10];
    int activityID = 1;
    /// <summary>
    /// Set once the reward slots are requested, so later InterfaceInit calls do not add them again.
    /// </summary>
    bool bRewardInit = false;
    public Transform tfBGCricle;

    CMD_G_WorldBossInfo worldBoss
    {
        get
        {
            CMD_G_WorldBossInfo boss = new CMD_G_WorldBossInfo();
            PlayerData.MyData.tryGetData<CMD_G_WorldBossInfo>(27, (long)activityID, out boss);
            return boss;
        }
    }

    /// <summary>
    /// Config for the current activityID; a missing entry is logged and a default struct is
    /// returned.
    /// </summary>
    G_BossBase bossBase
    {
        get
        {
            G_BossBase boss = new G_BossBase();
            if (WorldBossStruct.GetBossBase(activityID, ref boss) <= 0)
            {
                Debug.LogError("boss not found  activity id = " + activityID);
                return new G_BossBase();
            }
            return boss;
        }
    }

    /// <summary>
    /// Falls back to a new empty instance when no shared data exists, so reads then see default
    /// values.
    /// </summary>
    WorldBossData worldBossData
    {
        get
        {
            if (PlayerData.GlobalData == null) return new WorldBossData();
            WorldBossData data = (WorldBossData)PlayerData.GlobalData[27];
            if (data != null) return data;
            return new WorldBossData();
        }
    }

    void Start()
    {
        if (Unit.goTemp == null)
        {
            Unit.CreateSubPanel(gameObject);
        }
        activityNum = WorldBossStruct.GetBossAEIDList(ref activityIDList);
        // A positive stored activity id wins; otherwise the first configured id is used. If the id
        // is not in the list, orderNum keeps its previous value, which is zero on first start.
        activityID = worldBossData.iActivityID > 0 ? worldBossData.iActivityID : activityIDList[0];
        for (int i = 0; i < activityIDList.Length; ++i)
        {
            if (activityIDList[i] == activityID)
            {
                orderNum = i;
                break;
            }
        }
        Debug.Log(activityID);
        GlobalMethod.RegistObjectMessage(buttonLeft, gameObject, "ButtonLeft", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(buttonRight, gameObject, "ButtonRight", UIButtonMessage.Trigger.OnClick, true);

        GlobalMethod.RegistObjectMessage(buttonBattle, gameObject, "ButtonBattle", UIButtonMessage.Trigger.OnClick, true);
        // When boss info has already arrived, the view is built now and the reward window opens if
        // a reward is still unclaimed. Otherwise only a request is sent, and UpdateDisplay(null)
        // builds the view later.
        if (worldBossData.bBosInfoInit)
        {
            InterfaceInit();
            if (!worldBossData.bRewardGet)
            {
                WndBossReward.Show(null);
            }
        }
        else
        {
            WorldBossMessage.SendBossInfoUpdate();
        }

        
    }

    void Update()
    {
        tfBGCricle.Rotate(new Vector3(0, 0, -Time.deltaTime * 18));
        // Within 300 s of the start, the countdown label is refreshed every frame; before that it
        // keeps the text set during init or by UpdateDisplay.
        if ((int)worldBossData.startTime.GetRemaingTime() <= ReadyTime)
        {
            SetRemaingTime();
        }
    }

    private void InterfaceInit()
    {
        SetRemaingTime();
        BossInfoInit(activityID);
        rankingInfo.init(worldBoss.userInfo, true);
        RewardInit();
    }

    /// <summary>
    /// A null argument rebuilds the whole view; any other value only refreshes the countdown.
    /// </summary>
    public override void UpdateDisplay(object obj)
    {
        if (obj == null)
        {
            InterfaceInit();
        }
        else
        {
            SetRemaingTime();
        }
    }

    /// <summary>
    /// 设置倒计时
    /// </summary>
    public void SetRemaingTime()
    {
        labelRemaingTime.text = RemaingTime(true);
    }

    /// <summary>
    /// 倒计时文本
    /// </summary>
    /// <param name="flag">true：用于主界面（活动时间）; false:预热界面(剩余时间)</param>
    /// <returns></returns>
    public static string RemaingTime(bool flag = true)
    {
        // Returns empty text when the shared data is missing, and an ended message when
        // bActivityExit is false. While the activity is open, flag true gives the boss name with
        // an end time from CityTime.CalcuTime, and false gives the remaining time as mm:ss. Before
        // opening, more than ReadyTime seconds shows the next start time and the boss name;
        // anything less shows an hh:mm:ss countdown, so 250 s gives 00:04:10.
        string sRemaingTime = string.Empty;
        if (PlayerData.GlobalData == null) return sRemaingTime;
        if(PlayerData.GlobalData[27] == null)return sRemaingTime;
        WorldBossData worldBossData = (WorldBossData)PlayerData.GlobalData[27];

        G_BossBase bossBase = new G_BossBase();
        WorldBossStruct.GetBossBase(worldBossData.iActivityID, ref bossBase);
        G_MonsterBaseInfo baseInfo = new G_MonsterBaseInfo();
        ScriptInfo.GetMonsterGroupBossInfo(bossBase.iMonsterGroupID, ref baseInfo);

        if (!worldBossData.bActivityExit) return "活动已结束";
        if (worldBossData.isActivityOpen)
        {
            if (flag)
            {
                sRemaingTime = ChatInput.BytesToString(baseInfo.cName) + "已降临，截止时间 " + CityTime.CalcuTime((int)worldBossData.sustainedTime.GetRemaingTime());
            }
            else
            {
                // As in the battle window, hours are dropped from this mm:ss text.
                long time = (long)(int)worldBossData.sustainedTime.GetRemaingTime();
                sRemaingTime = "活动剩余时间：" + string.Format("{0:00}:{1:00}", time % 3600 / 60, time % 3600 % 60);
            }
        }
        else
        {
            long time = (long)(int)worldBossData.startTime.GetRemaingTime();
            if (time > ReadyTime)
            {
                sRemaingTime += "下次神明降临时间 ";
                sRemaingTime += CityTime.CalcuTime((int)time);
                sRemaingTime += "    " + ChatInput.BytesToString(baseInfo.cName);
            }
            else
            {
                sRemaingTime = ChatInput.BytesToString(baseInfo.cName) + " 降临剩余时间  " + TimeToString(time);
            }
        }

        return sRemaingTime;
    }

    /// <summary>
    /// Config comes from the activityID field through bossBase, while ID is used only for the join
    /// checks; InterfaceInit passes the same value.
    /// </summary>
    private void BossInfoInit(int ID)
    {
        G_MonsterBaseInfo baseInfo = new G_MonsterBaseInfo();
        ScriptInfo.GetMonsterGroupBossInfo(bossBase.iMonsterGroupID, ref baseInfo);
        Debug.Log(baseInfo.iID);
        spName.spriteName = ChatInput.BytesToString(bossBase.cBossName);
        spName.MakePixelPerfect();

        // The head stays hidden until its atlas loads. The callback then shows it, starts the
        // looping idle animation, tints it black when the player has not joined this activity, and
        // fades it in from 0 to 1 over 0.2 s.
        spHead.gameObject.SetActive(false);
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Monsters/" + baseInfo.iType + "/mo" + baseInfo.iType,
            spHead, delegate(UIAtlas atlas, UISprite sp)
        {
            sp.gameObject.SetActive(true);
            sp.atlas = atlas;
            sp.spriteName = "daiji_1";
            sp.MakePixelPerfect();
            UISpriteAnimationEx spAnim = sp.GetComponent<UISpriteAnimationEx>();
            if (spAnim == null)
                spAnim = sp.gameObject.AddComponent<UISpriteAnimationEx>();

            spAnim.mFPS = 4;
            spAnim.m_bIsLoop = true;
            spAnim.namePrefix = "daiji_";
            sp.color = new Color(1, 1, 1);
            if (!worldBossData.IsJoin(ID))
            {
                sp.color = new Color(0, 0, 0);
            }
            sp.alpha = 0;
            TweenAlpha tgAlpha = sp.GetComponent<TweenAlpha>();
            if (tgAlpha == null)
                tgAlpha = sp.gameObject.AddComponent<TweenAlpha>();
            tgAlpha.enabled = true;
            tgAlpha.from = 0;
            tgAlpha.to = 1;
            tgAlpha.duration = 0.2f;
        }
        );
        if (!worldBossData.IsJoin(ID))
        {
            // For a player who has not joined, only the first line of the description is shown,
            // followed by question marks. Literal backslash-n sequences are turned into line
            // breaks before the text is split.
            string[] sTemp = ChatInput.BytesToString(bossBase.cDesc).Replace(@"\n", "\n").Split(new char[] { '\n' });
            labelInfo.text = sTemp[0] + "\n???????";
        }
        else
        {
            labelInfo.text = ChatInput.BytesToString(bossBase.cDesc);
        }
    }
    #region 按钮左右
    /// <summary>
    /// Wraps around: with three ids, pressing left at index 0 moves to index 2.
    /// </summary>
    private void ButtonLeft()
    {
        if (orderNum == 0) 
        {
            orderNum = activityNum - 1;
        }
        else
        {
            orderNum--;
        }
        activityID = activityIDList[orderNum];
        InterfaceInit();
    }

    /// <summary>
    /// Wraps the other way: with three ids, pressing right at index 2 moves to index 0.
    /// </summary>
    private void ButtonRight()
    {
        if (orderNum == activityNum - 1)
        {
            orderNum = 0;
        }
        else
        {
            orderNum++;
        }
        activityID = activityIDList[orderNum];
        InterfaceInit();
    }
    #endregion

    private void ButtonBattle()
    {
        // While the activity is closed, the current countdown text is shown as a toast instead of
        // opening the battle.
        if (!worldBossData.isActivityOpen)
        {
            Toast.Show(RemaingTime(true));
            return;
        }
        if (worldBossData.IsBossDead())
        {
            Toast.Show("本次活动Boss已死亡，骚年请下次赶早啊~");
            return;
        }
        // Closes this window before opening the battle window.
        OnButtonExit(null);
        WndWorldBossBattle.Create();
    }
    
    #region 奖励显示
    void RewardInit()
    {
        if (bRewardInit) return;
        bRewardInit = true;

        // Slots are created only after the ItemSlot prefab has loaded. Two rewards are read with
        // keys i + 2 and placed 100 units apart on x.
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/ItemSlot", delegate(GameObject go)
        {
            for (int i = 0; i < 2; ++i)
            {
                // A copy made on each iteration, so each creation callback gets its own position
                // instead of the loop variable's final value.
                int index = i;
                G_BossReward reward = new G_BossReward();
                WorldBossStruct.GetBossReward(i + 2, 0, ref reward);
                Debug.Log(reward.iPropID);
                WndItemSlot.Create(goRewardList, 0, reward.iPropID, reward.iPropNum, delegate(MSlot slot)
                {
                    slot.transform.localPosition = new Vector3(100 * index, 0, 0);
                });
            }
        }
        );
    }
    #endregion

    public static void Create(AssetBundleLoader.DelegateAdded func = null)
    {
        MasterWnd.CreateNew("WndWorldBossInfo", null, func);
    }

    /// <summary>
    /// Uses the same hh:mm:ss formatting as the battle window, so 65 gives 00:01:05.
    /// </summary>
    static string TimeToString(long time)
    {
        string sTime = string.Format("{0:00}:{1:00}:{2:00}", time / 3600, time % 3600 / 60, (time % 3600) % 60);
        return sTime;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Prompts about the boss window when the activity starts within ReadyTime or is open with
        // the boss alive, and only if bActivityExit is set.
        if ((!worldBossData.isActivityOpen && worldBossData.startTime.GetRemaingTime() <= ReadyTime) || 
            (worldBossData.isActivityOpen && !worldBossData.IsBossDead()))
        {
            if(worldBossData.bActivityExit)
                GuidePrompt.PromptBossWnd();
        }
    }
}
