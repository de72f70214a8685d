/*
 * Shows the player's current rank and next rank side by side: icon, name, salary and attribute
 * bonuses. It also shows the rank XP progress toward the next rank. Rank tables store iMaxExp as a
 * negative number, so the code negates it for display and adds it to the XP for the upgrade check.
 * InitDisplay fills the panels from the current rank, and UpdateDisplay redraws the progress bar
 * and button skins on every call. Awake pauses the guide arrow and InitDisplay resumes it after
 * the first draw.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MasterRank : MasterWnd
{
	private const int slotColumns = 6;

	public UIImageButton btnUpgrade;
	public UIImageButton btnSalary;
	
	public UILabel lbName;
	public UILabel lbSalaryGold;
	public UILabel lbSalaryFood;
	public UILabel lbRankAttr;
	public UISprite spIcon;
	
	public UILabel lbNameNext;
	public UILabel lbSalaryGoldNext;
	public UILabel lbSalaryFoodNext;
	public UILabel lbRankAttrNext;
	public UISprite spIconNext;
	
	public UISlider sliderRankXp;
	
	void Awake()
	{
		GuideArrow.Pause();
		
		GlobalMethod.RegistObjectMessage(btnUpgrade.gameObject, gameObject, "OnButtonUpgrade", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnSalary.gameObject, gameObject, "OnButtonRankSalary", UIButtonMessage.Trigger.OnClick, true);
	}
	
	void Start()
	{
		CheckMasterFunc();
		
		lbName.text = string.Empty;
		lbSalaryFood.text = string.Empty;
		lbSalaryGold.text = string.Empty;
		lbRankAttr.text = string.Empty;

		lbNameNext.text = string.Empty;
		lbSalaryFoodNext.text = string.Empty;
		lbSalaryGoldNext.text = string.Empty;
		lbRankAttrNext.text = string.Empty;

		btnSalary.gameObject.SetActive(false);
	}

	void Update()
	{
	}

	protected override IEnumerator InitDisplay()
	{
		yield return 1;

		UpdateDisplay(TownMain.MasterInfo.iRank);
		GuideArrow.Continue();
	}

	void OnButtonUpgrade()
	{
		int value = 0;
		// CheckRankUpgradable returns a negative value when XP is short. Its negation is the
		// amount the lack panel reports as missing.
		if ((value = CheckRankUpgradable()) < 0)
		{
			var lackRes = new LackRes[1];
			lackRes[0].iType = (int)GuideLack.ELackType.ELT_RES;
			lackRes[0].iID = 11;
			lackRes[0].iCount = -value;
			MessageBox.ShowLackPanel(ref lackRes);
			return;
		}

		// Only the upgrade request is sent here. The panels refresh when UpdateDisplay is called
		// again with a rank.
		MasterMessage.Send("SendUpgradeRank");

		GuidePrompt.RefreshPrompt("新称号", null);
	}

	void OnButtonRankSalary()
	{
		CMD_G_DailyQuestData data = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(PlayerData.DAILY, (int)G_DailyQuest.RankSalary);
		// An iFinish of 0 counts as not yet claimed. Otherwise the salary can be claimed while
		// iCurrent is below iFinish.
		if (data.iFinish == 0 || data.iCurrent < data.iFinish)
		{
			MasterMessage.Send("SendReqRankSalary");
		} else {
			Toast.Show("已经领取");
		}
	}
	
	string strRankStat(int statID, float statValue)
	{
		string n = string.Empty;
		// Returns an empty string for an attribute id that has no name in dictAttrType.
		if (GWord.dictAttrType.TryGetValue(statID, out n))
		{
			string v = EquipmentTip.AttrFormat(statID, statValue, false);
			return "[692A00]领主和士兵" + n + "：[0E7300]+" + v + "[-]";
		}
		return string.Empty;
	}
	
	void InitRankStatus(int rankLevel, UISprite spIcon, UILabel lbName, UILabel lbStatus, UILabel lbGold, UILabel lbFood)
	{
		G_RankStatus goal = new G_RankStatus();
		
		// Integer division rounds up to one icon per five ranks. Ranks 1–5 give "jx_1", and rank 7
		// gives (7+4)/5 = 2, so "jx_2".
		spIcon.spriteName = "jx_"+((rankLevel+4)/5);
		// Cleared first so that stats from the previously shown rank do not accumulate.
		lbStatus.text = string.Empty;

		if (ScriptInfo.GetRankStatus(rankLevel, ref goal))
		{
			lbName.text = "LV."+rankLevel+"\n" + Converter.RealTrim(ref goal.strName);
			int salary = ScriptMethod.G_GetRankingGold(goal.iSalaryGold, TownMain.MasterInfo.iGrade);
			lbGold.text = salary.ToString();
			lbFood.text = ScriptMethod.G_GetRankingFood((int)goal.fFoodCoefficient, TownMain.MasterInfo.iGrade).ToString();
			
			// Integer stats are listed when positive. Float stats are listed when above 1e-6, so
			// values that are zero apart from float noise are skipped.
			if (goal.iStrength > 0)
				lbStatus.text += "\n" + strRankStat(ScriptInfo.ATTR_STRENGTH, goal.iStrength);
			if (goal.iAgility > 0)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_AGILITY, goal.iAgility);
			if (goal.iIntellect > 0)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_INTELLECT, goal.iIntellect);
			if (goal.iSpirit > 0)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_SPIRIT, goal.iSpirit);
			if (goal.iHealth > 0)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_HEALTH, goal.iHealth);
			if (goal.fHealthPercent > 1e-6)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_HPPERCENT, goal.fHealthPercent);
			if (goal.iMana > 0)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_MANA, goal.iMana);
			if (goal.iAttack > 0)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_ATTACK, goal.iAttack);
			if (goal.iDefence > 0)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_DEFENCE, goal.iDefence);
			if (goal.fHitRate > 1e-6)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_HITRATE, goal.fHitRate);
			if (goal.fDodgeRate > 1e-6)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_DODGERATE, goal.fDodgeRate);
			if (goal.fCritRate > 1e-6)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_CRITRATE, goal.fCritRate);
			if (goal.fResilient > 1e-6)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_RESILIENT, goal.fResilient);
			if (goal.fDmgIncPercent > 1e-6)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_DMGINCPERCENT, goal.fDmgIncPercent);
			if (goal.fDmgDecPercent > 1e-6)
				lbStatus.text +=  "\n" + strRankStat(ScriptInfo.ATTR_DMGDECPERCENT, goal.fDmgDecPercent);

			// Every line is added with a leading newline, so only the first one needs trimming.
			lbStatus.text = lbStatus.text.TrimStart(new char[]{'\n'});
		}
		else
		{
			// A rank with no table row, such as the one past the highest rank, hides the upgrade
			// button's container.
			btnUpgrade.transform.parent.gameObject.SetActive(false);
		}
	}

	override public void UpdateDisplay(System.Object obj)
	{
		CMD_G_MasterData data = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
		G_RankStatus goal = new G_RankStatus();
		// Progress toward the next rank. For example, 250 XP against an iMaxExp of -500 gives a
		// slider value of 0.5 and the label "250/500".
		if (ScriptInfo.GetRankStatus(data.iRank + 1, ref goal))
		{
			sliderRankXp.sliderValue = (float)data.iRankXp / (float)(-goal.iMaxExp);
			sliderRankXp.GetComponentInChildren<UILabel>().text = data.iRankXp + "/" + (-goal.iMaxExp);
		}
		else
		{
			// With no next rank the bar is shown full. That also gives the upgrade button its
			// active skin below.
			sliderRankXp.sliderValue = 1f;
			sliderRankXp.GetComponentInChildren<UILabel>().text = data.iRankXp + "/0";
		}
		
		if (obj is int)
		{
			int rankLevel = (int)obj;
			
			// Only an int argument redraws the two rank panels. Other arguments update just the
			// bar and the button skins.
			if (rankLevel > 0 )
			{
				InitRankStatus(rankLevel, spIcon, lbName, lbRankAttr, lbSalaryGold, lbSalaryFood);

				InitRankStatus(rankLevel+1, spIconNext, lbNameNext, lbRankAttrNext, lbSalaryGoldNext, lbSalaryFoodNext);
			}
			// The salary button appears only above rank 1. Start hides it until this point.
			btnSalary.gameObject.SetActive(rankLevel > 1);
		}
		
		CMD_G_DailyQuestData dqd = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(PlayerData.DAILY, (int)G_DailyQuest.RankSalary);
		if (dqd.iFinish == 0 || dqd.iCurrent < dqd.iFinish)
		{
			GlobalMethod.SetImageButtonSkin(btnSalary, "bt_lv", "bt_lv", "bt_cheng");
		} else
		{
			GlobalMethod.SetImageButtonSkin(btnSalary, "bt_hui", "bt_hui", "bt_hui");
		}
		
		if (sliderRankXp.sliderValue >= 1f)
		{
			GlobalMethod.SetImageButtonSkin(btnUpgrade, "bt_lan", "bt_lan", "bt_cheng");
		} else
		{
			GlobalMethod.SetImageButtonSkin(btnUpgrade, "bt_hui", "bt_hui", "bt_hui");
		}
	}

	public override void ShowItemTip(System.Object obj)
	{
	}
	
	/// <summary>
	/// Adds the negative iMaxExp to the current XP. For example, 300 XP against -500 returns -200,
	/// a shortfall of 200. Zero or more means the upgrade is affordable.
	/// </summary>
	static public int CheckRankUpgradable()
	{
		G_RankStatus goal = new G_RankStatus();
		ScriptInfo.GetRankStatus(TownMain.MasterInfo.iRank+1, ref goal);
		return TownMain.MasterInfo.iRankXp + goal.iMaxExp;
	}
}
