/*
 * Shows stacked, clickable notification prompts in the town scene, one per caption, each counting
 * how many pending items of that kind it holds. The static Prompt* checks read game state, load an
 * icon atlas asynchronously and call Show, which builds the prompt at once or queues it while
 * another prompt's prefab is still being added. Live prompts are keyed by caption in dictPrompts,
 * so a repeated caption adds its parameter to the existing prompt instead of creating a second
 * one. A prompt fades in, optionally stays, fades out and is destroyed, and Arrange then restacks
 * the prompts still in dictPrompts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuidePrompt : MonoBehaviour
{
	public const string CaptionLearnTalent = "激活神器";
	public const string CaptionUpgradeRank = "新称号";
	public const string CaptionHarvest = "收获了!";
	public const string CaptionBuildingEvent = "建筑事件";
	public const string CaptionChestEvent = "宝箱事件";
	public const string CaptionWorkerEvent = "工人事件";
	public const string CaptionFightEvent = "战斗事件";
	public const string CaptionNewArmy = "新士兵!";
	public const string CaptionNewSkill = "新技能!";
	public const string CaptionNewEquip = "新装备！";
	public const string CaptionSpotEvent = "资源战报";
	public const string CaptionSpotActivity = "矿点爆发";
	public const string CaptionChestGifts = "成长礼包";
	public const string CaptionTowerFight = "幻境战报";
	public const string CaptionFightWin = "连胜战报";
	public const string CaptionBossBuff = "神明影响";
	public const string CaptionBossWnd = "众神之战";
	public const string CaptionSCPvPWnd = "跨服战";

	private const float Width = 150f;

	private const float Height = 70f;

	private const float icoWidth = 35f;

	private const float icoHeight = 35f;

	/// <summary>
	/// Fade phase lengths in seconds; with stayDura at 0, OnShowFinished starts no stay tween, so a
	/// prompt stays until it is clicked, emptied or removed.
	/// </summary>
	private static float showDura;

	private static float stayDura;

	private static float hideDura;

	public UISlicedSprite spBgTip;

	public UILabel lbTip;

	public UISprite spIcon;

	/// <summary>
	/// Called on click with the oldest pending parameter.
	/// </summary>
	private GuideConfig.GuideDelegate gotoGuide;

	private TweenAlpha tweenAlpha;

	/// <summary>
	/// Filled when the prefab is added; Update copies the icon tween's alpha to every widget so the
	/// whole prompt fades together.
	/// </summary>
	private UIWidget[] widgets;

	/// <summary>
	/// Caption text, also this prompt's key in dictPrompts.
	/// </summary>
	private string tip;

	/// <summary>
	/// Item IDs checked in list order by PromptChestGifts.
	/// </summary>
	public static List<int> listGifts;

	/// <summary>
	/// Params held back while lockQueue is set, drained by Update.
	/// </summary>
	private static Queue<GuidePrompt.Params> quePrompts;

	/// <summary>
	/// Set from the start of an asynchronous prefab add until its callback has registered the
	/// prompt, so no other prompt is built before the new caption is in dictPrompts.
	/// </summary>
	private static bool lockQueue;

	/// <summary>
	/// Caption to live prompt; an entry is removed when fade-out starts, so the same caption can
	/// get a new prompt while the old one is still fading.
	/// </summary>
	private static StrMap<GuidePrompt> dictPrompts;

	/// <summary>
	/// Found lazily by name in Params.Instance.
	/// </summary>
	public static UIPanel PromptPanel;

	/// <summary>
	/// Distinct pending parameters; their count is shown in front of the caption.
	/// </summary>
	private List<object> listParam = new List<object>();

	public static int battleShowNewSkill;

	static GuidePrompt()
	{
		GuidePrompt.showDura = 0.2f;
		GuidePrompt.stayDura = 0f;
		GuidePrompt.hideDura = 0.2f;
		GuidePrompt.listGifts = new List<int>
		{
			18051,
			18052,
			18053,
			18054,
			18055
		};
		GuidePrompt.quePrompts = new Queue<GuidePrompt.Params>();
		GuidePrompt.lockQueue = false;
		GuidePrompt.dictPrompts = new StrMap<GuidePrompt>();
		GuidePrompt.battleShowNewSkill = -1;
	}

	/// <summary>
	/// The fade-in tween runs on the icon only; Update spreads its alpha to the other widgets, and
	/// Arrange gives the new prompt its slot.
	/// </summary>
	private void Start()
	{
		this.spIcon.MakePixelPerfect();
		GlobalMethod.ScaleSprite(this.spIcon, 35f, 0f);
		this.tweenAlpha = TweenAlpha.Begin(this.spIcon.gameObject, GuidePrompt.showDura, 1f);
		this.tweenAlpha.onFinished = new UITweener.OnFinished(this.OnShowFinished);
		GuidePrompt.Arrange();
	}

	/// <summary>
	/// Each live prompt dequeues at most one entry per frame, and none while an add is in progress,
	/// so queued prompts only appear while at least one prompt exists.
	/// </summary>
	private void Update()
	{
		foreach (UIWidget current in this.widgets)
		{
			current.alpha = this.tweenAlpha.alpha;
		}
		if (!GuidePrompt.lockQueue && GuidePrompt.quePrompts.Count > 0)
		{
			GuidePrompt.quePrompts.Dequeue().Instance();
		}
	}

	/// <summary>
	/// With a callback and pending parameters, open windows are closed and the guide runs for the
	/// oldest parameter, which is then removed; removing the last one starts the fade-out.
	/// Otherwise a click only dismisses the prompt.
	/// </summary>
	private void OnClick()
	{
		if (this.gotoGuide != null && this.listParam.Count > 0)
		{
			if (MasterWnd.Wnd)
			{
				MasterWnd.Wnd.OnButtonExit(null);
			}
			if (WndBase.wnd)
			{
				WndBase.wnd.OnButtonExit(null);
			}
			SocialWnd.Destroy();
			this.gotoGuide(this.listParam[0], true);
			this.RemoveParam(this.listParam[0]);
		}
		else
		{
			this.OnStayFinished(null);
		}
	}

	private void OnShowFinished(UITweener tween)
	{
		if (GuidePrompt.stayDura > 0f)
		{
			this.tweenAlpha = TweenAlpha.Begin(this.spIcon.gameObject, GuidePrompt.stayDura, 1f);
			this.tweenAlpha.onFinished = new UITweener.OnFinished(this.OnStayFinished);
		}
	}

	/// <summary>
	/// The prompt leaves dictPrompts before fading, so Arrange and new Show calls already ignore
	/// it.
	/// </summary>
	private void OnStayFinished(UITweener tween)
	{
		GuidePrompt.dictPrompts.Remove(this.tip);
		this.tweenAlpha = TweenAlpha.Begin(this.spIcon.gameObject, GuidePrompt.hideDura, 0f);
		this.tweenAlpha.onFinished = new UITweener.OnFinished(this.OnHideFinished);
	}

	/// <summary>
	/// The prompt is already out of dictPrompts, so Arrange restacks only the remaining ones.
	/// </summary>
	private void OnHideFinished(UITweener tween)
	{
		UnityEngine.Object.Destroy(base.gameObject);
		GuidePrompt.Arrange();
	}

	/// <summary>
	/// Duplicate parameters are ignored; boxed numbers compare by value, objects by their own
	/// equality. The label is the count and the caption in two colour tags, e.g. a second building
	/// ID under one caption turns the count from 1 to 2.
	/// </summary>
	private void InsertParam(object param)
	{
		if (!this.listParam.Contains(param))
		{
			this.listParam.Add(param);
			this.lbTip.text = string.Concat(new object[]
			{
				"[ffdd24]",
				this.listParam.Count,
				"[-]  [fff2c5]",
				this.tip,
				"[-]"
			});
		}
	}

	/// <summary>
	/// The label is refreshed only when the parameter was present, but a count of zero starts the
	/// fade-out even if nothing was removed.
	/// </summary>
	private void RemoveParam(object param)
	{
		if (this.listParam.Remove(param))
		{
			this.lbTip.text = string.Concat(new object[]
			{
				"[ffdd24]",
				this.listParam.Count,
				"[-]  [fff2c5]",
				this.tip,
				"[-]"
			});
		}
		if (this.listParam.Count == 0)
		{
			this.OnStayFinished(this.tweenAlpha);
		}
	}

	/// <summary>
	/// Every prompt gets x = -80 - 150/2 = -155 and y = 180 + index * 70, so the first sits at
	/// (-155, 180), the second at (-155, 250), in dictPrompts enumeration order, each moved over
	/// 0.5 seconds.
	/// </summary>
	private static void Arrange()
	{
		Vector2 vector = new Vector2(-80f, 180f);
		Vector2 vector2 = new Vector2(-1f, 1f);
		int num = 0;
		foreach (GuidePrompt current in GuidePrompt.dictPrompts.Values)
		{
			Vector3 pos = new Vector3(vector.x + vector2.x * 150f / 2f, vector.y + vector2.y * (float)num * 70f, -1f);
			TweenPosition.Begin(current.gameObject, 0.5f, pos);
			num++;
		}
	}

	/// <summary>
	/// Arguments are packed into Params so a queued request can be built later unchanged.
	/// </summary>
	public static void Show(string strTip, UIAtlas atlas, string spriteName, GuideConfig.GuideDelegate delegateFunc, object param, bool bEffect = false)
	{
		GuidePrompt.Params item = new GuidePrompt.Params(strTip, atlas, spriteName, delegateFunc, param, bEffect);
		if (GuidePrompt.lockQueue)
		{
			GuidePrompt.quePrompts.Enqueue(item);
		}
		else
		{
			item.Instance();
		}
	}

	/// <summary>
	/// Runs every state check once; each check that passes requests its own atlas load and Show.
	/// </summary>
	public static void StartCheckPrompt()
	{
		GuidePrompt.PromptChestGifts();
		GuidePrompt.PromptLearnTalent();
		GuidePrompt.PromptUpgradeRank();
		foreach (BuildingDataInfo current in BuildingManager.buildingDataList.Values)
		{
			GuidePrompt.PromptHarvest(current);
		}
		foreach (BuildingDataInfo current2 in BuildingManager.buildingDataList.Values)
		{
			GuidePrompt.PromptBuldingEvent(current2);
		}
		for (int i = 0; i < BattleEventManager.m_Events.Length; i++)
		{
			GuidePrompt.PromptFightEvent(i);
		}
		Treasure[] componentsInChildren = GameObject.Find("CityEvent").GetComponentsInChildren<Treasure>();
		if (componentsInChildren != null)
		{
			Treasure[] array = componentsInChildren;
			for (int j = 0; j < array.Length; j++)
			{
				Treasure t = array[j];
				GuidePrompt.PromptChestEvent(t);
			}
		}
		foreach (Worker current3 in WorkerMain.m_createdWorker)
		{
			GuidePrompt.PromptWorkerEvent(current3);
		}
	}

	/// <summary>
	/// Drops one pending parameter from the prompt with this caption; nothing happens if no such
	/// prompt is live.
	/// </summary>
	public static void RefreshPrompt(string type, object param)
	{
		GuidePrompt guidePrompt;
		if (GuidePrompt.dictPrompts.TryGetValue(type, out guidePrompt))
		{
			guidePrompt.RemoveParam(param);
		}
	}

	/// <summary>
	/// Starts the fade-out whatever parameters are still pending.
	/// </summary>
	public static void RemovePrompt(string type)
	{
		GuidePrompt guidePrompt;
		if (GuidePrompt.dictPrompts.TryGetValue(type, out guidePrompt))
		{
			guidePrompt.OnStayFinished(null);
		}
	}

	/// <summary>
	/// Destroys prompts under the panel at once, without fading, and forgets all live and queued
	/// prompts.
	/// </summary>
	public static void RemoveAll()
	{
		if (GuidePrompt.PromptPanel)
		{
			GuidePrompt[] componentsInChildren = GuidePrompt.PromptPanel.GetComponentsInChildren<GuidePrompt>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				GuidePrompt guidePrompt = componentsInChildren[i];
				UnityEngine.Object.Destroy(guidePrompt.gameObject);
			}
		}
		GuidePrompt.dictPrompts.Clear();
		GuidePrompt.quePrompts.Clear();
	}

	public static void PromptLearnTalent()
	{
		int num;
		// GetNextTalentNum returns a value added to iPotential and sets num; the prompt is shown
		// only when the sum is not negative and num is positive.
		if (TownMain.MasterInfo.iPotential + MasterTalent.GetNextTalentNum(out num) >= 0 && num > 0)
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("激活神器", atlas, CRes.dictIconName[6], new GuideConfig.GuideDelegate(GuideConfig.GuideTalentLearn), null, false);
			}));
		}
	}

	public static void PromptUpgradeRank()
	{
		// Filled by the lookup for the next rank; here the lookup only has to succeed.
		G_RankStatus g_RankStatus = new G_RankStatus();
		if (MainUI.GetFunc(MainUI.FUNC.Rank) && MasterRank.CheckRankUpgradable() >= 0 && ScriptInfo.GetRankStatus(TownMain.GetMasterInfo().iRank + 1, ref g_RankStatus))
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("新称号", atlas, CRes.dictIconName[11], new GuideConfig.GuideDelegate(GuideConfig.GuideRankUpgrade), null, false);
			}));
		}
	}

	/// <summary>
	/// Uses the building ID as parameter, so each harvestable building is counted once under the
	/// shared caption.
	/// </summary>
	public static void PromptHarvest(BuildingDataInfo bdi)
	{
		if (bdi.mainState == BuildingMainState.eHavest)
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("收获了!", atlas, bdi.strEventIcon, new GuideConfig.GuideDelegate(GuideConfig.GuideBuildingHarvest), bdi.iBuildingID, false);
			}));
		}
	}

	public static void PromptBuldingEvent(BuildingDataInfo bdi)
	{
		if (bdi.iEventID != 0)
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("建筑事件", atlas, bdi.strEventIcon, new GuideConfig.GuideDelegate(GuideConfig.GuideEventBuilding), bdi.iBuildingID, false);
			}));
		}
	}

	/// <summary>
	/// The Treasure object itself is the parameter, so each chest counts once.
	/// </summary>
	public static void PromptChestEvent(Treasure t)
	{
		if (t != null)
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/TownItem", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("宝箱事件", atlas, "baoxiang_1", new GuideConfig.GuideDelegate(GuideConfig.GuideEventChest), t, false);
			}));
		}
	}

	/// <summary>
	/// Checks the index is in range and its event entry is non-zero; the index becomes the
	/// parameter.
	/// </summary>
	public static void PromptFightEvent(int idx)
	{
		if (idx < BattleEventManager.m_Events.Length && BattleEventManager.m_Events[idx] != 0)
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("战斗事件", atlas, "bt_zhandou", new GuideConfig.GuideDelegate(GuideConfig.GuideEventFight), idx, false);
			}));
		}
	}

	public static void PromptWorkerEvent(Worker wk)
	{
		if (wk != null && wk.iEventID != 0)
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("工人事件", atlas, wk.strEventIcon, new GuideConfig.GuideDelegate(GuideConfig.GuideEventWorker), wk, false);
			}));
		}
	}

	public static void PromptNewArmy(int iArmyID)
	{
		// Returns early while dictionary 8 of the player data holds two or fewer entries.
		if (PlayerData.MyData.GetDict(8).Count <= 2)
		{
			return;
		}
		G_Army arBase = default(G_Army);
		if (ScriptInfo.GetArmyBase(iArmyID, ref arBase))
		{
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + Converter.RealTrim(ref arBase.cResource), null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("新士兵!", atlas, string.Empty, new GuideConfig.GuideDelegate(GuideConfig.GuideArmyTrain), arBase.iArmyCampGrade, true);
			}));
		}
	}

	/// <summary>
	/// newSkillID is set before the lookup, so it changes even when the skill is not found; a
	/// non-zero result from GetSkillMain means found.
	/// </summary>
	public static void PromptNewSkill(int iSkillID)
	{
		if (!MainUI.GetFunc(MainUI.FUNC.Skill))
		{
			return;
		}
		MasterSkill.newSkillID = iSkillID;
		G_SkillMain g_SkillMain = default(G_SkillMain);
		if (ScriptInfo.GetSkillMain(iSkillID, ref g_SkillMain) != 0)
		{
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOSkill", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("新技能!", atlas, "sk_" + g_SkillMain.iIcon, new GuideConfig.GuideDelegate(GuideConfig.GuideSkillConfig), iSkillID, false);
			}));
		}
	}

	public static void PromptNewEquip(CMD_G_ItemData itData)
	{
		G_ItemBase itBase = Item.GetBase(itData.iID);
		// Shows only for items whose base exists and whose iTID equals 4; the item's index is the
		// parameter.
		if (itBase.iID != 0 && itBase.iTID == 4)
		{
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("新装备！", atlas, Converter.RealTrim(ref itBase.szIcon), new GuideConfig.GuideDelegate(GuideConfig.GuideItemUse), itData.iIndex, true);
			}));
		}
	}

	/// <summary>
	/// Unlike the counting prompts, this returns when the caption is already live, so later event
	/// IDs are dropped rather than added.
	/// </summary>
	public static void PromptSpotEvent(int eventID)
	{
		if (!GuidePrompt.dictPrompts.ContainsKey("资源战报"))
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("资源战报", atlas, "bt_zhandou", new GuideConfig.GuideDelegate(GuideConfig.GuideClanEvent), eventID, false);
			}));
		}
	}

	/// <summary>
	/// Skipped below grade 18 and, like the spot event, shown only when no prompt with this caption
	/// is live.
	/// </summary>
	public static void PromptSpotActivity()
	{
		if (TownMain.GetMasterInfo().iGrade < 18)
		{
			return;
		}
		if (!GuidePrompt.dictPrompts.ContainsKey("矿点爆发"))
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("矿点爆发", atlas, "bt_zhandou", new GuideConfig.GuideDelegate(GuideConfig.GuideBuildingHarvest), 105, false);
			}));
		}
	}

	/// <summary>
	/// Walks listGifts in order and the bag items for each ID; the first owned gift whose level
	/// does not exceed the master's grade gets a prompt and the method returns, so one call shows
	/// at most one gift.
	/// </summary>
	public static void PromptChestGifts()
	{
		XMap<long, ValueType> dict = PlayerData.MyData.GetDict(3);
		CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
		foreach (int current in GuidePrompt.listGifts)
		{
			foreach (CMD_G_ItemData g_ItemData in dict.Values)
			{
				if (g_ItemData.iID == current)
				{
					G_ItemBase itBase = Item.GetBase(current);
					if (itBase.iLevel <= masterInfo.iGrade)
					{
						AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
						{
							GuidePrompt.Show("成长礼包", atlas, Converter.RealTrim(ref itBase.szIcon), new GuideConfig.GuideDelegate(GuideConfig.GuideItemUse), g_ItemData.iIndex, true);
						}));
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Tower and arena reports share GuideTowerFight and differ only in the enum parameter.
	/// </summary>
	public static void PromptTowerFight()
	{
		if (!GuidePrompt.dictPrompts.ContainsKey("幻境战报"))
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("幻境战报", atlas, "bt_zhandou", new GuideConfig.GuideDelegate(GuideConfig.GuideTowerFight), ENUM_TowerMsgType.TOWER, false);
			}));
		}
	}

	public static void PromptFightWin()
	{
		if (!GuidePrompt.dictPrompts.ContainsKey("连胜战报"))
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("连胜战报", atlas, "bt_zhandou", new GuideConfig.GuideDelegate(GuideConfig.GuideTowerFight), ENUM_TowerMsgType.ARENA, false);
			}));
		}
	}

	public static void PromptBossBuff()
	{
		if (!GuidePrompt.dictPrompts.ContainsKey("神明影响"))
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("神明影响", atlas, "bt_zhandou", new GuideConfig.GuideDelegate(GuideConfig.GuideBossBuff), null, false);
			}));
		}
	}

	public static void PromptBossWnd()
	{
		if (!GuidePrompt.dictPrompts.ContainsKey("众神之战"))
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				GuidePrompt.Show("众神之战", atlas, "bt_zhandou", new GuideConfig.GuideDelegate(GuideConfig.GuideBossWnd), null, false);
			}));
		}
	}

	/// <summary>
	/// bPopupBattleInfo is set only once the atlas has loaded, just before Show.
	/// </summary>
	public static void PromptSCPvPWnd()
	{
		if (!GuidePrompt.dictPrompts.ContainsKey("跨服战"))
		{
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent", null, new AssetBundleLoader.DelegateAtlas(delegate(UIAtlas atlas, UISprite sp)
			{
				ServerClanPvPData.myData.bPopupBattleInfo = true;
				GuidePrompt.Show("跨服战", atlas, "bt_zhandou", new GuideConfig.GuideDelegate(GuideConfig.GuideSCPvPBattleResult), null, false);
			}));
		}
	}

	/// <summary>
	/// Snapshot of Show's arguments, kept so a queued request can be built later.
	/// </summary>
	private class Params
	{
		private string tip;

		private UIAtlas atlas;

		private string sprite;

		private GuideConfig.GuideDelegate onGuide;

		private object pm;

		private bool hasEffect;

		public Params(string tip, UIAtlas atlas, string sprite, GuideConfig.GuideDelegate onGuide, object pm, bool hasEffect)
		{
			this.tip = tip;
			this.atlas = atlas;
			this.sprite = sprite;
			this.onGuide = onGuide;
			this.pm = pm;
			this.hasEffect = hasEffect;
		}

		/// <summary>
		/// Requests made outside the Town level, or while no PROMPTLIST panel exists, are dropped,
		/// not queued again.
		/// </summary>
		public void Instance()
		{
			if (Loading.NextLevelName != "Town")
			{
				return;
			}
			if (GuidePrompt.PromptPanel == null)
			{
				GameObject panelObject = GameObject.Find("PROMPTLIST");
				if (panelObject)
				{
					GuidePrompt.PromptPanel = panelObject.GetComponent<UIPanel>();
				}
			}
			// Copied into locals so the prefab callback captures these values.
			string strTip = this.tip;
			string spriteName = this.sprite;
			GuideConfig.GuideDelegate delegateFunc = this.onGuide;
			object param = this.pm;
			bool bEffect = this.hasEffect;
			if (GuidePrompt.PromptPanel != null)
			{
				GuidePrompt guidePrompt;
				if (GuidePrompt.dictPrompts.TryGetValue(strTip, out guidePrompt))
				{
					guidePrompt.InsertParam(param);
				}
				else
				{
					// Holds other Show calls in the queue until the callback below has run.
					GuidePrompt.lockQueue = true;
					AssetBundleLoader.AddChild(GuidePrompt.PromptPanel.gameObject, "DynamicPrefabs/WindowPrefab/GuidePrompt", null, new AssetBundleLoader.DelegateAdded(delegate(GameObject go)
					{
						GuidePrompt prompt = go.GetComponent<GuidePrompt>();
						prompt.tip = strTip;
						prompt.gotoGuide = delegateFunc;
						prompt.InsertParam(param);
						if (this.atlas != null)
						{
							prompt.spIcon.atlas = this.atlas;
						}
						prompt.spIcon.spriteName = spriteName;
						prompt.widgets = prompt.GetComponentsInChildren<UIWidget>();
						foreach (UIWidget widget in prompt.widgets)
						{
							// Starts invisible so the prompt does not flash at full opacity before
							// Update applies the tween alpha.
							widget.alpha = 0f;
						}
						// The lock kept other requests queued, so this caption is not yet in the
						// map when it is added.
						GuidePrompt.dictPrompts.Add(strTip, prompt);
						if (bEffect)
						{
							GlobalMethod.CreateEffectAnimation(prompt.gameObject, "DynamicPrefabs/UIEffects/ui_5028", "5028_", new Vector3(0f, -45f, 0f), 10, false, 1f, "_UniqueAnimation");
						}
						// Unlocking lets Update drain the next queued request.
						GuidePrompt.lockQueue = false;
					}));
				}
			}
		}
	}
}
