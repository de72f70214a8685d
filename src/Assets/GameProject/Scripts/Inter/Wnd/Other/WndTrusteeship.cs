/*
 * Drives the raid window for the selected stage, switching between a setup view, an in-progress
 * view and a finished view according to the state in DuplicateData.mTrusteeship. InterfaceInit
 * maps that state to mState, shows the matching panels and buttons, and fills the reward and enemy
 * labels. Other code can ask for a rebuild by setting mIsUpdate, which Update consumes on the next
 * frame. In the setup view the player picks a raid count with buttons or the input field, and
 * NumChange keeps mCount, the time estimate and the stamina cost in step. The raid button then
 * either sends a raid request or offers to buy stamina.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//扫荡等待开启界面;

public class WndTrusteeship : MasterWnd
{
    private const string TIPS = "[FFFFFF]扫荡小提示[-]\n" +
                                "1、请注意背包有足够的空间，拾取副本的奖励品。\n" +
                                "2、扫荡不需要在线";
    /// <summary>
    /// NGUI colour tags: each "[RRGGBB]" colours the text after it until a "[-]" closes it.
    /// </summary>
    private const string COLOR1 = "[FF9625]";
    private const string COLOR2 = "[DCAF81]";
    private const string COLOR3 = "[FFF6BB]";

    //左上角属性面板;
    public UILabel mLabelName;//选中副本的名称;
    //扫荡次数;
    public GameObject mButtonMax;//最大数量;
    public GameObject mButtonAdd;//添加数量;
    public GameObject mButtonMinus;//减少数量;
    public UIInput mInputNum;//显示数量的文字框;
    public UILabel mLabelTime;//扫荡需要时间;
    public UILabel mLabelStamina;//扫荡体力需求;
    public UILabel mLabelNum;//当前已经扫荡次数;
    public UILabel mLabelDelayTime;//每次扫荡的延迟时间;
    public UILabel mLabelGold;//累计金钱;
    public UILabel mLabelExp;//累计经验;
    public UILabel mLabelEnemyInfo;//战场敌人信息;
    //四个大按钮;
    public GameObject mButtonTrusteeship;//扫荡按钮;
    public GameObject mButtonDiamond;//快速扫荡按钮;
    public GameObject mButtonTown;//返回城堡按钮;
    public GameObject mButtonGoBack;//退出扫荡界面;
    
    
    //提示文字;
    public UILabel mLabelTips;
    //常驻界面提示文字;
    public GameObject mGoTipsInfo;//tips的复合组件;
    //等待扫荡界面;
    public GameObject mGoReady;//等待扫荡界面的复合组件;
    //扫荡过程中复合产品;
    public GameObject mGoReward;//奖励界面,包含奖德列表,获得奖励说明;
    public UILabel mLabelRewardTips;//奖励列表前面的说明文字"[FFFFFF]获得奖励[- ]";
    public RewardList mRewardList;//奖励列表;
    //完成跳转界面;
    public GameObject mGoTextInfo;//左下角的关闭按钮,和提示说明;
    //扫荡主界面的状态;
    public static int mState = -1;
    //当前体力可扫荡的最大次数;
    private int mMaxCount
    {
        // Recomputed on every read from current stamina and the stage's per-raid cost, using
        // integer division. For example, 100 stamina with a cost of 6 gives 16 raids.
        get
        {
            CMD_G_MasterData MasterInfo = TownMain.GetMasterInfo();
            int num = MasterInfo.iStamina / Math.Abs(scene.iPphysical);
            return num;
        }
    }
    /// <summary>
    /// Raid count shown in the input field and sent by ButtonTrusteeship. Only NumChange and
    /// InterfaceInit write it.
    /// </summary>
    public static int mCount = 0;//发送的数量;
    float mDeltaTime = 0;           //所有关卡预计加起来的时间;
    public static string SpecialEnd = "[333333][-]";
    private G_FightingScene scene
    {
        // Builds a fresh copy on every access. The table lookup takes 1-based IDs, so the stored
        // 0-based world and scene IDs are shifted by one.
        get
        {
            G_FightingScene fightingScene = new G_FightingScene();
            ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, DuplicateScenario.sceneSelectID + 1, DuplicateScenario.iDifficultyCur, ref fightingScene);
            return fightingScene;
        }
    }
    public static GameObject mGameObject;
    /// <summary>
    /// Set by outside code to request a full InterfaceInit rebuild on the next Update; Update
    /// clears it first.
    /// </summary>
    public static bool mIsUpdate = false;

    /// <summary>
    /// True while a WndTrusteeship instance exists, despite the name.
    /// </summary>
    public static bool mIsExit
    {
        get
        {
            if(MasterWnd.GetInstance<WndTrusteeship>()==null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    private void Awake()
    {
        // Static handle so other code can reach this window's GameObject; OnDestroy clears it.
        mGameObject = gameObject;
    }
    void Start()
    {
        InterfaceInit();
        // Each button sends the named private method as a message to this GameObject on click.
        GlobalMethod.RegistObjectMessage(mButtonMax,gameObject,"NumMax",UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(mButtonAdd,gameObject,"NumAdd",UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(mButtonMinus, gameObject, "NumMinus", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(mButtonTrusteeship,gameObject,"ButtonTrusteeship",UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(mButtonDiamond,gameObject,"ButtonDiamondAsk",UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(mButtonTown,gameObject,"ButtonTown",UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(mButtonGoBack,gameObject,"ButtonGoBack",UIButtonMessage.Trigger.OnClick);
        
    }
    bool isCheck = false;
    void Update()
    {
        if(mIsUpdate)
        {
            mIsUpdate = false;
            InterfaceInit();
        }
        TimeUpdate();
        // While the input field has focus, the check is only armed. The first frame after focus is
        // lost submits the typed text once through OnSubmit.
        if (mInputNum.selected == true)
        {
            isCheck = true;
            return;
        }
        if (isCheck == false)
            return;
        isCheck = false;
        OnSubmit(mInputNum.label.text);
    }
    private void TimeUpdate()
    {
        #region 读秒部分;
        // Redrawn every frame in state 1, so this coloured text replaces the plain text that
        // RewardUpdate writes.
        if (mState == 1)
        {
            mLabelDelayTime.text = COLOR1 + "剩余时间：[-]" + TimeToString((long)DuplicateData.mTrusteeship.mTotalTime) + "[DCAF81](每关耗时" + DuplicateData.mTrusteeDelayTime / 60 + "分钟)[-]";
           
        }
        #endregion;
    }

    private void NumChange(int num)
    {
        mCount = num;

        mInputNum.label.text = mCount.ToString();

        //耗时和体力消耗的计算
        mDeltaTime = DuplicateData.mTrusteeDelayTime * mCount;
        mLabelTime.text = TimeToString((long)mDeltaTime);

        // The stamina cost is the count times the absolute per-raid cost, for example 5 × 6 =
        // "30".
        mLabelStamina.text = (mCount * Math.Abs(scene.iPphysical)).ToString();
    }
    private void NumMax()
    {
        NumChange(mMaxCount);
    }
    private void NumAdd()
    {
        // No upper limit here; ButtonTrusteeship catches counts above mMaxCount.
        NumChange(mCount + 1);
    }
    private void NumMinus()
    {
        // Keeps the count from going below 0.
        if(mCount>0)
        {
            NumChange(mCount - 1);
        }
    }
    public void OnSubmit(string text)
    {
        int num = 0;
        // Text that does not parse leaves num at 0. Any non-positive value becomes 1, or 0 when
        // stamina allows no raid. Values above mMaxCount are kept.
        Int32.TryParse(text, out num);
        if(num<=0)
        {
            if(mMaxCount == 0)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }
        }

        NumChange(num);
    }
    private void RewardUpdate()
    {
        //所有掉落信息的汇总;
        int gold = 0;
        int exp = 0;
        // Gold and experience are totals over every reward received so far. Each map value must be
        // a CMD_G_RaidsReward, or the cast throws.
        foreach (KeyValuePair<int, object> kvp in DuplicateData.mTrusteeship.mRaidsRewardMap)
        {
            gold += ((CMD_G_RaidsReward)kvp.Value).iGold;
            exp += ((CMD_G_RaidsReward)kvp.Value).iExperience;
        }
        mLabelNum.text = COLOR1 + "已扫荡 [-]" + DuplicateData.mTrusteeship.mCurrentNum + COLOR1 + " 次[-]";
        mLabelGold.text = COLOR1 + "累计金钱： " + gold;
        mLabelExp.text = COLOR1 + "累计经验： " + exp;

        if (mState == 1)
        {
            mLabelDelayTime.text = "剩余时间：" + TimeToString((long)DuplicateData.mTrusteeship.mTotalTime) + "(每关耗时" + DuplicateData.mTrusteeDelayTime / 60 + "分钟)";
        }
        else if (mState == 2)
        {
            mLabelDelayTime.text = COLOR1 + "累计通关： " + DuplicateData.mTrusteeship.mCurrentNum + "/" + DuplicateData.mTrusteeship.mTotalNum;
            
        }
       
    }
    private void ButtonTrusteeship()
    {
        // A count of 0 only shows a toast; nothing is sent.
        if(mCount<=0)
        {
            Toast.Show("扫荡次数不能为0", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        // When stamina is short, this opens a purchase prompt instead of raiding. The diamond
        // price is fMinVal × (iCurrent + 1) from table 802 and the daily-quest entry. For example,
        // 10 × (2 + 1) = 30. The amount of stamina offered is the fMinVal read from table 804.
        if(mCount>mMaxCount)
        {
            CMD_G_DailyQuestData task = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(12, 100L);
            G_ValueRange valueRange = new G_ValueRange();

            ScriptInfo.GetValueRange(802, ref valueRange);
            int d_stamina = (int)(task.iCurrent * valueRange.fMinVal + valueRange.fMinVal);
            ScriptInfo.GetValueRange(804, ref valueRange);
            // On confirm, SendBuyStamina is invoked on MasterMessage with d_stamina. The prompt
            // shows its absolute value.
            MessageBox.Show(MessageBox.MB.CONFIRM, "购买体力\0体力不足，是否花费" + Math.Abs(d_stamina) + "个钻石\n购买" + valueRange.fMinVal + "点体力？", MasterMessage.Instance.gameObject, "SendBuyStamina", d_stamina);
            return;
        }
        //传输数据;
        CMD_G_DuplicateRaids ms = new CMD_G_DuplicateRaids();
        ms.dwUserID = PlayerInfo.m_dwGameID;

        // The request carries the 0-based IDs as stored, unlike the +1 used for table lookups. The
        // window is not switched here.
        ms.iWorldID = DuplicateWorldMap.entryWorldSceneID;
        ms.iSceneID = DuplicateScenario.sceneSelectID;

        ms.iDifficulty = DuplicateScenario.iDifficultyCur;
        ms.iRaidsCount = mCount;
        
        byte[] bytes = Converter.Struct2Bytes<CMD_G_DuplicateRaids>(ms);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_DUPLICATE_EVENT,
                    CMD_GAME.SUB_G_DUPLICATE_RAIDS);

    }
    private void ButtonDiamondAsk()
    {
        // Sends the speed-up request directly, with only the user ID and no confirmation step.
        CMD_G_RaidsSpeedDiamod ms = new CMD_G_RaidsSpeedDiamod();
        ms.dwUserID = PlayerInfo.m_dwGameID;

        byte[] bytes = Converter.Struct2Bytes<CMD_G_RaidsSpeedDiamod>(ms);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_DUPLICATE_EVENT,
                    CMD_GAME.SUB_G_RAIDS_SPEED_DIAMOD);
    }
    private void ButtonTown()
    {
        // Does nothing unless DuplicateData.mTownOpen allows it.
        if (!DuplicateData.mTownOpen)
            return;
        DuplicateMessage.m_ReOpen = false;
        GameObject go;
        // Outside the battle level, it destroys the current WndBase window, closes this one and
        // switches to town music. Otherwise it loads the Town level.
        if (Loading.NextLevelName != "Battle")
        {
            go = WndBase.wnd.gameObject;
            UnityEngine.Object.Destroy(go);
            WndBase.wnd = null;
            base.OnButtonExit(null);
            AudioMain.PlayMusicAudio(Loading.PreloadSceneMusic("Town"));
        
        }
        else
        {
            Loading.LoadLevel("Town");
        }

    }
    private void ButtonGoBack()
    {
        // Calls the base exit directly, bypassing the override's state checks, then closes the
        // raid data.
        base.OnButtonExit(null);
        DuplicateData.mTrusteeship.RaidClose();
    }
    public void StateInit()
    {
       // NULL maps to setup (0), STOP maps to finished (2), and every other state counts as
       // running (1).
       switch(DuplicateData.mTrusteeship.mState)
        {
            case TrusteeshipState.NULL:
                mState = 0;
                break;
            case TrusteeshipState.STOP:
                mState = 2;
                break;
            default:
                mState = 1;
                break;
        }
    }
    public void InterfaceInit()
    {
        StateInit();
        switch(mState)
        {
            case 0:         //当前关卡扫荡等待界面
                #region 当前关卡扫荡等待界面;
                mGoReady.SetActive(true);
                mGoReward.SetActive(false);
                mButtonTrusteeship.SetActive(true);
                mButtonTown.SetActive(false);
                mButtonGoBack.SetActive(false);
                mButtonDiamond.SetActive(false);
                mLabelTips.gameObject.SetActive(true);
                mGoTipsInfo.SetActive(false);
                // Preselects up to 5 raids. For example, a maximum of 3 gives 3, and a maximum of
                // 12 gives 5.
                mCount = mMaxCount >5?5:mMaxCount;                      //初始扫5次;
                NumChange(mCount);
                mLabelNum.text = string.Empty;
                #endregion;
                break;
            case 1:         //当前关卡扫荡进行界面
            case 2:         //当前关卡扫荡结束播报界面
                #region 当前关卡扫荡进行界面;
                mGoReady.SetActive(false);
                mGoReward.SetActive(true);
                mButtonTrusteeship.SetActive(false);
                //根据扫荡状态的不同,创建不同按钮和文字;
                if (mState==1)
                {
                    mButtonTown.SetActive(true);
                    mButtonDiamond.SetActive(true);
                    mButtonGoBack.SetActive(false);
                }
                else
                {
                    mButtonGoBack.SetActive(true);
                    mButtonTown.SetActive(false);
                    mButtonDiamond.SetActive(false);
                    // In the finished view the time label is reused to show cleared and total
                    // counts.
                    mLabelTime.text = COLOR1 + "累计通关： " + DuplicateData.mTrusteeship.mCurrentNum + "/" + DuplicateData.mTrusteeship.mTotalNum;
                }

                mLabelTips.gameObject.SetActive(false);
                mGoTipsInfo.SetActive(true);

                // The reward list is rebuilt from the whole reward map each time InterfaceInit
                // runs.
                mRewardList.SetText(RewardText());
                RewardUpdate();
                #endregion;
                break;
            default:
                break;
        }

        // Runs in every state, including unexpected values of mState.
        EnemyInfoUpdate();
    }
    public override void OnButtonExit(GameObject go)
    {

        // While a raid runs, a call with null closes only the window and leaves the raid going. A
        // click asks for confirmation before stopping.
        if (mState == 1)                //扫荡状态下关闭;
        {
            if(go==null)
            {
                base.OnButtonExit(null);
            }
            else
            {
                // Confirming calls ButtonTrusteeshipStop on this GameObject.
                MessageBox.Show(MessageBox.MB.F_CONFIRM, "是否中断副本扫荡？", gameObject, "ButtonTrusteeshipStop");
            }
           
        }
        else
        {
            base.OnButtonExit(null);
            // Outside a running raid, closing the window also closes the raid data.
            DuplicateData.mTrusteeship.RaidClose();
        }
    }
    private void ButtonTrusteeshipStop()
    {
        // Cancels locally, then reports the stop to the server with reason 0 and time 0.
        base.OnButtonExit(null);
        DuplicateData.mTrusteeship.RaidCancle();
        CMD_G_RaidsFail ms = new CMD_G_RaidsFail();
        ms.dwUserID = PlayerInfo.m_dwGameID;

        ms.iFailReason = 0;
        ms.lTime = 0;

        byte[] bytes = Converter.Struct2Bytes<CMD_G_RaidsFail>(ms);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_DUPLICATE_EVENT,
                    CMD_GAME.SUG_G_RAIDS_FAIL);
    }
    
    public static string RaidPlayingText(int num)
    {
        return "正在进行第" + num + "次扫荡......\n"+SpecialEnd;
    }
    
    public static string RaidEndText(int num)
    {
        return "第" + num + "次扫荡完成\n"+SpecialEnd;
    }
    
    public static string RewardTextSingle(CMD_G_RaidsReward data)
    {
        string reward = string.Empty;
        // Gold and experience lines appear only when positive.
        if (data.iGold > 0)
        {
            reward += COLOR3+"金钱  " + data.iGold + "[-]"+"\n";
        }
        if (data.iExperience > 0)
        {
            reward += COLOR3+"经验  " + data.iExperience + "[-]"+"\n";
        }
        // Checks a fixed 16 goods slots. Slots whose ID has no item entry are skipped, and a count
        // is appended only when it is above 1.
        for (int i = 0; i < 16; i++)
        {
            G_ItemBase gItemBase = new G_ItemBase();
            if (ScriptInfo.GetItemBase(data.iGoods[i], ref gItemBase))
            {
                reward += COLOR3 + "物品  [-]" + "【" + Item.ColorName(ref gItemBase) + "】";
                if(data.iGoodsCount[i]>1)
                {
                    reward += "X" + data.iGoodsCount[i];
                }
                reward+="\n";
            }
        }
        // A blank line separates one raid's block from the next.
        reward += "\n";
        return reward;
    }
    public static string RewardText()
    {
        string reward = string.Empty;
        int lastCount = 0;
        // Each map key is treated as the raid number. lastCount ends as the last key enumerated.
        foreach (KeyValuePair<int, object> kvp in DuplicateData.mTrusteeship.mRaidsRewardMap)
        {
            lastCount = kvp.Key;
            reward += RaidEndText(kvp.Key);
            reward += RewardTextSingle((CMD_G_RaidsReward)kvp.Value);
        }
        // For example, with keys 1, 2 and 3 and a raid still playing, the list ends with the line
        // for raid 4. With an empty map it shows raid 1.
        if(DuplicateData.mTrusteeship.mIsPlaying)
        {
            reward += RaidPlayingText(lastCount +1);
        }
        return reward;
    }

    void EnemyInfoUpdate()
    {
        //战场信息;
        G_FightingScene fightingScene;
        fightingScene = new G_FightingScene();
        ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID+1, DuplicateScenario.sceneSelectID+1, DuplicateScenario.iDifficultyCur, ref fightingScene);
        mLabelName.text = "扫荡" + ChatInput.BytesToString(fightingScene.cSceneName) + "关卡";
        //获取怪物组信息;
        G_MonsterGroup cur_mg = new G_MonsterGroup();
        // If the group lookup fails, the enemy label keeps its previous text.
        if (ScriptInfo.GetMonsterGroup(DuplicateWorldMap.entryWorldSceneID+1, fightingScene.iMosterGroupID, ref cur_mg) <= 0)
        {
            Debug.LogError("怪物信息查找失败");
            return;
        }
        //获取怪物群中的怪物列表
        List<int> lstMonsterIDCur = new List<int> { cur_mg.iBeforeMoster1, cur_mg.iBeforeMoster2, cur_mg.iMediumMoster, cur_mg.iAfterMoster1, cur_mg.iAfterMoster2 };

        //调整列表中的权重名称;
        XMap<int, int> dicNameCur = new XMap<int, int>();
        // Counts each monster ID. For example, slots {7, 7, 9, 0, 0} give 7→2, 9→1 and 0→2.
        foreach (var it in lstMonsterIDCur)
        {
            if (dicNameCur.ContainsKey(it))
            {
                dicNameCur[it]++;
                continue;
            }
            else
            {
                dicNameCur.Add(it, 1);
            }
        }

        string str = string.Empty;
        //怪物信息;
        foreach (var it in dicNameCur)
        {
            G_MonsterBaseInfo temp = new G_MonsterBaseInfo();
            // IDs of 0 or below, and IDs with no base info, are left out of the label.
            if (it.Key <= 0)
                continue;
            if (ScriptInfo.GetMonsterBaseInfoData(it.Key, ref temp) <= 0)
                continue;
            str += ChatInput.BytesToString(temp.cName) + "X" + it.Value + "\n";
        }

        // Drops the final newline. Empty text still gets the closing tag.
        mLabelEnemyInfo.text = (str.Length > 0 ? str.Remove(str.Length - 1) : str) + "[-]";
    }

    protected override void OnDestroy()
    {
        // Resets the static state so the next window and mIsExit-style checks do not see stale
        // values.
        mState = -1;
        mGameObject = null;
        base.OnDestroy();
    }

    string TimeToString(long time)
    {
        // Splits seconds into hours, minutes and seconds. For example, 3725 gives 1, 125/60 = 2
        // and 5, shown as "01:02:05". Hours above 99 print with more digits.
        string stime = string.Format("{0:00}:{1:00}:{2:00}", time / 3600, time % 3600 / 60, time % 3600 % 60);
        return stime;
    }
}
