/*
 * Fills a player profile panel from a PVPUserInfo record. It sets the name with an optional VIP
 * prefix, level, team, rank, attack and defence, enchant stars, six equipment slots, an animated
 * class portrait, a heraldry flag effect, power numbers and HP/MP bars. Init drives all of it. The
 * static SetHeraldryEffectType overloads combine the equip skills of up to six items into
 * Dark/Light flags and load a looping effect atlas for that combination; the armyID overload first
 * gathers those items from the local player's data. Both atlas loads finish in callbacks that set
 * up frame animation on the sprite.
 */
using System;
using UnityEngine;

public class ViewPlayerBaseInfo : MonoBehaviour
{
	public UISprite mAniMaster;

	public UISprite mFlagEffect;

	public UILabel mLabelName;

	public UILabel mLabelLevel;

	public UILabel mLabelClan;

	public UILabel mLabelRank;

	public UILabel mLabelAttack;

	public UILabel mLabelDefence;

	public UISlider mSliderHp;

	public UISlider mSliderMp;

	/// <summary>
	/// Init walks indexes 0 to 5 and reads each slot's GameObject name as the equipment index that
	/// slot shows.
	/// </summary>
	public EquipSlot[] mSlotEquip;

	public Number mNumPower;

	public Number numTotalPower;

	/// <summary>
	/// Needs at least as many sprites as there are qualifying enchant entries, because Init lights
	/// them in order with no bounds check.
	/// </summary>
	public UISprite[] mSpriteEnchantStar;

	public static bool mIsMove;

	private static AssetBundleLoader.DelegateAtlas vs;

	public static GameObject mGo;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Init(ref PVPUserInfo userInfo)
	{
		G_ClassStatus g_ClassStatus = new G_ClassStatus();
		ScriptInfo.GetClassStatus(userInfo.iOccupation, ref g_ClassStatus);
		string text = string.Empty;
		// The prefix is added only for VIP level above 0; level 3 gives "[FFFF00][VIP3][-]" in
		// front of the name.
		if (userInfo.iVIPLevel > 0)
		{
			text = "[FFFF00][VIP" + userInfo.iVIPLevel + "][-]";
		}
		this.mLabelName.text = text + userInfo.cUserName;
		this.mLabelLevel.text = userInfo.iGrade.ToString();
		// Cleared first so that a null or empty team leaves no text from an earlier Init.
		this.mLabelClan.text = string.Empty;
		if (userInfo.cFightTeam != null)
		{
			string text2 = userInfo.cFightTeam;
			if (!string.IsNullOrEmpty(text2))
			{
				this.mLabelClan.text = "< " + text2 + " >";
			}
		}
		G_RankStatus g_RankStatus = new G_RankStatus();
		ScriptInfo.GetRankStatus(userInfo.iRank, ref g_RankStatus);
		this.mLabelRank.text = Converter.Bytes2String(g_RankStatus.strName);
		this.mLabelAttack.text = "攻击：[692A00]" + userInfo.iAttack.ToString() + "[-]";
		this.mLabelDefence.text = "防御：[692A00]" + userInfo.iDefence.ToString() + "[-]";
		// num counts lit stars: each of the 18 enchant entries with iIDX 3 and grade 0 or more
		// lights the next star, so three such entries light stars 0, 1 and 2.
		int num = 0;
		for (int i = 0; i < 18; i++)
		{
			if (userInfo.enchantData[i].iIDX == 3 && userInfo.enchantData[i].iGrade >= 0)
			{
				this.mSpriteEnchantStar[num].spriteName = "win_xingxing1";
				num++;
			}
		}
		// Each slot is emptied, then gets the equipped item whose iIndex equals the slot's name
		// parsed as a number; a slot named "3" takes the item with iIndex 3.
		for (int j = 0; j < 6; j++)
		{
			this.mSlotEquip[j].RemoveObj(null);
			for (int k = 0; k < 6; k++)
			{
				int iIndex = 0;
				// A name that does not parse leaves iIndex at 0, so that slot matches an item
				// whose iIndex is 0.
				int.TryParse(this.mSlotEquip[j].gameObject.name, out iIndex);
				if (iIndex == userInfo.EquipedItemData[k].iIndex)
				{
					this.mSlotEquip[j].itemIndex = 0;
					this.mSlotEquip[j].AddObj(userInfo.EquipedItemData[k], null);
					// EquipmentInfo is read at the same position k, so it must run parallel to
					// EquipedItemData.
					this.mSlotEquip[j].Obj.ExtraData = userInfo.EquipmentInfo[k];
					break;
				}
			}
		}
		// Occupation 0 or below falls back to 1, giving the path
		// "DynamicPrefabs/BattleUnit/Masters/1/ma1".
		int iOccupation = (userInfo.iOccupation <= 0) ? 1 : userInfo.iOccupation;
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + iOccupation.ToString() + "/ma" + iOccupation.ToString(), this.mAniMaster, delegate(UIAtlas atlas, UISprite sp)
		{
			// The sprite may be gone by the time the atlas arrives. The animation component is
			// added only if it is missing, so repeated Init calls reuse it, looping the "daiji_"
			// frames at 4 fps.
			if (sp)
			{
				sp.spriteName = "daiji_1";
				this.mAniMaster.MakePixelPerfect();
				UISpriteAnimationEx component = sp.gameObject.GetComponent<UISpriteAnimationEx>();
				if (component == null)
				{
					component = sp.gameObject.AddComponent<UISpriteAnimationEx>();
				}
				component.mFPS = 4;
				component.m_bIsLoop = true;
				component.namePrefix = "daiji_";
			}
		});
		ViewPlayerBaseInfo.SetHeraldryEffectType(this.mFlagEffect, userInfo.EquipedElmData);
		this.mNumPower.SetValue(userInfo.iFightingPower.ToString());
		this.numTotalPower.SetValue(userInfo.iAllFightingPower.ToString());
		this.mSliderHp.sliderValue = 1f;
		// The MP bar assumes a maximum of 100: iMaxMP 40 gives 0.4 and the label "40/100", while
		// the HP bar is always shown full.
		this.mSliderMp.sliderValue = (float)userInfo.iMaxMP / 100f;
		UILabel componentInChildren = this.mSliderHp.GetComponentInChildren<UILabel>();
		componentInChildren.text = userInfo.iMaxHP.ToString();
		UILabel componentInChildren2 = this.mSliderMp.GetComponentInChildren<UILabel>();
		componentInChildren2.text = userInfo.iMaxMP.ToString() + "/100";
	}

	public void SetItem(CMD_G_ItemData item, CMD_G_EquipData equip, int iSlot)
	{
		item.iIndex = 0;
		// Nothing is added when the slot reference is null or the item ID is 0.
		if (null != this.mSlotEquip[iSlot] && item.iID != 0)
		{
			this.mSlotEquip[iSlot].AddObj(item, null);
		}
	}

	public static void SetHeraldryEffectType(UISprite sp, CMD_G_ItemData[] equipedElmData)
	{
		if (equipedElmData == null)
		{
			return;
		}
		BattleUnit.HeraldryEffectType heraldryEffectType = BattleUnit.HeraldryEffectType.Null;
		// Reads at most six items; a 4-item array is read in full, a 9-item array only to 6.
		int num = (6 <= equipedElmData.Length) ? 6 : equipedElmData.Length;
		for (int i = 0; i < num; i++)
		{
			G_ItemBase g_ItemBase = new G_ItemBase();
			if (ScriptInfo.GetItemBase(equipedElmData[i].iID, ref g_ItemBase))
			{
				// iEquipSkill 1 adds Dark and 2 adds Light; items with both give Dark|Light. Other
				// values, and items unknown to ScriptInfo, add nothing.
				switch (g_ItemBase.iEquipSkill)
				{
				case 1:
					heraldryEffectType |= BattleUnit.HeraldryEffectType.Dark;
					break;
				case 2:
					heraldryEffectType |= BattleUnit.HeraldryEffectType.Light;
					break;
				}
			}
		}
		// The atlas is cleared first, so no effect remains when the combination has no entry;
		// otherwise the "sk_" frames loop at 10 fps.
		sp.atlas = null;
		if (BattleUnit.mHeraldryDeadEffect.ContainsKey((int)heraldryEffectType))
		{
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/SkillEffects/sk_" + BattleUnit.mHeraldryEffect[(int)heraldryEffectType], sp, delegate(UIAtlas atlas, UISprite s)
			{
				if (s)
				{
					s.MakePixelPerfect();
					UISpriteAnimationEx component = s.gameObject.GetComponent<UISpriteAnimationEx>();
					if (component == null)
					{
						component = s.gameObject.AddComponent<UISpriteAnimationEx>();
					}
					component.namePrefix = "sk_";
					component.mFPS = 10;
					component.m_bIsLoop = true;
				}
			});
		}
	}

	public static void SetHeraldryEffectType(UISprite sp, int armyID)
	{
		XMap<long, ValueType> dict = PlayerData.MyData.GetDict(22);
		CMD_G_ItemData[] array = new CMD_G_ItemData[6];
		int num = 0;
		// Looks up the six elm slots of armyID in player dictionary 22. Found items are packed to
		// the front, so array positions need not match slot numbers.
		for (int i = 0; i < 6; i++)
		{
			ValueType valueType;
			if (dict.TryGetValue(ElmWndPower.EncodeElmIndex(armyID, i + 1), out valueType))
			{
				array[num++] = (CMD_G_ItemData)valueType;
			}
		}
		ViewPlayerBaseInfo.SetHeraldryEffectType(sp, array);
	}
}
