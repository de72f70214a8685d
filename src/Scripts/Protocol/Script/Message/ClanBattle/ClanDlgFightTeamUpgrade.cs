/*
 * Shows a preview of the fight team's next upgrade: what it unlocks, which boss must be beaten and
 * what it costs, and lets the leader request it. Start reads the team's base record once into
 * ftBase. It then previews one grade above the current grade. Prev and next move currGrade, and
 * InitDisplay redraws everything from the upgrade table row for that grade. Cost rows are kept in
 * liNeed and reused on each redraw. CheckFightTeamBoss is a separate static boss check.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClanDlgFightTeamUpgrade : BaseDlg
{
	const int COLUMN = 1;
	public GameObject goNeed;
	public UIButton btnClose;
	public UIImageButton btnUpgrade;
	public UIImageButton btnPrev;
	public UIImageButton btnNext;
	public UIPanel pnClip;
	public UILabel lbUnlock;
	public UILabel lbBoss;
	public UILabel lbFTName;
	public UILabel lbFTLevel;
	
	int currGrade;
	CMD_G_FightTeamBase ftBase;
	/// <summary>
	/// Index 0 is the boss row; each later index holds one cost row cloned from the boss row.
	/// </summary>
	List<Transform> liNeed = new List<Transform>();
	
	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnClose.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnUpgrade.gameObject, gameObject, "OnButtonUpGrade", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnPrev.gameObject, gameObject, "OnButtonPrev", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnNext.gameObject, gameObject, "OnButtonNext", UIButtonMessage.Trigger.OnClick, true);
		
		liNeed.Add(lbBoss.cachedTransform.parent);
		
    	ftBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>();
		
		lbFTName.text = GlobalMethod.GetFirstChar(ftBase.cFightTeamName);
		lbFTLevel.text = "LV " + ftBase.iGrade;
		lbUnlock.text = string.Empty;
		
		currGrade = (int)ftBase.iGrade;
		// currGrade starts at the current grade, so this step previews the upgrade target. If the
		// table has no higher grade, InitDisplay steps back.
		OnButtonNext();
	}
	
	void Update()
	{
		
	}
	
	void OnButtonUpGrade()
	{
		try
		{
			if (!ClanData.MyData.IsClanLeader(PlayerData.MyData.UserID))
			{
				throw new ToastException("您不是战队队长");
			}
			
			// A request can only go to the grade directly above the current one, so browsing to
			// any other grade blocks the send.
			if (ftBase.iGrade + 1 != currGrade)
			{
				throw new ToastException(string.Format("战队等级不能从{0}提升到{1}", ftBase.iGrade, currGrade));
			}
			
			G_FightTeamUpgrade ftUpgrade = new G_FightTeamUpgrade();
			// A zero return means the table has no row for that grade, which is treated as the
			// level cap.
			if (FightTeamStructs.G_GetFightTeamUpgrade(currGrade, ref ftUpgrade) == 0 )
			{
				throw new ToastException("战队已达到等级上限");
			}
			
			// The request is sent and the dialog closed only when this check returns true.
			if (GlobalMethod.CalcLackResource(ftUpgrade.iItemGroupID, true))
			{
				CMD_G_FightTeam_UpGrade emsg = new CMD_G_FightTeam_UpGrade();
				emsg.dwUserID	=	PlayerData.MyData.UserID;
				emsg.dwFTID		=	ClanData.MyData.ClanID;
				ClanEventSender.Sender.SendClanUpGrade(emsg);
				OnClose();
			}
		}
		catch (ToastException e) { e.Handle(); }
	}
	
	void OnButtonPrev()
	{
		--currGrade;
		InitDisplay();
	}
	
	void OnButtonNext()
	{
		++currGrade;
		InitDisplay();
	}
	
	void InitDisplay()
	{
		G_FightTeamUpgrade nextFTUpgrade = new G_FightTeamUpgrade();
		// Past the last table row, currGrade drops back by one. This undoes exactly one press of
		// next.
		if (FightTeamStructs.G_GetFightTeamUpgrade(currGrade, ref nextFTUpgrade) == 0 )
		{
			--currGrade;
		}
		
		// Next is greyed and its collider switched off when the following grade has no table row;
		// prev gets the same at grade 1.
		if (FightTeamStructs.G_GetFightTeamUpgrade(currGrade+1, ref nextFTUpgrade) == 0 )
		{
			GlobalMethod.SetImageButtonSkin(btnNext, "bt_hui", "bt_hui", "bt_hui");
			GlobalMethod.SetColliderEnable(btnNext.gameObject, false, false);
		}
		else
		{
			GlobalMethod.SetImageButtonSkin(btnNext, "bt_huang", "bt_huang", "bt_cheng");
			GlobalMethod.SetImageButtonEnable(btnNext, true);
		}
		
		if (currGrade == 1)
		{
			GlobalMethod.SetImageButtonSkin(btnPrev, "bt_hui", "bt_hui", "bt_hui");
			GlobalMethod.SetColliderEnable(btnPrev.gameObject, false, false);
		}
		else
		{
			GlobalMethod.SetImageButtonSkin(btnPrev, "bt_huang", "bt_huang", "bt_cheng");
			GlobalMethod.SetImageButtonEnable(btnPrev, true);
		}
		
		G_FightTeamUpgrade ftUpgrade = FightTeamStructs.GetFightTeamUpgrade(currGrade);
		
		// The upgrade button is visible only while the previewed grade equals the current grade
		// plus one. Its skin is grey when the resource check fails and green otherwise.
		btnUpgrade.gameObject.SetActive((ftBase.iGrade + 1 == ftUpgrade.iTeamGrade));
		if (!GlobalMethod.CalcLackResource(ftUpgrade.iItemGroupID, false))
		{
			GlobalMethod.SetImageButtonSkin(btnUpgrade, "bt_hui", "bt_hui", "bt_hui");
		}
		else
		{
			GlobalMethod.SetImageButtonSkin(btnUpgrade, "bt_lv", "bt_lv", "bt_cheng");
		}
		
		G_FightTeamUpgrade ftLast = FightTeamStructs.GetFightTeamUpgrade(ftUpgrade.iTeamGrade-1);
		// Grades above the current one are labelled as unlockable, the rest as already unlocked.
		// The description list is zero-based, hence the grade minus one below.
		if (ftBase.iGrade < currGrade)
		{
			lbUnlock.text = string.Format("[FFFF00]升至{0}级可解锁：\n[-]", ftUpgrade.iTeamGrade);
		}
		else
		{
			lbUnlock.text = string.Format("[FFFF00]等级{0}已解锁：\n[-]", ftUpgrade.iTeamGrade);
		}
		
		lbUnlock.text += GSTR.listFightTeamSciDes[ftUpgrade.iTeamGrade - 1];
		
		pnClip.GetComponent<UIDraggablePanel>().ResetPosition();
		
		G_MonsterBaseInfo boss = ClanRelicView.GetBossData(ftUpgrade.iKillBoss);
		// A boss iID of 0 means the grade has no boss requirement, so the boss row is hidden.
		// Otherwise the boss counts as beaten once iBossMaxIndex reaches ftLast.iTeamGrade.
		if ( boss.iID != 0 )
		{
			lbBoss.cachedTransform.parent.gameObject.SetActive(true);
			lbBoss.text = string.Format("{0}\n{1}", Converter.Bytes2String(boss.cName),
				(ftBase.iBossMaxIndex < ftLast.iTeamGrade) ? "[FF0000]未击败[-]" : "[00FF00]已击败[-]");
		}
		else
		{
			lbBoss.cachedTransform.parent.gameObject.SetActive(false);
		}
		
		List<G_Resource> listCost = new List<G_Resource>();
		List<G_Resource> listReward = new List<G_Resource>();
		GlobalMethod.PickCostReward(ftUpgrade.iItemGroupID, listCost, listReward);
		for (int i = 0; i < listCost.Count; i++)
		{
			G_Resource res = listCost[i];
			
			// 从fightTeamBase取资源和道具的数量
			UnityEngine.Transform t;
			// The index is offset by one because liNeed[0] is the boss row. Missing rows are
			// cloned from the boss row under goNeed and kept.
			if (i+1 < liNeed.Count)
				t = liNeed[i+1];
			else
			{
				t = NGUITools.AddChild(goNeed, lbBoss.cachedTransform.parent.gameObject).transform;
				liNeed.Add(t);
			}
			int have = 0;
			// Only IDs 44 and 45 have stock in the team base record; other cost types show 0
			// owned.
			if (res.iID == 44)
				have = (int)ftBase.iResource;
			else if (res.iID == 45)
				have = (int)ftBase.iItemCount;
			
			t.gameObject.SetActive(true);
			UISprite sIcon = t.Find("Icon").GetComponent<UISprite>();
			AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", sIcon, 
				(UIAtlas atlas, UISprite s)=>{
				s.spriteName = CRes.dictIconName[(int)res.iID];
			});
			// Costs are negative, so the label shows the negated amount. It turns green when have
			// + iCount >= 0: 500 owned against -300 is green, 200 owned is red.
			t.GetComponentInChildren<UILabel>().text = string.Format("{0}{1}\n{2}现有{3}[-]", 
				GWord.dictResType[(int)res.iID],
				GlobalMethod.FormatValue(-res.iCount),
				((have + res.iCount >= 0) ? "[00FF00]" : "[FF0000]"),
				GlobalMethod.FormatValue(have));
		}
		
		// Visible rows are centred on x = 0, 100 units apart, and startIdx skips a hidden boss
		// row. A boss plus two costs gives (1-3)*100/2 = -100, then 0 and 100.
		int startIdx = lbBoss.cachedTransform.parent.gameObject.activeSelf ? 0 : 1;
		for (int i = startIdx; i < listCost.Count+1; i++)
		{
			Transform t = liNeed[i];
			t.localPosition = new Vector3((1 - (listCost.Count + 1 - startIdx)) * 100 / 2 + (i-startIdx) * 100, 0, 0);
		}
		for (int i = listCost.Count+1; i < liNeed.Count; ++i)
		{
			liNeed[i].gameObject.SetActive(false);
		}
		// This runs last, so a non-leader always gets a grey upgrade button.
		if (!ClanData.MyData.IsClanLeader(PlayerData.MyData.UserID))
		{
			GlobalMethod.SetImageButtonSkin(btnUpgrade, "bt_hui", "bt_hui", "bt_hui");
		}
	}
	
	/// <summary>
	/// Returns false only when the next grade exists, needs a boss and iBossMaxIndex is below the
	/// current grade. With bToast it names the boss.
	/// </summary>
	public static bool CheckFightTeamBoss(bool bToast = false)
	{
		CMD_G_FightTeamBase ftBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(2);
		int ftGrade = ftBase.iGrade+1;
		G_FightTeamUpgrade nextFTUpgrade = new G_FightTeamUpgrade();
		if (FightTeamStructs.G_GetFightTeamUpgrade(ftGrade, ref nextFTUpgrade) != 0)
		{
			if (nextFTUpgrade.iKillBoss != 0 && ftBase.iBossMaxIndex < ftBase.iGrade)
			{
				G_MonsterBaseInfo boss = ClanRelicView.GetBossData(nextFTUpgrade.iKillBoss);
				
				if (bToast)
				{
					Toast.Show(string.Format("需要击杀BOSS[00FF00]{0}[-]", Converter.Bytes2String(boss.cName)), null);
				}
				return false;
			}
		}
		return true;
	}
	
	///////////////////////////////////////////////////
	//						静态方法
	///////////////////////////////////////////////////
	
	public static void Create(GameObject parent)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/FightTeamUpgrade", null);
	}
}
