/*
 * Routes incoming game-server messages about scenes, battles, stamina purchases and raids to
 * handler methods, which decode the byte payloads into structs and write the results into static
 * state on DuplicateData, TownMain, BattleMain and the raid window. Awake fills a table keyed by
 * main and sub command, and HandleNetMsg looks the key up and invokes the named handler through
 * Unity's SendMessage. The four battle-setup handlers each OR a bit into fightingMessageCount, and
 * Update acts once all four nibbles are set: it either runs the guide-story start and finish steps
 * or, for a replay, arms LoadBattle. LateUpdate then waits for the screen-capture flag to clear
 * before it loads the battle prefab and level.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class DuplicateMessage : GameMsgHandler
{
	/// <summary>
	/// Star cap handed to BattleMain for difficulty index 0; any higher difficulty index uses
	/// DifficultStarMax instead (see DuplicateEventFightingInfo).
	/// </summary>
	public const int NormalStarMax = 6;
	public const int DifficultStarMax = 4;

    /// <summary>
    /// fightingMessageCount reaches this value once all four battle-setup bits are set: 0x0001
    /// monsters, 0x0010 master, 0x0100 fight info, 0x1000 reward. The replay message sets 0x1100,
    /// which also covers the reward bit, so monster and master info alone complete it.
    /// </summary>
    const int FIGHTING_MESSAGE_NUM = 0x1111;
    /// <summary>
    /// Maps the key (main &lt;&lt; 32) + sub to the name of the handler method to invoke; the
    /// values are strings stored as object, so HandleNetMsg casts them back with as string.
    /// </summary>
    XMap<long, object> MesParser = new XMap<long, object>();
    int fightingMessageCount = 0;
    /// <summary>
    /// When true, fight info is tagged as a replay, and Update loads the battle scene instead of
    /// running the guide-story steps.
    /// </summary>
    public static bool IsLookingFighting = false;
	void Awake () 
	{
        Debug.Log("注册消息");
        // Registering in Awake fills MesParser before Start and Update run on this component.
        RegisterMsg();
	}

    void Start()
    {
        // Clears any leftover bits so that the first battle is counted from zero.
        fightingMessageCount = 0;
    }
	
	/// <summary>
	/// Result passed to GuideStory.FinishBattle in Update, then reset to 0 after each use.
	/// </summary>
	public static int lastBattleResult = 0;
	void Update () 
	{
        // This is an equality test, not a mask test, so a missing message keeps it false. Arrival
        // order does not matter because each handler ORs in its own bit, and a repeated message
        // changes nothing.
        if (fightingMessageCount == FIGHTING_MESSAGE_NUM)
        {
            TeamDuplicateMessage.mIsBattle = true;
            if (!IsLookingFighting)
            {
                // On the non-replay path the story hooks receive the entered world scene and the
                // selected scene, and no level load happens here.
                GuideStory.StartBattle(DuplicateWorldMap.entryWorldSceneID, DuplicateScenario.sceneSelectID);
                GuideStory.FinishBattle(DuplicateWorldMap.entryWorldSceneID, DuplicateScenario.sceneSelectID, lastBattleResult);
				lastBattleResult = 0;
            }
            else
            {
                LoadBattle();
            }
            // Reset so that the next battle must collect all four messages again.
            fightingMessageCount = 0;
            DuplicateScenario.m_EntryID = 1;
        }
	}
	
    void Regist(CMD_GAME main, CMD_GAME sub, string parser)
    {
        RegisterNetEvent(main, sub);
        // Shifting main into the upper 32 bits keeps each (main, sub) pair distinct; HandleNetMsg
        // builds its lookup key the same way.
        MesParser.Add(((long)main << 32) + (int)sub, parser);
    }

    void RegisterMsg()
    {
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_WORLD_SCENE_INFO, "DuplicateEventWorldMapInfo");
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_SCENE_INFO, "DuplicateEventScenarioInfo");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_SCENE_INFO, "SceneInfoUpdate");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_GET_REWARD_FINISH, "DuplicateEventReward");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_FIGHTING_MARK, "DuplicateEventStrategy");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_SCENE_ERROR, "DuplicateEventFightingError");
        Regist(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_BUY_STATMINA_SUC, "DuplicateEventBuyStatminaSuc");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_DUPLICATE_MASTER_DATA, "DuplicateMasterData");
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_INFO_PVE, "DuplicateEventFightingInfo");
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_INFO_LOOK, "DuplicateEventFightingLooking");
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_MOSTER_INFO, "DuplicateEventMonsterInfo");
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_MASTER, "DuplicateEventMasterInfo");
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_REWARD, "DuplicateEventFightingRewardInfo");
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_ERROR, "FightingError");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_NO_FIGHTING_RECORD, "NoFightingRecord");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_RAIDS_SUC, "RaidsSuccess");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_RAIDS_REWARD, "RadisReward");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_RAIDS_SPEED_INFO, "RadisSpeedInfo");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUG_G_RAIDS_FAIL, "RadisFail");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_RAIDS_RECORD, "RaidsRecord");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_RAIDS_SPEED_DIAMOD, "RaidsSpeedDiamod");
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Uses the same key layout as Regist. A message whose pair was never registered is ignored
        // silently.
        long code = ((long)netData.dwMainID << 32) + netData.dwSubID;
        if (MesParser.ContainsKey(code))
        {
            Debug.Log("Mes: " + (CMD_GAME)netData.dwMainID + ":" + (CMD_GAME)netData.dwSubID);
            // SendMessage calls the method with this name on the components of this GameObject and
            // passes netData. A handler renamed without updating RegisterMsg would no longer be
            // found, because the name is not checked at compile time.
            SendMessage(MesParser[code] as string, netData);
        }
    }

    void DuplicateEventWorldMapInfo(CMD_Net_Mes nm)
    {
    }

    void DuplicateEventStrategy(CMD_Net_Mes nm)
    {
        // The decoded mark info is stored on WndEnemyInfo, but only the flag for the current
        // difficulty decides the button. A zero flag leaves the button as it was rather than
        // hiding it.
        WndEnemyInfo.markInfo = Converter.Bytes2Struct<CMD_G_MarkInfo>(nm.byteData);
        if (WndEnemyInfo.markInfo.bLookFighting[DuplicateScenario.iDifficultyCur] > 0)
        {
            WndEnemyInfo.ButtonStrategyActive(true);
        }
    }

    void DuplicateEventReward(CMD_Net_Mes nm)
    {
        CMD_G_GetRewardFinish getRewardFinish = Converter.Bytes2Struct<CMD_G_GetRewardFinish>(nm.byteData);
        // Reward flags are written for the world scene the player entered, and Reward.isUpdate is
        // raised afterwards.
        DuplicateData.SetRewardInfo(DuplicateWorldMap.entryWorldSceneID, getRewardFinish.iReward);
        Reward.isUpdate = true;
        // Server values replace the cached totals rather than being added to them; the other
        // master fields keep their cached values.
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
        masterInfo.iGradeXp = getRewardFinish.iExperience;
        masterInfo.iGold = getRewardFinish.iGold;
        masterInfo.iPotential = getRewardFinish.iPotential;
		masterInfo.iDiamond = getRewardFinish.iDiamond;
        TownMain.SetMasterInfo(masterInfo, false);
    }

    void DuplicateEventScenarioInfo(CMD_Net_Mes nm)
    {
        // The payload is a CMD_G_SceneInfo header followed by a body, decompressed with CLZF2 when
        // bCompress > 0. The body holds three back-to-back sections whose byte sizes come from the
        // header: the purchase count, the CMD_G_WorldReward records and the SceneInfo records.
        int datalength = Marshal.SizeOf(typeof(CMD_G_SceneInfo));
        if (nm.byteData == null || nm.byteData.Length < datalength)
        {
            Debug.LogError("副本信息长度错误");
            return;
        }
        // The bytes are copied into native memory and PtrToStructure lays them out according to
        // the struct's marshalling attributes; the buffer is freed right after.
        IntPtr ptemp = Marshal.AllocHGlobal(datalength);
        Marshal.Copy(nm.byteData, 0, ptemp, datalength);
        CMD_G_SceneInfo scenarioInfo = (CMD_G_SceneInfo)Marshal.PtrToStructure(ptemp, typeof(CMD_G_SceneInfo));
        Marshal.FreeHGlobal(ptemp);
        Debug.Log("副本解析长度：加密=" + scenarioInfo.bCompress + ", 次数=" + scenarioInfo.iBuyFightingSize + ", 奖励=" + scenarioInfo.iRewardSize + ", 场景=" + scenarioInfo.iSceneSize);

        byte[] bytes = new byte[nm.byteData.Length - datalength];
        Array.Copy(nm.byteData, datalength, bytes, 0, nm.dwDataSize - datalength);
        if (scenarioInfo.bCompress > 0)
        {
            bytes = CLZF2.DllDecompress(bytes);
        }

        // Sections are read in order from offset 0 of the body, and each later offset is the sum
        // of the earlier section sizes.
        int address = 0;
        //购买次数
        address = 0;
        int bfNumLength = scenarioInfo.iBuyFightingSize;
        // The count section must hold at least one int and must fit in the body; only its first
        // int is read, even if it is longer. If this check fails, the method returns before any
        // section is applied.
        if (bfNumLength < Marshal.SizeOf(typeof(int)) || bfNumLength > bytes.Length)
        {
            Debug.LogError("购买次数长度错误,长度 = " + bfNumLength);
            return;
        }
        ptemp = Marshal.AllocHGlobal(bfNumLength);
        Marshal.Copy(bytes, address, ptemp, bfNumLength);
        int buyFightingNum = (int)Marshal.PtrToStructure(ptemp, typeof(int));
        Marshal.FreeHGlobal(ptemp);
        DuplicateData.mBuyFightingNum = buyFightingNum;
        Debug.Log("购买次数 = " + buyFightingNum);

        //奖励
        int rewardLength = scenarioInfo.iRewardSize;
        // Example: with a 4-byte count section and a 24-byte reward section, rewards are read from
        // offset 4 and scenes from offset 28.
        address += bfNumLength;
        datalength = Marshal.SizeOf(typeof(CMD_G_WorldReward));
        // The reward size must be a whole number of records and must end inside the body; the long
        // cast keeps the sum from overflowing int. Zero is valid and reads nothing. Returning here
        // keeps the purchase count that was already stored.
        if (rewardLength < 0 || rewardLength % datalength != 0 || (long)address + rewardLength > bytes.Length)
        {
            Debug.LogError("奖励信息长度错误,长度 = " + rewardLength);
            return;
        }
        // One native buffer is reused for every record and freed after the loop.
        ptemp = Marshal.AllocHGlobal(datalength);

        for (int i = 0; i < rewardLength / datalength; i++)
        {            
            Marshal.Copy(bytes, address + datalength * i, ptemp, datalength);
            CMD_G_WorldReward tmpWorldReward = (CMD_G_WorldReward)Marshal.PtrToStructure(ptemp, typeof(CMD_G_WorldReward));            
            // Each record sets the reward flags of the world scene it names, not only those of the
            // current one.
            DuplicateData.SetRewardInfo(tmpWorldReward.iWorldSceneID, tmpWorldReward.iRewardID);
        }
        Marshal.FreeHGlobal(ptemp);
        //场景
        int sceneLength = scenarioInfo.iSceneSize;
        // The scene offset is computed from the section sizes rather than from the running
        // address, which gives the same offset.
        address = rewardLength + bfNumLength;
        datalength = Marshal.SizeOf(typeof(SceneInfo));
        // Same checks as for the rewards; failing here keeps the count and rewards already
        // applied.
        if (sceneLength < 0 || sceneLength % datalength != 0 || (long)address + sceneLength > bytes.Length)
        {
            Debug.LogError("场景信息长度错误，长度 = " + sceneLength);
            return;
        }
        ptemp = Marshal.AllocHGlobal(datalength);

        for (int i = 0; i < sceneLength / datalength; i++)
        {
            Marshal.Copy(bytes, address + datalength * i, ptemp, datalength);

            SceneInfo tmpSceneInfo = (SceneInfo)Marshal.PtrToStructure(ptemp, typeof(SceneInfo));
            DuplicateData.SetSceneInfo(tmpSceneInfo);            
        }
        Marshal.FreeHGlobal(ptemp);
    }

    void SceneInfoUpdate(CMD_Net_Mes nm)
    {
        // Unlike the full scene-info message, this one carries bare SceneInfo records with no
        // header or compression, and each record overwrites its entry.
        SceneInfo[] scenes = Converter.Bytes2Structs<SceneInfo>(nm.byteData);
        foreach (SceneInfo scene in scenes)
        {
            DuplicateData.SetSceneInfo(scene);
        }
    }

    void DuplicateEventFightingError(CMD_Net_Mes nm)
    {
        CMD_G_ErrorScene errorScene = new CMD_G_ErrorScene();
        errorScene = Converter.Bytes2Struct<CMD_G_ErrorScene>(nm.byteData);
        // Each server error code has its own case; codes without a case, as well as
        // ERROR_PAYDIAMOD, do nothing.
        switch ((ENUM_DUPLICATE)errorScene.cbErrorScene)
        {
            case ENUM_DUPLICATE.ERROR_FOOD://食物不足
                Toast.ShowForce("食物不足");
                break;
            case ENUM_DUPLICATE.ERROR_PPHYSICAL://体力不足
                PopUpWindow.PopUpStaminaAskBuy(errorScene.iDiamod);
                break;
            case ENUM_DUPLICATE.ERROR_GOODS://道具不足
                Toast.ShowForce("道具不足");
                break;
            case ENUM_DUPLICATE.ERROR_CONDITION://开启条件不足
                Toast.ShowForce("开启条件不足");
                // Resets entryIDTemp to the entered world scene, as the two grade cases below also
                // do.
                DuplicateWorldMap.entryIDTemp = DuplicateWorldMap.entryWorldSceneID;
                break;
            case ENUM_DUPLICATE.ERROR_PAYDIAMOD:
                break;

            case ENUM_DUPLICATE.ERROR_NO_NUM:
                // The server's diamond amount is stored on WndEnemyInfo first, and then the fee
                // popup opens.
                WndEnemyInfo.m_DiamondNum = errorScene.iDiamod;
                PopUpWindow.PopUpDiamonFee();
                break;
            case ENUM_DUPLICATE.ERROR_DATA:
                Toast.ShowForce("数据错误");
                break;
			case ENUM_DUPLICATE.ERROR_WORLD_GRADE:
				G_WorldScene _worldScene = new G_WorldScene();
				// Looks up the world scene one past entryIDTemp to show its required level and
				// name, since errorScene carries neither.
				ScriptInfo.GetWorldScene(DuplicateWorldMap.entryIDTemp + 1, ref _worldScene);
				Toast.ShowForce("领主达到" + _worldScene.iEnterGroup + "级开启" + ChatInput.BytesToString(_worldScene.cSceneName) + "副本");
				DuplicateWorldMap.entryIDTemp = DuplicateWorldMap.entryWorldSceneID;
				break;
			case ENUM_DUPLICATE.ERROR_SCENE_GRADE:
				G_FightingScene _scene = new G_FightingScene();
				// The scene lookup uses world and scene ids one above the selected ones, together
				// with the current difficulty.
				ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, DuplicateScenario.sceneSelectID + 1, DuplicateScenario.iDifficultyCur, ref _scene);
				Toast.ShowForce("需要领主等级" + _scene.iOpenGrade + "级开启");
				DuplicateWorldMap.entryIDTemp = DuplicateWorldMap.entryWorldSceneID;
				break;
			case ENUM_DUPLICATE.ERROR_DIAMOD:
				PopUpWindow.PopUpDiamondAskBuy();
				break;
			case ENUM_DUPLICATE.ERROR_TASK:
				G_TaskRelation _task = new G_TaskRelation();
				// The task name comes from the script table, using the task ID sent with the
				// error.
				ScriptInfo.GetTaskInfo(errorScene.iTaskID, ref _task);
				Toast.ShowForce("请先完成任务" + ChatMessage.BytesToString(_task.cTaskName));
				break;
			case ENUM_DUPLICATE.ERROR_DIFFICULTY:
				Toast.ShowForce("请先通过该副本的较低难度");
				break;
			case ENUM_DUPLICATE.ERROR_MAX_NUM:
				Toast.ShowForce("该副本当天挑战已达上限");
				break;
			case ENUM_DUPLICATE.ERROR_PASS_SCENE:
				G_FightingScene _sceneback = new G_FightingScene();
				// Uses the same world id as ERROR_SCENE_GRADE but the scene id without + 1, so the
				// name shown is that of the scene one before the one looked up for the grade
				// error.
				ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, DuplicateScenario.sceneSelectID, DuplicateScenario.iDifficultyCur, ref _sceneback);
				Toast.ShowForce("请先通过上一个副本" + ChatMessage.BytesToString(_sceneback.cSceneName));
				break;
        }
    }

    void DuplicateEventBuyStatminaSuc(CMD_Net_Mes nm)
    {
        CMD_G_BuyStatminaSuc buyStatminaSuc = new CMD_G_BuyStatminaSuc();
        buyStatminaSuc = Converter.Bytes2Struct<CMD_G_BuyStatminaSuc>(nm.byteData);
        // Only the three listed results are handled; any other value does nothing.
        switch ((ENUM_BuyStatmina)buyStatminaSuc.cbBuySuc)
        {
            case ENUM_BuyStatmina.BUYSTATMINA_SUC://购买成功
                CMD_G_MasterData masterData = TownMain.GetMasterInfo();
                // On success, the server's stamina and diamond totals replace the cached ones.
                masterData.iStamina = buyStatminaSuc.iStatmina;
                masterData.iDiamond = buyStatminaSuc.iDiamod;
                TownMain.SetMasterInfo(masterData, false);
                // The battle conditions are re-checked only while an enemy-info window instance
                // exists.
                if (MasterWnd.GetInstance<WndEnemyInfo>() != null)
                {
                    WndEnemyInfo.CheckBattle();
                }
                break;
            case ENUM_BuyStatmina.BUYSTATMINA_NO_NUM://购买次数已达上限
                MessageBox.Show(MessageBox.MB.F_OK, "购买体力次数已达上限！", null, null, null, null, null, null);
                break;
            case ENUM_BuyStatmina.BUYSTATMINA_NO_DIAMOD://钻石不足
				PopUpWindow.PopUpDiamondAskBuy();
                break;
        }
    }

    void DuplicateMasterData(CMD_Net_Mes nm)
    {		
        Debug.Log("副本领主信息更新");
        CMD_G_DuplicateMasterData master = new CMD_G_DuplicateMasterData();
        master = Converter.Bytes2Struct<CMD_G_DuplicateMasterData>(nm.byteData);

        // Seven totals are overwritten from the server, and unlike the reward and stamina
        // handlers, this one passes true to SetMasterInfo.
        CMD_G_MasterData tmpMaster = TownMain.GetMasterInfo();
        tmpMaster.iGradeXp = master.iExperience;
        tmpMaster.iGold = master.iGold;
        tmpMaster.iDiamond = master.iDiamond;
        tmpMaster.iPotential = master.iPotential;
        tmpMaster.iSkillSoul = master.iSkillPoint;
        tmpMaster.iStamina = master.iStamina; 
        tmpMaster.iFood = master.iFood;
        TownMain.SetMasterInfo(tmpMaster, true);
    }

    void DuplicateEventFightingInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到副本战斗信息");
        // The scenario counts as passed when the selected scene already has at least one star at
        // the current difficulty; mSceneInfoEx is indexed by scene first, then by difficulty.
        if (DuplicateScenario.mSceneInfoEx[DuplicateScenario.sceneSelectID][DuplicateScenario.iDifficultyCur].sceneInfo.iSceneStar > 0)
        {
            BattleMain.m_bScenarioPassed = true;
        }
        else
        {
            BattleMain.m_bScenarioPassed = false;
        }

        // Difficulty 0 gives a cap of 6 stars, and any other index gives 4.
        BattleMain.m_StarMax = DuplicateScenario.iDifficultyCur > 0 ? DifficultStarMax : NormalStarMax;
        // The battle background index is the entered world scene plus one.
        BattleMain.m_iSceneBg = DuplicateWorldMap.entryWorldSceneID + 1;

        BattleMain.SetFightData(nm);
        if (!IsLookingFighting)
        {
            BattleMain.m_BattleType = BattleMain.BattleType.Duplicate;
        }
        else
        {
            BattleMain.m_BattleType = BattleMain.BattleType.Replay;
        }
        // Fight-info bit; see FIGHTING_MESSAGE_NUM.
        fightingMessageCount |= 0x0100;
    }

    void DuplicateEventFightingLooking(CMD_Net_Mes nm)
    {
        Debug.Log("收到观战战斗信息");
        BattleMain.m_iSceneBg = DuplicateWorldMap.entryWorldSceneID + 1;
        BattleMain.SetFightData(nm);
        BattleMain.m_BattleType = BattleMain.BattleType.Replay;
        // Always sets the battle type to Replay, regardless of IsLookingFighting. It also sets the
        // fight-info and reward bits together, so monster and master info then complete 0x1111.
        fightingMessageCount |= 0x1100;
    }

    void DuplicateEventMonsterInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到怪物信息");
        // Monster bit.
        fightingMessageCount |= 0x0001;
        BattleMain.SetMonsterData(nm);
    }

    void DuplicateEventMasterInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到领主信息");
        // Master bit.
        fightingMessageCount |= 0x0010;
        BattleMain.SetMasterData(nm);
    }

    void DuplicateEventFightingRewardInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到副本战斗奖励信息");
        // Reward bit.
        fightingMessageCount |= 0x1000;
        BattleMain.SetResultData(nm);
    }

    void FightingError(CMD_Net_Mes nm)
    {
        MessageBox.Show(MessageBox.MB.F_OK, "战斗加载错误！", null, null, null, null, null, null);
        // After the error box, the master is put back into the town state.
        MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
    }

    void NoFightingRecord(CMD_Net_Mes nm)
    {
        MessageBox.Show(MessageBox.MB.F_OK, "该副本目前尚未有攻略。", null, null, null, null, null, null);
    }

    void RaidsRecord(CMD_Net_Mes nm)
    {
        CMD_G_RaidsRecord raidsRecord = Converter.Bytes2Struct<CMD_G_RaidsRecord>(nm.byteData);
		Debug.Log("扫荡记录----, 次数=" + raidsRecord.iAllTime + "当前次数=" + raidsRecord.iCurrentTime + "剩余时间 = " + raidsRecord.lTime);
        // When no raid time remains, the current count is advanced by one. Example: iCurrentTime 2
        // with lTime 0 gives 3, while with lTime 30 it stays 2.
        int timeTmp = raidsRecord.lTime == 0 ? 1 : 0;
        // Replaces any existing raid state.
        DuplicateData.mTrusteeship = new DuplicateTrusteeship();
        DuplicateData.mTrusteeship.Init(raidsRecord.iWorldID, raidsRecord.iSceneID, raidsRecord.iDifficulty
                                        , raidsRecord.iAllTime, raidsRecord.iCurrentTime + timeTmp, raidsRecord.lTime
                                        , true);
        // The raid window opens only while the scenario window exists and this is not the first
        // entry into the game.
        if ((WndBase.GetInstance<DuplicateScenario>()!= null) && ( EnterGame.mIsFirstEntry == false))
        {
            MasterWnd.Create("Duplicate/WndTrusteeship");
        }
    }

    void RaidsSpeedDiamod(CMD_Net_Mes nm)
    {        
        CMD_G_RaidsSpeedDiamod rsDiamond = Converter.Bytes2Struct<CMD_G_RaidsSpeedDiamod>(nm.byteData);
        Debug.Log("扫荡加速钻石=" + rsDiamond.iDiamod);
        // The server sends the cost as a signed value. The prompt shows its absolute value, and
        // ButtonDiamondSpeed checks the stored value against the balance.
        DuplicateData.mTrusteeship.mDiamond = rsDiamond.iDiamod;
        // Confirming the prompt calls ButtonDiamondSpeed by name on this GameObject.
        MessageBox.Show(MessageBox.MB.F_CONFIRM, "是否花费" + Math.Abs(rsDiamond.iDiamod) + "钻石，立刻完成扫荡", gameObject, "ButtonDiamondSpeed", null, null, null, null);
    }

    void ButtonDiamondSpeed()
    {
        CMD_G_MasterData tmpMaster = TownMain.GetMasterInfo();
        // mDiamond is added here, so it acts as a negative cost. Example: a balance of 30 and
        // mDiamond of -50 give -20, so the buy prompt opens and no request is sent.
        if (tmpMaster.iDiamond + DuplicateData.mTrusteeship.mDiamond < 0)
        {
            PopUpWindow.PopUpDiamondAskBuy();
            return;
        }
        CMD_G_RaidsSpeed raidsSpeed = new CMD_G_RaidsSpeed();
        raidsSpeed.dwUserID = PlayerInfo.m_dwGameID;
        // Sends the same signed amount that the server supplied.
        raidsSpeed.iDiamod = DuplicateData.mTrusteeship.mDiamond;
        byte[] send = Converter.Struct2Bytes<CMD_G_RaidsSpeed>(raidsSpeed);
        HandleGameNetMessage.SendNetData(send, CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_RAIDS_SPEED);
    }

    void RaidsSuccess(CMD_Net_Mes nm)
    {
        CMD_G_RaidsSuc raidsSuc = Converter.Bytes2Struct<CMD_G_RaidsSuc>(nm.byteData);
        Debug.Log("请求扫荡成功，剩余时间=" + raidsSuc.lTime);
        DuplicateData.mTrusteeship = new DuplicateTrusteeship();
        // Builds the raid from the current world, scene and difficulty, with the count chosen in
        // WndTrusteeship and 0 runs completed, then starts it with the server's remaining time.
        DuplicateData.mTrusteeship.Init(DuplicateWorldMap.entryWorldSceneID, DuplicateScenario.sceneSelectID, DuplicateScenario.iDifficultyCur, WndTrusteeship.mCount, 0, raidsSuc.lTime, true);
        DuplicateData.mTrusteeship.RadisPlaying(raidsSuc.lTime);
        // The refresh flag is raised only when WndTrusteeship.mState is 0.
        if (WndTrusteeship.mState == 0)
        {
            WndTrusteeship.mIsUpdate = true;
        }
    }

    void RadisFail(CMD_Net_Mes nm)
    {
        CMD_G_RaidsFail raidsFail = Converter.Bytes2Struct<CMD_G_RaidsFail>(nm.byteData);
        Debug.Log((ENUM_RaidFail)raidsFail.iFailReason);
        // A cancelled raid is closed whatever the reason, and the method returns before the
        // refresh flag is raised.
        if (DuplicateData.mTrusteeship.mState == TrusteeshipState.CANCLE)
        {
            DuplicateData.mTrusteeship.RaidClose();
            return;
        }
        switch ((ENUM_RaidFail)raidsFail.iFailReason)
        {
            case ENUM_RaidFail.RAID_BAG:
                Toast.Show("背包不足，停止扫荡");
                DuplicateData.mTrusteeship.RaidStop();
                break;

            case ENUM_RaidFail.RAID_DATA:
                DuplicateData.mTrusteeship.RaidClose();
                break;

            case ENUM_RaidFail.RAID_STAMINA:
                Toast.Show("体力不足，停止扫荡");
                DuplicateData.mTrusteeship.RaidStop();
                break;

            case ENUM_RaidFail.RAID_STOP:
                DuplicateData.mTrusteeship.RaidStop();
                break;

            // Status and time failures re-sync the timer with the server's lTime instead of
            // stopping the raid.
            case ENUM_RaidFail.RAID_STATUS:
            case ENUM_RaidFail.RAID_TIME:
                DuplicateData.mTrusteeship.TimeMatch(raidsFail.lTime);
                break;
        }
        // Reached for every reason, including reasons without a case.
        WndTrusteeship.mIsUpdate = true;
    }

    public static void LoadBattle()
    {
        // LoadBattle only raises flags; LateUpdate does the actual load once
        // ScreenCapture.CaptureFlag reads false again.
        flagBattle = true;
        ScreenCapture.CaptureFlag = true;
    }

    public static bool m_ReOpen = false;
    /// <summary>
    /// Set by LoadBattle and cleared by LateUpdate before it loads, so one call loads the battle
    /// once.
    /// </summary>
    public static bool flagBattle = false;        
    static AssetBundleLoader.DelegateAdded rm;

    void RadisReward(CMD_Net_Mes nm)
    {
        CMD_G_RaidsReward[] raidsReward = Converter.Bytes2Structs<CMD_G_RaidsReward>(nm.byteData);
        foreach (CMD_G_RaidsReward rw in raidsReward)
        {
            // Each record is stored under iCurrentTime + 1, and each one also advances the raid
            // with its remaining time.
            DuplicateData.mTrusteeship.mRaidsRewardMap[rw.iCurrentTime + 1] = rw;
            DuplicateData.mTrusteeship.Next(rw.lTime, rw.iCurrentTime + 1);
            Debug.Log("扫荡当前次数" + rw.iCurrentTime + ", 金币：" + rw.iGold + ", 经验" + rw.iExperience);
        }
        // The remaining time of the last record decides whether the raid has ended; zero stops it.
        Debug.Log("扫荡奖励,剩余时间" + raidsReward[raidsReward.Length - 1].lTime);
        if (raidsReward[raidsReward.Length - 1].lTime == 0)
        {
            DuplicateData.mTrusteeship.RaidStop();
            WndTrusteeship.mIsUpdate = true;
        }
        // The reward list is refreshed only when WndTrusteeship.mIsExit is true.
        if (!WndTrusteeship.mIsExit)
        {
            return;
        }
        // Finds the RewardList under the raid window's object and sets its text from
        // WndTrusteeship.RewardText.
        RewardList rl = WndTrusteeship.mGameObject.transform.FindChild("Left - Tips/Frame").GetComponent<RewardList>();
        rl.SetText(WndTrusteeship.RewardText());
        WndTrusteeship.mIsUpdate = true;
    }
    void RadisSpeedInfo(CMD_Net_Mes nm)
    {
        CMD_G_RaidsInfo raidsInfo = Converter.Bytes2Struct<CMD_G_RaidsInfo>(nm.byteData);
        // A reason is shown only for the three listed codes, but the raid stops and the window
        // refresh flag is raised for any value.
        switch ((ENUM_RaidSpeed)raidsInfo.iSpeedInfo)
        {            
            case ENUM_RaidSpeed.RAIDSPEED_DIAMOD:
                PopUpWindow.PopUpDiamondAskBuy();
                break;
            case ENUM_RaidSpeed.RAIDSPEED_BAG:
                Toast.Show("扫荡加速失败，背包格子不足");
                break;
            case ENUM_RaidSpeed.RAIDSPEED_STAMINA:
                Toast.Show("扫荡加速失败，体力不足");
                break;
        }
        DuplicateData.mTrusteeship.RaidStop();
        WndTrusteeship.mIsUpdate = true;
    }

    void LateUpdate()
    {
        // Checked every frame, so the load waits until the capture flag has been cleared.
        if (flagBattle == true && !ScreenCapture.CaptureFlag)
        {
            flagBattle = false;
            // Once the prefab is added, the callback places it, keeps it across the level change,
            // and then loads the Battle level.
            AssetBundleLoader.AddChild(null, "DynamicPrefabs/LoadBattle", null,
                delegate(GameObject go)
                {
                    go.transform.localPosition = new Vector3(0f, 0f, -1.8f);
                    // Without DontDestroyOnLoad, the Battle level load would destroy this object.
                    DontDestroyOnLoad(go);

                    Loading.LoadLevel("Battle");
					
					// The battle flag is set here as well as in Update.
					TeamDuplicateMessage.mIsBattle=true;
                });
        }
    }
}
