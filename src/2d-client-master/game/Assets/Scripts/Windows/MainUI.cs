/*
 * Runs the town's main HUD. A static table maps each FUNC to a FuncInfo holding its button and
 * unlocked flag; from it the HUD shows or hides buttons and packs the visible ones into rows along
 * the screen edges. Awake stores the instance in Singleton, seeds the table from funcList only
 * while it is empty, and binds buttons via SyncFuncInfo. Start wires click handlers, fills the
 * player stats, then runs the town-entry sequence. The static UpdateLayout recomputes badges,
 * toggles buttons, aligns rows and tweens neighbours aside for a newly shown button, while
 * SyncFunc unlocks features whose grade and task conditions are met.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainUI : MonoBehaviour
{
	/// <summary>
	/// Pairs a feature with its HUD button and unlocked flag; being a struct, entries in
	/// dictAllFunc are replaced whole by SetFunc rather than edited in place.
	/// </summary>
	public struct FuncInfo
	{
		public FUNC func;
		public GameObject go;
		public bool Visible;
		public FuncInfo(FUNC f, GameObject g, bool b)
		{
			func = f;
			go = g;
			Visible = b;
		}
	}

	/// <summary>
	/// Values below 100 are HUD buttons; each block of hundreds groups sub-features under an
	/// underscore base entry. Base entries and Master are absent from funcList, so SetFunc(f, bool)
	/// logs an error for them.
	/// </summary>
	public enum FUNC
	{
		None = 0,
		FirstCharge  = 1,
		VIPReward    = 2,
		Activity     = 3,
		Daily        = 4,
		Dungeon      = 5,
		Master       = 6,
		Bag          = 7,
		Skill        = 8,
		Array        = 9,
		Clan         = 10,
		Mall         = 11,
		Setting      = 12,
		Chat         = 13,
		BuffList     = 14,
		Friend       = 15,
		TeamDuplicate= 16,
        OnlineGift   = 17,
        LeaderBoard  = 18,
        ElmPower     = 19,
        LimitGift    = 20,

		_Bag         = 100,
		Talent       = 101,
		Rank         = 102,
		Enchant      = 103,
        Detail       = 104,

		_Equip       = 200,
		Smithing     = 201,
		Forge        = 202,
		Embed        = 203,
		Design       = 204,

		_Building    = 300,
		TotemImage   = 301,

		_Sign        = 400,
		SignIn       = 401,
		Active       = 402,

		_Role                = 500,
		Sage                 = 501,
		ProfiteerModel       = 502,
		Saintess             = 503,
        Blacksmith = 504,

        _Activity = 600,
        TurnTable = 601
    }

	/// <summary>
	/// Names shown in the unlock toast by SyncFunc; features without an entry unlock with no toast.
	/// </summary>
	private static readonly XMap<int, string> dictFuncPrompt = new XMap<int, string>()
	{ 
        {(int)FUNC.Talent,"神器"}, {(int)FUNC.Rank,"称号"}, {(int)FUNC.Enchant,"附魔"}, {(int)FUNC.Detail,"详细"},
        {(int)FUNC.Smithing,"铁匠铺－强化"}, {(int)FUNC.Forge,"铁匠铺－洗炼"}, {(int)FUNC.Embed,"铁匠铺－镶嵌"}, {(int)FUNC.Design,"铁匠铺－合成"} };

	/// <summary>
	/// Seeds dictAllFunc in InitLayout with every entry visible and no button. A FUNC missing here
	/// cannot be toggled by SetFunc(f, bool), and GetFunc reports it closed whenever bLockFunc is
	/// set.
	/// </summary>
	private static readonly List<FUNC> funcList = new List<FUNC>()
	{
		FUNC.FirstCharge,
        FUNC.VIPReward,
        FUNC.Activity,
        FUNC.Daily,
        FUNC.Dungeon,
        FUNC.Bag,
        FUNC.Skill,
        FUNC.Array,
        FUNC.Clan,
        FUNC.Mall,
        FUNC.Setting,
        FUNC.Chat,
        FUNC.BuffList,
        FUNC.Friend,
        FUNC.TeamDuplicate,
        FUNC.OnlineGift,
        FUNC.LeaderBoard,
        FUNC.ElmPower,
        FUNC.LimitGift,

        FUNC.Talent,
        FUNC.Rank,
        FUNC.Enchant,
        FUNC.Detail,

        FUNC.Smithing,
        FUNC.Forge,
        FUNC.Embed,
        FUNC.Design,

        FUNC.TotemImage,

        FUNC.SignIn,
        FUNC.Active,

        FUNC.Sage,
        FUNC.ProfiteerModel,
        FUNC.Saintess,
        FUNC.Blacksmith,
        FUNC.TurnTable
	};
	/// <summary>
	/// Static, so unlock flags survive a MainUI being destroyed and recreated; values are boxed
	/// FuncInfo and must be cast when read.
	/// </summary>
	static XMap<int, object> dictAllFunc = new XMap<int, object>();
	/// <summary>
	/// Count of position tweens from TweenFuncButton still running; OnBtnHide ignores clicks until
	/// it is back to zero.
	/// </summary>
	private int nTween = 0;
	/// <summary>
	/// Whether the edge groups are slid in; AlignFuncButton also reads it to re-anchor rows while
	/// they are slid out.
	/// </summary>
	private bool bBarVisible = true;
	/// <summary>
	/// Cleared in OnDestroy only if it still points at that instance, so destroying an older MainUI
	/// never clears a newer one.
	/// </summary>
	public static MainUI Singleton = null;

	public GameObject goPortrait;
	public GameObject goTask;
	public UISprite spPortrait;

	/// <summary>
	/// 第一层
	/// </summary>
	public UIButton btnHide;
	public UIButton btnBuyStamina;
	public UIButton btnBuffList;
	public UIButton btnFirstCharge;
	public UIButton btnVIP; // 奖励
	public UIButton btnActivity;
	public UIButton btnSetting;
	public UIButton btnLeaderBoard;
	public UIButton btnLimitGift;
	
	/// <summary>
	/// 第二层
	/// </summary>
	public UIButton btnBag;
	public UIButton btnSkill;
	public UIButton btnArray;
	public UIButton btnClan;
	public UIButton btnFriend;
	
	/// <summary>
	/// 第一层(右)
	/// </summary>
	public UIButton btnMall;
	
	/// <summary>
	/// 第二层(右)
	/// </summary>
	public UIButton btnDungeon;
	public UIButton btnTeamDuplicate;
	public UIButton btnChat;
	
	/// <summary>
	/// 人物属性
	/// </summary>
	public UILabel m_lbGold;
	public UILabel m_lbDiamond;
	public UILabel m_lbWorker;
	public UILabel m_lbFood;
	public UILabel m_lbName;
	public UILabel m_lbVipGrade;
	public Number m_numGrade;

	public UISlider sldStamina;
	public UISlider sldExp;

	public UIImageButton btnCharge;

	public UISprite spBRLine;

    public UIButton btnElmPower;

	/// <summary>
	/// These group properties build a fresh list on every read; Up, Down, Right and Left are the
	/// groups Visible slides off and on screen.
	/// </summary>
	List<GameObject> goListUp
	{
		get
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(btnSetting.gameObject);
			list.Add(btnActivity.gameObject);
			list.Add(btnVIP.gameObject);
			list.Add(btnFirstCharge.gameObject);
			list.Add(goPortrait);
			list.Add(btnLeaderBoard.gameObject);
			list.Add(btnBuffList.gameObject);
            list.Add(btnLimitGift.gameObject);

			return list;
		}
	}
	List<GameObject> goListDown
	{
		get
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(btnClan.gameObject);
			list.Add(btnArray.gameObject);
			list.Add(btnSkill.gameObject);
			list.Add(btnBag.gameObject);
			list.Add(btnChat.gameObject);
			list.Add(btnFriend.gameObject);
            list.Add(btnElmPower.gameObject);
			
			return list;
		}
	}
	List<GameObject> goListRight
	{
		get
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(btnMall.gameObject);
			list.Add(btnDungeon.gameObject);
			list.Add(btnTeamDuplicate.gameObject);

			return list;
		}
	}
	List<GameObject> goListLeft
	{
		get
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(goTask);
			return list;
		}
	}

	/// <summary>
	/// Packing order for the top row: the first button sits nearest the origin and later ones
	/// extend leftward.
	/// </summary>
	List<GameObject> goTopRight2Left
	{
		get
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(btnSetting.gameObject);
			list.Add(btnLeaderBoard.gameObject);
			list.Add(btnActivity.gameObject);
			list.Add(btnVIP.gameObject);
			list.Add(btnFirstCharge.gameObject);
            list.Add(btnLimitGift.gameObject);
			return list;
		}
	}

	List<GameObject> goBottomRight2Left
	{
		get
		{
			List<GameObject> list = new List<GameObject>();
            list.Add(btnElmPower.gameObject);
			list.Add(btnFriend.gameObject);
			list.Add(btnClan.gameObject);
			list.Add(btnArray.gameObject);
			list.Add(btnSkill.gameObject);
			list.Add(btnBag.gameObject);
			return list;
		}
	}

	List<GameObject> goBottomRight2Up
	{
		get
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(btnMall.gameObject);
			list.Add(btnDungeon.gameObject);
			list.Add(btnTeamDuplicate.gameObject);
			return list;
		}
	}


	void Awake()
	{
		Singleton = this;
		// Cleared so UpdateDisplay treats the portrait as not loaded and requests the occupation
		// atlas.
		spPortrait.atlas = null;
		// Only an empty table is seeded, so unlock flags set under an earlier instance are kept.
		if(dictAllFunc.Count == 0)
			InitLayout();

		SyncFuncInfo();
	}

	/// <summary>
	/// Runs as a coroutine so the town-entry sequence can start a frame after the handlers and
	/// stats are set up.
	/// </summary>
	IEnumerator Start()
	{
		GlobalMethod.RegistObjectMessage(btnClan.gameObject, gameObject, "OnButtonClan", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(btnBuyStamina.gameObject, gameObject, "OnButtonBuyStamina", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(btnCharge.gameObject, gameObject, "OnButtonCharge", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(btnFirstCharge.gameObject, gameObject, "ClickFirstCharge", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(btnLeaderBoard.gameObject, gameObject, "OnButtonLeaderBoard", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(btnVIP.gameObject, gameObject, "OnButtonReward", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(btnElmPower.gameObject, gameObject, "OnButtonElmPower", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnLimitGift.gameObject, gameObject, "OnButtonLimitGift", UIButtonMessage.Trigger.OnClick);

        G_ValueRange vrInterval = new G_ValueRange();
		G_ValueRange vrRestore = new G_ValueRange();
		ScriptInfo.GetValueRange(29,ref vrInterval);
		ScriptInfo.GetValueRange(30, ref vrRestore);
		// The interval value is divided by 60 before being inserted into the stamina tooltip.
		sldStamina.GetComponentInChildren<TextObj>().text = "体力，用于副本消耗。\n每" + vrInterval.fMinVal/60 + "分钟恢复" + vrRestore.fMinVal + "点。";

		UpdateDisplay();
		
		// Waits one frame before starting OnEnterTown.
		yield return 1;

		StartCoroutine(OnEnterTown());
	}

	void Update()
	{
	}

	void OnDestroy()
	{
		if(Singleton == this)
			Singleton = null;
	}

	void SyncFuncInfo()
	{
        SetFunc(FUNC.Activity, btnActivity.gameObject);
        SetFunc(FUNC.Array, btnArray.gameObject);
        SetFunc(FUNC.Bag, btnBag.gameObject);
        SetFunc(FUNC.Chat, btnChat.gameObject);
        SetFunc(FUNC.Clan, btnClan.gameObject);
        SetFunc(FUNC.Dungeon, btnDungeon.gameObject);
        SetFunc(FUNC.FirstCharge, btnFirstCharge.gameObject);
        SetFunc(FUNC.Mall, btnMall.gameObject);
        SetFunc(FUNC.Setting, btnSetting.gameObject);
        SetFunc(FUNC.Skill, btnSkill.gameObject);
        SetFunc(FUNC.VIPReward, btnVIP.gameObject);
        SetFunc(FUNC.BuffList, btnBuffList.gameObject);
        SetFunc(FUNC.Friend, btnFriend.gameObject);
        SetFunc(FUNC.TeamDuplicate, btnTeamDuplicate.gameObject);
        SetFunc(FUNC.ElmPower, btnElmPower.gameObject);
        SetFunc(FUNC.LimitGift, btnLimitGift.gameObject);
	}
	
	/// <summary>
	/// Places each active button, plus go even if inactive, end to end from Origin along direction,
	/// centred half its collider size past a running offset. Example: direction (-1,0), origin
	/// (-5,-40), widths 80 and 60 give centres at x=-45, then -5-80-30=-115. go is positioned but
	/// does not advance the offset, so the buttons after it stay put until InsertNewFuncButton
	/// tweens them aside. While the bar is hidden, the origin is re-derived from the first button's
	/// current position so the row keeps its slid-out offset.
	/// </summary>
	void AlignFuncButton(List<GameObject> goList, GameObject go, UnityEngine.Vector2 direction, UnityEngine.Vector2 Origin) // 根据参数看显示位置
	{
		Vector2 start = Vector2.zero;
		bool _first = true;
		foreach (GameObject obj in goList)
		{
			if (obj.activeSelf == true || obj == go)
			{
				Transform goTran = obj.transform;
				Vector3 fSize = obj.GetComponent<BoxCollider>().size;
				if (bBarVisible == false && _first == true)
				{
					_first = false;
					Origin = new Vector2(goTran.localPosition.x - direction.x * (fSize.x / 2), goTran.localPosition.y - direction.y * (fSize.y / 2));
				}
				goTran.localPosition = new Vector3(Origin.x + start.x + direction.x * (fSize.x / 2), Origin.y + start.y + direction.y * (fSize.y / 2), 0);
				if (obj != go)
				{
					start += new Vector2(direction.x * fSize.x, direction.y * fSize.y);
				}
			}
		}
	}
	/// <summary>
	/// Tweens each active button after go in the list by one go-collider size along direction over
	/// one second, opening a gap for go; nothing moves when go is null or not in the list. Each
	/// finished tween calls OnAdjustTweenFinished, which reruns the full layout.
	/// </summary>
	void InsertNewFuncButton(List<GameObject> goList, GameObject go, UnityEngine.Vector2 direction)
	{
		if (goList.Contains(go) == true)
		{
			bool _on = false;
			foreach (GameObject obj in goList)
			{
				if (obj == go)
				{
					_on = true;
					continue;
				}

				if (_on == true && obj.activeInHierarchy == true)
				{					
					BoxCollider box = go.GetComponent<BoxCollider>();
					Vector3 v3Before = obj.transform.localPosition;
					var tween = TweenPosition.Begin(obj, 1.0f, v3Before + new Vector3(box.size.x * direction.x, box.size.y * direction.y, 0));
					tween.onFinished = this.OnAdjustTweenFinished;
					
				}

			}
		}
	}

	/// <summary>
	/// go is a button being introduced: its active state is left alone and its neighbours are
	/// pushed aside. The Calc methods run first because they update the flags that the loop below
	/// applies with SetActive.
	/// </summary>
	void AdjustLayout(GameObject go = null)
	{
		CalcBagStatus();
		CalcClanStatus();
		CalcFriendStatus();
		CalcFirstChargeStatus();
		CalcRewardsStatus();
        CalcLimitGiftStatus();
		
		foreach(FuncInfo fi in dictAllFunc.Values)
		{
			if(fi.go)
			{
				if(fi.go != go)
					fi.go.SetActive(GetFunc(fi.func));

				// The buff button follows the player's active buffs instead of its flag,
				// overriding the SetActive just above; only the first buff's icon is shown.
				if(fi.go == btnBuffList.gameObject)
				{
					XMap<long, ValueType> hashBuff = PlayerData.MyData.GetDict(6);
					if(hashBuff != null && hashBuff.Count > 0)
					{
						btnBuffList.gameObject.SetActive(true);

						foreach(CMD_G_BuffData pBuff in hashBuff.Values)
						{
							Transform spIcon = fi.go.transform.Find("Icon");
							if(spIcon)
							{
								spIcon.GetComponent<UISprite>().spriteName = Converter.Bytes2String(Item.GetBase(pBuff.iID).szIcon);
							}
							break;
						}
					}
					else
					{
						btnBuffList.gameObject.SetActive(false);
					}
				}
			}
		}
		
		// Three groups: the top row leftward from the top-right, the bottom row leftward starting
		// past the hide button, and a column rising above the hide button.
		List<GameObject> goList = goTopRight2Left;
		AlignFuncButton(goList, go, new UnityEngine.Vector2(-1, 0), new UnityEngine.Vector2(-5, -40));
		InsertNewFuncButton(goList, go, new UnityEngine.Vector2(-1, 0));

		goList = goBottomRight2Left;
		AlignFuncButton(goList, go, new UnityEngine.Vector2(-1, 0), new UnityEngine.Vector2(-10 - btnHide.GetComponent<BoxCollider>().size.x, 55));
		InsertNewFuncButton(goList, go, new UnityEngine.Vector2(-1, 0));

		// 重置底部背景条长度
		if(go == null)
		{
			// Only on a full relayout: base x-scale 115 plus each active bottom-row collider
			// width, so two active 80-wide buttons tween the line to 275 over one second.
			Vector3 v3 = new Vector3(115, 24, 1);
			foreach(GameObject obj in goBottomRight2Left)
			{
				if(obj.activeInHierarchy)
				{
					BoxCollider box = obj.GetComponent<BoxCollider>();
					if(box)
						v3.x += box.size.x;
				}
			}
			TweenScale.Begin(spBRLine.gameObject, 1, v3);
		}
		
		goList = goBottomRight2Up;
		AlignFuncButton(goList, go, new UnityEngine.Vector2(0, 1), new UnityEngine.Vector2(-40, btnHide.GetComponent<BoxCollider>().size.y + 40));
		InsertNewFuncButton(goList, go, new UnityEngine.Vector2(0, 1));

	}

	/// <summary>
	/// Reruns the layout with no introduced button so the rows settle into final positions, then
	/// removes the finished tweener component.
	/// </summary>
	void OnAdjustTweenFinished(UITweener tween)
	{
		AdjustLayout();
		Destroy(tween);
	}

	/// <summary>
	/// Re-enables the collider that TweenFuncButton disabled only when the bar ended up shown, so
	/// slid-out buttons stay unclickable.
	/// </summary>
	void OnTweenFinish(UITweener tween)
	{
		Collider gTween = tween.GetComponent<Collider>();
		if(bBarVisible == true && gTween != null)
		{
			gTween.enabled = true;
		}
		nTween--;
	}

	/// <summary>
	/// Ignored while slides are still running or a guide arrow is on screen.
	/// </summary>
	void OnBtnHide()
	{
		if(nTween == 0 && GuideArrow.mArrow == null)
		{
			bBarVisible = !bBarVisible;
			this.Visible(bBarVisible);
			if(bBarVisible == false)
				ActivityButtonList.ForcusHideButtons();
		}
	}

	/// <summary>
	/// Offsets each button by sign×80, which is 120 units with the ±1.5 from Visible. Active
	/// buttons slide with colliders off and are counted in nTween; inactive ones jump at once so
	/// they stay in step. idle is 0, so all slides share one duration.
	/// </summary>
	void TweenFuncButton(List<GameObject> list, Vector3 sign, float tweenDura)
	{
		float idle = 0.0f; // 如果要顺序动 - idle 不为0
		int cnt = 0;
		foreach (GameObject obj in list)
		{
			Transform goTran = obj.transform;
			Vector3 offset = new Vector3(sign.x * 80, sign.y * 80, 0);
			if (obj.activeInHierarchy == true)
			{
				TweenPosition tween = TweenPosition.Begin(obj, tweenDura + (cnt++) * idle, goTran.localPosition + offset);
				tween.onFinished = this.OnTweenFinish;
				Collider gTween = tween.GetComponent<Collider>();
				if (gTween != null)
				{
					gTween.enabled = false;
				}
				++nTween;
			}
			else
			{
				goTran.localPosition += offset;
			}
		}
	}

	/// <summary>
	/// Showing moves the top group down, the bottom group up, the right group left and the left
	/// group right; hiding reverses each. Offsets add to current positions, so both callers change
	/// bBarVisible just before calling.
	/// </summary>
	void Visible(bool bVisible, float dura = 0.5f)
	{
		float tweenDuration = dura;
		float sign = bVisible == true ? 1.5f : -1.5f;
		TweenFuncButton(goListUp, new Vector3(0, -sign, 0), tweenDuration);
		TweenFuncButton(goListDown, new Vector3(0, sign, 0), tweenDuration);
		TweenFuncButton(goListRight, new Vector3(-sign, 0, 0), tweenDuration);
		TweenFuncButton(goListLeft, new Vector3(sign, 0, 0), tweenDuration);
	}

	/// <summary>
	/// Derives the window from the button's object name, so an object named "Button - Bag" opens
	/// "WndBag".
	/// </summary>
	void OnButtonPrefabWindow(GameObject go)
	{
		MasterWnd.Create("Wnd"+go.name.Remove(0, "Button - ".Length));
	}
	
	void OpenMasterWnd(string path)
	{
		MasterWnd.CreateNew(path);
	}

	void ShowOverview()
	{
		MasterWnd.Create("WndTalent");
	}

	/// <summary>
	/// Does nothing until MasterData.IsReady. Stamina is the ratio to the configured maximum, 0
	/// when that maximum is not positive.
	/// </summary>
	public void UpdateDisplay()
	{
		if (!MasterData.IsReady)
			return;

		CMD_G_MasterData m = PlayerData.MyData.GetData<CMD_G_MasterData>(1);

		G_ValueRange vrStamina = new G_ValueRange();
		ScriptInfo.GetValueRange(28, ref vrStamina);

		if(vrStamina.fMaxVal > 0)
			sldStamina.sliderValue = (float)m.iStamina / vrStamina.fMaxVal;
		else
			sldStamina.sliderValue = 0.0f;
		sldStamina.GetComponentInChildren<UILabel>().text = m.iStamina + "/" + (int)vrStamina.fMaxVal;

		G_MasterExperience g_Experience = new G_MasterExperience();
		// Experience uses the table entry for the next grade, with a zero maximum guarded before
		// dividing.
		ScriptInfo.GetMasterExperience(TownMain.MasterInfo.iGrade+1, ref g_Experience);
		if (g_Experience.iMaxExp != 0)
		{
			sldExp.sliderValue = (float)TownMain.MasterInfo.iGradeXp / (-g_Experience.iMaxExp);
		}
		else
		{
			sldExp.sliderValue = 0.0f;
		}

		if (m_numGrade != null)
			m_numGrade.SetValue(m.iGrade.ToString());
		if (m_lbWorker != null)
			m_lbWorker.text = m.iWorker.ToString() + "/" + m.iMaxWorker;
		if (m_lbDiamond != null)
			m_lbDiamond.text = GlobalMethod.FormatValue(m.iDiamond);
		if(m_lbGold != null)
			m_lbGold.text = GlobalMethod.FormatValue(m.iGold);
		if(m_lbFood != null)
			m_lbFood.text = GlobalMethod.FormatValue(m.iFood);
		if (m_lbName != null)
			m_lbName.text = TownMain.MasterName;
		if(m_lbVipGrade)
		{
			m_lbVipGrade.text = "VIP"+VIPData.GetGrade();
		}

		// The portrait atlas is requested only while none is assigned; with occupation 0 no
		// request is made, so a later call retries.
		if (spPortrait.atlas == null)
		{
			if (TownMain.MasterInfo.iOccupation != 0)
			{
				spPortrait.spriteName = null;
				AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_"+TownMain.MasterInfo.iOccupation, spPortrait, delegate(UIAtlas atlas, UISprite sp){sp.MakePixelPerfect();});
			}
		}
	}

	/// <summary>
	/// cost = fMinVal × (iCurrent + 1); e.g. 3 and 2 give 9. On confirm, cost is passed to
	/// SendBuyStamina, and the prompt shows it negated.
	/// </summary>
	void OnButtonBuyStamina()
	{
		CMD_G_DailyQuestData dqData = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(12, 100);
		G_ValueRange vrPrice = new G_ValueRange();
		G_ValueRange vrStamina = new G_ValueRange();
		ScriptInfo.GetValueRange(802, ref vrPrice);
		int cost = (int)(dqData.iCurrent*vrPrice.fMinVal+vrPrice.fMinVal);
		ScriptInfo.GetValueRange(804, ref vrStamina);
		MessageBox.Show(MessageBox.MB.CONFIRM, "购买体力\0是否花费"+(-cost)+"个钻石购买"+vrStamina.fMinVal+"点体力？", MasterMessage.Instance.gameObject, "SendBuyStamina", cost);
	}

	void OnButtonCharge()
	{
		MasterWnd.CreateNew("WndCharge");
	}

	/// <summary>
	/// Opens the panel only while an activity of type 19 exists; otherwise shows a toast.
	/// </summary>
	void ClickFirstCharge()
	{
        if(ActivitiesData.GetCurDataByType(19) == null) {
            Toast.Show("亲，首充礼包活动已经结束啦", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

		FirstChargePanel.Create();
	}
	void ClickActivity()
	{
        if (ActivitiesData.HasActivity())
        {
            ActivitiesMainPanel.Create();
        }
        else
        {
            Toast.Show("暂时没有活动", null, "DynamicPrefabs/UIToast/Toast");
        }
	}

	/// <summary>
	/// Clan members open the info window; others get the recruit window, with lastWindow set to the
	/// clan list.
	/// </summary>
	void OnButtonClan()
	{
		if(ClanData.MyData != null)
		{
			MasterWnd.Create("WndClanInfo");
		}
		else
		{
			MasterWnd.Create("WndClanRecruit");
			MasterWnd.lastWindow = "WndClanList";
		}
	}

	void OnButtonLeaderBoard()
	{
		MasterWnd.CreateNew("Leaderboard/WndLeaderboard");
	}

	/// <summary>
	/// Opens the first reward window that applies: VIP gift, then the rank reward while iFinish is
	/// 0 or iCurrent is below it, then pushed presents; otherwise a toast.
	/// </summary>
	void OnButtonReward()
	{
		CMD_G_DailyQuestData dqData = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(12, 99);
		if(VIPData.IsVIP() == true && VIPData.GetGiftID() != 0)
		{
			MasterWnd.CreateNew("WndRewardVIP");
		}
		else if(GetFunc(FUNC.Rank) == true && (dqData.iFinish == 0 || dqData.iCurrent < dqData.iFinish))
		{
			MasterWnd.CreateNew("WndRewardRank");
		}
        else if(ActivitiesData.hasPresent() == true)
        {
            MasterWnd.CreateNew("WndRewardPush");
        }
		else
		{
            Toast.Show("现在没有可领取的奖励", null, "DynamicPrefabs/UIToast/Toast");
        }
	}

    void OnButtonElmPower()
    {
        MasterWnd.CreateNew("WndElmPower");
    }

    void OnButtonLimitGift()
    {
        BuyGiftBagPanel.Create(20);
    }

	/// <summary>
	/// Adds the effect only when no UISpriteAnimationEx child exists, so repeated calls do not
	/// stack it; removal destroys that child's game object.
	/// </summary>
	void SetButtonEffect(GameObject go, bool bEffect)
	{
		UISpriteAnimationEx pEffect = go.GetComponentInChildren<UISpriteAnimationEx>();
		if(bEffect == true)
		{
			if(pEffect == false)
				GlobalMethod.CreateEffectAnimation(go, "DynamicPrefabs/UIEffects/ui_5026", "5026_", false, 1, "_UniqueAnimation");
		}
		else
		{
			if(pEffect)
				Destroy(pEffect.gameObject);
		}
	}

	/// <summary>
	/// More than 4 empty slots gives a blank tip, 1 to 4 gives "!", and 0 or fewer gives "full";
	/// e.g. 3 empty slots show "!".
	/// </summary>
	void CalcBagStatus()
	{
		UIMainButton btnBag = this.btnBag as UIMainButton;
		int iEmpty = MasterItem.CalcEmptySlot(100);
		if(iEmpty > 4)
		{
			btnBag.Tip = " ";
		}
		else if(iEmpty > 0)
		{
			btnBag.Tip = "!";
		}
		else
		{
			btnBag.Tip = "full";
		}
	}

	/// <summary>
	/// Shows the pending request count, or a blank tip when it is zero.
	/// </summary>
	void CalcFriendStatus()
	{
		UIMainButton btn = this.btnFriend as UIMainButton;
		int nRequest = SocialData.mFriendsRequest.Count;
		btn.Tip = nRequest == 0 ? " " : nRequest.ToString();
	}

	/// <summary>
	/// Leaders see their clan's pending requests, other members see none, and players without a
	/// clan see a count from the global clan data.
	/// </summary>
	void CalcClanStatus()
	{
		UIMainButton btnClan = this.btnClan as UIMainButton;
		XMap<long, ValueType> hashRequest = null;
		if(ClanData.MyData != null)
		{
			if(ClanData.MyData.IsClanLeader(PlayerInfo.m_dwGameID))
				hashRequest = ClanData.MyData.GetDict(9);
		}
		else
		{
			hashRequest = ClanData.GlobalData.GetDict(5);
		}

		int nRequest = hashRequest != null ? hashRequest.Count : 0;
		btnClan.Tip = nRequest == 0 ? " " : nRequest.ToString();
	}

	/// <summary>
	/// The button's flag follows the effect, so it is shown only while the type 19 activity exists
	/// and is in uncomplete or completed state.
	/// </summary>
	void CalcFirstChargeStatus()
	{
		bool bEffect = false;
        ActivitiesData firstChargeAD = ActivitiesData.GetCurDataByType(19);
        if (firstChargeAD != null)
		{
			ENUM_ActiveStatus status = (ENUM_ActiveStatus)firstChargeAD.GetCompeleteState();
			
			switch (status)
			{
				case ENUM_ActiveStatus.ACTIVE_UNCOMPLETE:
				case ENUM_ActiveStatus.ACTIVE_COMPLETED:
					{
						bEffect = true;
						break;
					}
				default: break;
			}
		}
		
		SetButtonEffect(btnFirstCharge.gameObject, bEffect);
		SetFunc(FUNC.FirstCharge, bEffect);
	}

	/// <summary>
	/// Lights and shows the button for a VIP gift, an unfinished rank reward or a pushed present.
	/// </summary>
	void CalcRewardsStatus()
	{
		bool bEffect = false;
		CMD_G_DailyQuestData dqData = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(12, 99);
		if(VIPData.GetGiftID() != 0 || (GetFunc(FUNC.Rank) && (dqData.iFinish == 0 || dqData.iCurrent < dqData.iFinish)) || ActivitiesData.hasPresent())
		{
			bEffect = true;
		}

		SetButtonEffect(btnVIP.gameObject, bEffect);
        SetFunc(FUNC.VIPReward, bEffect);
	}

    /// <summary>
    /// Shown and lit only when the type 20 activity reports ACTIVE_COMPLETED.
    /// </summary>
    void CalcLimitGiftStatus()
    {
        bool effect = false;

        ActivitiesData a = ActivitiesData.GetCurDataByType(20);
        if (a != null)
        {
            ENUM_ActiveStatus status = (ENUM_ActiveStatus)a.GetCompeleteState();
            effect = status == ENUM_ActiveStatus.ACTIVE_COMPLETED;
        }

        SetButtonEffect(btnLimitGift.gameObject, effect);
        SetFunc(FUNC.LimitGift, effect);
    }

    /// <summary>
    /// True when the login reward flag is 0 or any of the first iLevel activity reward flags is 0.
    /// </summary>
    public bool CalcDailyStatus()
    {
        CMD_G_DailyLogin pLogin = PlayerData.MyData.GetData<CMD_G_DailyLogin>(10);
        CMD_G_ActiveData pActive = PlayerData.MyData.GetData<CMD_G_ActiveData>(11);

        bool bEffect = false;
        if (pLogin.bReward == 0)
        {
            bEffect = true;
        }

        if (bEffect == false)
        {
            for (int sel = 0; sel < pActive.iLevel; ++sel)
            {
                if (pActive.bReward[sel] == 0)
                {
                    bEffect = true;
                    break;
                }
            }
        }

        return bEffect;
    }

	/// <summary>
	/// No-op without a live instance or before login succeeds.
	/// </summary>
	public static void UpdateLayout(GameObject go = null)
	{
		if(Singleton && EnterGame.LoginSuc)
		{
			Singleton.AdjustLayout(go);
		}
	}

	/// <summary>
	/// ProfiteerModel opens its window instead of a toast. Otherwise a slid-out bar is brought back
	/// over 0.1 seconds so the unlocked button is on screen for the toast.
	/// </summary>
	public static void UnlockFunc(FUNC func)
	{
		if(Singleton)
		{
			if(func == FUNC.ProfiteerModel)
			{
				MasterWnd.CreateNew("WndBlack");
				return;
			}

			if(Singleton.bBarVisible == false)
			{
				Singleton.bBarVisible = true;
				Singleton.Visible(Singleton.bBarVisible, 0.1f);
			}

			Toast.FuncUnlock(((FuncInfo)dictAllFunc[(int)func]).go.GetComponent<UIButton>());
		}
	}

	/// <summary>
	/// Resets every funcList entry to visible with no button.
	/// </summary>
	public static void InitLayout()
	{
		dictAllFunc.Clear();

		foreach(FUNC f in funcList)
		{
			dictAllFunc.Add((int)f, new FuncInfo(f, null, true));
		}
	}

	/// <summary>
	/// Binds a button while keeping the feature's current flag.
	/// </summary>
	public static void SetFunc(FUNC f, GameObject go)
	{
		dictAllFunc[(int)f] = new FuncInfo(f, go, ((FuncInfo)dictAllFunc[(int)f]).Visible);
	}

	/// <summary>
	/// Turning a feature on also sets its entry in PlayerData dictionary 20 to null, the same
	/// dictionary SyncFunc reads from.
	/// </summary>
	public static void SetFunc(FUNC f, bool b)
	{
		if(dictAllFunc.ContainsKey((int)f))
		{
			Debug.Log("Set: " + f + " " + b);
			dictAllFunc[(int)f] = new FuncInfo(f, ((FuncInfo)dictAllFunc[(int)f]).go, b);
			if(b == true)
			{
				PlayerData.MyData[20, (int)f] = null;
			}
		}
		else if(f != FUNC.None)
		{
			Debug.LogError("No this func: " + f);
		}
	}

	/// <summary>
	/// With GlobalMethod.bLockFunc false every feature counts as open; otherwise only listed
	/// entries flagged visible.
	/// </summary>
	public static bool GetFunc(FUNC f)
	{
		return (GlobalMethod.bLockFunc == false) || (dictAllFunc.ContainsKey((int)f) && ((FuncInfo)dictAllFunc[(int)f]).Visible == true) ;
	}

	/// <summary>
	/// Unlocks each feature whose required grade is reached and whose task id matches; some also
	/// spawn an NPC or start a guide.
	/// </summary>
	public static void SyncFunc(int iTaskID)
	{
		int iMasterGrade = TownMain.GetMasterInfo().iGrade;
		XMap<long, ValueType> hashFunc = PlayerData.MyData.GetDict(20);
		// The values are copied into a list first because SetFunc writes to dictionary 20 inside
		// the loop.
		List<CMD_G_FunctionOpen> list = new List<CMD_G_FunctionOpen>();

		foreach(CMD_G_FunctionOpen pFunc in hashFunc.Values)
		{
			list.Add(pFunc);
		}

		foreach(CMD_G_FunctionOpen pFunc in list)
		{
			if(pFunc.iGrade <= iMasterGrade && pFunc.iTaskID == iTaskID)
			{
				SetFunc((FUNC)pFunc.iType, true);

				string szMsg;
				if(dictFuncPrompt.TryGetValue((int)pFunc.iType, out szMsg))
					ToastSingle.Show("开启了[00FF00]" + szMsg + "[-]功能");

				if(pFunc.iType == (int)FUNC.Sage)
				{
					NPCRole.Born("Sage");
				}
				else if(pFunc.iType == (int)FUNC.Saintess)
				{
					NPCRole.Born("Saintess");
				}
                else if(pFunc.iType == (int)FUNC.Blacksmith)
                {
                    NPCRole.Born("Blacksmith");
                }
				else if(pFunc.iType == (int)FUNC.ProfiteerModel)
				{
					NPCRole.Born("ProfiteerModel");
				}
				else if(pFunc.iType == (int)FUNC.TotemImage)
				{
					GuideConfig.GuideTotemImage();
				}

				Debug.Log("Func Unlock: " + (FUNC)pFunc.iType);
			}
		}
	}
	
	/// <summary>
	/// Runs only after login when the next level is "Town"; each step gets its own frame, and the
	/// announcement shows only on first entry.
	/// </summary>
	IEnumerator OnEnterTown()
	{
		if(Loading.NextLevelName == "Town" && EnterGame.LoginSuc)
		{
			if(EnterGame.mIsFirstEntry)
			{
				GameAnnouncementPanel.Create(true);
				yield return 0;
			}

			UpdateLayout();
			yield return 0;

			TaskListPanel.m_hinstance.DuplicateTaskLoad();
			yield return 0;

            GuidePrompt.StartCheckPrompt();
            yield return 0;

			EnterGame.EnterGuide();
			yield return 0;

			// Town music plays unless DuplicateMessage.m_ReOpen is set.
			if(!DuplicateMessage.m_ReOpen)
			{
				AudioMain.PlayMusicAudio(Loading.PreloadSceneMusic("Town"));
			}
		}
	}
}
