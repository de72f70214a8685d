/*
 * Shows one skill's icon. Data unboxes the value stored by Init into a CMD_G_SkillData. getBase
 * looks up the skill's static record by iID, and Init's atlas callback uses that record's icon
 * number to name the sprite.
 */
using System;
using UnityEngine;

public class Skill : BaseObj
{
	public const string Prefab = "DynamicPrefabs/UIUnit/Skill";

	public const float Width = 62f;

	public const float Height = 62f;

	public UISprite spIcon;

	public int depTalentID;

	public CMD_G_SkillData Data
	{
		get
		{
			// A null value yields a default struct, which has iID 0.
			return (CMD_G_SkillData)((this.Val == null) ? default(CMD_G_SkillData) : this.Val);
		}
	}

	public G_SkillMain getBase()
	{
		G_SkillMain result = default(G_SkillMain);
		// When the lookup fails, the error is logged and a default G_SkillMain is still returned.
		if (ScriptInfo.GetSkillMain(this.Data.iID, ref result) != 1)
		{
			Debug.LogError("Skill <" + this.Data.iID + "> NOT exist!");
		}
		return result;
	}

	public override void Init(ValueType data)
	{
		base.Init(data);
		// The callback runs once the atlas is loaded, so getBase is evaluated only at that point.
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOSkill", this.spIcon, delegate(UIAtlas atlas, UISprite sp)
		{
			sp.spriteName = "sk_" + this.getBase().iIcon;
			sp.transform.localScale = new Vector3(62f, 62f, 1f);
		});
	}
}
