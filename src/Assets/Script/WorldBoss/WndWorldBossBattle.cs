/*
 * Runs the world boss fight screen. On start it announces that the player joined, binds its
 * buttons to methods by name and marks itself for reopening. Encouragement buttons go through a
 * limit check and then a resource check before an encourage packet is sent. The battle button
 * sends a battle packet and offers a paid revive while the revive timer runs. Each frame the
 * screen spins its background and refreshes the cooldown, revive and boss countdown labels from
 * the shared WorldBossData, while UpdateDisplay redraws HP, hurt numbers and the ranking.
 */
using UnityEngine;


public class WndWorldBossBattle : WndBase
{
    public UILabel labelName;
    public UISprite spName;
    public UISprite spHead;
    public UILabel labelBossDead;

    //激励
    public enum EncourageType
    {
        Normal = 1,
        Diamond = 2,
        Prop = 3,
    }
    public UILabel labelEncourage;
    public UILabel labelEncourageCoolTime;
    public IconValue[] encourageIcon;
    public GameObject goEncouragePropIcon;
    public GameObject btEncourageNormal;
    public GameObject btEncourageDiamond;
    public GameObject btEncourageProp;

    //正式挑战
    public UILabel labelReviveTime;
    public GameObject buttonBattle;

    //伤害统计
    public BossRankingInfo rankingInfo;

    public GameObject goPanelTips;
    public HurtControl hurtControl;
    public BossHPBar hpBar;
    public Transform tfBGCricle;
    public UISlider courageBar;

    /// <summary>
    /// Set from worldBossData in InterfaceInit, and the worldBoss getter uses it as the key for its
    /// lookup.
    /// </summary>
    int activityID;

    /// <summary>
    /// Looks up the boss record under key 27 and activityID, and returns whatever tryGetData writes
    /// to the out value.
    /// </summary>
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
    /// Reads the shared state from PlayerData.GlobalData[27]. When the table or the entry is
    /// missing it returns a new throwaway instance, so assignments made through the getter, such as
    /// the one in Start, are then not kept.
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
        set
        {
            PlayerData.GlobalData[27] = value;
        }
    }

	// Use this for initialization
	void Start()
	{
        WorldBossMessage.SendJoinBossBattle();
        Unit.CreateSubPanel(gameObject);

        // Handlers are bound by method-name strings, so renaming ButtonEncourageNormal or the
        // other target methods breaks the wiring without a compile error.
        GlobalMethod.RegistObjectMessage(btEncourageNormal, gameObject, "ButtonEncourageNormal", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btEncourageDiamond, gameObject, "ButtonEncourageDiamond", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btEncourageProp, gameObject, "ButtonEncourageProp", UIButtonMessage.Trigger.OnClick, true);

        GlobalMethod.RegistObjectMessage(buttonBattle, gameObject, "ButtonBattle", UIButtonMessage.Trigger.OnClick, true);

        // ReCreate reopens this window only while this flag is set, and OnButtonExit clears it.
        worldBossData.bReOpenBattleInterface = true;

	}

	// Update is called once per frame
	void Update()
	{
        // Turns the background ring by -18 degrees per second around z, scaled by frame time so
        // the speed does not depend on frame rate.
        tfBGCricle.Rotate(new Vector3(0, 0, -Time.deltaTime * 18));
        CoolTime();
	}

    #region 初始化
    /// <summary>
    /// Takes the activity id from the shared data and loads the boss and monster config for it. It
    /// then fills the encouragement, HP and ranking views before setting the name sprite and
    /// starting the asynchronous head load.
    /// </summary>
    public void InterfaceInit()
    {
        activityID = worldBossData.iActivityID;

        G_BossBase boss = new G_BossBase();
        WorldBossStruct.GetBossBase(activityID, ref boss);
        G_MonsterBaseInfo baseInfo = new G_MonsterBaseInfo();
        ScriptInfo.GetMonsterGroupBossInfo(boss.iMonsterGroupID, ref baseInfo);

        EncourageInit();
        UpdateDisplay(null);

        spName.spriteName = ChatInput.BytesToString(boss.cBossName);
        spName.MakePixelPerfect();
        // The head atlas path is built from the monster type. When the atlas arrives, the callback
        // starts a looping 4 fps idle animation from frames named daiji_1 onward, and adds the
        // animator component only if it is missing.
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Monsters/" + baseInfo.iType + "/mo" + baseInfo.iType,
            spHead, delegate(UIAtlas atlas, UISprite sp)
            {
                sp.spriteName = "daiji_1";
                sp.MakePixelPerfect();
                UISpriteAnimationEx spAnim = sp.GetComponent<UISpriteAnimationEx>();
                if (spAnim == null)
                    spAnim = sp.gameObject.AddComponent<UISpriteAnimationEx>();

                spAnim.mFPS = 4;
                spAnim.m_bIsLoop = true;
                spAnim.namePrefix = "daiji_";
            }
        );
    }

    public override void UpdateDisplay(object obj = null)
    {
        // A dead boss zeroes both timers, so on the next frame CoolTime hides the cooldown label
        // and shows the plain battle button.
        if (worldBossData.curBossInfo.iHP <= 0)
        {
            worldBossData.reviveTime.SetRemaingTime(0);
            worldBossData.encourageTime.SetRemaingTime(0);
        }
        hpBar.UpdateHP(worldBossData.curBossInfo.iHP);
        if (obj != null)
        {
            // A non-null obj must be a boxed int hurt value, which is shown as a floating damage
            // number.
            hurtControl.RandHurtValue((int)obj);
        }
        rankingInfo.init(worldBossData.curBossInfo.userInfo, false);
    }

    /// <summary>
    /// Looks up the effect row for the current encourage count. The label shows iAttack multiplied
    /// by 100 with a percent sign, and the bar shows iAttack divided by the configured maximum, so
    /// 3 against 6 fills half the bar.
    /// </summary>
    public void CourageValue()
    {
        G_BossActEffect boss = new G_BossActEffect();
        WorldBossStruct.GetBossActEffect(worldBossData.iEncourageCount, ref boss);
        labelEncourage.text = (boss.iAttack * 100f) + "%";

        float fMax = 1f;
        // The bar moves only when a maximum is found; otherwise it keeps its previous value.
        if (WorldBossStruct.GetBossActHurtMax(ref fMax) > 0)
        {
            courageBar.sliderValue = boss.iAttack / fMax;
        }
    }

    #endregion

    #region 激励

    void EncourageInit()
    {
        CourageValue();

        // Ids 1 to 3 match the EncourageType values and fill encourageIcon[0] to [2] in order, so
        // the array needs at least three entries. A type without config is skipped. Consume type 1
        // is shown as a resource icon and any other type as an item.
        for (int i = 1; i <= 3; ++i)
        {
            G_BossAct boss = new G_BossAct();
            if (WorldBossStruct.GetBossAct(i, ref boss) <= 0) continue;
            Debug.LogError(boss.iConsumeType + ".." + boss.iConsumeID + ".." + boss.iConsumeNum);
            if (boss.iConsumeType == 1)
            {
                encourageIcon[i - 1].Init(GuideLack.ELackType.ELT_RES, boss.iConsumeID, Mathf.Abs(boss.iConsumeNum), "", goPanelTips);
            }
            else
            {
                encourageIcon[i - 1].Init(GuideLack.ELackType.ELT_ITEM, boss.iConsumeID, Mathf.Abs(boss.iConsumeNum), "", goPanelTips);
            }
            IconValue iconValue = encourageIcon[i - 1].GetComponent<IconValue>();
            iconValue.lbValue.color = new Color32(255, 255, 172, 255);
        }
    }

    void ButtonEncourageNormal()
    {
        // Only the normal encouragement is gated by the cooldown timer; the diamond and prop paths
        // skip this check.
        if (worldBossData.encourageTime.IsCount())
        {
            Toast.Show("激励冷却中，请稍后");
            return;
        }
        EncourageCheck((int)EncourageType.Normal);
    }

    void ButtonEncourageDiamond()
    {
        G_BossAct boss = new G_BossAct();
        if (WorldBossStruct.GetBossAct((int)EncourageType.Diamond, ref boss) <= 0) return;
        // Confirming the dialog calls EncourageCheck by name with the Diamond type, and the price
        // shown is the absolute value of iConsumeNum.
        MessageBox.Show(MessageBox.MB.YN, "本次激励需要消耗" + Mathf.Abs(boss.iConsumeNum) + "钻石,\n是否立刻激励?", gameObject, "EncourageCheck", (int)EncourageType.Diamond);
    }

    void ButtonEncourageProp()
    {
        EncourageCheck((int)EncourageType.Prop);
    }

    /// <summary>
    /// Rejects the request when the count has already reached iLimit. It asks for confirmation when
    /// this act would go past the limit: count 8 plus iActNum 3 against limit 10 gives 11, which
    /// exceeds it. Otherwise it requests directly.
    /// </summary>
    void EncourageCheck(int type)
    {
        G_BossAct boss = new G_BossAct();
        if (WorldBossStruct.GetBossAct(type, ref boss) <= 0) return;
        if (worldBossData.iEncourageCount >= boss.iLimit)
        {
            Toast.Show("已达该类型激励的上限!");
            return;
        }
        if (worldBossData.iEncourageCount + boss.iActNum > boss.iLimit)
        {
            MessageBox.Show(MessageBox.MB.F_CONFIRM, "该次激励将会溢出\n是否继续？", gameObject, "EncourageRequest", type);
        }
        else
        {
            EncourageRequest(type);
        }
    }

    /// <summary>
    /// Repeats the activity, boss-death and limit checks because this method can also be reached
    /// later through the overflow confirmation dialog.
    /// </summary>
    void EncourageRequest(int type)
    {
        if (!worldBossData.isActivityOpen)
        {
            Toast.Show("活动未开始");
            return;
        }
        if (worldBossData.IsBossDead())
        {
            Toast.Show("Boss已死亡");
            return;
        }
        G_BossAct boss = new G_BossAct();
        if (WorldBossStruct.GetBossAct(type, ref boss) <= 0) return;
        if (worldBossData.iEncourageCount >= boss.iLimit)
        {
            Toast.Show("已达该类型激励的上限!");
            return;
        }
        // Builds a single lack entry with type 0 for consume type 1 and 3 for anything else, using
        // the negated iConsumeNum as the amount. The encourage packet is sent only when
        // CalcLackResource returns true.
        LackRes[] lack = new LackRes[1];
        if (boss.iConsumeType == 1)
        {
            lack[0].iType = 0;
        }
        else
        {
            lack[0].iType = 3;
        }
        lack[0].iID = boss.iConsumeID;
        lack[0].iCount = -boss.iConsumeNum;
        if (MasterData.CalcLackResource(ref lack, true))
        {
            CMD_G_WorldBossEncourage encourage = new CMD_G_WorldBossEncourage();
            encourage.dwUserID = PlayerInfo.m_dwGameID;
            encourage.iEncourageType = type;
            byte[] data = Converter.Struct2Bytes(encourage);
            HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE);
        }
    }
    #endregion

    #region 挑战

    void ButtonBattle()
    {
        if (worldBossData.IsBossDead())
        {
            Toast.Show("Boss已死亡");
            return;
        }
        // While the revive timer runs, a dialog offers an immediate revive costing the absolute
        // minimum of value range 4006 in diamonds; confirming calls BattleRequest with type 1.
        if (worldBossData.reviveTime.remaingTime > 0)
        {
            G_ValueRange range = new G_ValueRange();
            ScriptInfo.GetValueRange(4006, ref range);
            MessageBox.Show(MessageBox.MB.YN, "是否立刻复活出击？\n" + "需要" + Mathf.Abs(range.fMinVal) + "钻石", gameObject, "BattleRequest", 1);
            return;
        }
        BattleRequest();
    }

    /// <summary>
    /// 挑战请求
    /// </summary>
    /// <param name="type">0:原生挑战，1:复活挑战</param>
    void BattleRequest(int type = 0)
    {
        // Setting the battle status first makes CoolTime stop updating the battle button for as
        // long as this status holds.
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
        CMD_G_WorldBossBattle pro = new CMD_G_WorldBossBattle();
        pro.dwUserID = PlayerInfo.m_dwGameID;
        pro.iFlag = type;
        byte[] data = Converter.Struct2Bytes(pro);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_BATTLE);
    }
    #endregion

    #region 界面显示
    /// <summary>
    /// A flag of true shows the plain battle sprite and hides the revive label; false shows the
    /// revive sprite and the remaining revive time.
    /// </summary>
    public void ChangeButtonBattle(bool flag)
    {
        UISprite sp = buttonBattle.transform.FindChild("Icon").GetComponent<UISprite>();
        if (flag)
        {
            sp.spriteName = "txt_chuji";
        }
        else
        {
            sp.spriteName = "txt_fuhuochuji";
            long time = (long)(int)worldBossData.reviveTime.GetRemaingTime();
            // Minutes and seconds are taken from time % 3600, so hours are dropped: 125 s and 3725
            // s both show 02:05.
            labelReviveTime.text = "复活剩余时间：" + string.Format("{0:00}:{1:00}", time % 3600 / 60, time % 3600 % 60);
        }
        sp.MakePixelPerfect();
        labelReviveTime.gameObject.SetActive(!flag);
        // While the activity is closed, the revive label stays hidden whatever the flag is.
        if (!worldBossData.isActivityOpen)
        {
            labelReviveTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called every frame from Update. Shows the encouragement cooldown as red seconds while that
    /// timer is set, refreshes the boss status text, and switches the battle button between revive
    /// and plain modes unless a battle is in progress.
    /// </summary>
    void CoolTime()
    {
        if (worldBossData.encourageTime.IsCount())
        {
            labelEncourageCoolTime.gameObject.SetActive(true);
            labelEncourageCoolTime.text = "[FF0000](" + (int)worldBossData.encourageTime.GetRemaingTime() + "s)[-]";
        }
        else
        {
            labelEncourageCoolTime.gameObject.SetActive(false);
        }

        labelBossDead.text = WndWorldBossInfo.RemaingTime(false);

        if (MasterData.Status == MasterData.MasterStatus.STAT_BATTLE) return;
        if (worldBossData.reviveTime.IsCount())
        {
            ChangeButtonBattle(false);
        }
        else
        {
            ChangeButtonBattle(true);
        }
    }
    #endregion

    #region 其他
    /// <summary>
    /// Formats a number of seconds as hh:mm:ss, so 3725 gives 01:02:05.
    /// </summary>
    string TimeToString(long time)
    {
        //time；秒数
        string sTime = string.Format("{0:00}:{1:00}:{2:00}", time / 3600, time % 3600 / 60, (time % 3600) % 60);
        return sTime;
    }

    void OnButtonPrefabWindow(GameObject go)
    {
        // Strips the leading "Button - " from the clicked object's name and prefixes Wnd, so
        // "Button - Shop" opens the window key WndShop.
        string key = "Wnd" + go.name.Remove(0, "Button - ".Length);
        MasterWnd.Create(key);
    }

    public static void Create()
    {
        // Loads the window prefab and places it at z 33 once it is created.
        WndBase.Create("WorldBoss/WndWorldBossBattle", null,
            delegate(GameObject go)
            {
                go.transform.localPosition = new Vector3(0, 0, 33);
            }
        );
    }

    public static void ReCreate()
    {
        // Reopens the battle window only when the shared entry exists and the flag set in Start is
        // still on.
        WorldBossData worldBossData = (WorldBossData)PlayerData.GlobalData[27];
        if (worldBossData != null && worldBossData.bReOpenBattleInterface)
            Create();
    }

    public override void OnButtonExit(GameObject go)
    {
        // Cleared before closing, so ReCreate will not bring this window back after the player
        // leaves on purpose.
        worldBossData.bReOpenBattleInterface = false;
        base.OnButtonExit(go);
    }

    void OnDestroy()
    {
        // Tells the server that the player left the activity whenever this window is destroyed.
        // The boss prompt appears only while the boss is alive and bActivityExit is set.
        WorldBossMessage.SendExitActivity();

        if (!worldBossData.IsBossDead() && worldBossData.bActivityExit)
            GuidePrompt.PromptBossWnd();
    }
    #endregion
}
