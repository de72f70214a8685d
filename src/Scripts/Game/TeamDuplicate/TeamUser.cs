/*
 * Portrait of one team member, held in a slot. Init stores the member data through the base Obj
 * and, when an occupation is set, loads that occupation's atlas into the head sprite. It then
 * loops the idle animation on the sprite and applies the member's heraldry effect. InitData stores
 * the data without loading anything.
 */
using UnityEngine;

public class TeamUser : Obj<TeamUserStruct> 
{
    public UISprite mSpriteFrame;
    public UISprite mSpriteHead;
    public UISprite mSpriteEffect;
    public UISprite mSpriteStatus;

    // Use this for initialization
    void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

    public override void Init(TeamUserStruct data)
    {
        base.Init(data);
        // Occupation 0 skips loading, so the head keeps whatever sprite it already had.
        if (data.iOccupation != 0)
        {
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + data.iOccupation + "/ma" + data.iOccupation,
                mSpriteHead, delegate(UIAtlas atlas, UISprite sp)
                {
                    sp.MakePixelPerfect();

                    // An animation component is reused if one is already present, so running Init
                    // again does not stack a second one.
                    UISpriteAnimationEx anim = sp.gameObject.GetComponent<UISpriteAnimationEx>();
                    if (!anim)
                    {
                        anim = sp.gameObject.AddComponent<UISpriteAnimationEx>();
                    }

                    anim.mFPS = 4;
                    anim.m_bIsLoop = true;
                    anim.namePrefix = "daiji_";
                    ViewPlayerBaseInfo.SetHeraldryEffectType(mSpriteEffect, data.EquipedElmData);
                });
        }
    }

    /// <summary>
    /// Stores the data only, with no atlas load or animation, for cases where the visuals need no
    /// refresh.
    /// </summary>
    public void InitData(TeamUserStruct data)
    {
        base.Init(data);
    }
}
