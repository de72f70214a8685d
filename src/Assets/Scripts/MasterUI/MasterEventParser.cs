/*
 * Turns server messages under the master-event main command into client state and UI feedback.
 * Each handler decodes nm.byteData into a message struct, writes records into PlayerData.MyData by
 * category and key, and hands any edited master record to TownMain.SetMasterInfo. It then
 * refreshes whichever MasterWnd, MainUI or dialog applies and plays toasts or sounds. Failure
 * handlers look up a player-facing text by failure code in the per-operation XMap tables declared
 * at the top of the class. Equipment handlers treat a record whose key is 0 as absent and build a
 * new one with 6 gem slots and 2 forge entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Each private handler below has the same name as one sub-command returned by listSubMessages and
/// takes the raw network message for it.
/// </summary>
public class MasterEventParser : EventParser
{
    /// <summary>
    /// The failure-text tables map a server failure code to the string that is shown; a code
    /// missing from a table has no entry here, and some tables, such as this one and the army and
    /// array tables, have no -1 entry.
    /// </summary>
    private readonly XMap<int, string> ErrTxtUpgrade = new XMap<int, string> 
    {
        { 1, "经验值不足" },
        { 2, "已经到达最高等级" },
    };
    private readonly XMap<int, string> ErrTxtUpRank = new XMap<int, string>
    {
        { 1, "声望不足" }, 
        { 2, "已经到达最高等级" },
    };
    private readonly XMap<int, string> ErrTxtLearnTalent = new XMap<int, string>
    {
        { -1, "数据错误" },
        { 1, "潜能点数不足" },
        { 2, "前置神器未激活" },
        { 3, "领主等级不足" },
        { 4, "您已经激活了这个神器" },
    };
    private readonly XMap<int, string> ErrTxtLearnSkill = new XMap<int, string>
    {
        { -1, "数据错误" },
        { 1, "技魂点数不足" },
        { 2, "未达到需要等级" },
        { 3, "您已经学会了这个技能" },
    };
    private readonly XMap<int, string> ErrTxtSmithingEquip = new XMap<int, string>
    {
        { -1, "数据错误" },
        { 1, "金币不足" },
        { 2, "钻石不足" },
        { 3, "强化石不足" },
        { 4, "已经强化到最高等级" },
        { 5, "冷却时间达到上限" },
    };
    private readonly XMap<int, string> ErrTxtForgeEquip = new XMap<int, string>
    {
        { -1, "数据错误" },
        { 1, "金币不足" },
        { 2, "钻石不足" },
        { 3, "强化石不足" },
        { 4, "该装备无法洗练（等级不足/品质不足）" },
    };
    private readonly XMap<int, string> ErrTxtPunchEquip = new XMap<int, string>
    {
        { -1, "数据错误" },
        { 1, "金币不足" },
        { 2, "钻石不足" },
        { 3, "强化石不足" },
        { 4, "已经达到最多插孔数" },
    };
    private readonly XMap<int, string> ErrTxtEmbedEquip = new XMap<int, string>
    {
        { -1, "数据错误" },
        { 1, "背包已满！" },
        { 2, "同一种宝石只能镶嵌一颗" },
    };
    private readonly XMap<int, string> ErrTxtInheritEquip = new XMap<int, string>
    {
        { -1, "数据错误" },
        { 1, "被继承装备的强化等级不足" },
        { 2, "继承的双方是同一件装备" },
    };
    /// <summary>
    /// Codes here start at 1 and include 6; SUB_G_ARMY_RETURN_INFO indexes this table with the raw
    /// iArmyInfo value.
    /// </summary>
    private readonly XMap<int, string> ErrTxtArmyUpgrade = new XMap<int, string>
    {
		{ 1, "食物不足" },
        { 2, "金币不足" },
        { 3, "强化石不足" },
        { 4, "兵营等级不足" },
        { 5, "军队等级不足" },
        { 6, "数据错误" },
    };
    private readonly XMap<int, string> ErrTxtEquipSkill = new XMap<int, string>
    {
        { -1, "数据错误" },
        { 1, "未学会这个技能" },
		{ 3, "技能位置错误" },
    };
    private readonly XMap<int, string> ErrTxtResetSkill = new XMap<int, string>
    {
        { -1, "数据错误" },
        { 1, "未学会这个技能" },
    };
    private readonly XMap<int, string> ErrTxtRankSalary = new XMap<int, string>
    {
        { -1, "数据错误" },
        { 1, "数据错误" },
        { 2, "已经领取" },
    };
    private readonly XMap<int, string> ErrTxtCharge = new XMap<int, string> 
    {
        { -1, "数据错误" },
        { 1, "连接超时" },
    };
    private readonly XMap<int, string> ErrTxtEnchant = new XMap<int, string> 
    {
        { -1, "数据错误" },
        { 1, "钻石不足" },
        { 2, "潜能点数不足" },
        { 3, "领主等级不足" },
        { 4, "前一个属性未激活" },
        { 5, "已经到达最高等级" },
        { 6, "金币不足" },
        { 7, "缺少道具" },
        { 8, "运气真背，升级失败了！" },
        { 9, "资源不足！" },
    };
    /// <summary>
    /// Unlike the other tables this one has a code 0 entry, although only SUB_G_ENCHANT_REWARD_FAIL
    /// reads it.
    /// </summary>
    private readonly XMap<int, string> ErrEnchantReward = new XMap<int, string> 
    {
        { -1, "数据错误" },
        { 0, "奖励领取成功" },
        { 1, "您已经领取过该奖励" },
        { 2, "还没有达到领取条件，继续努力吧" },
    };
    private readonly XMap<int, string> ErrTxtArray = new XMap<int, string>
    {
        { 1, "布阵失败：错误的士兵信息" },
        { 2, "布阵失败：错误的兵营信息" },
        { 3, "布阵失败：领主不在阵位" },
        { 4, "布阵失败：重复的士兵" },
        { 5, "布阵失败：上阵人数过多" },
    };
	
	public MasterEventParser()
	{

    }

    /// <summary>
    /// The main command id under which every sub-command in listSubMessages is grouped.
    /// </summary>
    public override CMD_GAME MainMessage { get { return CMD_GAME.MAIN_G_MASTER_EVENT_CITY; } }

    /// <summary>
    /// A new list is built on every read, so callers can change the returned list without affecting
    /// later reads; the list is the set of sub-commands this class has handlers for.
    /// </summary>
    public override List<CMD_GAME> listSubMessages
    {
        get
        {
            var result = new List<CMD_GAME>();
            result.Add(CMD_GAME.SUB_G_BUTTLE_STATUS_INFO);
            result.Add(CMD_GAME.SUB_G_MASTER_STAMINA_RECOVER);
            result.Add(CMD_GAME.SUB_G_MASTER_RESOURCE);
            result.Add(CMD_GAME.SUB_G_MASTER_UPGRADE_FAIL);
            result.Add(CMD_GAME.SUB_G_MASTER_UPGRADE_SUC);
            result.Add(CMD_GAME.SUB_G_LEARN_TALENT_FAIL);
            result.Add(CMD_GAME.SUB_G_LEARN_TALENT_SUC);
            result.Add(CMD_GAME.SUB_G_RANK_UPGRADE_FAIL);
            result.Add(CMD_GAME.SUB_G_RANK_UPGRADE_SUC);
            result.Add(CMD_GAME.SUB_G_RANK_SALARY_PUSH);
            result.Add(CMD_GAME.SUB_G_RANK_REQ_FAIL);
            result.Add(CMD_GAME.SUB_G_LEARN_SKILL_FAIL);
            result.Add(CMD_GAME.SUB_G_LEARN_SKILL_SUC);
            result.Add(CMD_GAME.SUB_G_RESET_SKILL_FAIL);
            result.Add(CMD_GAME.SUB_G_RESET_SKILL_SUC);
            result.Add(CMD_GAME.SUB_G_USE_ITEM_FAIL);
            result.Add(CMD_GAME.SUB_G_USE_ITEM_SUC);
            result.Add(CMD_GAME.SUB_G_USE_ITEM_BUFF);
            result.Add(CMD_GAME.SUB_G_USE_ITEM_LOSE_BUFF);
            result.Add(CMD_GAME.SUB_G_MOVE_ITEM_FAIL);
            result.Add(CMD_GAME.SUB_G_MOVE_ITEM_SUC);
            result.Add(CMD_GAME.SUB_G_SORT_BAG_SUC);
            result.Add(CMD_GAME.SUB_G_SELL_ITEM_FAIL);
            result.Add(CMD_GAME.SUB_G_SELL_ITEM_SUC);
            result.Add(CMD_GAME.SUB_G_SMITHING_EQUIP_FAIL);
            result.Add(CMD_GAME.SUB_G_SMITHING_EQUIP_SUC);
            result.Add(CMD_GAME.SUB_G_FORGE_EQUIP_FAIL);
            result.Add(CMD_GAME.SUB_G_FORGE_EQUIP_SUC);
            result.Add(CMD_GAME.SUB_G_PUNCH_EQUIP_FAIL);
            result.Add(CMD_GAME.SUB_G_PUNCH_EQUIP_SUC);
            result.Add(CMD_GAME.SUB_G_EMBED_EQUIP_FAIL);
            result.Add(CMD_GAME.SUB_G_EMBED_EQUIP_SUC);
            result.Add(CMD_GAME.SUB_G_INHERIT_EQUIP_FAIL);
			result.Add(CMD_GAME.SUB_G_INHERIT_EQUIP_SUC);
			result.Add(CMD_GAME.SUB_G_INC_BAGSLOT_FAIL);
            result.Add(CMD_GAME.SUB_G_INC_BAGSLOT_SUC);
			result.Add(CMD_GAME.SUB_G_ARMY_RETURN_INFO);
            result.Add(CMD_GAME.SUB_G_UPDATA_ARMY_INFO);
            result.Add(CMD_GAME.SUB_G_BATTLE_ARRAY_INFO);
            result.Add(CMD_GAME.SUB_G_ERROE_BATTLE_ARRAY);
            result.Add(CMD_GAME.SUB_G_ARMY_INFO);
            result.Add(CMD_GAME.SUB_G_EQUIP_SKILL_FAIL);
            result.Add(CMD_GAME.SUB_G_EQUIP_SKILL_SUC);
            result.Add(CMD_GAME.SUB_G_CLEAR_CD_SUC);
            result.Add(CMD_GAME.SUB_G_CLEAR_CD_FAIL);

            result.Add(CMD_GAME.SUB_G_MASTER_CHARGE_TIMEOUT);
            result.Add(CMD_GAME.SUB_G_MASTER_CHARGE_FAIL);
            result.Add(CMD_GAME.SUB_G_MASTER_CHARGE_SUC);
            result.Add(CMD_GAME.SUB_G_MASTER_CHARGE_ORDER);
            result.Add(CMD_GAME.SUB_G_MASTER_CHARGE_ORDER_EX);
            result.Add(CMD_GAME.SUB_G_ENCHANT_FAIL);
            result.Add(CMD_GAME.SUB_G_ENCHANT_SUC);
            result.Add(CMD_GAME.SUB_G_ENCHANT_REWARD_ATTR);
            result.Add(CMD_GAME.SUB_G_ENCHANT_REWARD_FAIL);
            result.Add(CMD_GAME.SUB_G_ENCHANT_REWARD_SUC);
            result.Add(CMD_GAME.SUB_G_MASTER_SKILLSLOT_INC);
            result.Add(CMD_GAME.SUB_G_MASTER_ANOTHER_INFO);
            result.Add(CMD_GAME.SUB_G_CHEST_ITEM);
            result.Add(CMD_GAME.SUB_G_USE_ITEM_BROADCAST);
            result.Add(CMD_GAME.SUB_G_CD_DATA);
            return result;
        }
    }

	void Start()
	{
		
	}

	void Update()
	{
		
	}

    //玩家战斗数据
    private void SUB_G_BUTTLE_STATUS_INFO(CMD_Net_Mes nm)
    {
        // The decoded battle status replaces the entry at MyData index 2 outright, and the master
        // item view and the main UI are then redrawn from it.
        PlayerData.MyData[2] = Converter.Bytes2Struct<CMD_G_BattleStatusData>(nm.byteData);
        MasterWnd.UpdateDisplay<MasterItem>(null);
        MainUI mainUI = MainUI.Singleton;
        if (mainUI != null)
        {
            mainUI.UpdateDisplay();
        }
        // Shows the change between the power value ToastPowerChange currently holds and the power
        // recomputed from the data just stored, so the store must happen before this call.
        ToastPowerChange.Show(ToastPowerChange.Current, MasterData.CalcMasterFightingPower());
    }

    //玩家资源数据
    private void SUB_G_MASTER_RESOURCE(CMD_Net_Mes nm)
    {
        // The message carries absolute totals, not deltas, so each field is overwritten rather
        // than added to.
        CMD_G_MasterResourceData data = Converter.Bytes2Struct<CMD_G_MasterResourceData>(nm.byteData);
        CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
        _new.iCiviliNum     = data.iCiviliNum;
        _new.iCiviliGrade   = data.iCiviliGrade;
        _new.iGrade         = data.iGrade;
        _new.iGradeXp       = data.iGradeXp;
        _new.iRank          = data.iRank;
        _new.iRankXp        = data.iRankXp;
        _new.iGold          = data.iGold;
        _new.iDiamond       = data.iDiamond;
        _new.iFood          = data.iFood;
        // The talent count from the server lands in iPotential.
        _new.iPotential     = data.iTalentNum;
        _new.iSkillSoul     = data.iSkillSoul;
        _new.iStamina       = data.iStamina;
        _new.iFightingPower = data.iFightingPower;
        TownMain.SetMasterInfo(_new);

        // Only the window that is open at the moment is redrawn; with none open, the new values
        // are shown the next time a window reads them.
        if (MasterWnd.Wnd)
        {
            MasterWnd.Wnd.UpdateDisplay(null);
        }
    }

    private void SUB_G_MASTER_STAMINA_RECOVER(CMD_Net_Mes nm)
    {
        CMD_G_MasterStamina s = Converter.Bytes2Struct<CMD_G_MasterStamina>(nm.byteData);
        // Stamina is applied only when the message is for the local player; any other user ID is
        // logged as an error and leaves the stored data unchanged.
        if (s.dwUserID == PlayerInfo.m_dwGameID)
        {
            CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
            _new.iStamina = s.iStamina;
            TownMain.SetMasterInfo(_new);
        }
        else
        {
            Debug.LogError("Wrong User ID!!");
        }
    }

    // 技能槽
    private void SUB_G_MASTER_SKILLSLOT_INC(CMD_Net_Mes nm)
    {
        CMD_G_MasterSkillSlot s = Converter.Bytes2Struct<CMD_G_MasterSkillSlot>(nm.byteData);
        // Same local-player check as stamina recovery; a mismatch only logs.
        if (s.dwUserID == PlayerInfo.m_dwGameID)
        {
            CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
            _new.iSkillSlot = s.iSkillSlot;
            TownMain.SetMasterInfo(_new);

			// Passes the new slot count to GuidePrompt so a newly opened skill slot can be shown
			// later.
			GuidePrompt.battleShowNewSkill = s.iSkillSlot;
        }
        else
        {
            Debug.LogError("Wrong User ID!!");
        }
    }

    //领主升级失败
    private void SUB_G_MASTER_UPGRADE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_LevelUpgradeFail enFail = Converter.Bytes2Struct<CMD_G_LevelUpgradeFail>(nm.byteData);
        // ucf is cast to int and used as the key into ErrTxtUpgrade.
        Toast.Show(ErrTxtUpgrade[(int)enFail.ucf], null);
    }

    //领主升级成功
    private void SUB_G_MASTER_UPGRADE_SUC(CMD_Net_Mes nm)
    {
        CMD_G_LevelUpgradeSuc enSuc = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);
        CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);            
        // Level and experience come from the server as final values; for example iLevel 12 and iXp
        // 0 overwrite the previous values as they are.
        _new.iGrade = enSuc.iLevel;
        _new.iGradeXp = enSuc.iXp;

        TownMain.SetMasterInfo(_new);
        Toast.MasterUpgrade(enSuc.iLevel);
        // After the master record is updated, the main UI functions are re-synced, chest gift
        // prompts are checked and building skins are updated, since these may depend on the new
        // level.
        MainUI.SyncFunc(0);

        GuidePrompt.PromptChestGifts();
        BuildingDataInfo.UpdateAllBuildingSkin();
    }

    private void SUB_G_LEARN_TALENT_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_LearnTalentFail enFail = Converter.Bytes2Struct<CMD_G_LearnTalentFail>(nm.byteData);
        // Talent failures use enFail as the key, including -1 for a data error.
        Toast.Show(ErrTxtLearnTalent[(int)enFail.enFail], null);
    }

    private void SUB_G_LEARN_TALENT_SUC(CMD_Net_Mes nm)
    {
        CMD_G_LearnTalentSuc suc = Converter.Bytes2Struct<CMD_G_LearnTalentSuc>(nm.byteData);
        // 神器数据
        CMD_G_TalentData talemtdata = new CMD_G_TalentData();
        // The learned talent is stored under its own ID with iStatus 0, replacing any record
        // already held for that ID.
        talemtdata.iID = suc.iTalentID;
        talemtdata.iStatus = 0;
        PlayerData.MyData[PlayerData.TALENT, (long)talemtdata.iID] = talemtdata;

        // 潜能点数
        CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
        // iPotential takes the server's remaining talent count.
        _new.iPotential = suc.iTalentNum;
        TownMain.SetMasterInfo(_new);
        MasterWnd.UpdateDisplay<MasterTalent>(talemtdata.iID);

        // The gain animation plays only if the open window is the talent window; the UpdateDisplay
        // call before it is the routine redraw.
        MasterTalent mmWnd = MasterWnd.Wnd as MasterTalent;
        if (mmWnd != null)
        {
            mmWnd.AnimationGainTalent(talemtdata.iID);
        }
    }

    //领主军阶升级失败
    private void SUB_G_RANK_UPGRADE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_LevelUpgradeFail enFail = Converter.Bytes2Struct<CMD_G_LevelUpgradeFail>(nm.byteData);
        // Rank failures reuse the level-upgrade failure struct but read texts from the rank table.
        Toast.Show(ErrTxtUpRank[(int)enFail.ucf], null);
    }

    //领主军阶升级成功
    private void SUB_G_RANK_UPGRADE_SUC(CMD_Net_Mes nm)
    {
        CMD_G_LevelUpgradeSuc suc = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);

        CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE); 
        // Rank and rank experience are overwritten in the same way as a level upgrade, then the
        // rank view, toast, sound and layout refresh follow.
        _new.iRank = suc.iLevel;
        _new.iRankXp = suc.iXp;
        TownMain.SetMasterInfo(_new);

        MasterWnd.UpdateDisplay<MasterRank>(_new.iRank);
        Toast.RankUpgrade(_new.iRank);
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_RANK_UP, AudioMain.STYLE.New);
        
        MainUI.UpdateLayout(null);
    }
	//军阶放薪
    private void SUB_G_RANK_SALARY_PUSH(CMD_Net_Mes nm)
    {
        // Salary arrives as new gold and food totals, so only those two fields change and nothing
        // else is shown here.
        CMD_G_RankSalary suc = Converter.Bytes2Struct<CMD_G_RankSalary>(nm.byteData);

        CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE); 
        _new.iGold = suc.iGold;
        _new.iFood = suc.iFood;
        TownMain.SetMasterInfo(_new);
	}

    private void SUB_G_RANK_REQ_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_RankSalaryFail fail = Converter.Bytes2Struct<CMD_G_RankSalaryFail>(nm.byteData);
        // Rank request failures map -1 and 1 to the same data-error text and 2 to the
        // already-claimed text.
        Toast.Show(ErrTxtRankSalary[(int) fail.enFail], null);
    }

    //学习技能失败
    private void SUB_G_LEARN_SKILL_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_LearnSkillFail enFail = Converter.Bytes2Struct<CMD_G_LearnSkillFail>(nm.byteData);
        Toast.Show(ErrTxtLearnSkill[(int)enFail.enFail], null);
    }

    //学习技能成功
    private void SUB_G_LEARN_SKILL_SUC(CMD_Net_Mes nm)
    {
        CMD_G_LearnSkillSuc suc = Converter.Bytes2Struct<CMD_G_LearnSkillSuc>(nm.byteData);
        // A learned skill is recorded only when the message names the local player; otherwise the
        // message is ignored without logging.
        if(suc.dwUserID == PlayerInfo.m_dwGameID)
        {
            // 技能信息
			CMD_G_SkillData skillData = new CMD_G_SkillData();
            // The stored record's iSkillSoul field is filled from suc.iSkillLevel and Used from
            // suc.iUsed, and the record replaces any earlier one for that skill ID.
            skillData.iID           = suc.iSkillID;
			skillData.iSkillSoul    = suc.iSkillLevel;
			skillData.Used          = suc.iUsed;
			PlayerData.MyData[PlayerData.SKILL, (long)skillData.iID] = skillData;
			
            // 技魂点数
            CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
            // iSkillSoul on the master record takes the remaining skill points reported by the
            // server.
            _new.iSkillSoul = suc.iSkillSoul;
            
			TownMain.SetMasterInfo(_new);

			MasterWnd.UpdateDisplay<MasterSkill> (skillData);

            // The new-skill dialog is loaded asynchronously under the message-box panel, and its
            // contents are filled in the callback once the GameObject exists, so nothing here may
            // touch the dialog before that.
            AssetBundleLoader.AddChild(GameObject.Find("PanelUI 2 MessageBox"), "DynamicPrefabs/UIDialog/DlgNewSkill", null, delegate(GameObject go)
            {
                Transform tr = go.transform;
                BaseWnd wnd = go.AddComponent<BaseWnd>();
                var slot = tr.Find("SkillSlot").GetComponent<SkillSlot>();                
				slot.AddObj(skillData);
				slot.Stat = SkillSlot.STAT.Idle;

                G_SkillMain skillMain = new G_SkillMain();
                // Name and description come from the skill script table by skill ID and are
                // trimmed before they are shown.
                ScriptInfo.GetSkillMain(skillData.iID, ref skillMain);
                tr.Find("lbName").GetComponent<UILabel>().text = Converter.RealTrim(skillMain.szName);
                tr.Find("lbDesc").GetComponent<UILabel>().text = Converter.RealTrim(skillMain.szDesc);

                // A click anywhere on the dialog sends OnClose to it, which is the only close path
                // set up here.
                UIEventListener.Get(go).onClick = delegate(GameObject g)
                {
                    g.SendMessage("OnClose");
                };
            });
        }
    }

    //重置技能失败
    private void SUB_G_RESET_SKILL_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_ResetSkillFail enFail = Converter.Bytes2Struct<CMD_G_ResetSkillFail>(nm.byteData);
        // Reset failures use the reset table, where -1 and 1 are the only codes.
        Toast.Show(ErrTxtResetSkill[(int)enFail.enFail], null);
    }

    //重置技能成功
    private void SUB_G_RESET_SKILL_SUC(CMD_Net_Mes nm)
    {
        CMD_G_ResetSkillSuc suc = Converter.Bytes2Struct<CMD_G_ResetSkillSuc>(nm.byteData);
        // 技能信息
        System.ValueType valSkill = PlayerData.MyData[PlayerData.SKILL, (long)suc.iSkillID];
        // The stored skill record is used when present; otherwise a default record is built, and
        // in both cases its iSkillSoul is zeroed before it is written back.
        CMD_G_SkillData skill   = valSkill != null ? (CMD_G_SkillData)valSkill : new CMD_G_SkillData();
        skill.iSkillSoul        = 0;
        PlayerData.MyData[PlayerData.SKILL, (long)skill.iID] = skill;

        // 技魂点数
        CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
        // The refunded skill-point total replaces the master's iSkillSoul.
        _new.iSkillSoul = suc.iSkillSoul;
        TownMain.SetMasterInfo(_new);

        MasterWnd.UpdateDisplay<MasterSkill>(skill);
    }

    //使用道具失败
    private void SUB_G_USE_ITEM_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_UseItemFail fail = Converter.Bytes2Struct<CMD_G_UseItemFail>(nm.byteData);
		// Item-use failures are shown through the shared error dictionary in GSTR rather than a
		// table in this class.
		Toast.Error (GSTR.dictErrorInfo, (int) fail.enFail);
    }

    private void SUB_G_USE_ITEM_SUC(CMD_Net_Mes nm)
    {
        CMD_G_UseItemSuc suc = Converter.Bytes2Struct<CMD_G_UseItemSuc>(nm.byteData);

        // The item record is rebuilt entirely from the message, so stale fields from an earlier
        // record in the same slot are not kept.
        CMD_G_ItemData item = new CMD_G_ItemData();
        item.key        = suc.key; 
        item.iIndex     = suc.iIndex;
        item.iID        = suc.iItemID;
        item.iCount     = suc.iCount;

        // The count is read before the store changes so delta can be computed afterwards; for
        // example 3 held and 2 after use gives delta -1.
        int oldCount = MasterItem.GetItemCount(item.iID);

        // An item ID of 0 or a count of 0 means the slot is now empty, so both the bag entry by
        // iIndex and the equipment entry by key are cleared.
        if (item.iID == 0 || item.iCount == 0)
        {
            PlayerData.MyData[PlayerData.ITEM, (long)item.iIndex] = null;
            PlayerData.MyData[PlayerData.EQUIP, (long)item.key] = null;
        }
        else
        {
            PlayerData.MyData[PlayerData.ITEM, (long)item.iIndex] = item;
        }
        // Shop and dragon-ball windows are not redrawn with the item record; every other open
        // MasterWnd is.
        if (MasterWnd.Wnd != null && !(MasterWnd.Wnd is ShopWnd) && !(MasterWnd.Wnd is WndDragonBall))
        {
            MasterWnd.Wnd.UpdateDisplay(item);
        }

        // delta is positive for gains and negative for use, and is what the chat tip reports.
        int delta = MasterItem.GetItemCount(item.iID) - oldCount;
        ChatMessage.UserTipsItemReceive(item.iID, delta);
		WndBase.UpdateDisplay<WndSacrificeSub>(item);

        G_ItemBase _item = new G_ItemBase();
        ScriptInfo.GetItemBase(item.iID, ref _item);
        // An equipment item that is still held triggers the new-equipment prompt; otherwise, when
        // exactly one item was used up and the slot is now empty, and that item is one of the gift
        // items, the growth pack prompt is removed.
        if (_item.iTID == ScriptInfo.ITEM_TYPE_EQUIPMENT && item.iCount > 0)
        {
            GuidePrompt.PromptNewEquip(item);
        }
        else if (delta == -1 && item.iCount == 0)
        {
            if (GuidePrompt.listGifts.Contains(item.iID))
            {
                GuidePrompt.RemovePrompt("成长礼包");
            }
        }
        MainUI.UpdateLayout(null);

        Debug.Log("Update Item:" + item.iIndex + ", " + item.iID + ", " + item.iCount + "(" + delta + ")");
    }

    private void SUB_G_USE_ITEM_BUFF(CMD_Net_Mes nm)
    {
        CMD_G_UserItemBuff psBuff = Converter.Bytes2Struct<CMD_G_UserItemBuff>(nm.byteData);
        CMD_G_BuffData buffData = new CMD_G_BuffData();
        buffData.iGroup = psBuff.iGroup;
        buffData.iID = psBuff.iID;
        // The server sends seconds remaining; adding the current total seconds turns it into an
        // absolute end time, so 600 seconds left at T is stored as T + 600.
        buffData.leftTime = psBuff.leftTime + GlobalMethod.CalcTotalSeconds(DateTime.Now);        
        
        // Buffs are keyed by group, so a new buff replaces any buff already held in the same
        // group.
        PlayerData.MyData[PlayerData.BUFF, (long)buffData.iGroup] = buffData;

        ToastSingle.Show("[00FF00]获得[-]" + Item.ColorName(psBuff.iID, int.MaxValue) + "效果", false);
        MainUI.UpdateLayout(null);

        // The boss-buff check takes an array, so the single new buff is wrapped in one.
        WndBossEffect.CheckBossBuff(new CMD_G_BuffData[] { buffData });
        MasterWnd.UpdateDisplay<BuffList>(buffData);
    }

    private void SUB_G_USE_ITEM_LOSE_BUFF(CMD_Net_Mes nm)
    {
        CMD_G_UserItemBuff psBuff = Converter.Bytes2Struct<CMD_G_UserItemBuff>(nm.byteData);

        // Removing a buff clears its whole group entry; the buff ID is only used for the message
        // text.
        PlayerData.MyData[PlayerData.BUFF, (long)psBuff.iGroup] = null;

        ToastSingle.Show("[FF0000]失去[-]" + Item.ColorName(psBuff.iID, int.MaxValue) + "效果", false);
        MainUI.UpdateLayout(null);
    }

    //交换道具位置失败
    private void SUB_G_MOVE_ITEM_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_UseItemFail fail = Converter.Bytes2Struct<CMD_G_UseItemFail>(nm.byteData);
        Toast.Error(GSTR.dictErrorInfo, (int)fail.enFail);

        // The move was refused, so the dragged item is put back in the bag UI after the error is
        // shown.
        MasterItem.PutItemBack();
    }

    //交换道具位置成功
    private void SUB_G_MOVE_ITEM_SUC(CMD_Net_Mes nm)
	{
        CMD_G_MoveItemSuc suc = Converter.Bytes2Struct<CMD_G_MoveItemSuc>(nm.byteData);
        // Both slots are read before either is written, because the swap needs the old contents of
        // each.
        CMD_G_ItemData src = PlayerData.MyData.GetData<CMD_G_ItemData>(PlayerData.ITEM, (long)suc.iIdxSrc);
        CMD_G_ItemData dst = PlayerData.MyData.GetData<CMD_G_ItemData>(PlayerData.ITEM, (long)suc.iIdxDst);

        // Each record takes the other's index, and a side whose item ID is 0 is stored as null so
        // that empty slots have no entry.
        dst.iIndex = suc.iIdxSrc;
        src.iIndex = suc.iIdxDst;
        PlayerData.MyData[PlayerData.ITEM, suc.iIdxSrc] = dst.iID == 0 ? null : (System.ValueType)dst;
        PlayerData.MyData[PlayerData.ITEM, suc.iIdxDst] = src.iID == 0 ? null : (System.ValueType)src;

        BagSlot srcSlot = MasterItem.SearchItemSlot(suc.iIdxSrc);
        BagSlot dstSlot = MasterItem.SearchItemSlot(suc.iIdxDst);
        // The data swap above is mirrored by swapping the two bag slot widgets found by index.
        MasterItem.SwapItem(srcSlot, dstSlot);

        GuidePrompt.RemovePrompt("新装备！");

        // The equip sound plays when a real item ends up at an index below
        // ScriptInfo.ITEM_SLOT_BAG on either side of the swap.
        if ((src.iID != 0 && src.iIndex < ScriptInfo.ITEM_SLOT_BAG) ||
            (dst.iID != 0 && dst.iIndex < ScriptInfo.ITEM_SLOT_BAG))
        {
            AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_EQUIP_SUC, AudioMain.STYLE.New);
        }
    }

    // 整理背包成功
    private void SUB_G_SORT_BAG_SUC(CMD_Net_Mes nm)
    {
        // The sorted bag arrives as a full array, and a new dictionary keyed by each item's iIndex
        // is built from it; a null array leaves an empty bag.
        CMD_G_ItemData[] items = Converter.Bytes2Structs<CMD_G_ItemData>(nm.byteData, 0);
        XMap<long, System.ValueType> dictNew = new XMap<long, System.ValueType>();
        if (items != null)
        {
            for (int i = 0; i < items.Length; ++i)
            {
                dictNew.Add(items[i].iIndex, items[i]);
            }
        }

        // The whole item category is replaced at once, so any slot missing from the message no
        // longer exists on the client.
        PlayerData.MyData[PlayerData.ITEM] = dictNew;
        MasterWnd.Wnd.gameObject.SendMessage("ShowAll");

        GuidePrompt.RemovePrompt("新装备！");
	}

    private void SUB_G_SELL_ITEM_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_SellItemFail enFail = Converter.Bytes2Struct<CMD_G_SellItemFail>(nm.byteData);
        Toast.Error(GSTR.dictErrorInfo, (int)enFail.enFail);
    }

    private void SUB_G_SELL_ITEM_SUC(CMD_Net_Mes nm)
    {
        CMD_G_SellItemSuc suc = Converter.Bytes2Struct<CMD_G_SellItemSuc>(nm.byteData);

        // 领主金币数量
        CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
        // Selling only changes gold, which the server sends as the new total.
        _new.iGold = suc.iGold;
        TownMain.SetMasterInfo(_new);
    }

    //强化装备失败
    private void SUB_G_SMITHING_EQUIP_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_SmithingEquipFail enFail = Converter.Bytes2Struct<CMD_G_SmithingEquipFail>(nm.byteData);
        // Smithing failures use the smithing table, where code 5 is the cooldown limit text.
        Toast.Show(ErrTxtSmithingEquip[(int)enFail.enFail], null);
    }

    //强化装备成功
    private void SUB_G_SMITHING_EQUIP_SUC(CMD_Net_Mes nm)
    {
        CMD_G_SmithingEquipSuc suc = Converter.Bytes2Struct<CMD_G_SmithingEquipSuc>(nm.byteData);

        // 装备等级信息
        System.ValueType valTmp = PlayerData.MyData[PlayerData.EQUIP, (long)suc.key];
        // If no equipment record exists for the key, a new one is built with 6 gem slots, 2 forge
        // entries, the key and the new level; an existing record only has its level changed.
        CMD_G_EquipData equip = new CMD_G_EquipData();
        if (valTmp != null)
        {
            equip = (CMD_G_EquipData)valTmp;
            equip.iLevel = suc.iLevel;
        }
        else
        {
            equip.Gem = new int[6];
            equip.Forge = new CMD_G_Forge[2];
            equip.key = suc.key;
            equip.iLevel = suc.iLevel;
        }
        PlayerData.MyData[PlayerData.EQUIP, (long)equip.key] = equip;
        MasterWnd.UpdateDisplay<MasterSmithing>(equip);
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STRENGTHEN_SUC, AudioMain.STYLE.New);
        // The smithing animation plays only while a MasterSmithing instance exists.
        if (MasterWnd.GetInstance<MasterSmithing>() != null)
        {
            MasterWnd.GetInstance<MasterSmithing>().PlayAnimation();
        }
    }

    //装备锻造失败
    private void SUB_G_FORGE_EQUIP_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_ForgeEquipFail enFail = Converter.Bytes2Struct<CMD_G_ForgeEquipFail>(nm.byteData);
        // Forge failures use the forge table, whose code 4 differs from the smithing and punch
        // tables.
        Toast.Show(ErrTxtForgeEquip[(int)enFail.enFail], null);
    }

    //装备锻造成功
    private void SUB_G_FORGE_EQUIP_SUC(CMD_Net_Mes nm)
    {
        CMD_G_ForgeEquipSuc suc = Converter.Bytes2Struct<CMD_G_ForgeEquipSuc>(nm.byteData);

        // confirmFlag selects what the forge result does: REPLACE commits it, TEMP_SUCCESS holds
        // it as pending, CANCLE drops it, and DELETE clears every pending result; any other value
        // changes nothing.
        switch (suc.confirmFlag)
        {
            // On REPLACE the pending result for this key is removed and the forged values from the
            // message are copied onto the equipment record.
            case ENUM_ForgeEquipConfirm.EFEC_REPLACE:
                {
                    // 新属性信息
                    PlayerData.MyData[PlayerData.ForgeTmp, (long)suc.key] = null;

                    // 装备属性信息
                    CMD_G_EquipData equip = PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, (long)suc.key); 
                    equip.key = suc.key;
                    equip.Forge = suc.Forge;
					// A gem array is created if the record had none, so later code that indexes
					// Gem finds 6 slots.
					if (equip.Gem == null) 
					{
						equip.Gem = new int[6];
					}
                    PlayerData.MyData[PlayerData.EQUIP, (long)equip.key] = equip;

                    MasterWnd.UpdateDisplay<MasterForge>(equip);
                    AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STRENGTHEN_SUC, AudioMain.STYLE.New);
                }
                break;
            case ENUM_ForgeEquipConfirm.EFEC_TEMP_SUCCESS:
                {
                    // 装备属性信息
                    G_ForgeData forgeNew = new G_ForgeData();
                    // On TEMP_SUCCESS the new values are held in ForgeTmp under the equipment key,
                    // and the equipment record itself is left as it was so the player can still
                    // choose to keep or drop them.
                    forgeNew.key    = suc.key;
                    forgeNew.Forge  = suc.Forge;
                    PlayerData.MyData[PlayerData.ForgeTmp, (long)suc.key] = forgeNew;

                    CMD_G_EquipData equip = PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, (long)suc.key);
                    // A key of 0 means no equipment record was stored, so a new one with the usual
                    // 6 gem and 2 forge slots is stored before the forge view is redrawn.
                    if (equip.key != 0)
                    {
                        MasterWnd.UpdateDisplay<MasterForge>(equip);
                    }
					else
					{
						equip.key 		= suc.key;
						equip.Gem 		= new int[6];
						equip.Forge 	= new CMD_G_Forge[2];
						PlayerData.MyData[PlayerData.EQUIP, (long)suc.key] = equip;
                        MasterWnd.UpdateDisplay<MasterForge>(equip);
                    }
                    Toast.Success(CMD_GAME.SUB_G_FORGE_EQUIP_SUC);
                }
                break;
            // On CANCLE only the pending result is dropped, and the view is redrawn with the
            // unchanged equipment record.
            case ENUM_ForgeEquipConfirm.EFEC_CANCLE:
                {    
                    // 新属性信息
                    PlayerData.MyData[PlayerData.ForgeTmp, (long)suc.key] = null;

                    // 装备属性信息
                    CMD_G_EquipData equip = PlayerData.MyData.GetData < CMD_G_EquipData>(PlayerData.EQUIP, (long)suc.key);
                    MasterWnd.UpdateDisplay<MasterForge>(equip);
                }
                break;
            // DELETE clears the whole ForgeTmp category, not just one key.
            case ENUM_ForgeEquipConfirm.EFEC_DELETE:
                {
                    // 清空属性线
                    PlayerData.MyData[PlayerData.ForgeTmp] = null;
                }
                break;
        }
    }

    //凿孔失败
    private void SUB_G_PUNCH_EQUIP_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_PunchEquipFail enFail = Converter.Bytes2Struct<CMD_G_PunchEquipFail>(nm.byteData);
        // Punch failures use the punch table, where code 4 means the slot limit is reached.
        Toast.Show(ErrTxtPunchEquip[(int)enFail.enFail], null);
    }

    //凿孔成功
    private void SUB_G_PUNCH_EQUIP_SUC(CMD_Net_Mes nm)
    {
        CMD_G_PunchEquipSuc suc = Converter.Bytes2Struct<CMD_G_PunchEquipSuc>(nm.byteData);

        // 装备宝石信息
        CMD_G_EquipData equip = PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, (long)suc.key);
        // An existing record gets the new socket count; a missing one, found by key 0, is built
        // with 6 gem slots, 2 forge entries and the socket count.
        if (equip.key != 0)
        {
            equip.nSlot = suc.nSlot;
        }
        else
        {
            equip.Gem = new int[6];
            equip.Forge = new CMD_G_Forge[2];
            equip.key = suc.key;
            equip.nSlot = suc.nSlot;
        }
        PlayerData.MyData[PlayerData.EQUIP, (long)equip.key] = equip;

        MasterWnd.UpdateDisplay<MasterEmbed>(equip);
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_PUNCH_SUC, AudioMain.STYLE.New);
    }

    //镶嵌失败
    private void SUB_G_EMBED_EQUIP_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_EmbedEquipFail enFail = Converter.Bytes2Struct<CMD_G_EmbedEquipFail>(nm.byteData);
        // Embed failures use the embed table, where codes 1 and 2 are the full bag and duplicate
        // gem texts.
        Toast.Show(ErrTxtEmbedEquip[(int)enFail.enFail], null);
    }

    //镶嵌成功
    private void SUB_G_EMBED_EQUIP_SUC(CMD_Net_Mes nm)
    {
        CMD_G_EmbedEquipSuc suc = Converter.Bytes2Struct<CMD_G_EmbedEquipSuc>(nm.byteData);
        // 装备宝石信息
        CMD_G_EquipData equip =  PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, (long)suc.key);
        // The gem ID goes into position iSlot of the Gem array, whether the record already existed
        // or was just built with 6 slots.
        if (equip.key != 0)
        {
            equip.Gem[suc.iSlot] = suc.iGemID;
        }
        else
        {
            equip.Gem = new int[6];
            equip.Forge = new CMD_G_Forge[2];
            equip.key = suc.key;
            equip.Gem[suc.iSlot] = suc.iGemID;
        }
        PlayerData.MyData[PlayerData.EQUIP, (long)equip.key] = equip;

        MasterWnd.UpdateDisplay<MasterEmbed>(equip);
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_PUNCH_SUC, AudioMain.STYLE.New);

        // The success toast is shown only for a non-zero gem ID, while the redraw and sound always
        // happen.
        if (suc.iGemID != 0)
        {
            Toast.Success(CMD_GAME.SUB_G_EMBED_EQUIP_SUC);
        }
    }

    //继承失败
    private void SUB_G_INHERIT_EQUIP_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_InheritEquipFail enFail = Converter.Bytes2Struct<CMD_G_InheritEquipFail>(nm.byteData);
        // Inherit failures use the inherit table, where code 2 means both sides are the same
        // equipment.
        Toast.Show(ErrTxtInheritEquip[(int)enFail.enFail], null);
    }

    //继承成功
    private void SUB_G_INHERIT_EQUIP_SUC(CMD_Net_Mes nm)
    {
        CMD_G_InheritEquipSuc suc = Converter.Bytes2Struct<CMD_G_InheritEquipSuc>(nm.byteData);

        // 装备等级信息
        CMD_G_EquipData equi = PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, (long)suc.keySrc);
        // The source equipment must already be stored; if it is missing the error is logged and
        // the method returns before the destination is touched.
        if (equi.key != 0)
        {
            equi.iLevel = suc.iLvSrc;
        }
        else
        {
            Debug.LogError("Data Error!");
            return;
        }
        PlayerData.MyData[PlayerData.EQUIP, (long)equi.key] = equi;

        // 装备等级信息
        equi = PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, (long)suc.keyDst);
        // The destination may be missing, in which case it is built with 6 gem slots, 2 forge
        // entries and the new level before it is stored.
        if (equi.key != 0)
        {
            equi.iLevel = suc.iLvDst;
        }
        else
        {
            equi.Gem = new int[6];
            equi.Forge = new CMD_G_Forge[2];
            equi.key = suc.keyDst;
            equi.iLevel = suc.iLvDst;
        }
        PlayerData.MyData[PlayerData.EQUIP, (long)equi.key] = equi;

        MasterWnd.UpdateDisplay<MasterInherit>(null);
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_PUNCH_SUC, AudioMain.STYLE.New);
        // The toast is chosen by the incoming sub-command ID rather than by a fixed constant.
        Toast.Success((CMD_GAME)nm.dwSubID);
    }

	private void SUB_G_INC_BAGSLOT_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_IncBagSlotFail suc = Converter.Bytes2Struct<CMD_G_IncBagSlotFail>(nm.byteData);
		
		// Bag-slot failures use a text table in GSTR and show it in an OK message box instead of a
		// toast.
		MessageBox.Show(MessageBox.MB.OK, GSTR.ErrTxtIncBagSlot[(int)suc.enFail]);
	}
	private void SUB_G_INC_BAGSLOT_SUC(CMD_Net_Mes nm)
	{
		CMD_G_IncBagSlotSuc suc = Converter.Bytes2Struct<CMD_G_IncBagSlotSuc>(nm.byteData);
        CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
        // The slot count and diamond total are both replaced with the server's values.
        _new.iBagSlot = suc.nSlot;
        _new.iDiamond = suc.iDiamond;
        TownMain.SetMasterInfo(_new);
		MasterWnd.UpdateDisplay<MasterItem>(null);
    }

    //军队信息
	private void SUB_G_ARMY_INFO(CMD_Net_Mes nm)
    {
        // Armies already stored are left as they are; only new army IDs are added, and each new
        // one triggers the new-army prompt and a chat tip.
        CMD_G_ArmyInfo[] armys = Converter.Bytes2Structs<CMD_G_ArmyInfo>(nm.byteData);
        if (armys != null)
        {
            CMD_G_ArmyInfo old = new CMD_G_ArmyInfo();
            CMD_G_MasterData _gMaster = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
            old.iArmyID                 = _gMaster.iOccupation;
            old.iArmyGrade              = _gMaster.iGrade;    
            
            foreach (CMD_G_ArmyInfo army in armys)
            {
                if (!PlayerData.MyData.hasData(PlayerData.ARMY, army.iArmyID))
                {
                    PlayerData.MyData[PlayerData.ARMY, (long)army.iArmyID] = army;
                    GuidePrompt.PromptNewArmy(army.iArmyID);
                    ChatMessage.UserTipsNewArmy();
                }
            }
        }
    }

    private void SUB_G_ARMY_RETURN_INFO(CMD_Net_Mes nm)
    {
        CMD_G_ArmyReturnInfo Armyerr = Converter.Bytes2Struct<CMD_G_ArmyReturnInfo>(nm.byteData);
        // iArmyInfo is used directly as the key into ErrTxtArmyUpgrade, whose codes run from 1 to
        // 6.
        Toast.Show(ErrTxtArmyUpgrade[Armyerr.iArmyInfo], null);
    }

    private void SUB_G_UPDATA_ARMY_INFO(CMD_Net_Mes nm)
    {
        CMD_G_UpdataArmyInfo Armyinfo = Converter.Bytes2Struct<CMD_G_UpdataArmyInfo>(nm.byteData);

        // The new army record takes only the ID and grade from the message.
        CMD_G_ArmyInfo newinfo = new CMD_G_ArmyInfo();
        newinfo.iArmyID = Armyinfo.Armyinfo.iArmyID;
        newinfo.iArmyGrade = Armyinfo.Armyinfo.iArmyGrade;

        // The old ID is cleared before the new one is stored, so when both IDs are the same the
        // new record is what remains.
        PlayerData.MyData[PlayerData.ARMY, (long)Armyinfo.iOldArmyID] = null;
        PlayerData.MyData[PlayerData.ARMY, (long)newinfo.iArmyID] = newinfo;

        CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
        _new.iFood = Armyinfo.iFood;
        _new.iGold = Armyinfo.iGold;
        TownMain.SetMasterInfo(_new);

        // The same ID before and after means a grade upgrade, which plays the training animation;
        // a different ID means the army advanced, which shows the advancement toast instead.
        if (Armyinfo.iOldArmyID == Armyinfo.Armyinfo.iArmyID)
        {
            MasterWnd.GetInstance<ArmyTrainWnd>().PlayAnimation();
        }
        else
        {
            Toast.Show("军队进阶成功！", null);
        }
        MasterWnd.UpdateDisplay<ArmyTrainWnd>(newinfo);
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_ARMYUP, AudioMain.STYLE.New);
    }

    private void SUB_G_ERROE_BATTLE_ARRAY(CMD_Net_Mes nm)
    {
        CMD_G_ErrorBattleArray BattleArray = Converter.Bytes2Struct<CMD_G_ErrorBattleArray>(nm.byteData);
        // Array failures use ErrTxtArray, keyed by iErrorBattleArray cast to int.
        Toast.Show(ErrTxtArray[(int)BattleArray.iErrorBattleArray], null);
    }

    private void SUB_G_BATTLE_ARRAY_INFO(CMD_Net_Mes nm)
    {
        // The battle array payload is decoded by MasterMessage.Parse under the MAIN_G_ENTER_ENV
        // main command, and the array view is redrawn after it.
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_BATTLE_ARRAY_INFO, nm);
        MasterWnd.UpdateDisplay<MasterArray>(null);
    }

    private void SUB_G_EQUIP_SKILL_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_EquipSkillFail enFail = Converter.Bytes2Struct<CMD_G_EquipSkillFail>(nm.byteData);
		// Equip-skill failures go to an OK message box; the table has no code 2.
		MessageBox.Show(MessageBox.MB.OK, ErrTxtEquipSkill[(int)enFail.enFail]);
    }

    private void SUB_G_EQUIP_SKILL_SUC(CMD_Net_Mes nm)
    {
        CMD_G_EquipSkillSuc suc = Converter.Bytes2Struct<CMD_G_EquipSkillSuc>(nm.byteData);
        XMap<int, object> dictChanged = new XMap<int, object>();
		// Positions are handed out from 1 in list order, so for iSkillID {12, 7, 0, 5} skill 12
		// gets Used 1 and skill 7 gets Used 2, and the loop stops at the first 0.
		int equipPos = 1;
		foreach (int key in suc.iSkillID)
        {
            if (key == 0)
            {
                break;
            }
			CMD_G_SkillData skill   = PlayerData.MyData.GetData<CMD_G_SkillData>(PlayerData.SKILL, key); 
			skill.Used              = (int)equipPos; equipPos++;
            PlayerData.MyData[PlayerData.SKILL, (long)key] = skill;
        }

		XMap<long, System.ValueType> dictTemp = PlayerData.MyData.GetDict(PlayerData.SKILL);
        // Any stored skill whose ID appears nowhere in suc.iSkillID, including entries after a 0,
        // and whose Used is non-zero is marked as unequipped with Used 0.
        foreach (CMD_G_SkillData item in dictTemp.Values)
        {
            bool bOld = false;
            foreach (int key in suc.iSkillID)
            {
                if (item.iID == key)
                {
                    bOld = true;
                    break;
                }
            }
            if (!bOld)
            {
				if (item.Used != 0)
				{
					CMD_G_SkillData skill = item;
					skill.Used = 0;
					// Changed skills are gathered into dictChanged and written after the loop, so
					// the skill dictionary is not changed while its Values are being enumerated.
					dictChanged.Add(skill.iID, skill);
				}
            }
        }
        foreach (CMD_G_SkillData item in dictChanged.Values)
        {
            PlayerData.MyData[PlayerData.SKILL, (long)item.iID] = item;
        }
        MasterWnd.UpdateDisplay<MasterSkill>(null);
        Toast.Show("技能配置成功", null);
    }

    private void SUB_G_CLEAR_CD_SUC(CMD_Net_Mes nm)
    {
        CMD_G_ClearCDSuc suc = Converter.Bytes2Struct<CMD_G_ClearCDSuc>(nm.byteData);
        // The cooldown is cleared only for the local player: the CD entry for iType is removed and
        // the diamond total is replaced.
        if (suc.dwUserID == PlayerInfo.m_dwGameID)
        {
            PlayerData.MyData[PlayerData.CD, suc.iType] = null;
            CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
            _new.iDiamond = suc.iDiamond;
            TownMain.SetMasterInfo(_new);
            MasterWnd.UpdateDisplay<MasterSmithing>(null);
        }
    }
    private void SUB_G_CLEAR_CD_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_ClearCDFail fail = Converter.Bytes2Struct<CMD_G_ClearCDFail>(nm.byteData);
        // Only the no-diamond failure shows a message; any other clear-cooldown failure code is
        // silent.
        if (fail.enFail == ENUM_ClearCDFail.ECC_NO_DIAMOND)
        {
            Toast.Show("钻石不足", null);
        }
    }

    // validate charge
    private void SUB_G_MASTER_CHARGE_TIMEOUT(CMD_Net_Mes nm)
    {
        CMD_G_ChargeFail fail = Converter.Bytes2Struct<CMD_G_ChargeFail>(nm.byteData);
        // Charge timeouts are shown only when addressed to the local player, using the charge
        // table.
        if (fail.dwUserID == PlayerInfo.m_dwGameID)
        {
            MessageBox.Show(MessageBox.MB.OK, ErrTxtCharge[(int)fail.enFail]);
        }
    }
    private void SUB_G_MASTER_CHARGE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_ChargeFailDesc fail = Converter.Bytes2Struct<CMD_G_ChargeFailDesc>(nm.byteData);
        // The failure description string from the server is shown as it is, with no user check.
        MessageBox.Show(MessageBox.MB.ERR, fail.cFailDesc);
    }
    private void SUB_G_MASTER_CHARGE_SUC(CMD_Net_Mes nm)
    {
        CMD_G_ChargeSuc suc = Converter.Bytes2Struct<CMD_G_ChargeSuc>(nm.byteData);
        if (suc.dwUserID == PlayerInfo.m_dwGameID)
        {
            // 钻石数量
            CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
            // The old diamond count is kept so the message can show the gain, for example 100
            // before and 160 after shows 60.
            int old = _new.iDiamond;
            _new.iDiamond = suc.iDiamond;
            TownMain.SetMasterInfo(_new);
            MasterWnd.UpdateDisplay<ChargeWnd>(null);
            MessageBox.Show(MessageBox.MB.OK, "充值成功!" + '\0' + "您获得了[00FF00]" + (_new.iDiamond - old) + "[-]钻石！");
        }
    }
    private void SUB_G_MASTER_CHARGE_ORDER(CMD_Net_Mes nm)
    {
        CMD_G_ChargeOrder ord = Converter.Bytes2Struct<CMD_G_ChargeOrder>(nm.byteData);
        // The order string is trimmed and handed, with the product ID iPID, to
        // ChargeWnd.CallPayEntry, but only for the local player.
        if (ord.dwUserID == PlayerInfo.m_dwGameID)
        {
            var order = Converter.RealTrim(ref ord.cOrder);
            Debug.Log("Order Confirm: " + order);
            ChargeWnd.CallPayEntry(ord.iPID, order);
        }
    }
    private void SUB_G_MASTER_CHARGE_ORDER_EX(CMD_Net_Mes nm)
    {
        // Unpack takes the order struct off the front of byteData through the ref argument, and
        // the bytes left after it are read as the extra string passed on to the payment call.
        CMD_G_ChargeOrder ord = Converter.Unpack<CMD_G_ChargeOrder>(ref nm.byteData);
        string dev = Converter.Bytes2String(nm.byteData);
        if (ord.dwUserID == PlayerInfo.m_dwGameID)
        {
            var order = Converter.RealTrim(ref ord.cOrder);
            Debug.Log("Order Confirm: " + order + ":" + dev);
            ChargeWnd.CallPayEntry(ord.iPID, order, dev);
        }
    }

    private void SUB_G_ENCHANT_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_EnchantFail fail = Converter.Bytes2Struct<CMD_G_EnchantFail>(nm.byteData);
        // The EEN_FAIL code shows no toast; every other enchant failure code is looked up in
        // ErrTxtEnchant.
        if (fail.enFail != ENUM_EnchantFail.EEN_FAIL)
        {
            Toast.Show(ErrTxtEnchant[(int)fail.enFail], null);
        }
    }

    private void SUB_G_ENCHANT_SUC(CMD_Net_Mes nm)
    {
        CMD_G_EnchantSuc suc = Converter.Bytes2Struct<CMD_G_EnchantSuc>(nm.byteData);

        // Enchant records are keyed by combining iBID and iIDX into one long.
        long key = GlobalMethod.CombineInt32(suc.iBID, suc.iIDX);
        CMD_G_EnchantData psData;
        // With no stored record, the identity is filled in and iGrade is set to -1, so any grade
        // from the server counts as a rise; for example a new slot with suc.iGrade 0 takes the
        // success path.
        if (!PlayerData.MyData.tryGetData<CMD_G_EnchantData>(PlayerData.ENCHANT, key, out psData))
        {
            psData.iBID = suc.iBID;
            psData.iIDX = suc.iIDX;
            psData.iGrade = -1;
        }

        // A higher grade resets the failure count and plays the success animation when the enchant
        // window is open; an equal or lower grade counts as a failed attempt and increments
        // iFailCount.
        if (suc.iGrade > psData.iGrade)
        {
            psData.iFailCount = 0;
            psData.iGrade = suc.iGrade;

            MasterEnchant wnd = MasterWnd.Wnd as MasterEnchant;
            if (wnd)
            {
                wnd.PlayAnimation();
                MasterEnchantSuc.Create(wnd.gameObject, psData);
            }

            // Index 1 at grade 0 is the first level of a slot, which is announced as a newly
            // active enchant slot named by iBID.
            if (psData.iIDX == 1 && psData.iGrade == 0)
            {
                ToastSingle.Show("新的附魔位激活！[00FF00]【" + GWord.dictEnchantType[psData.iBID] + "】[-]", false);
            }
        }
        else
        {
            psData.iFailCount++;
            Toast.EnchantFail();
        }
        PlayerData.MyData[PlayerData.ENCHANT, key] = psData;

        // Diamonds, gold and talent count are replaced whether the attempt succeeded or failed,
        // since the cost is charged in both cases.
        CMD_G_MasterData _new = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
        _new.iDiamond = suc.iDiamond;
        _new.iGold = suc.iGold;
        _new.iPotential = suc.iTalentNum;
        TownMain.SetMasterInfo(_new);

        MasterWnd.UpdateDisplay<MasterEnchant>(psData);

        Debug.Log(string.Format("Enchant: {0}.{1} Lv{2}; FAIL:{3}", psData.iBID, psData.iIDX, psData.iGrade, psData.iFailCount));
    }

    private void SUB_G_ENCHANT_REWARD_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_EnchantReward_Fail fail = Converter.Bytes2Struct<CMD_G_EnchantReward_Fail>(nm.byteData);
        // Reward failures use ErrEnchantReward keyed by enFail.
        Toast.Show(ErrEnchantReward[(int)fail.enFail], null);
    }

    private void SUB_G_ENCHANT_REWARD_SUC(CMD_Net_Mes nm)
    {
        CMD_G_EnchantReward_Suc suc = Converter.Bytes2Struct<CMD_G_EnchantReward_Suc>(nm.byteData);

        // The claimed reward index is recorded under its own index value, and the granted
        // resources are applied through TowerNetMsg.SetNomalReward.
        PlayerData.MyData[PlayerData.ENCHANTRWD, (long)suc.iIndex] = suc.iIndex;
        TowerNetMsg.SetNomalReward(suc.resReward);

        // Both the enchant window and the reward window are updated when open; either may be
        // closed without harm.
        MasterEnchant wnd = MasterWnd.Wnd as MasterEnchant;
        if (wnd)
        {
            wnd.PlayAnimationAchieve();
            wnd.InitBody();
        }
        MasterEnchantReward rewardWnd = MasterWnd2.InstanceEx as MasterEnchantReward;
        if (rewardWnd)
        {
            rewardWnd.UpdateDisplay(suc.iIndex);
        }
    }

    private void SUB_G_ENCHANT_REWARD_ATTR(CMD_Net_Mes nm)
    {
        CMD_G_EnchantReward_Attr msg = Converter.Bytes2Struct<CMD_G_EnchantReward_Attr>(nm.byteData);

        // Index 0 is ignored; a non-zero index is recorded as reached and plays the mystery
        // animation in the enchant window.
        if (msg.iIndex != 0)
        {
            PlayerData.MyData[PlayerData.ENCHANTRWD, (long)msg.iIndex] = msg.iIndex;
            MasterEnchant wnd = MasterWnd.Wnd as MasterEnchant;
            if (wnd)
            {
                wnd.PlayAnimationMystery();
            }
        }
    }

    private void SUB_G_MASTER_ANOTHER_INFO(CMD_Net_Mes nm)
    {
        PVPUserInfo userInfo = new PVPUserInfo();
        // A zero data size means the player was not found, so a toast is shown and nothing is
        // opened; with data present but an empty array, a default info struct is used.
        if (nm.dwDataSize == 0)
        {
            Toast.Show("玩家信息不存在", null);
            return;
        }
        if (nm.byteData.Length > 0) userInfo = Converter.Bytes2Struct<PVPUserInfo>(nm.byteData);

        // If the info window is already shown, it is reused and offset by -15 while the social
        // window exists; otherwise a new info window is created.
        if (WndMasterInfo.mIsMove)
        {
            int x = 0;
            if (SocialWnd.GetWndClass("WndSocial") != null)
            {
                x = -15;
            }
            WndMasterInfo.Show(x, userInfo);
        }
        else
        {
            WndMasterInfo.Create(userInfo);
        }
    }

    private void SUB_G_CHEST_ITEM(CMD_Net_Mes nm)
    {
        // The payload is the chest item ID followed by reward entries; each Unpack shortens the
        // buffer through the ref argument, which is what ends the loop.
        byte[] buffer = nm.byteData;
        int iID = Converter.Unpack<int>(ref buffer);
        List<LackRes> theL = new List<LackRes>();
        while (buffer.Length > 0)
        {
            theL.Add(Converter.Unpack<LackRes>(ref buffer));
        }
        // The chest animation flag is reset before the chest type is checked, so it is cleared for
        // every chest.
        MasterEventSender.AnimationChest = 0;
        LackRes[] psReward = theL.ToArray();
        switch (iID)
        {
            case InfoDefine.ITEM_MAGIC_BOX:
                OpeningMagicBox.Create(psReward);
                break;
            case InfoDefine.ITEM_RUNE_BAG:
                OpeningRuneBag.Create(psReward);
                break;
            // Unknown chest IDs open nothing and dequeue one toast, returning before the queue is
            // cleared; the known types open their window and then clear the queue.
            default:
                Toast.Dequeue();
                return;
        }
        Toast.ClearQueue();
    }

    private void SUB_G_CD_DATA(CMD_Net_Mes nm)
    {
        CMD_G_CooldownData psCD = Converter.Bytes2Struct<CMD_G_CooldownData>(nm.byteData);
        // leftTime arrives as seconds remaining and is stored as an absolute time by adding the
        // current seconds; the log subtracts it back, so 30 left is logged as 30.
        long curTime = GlobalMethod.CalcTotalSeconds(System.DateTime.Now);
        psCD.leftTime += curTime;

        // Cooldowns are keyed by type, so a new value for a type replaces the old one.
        PlayerData.MyData[PlayerData.CD, (long)psCD.iType] = psCD;

        Debug.Log(string.Format("CD:{0}, Time:{1}", psCD.iType, psCD.leftTime - curTime));

        if (MasterWnd.Wnd)
        {
            MasterWnd.Wnd.UpdateDisplay(psCD);
        }
    }

    private void SUB_G_USE_ITEM_BROADCAST(CMD_Net_Mes nm)
    {
        // The master ID and item ID are unpacked in that order from the front of the payload.
        uint dwMasterID = Converter.Unpack<uint>(ref nm.byteData);
        int iItemID = Converter.Unpack<int>(ref nm.byteData);

        Debug.Log(string.Format("Player {0} use {1}", dwMasterID, iItemID));

        float fVolume = 1.0f;
        // Items of quality UNCOMMON or lower play the firework at 0.8 volume; higher quality plays
        // at full volume.
        if (Item.GetBase(iItemID).iQuality <= (int)Item.Quality.UNCOMMON)
        {
            fVolume = 0.8f;
        }
        FxCivilUpgrade.AddFireWork(fVolume);

        // When the broadcast is about the local player's own use, the current window is also
        // closed.
        if (dwMasterID == PlayerData.MyData.UserID)
        {
            MasterWnd.CloseCurWnd();
        }
    }

}
