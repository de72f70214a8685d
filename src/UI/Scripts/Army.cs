/*
 * Displays an army unit. Base looks the unit's G_Army table entry up again on every access. Init
 * chooses assets by context: under an ArmySlot it loads an avatar atlas and writes a coloured name
 * label; anywhere else it loads a battle-unit atlas with a looping idle animation, clears the
 * label and sets a heraldry effect. Units whose army ID equals the player's occupation use the
 * player's master assets and name; all others use the army's resource ID.
 */
using System;
using UnityEngine;

public class Army : Obj<CMD_G_ArmyInfo>
{
    public const float Width = 62f;
    public const float Height = 62f;

    UISprite sp;
    public UISprite spIcon
    {
        get
        {
            // The icon sprite is found under the "Icon" child once and then cached.
            if (!sp)
            {
                sp = transform.FindChild("Icon").GetComponent<UISprite>();
            }
            return sp;
        }
    }

    void Restart()
    {
        spIcon.color = Color.white;
    }

    public G_Army Base
    {
        get
        {
            // Each read builds a new struct and repeats the table lookup.
            G_Army iArmy = new G_Army();
            ScriptInfo.GetArmyBase(mData.iArmyID, ref iArmy);
            return iArmy;
        }
    }

    /// <summary>
    /// Starts a looping idle animation at 4 frames per second, using sprites named with the
    /// "daiji_" prefix, beginning with the first frame.
    /// </summary>
    private void addArmyAnimation(UISprite sp)
    {
        sp.spriteName = "daiji_1";
        sp.MakePixelPerfect();
        UISpriteAnimationEx anim = sp.GetComponent<UISpriteAnimationEx>();
        if (!anim)
            anim = sp.gameObject.AddComponent<UISpriteAnimationEx>();
        anim.mFPS = 4;
        anim.m_bIsLoop = true;
        anim.namePrefix = "daiji_";
    }
    private static AssetBundleLoader.DelegateAtlas yx;
    private static AssetBundleLoader.DelegateAtlas yy;

    public override void Init(CMD_G_ArmyInfo data)
    {
        base.Init(data);
        UILabel lb = GetComponentInChildren<UILabel>();
        UISprite sp = transform.FindChild("Icon").GetComponent<UISprite>();
        UISprite spEffect = transform.FindChild("Effect").GetComponent<UISprite>();

        G_Army mArmy = Base;
        string army_id = Converter.RealTrim(ref mArmy.cResource);

        // The sprite name is cleared before the atlas loads, because the load finishes later in
        // its callback.
        sp.spriteName = null;

        // Inside an ArmySlot the effect atlas is removed and avatar atlases ("tx_") are used.
        if (transform.parent.GetComponent<ArmySlot>() != null)
        {
            spEffect.atlas = null;
            // An army ID equal to the player's occupation marks the player's own unit, which uses
            // the occupation's assets and the player's name.
            if (Data.iArmyID == TownMain.MasterInfo.iOccupation)
            {
                AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + TownMain.MasterInfo.iOccupation, sp, delegate(UIAtlas atlas, UISprite s)
                {
                    s.MakePixelPerfect();
                }
                         );
                lb.text = "[692A00]" + GlobalMethod.getIDStr(TownMain.MasterInfo.iOccupation) + TownMain.MasterName + "[-]";
            }
            else
            {
                AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + army_id, sp, delegate(UIAtlas atlas, UISprite s)
                {
                    s.MakePixelPerfect();
                }
                          );

                lb.text = "[692A00]" + GlobalMethod.getIDStr(mArmy.iArmyID) + Converter.RealTrim(ref mArmy.cArmyName) + "[-]";
            }
        }
        else
        {
            // Outside a slot, the atlas path is built from the occupation for the player's unit or
            // from the resource ID for others; for example, occupation 3 gives "Masters/3/ma3".
            if (Data.iArmyID == TownMain.MasterInfo.iOccupation)
            {
                AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + TownMain.MasterInfo.iOccupation + "/ma" + TownMain.MasterInfo.iOccupation.ToString(), sp, delegate(UIAtlas atlas, UISprite s)
                {
                    addArmyAnimation(s);
                }
                          );
            }
            else
            {
                AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Monsters/" + army_id + "/mo" + army_id, sp, delegate(UIAtlas atlas, UISprite s)
                {
                    addArmyAnimation(s);
                }
                          );
            }
            // Outside a slot no name is shown; the effect sprite shows heraldry for the army ID
            // instead.
            lb.text = string.Empty;
            ViewPlayerBaseInfo.SetHeraldryEffectType(spEffect, Data.iArmyID);
        }
    }
}
