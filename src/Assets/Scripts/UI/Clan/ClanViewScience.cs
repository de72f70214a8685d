/*
 * Shows the clan science (bless) entries and filters them by army type. The InitDisplay coroutine
 * builds one ArmySlot per distinct army camp grade, with grade 0 standing for the player's own
 * occupation, and fills the slots with the player's armies. It then creates one ClanScience entry
 * per bless and clicks the remembered slot. ShowItemTip stores the chosen army's camp grade and
 * calls Filter, which shows the matching entries in a 3-column grid. UpdateDisplay refreshes the
 * contribution label, any changed science entry and an open bless dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ClanViewScience : ClanWndView
{	
	private const int COL = 3;

	public UIImageButton	btnDescription;

	public UIPanel	pnSci;
	
	public UILabel	lbDonate;

	/// <summary>
	/// Maps an army camp grade to its ArmySlot, boxed as object; key 0 holds the slot for the
	/// player's occupation.
	/// </summary>
	protected XMap<int, object> dictArmySlot = new XMap<int,object>();

	List<ClanScience>		listEntry	 = new List<ClanScience>();
	
	private UIPanel pnDlg;
	
	/// <summary>
	/// Static, so the last selected camp grade outlives this window and chooses which slot
	/// InitDisplay clicks next time; 0 picks the occupation slot.
	/// </summary>
	private static int defaultArmy = 0;
	
	void Awake()
	{
		GuideArrow.Pause();
	}
	
	// Use this for initialization
	void Start () 
	{
		GlobalMethod.RegistObjectMessage(btnDescription.gameObject, this.gameObject, "onButtonDescription", UIButtonMessage.Trigger.OnClick, true);

		// Dialogs are opened into this child panel, which is moved to z -10 so they sit in front
		// of the window content.
		pnDlg = NGUITools.AddChild<UIPanel>(this.gameObject);
        pnDlg.name = "pnDialog";
        pnDlg.cachedTransform.localPosition = new Vector3(0, 0, -10);
		
		UpdateDisplay(null);
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	void onButtonDescription()
	{
		ClanDlgDescription.Show(pnDlg.gameObject);
	}
	
	/// <summary>
	/// Places an entry in a 3-column grid by its visible rank; for example, index 4 gives row 1,
	/// column 1, at (Size.x, -Size.y).
	/// </summary>
	void AlignEntry(ClanScience entry, int index)
	{
        int r = index / 3;
        int c = index % 3;
		 
        entry.cachedTransform.localPosition = new Vector3(c * ClanScience.Size.x, - r * ClanScience.Size.y, 0);
	}
	
	/// <summary>
	/// An entry of addition type 2 is shown when its object matches type, or when its object is 0
	/// and type is the player's occupation. Type 1 entries are shown only for the occupation. Rank
	/// counts only shown entries, so the grid has no gaps.
	/// </summary>
	void Filter(int type, bool bActive)
	{
		int rank = 0;
		foreach(ClanScience item in listEntry)
		{
			G_FightTeamBless jianyu = new G_FightTeamBless();
            FightTeamStructs.G_GetFightTeamBless(item.Data, ref jianyu);
			if (jianyu.iAdditionType == 2)
			{
                if ((jianyu.iAdditionObj == 0 && type == TownMain.GetMasterInfo().iOccupation) || jianyu.iAdditionObj == type)
				{
                    item.gameObject.SetActive(true);
					AlignEntry(item, rank);
					rank++;
				}
				else
				{
                    item.gameObject.SetActive(false);
				}
			}
			else if (jianyu.iAdditionType == 1)
			{
                if (type == TownMain.GetMasterInfo().iOccupation)
				{
                    item.gameObject.SetActive(true);
					AlignEntry(item, rank);
					rank++;
				}
				else
				{
                    item.gameObject.SetActive(false);
				}
			}
		}
		
		// Scrolls the science list back to its start once the visible set has changed.
		pnSci.GetComponent<UIDraggablePanel>().ResetPosition();	
	}
	
	/// <summary>
	/// Slot lists are parallel: index 0 is grade 0 with the occupation as its icon, then the first
	/// army found for each new camp grade.
	/// </summary>
	protected override IEnumerator InitDisplay()
	{
		CMD_G_MasterData md = PlayerData.MyData.GetData<CMD_G_MasterData>();

        int[] armys = new int[100];
        int n = ScriptInfo.GetArmyList(ref armys);

		List<int> liArmyType = new List<int>();
		List<int> liArmyID = new List<int>();
		liArmyType.Add(0);
		liArmyID.Add(md.iOccupation);
		for (int i = 0; i < n; i++)
		{	
			G_Army armyBase = new G_Army();
			if (ScriptInfo.GetArmyBase(armys[i], ref armyBase)
			    && !liArmyType.Contains(armyBase.iArmyCampGrade))
			{
				liArmyType.Add(armyBase.iArmyCampGrade);
				liArmyID.Add(armys[i]);
			}
		}
	    
		// Suspends the coroutine until a later frame before the slots and entries are
		// instantiated.
		yield return 1;
		

		ArmySlot[] armySlots = AssetBundleLoader.AddChildren<ArmySlot>(pnClip.gameObject, "DynamicPrefabs/UIUnit/ArmySlot", liArmyType.Count);
		for (int i = 0; i < liArmyType.Count;i++)
		{
			ArmySlot slot = armySlots[i];    
			slot.AddObj(new CMD_G_ArmyInfo(){iArmyID = liArmyID[i], iArmyGrade = 1}, null);
			// The y offset is taken before the slot is added to dictArmySlot, so slots stack 100
			// units apart.
			slot.cachedTransform.localPosition = new Vector3(0, - 100 * dictArmySlot.Count, 0);
			
            slot.name  = liArmyType[i].ToString();
            dictArmySlot.Add(liArmyType[i], slot);
		}
		
		XMap<long, ValueType> dictArmy = PlayerData.MyData.GetDict(PlayerData.ARMY);
           
		foreach (CMD_G_ArmyInfo info in dictArmy.Values)
        {
			G_Army armyBase = new G_Army();
			ScriptInfo.GetArmyBase(info.iArmyID, ref armyBase);
			
			object obj = null;
			// Armies whose camp grade has no slot are left out.
			if (dictArmySlot.TryGetValue(armyBase.iArmyCampGrade, out obj))
			{
				ArmySlot slot = (ArmySlot)obj;
				slot.AddObj(info, null);
			}
        }
	    
        int[] scNum = new int[100];
        n = FightTeamStructs.GetBlessList(ref scNum);
	    
		ClanScience[] sciences = AssetBundleLoader.AddChildren<ClanScience>(pnSci.gameObject, "DynamicPrefabs/UIUnit/ClanScience", n);

		for (int i = 0; i < n; i++)
		{	
			ClanScience entry = sciences[i];
			entry.Init(scNum[i]);
            entry.name = scNum[i].ToString();
			listEntry.Add(entry);
		}
		
		
		// Clicks the slot for the remembered grade, or the first slot if there is none.
		object o = null;
		if (dictArmySlot.TryGetValue(defaultArmy, out o))
		{
			ArmySlot slot = (ArmySlot)o;
			slot.SendMessage("OnClick");
		}
		else
		{
			armySlots[0].SendMessage("OnClick");	
		}

		GuideArrow.Continue();

	}

	public override void ShowItemTip(object obj)
	{
		Army a = obj as Army;
		if ((a as Army))
        {
			// The flag ID becomes the type that Filter matches against.
			int flag = ElmWndPower.UnitID2FlagID(a.Data.iArmyID);
			
			bool bActive = false;
			UISprite sp = a.gameObject.GetComponentInChildren<UISprite>();
			if (sp.color == Color.white) bActive = true;
			
			G_Army armyBase = new G_Army();
			if (ScriptInfo.GetArmyBase(a.Data.iArmyID, ref armyBase))
			{
				defaultArmy = armyBase.iArmyCampGrade;
			}
			
			Filter(flag, bActive);
		}
	}
	
	/// <summary>
	/// Start calls this with null. A NumberScience argument re-initialises the entry that has the
	/// same science ID.
	/// </summary>
	public override void UpdateDisplay(object obj)
	{
		CalcStatus();
		
		CMD_G_FightTeamMember member = ClanData.MyData.GetData<CMD_G_FightTeamMember>(ClanData.MEMBER, PlayerData.MyData.UserID);
		lbDonate.text = "我的贡献值：[0E7300]" + member.iContribution.ToString() + "[-]";
		if (obj is NumberScience)
		{
			NumberScience tmp = (NumberScience)obj;
			foreach (ClanScience entry in listEntry)
			{
				if (entry.Data == tmp.iScienceID)
				{
					entry.Init(tmp.iScienceID);	
				}		
  			}		
		}

		ClanDlgBless b = Unit.goTemp.GetComponentInChildren<ClanDlgBless>();
		if (b)
		{
			b.UpdateDisplay();	
		}
	}

	/// <summary>
	/// A zero argument matches any value. The first bless that passes every non-zero test is
	/// returned, so (2, 0, 5) returns the first bless with attribute 5 and addition type 2.
	/// </summary>
	public static int GetBlessIDByAttrID(int iAdditionType, int iAdditionObj, int iAtrID)
	{	
        int[] scNum = new int[100];
        int n = FightTeamStructs.GetBlessList(ref scNum);
		
		G_FightTeamBless bless = new G_FightTeamBless();
        for (int i = 0; i < n; i++)
        {
            FightTeamStructs.G_GetFightTeamBless(scNum[i], ref bless);
			
			if (iAtrID == 0 || bless.iAttrID == iAtrID)
			{
				if (iAdditionType == 0 || iAdditionType == bless.iAdditionType)
				{
					if (iAdditionObj == 0 || iAdditionObj == bless.iAdditionObj)
					{
						return scNum[i];
					}
				}
			}
        }
	
        // With no match this falls back to the first listed bless, or to 0 if the list is empty.
        return scNum[0];
	}
}
