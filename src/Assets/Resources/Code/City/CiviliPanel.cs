/*
 * Shows the civilisation building's panel. Create opens the window and calls UpdateData once it is
 * loaded, which reads the current and next grade tables, fills the name, icon, bonus rates and
 * progress bar, and names the next grade at which building skins change. The OK button only closes
 * the window.
 */
using UnityEngine;
using System;

public class CiviliPanel : MasterWnd
{
    public UILabel m_lbNameGrade;
    public UISprite m_spBuildingIcon;
    public UISlider m_civiliBar;
    public UILabel m_lbCiviliProgress;
    public GameObject m_btOK;
    public UILabel m_lbUpgradeChange;
    public UILabel m_lbTip;
    public UILabel m_lbProductGet;
    public UILabel m_lbFightGet;
    
    public static void Create()
    {
        CreateNew("BuildingPanel/CiviliPanel", null,
        delegate(GameObject go)
        {
            CiviliPanel wnd = go.GetComponent<CiviliPanel>();
            wnd.UpdateData();
        });
    }

    private void UpdateData()
    {
        GlobalMethod.RegistObjectMessage(m_btOK, gameObject, "ClickOK", UIButtonMessage.Trigger.OnClick);
        
        int iGrade = BuildingDataInfo.iCiviliGrade;

        G_CivilUpgrade curCivilInfo = new G_CivilUpgrade();
        ScriptInfo.GetCiviliUpgrade(iGrade, ref curCivilInfo);

        G_CivilUpgrade nextCivilInfo = new G_CivilUpgrade();
        ScriptInfo.GetCiviliUpgrade(iGrade + 1, ref nextCivilInfo);

        
        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        
        m_lbNameGrade.text = Converter.RealTrim(System.Text.Encoding.UTF8.GetString(curCivilInfo.cCivilName)) + "LV " + iGrade;
        BuildingManager.GetBuildingData((int)BuildingDefine.E_TYPE.E_CIVILI).GetBuildingAtlas( delegate(object atlas)
        {
            m_spBuildingIcon.atlas = (UIAtlas)atlas;
        });
        GlobalMethod.AdjustIconSize(m_spBuildingIcon, 120, 120);
        // Rates are fractions shown as whole percentages and truncated: 0.155 shows 15%.
        m_lbProductGet.text = "增加城市的所有产量收益:[00ff00]"+(int)(curCivilInfo.fDomesticRat*100)+"%[-]";
        m_lbFightGet.text = "增加战斗的所有产量收益:[00ff00]"+(int)(curCivilInfo.fWarRat*100)+"%[-]";

        // A next-grade entry with grade 0 is treated as the top level: the bar is filled and the
        // progress text hidden.
        if (nextCivilInfo.iCivilGrade == 0)
        {
            m_civiliBar.sliderValue = 1;
            m_lbUpgradeChange.text = "文明已达到最高级";
            m_lbCiviliProgress.enabled = false;

            m_lbTip.text = "文明已达到最高级";
        }
        else
        {
            // The next grade's degree is negated to get the target: 3000 points against a degree
            // of -6000 fills the bar to 0.5.
            m_civiliBar.sliderValue = ((float)masterData.iCiviliNum) / ((float)(-nextCivilInfo.iCivilDegree));
            m_lbCiviliProgress.text = GlobalMethod.FormatValue(masterData.iCiviliNum) + "/" + GlobalMethod.FormatValue(-nextCivilInfo.iCivilDegree);

            // Finds the smallest skin-change key above the current grade, with 100 as the
            // none-found value; with keys 5 and 10 and grade 6 it picks 10.
            int iNextGrade = 100;
            foreach (int iKeyGrade in BuildingDefine.m_CiviliAndBuildingSkin.Keys)
            {
                if (iKeyGrade > BuildingDataInfo.iCiviliGrade && iKeyGrade < iNextGrade)
                {
                    iNextGrade = iKeyGrade;
                }
            }
            if (iNextGrade == 100)
            {
                m_lbUpgradeChange.enabled = false;
                m_lbTip.enabled = false;
            }
            else
            {
                G_CivilUpgrade tempInfo = new G_CivilUpgrade();
                // The map's value for that key is itself a grade, and that grade's name is shown
                // as the coming look.
                ScriptInfo.GetCiviliUpgrade(BuildingDefine.m_CiviliAndBuildingSkin[iNextGrade], ref  tempInfo);
                m_lbUpgradeChange.text = "升级到"+Converter.RealTrim(System.Text.Encoding.UTF8.GetString(tempInfo.cCivilName))+":建筑外观会发生变化";

                m_lbTip.text = "提升文明等级";
            } 
        }

    }

    void ClickOK()
    {
        OnClose();
    }
    


}
