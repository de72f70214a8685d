/*
 * Slot for skill data. AddObj reads a CMD_G_SkillData, builds the object through the base slot,
 * and picks a state from two checks: whether the player has the skill and whether it is in use.
 * The Stat setter shows or hides the lock sprite and greys the object while it is locked. Toggle
 * swaps the back sprite skin and, when ckRoot is set, untoggles each sibling SkillSlot under it,
 * so this slot is left as the only toggled one.
 */
using System;
using UnityEngine;

public class SkillSlot : BaseSlot
{
	public enum STAT
	{
		Lock,
		Idle,
		Used,
	}

	public const string Prefab = "DynamicPrefabs/UIUnit/SkillSlot";

	public override string strObj
	{
		get { return "DynamicPrefabs/UIUnit/Skill"; }
	}

	public const float Width = 80.0f;
	public const float Height = 100.0f;

	bool mSelect = false;
	public bool Selected
	{
		set
		{
			mSelect = value;
		}
		get
		{
			return mSelect;
		}
	}

	STAT mStat = STAT.Lock;
	public STAT Stat
	{
		set
		{
			mStat = value;
			switch (mStat)
			{ 
				case STAT.Lock:		spLock.gameObject.SetActive(true);	break;
				case STAT.Idle:		spLock.gameObject.SetActive(false);	break;
				// Only the Used case changes spriteName; the Lock and Idle cases leave the sprite
				// with whatever name it already has.
				case STAT.Used:		spLock.gameObject.SetActive(true);	spLock.spriteName = "txt_yipeizhi"; break;
			}

			// Obj is null when no object sits directly under this slot, so the grey or white tint
			// is applied only to a held object.
			if (Obj)
				GlobalMethod.SetGameObjectColor(Obj.gameObject, (mStat == STAT.Lock) ? Color.grey : Color.white);
		}
		get
		{
			return mStat;
		}
	}

	public UISprite spLock = null;
	public GameObject ckRoot = null;
	void Awake()
	{
		mvToggle = MoveToggle.None;
	}
	protected override void OnClick()
	{
        // 添加特效
        if (((MasterWnd.Wnd as MasterSkill) != null) && GetPressed != this)
        {
            // In a MasterSkill window the highlight effect follows the pressed slot: the previous
            // pressed slot loses its effect before this one becomes GetPressed.
            if (GetPressed)
            {
                GlobalMethod.DeleteEffectAnimation(GetPressed.gameObject);
            }
            GetPressed = this;
            GlobalMethod.CreateEffectAnimation(this.gameObject, "DynamicPrefabs/UIEffects/ui_box", "jnq_");
        }


		if (bActivate)
		{
			// A locked slot is toggled only inside an ArmyWnd, but the item tip is shown whether
			// or not the slot is active.
			if (Stat != STAT.Lock || MasterWnd.Wnd as ArmyWnd != null)
                Toggle(true);
		}

		MasterWnd.Wnd.ShowItemTip(this);
	}

	public override void Toggle(bool bToggle)
	{
		object tmp = null;
		if (skin == null)
		{
			// The skin is looked up once, by the back sprite's current name, so the first Toggle
			// must run while that name is still a key of Unit.dictSkin; later calls reuse the
			// cached skin.
			if (Unit.dictSkin.TryGetValue(Back.spriteName, out tmp) == false)
			{
				Debug.LogError("Null Skin!");
				return;
			}
			skin = (Unit.STToggleSkin)tmp;
		}
		
		// 切换图片皮肤
		if (bToggle)
		{
			Back.spriteName = skin.toggle;	// 切换图片皮肤
		
			// 反选兄弟
			if (ckRoot)
			{
				SkillSlot[] arrSkill = ckRoot.GetComponentsInChildren<SkillSlot>();
                foreach (var slot in arrSkill)
				{
                    if (slot != this)
                        slot.Toggle(!bToggle);
                }
            }
		}
		else
		{
			Back.spriteName = skin.normal;	// 切换图片皮肤
		}
        Back.MakePixelPerfect();

		Selected = bToggle;
	}

	public override BaseObj AddObj(ValueType val, GameObject parent = null)
	{
		BaseObj obj = null;

		CMD_G_SkillData data = (CMD_G_SkillData)val;
		// An iID of 0 marks an empty slot: the held object is removed and null is returned.
		if (data.iID != 0)
		{
			obj = base.AddObj(data, parent);

            // In a MasterSkill window, a skill the player lacks stays Lock even when Used > 0;
            // otherwise Used > 0 gives Used, and anything else gives Idle.
            if ((MasterWnd.Wnd as MasterSkill) != null && !PlayerData.MyData.hasData(5, data.iID))
            {
                Stat = STAT.Lock;
            }
			else if (data.Used > 0)
			{
				Stat = STAT.Used;
			}
			else
				Stat = STAT.Idle;

			// Only Used slots start toggled; for the other slots, Toggle(false) resets the back
			// sprite to the normal skin.
			Toggle(Stat == STAT.Used);
		}
		else
		{
			RemoveObj();
		}

		return obj;
	}
}
