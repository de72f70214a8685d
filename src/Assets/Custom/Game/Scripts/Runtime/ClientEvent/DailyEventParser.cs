/*
 * Handles daily-event replies under CMD_GAME.MAIN_G_DAILY_EVENT: sign-in and activity reward
 * results, daily quest progress and activity level-ups. Failure replies map a server code to a
 * toast text. Success replies update the stored sign-in, activity or quest records in
 * PlayerData.MyData and push resource values to the town display. They then refresh the master
 * window views and the activity buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyEventParser : EventParser
{
    public override CMD_GAME MainMessage
    {
        get{ return CMD_GAME.MAIN_G_DAILY_EVENT; }
    }
    public override List<CMD_GAME> listSubMessages
    {
        get {
            List<CMD_GAME> hashSub = new List<CMD_GAME>();
            hashSub.Add(CMD_GAME.SUB_G_SIGN_REWARD_FAIL);
            hashSub.Add(CMD_GAME.SUB_G_SIGN_REWARD_SUC);
            hashSub.Add(CMD_GAME.SUB_G_DAILY_REWARD_FAIL);
            hashSub.Add(CMD_GAME.SUB_G_DAILY_REWARD_SUC);
            hashSub.Add(CMD_GAME.SUB_G_DAILY_QUEST_INFO);
            hashSub.Add(CMD_GAME.SUB_G_DAILY_QUEST_FINISH);
            hashSub.Add(CMD_GAME.SUB_G_ACTIVE_UPGRADE_SUC);

            return hashSub;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Failure codes -1 to 3 for the sign-in reward mean, in order: data error, bag full, already
    /// claimed, and expired so it cannot be claimed.
    /// </summary>
    static XMap<int, string> dictErrTxtSignReward = new XMap<int, string>
    { { -1, "数据错误" },
        { 1, "背包已满！" },
        { 2, "已经领取过了" },
        { 3, "过期无法领取" } };

    private void SUB_G_SIGN_REWARD_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_SignRewardFail sr = Converter.Bytes2Struct<CMD_G_SignRewardFail>(nm.byteData);
        Toast.Show(dictErrTxtSignReward[(int)sr.enFail]);
    }

    private void SUB_G_SIGN_REWARD_SUC(CMD_Net_Mes nm)
    {
        CMD_G_SignRewardSuc sr = Converter.Bytes2Struct<CMD_G_SignRewardSuc>(nm.byteData);

        CMD_G_DailyLogin dl = PlayerData.MyData.GetData<CMD_G_DailyLogin>(PlayerData.SIGNIN);
        dl.bReward = 1;
        PlayerData.MyData[PlayerData.SIGNIN] = dl;

        CMD_G_MasterData md = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
        // The server sends resulting values, so fields are overwritten rather than increased.
        // sr.iPrestige fills iRankXp and sr.iTalent fills iPotential.
        md.iFood = sr.iFood;
        md.iGold = sr.iGold;
        md.iRankXp = sr.iPrestige;
        md.iStamina = sr.iStamina;
        md.iPotential = sr.iTalent;
        md.iDiamond = sr.iDiamond;
        TownMain.SetMasterInfo(md);

        MasterWnd.UpdateDisplay<MasterDaily>(sr.nSigned);
        ActivityButtonList.UpdateDisplay();
    }

    /// <summary>
    /// Same codes as the sign-in table except 3, which here means the activity level is too low.
    /// </summary>
    static XMap<int, string> dictErrTxtActiveReward = new XMap<int, string>
    { { -1, "数据错误" },
        { 1, "背包已满！" },
        { 2, "已经领取过了" },
        { 3, "活跃度等级不够" } };

    private void SUB_G_DAILY_REWARD_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_ActiveRewardFail sr = Converter.Bytes2Struct<CMD_G_ActiveRewardFail>(nm.byteData);
        Toast.Show(dictErrTxtActiveReward[(int)sr.enFail]);
    }

    private void SUB_G_DAILY_REWARD_SUC(CMD_Net_Mes nm)
    {
        CMD_G_ActiveRewardSuc sr = Converter.Bytes2Struct<CMD_G_ActiveRewardSuc>(nm.byteData);
        // A reply for another game ID is only logged.
        if (sr.dwUserID == PlayerInfo.m_dwGameID)
        {
            CMD_G_ActiveData ad = PlayerData.MyData.GetData<CMD_G_ActiveData>(PlayerData.ACTIVE);
            // iLevel is 1-based: level 1 marks bReward[0], so the server must send at least 1.
            ad.bReward[sr.iLevel - 1] = 1;
            PlayerData.MyData[PlayerData.ACTIVE] = ad;

            CMD_G_MasterData md = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
            md.iFood = sr.iFood;
            md.iGold = sr.iGold;
            md.iRankXp = sr.iPrestige; //Addition
            md.iStamina = sr.iStamina; //Addition
            md.iPotential = sr.iTalent; //Addition
            TownMain.SetMasterInfo(md);

            MasterWnd.UpdateDisplay<MasterActive>(sr.iLevel);
            ActivityButtonList.UpdateDisplay();
        }
        else
        {
            Debug.LogError("Wrong User ID!");
        }
    }

    private void SUB_G_DAILY_QUEST_INFO(CMD_Net_Mes nm)
    {
        CMD_G_DailyQuest dq = Converter.Bytes2Struct<CMD_G_DailyQuest>(nm.byteData);
        // Quest 1 reporting progress 1 is treated as the first update of a fresh set. The quest
        // dictionary and the activity data are reset before this record is stored.
        if (dq.iQuestID == 1 && dq.iCurrent == 1)
        {
            PlayerData.MyData[PlayerData.DAILY] = new XMap<long, ValueType>(); 
            PlayerData.MyData[PlayerData.ACTIVE] = new CMD_G_ActiveData(5); 
            MasterWnd.UpdateDisplay<MasterActive>(null);
        }

        CMD_G_DailyQuestData md_dq = new CMD_G_DailyQuestData();
        md_dq.iQuestID = dq.iQuestID;
        md_dq.iCurrent = dq.iCurrent;
        md_dq.iFinish = dq.iFinish;

        // Quest records are keyed by quest ID, so a later update for the same quest replaces the
        // earlier one.
        PlayerData.MyData[PlayerData.DAILY, md_dq.iQuestID] = md_dq;

        MasterWnd.UpdateDisplay<MasterActive>(md_dq);

        if (dq.iQuestID == 99)
            MasterWnd.UpdateDisplay<MasterRank>(null);
    }

    private void SUB_G_DAILY_QUEST_FINISH(CMD_Net_Mes nm)
    {
        CMD_G_DailyQuestFinish qf = Converter.Bytes2Struct<CMD_G_DailyQuestFinish>(nm.byteData);
        CMD_G_ActiveData ad = PlayerData.MyData.GetData<CMD_G_ActiveData>(PlayerData.ACTIVE);
        
        ad.iActive = qf.iActive;
        PlayerData.MyData[PlayerData.ACTIVE] = ad;

        // Whichever master window is open gets the new activity data. With no window open, only
        // the buttons and layout are refreshed.
        if (MasterWnd.Wnd)
        {
            MasterWnd.Wnd.UpdateDisplay(ad);
        }

        ActivityButtonList.UpdateDisplay();

        MainUI.UpdateLayout();
    }

    private void SUB_G_ACTIVE_UPGRADE_SUC(CMD_Net_Mes nm)
    {
        CMD_G_LevelUpgradeSuc sr = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);
        CMD_G_ActiveData ad = PlayerData.MyData.GetData<CMD_G_ActiveData>(PlayerData.ACTIVE);
        ad.iLevel = sr.iLevel;
        ad.iActive = sr.iXp;
        PlayerData.MyData[PlayerData.ACTIVE] = ad;

        MasterWnd.UpdateDisplay<MasterActive>(sr.iLevel);

        // The level-up toast appears only when MainUI.GetFunc reports the Active function. The
        // stored level and points change either way.
        if (MainUI.GetFunc(MainUI.FUNC.Active))
            Toast.DailyUpgrade(sr.iLevel);

        ActivityButtonList.UpdateDisplay();
    }
}
