/*
 * Shows one clan boss at a time: its name, animated sprite, summon cost, recommended power and
 * reward grid, plus a summon button whose label and skin depend on the clan's help-summon record.
 * `InitDisplay` picks the starting boss index, and `UpdateBossInfo` then drives everything else:
 * it stores the index, calls `UpdateDisplay` for the button state, and redraws the panel. The Prev
 * and Next buttons step that index by one. `OnButtonSommon` reads the same summon record and
 * either opens a result or fight window, asks to help a running summon, or checks the rules and
 * sends a new summon request. Each boss atlas bundle that gets loaded is remembered in `liBoss`,
 * and those bundles are unloaded on exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClanRelicView : ClanWndBase
{
	/// <summary>
	/// Number of reward slots per row; slot positions are laid out 68 units apart in this many
	/// columns.
	/// </summary>
	private const int COLUMN = 5;
	public UIImageButton btnIntro;
	public UIImageButton btnSummon;
	public GameObject btnPrev;
	public GameObject btnNext;
	public UISprite spBoss;
	public UILabel lbStatus;
	public UILabel lbChallengeTime;
	public UILabel lbNeedClanGrade;
	public UILabel lbSummonCost;
	public UILabel lbBossName;
	public UILabel lbRequestPower;
	public GameObject goReward;
	public GameObject goStatus;

	UIDraggablePanel draggablePanel;
	/// <summary>
	/// Reward slot objects, kept across boss changes so they can be reused, with surplus ones
	/// hidden rather than destroyed.
	/// </summary>
	List<GameObject> listReward = new List<GameObject>();
	/// <summary>
	/// Index of the boss currently shown; it is used as the grade key for
	/// `FightTeamStructs.GetFightTeamUpgrade` and compared with the clan grade and the summoned
	/// boss index.
	/// </summary>
	int bossIndex = 1;
	/// <summary>
	/// Names of the boss bundles loaded while this view was open, with no duplicates, so they can
	/// be unloaded together on exit.
	/// </summary>
	List<string> liBoss = new List<string>();

	// Use this for initialization
	void Start ()
	{
		GlobalMethod.RegistObjectMessage(btnIntro.gameObject, gameObject, "OnButtonIntro", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(btnSummon.gameObject, gameObject, "OnButtonSommon", UIButtonMessage.Trigger.OnClick);

		GlobalMethod.RegistObjectMessage(btnPrev, gameObject, "OnButtonPrev", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(btnNext, gameObject, "OnButtonNext", UIButtonMessage.Trigger.OnClick);

		lbChallengeTime.text = string.Empty;
		lbNeedClanGrade.text = string.Empty;
		lbSummonCost.text = string.Empty;
		lbBossName.text = string.Empty;
		lbRequestPower.text = string.Empty;
		lbStatus.text = string.Empty;

		// `UpdateBossInfo` attaches this panel to each newly created reward slot so the slots
		// scroll with it, so it must be set before any reward slots are created.
		draggablePanel = pnClip.GetComponent<UIDraggablePanel>();
	}

	// Update is called once per frame
	void Update () {}

	public override void OnButtonExit (GameObject go)
	{
		// Bundles are unloaded only when a button object is passed; a null argument skips straight
		// to the base exit.
		if (go)
		{
			foreach (string strBundle in liBoss)
			{
				AssetBundleLoader.UnloadAssetBundle(strBundle, false);
			}
		}

		base.OnButtonExit(go);
	}

	void OnButtonIntro()
	{
		G_FightTeamUpgrade ftUpgrade = FightTeamStructs.GetFightTeamUpgrade(bossIndex);
		MessageBox.Show(MessageBox.MB.OK, Converter.Bytes2String(ftUpgrade.cBossDes));
	}

	void OnButtonSommon()
	{
		// The summon record's `iErrorID` and `iBossIndex` pick one of three branches below, each
		// of which also checks whether the summoned boss is the one on screen.
		CMD_G_FightTeamHelpSummonInfo helpSummonInfo = ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(11);
		uint userID = PlayerData.MyData.UserID;
		uint ftid = ClanData.MyData.ClanID;

		// boss挑战时间外
		if (helpSummonInfo.iErrorID == 38)
		{
			// 如果当前选择的Boss和召唤的Boss是同一只
			if (helpSummonInfo.iBossIndex == bossIndex)
			{
				MasterWnd.CreateNew("WndClanRelicReward");
			}
			else
			{
				G_FightTeamUpgrade ftUpgrade = FightTeamStructs.GetFightTeamUpgrade(helpSummonInfo.iBossIndex);
				G_MonsterBaseInfo boss = GetBossData(ref ftUpgrade);
				Toast.Show(string.Format("已经击败了BOSS[00FF00]{0}[-]，快去查看战果吧", Converter.Bytes2String(boss.cName)));
			}
		}
		// boss召唤时间内
		else if (helpSummonInfo.iErrorID == 25)
		{
			// 如果当前选择的Boss和召唤的Boss是同一只
			if (helpSummonInfo.iBossIndex == bossIndex)
			{
				// 如果已经在boss挑战
				if (ClanRelicFight.IsSummoning(userID))
				{
					MasterWnd.CreateNew("WndClanRelicFight");
				}
				else
				{
					// 如果自己没有参与boss挑战
					ClanEventSender.Sender.SendClanMessage(
						new CMD_G_FightTeamHelpSummon{
						dwFTID = ftid,
						dwUserID = userID
					},
						CMD_GAME.SUB_G_FIGHTTEAM_HELP_SUMMON
					);
				}
			}
			else
			{
				G_FightTeamUpgrade ftUpgrade = FightTeamStructs.GetFightTeamUpgrade(helpSummonInfo.iBossIndex);
				G_MonsterBaseInfo boss = GetBossData(ref ftUpgrade);
				Toast.Show(string.Format("正在召唤BOSS[00FF00]{0}[-]，快去协助挑战吧", Converter.Bytes2String(boss.cName)));
			}
		}
		// boss召唤时间外
		else
		{
			try
			{
				// Each failed precondition throws a `ToastException`, which the catch below
				// handles, so the first failing check stops the request: used summon count, then
				// leadership, then clan grade against the selected boss.
				CMD_G_FightTeamBase ftBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>();
				if (ftBase.iSummonCount > 0)
				{
					throw new ToastException("今天召唤次数已经用尽");
				}
				if (!ClanData.MyData.IsClanLeader(userID))
				{
					throw new ToastException("您不是战队队长，不能开启召唤法阵");
				}
				if (bossIndex > ftBase.iGrade)
				{
					throw new ToastException("战队等级不足，不能开启召唤法阵");
				}

				// The cost is taken from the upgrade row for the clan's current grade, and the
				// request is sent only when `CalcLackResource` returns true.
				G_FightTeamUpgrade curFtUpgrade = FightTeamStructs.GetFightTeamUpgrade(ftBase.iGrade);
				if (GlobalMethod.CalcLackResource(curFtUpgrade.iBossExpend, true))
				{
					ClanEventSender.Sender.SendClanMessage(
						new CMD_G_FightTeamSummonBoss{
							dwUserID = userID,
							dwFTID = ftid,
							iBossIndex = bossIndex
						},
						CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_BOSS
					);
				}	
			}
			catch (ToastException e)
			{
				e.Handle();
			}
		}
	}

	void OnButtonPrev()
	{
		UpdateBossInfo(bossIndex - 1);
	}

	void OnButtonNext()
	{
		UpdateBossInfo(bossIndex + 1);
	}

	/// <summary>
	/// `bossIndex` is set before `UpdateDisplay` runs, because `UpdateDisplay` compares against it.
	/// If the row for the new index has `iOpenBoss` 0, only the summon button is refreshed and the
	/// labels and rewards keep their old values.
	/// </summary>
	void UpdateBossInfo(int idx)
	{
		CMD_G_FightTeamHelpSummonInfo helpSummonInfo = ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(11);
		this.bossIndex = idx;
		this.UpdateDisplay(helpSummonInfo);
		
		G_FightTeamUpgrade ftUpgrade = FightTeamStructs.GetFightTeamUpgrade(bossIndex);
		// 能显示哪个boss，就显示哪个
		if (ftUpgrade.iOpenBoss != 0)
		{
			G_FightTeamUpgrade ftUpgradePrev = FightTeamStructs.GetFightTeamUpgrade(idx - 1);
			G_FightTeamUpgrade ftUpgradeNext = FightTeamStructs.GetFightTeamUpgrade(idx + 1);
			CMD_G_FightTeamBase ftBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(2);
			// An arrow is greyed and its collider turned off when the neighbouring grade's row
			// opens no boss, which stops paging past the ends of the boss list.
			if (ftUpgradePrev.iOpenBoss == 0)
			{
				btnPrev.GetComponentInChildren<UISprite>().spriteName = "bt_jiantou2";
				btnPrev.collider.enabled = false;
			}
			else
			{
				btnPrev.GetComponentInChildren<UISprite>().spriteName = "bt_iantou1";
				btnPrev.collider.enabled = true;
			}
			if (ftUpgradeNext.iOpenBoss == 0)
			{
				btnNext.GetComponentInChildren<UISprite>().spriteName = "bt_jiantou2";
				btnNext.collider.enabled = false;
			}
			else
			{
				btnNext.GetComponentInChildren<UISprite>().spriteName = "bt_iantou1";
				btnNext.collider.enabled = true;
			}

			// 载入boss图片

			G_MonsterBaseInfo boss = GetBossData(ref ftUpgrade);
			lbBossName.text = Converter.Bytes2String(boss.cName);

			goStatus.SetActive(false);
			if (helpSummonInfo.iBossIndex == bossIndex)
			{
				// boss挑战时间外
				if (helpSummonInfo.iErrorID == 38)
				{
					goStatus.SetActive(true);
				}
			}

			// The sprite loads its atlas asynchronously and plays a looping idle animation at 4
			// fps. The callback tints it black while `bossIndex` is above the clan grade, and
			// white otherwise.
			AssetBundleLoader.LoadAtlas(string.Format("DynamicPrefabs/BattleUnit/Monsters/{0}/mo{1}", boss.iType, boss.iType), spBoss, delegate(UIAtlas atlas, UISprite sp)
			{
				sp.MakePixelPerfect();
				sp.spriteName = "daiji_1";
				UISpriteAnimationEx spriteAnimation = sp.GetComponent<UISpriteAnimationEx>();
				if (null == spriteAnimation)
				{
					spriteAnimation = sp.gameObject.AddComponent<UISpriteAnimationEx>();
				}
				spriteAnimation.mFPS = 4;
				spriteAnimation.m_bIsLoop = true;
				spriteAnimation.namePrefix = "daiji_";
				sp.color = (bossIndex <= ftBase.iGrade ? Color.white : Color.black);
			});
			// The bundle name is built from the boss type plus `Texture`, and it is recorded only
			// once so `OnButtonExit` unloads each bundle a single time.
			string assetBundle = string.Format("mo{0}.{1}", boss.iType, typeof(Texture).Name);
			if (!liBoss.Contains(assetBundle))
			{
				liBoss.Add(string.Format("mo{0}.{1}", boss.iType, typeof(Texture).Name));
			}

			lbNeedClanGrade.text = "需要战队达到[00FF00]" + ftUpgrade.iTeamGrade + "[-]级";
			lbSummonCost.text = "召唤消耗：" + GlobalMethod.CalcCostString(ftUpgrade.iBossExpend);
			// Shows 1 minus the clan's summon count, for example 1 when `iSummonCount` is 0 and 0
			// when it is 1.
			lbChallengeTime.text = "今天可挑战次数：" + (1 - ftBase.iSummonCount);
			lbRequestPower.text = string.Format("推荐出战战斗力：[FFEEAC]{0}[-]", ftUpgrade.iRecommendFight);

			List<G_Resource> liRes = new List<G_Resource>();
			List<G_Resource> liItem = new List<G_Resource>();
			// Splits the boss reward into resources and items. Resources fill the first slots and
			// items continue from the same `slotNo`, so both share one grid.
			GlobalMethod.PickCostReward(ftUpgrade.iBossReward, liRes, liItem);
            
			int slotNo = 0;
			
			for (int i = 0; i < liRes.Count; i++)
			{
				// An existing slot object is reused by destroying its `Unit` component and adding
				// a fresh `ResSlot`. Slot 7, for example, sits at (68*2, 68*-1) = (136, -68),
				// because -7/5 truncates to -1.
				if (listReward.Count > slotNo)
				{
					listReward[slotNo].gameObject.SetActive(true);
					Component.Destroy(listReward[slotNo].GetComponent<Unit>());
					ResSlot slot = listReward[slotNo].AddComponent<ResSlot>();
					slot.AddObj(liRes[i].iID, liRes[i].iCount);
					slot.cachedTransform.localPosition = new Vector3(68 * (slotNo % COLUMN), 68 * (-slotNo / COLUMN), 0);
					++slotNo;
				}
				else
				{
					// No spare object is left, so a new slot is created. The list add, placement
					// and `slotNo` increment all happen inside the creation callback.
					ResSlot.Create<ResSlot>(pnClip.gameObject, "DynamicPrefabs/UIUnit/ItemSlot", delegate(MSlot s)
					{
						ResSlot slot = (ResSlot)s;
						slot.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = draggablePanel;
						slot.name = "Res" + i;
						listReward.Add(slot.gameObject);
						slot.AddObj(liRes[i].iID, liRes[i].iCount);
						slot.cachedTransform.localPosition = new Vector3(68 * (slotNo % COLUMN), 68 * (-slotNo / COLUMN), 0);
						++slotNo;
					});
				}
			}
			
			for (int i = 0; i < liItem.Count; i++)
			{
				if (listReward.Count > slotNo)
				{
					// Item slots are reused the same way, and their count label is then cleared.
					listReward[slotNo].gameObject.SetActive(true);
					Component.Destroy(listReward[slotNo].GetComponent<Unit>());
					ItemSlot slot = listReward[slotNo].AddComponent<ItemSlot>();
					slot.AddObj(new CMD_G_ItemData{iID = liItem[i].iID, iCount = liItem[i].iCount});
					slot.Obj.lbCnt.text = string.Empty;
					slot.cachedTransform.localPosition = new Vector3(68 * (slotNo % COLUMN), 68 * (-slotNo / COLUMN), 0);
					++slotNo;
				}
				else
				{
					ItemSlot.Create<ItemSlot>(pnClip.gameObject, "DynamicPrefabs/UIUnit/ItemSlot", delegate(MSlot s)
					{
						ItemSlot slot = (ItemSlot)s;
						slot.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = draggablePanel;
						slot.name = "Item" + i;
						listReward.Add(slot.gameObject);
						slot.AddObj(new CMD_G_ItemData{iID = liItem[i].iID, iCount = liItem[i].iCount});
						slot.Obj.lbCnt.text = string.Empty;
						slot.cachedTransform.localPosition = new Vector3(68 * (slotNo % COLUMN), 68 * (-slotNo / COLUMN), 0);
						++slotNo;
					});
				}
			}
			
			// Slots left over from a boss with more rewards are hidden, so they can be reused on a
			// later call.
			for (int i = slotNo; i < listReward.Count; i++)
			{
				listReward[i].SetActive(false);
			}

			// If a pressed `Unit` is recorded, it is toggled off after the grid is rebuilt.
			if (Unit.goPressed)
			{
				Unit.goPressed.Toggle(false);
			}
		}
	}

	/// <summary>
	/// Reads the clan base and summon records, waits one frame, then opens on the summoned boss. If
	/// `iBossIndex` is 0 it opens on the boss matching the clan grade.
	/// </summary>
	protected override IEnumerator InitDisplay()
	{
		CMD_G_FightTeamBase ftBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(2);
		CMD_G_FightTeamHelpSummonInfo helpSummonInfo = ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(11);

		yield return 1;

		if (helpSummonInfo.iBossIndex == 0)
		{
			UpdateBossInfo(ftBase.iGrade);
		}
		else
		{
			UpdateBossInfo(helpSummonInfo.iBossIndex);
		}
	}

	/// <summary>
	/// Only a help-summon record changes anything here. For each case it sets the summon button's
	/// text and skin, and in two of the cases it also sets the status line.
	/// </summary>
	public override void UpdateDisplay(object obj)
	{
		// CMD_G_FightTeamHelpSummonInfo
		if (obj is CMD_G_FightTeamHelpSummonInfo)
		{
			CMD_G_FightTeamHelpSummonInfo helpSummonInfo = (CMD_G_FightTeamHelpSummonInfo)obj;
			bool isClanLeader = ClanData.MyData.IsClanLeader(PlayerData.MyData.UserID);
			btnSummon.gameObject.SetActive(true);
			// boss挑战时间外
			if (helpSummonInfo.iErrorID == 38)
			{
				// bossindex刚好是当前界面的boss，就可以显示，否则就显示灰色
				if (helpSummonInfo.iBossIndex == bossIndex)
				{
					// 挑战已结束
					btnSummon.GetComponentInChildren<UILabel>().text = "查看战果";
					GlobalMethod.SetImageButtonSkin(btnSummon, "bt_huang", "bt_huang", "bt_cheng");
					lbStatus.text = "[FF0000]今日挑战已结束[-]";
				}
				else
				{
					btnSummon.GetComponentInChildren<UILabel>().text = "召唤魔神";
					GlobalMethod.SetImageButtonSkin(btnSummon, "bt_hui", "bt_hui", "bt_hui");
				}
			}
			// boss召唤时间内
			else if (helpSummonInfo.iErrorID == 25)
			{
				// bossindex刚好是当前界面的boss，就可以显示，否则就显示灰色
				if (helpSummonInfo.iBossIndex == bossIndex)
				{
					btnSummon.GetComponentInChildren<UILabel>().text = "协助召唤";
					GlobalMethod.SetImageButtonSkin(btnSummon, "bt_lan", "bt_lan", "bt_cheng");

					// 召唤时间内，显示正在召唤的boss名字
					G_FightTeamUpgrade ftUpgrade = FightTeamStructs.GetFightTeamUpgrade(bossIndex);
					G_MonsterBaseInfo boss = GetBossData(ref ftUpgrade);
					lbStatus.text = string.Format("[00FF00]正在进行[FFFF00]{0}[-]魔神挑战[-]", Converter.Bytes2String(boss.cName));
				}
				else
				{
					btnSummon.GetComponentInChildren<UILabel>().text = "召唤魔神";
					GlobalMethod.SetImageButtonSkin(btnSummon, "bt_hui", "bt_hui", "bt_hui");
				}
			}
			// boss召唤时间外
			else
			{
				btnSummon.GetComponentInChildren<UILabel>().text = "召唤魔神";
				
				// 如果已经开放的boss index > bossIndex，就可以显示，否则就显示灰色
				CMD_G_FightTeamBase ftBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>();
				// In the remaining case the button gets the active skin only for the clan leader
				// and only when the shown boss index does not exceed the clan grade; everyone else
				// sees the grey skin.
				if (isClanLeader && bossIndex <= ftBase.iGrade)
				{
					GlobalMethod.SetImageButtonSkin(btnSummon, "bt_lv", "bt_lv", "bt_cheng");
				}
				else
				{
					GlobalMethod.SetImageButtonSkin(btnSummon, "bt_hui", "bt_hui", "bt_hui");
				}
			}
		}
	}

	/// <summary>
	/// Looks up monster group `MonsterGrpID` and returns the base info of its first non-zero
	/// monster, checked in the order medium, before 1, before 2, after 1, after 2. If the group
	/// lookup returns 0, a default-constructed info is returned.
	/// </summary>
	static public G_MonsterBaseInfo GetBossData(int MonsterGrpID)
	{
		G_MonsterGroup pMonsterGroup = new G_MonsterGroup();
		G_MonsterBaseInfo bossInfo = new G_MonsterBaseInfo();

		if (ScriptInfo.GetMonsterGroup(1, MonsterGrpID, ref pMonsterGroup) != 0)
		{
			int monsterBaseID = 0;
			if (pMonsterGroup.iMediumMoster != 0)
			{
				monsterBaseID = pMonsterGroup.iMediumMoster;
			}
			else if (pMonsterGroup.iBeforeMoster1 != 0)
			{
				monsterBaseID = pMonsterGroup.iBeforeMoster1;
			}
			else if (pMonsterGroup.iBeforeMoster2 != 0)
			{
				monsterBaseID = pMonsterGroup.iBeforeMoster2;
			}
			else if (pMonsterGroup.iAfterMoster1 != 0)
			{
				monsterBaseID = pMonsterGroup.iAfterMoster1;
			}
			else if (pMonsterGroup.iAfterMoster2 != 0)
			{
				monsterBaseID = pMonsterGroup.iAfterMoster2;
			}
			
			ScriptInfo.GetMonsterBaseInfoData(monsterBaseID, ref bossInfo);
		}

		return bossInfo;
	}

	/// <summary>
	/// Resolves the boss opened by an upgrade row through that row's `iOpenBoss` group id.
	/// </summary>
	static public G_MonsterBaseInfo GetBossData(ref G_FightTeamUpgrade ftUpgrade)
	{
		return GetBossData(ftUpgrade.iOpenBoss);
	}

	/// <summary>
	/// Entry point for opening this view. Without a clan it only shows a toast. During a summon in
	/// which the player is already taking part, it opens the fight window. Otherwise it opens this
	/// view only if the clan's grade row opens a boss.
	/// </summary>
	static public void ClickRelic()
	{
		if (ClanData.MyData != null)
		{
			CMD_G_FightTeamHelpSummonInfo helpSummonInfo = ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(11);
			CMD_G_FightTeamBase ftBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(2);
			uint userID = PlayerData.MyData.UserID;

			if (helpSummonInfo.iErrorID == 25 && ClanRelicFight.IsSummoning(userID))
			{
				ClanRelicFight.Create();
			}
			else
			{
				// 根据战队的等级，计算应该开放的boss
				G_FightTeamUpgrade ftUpgrade = FightTeamStructs.GetFightTeamUpgrade(ftBase.iGrade);
				// 如果战队的等级所应该开的boss已经开放，就打开面板
				if (ftUpgrade.iOpenBoss != 0)
				{
					MasterWnd.CreateNew("WndClanRelicView");
				}
				else // 如果战队的等级所应该开的boss尚未开放，就提示要求等级
				{
					// 从当前等级开始+1，寻找第一个开放boss的战队等级
					int grade = ftBase.iGrade;
					// Scans upward from the clan grade until a row with a boss is found, then
					// shows that row's required team grade. The loop ends early if a grade lookup
					// returns 0.
					for(; ; )
					{
						G_FightTeamUpgrade tmpFtUpgrade = new G_FightTeamUpgrade();
						// 寻找失败，就是数组数据有问题了
						if (FightTeamStructs.G_GetFightTeamUpgrade(grade, ref tmpFtUpgrade) == 0)
						{
							Debug.LogError("Find FightTeam boss by FightTeam grade fail!!");
							break;
						}
						if (tmpFtUpgrade.iOpenBoss != 0)
						{
							Toast.Show(string.Format("需要战队等级达到{0}才可进入幻境", tmpFtUpgrade.iTeamGrade));
							break;
						}
						++grade;
					}
				}
			}
		}
		else
		{
			Toast.Show("需要加入一个战队才能进入造物主遗迹");
		}
	}
}
