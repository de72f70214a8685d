/*
 * Builds the skill window from talent data. Each talent's first skill that fits the player's
 * occupation becomes a pooled SkillSlot. The slot goes in the row given by the skill's position,
 * and slotSkill maps skill ID to slot. The selected slots, at most one per position out of three,
 * feed the mana bar and the power number. On exit they are compared with the equipped skills and
 * sent if they differ. ShowItemTip fills the detail panel and records the chosen skill in the
 * static mSkill. Skills that still need a talent route the condition label and learn button to the
 * talent window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MasterSkill : MasterWnd
{
	private const int nPos = 3;

	static Skill mSkill;
	static public Skill SkillSeleted
	{ get { return mSkill; } }

	/// <summary>
	/// When set before the window opens, InitDisplay tags that skill's slot with the "txt_new"
	/// sprite and then resets this to 0.
	/// </summary>
	public static int newSkillID = 0;
	static int defaultSkillID = 0;
	
	public UILabel lbName;
	public UILabel lbMana;
	public UILabel lbDesc;
	public UILabel lbEffect;

	public UILabel lbCondition;
	public UISprite icoSkill;
	public UISprite bgSkill;

	public UILabel lbComboRate;
	public UISlider sliderMana;
	public Number numPower;
	
	public UIImageButton btnLearn;
	public GameObject[] goSkillRow;
	
	public XMap<int, System.Object> slotSkill = new XMap<int, System.Object>();

	void Awake()
	{
		GuideArrow.Pause();
		GlobalMethod.RegistObjectMessage(lbCondition.gameObject, gameObject, "GotoTalent", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnLearn.gameObject, gameObject, "GotoTalent", UIButtonMessage.Trigger.OnClick, true);
	}

	// Use this for initialization
	void Start()
	{
		ShowItemTip(null);
	}

	void Update()
	{
	}
	
	void GotoTalent()
	{
		// The condition text is set only for locked skills, so both the label and the learn button
		// do nothing otherwise.
		if (!string.IsNullOrEmpty(lbCondition.text))
		{
			MasterWnd.CreateNew("WndTalent");
		}
	}

	protected override IEnumerator InitDisplay()
	{
		yield return 1;

		// Create SkillSlots
		XMap<long, System.ValueType> dictSkill = PlayerData.MyData.GetDict(PlayerData.SKILL);
		// Fixed buffers hold up to 10 talent groups and 100 talents per group for the ScriptInfo
		// queries.
		int[] grps = new int[10];
		int[] talents = new int[100];
		int n = ScriptInfo.GetTalentGroupList(ref grps);
		int[] idx = new int[goSkillRow.Length];
		GameObject go = AssetBundleLoader.GetPrefab("DynamicPrefabs/UIUnit/SkillSlot");
		slotSkill.Clear();
		for (int i=0; i<n; i++)
		{
			int m = ScriptInfo.GetTalentList(grps[i], ref talents);
			for (int j = 0; j < m; j++)
			{
				List<G_TalentStatus> talList = new List<G_TalentStatus>();
				if (ScriptInfo.GetTalentStatus(talents[j], talList) > 0)
				{
					foreach (G_TalentStatus el in talList)
					{
						// A target of 0 matches every occupation. Any other target must equal the
						// player's.
						if (el.iTargetID != 0 && el.iTargetID != TownMain.MasterInfo.iOccupation)
						{
							continue;
						}
						if (el.iSkillID != 0)
						{
							G_SkillMain goal = new G_SkillMain();
							if (ScriptInfo.GetSkillMain(el.iSkillID, ref goal) != 0)
							{
								// iSkillPos is 1-based. Slots in a row stack 100 units apart in
								// the order they are found.
								int Row = goal.iSkillPos-1;
								int slotIndex = idx[Row]++;
								
								CMD_G_SkillData data = new CMD_G_SkillData();
								ValueType Value;
								// Learned skills use the player's saved data. Otherwise a blank
								// record carrying only the ID is used.
								if (dictSkill.TryGetValue(el.iSkillID, out Value))
								{
									data = (CMD_G_SkillData)Value;
								}
								data.iID = el.iSkillID;
								
								SkillSlot slot = BaseSlot.CreatePooled(goSkillRow[Row], go, data) as SkillSlot;
								slot.ckRoot = goSkillRow[Row];
								if (slot.Stat == SkillSlot.STAT.Lock)
								{
									Skill item = slot.Obj as Skill;
									item.depTalentID = el.iTalentID;
								}
								slot.name = slotIndex.ToString();
								slot.transform.localPosition = new Vector3(0, -100.0f * slotIndex, 0);
								
								// A duplicate skill ID is logged and kept out of slotSkill. Only
								// the first slot for an ID is tracked.
								if (slotSkill.ContainsKey(data.iID))
								{
									Debug.LogError("FK!! = " + data.iID + "<--" + el.iTalentID);
								} else {
									slotSkill.Add(data.iID, slot);
								}
							}
							
							// Stops after the first status that names a skill, even if that skill
							// lookup failed.
							break;
						}
					}
				}
			}
		}
		
		if (newSkillID != 0)
		{
			foreach (SkillSlot slot in slotSkill.Values)
			{
				Skill item = slot.Obj as Skill;

				if (newSkillID == item.Data.iID)
				{
					slot.spLock.gameObject.SetActive(true);
					slot.spLock.spriteName = "txt_new";
					break;
				}
			}
			
			newSkillID = 0;
			defaultSkillID = MasterData.getEquipedSkill()[0];
		} else
		{
			if (!PlayerData.MyData.hasData(PlayerData.SKILL, defaultSkillID))
			{
				// Leaves defaultSkillID on the last skill in the dictionary's iteration order. It
				// is unchanged if the player has no skills.
				foreach (CMD_G_SkillData skill in dictSkill.Values)
				{
					defaultSkillID = skill.iID;
				}
			}
		}
		
		UpdateDisplay(null);
		UpdateMana();
		GuideArrow.Continue();
	}
	
	override public void OnButtonExit(GameObject go)
	{
		// The talent selection is cleared and the equip check sent only when a GameObject is
		// passed.
		if (go)
		{
			MasterTalent.SelectedTalent = 0;
			SendEquipSkill();
		}
		base.OnButtonExit(go);
	}
	
	protected override void OnDestroy()
	{
		// Destroy Pooled Skill ONLY
		foreach (SkillSlot obj in slotSkill.Values)
		{
			obj.DestroyPooled();
		}
		base.OnDestroy();
	}

	SkillSlot[] getSelectedSlots()
	{
		List<SkillSlot> slots = new List<SkillSlot>();
		foreach (SkillSlot slot in slotSkill.Values)
		{
			if (slot.Selected)
			{
				slots.Add(slot);
			}
		}

		// Indexed by iSkillPos - 1. If two selected skills share a position, the later one in
		// slotSkill wins.
		SkillSlot[] slotList = new SkillSlot[nPos];
		foreach (var slot in slots)
		{
			Skill skill = slot.Obj as Skill;
			var skillbase = skill.getBase();
			slotList[skillbase.iSkillPos-1] = slot;
		}
		
		return slotList;
	}

	void SendEquipSkill()
	{
		int[] skills = new int[nPos];
		int[] equip = MasterData.getEquipedSkill();
		bool dirty = false;

		SkillSlot[] slots = getSelectedSlots();
		for (int i=0; i<slots.Length; i++)
		{
			// Empty positions send 0. A single mismatch with the equipped array at the same index
			// triggers the send. For example, a selection of {0,40,0} against equipped {0,40,0}
			// sends nothing.
			skills[i] = slots[i] != null ? (slots[i].Obj as Skill).Data.iID : 0;
			if (!dirty && skills[i] != equip[i])
			{
				dirty = true;
			}
		}

		if (dirty)
		{
			MasterMessage.Send("SendEquipSkill", skills);
		}
	}
	
	void UpdateMana()
	{
		int mpCost = 0, combo = 0;
		
		SkillSlot[] slots = getSelectedSlots();
		foreach (var slot in slots)
		{
			if (slot == null) continue;
			Skill skill = slot.Obj as Skill;
			var skillbase = skill.getBase();
			// iMpCost is stored negative, so it is negated to sum a positive cost.
			mpCost += -skillbase.iMpCost;
			combo += skillbase.iID;
		}
		
		CMD_G_BattleStatusData status = PlayerData.MyData.GetData<CMD_G_BattleStatusData>(PlayerData.BATTLE);
		if (mpCost > 0)
		{
			// For example, a max MP of 120 against a cost of 150 gives 0.8 and the label
			// "120/150". With no cost the bar is full.
			sliderMana.sliderValue = (float)status.iMaxMP / (float)mpCost;
		} else
		{
			sliderMana.sliderValue = 1f;
		}
		sliderMana.GetComponentInChildren<UILabel>().text = status.iMaxMP + "/" + mpCost;
		
		// The value shown is the plain sum of the selected skills' IDs.
		numPower.SetValue(combo.ToString());
	}

	override public void UpdateDisplay(System.Object obj)
	{		
	}
	
	override public void ShowItemTip(System.Object obj)
	{
		if (obj is SkillSlot)
		{
			if (SkillSeleted == null)
			{
				bgSkill.alpha=1f; icoSkill.alpha=1f;
			}
			
			SkillSlot slot = obj as SkillSlot;
			// UpdateMana runs before mSkill is reassigned. Locked skills skip it.
			if (slot.Stat != SkillSlot.STAT.Lock)
			{
				UpdateMana();
			}

			mSkill = slot.Obj as Skill;
			defaultSkillID = mSkill.Data.iID;

			G_SkillMain ski = mSkill.getBase();
			
			icoSkill.spriteName = "sk_" + ski.iIcon;
			lbName.text = GlobalMethod.getIDStr(ski.iID) + "【" + Converter.RealTrim(ref ski.szName) + "】";
			lbDesc.text = Converter.RealTrim(ref ski.szDesc);

			if (mSkill.depTalentID != 0)
			{
				lbCondition.text = "[ff0000]需要激活神器[-][0E7300]【" + Talent.GetNameByID(mSkill.depTalentID) + "】[-]";
				
				btnLearn.gameObject.SetActive(true);
				// Preselects the required talent so that GotoTalent opens the talent window on it.
				// OnButtonExit clears it again.
				MasterTalent.SelectedTalent = mSkill.depTalentID;
			} else
			{
				lbCondition.text = string.Empty;
				btnLearn.gameObject.SetActive(false);
			}
		} else
		{
			// Any non-slot argument, such as the null from Start, blanks the panel and clears the
			// selection.
			bgSkill.alpha= 0f; icoSkill.alpha=0f;
			
			lbName.text = string.Empty;
			lbMana.text = string.Empty;
			lbDesc.text = string.Empty;
			lbEffect.text = string.Empty;
			
			lbCondition.text = string.Empty;
			
			mSkill = null;
			btnLearn.gameObject.SetActive(false);
		}
	}
}
