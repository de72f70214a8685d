/*
 * Shows one clan science card, keyed by the science id held in Data, with its level, level
 * ceiling, bonus value and an upgrade button. Init reads the science definition from
 * FightTeamStructs, the player's current science level from PlayerData and the clan grade from
 * ClanData, then formats the bonus according to the addition type. The upgrade handler reads the
 * same data again to choose between a toast and opening ClanDlgBless.
 */
using UnityEngine;
using System;

public class ClanScience : Obj<int>
{
    public const string PATH    =   "DynamicPrefabs/UIUnit/ClanScience";
    public static Vector2 Size  =   new Vector2(175,185);
    public UILabel lbdes;
    public UILabel lbValue;
    public UILabel lbName;
    public UIImageButton btnUp;
    public UISprite spIcon;
    
    private void Start()
    {
		GlobalMethod.RegistObjectMessage(btnUp.gameObject, gameObject, "OnButtonScienceUpGrade", UIButtonMessage.Trigger.OnClick);
    }

    private void Update()
    {

    }

    public void OnButtonScienceUpGrade()
    {
        // An upgrade is blocked first by the science's own maximum grade, then by the ceiling the
        // current clan grade allows; the dialog opens only when the level is under both. Example:
        // level 3 with max 10 and ceiling 3 gives the clan-level toast.
        NumberScience NS = PlayerData.MyData.GetData<NumberScience>((int)Entry.Science, Data);
        G_FightTeamBless ftb = new G_FightTeamBless();
        FightTeamStructs.G_GetFightTeamBless(Data, ref ftb);
        CMD_G_FightTeamBase Data2 = ClanData.MyData.GetData<CMD_G_FightTeamBase>();
        int iGradeCeil = FightTeamStructs.GetBlessUpperGradeByFTGrade(Data, Data2.iGrade);
        if (NS.iScienceGrade >= ftb.iMaxGrade)
        {
            Toast.Show("科技已达到等级上限");
        }
        else
        {
            if (NS.iScienceGrade < iGradeCeil)
            {
                ClanDlgBless.Show(Unit.goTemp,Data);
            }
            else
            {
                Toast.Show("需要提升战队等级才可以升级该科技。");
            }
        }

    }

    public override void Init(int data)
    {
        base.Init(data);
        G_FightTeamBless ftBless = new G_FightTeamBless();
        // A zero return leaves every label and the button unchanged.
        if (FightTeamStructs.G_GetFightTeamBless(data, ref ftBless) != 0)
        {
            CMD_G_FightTeamBase SourceData = ClanData.MyData.GetData<CMD_G_FightTeamBase>();
            lbName.text = Converter.RealTrim(ref ftBless.cName);
            lbdes.text  = Converter.RealTrim(ref ftBless.cDescribe);
            // This reads by Data, which base.Init has just set to data.
            NumberScience sn = PlayerData.MyData.GetData<NumberScience>((int)Entry.Science, Data);
            int iGradeCeil = FightTeamStructs.GetBlessUpperGradeByFTGrade(data, SourceData.iGrade);
            if (ftBless.iAdditionType == (int)FT_ADDITION_TYPE.FIGHT_ADDITION_TYPE_ATTRIBUTE)
            {
                // Attribute bonuses scale with the triangular number that modulus returns.
                // Example: at level 4 the bonus is 1+2+3+4 = 10 times fAttrVal.
                lbValue.text = string.Format("[692a00]LV{0}[-]({1})\n+{2}", sn.iScienceGrade, iGradeCeil, ftBless.fAttrVal * modulus(sn.iScienceGrade));
                AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem",spIcon,
                delegate(UIAtlas atlas, UISprite sp)
                {
                    sp.spriteName = ftBless.cPicName.Bytes2String();
                });
            }
            else if (ftBless.iAdditionType == (int)FT_ADDITION_TYPE.FIGHT_ADDITION_TYPE_OBJECT)
            {
                // When iAttrID is 0, fAttrVal is a fraction shown as a percent that grows linearly
                // with level; otherwise iAttrID times the level is shown as a whole number.
                // Example: 0.05 at level 3 gives "15.00", which is trimmed to "15%".
                string lb = ftBless.iAttrID == 0 ? (ftBless.fAttrVal * 100f * sn.iScienceGrade).ToString("0.00") : (ftBless.iAttrID * sn.iScienceGrade).ToString();
                if (ftBless.iAttrID == 0)
                {
                    lb = lb.TrimEnd('0').TrimEnd('.') + "%";
                }
                lbValue.text = string.Format("[692a00]LV{0}[-]({1})\n+{2}", sn.iScienceGrade, iGradeCeil, lb);
                BuildingDataInfo.GetBuildingAtalas(ftBless.iAdditionObj, (atlas) =>
                {
                   spIcon.atlas = (UIAtlas)atlas;
                   GlobalMethod.AdjustIconSize(spIcon, 60, 60, false);
                },-1);
            }

            // Below the required clan grade the button is greyed, and a level-0 science shows a
            // red requirement note in place of its value.
            if (SourceData.iGrade < ftBless.iTeamGrade)
            {
                GlobalMethod.SetImageButtonSkin(btnUp, "bt_hui", "bt_hui", "bt_hui");
                if (sn.iScienceGrade == 0)
                {
                    lbValue.text = string.Format("[FF0000]需要战队\n等级{0}[-]", ftBless.iTeamGrade);
                }
            }
            else
            {
                GlobalMethod.SetImageButtonSkin(btnUp, "bt_lv", "bt_lv", "bt_cheng");
                btnUp.collider.enabled = true;
            }
        }

    }

    /// <summary>
    /// Returns 1+2+...+n, that is n(n+1)/2; zero or negative n gives 0.
    /// </summary>
    private int modulus(int n)
    {
        int result = 0;
        for (int i = 1; i < n + 1; i++)
        {
            result = result + i;
        }
        return result;
    }
}
