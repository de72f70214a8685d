/*
 * Shows talent groups one page at a time. Each page places talent nodes at fixed slots on a
 * background map, links consecutive nodes with line sprites, and lets the player learn the next
 * talent. InitDisplay loads the learned-talent map and the group list, picks a starting page, then
 * runs InitPage/InitData to lay out the nodes. UpdateDisplay then gives every node a status and
 * sends OnClick to one of them; Prev and Next move currIdx and repeat that layout-then-update
 * order. AnimationGainTalent starts a chain of tween callbacks that share mTwArc and mTal. Static
 * helpers find the next unlearned talent and build group attribute text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MasterTalent : MasterWnd
{
	/// <summary>
	/// The learned talents from player data, looked up by talent ID; a key's presence is treated as
	/// learned. It is assigned only in InitDisplay, so every other member assumes InitDisplay has
	/// already run.
	/// </summary>
	private XMap<long, System.ValueType> m_TalentData;

	private const int off_x = 0;
	private const int off_y = 0;
	private const float scaleDura = 0.6f;

	/// <summary>
	/// Set from outside to preselect a talent. InitDisplay opens the page holding it and resets it
	/// to 0 after UpdateDisplay, which sends OnClick to it; when it is 0, UpdateDisplay clicks the
	/// available talents instead.
	/// </summary>
	public static int SelectedTalent = 0;
	/// <summary>
	/// Pool of node components reused across pages; list index equals the layout slot index used
	/// with UnitsV3.
	/// </summary>
	private List<Talent> listTalent = new List<Talent>();
	/// <summary>
	/// Filled by GetTalentGroupList up to its fixed capacity of 10; nGroup holds how many entries
	/// are valid.
	/// </summary>
	public int[] TalentGroupIDs = new int[10];
	/// <summary>
	/// -1 means no page chosen yet; InitDisplay replaces it before any page is built.
	/// </summary>
	public int currIdx = -1;
	public int nGroup = 0;

	#region 背景地图数据
	/// <summary>
	/// Background sprite per page, paired by index with MapV3 offsets; InitData clamps pages past
	/// the last entry to the last one.
	/// </summary>
	private static List<string> MapSpName = new List<string>()
	{
		"om_zousidun"			,
		"om_sancha"				,
		"om_zhanshengzhimao"	,
		"om_shenlichangmao"		,
		"om_yadiannaquanzhang"	,
		"om_dun"
	};
	private static List<Vector3> MapV3 = new List<Vector3>()
	{	
		new Vector3(	0f,   0f,	00f),
		new Vector3(	0f,    0f,	00f),
		new Vector3(	0f,   0f,	00f),
		new Vector3(	0f,   30f,	00f),
		new Vector3(	0f,   30f,	00f),
		new Vector3(	0f,    0f,	00f)
	};

	/// <summary>
	/// Node positions indexed [map, slot], six maps of ten slots each; InitData uses the same row
	/// for nodes and the connecting lines.
	/// </summary>
	private static Vector3[,] UnitsV3 = {
		{	//z=-3f
			new Vector3( 00f, -110f, -3f), 
			new Vector3( 55f,  -60f, -3f), 
			new Vector3( 75f,    0f, -3f),  
			new Vector3( 80f,   70f, -3f), 
			new Vector3(  0f,  120f, -3f), 
			new Vector3(-80f,   70f, -3f), 
			new Vector3(-75f,    0f, -3f), 
			new Vector3(-55f,  -60f, -3f), 
			new Vector3(  0f,  -30f, -3f), 
			new Vector3(  0f,   40f, -3f) 
		},
		{	//z=-3f
			new Vector3(-220f,  -80f, -3f), 
			new Vector3(-160f,  -20f, -3f), 
			new Vector3( -75f,  -80f, -3f), 
			new Vector3( -35f,  -18f, -3f), 
			new Vector3( -20f,   50f, -3f), 
			new Vector3(  60f,   18f, -3f), 
			new Vector3(  16f,  -60f, -3f), 
			new Vector3( 150f,  -12f, -3f), 
			new Vector3( 125f,   85f, -3f), 
			new Vector3( 210f,   72f, -3f) 
		},
		{	//z=-3f
			new Vector3(-255f,  -85f, -3f), 
			new Vector3(-210f,  -40f, -3f), 
			new Vector3(-150f,  -90f, -3f), 
			new Vector3( -80f,  -25f, -3f), 
			new Vector3(   0f,  -50f, -3f), 
			new Vector3(  10f,   60f, -3f), 
			new Vector3(  70f,   25f, -3f), 
			new Vector3( 135f,  -30f, -3f), 
			new Vector3( 145f,  100f, -3f), 
			new Vector3( 225f,   80f, -3f) 
		},
		{	//z=-3f
			new Vector3(-255f,  -93f, -3f), 
			new Vector3(-200f,  -70f, -3f), 
			new Vector3(-138f,  -45f, -3f), 
			new Vector3( -80f,  -20f, -3f), 
			new Vector3( -25f,  -18f, -3f), 
			new Vector3(  15f,   65f, -3f), 
			new Vector3(  60f,  -15f, -3f), 
			new Vector3( 100f,   50f, -3f), 
			new Vector3( 160f,   75f, -3f), 
			new Vector3( 230f,  100f, -3f) 
		},
		{	//z=-3f
			new Vector3(-195f, -100f, -3f), 
			new Vector3(-155f,  -40f, -3f), 
			new Vector3( -55f,  -55f, -3f), 
			new Vector3(   0f,    5f, -3f), 
			new Vector3(  80f,  -35f, -3f), 
			new Vector3( 155f,    5f, -3f), 
			new Vector3( 165f,   90f, -3f), 
			new Vector3(  80f,  145f, -3f), 
			new Vector3(   0f,  100f, -3f), 
			new Vector3(  80f,   50f, -3f) 
		},
		{	//z=-3f
			new Vector3(  55f,  -93f, -3f), 
			new Vector3( -40f,  -95f, -3f), 
			new Vector3( -85f,  -25f, -3f), 
			new Vector3( -50f,   30f, -3f), 
			new Vector3( -80f,   80f, -3f), 
			new Vector3(   5f,  110f, -3f), 
			new Vector3(   5f,  -45f, -3f), 
			new Vector3(  90f,  -25f, -3f), 
			new Vector3(  60f,   30f, -3f), 
			new Vector3(  90f,   80f, -3f) 
		}
	};

	#endregion
	
	GameObject goNextTalent;
	/// <summary>
	/// Written by UpdateDisplay for each unlearned talent whose prerequisite is learned, so the
	/// last such talent on the page wins; OnButtonLearn and CheckTalentLearnable compare against
	/// it.
	/// </summary>
	public static int NextTalent = 0;
	
	public UIImageButton btnLearn;
	public UIImageButton btnExtern;
	public UISprite	 spMap;
	public UILabel	 lbEffect;
	public UILabel	 lbTalent;
	public UILabel	 lbCaption;
	public UILabel	 lbGradeTips;
	public UISlider  sliTalent;
	public SkillSlot skillLearn;
	public GameObject btnPrev;
	public GameObject btnNext;
	public GameObject pnTalent;
	UIPanel pnDlg;

	/// <summary>
	/// Pauses the guide arrow until InitDisplay resumes it, and shows the learn button grey until a
	/// selection is evaluated.
	/// </summary>
	void Awake()
	{		
		GuideArrow.Pause();
		
		this.btnLearn.normalSprite = "bt_hui";
		this.btnLearn.hoverSprite  = "bt_hui";
		this.btnLearn.pressedSprite = "bt_hui";
		this.btnLearn.target.spriteName = this.btnLearn.normalSprite;
	}

	// Use this for initialization
	void Start () 
	{                                  
		this.CheckMasterFunc();
		
		lbEffect.text = string.Empty;
		lbTalent.text = string.Empty;
		lbCaption.text = string.Empty;
		lbGradeTips.text = string.Empty;
		spMap.gameObject.SetActive(false);

		// Child panel set at z -10 that hosts the group attribute dialog opened by ShowGroupAttr.
		pnDlg = NGUITools.AddChild<UIPanel>(this.gameObject);
		pnDlg.cachedTransform.localPosition = new Vector3(0f, 0f, -10f);
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Coroutine that prepares data, picks the start page, builds it, and only then wires the
	/// buttons, so no click can reach an unbuilt page.
	/// </summary>
	protected override IEnumerator InitDisplay()
	{
		m_TalentData = PlayerData.MyData.GetDict(PlayerData.TALENT);

		nGroup = ScriptInfo.GetTalentGroupList(ref TalentGroupIDs);

		// Waits a frame before touching the slider; the slider then shows full with potential over
		// 0 until a talent is selected.
		yield return 1;//必须加延时
		sliTalent.sliderValue = 1f;
		sliTalent.GetComponentInChildren<UILabel>().text = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE).iPotential + "/0";

		// Picks the first group with an unlearned talent; a nonzero SelectedTalent keeps the
		// search going. Example: group 0 all learned, talent 5 unlearned in group 1, 9 unlearned
		// in group 2, SelectedTalent 9: currIdx becomes 1, then 2 when 9 is found. If 9 were
		// learned, it would stay 1.
		bool found = false;
		for (int i = 0 ; i < nGroup && !found ; i ++)
		{
			int[] talents = new int[30];
			int nTalent = ScriptInfo.GetTalentList(TalentGroupIDs[i] , ref talents);
			for(int j = 0 ; j < nTalent ; j++)
			{
				if (!m_TalentData.ContainsKey(talents[j])) 
				{
					if (-1 == currIdx) currIdx = i;
					if (0 == SelectedTalent)
					{found = true; break;}
					else if (SelectedTalent == talents[j]) {currIdx = i; found = true; break;}
				}
			}
		}
		
		// Every talent learned (or no groups): fall back to the first page.
		if (-1 == currIdx) currIdx = 0;

		// Greys the arrow at an end page; with a single group only the Prev arrow is greyed,
		// because of the else.
		if (0 == currIdx)
			this.btnPrev.GetComponentInChildren<UISprite>().spriteName = "bt_jiantou2";
		else if (nGroup - 1 == currIdx)
			this.btnNext.GetComponentInChildren<UISprite>().spriteName = "bt_jiantou2";

		this.InitPage(currIdx);
		this.spMap.gameObject.SetActive(true);
		this.UpdateDisplay(null);
		SelectedTalent = 0;
		GuideArrow.Continue();

		GlobalMethod.RegistObjectMessage(this.btnPrev, this.gameObject, "OnButtonPrev", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(this.btnNext, this.gameObject, "OnButtonNext", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(this.btnLearn.gameObject, this.gameObject, "OnButtonLearn", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(this.btnExtern.gameObject, this.gameObject, "ShowGroupAttr", UIButtonMessage.Trigger.OnClick);
	}

	/// <summary>
	/// Tries to learn the talent currently selected on the Talent side.
	/// </summary>
	void OnButtonLearn()
	{
		int TalentID = Talent.SelectedID;
		if (this.m_TalentData.ContainsKey(TalentID))
		{
			Toast.Show("您已经激活了这个神器");
			return;
		}
		List<G_TalentStatus> T = Talent.getBase(TalentID);
		// The data stores iTalentNum as a negative amount; ShowItemTip shows its negation as the
		// required potential, so it is negated here too.
		int iTalentNum = -T[0].iTalentNum;
		int iCost = T[0].iMasterGrade;
		
		LackRes[] lacks = new LackRes[3];
		lacks[0] = new LackRes(4 , 1 , iCost);
		lacks[1] = new LackRes(0 , 6 , iTalentNum);
		// The third entry is filled only when the selection is not NextTalent; otherwise it stays
		// null.
		if (TalentID != NextTalent)	lacks[2] = new LackRes(1 , NextTalent , 1);
		// The learn request and guide refresh are sent only when CalcLackResource returns true.
		if (MasterData.CalcLackResource(ref lacks, true))
		{
			MasterMessage.Send("SendLearnTalent", null);
			GuidePrompt.RefreshPrompt("激活神器", null);
		}
	}
	
	/// <summary>
	/// Steps back one page, rebuilding and refreshing it, then updates both arrow sprites.
	/// </summary>
	void OnButtonPrev(GameObject go)
	{
		if (currIdx == 0) return;
		currIdx --;
		this.InitPage(currIdx);
		this.UpdateDisplay(null);
		if (0 == currIdx)
			this.btnPrev.GetComponentInChildren<UISprite>().spriteName = "bt_jiantou2";
		if (currIdx + 1 < nGroup)
			this.btnNext.GetComponentInChildren<UISprite>().spriteName = "bt_iantou1";
	}

	void OnButtonNext(GameObject go)
	{
		if (currIdx == nGroup - 1) return;
		currIdx ++;
		this.InitPage(currIdx);
		this.UpdateDisplay(null);
		if (currIdx + 1 == nGroup)
			this.btnNext.GetComponentInChildren<UISprite>().spriteName = "bt_jiantou2";
		if (currIdx > 0)
			this.btnPrev.GetComponentInChildren<UISprite>().spriteName = "bt_iantou1";
	}
	
	void ShowGroupAttr()
	{
		TalentGroupDlg.Show(this.pnDlg.gameObject);
	}

	/// <summary>
	/// Layout is deferred until the node prefab has loaded; startIdx is captured by the callback.
	/// </summary>
	void InitPage(int startIdx)
	{		
		AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/Talent", delegate(GameObject go){
			InitData(startIdx);
		});
	}
	void InitData(int startIdx)
	{	
		currIdx = startIdx;
		
		// Clamps the map index, e.g. startIdx 7 with six maps gives mapIdx 5, which also selects
		// the UnitsV3 row.
		int mapIdx = Mathf.Min(MapSpName.Count-1, startIdx);
		spMap.spriteName = MapSpName[mapIdx];
		spMap.cachedTransform.localPosition = MapV3[mapIdx];
		spMap.MakePixelPerfect();
		// The map starts fully transparent and fades to opaque over 0.25s.
		spMap.alpha = 0f;
		TweenAlpha.Begin(spMap.gameObject, 0.25f, 1f);
		
		int[] dataIDs = new int[30];
		int nData = ScriptInfo.GetTalentList(TalentGroupIDs[startIdx] , ref dataIDs);

		int posCount = 0;
		for (int i = 0 ; i < nData ; i ++)
		{
			
			List<G_TalentStatus> T = new List<G_TalentStatus>();
			// Talents with no status rows are skipped and take no slot, so posCount can lag behind
			// i.
			if (ScriptInfo.GetTalentStatus(dataIDs[i], T) == 0)
				continue;

			Talent talent = null;
			// The pool grows only once every existing node is in use; otherwise a hidden node is
			// reactivated.
			if (listTalent.Count == posCount)
			{
				GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/Talent", pnTalent);
				talent = go.GetComponent<Talent>();
				listTalent.Add(talent);
			}
			else
			{
				talent = listTalent[posCount];
				talent.gameObject.SetActive(true);
			}
			
			// The node is named by its talent ID so UpdateDisplay and AnimationGainTalent can find
			// it with FindChild.
			talent.name = T[0].iTalentID.ToString();
			talent.ID = T[0].iTalentID;

			TweenPosition.Begin(talent.gameObject, 0.25f, UnitsV3[mapIdx,posCount++]);
		}
		// Hides pooled nodes left over from a longer earlier page.
		for (int i = posCount ; i < listTalent.Count ; i ++)
		{
			listTalent[i].gameObject.SetActive(false);
		}

		// New lines take their atlas from the first pooled node, so at least one node must exist
		// by now.
		UIAtlas atlas = listTalent[00].GetComponentInChildren<UISprite>().atlas;
		// Line i joins slot i-1 to slot i and is named "Line"+i, so no Line0 is ever made;
		// existing lines are reused by name.
		for (int i = 1 ; i < nData ; i ++ )
		{
			Vector3 v3Begin = UnitsV3[mapIdx,i-1];
			Vector3 v3End   = UnitsV3[mapIdx,i];
			
			Transform t = pnTalent.transform.FindChild("Line"+i);
			UISprite sp;
			if (null != t)
			{
				sp = t.GetComponent<UISprite>();
				sp.gameObject.SetActive(true);
			}
			else
			{
				sp = NGUITools.AddSprite(pnTalent, atlas, "win_xian");
				sp.cachedTransform.localScale = new Vector3(5f, 5f, 1f);
				sp.name = "Line" + i;
			}
			
			sp.depth = 1;
			
			// Segment length, e.g. slots (0,-110) and (55,-60): dx 55, dy 50, length sqrt(5525)
			// about 74.3. That becomes the x scale; the line moves to the midpoint (27.5,-85) and
			// is rotated from +x toward the end slot.
			float dis = Mathf.Sqrt(Mathf.Pow(Mathf.Abs(v3Begin.x-v3End.x),2f)+Mathf.Pow(Mathf.Abs(v3Begin.y-v3End.y),2f));
			TweenScale.Begin(sp.gameObject, 0.25f, new Vector3(dis,5f,1f));
			TweenPosition.Begin(sp.gameObject, 0.25f, new Vector3((v3Begin.x+v3End.x)/2f,(v3Begin.y+v3End.y)/2f,0));
			TweenRotation.Begin(sp.gameObject, 0.25f, Quaternion.FromToRotation(Vector3.right, (v3End-v3Begin)));
		}
		// Hides extra lines from an earlier page, stopping at the first missing name since lines
		// are created in order.
		for (int i = Mathf.Max(nData, 1) ; i < UnitsV3.GetLength(1) ; i ++ )
		{
			Transform t = pnTalent.transform.FindChild("Line"+i);
			if (null == t) break;
			t.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Refreshes caption, grade tip and node statuses for the current page, then selects a node.
	/// </summary>
	public override void UpdateDisplay (object obj)
	{
		#region 更新神器,显示
		
		List<G_TalentGroup> lsTalG = new List<G_TalentGroup>();
		if (0 < ScriptInfo.GetTalentGroup(TalentGroupIDs[currIdx], lsTalG))
		{
			// The group name is stored as bytes and decoded as UTF-8.
			lbCaption.text = Encoding.UTF8.GetString(lsTalG[0].strName);
		}

		int[] talents = new int[30];
		int nTalent = ScriptInfo.GetTalentList(TalentGroupIDs[currIdx] , ref talents);

		List<G_TalentStatus> lsTalS = new List<G_TalentStatus>();
		// Only the first talent's required master grade decides the lock tip shown for the whole
		// page.
		ScriptInfo.GetTalentStatus(talents[0], lsTalS);
		if (lsTalS[0].iMasterGrade > TownMain.GetMasterInfo().iGrade)
			lbGradeTips.text = "领主等级达到[FF0000]" + lsTalS[0].iMasterGrade + "[-]后开放";
		else
			lbGradeTips.text = string.Empty;
		
		// Learned talents get status 0, talents with an unlearned prerequisite get 2, and the rest
		// get 1 and become NextTalent.
		for (int i = 0 ; i < nTalent ; i ++)
		{
			if (this.m_TalentData.ContainsKey(talents[i]))
			{
				foreach(Talent t in listTalent)
				{
					if(t.name != talents[i].ToString())continue;
					
					t.Status = 0;
				}
			}
			else
			{
				lsTalS = new List<G_TalentStatus>();
				ScriptInfo.GetTalentStatus(talents[i], lsTalS); 
				if (lsTalS[0].iPrevID != 0 && !this.m_TalentData.ContainsKey(lsTalS[0].iPrevID))
				{
					foreach(Talent t in listTalent)
					{
						if(t.name != talents[i].ToString())continue;
						t.Status = 2;
					}
					continue;
				}
				
				NextTalent = talents[i];
				goNextTalent = pnTalent.transform.FindChild(talents[i].ToString()).gameObject;
				goNextTalent.GetComponent<Talent>().Status = 1;

				if (SelectedTalent == 0)
				{
					// With no preselection, each available talent is clicked in turn, so the last
					// one clicked ends up selected.
					goNextTalent.SendMessage("OnClick");
				}
			}
		}
		
		// Runs after the loop, so a preselected talent's click wins over the automatic ones.
		if (SelectedTalent != 0)
			pnTalent.transform.FindChild(SelectedTalent.ToString()).gameObject.SendMessage("OnClick");
		
		#endregion
	}

	/// <summary>
	/// Fills the detail labels, slider and learn button for a clicked node.
	/// </summary>
	public override void ShowItemTip(object obj)
	{
		// A skill slot shows its skill tip; it then fails the Talent cast below and returns.
		if(obj is SkillSlot)
		{
			SkillSlot skill = obj as SkillSlot;
			if(skill.Obj)SkillTip.Show(Unit.goTemp,skill.Obj as Skill);
		}
		Talent T = obj as Talent;
		if (null == T)	return;
		
		UILabel lb = this.lbEffect;
		List<G_TalentStatus> Base = T.getBase();
		if (Base.Count > 0)
		{
			int potential = TownMain.GetMasterInfo().iPotential;
			G_TalentStatus GF = Base[0];
			// Green when potential covers the cost. Example: potential 30 and iTalentNum -50 give
			// 30-50 < 0, so red; the slider reads 0.6 and the label "30/50".
			string colorWeight = (potential + GF.iTalentNum >= 0 ? "[00FF00]" : "[FF0000]");
			this.sliTalent.sliderValue = (float) potential / (float) (-GF.iTalentNum);
			this.sliTalent.GetComponentInChildren<UILabel>().text = potential.ToString() + "/" + (- GF.iTalentNum);
			this.lbTalent.text = "[00FF00]【" + Converter.RealTrim(ref GF.strName) + "】[-]\n需要" + colorWeight + (- GF.iTalentNum) + "[-]潜能点"; 
			
			lb.text = GlobalMethod.getIDStr(GF.iTalentID);
			
			foreach (G_TalentStatus TS in Base )
			{
				// Entries with a target from 1 to 10 that differs from the player's occupation are
				// skipped; targets 0 and 11+ always show.
				if (TS.iTargetID < 11 && TS.iTargetID > 0 && TS.iTargetID != TownMain.MasterInfo.iOccupation) continue;
				
				if (TS.iHealth != 0)		lb.text += "\n" + strTalentStat(13, TS.iHealth);
				if (TS.iMana != 0)			lb.text += "\n" + strTalentStat(15, TS.iMana);
				if (TS.iStrength != 0)		lb.text += "\n" + strTalentStat(18, TS.iStrength);
				if (TS.iAgility != 0)		lb.text += "\n" + strTalentStat(19, TS.iAgility);
				if (TS.iIntellect != 0)	lb.text += "\n" + strTalentStat(20, TS.iIntellect);
				if (TS.iSpirit != 0)		lb.text += "\n" + strTalentStat(21, TS.iSpirit);
				if (TS.iAttack != 0)		lb.text += "\n" + strTalentStat(16, TS.iAttack);
				if (TS.iDefence != 0)		lb.text += "\n" + strTalentStat(17, TS.iDefence);
				
				if (Mathf.Abs(TS.fHitRate) > 0.000001f)			lb.text += "\n" + strTalentStat(22, TS.fHitRate);
				if (Mathf.Abs(TS.fDodgeRate) > 0.000001f)		lb.text += "\n" + strTalentStat(23, TS.fDodgeRate);
				if (Mathf.Abs(TS.fCritRate) > 0.000001f)		lb.text += "\n" + strTalentStat(24, TS.fCritRate);
				if (Mathf.Abs(TS.fResilient) > 0.000001f)		lb.text += "\n" + strTalentStat(25, TS.fResilient);
				if (Mathf.Abs(TS.fHealthPercent) > 0.000001f)	lb.text += "\n" + strTalentStat(14, TS.fHealthPercent);
				if (Mathf.Abs(TS.fDmgIncPercent) > 0.000001f)	lb.text += "\n" + strTalentStat(26, TS.fDmgIncPercent);
				if (Mathf.Abs(TS.fDmgDecPercent) > 0.000001f)	lb.text += "\n" + strTalentStat(27, TS.fDmgDecPercent);
				if (TS.iHPRecover != 0)    lb.text += "\n" + strTalentStat(41, TS.iHPRecover);
				if (TS.iMPRecover != 0)    lb.text += "\n" + strTalentStat(42, TS.iMPRecover);
				
				// Each remaining entry sets the skill slot's visibility, so the last entry
				// processed decides it.
				G_SkillMain skillInfo = new G_SkillMain();
				if (ScriptInfo.GetSkillMain(TS.iSkillID, ref skillInfo) != 0)
				{
					this.skillLearn.gameObject.SetActive(true);
					CMD_G_SkillData cSkillData  = new CMD_G_SkillData();
					cSkillData.iID	= skillInfo.iID;
					this.skillLearn.AddObj(cSkillData, null);
				}
				else
				{
					this.skillLearn.gameObject.SetActive(false);
				}
			}
		}
		
		// The learn button turns green only when the node's data status is 1 and the slider is
		// full, i.e. potential at least equals the cost. If Base was empty, the slider keeps its
		// previous value.
		if (T.Data.iStatus == 1 && this.sliTalent.sliderValue >= 1f)
		{
			this.btnLearn.normalSprite = "bt_lv";
			this.btnLearn.hoverSprite = "bt_lv";
			this.btnLearn.pressedSprite = "bt_cheng";
		}
		else
		{
			this.btnLearn.normalSprite = "bt_hui";
			this.btnLearn.hoverSprite = "bt_hui";
			this.btnLearn.pressedSprite = "bt_hui";
		}
		this.btnLearn.target.spriteName = this.btnLearn.normalSprite;
	}
	
	/// <summary>
	/// After the arc ends, plays a one-shot sprite animation whose end calls OnAnimationEnd, and
	/// starts scaling the node up to 1.2.
	/// </summary>
	void OnTweenArcFinished(UITweener tw)
	{
		UISpriteAnimationEx spAniEx = tw.gameObject.AddComponent<UISpriteAnimationEx>();
		spAniEx.SetCurSprite("4015_2_", false, OnAnimationEnd);
		spAniEx.AniOnce();
		spAniEx.mFPS = 11;
		
		TweenScale ts = mTal.gameObject.AddComponent<TweenScale>();
		ts.from = mTal.transform.localScale;
		ts.to = new Vector3(1.2f, 1.2f, 1f);
		ts.duration = 0.3f;
		ts.onFinished = OnTweenScaleLarge;
	}
	
	/// <summary>
	/// Removes the flying effect sprite and re-enables the learn button disabled in
	/// AnimationGainTalent.
	/// </summary>
	void OnAnimationEnd(GameObject go)
	{
		GameObject.Destroy(mTwArc.gameObject);
		GlobalMethod.SetColliderEnable(btnLearn.gameObject, true);
	}
	
	/// <summary>
	/// Scales the node back to 1 and removes the finished tween component so later TweenScales
	/// start clean.
	/// </summary>
	void OnTweenScaleLarge(UITweener tw)
	{
		TweenScale ts = mTal.gameObject.AddComponent<TweenScale>();
		ts.from = mTal.transform.localScale;
		ts.to = Vector3.one;
		ts.duration = 0.3f;
		ts.onFinished = OnTweenScaleSmall;
		GameObject.Destroy(tw);
	}
	
	/// <summary>
	/// Marks the gained node as learned and advances a page once every pooled node, hidden ones
	/// included, has status 0.
	/// </summary>
	void OnTweenScaleSmall(UITweener tw)
	{
		mTal.Status = 0;
		GameObject.Destroy(tw);
		
		foreach (Talent t in listTalent)
		{
			if (t.Status != 0) return;
		}
		OnButtonNext(null);
	}
	
	TweenArc mTwArc;
	Talent mTal;
	/// <summary>
	/// Flies an effect sprite from the slider's parent to the node, plays sound and a toast, and
	/// blocks the learn button until OnAnimationEnd. mTal and mTwArc are shared by the callbacks,
	/// so a second call before the chain finishes overwrites them.
	/// </summary>
	public void AnimationGainTalent(int talentID)
	{
		mTal = pnTalent.transform.FindChild(talentID.ToString()).GetComponent<Talent>();
		
		// The z offsets of -3 and -1 keep the effect apart in depth from the slider and the node.
		Vector3 src = sliTalent.transform.parent.localPosition + new Vector3(0, 0, -3);
		Vector3 dst = mTal.transform.localPosition - new Vector3(0, 0, 1);
		UISprite sprite = NGUITools.AddSprite(pnTalent, null, "4015_1");
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/UIEffects/ui_4015", sprite, delegate(UIAtlas atlas, UISprite s){
			if(s)
			{
				mTwArc = s.gameObject.AddComponent<TweenArc>();
				mTwArc.from = src;
				mTwArc.to = dst;
				mTwArc.duration = 1f;
				mTwArc.onFinished = OnTweenArcFinished;
				mTwArc.directToDest = true;
				mTwArc.method = UITweener.Method.EaseInOut;
			}
		});
		
		// Status 1 keeps the all-zero check in OnTweenScaleSmall from passing until this node's
		// chain ends.
		mTal.Status = 1;
		GlobalMethod.SetColliderEnable(btnLearn.gameObject, false);
		G_TalentStatus G = mTal.getBase()[0];
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_ARMYUP);
		Toast.Show("获得[00FF00]" + Converter.RealTrim(ref G.strName) + "[-]");
	}

	//检查奖励是否能学习
	public int CheckTalentLearnable(ref int iTalentID)
	{		
		// An already learned talent reports -1 through the ref and returns 0.
		if (this.m_TalentData.ContainsKey(iTalentID))
		{
			iTalentID = -1;
			return 0;
		}			
		
		int iTalentNum = 0;
		
		List<G_TalentStatus> T = new List<G_TalentStatus>();
		
		ScriptInfo.GetTalentStatus(iTalentID, T);
		if (null != T)
		{
			// On return the ref holds 0 if the talent is NextTalent, otherwise NextTalent's ID.
			if (iTalentID == NextTalent)
				iTalentID = 0;
			else 
				iTalentID = NextTalent;//直接激活
		
			// Returns potential minus cost, e.g. -50 + 30 = -20; a negative result means potential
			// falls short.
			iTalentNum = T[0].iTalentNum + TownMain.MasterInfo.iPotential;			
		}
		
		return iTalentNum;
	}
	
	/// <summary>
	/// Scans groups in order for the first unlearned talent with status rows and returns its
	/// iTalentNum. id is negated when the player's grade is below its requirement; both are 0 if
	/// none is found.
	/// </summary>
	public static int GetNextTalentNum(out int id)
	{				
		int[] TalentGroupIDs = new int[10];
		int nGroup = ScriptInfo.GetTalentGroupList(ref TalentGroupIDs);
			
		id = 0;
		int playerLevel = TownMain.MasterInfo.iGrade;
		for (int i = 0 ; i < nGroup ; i ++)
		{
			int[] talents = new int[30];
			int nTalent = ScriptInfo.GetTalentList(TalentGroupIDs[i] , ref talents);
			for(int j = 0 ; j < nTalent ; j++)
			{
				if(PlayerData.MyData.hasData(PlayerData.TALENT, talents[j]) != true)
				{	
					List<G_TalentStatus> Talents = new List<G_TalentStatus>();
					if(ScriptInfo.GetTalentStatus(talents[j], Talents) > 0)
					{
						id = Talents[0].iTalentID;
						if (Talents[0].iMasterGrade > playerLevel)
							id = -id;
						return Talents[0].iTalentNum;
					}
				}
			}
		}
		
		return 0;
	}

	
	//属性转描述
	static string strTalentStat(int statID, float statValue)
	{
		string strStat = string.Empty;
		if(GWord.dictAttrType.TryGetValue(statID,out strStat))
		{
			string vstr = EquipmentTip.AttrFormat(statID, statValue, false);
			string desc = "[FFEEAC]" + strStat + "：[-][00FF00]+"+vstr+"[-]";
			return desc;
		}
		return string.Empty;
	}

	//属性转描述
	static string strGroupStat(int statID, float statValue)
	{
		string strStat = string.Empty;
		if(GWord.dictAttrType.TryGetValue(statID,out strStat))
		{
			string vstr = EquipmentTip.AttrFormat(statID, statValue, false);
			string desc = "[0E7300]" + strStat + "： +" + vstr + "[-]";
			return desc;
		}
		return string.Empty;
	}

	/// <summary>
	/// Sums the stats of all rows of the given groups per target and returns one text block per
	/// target.
	/// </summary>
	static public string MakeGroupAttr(int[] groupIDs)
	{		
		List<G_TalentGroup> groupList = new List<G_TalentGroup>();
		XMap<int, object> groupAll = new XMap<int, object>();		
		foreach (int id in groupIDs)
		{
			groupList.Clear();
			if (0 < ScriptInfo.GetTalentGroup(id, groupList))
			{
				foreach (G_TalentGroup temp in groupList )
				{
					object obj = null;
					G_TalentGroup info;
					// The first row for a target starts a fresh record; later rows add to the
					// stored one.
					if (!groupAll.TryGetValue(temp.iTargetID, out obj))
					{
						info = new G_TalentGroup();
						info.iTargetID = temp.iTargetID;							
					}
					else
					{
						info = (G_TalentGroup)obj;
					}
					
					if (temp.iHealth != 0)					info.iHealth += temp.iHealth;
					if (temp.iMana != 0)					info.iMana += temp.iMana;
					if (temp.iStrength != 0)				info.iStrength += temp.iStrength;
					if (temp.iAgility != 0)				info.iAgility += temp.iAgility;
					if (temp.iIntellect != 0)				info.iIntellect += temp.iIntellect;
					if (temp.iSpirit != 0)					info.iSpirit += temp.iSpirit;
					if (temp.iAttack != 0)					info.iAttack += temp.iAttack;
					if (temp.iDefence != 0)				info.iDefence += temp.iDefence;	
					if (Mathf.Abs(temp.fHitRate) > 0.000001f)		info.fHitRate += temp.fHitRate;
					if (Mathf.Abs(temp.fDodgeRate) > 0.000001f)	info.fDodgeRate += temp.fDodgeRate;
					if (Mathf.Abs(temp.fCritRate) > 0.000001f)		info.fCritRate += temp.fCritRate;
					if (Mathf.Abs(temp.fResilient) > 0.000001f)	info.fResilient += temp.fResilient;
					if (Mathf.Abs(temp.fHealthPercent) > 0.000001f) info.fHealthPercent += temp.fHealthPercent;
					if (Mathf.Abs(temp.fDmgIncPercent) > 0.000001f) info.fDmgIncPercent += temp.fDmgIncPercent;
					if (Mathf.Abs(temp.fDmgDecPercent) > 0.000001f) info.fDmgDecPercent += temp.fDmgDecPercent;
					if (temp.iHPRecover != 0)					info.iHPRecover += temp.iHPRecover;
					if (temp.iMPRecover != 0)					info.iMPRecover += temp.iMPRecover;
					// The last nonzero skill ID seen for a target wins rather than being summed.
					if (temp.iSkillID != 0)					info.iSkillID = temp.iSkillID;
						
					// The record is written back each time, so the map holds the summed values
					// whatever the cast returned.
					if (groupAll.ContainsKey(temp.iTargetID))
						groupAll[info.iTargetID] = info;
					else
						groupAll.Add(info.iTargetID, info);
				}
			}
		}
		
		string strAttr = string.Empty;
		foreach (G_TalentGroup info in groupAll.Values)
		{
			strAttr += "[692A00]" + Talent.TargetMap[info.iTargetID] + "获得:[-]";
			
			if (info.iHealth != 0)					strAttr += "\n" + strGroupStat(13, info.iHealth);
			if (info.iMana != 0)					strAttr += "\n" + strGroupStat(15, info.iMana);
			if (info.iStrength != 0)				strAttr += "\n" + strGroupStat(18, info.iStrength);
			if (info.iAgility != 0)					strAttr += "\n" + strGroupStat(19, info.iAgility);
			if (info.iIntellect != 0)				strAttr += "\n" + strGroupStat(20, info.iIntellect);
			if (info.iSpirit != 0)					strAttr += "\n" + strGroupStat(21, info.iSpirit);
			if (info.iAttack != 0)					strAttr += "\n" + strGroupStat(16, info.iAttack);
			if (info.iDefence != 0)					strAttr += "\n" + strGroupStat(17, info.iDefence);
			if (Mathf.Abs(info.fHitRate) > 0.000001f)		strAttr += "\n" + strGroupStat(22, info.fHitRate);
			if (Mathf.Abs(info.fDodgeRate) > 0.000001f)	strAttr += "\n" + strGroupStat(23, info.fDodgeRate);
			if (Mathf.Abs(info.fCritRate) > 0.000001f)		strAttr += "\n" + strGroupStat(24, info.fCritRate);
			if (Mathf.Abs(info.fResilient) > 0.000001f)	strAttr += "\n" + strGroupStat(25, info.fResilient);
			if (Mathf.Abs(info.fHealthPercent) > 0.000001f) strAttr += "\n" + strGroupStat(14, info.fHealthPercent);
			if (Mathf.Abs(info.fDmgIncPercent) > 0.000001f)	strAttr += "\n" + strGroupStat(26, info.fDmgIncPercent);
			if (Mathf.Abs(info.fDmgDecPercent) > 0.000001f)	strAttr += "\n" + strGroupStat(27, info.fDmgDecPercent);
			if (info.iHPRecover != 0)					strAttr += "\n" + strGroupStat(41, info.iHPRecover);
			if (info.iMPRecover != 0)					strAttr += "\n" + strGroupStat(42, info.iMPRecover);
			
			G_SkillMain skillMain = new G_SkillMain();
			ScriptInfo.GetSkillMain(info.iSkillID, ref skillMain);
			// The skill name is added only for a nonzero skill ID; the description is added only
			// when the second lookup succeeds. Each target block ends with a blank line.
			if (info.iSkillID != 0)
			{
				strAttr += "\n技能[" + Converter.RealTrim(ref skillMain.szName) + "]";
			}
			
			G_SkillMain skillInfo = new G_SkillMain();
			if (ScriptInfo.GetSkillMain(info.iSkillID, ref skillInfo) != 0)
			{
				strAttr += "\n" + "[00ffff]" + Converter.RealTrim(ref skillInfo.szDesc); 
			}
			strAttr += "\n\n";
		}	
		
		return strAttr;
	}
}
