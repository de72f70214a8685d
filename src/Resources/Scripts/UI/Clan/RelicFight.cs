/*
 * Shows the clan relic summon window: six member places around the boss, the boss's animated
 * sprite and name, a grid of reward slots, and a combined power figure. Awake reads the boss index
 * from the summon info stored under key 11. InitDisplay builds the boss, reward and member slots
 * from that index and then calls UpdateDisplay, which refills the places and recomputes the tip
 * and power whenever new summon info arrives. The invite and fight actions send clan messages, and
 * each shows a toast instead if the local player is not the clan leader. A static timestamp,
 * shared by every instance, limits invites to one per ten seconds, and Update redraws the invite
 * button from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;

public class ClanRelicFight : ClanWndBase
{
	/// <summary>
	/// Local positions of the member places, one slot per entry; the number of entries sets how
	/// many summon members can be shown.
	/// </summary>
	private readonly List<Vector3> listV3 = new List<Vector3>()
	{
		new Vector3(0, 165, 0),
		new Vector3(105, 120, 0),
		new Vector3(105, 0, 0),
		new Vector3(0, -45, 0),
		new Vector3(-105, 0, 0),
		new Vector3(-105, 120, 0),
	};

	/// <summary>
	/// Reward slots per grid row, with each cell 68 units apart.
	/// </summary>
	private const int COLUMN = 4;
	public const float InviteInterval = 10f;
	private List<ClanRelicSlot> listSlot = new List<ClanRelicSlot>();
	public GameObject goMember;
	public UIImageButton btnHide;
	public UIImageButton btnInvite;
	public UIImageButton btnFight;
	
	public UIImageButton btnDetail;
	private List<GameObject> listReward = new List<GameObject>();

	private int bossIndex;

	public Number numPower;
	public UISprite spBoss;
	public UILabel lbTip;
	public UILabel lbBossName;
	public UILabel lbRequestPower;

	private UIDraggablePanel draggablePanel;
	private List<string> liBoss = new List<string>();

	/// <summary>
	/// Fewest filled member places that OnButtonFight accepts before it sends the fight request.
	/// </summary>
	private const int MIN_INVOLED = 3;

	private void Awake()
	{
		// Reads the boss index in Awake so that InitDisplay and OnButtonDetail find it already
		// set.
		CMD_G_FightTeamHelpSummonInfo data = ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(11);
		bossIndex = data.iBossIndex;
	}

	private void Start()
	{
		GlobalMethod.RegistObjectMessage(btnInvite.gameObject, gameObject, "OnButtonInvite", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnFight.gameObject, gameObject, "OnButtonFight", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnDetail.gameObject, gameObject, "OnButtonDetail", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnHide.gameObject, gameObject, "OnButtonHide", UIButtonMessage.Trigger.OnClick, true);

		lbTip.text = string.Empty;
		lbBossName.text = string.Empty;
		lbRequestPower.text = string.Empty;
		
		// Drag target that InitDisplay hands to newly created reward slots so they scroll with the
		// clip panel.
		draggablePanel = pnClip.GetComponent<UIDraggablePanel>();
	}

	/// <summary>
	/// Time of the last invite, or -InviteInterval when no cooldown is running; OnButtonInvite only
	/// sends while it holds exactly that value.
	/// </summary>
	public static float InviteLasted = -InviteInterval;

	void Update()
	{
		// The first test holds only for a positive timestamp. Once ten seconds have passed (sent
		// at 20, now past 30), the button is restored and the sentinel is put back.
		if (InviteLasted > -InviteLasted && InviteLasted + InviteInterval < Time.time)
		{
			GlobalMethod.SetImageButtonSkin(btnInvite, "bt_lan", "bt_lan", "bt_cheng");
			btnInvite.GetComponentInChildren<UILabel>().text = "队员邀请";
			InviteLasted = -InviteInterval;
		}
		else if (InviteLasted > 0)
		{
			// While the cooldown runs, the button stays grey and counts down the remaining
			// seconds; at time 23 after sending at 20 it shows 7.
			GlobalMethod.SetImageButtonSkin(btnInvite, "bt_hui", "bt_hui", "bt_hui");
			btnInvite.GetComponentInChildren<UILabel>().text = "邀请(" + (InviteLasted + InviteInterval - Time.time).ToString("0") + ")";
		}
	}

	private void OnButtonHide()
	{
		OnClose();
	}

	private void OnButtonInvite()
	{
		try
		{
			// Any value other than the sentinel means an invite is still cooling down, so a second
			// click is refused before the leader check.
			if (InviteLasted != -InviteInterval)
			{
				throw new ToastException("请稍后再进行此操作");
			}
			var msg = new CMD_G_FightTeamInvit()
			{
				dwFTID = ClanData.MyData.ClanID,
				dwUserID = PlayerData.MyData.UserID,
			};

			if (!ClanData.MyData.IsClanLeader(msg.dwUserID))
			{
				throw new ToastException("您不是战队队长");
			}

			ClanEventSender.Sender.SendClanMessage(msg, CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_INVIT);
			// The cooldown starts only after the message is sent, so a refused click does not
			// start it.
			InviteLasted = Time.time;
		}
		catch (ToastException toast)
		{
			toast.Handle(); 
		}
	}

	private void OnButtonFight()
	{
		try
		{
			var msg = new CMD_G_FightTeamFighting()
			{
				dwFTID = ClanData.MyData.ClanID,
				dwUserID = PlayerData.MyData.UserID,
			};
			
			if (!ClanData.MyData.IsClanLeader(msg.dwUserID))
			{
				throw new ToastException("您不是战队队长");
			}
			// Counts member places that currently hold a member; the places are filled by
			// UpdateDisplay.
			int cnt = 0;
			foreach (ClanRelicSlot slot in listSlot)
			{
				if (slot.Obj)
					++cnt;
			}
			if (cnt < MIN_INVOLED)
			{
				throw new ToastException(string.Format("参与人数少于{0}人，无法进行挑战！", MIN_INVOLED));
			}
			ClanEventSender.Sender.SendClanMessage(msg, CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_FIGHTING);
			// Records this window's name on MasterWnd once the fight request has gone out.
			MasterWnd.lastWindow = gameObject.name;
		}
		catch (ToastException toast)
		{
			toast.Handle();
		}
	}

	private void OnButtonDetail()
	{
		G_FightTeamUpgrade fightTeamUpgrade = FightTeamStructs.GetFightTeamUpgrade(bossIndex);
		MessageBox.Show(MessageBox.MB.OK, Converter.Bytes2String(fightTeamUpgrade.cBossDes));
	}

	/// <summary>
	/// Runs when the exit confirmation is answered with yes. It sends the leave message and only
	/// then closes through the base exit.
	/// </summary>
	private void OnLeaveSummon(GameObject go)
	{
		var msg = new CMD_G_FightTeamHelpSummonLeave()
		{
			dwFTID = ClanData.MyData.ClanID,
			dwUserID = PlayerData.MyData.UserID,
		};
		ClanEventSender.Sender.SendClanMessage(msg, CMD_GAME.SUB_G_FIGHTTEAM_HELP_SUMMON_LEAVE);

		base.OnButtonExit(go);
	}

	public override void OnButtonExit(GameObject go)
	{
		// A non-null object comes from the exit button and needs confirmation; a null object
		// closes straight away.
		if (go)
		{//离开
			if (ClanData.MyData.IsClanLeader(PlayerData.MyData.UserID))
			{//队长离开等同于Boss活动结束
				MessageBox.Show(MessageBox.MB.YN, "提示\0关闭界面会关闭召唤法阵，是否确定？", base.gameObject, "OnLeaveSummon", go);
			}
			else
			{
				MessageBox.Show(MessageBox.MB.YN, "提示\0关闭界面会离开召唤法阵，是否确定？", base.gameObject, "OnLeaveSummon", go);
			}
		}
		else
		{//关闭
			base.OnButtonExit(go);
		}

		// Unloads the boss texture bundles recorded by InitDisplay.
		foreach (string str in liBoss)
		{
			AssetBundleLoader.UnloadAssetBundle(str);
		}
	}

	protected override IEnumerator InitDisplay()
	{
		List<G_Resource> listCostReward = new List<G_Resource>();
		List<G_Resource> listItemReward = new List<G_Resource>();
		G_FightTeamUpgrade fightTeamUpgrade = FightTeamStructs.GetFightTeamUpgrade(bossIndex);
		// Boss stats are looked up from the upgrade entry for the stored boss index.
		G_MonsterBaseInfo boss = ClanRelicView.GetBossData(ref fightTeamUpgrade);
		yield return 1;

		if (!ClanData.MyData.IsClanLeader(PlayerData.MyData.UserID))
		{
			GlobalMethod.SetImageButtonSkin(btnInvite, "bt_hui", "bt_hui", "bt_hui");
			GlobalMethod.SetImageButtonSkin(btnFight, "bt_hui", "bt_hui", "bt_hui");
		}

		lbBossName.text = Converter.Bytes2String(boss.cName);

		// Loads the boss atlas by monster type. Once it arrives, the callback sets the first idle
		// frame and loops the idle frames at 4 fps.
		AssetBundleLoader.LoadAtlas(string.Format("DynamicPrefabs/BattleUnit/Monsters/{0}/mo{0}", boss.iType)
			, spBoss, delegate(UIAtlas atlas, UISprite sp)
		{
			sp.MakePixelPerfect();
			sp.spriteName = "daiji_1";
			UISpriteAnimationEx ani = sp.GetComponent<UISpriteAnimationEx>();
			if (!ani)
			{
				ani = sp.gameObject.AddComponent<UISpriteAnimationEx>();
			}
			ani.mFPS = 4;
			ani.m_bIsLoop = true;
			ani.namePrefix = "daiji_";
		});

		string asset_key = string.Format("mo{0}.{1}", boss.iType, typeof(Texture).Name);
		// Checked so that the same bundle key is never listed twice, even if InitDisplay runs
		// again.
		if (!liBoss.Contains(asset_key))
		{
			liBoss.Add(string.Format("mo{0}.{1}", boss.iType, typeof(Texture).Name));
		}

		// Splits the boss reward into resource costs and items. Both kinds share one grid and one
		// running cell counter, cnt.
		GlobalMethod.PickCostReward(fightTeamUpgrade.iBossReward, listCostReward, listItemReward);
		int cnt = 0;
		for (int i = 0; i < listCostReward.Count; ++i)
		{
			// Reuses an existing reward object when one is left. Its old slot component is swapped
			// for a fresh ResSlot; otherwise a new slot is created from the prefab.
			if (listReward.Count > cnt)
			{
				listReward[cnt].gameObject.SetActive(true);
				Destroy(listReward[cnt].GetComponent<Unit>());
				ResSlot slot = listReward[cnt].AddComponent<ResSlot>();
				slot.AddObj(listCostReward[i].iID, listCostReward[i].iCount);
				// The cell comes from cnt. For cnt 5, x = 68*(5%4) = 68 and y = (-5/4)*68 = -68,
				// so it is the second cell of the second row.
				slot.cachedTransform.localPosition = new Vector3(68 * (cnt % COLUMN), (-cnt / COLUMN) * 68, 0);
				++cnt;
			}
			else
			{
				Slot<CRes, G_Resource>.Create<ResSlot>(pnClip.gameObject, "DynamicPrefabs/UIUnit/ItemSlot", delegate(MSlot s)
					{
						s.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = draggablePanel;
						listReward.Add(s.gameObject);
						ResSlot resSlot = s as ResSlot;
						resSlot.AddObj(listCostReward[i].iID, listCostReward[i].iCount);
						resSlot.cachedTransform.localPosition = new Vector3(68 * (cnt % COLUMN), (-cnt / COLUMN) * 68, 0);
						++cnt;
					}
				);
			}
		}

		for (int i = 0; i < listItemReward.Count; ++i)
		{
			if (listReward.Count > cnt)
			{
				listReward[cnt].gameObject.SetActive(true);
				Destroy(listReward[cnt].GetComponent<Unit>());
				ItemSlot slot = listReward[cnt].AddComponent<ItemSlot>();
				slot.AddObj(new CMD_G_ItemData()
				{
					iID = listItemReward[i].iID,
					iCount = listItemReward[i].iCount,
				});
				// Clears the item count label that AddObj filled in.
				slot.Obj.lbCnt.text = string.Empty;
				slot.cachedTransform.localPosition = new Vector3(68 * (cnt % COLUMN), (-cnt / COLUMN) * 68, 0);
				++cnt;
			}
			else
			{
				Slot<Item, CMD_G_ItemData>.Create<ItemSlot>(pnClip.gameObject, "DynamicPrefabs/UIUnit/ItemSlot", delegate(MSlot s)
					{
						s.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = draggablePanel;
						listReward.Add(s.gameObject);
						ItemSlot itemSlot = s as ItemSlot;
						itemSlot.AddObj(new CMD_G_ItemData()
						{
							iID = listItemReward[i].iID,
							iCount = listItemReward[i].iCount,
						});
						itemSlot.Obj.lbCnt.text = string.Empty;
						itemSlot.cachedTransform.localPosition = new Vector3(68 * (cnt % COLUMN), (-cnt / COLUMN) * 68, 0);
						++cnt;
					}
				);
			}
		}
		// Hides leftover reward objects from an earlier, longer reward list.
		for (int i = cnt; i < listReward.Count; ++i)
		{
			listReward[i].SetActive(false);
		}

		foreach (Vector3 v3 in listV3)
		{
			// Creates one member slot per position. UpdateDisplay fills the slots by index in
			// listSlot.
			ClanRelicSlot.Create(goMember, 0, delegate(MSlot s)
			{
				s.cachedTransform.localPosition = v3;
				listSlot.Add(s as ClanRelicSlot);
			});
		}

		UpdateDisplay(ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(11));

		yield break;
	}

	public override void UpdateDisplay(object obj)
	{
		if (obj is CMD_G_FightTeamHelpSummonInfo)
		{
			int power = 0;
			int cnt = 0;
			CMD_G_FightTeamBase fightTeamBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>();

			CMD_G_FightTeamHelpSummonInfo summonInfo = (CMD_G_FightTeamHelpSummonInfo)obj;
			// Place i shows summon entry i. A zero ID empties the place, and entries beyond the
			// slot count are only logged.
			for (int i = 0; i < summonInfo.dwHelpSummonID.Length; ++i)
			{
				if (listSlot.Count > i)
				{
					if (summonInfo.dwHelpSummonID[i] != 0)
					{
						CLI_ClanMember member = new CLI_ClanMember()
						{
							ClanID = ClanData.MyData.ClanID,
							UserID = summonInfo.dwHelpSummonID[i],
						};
						listSlot[i].AddObj(member);

						// Only members listed in the team's elite list add their fighting power.
						// With elites of 1000 and 1500 among four helpers, power is 2500 before
						// the summon bonus.
						foreach (uint userID in fightTeamBase.dwElite)
						{
							if (userID == member.UserID)
							{
								CMD_G_FightTeamMember fightTeamMember = ClanData.MyData.GetData<CMD_G_FightTeamMember>(6, (long)member.UserID);
								power += fightTeamMember.iFightingPower;
								break;
							}
						}
						++cnt;
					}
					else
					{
						listSlot[i].RemoveObj();
					}
				}
				else
				{
					Debug.LogError("Too Many member in Relic!!");
				}
			}
			G_SummonAttr summonAttr = new G_SummonAttr();
			// The summon bonus depends only on the number of helpers, cnt, which also appears in
			// the tip.
			FightTeamStructs.G_GetSummonAttr(cnt, ref summonAttr);

			lbTip.text = string.Format("参加人数：[FFEEAC]{0}[-]\n{1}\n[FF0000]最低召唤人数：{2}[-]"
				, cnt, GlobalMethod.CalcAttrReward(summonAttr.iAttrID), MIN_INVOLED);

			// The bonus attributes are applied to a reset attribute map and turned into fighting
			// power. That power is added to the elite total.
			XMap<int, float> monsterAttr = MasterData.ResetFightingPower();
			MasterData.CalcAttrRewardBattleStatus(monsterAttr, summonAttr.iAttrID);

			power += MasterData.CalcFightingPower(monsterAttr);
			numPower.SetValue(power.ToString());
		}
	}

	public static void Create()
	{
		MasterWnd.Create("WndClanRelicFight");
	}

	/// <summary>
	/// Scans the stored summon IDs for the player. An ID of 0 matches any empty place.
	/// </summary>
	public static bool IsSummoning(uint playerID)
	{
		CMD_G_FightTeamHelpSummonInfo summonInfo = ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(11);
		foreach (uint dwUser in summonInfo.dwHelpSummonID)
		{
			if (dwUser == playerID) return true;
		}
		return false;
	}
}
