/*
 * Extends the building upgrade panel to show which army the next barracks grade opens. InitOthers
 * walks the army list and stops at the first army whose camp grade is above the current building
 * grade. It then shows that grade and the army item, or a fixed message with the item hidden when
 * no army matched.
 */
using UnityEngine;

public class BarracksUpgradePanel : BuildingUpgradePanel {

    public UILabel m_lbOpenTip;
    public BarracksArmyItem m_armyItem;

    // Use this for initialization
    void Start()
    {

    }

    protected override void InitOthers()
    {
        int[] iArmys = new int[100];
        int iGrade = m_buildingData.iBuildingGrade;
        int iCount = ScriptInfo.GetArmyList(ref iArmys);
        G_Army gArmy = new G_Army();

        // 65535 marks "no army found" and stays unchanged unless a match is hit.
        int findedGrade = 65535;
        
        for (int index = 0; index < iCount; index++)
        {
            if (false == ScriptInfo.GetArmyBase(iArmys[index], ref gArmy))
            {
                Debug.LogError("error army id = " + iArmys[index]);
            }
            else
            {
                if (gArmy.iArmyCampGrade > iGrade && gArmy.iArmyCampGrade < findedGrade)
                {
                    findedGrade = gArmy.iArmyCampGrade;
                    // The break stops at the first match in list order, so findedGrade is that
                    // army's grade and gArmy is that army.
                    break;
                }
            }
        }

        if (65535 == findedGrade)
        {
            m_lbOpenTip.text = "所有军队已开放";
            SetArmyItem(false,gArmy);
        }
        else
        {
            m_lbOpenTip.text = findedGrade+"级开放：";
            SetArmyItem(true,gArmy);
        }
    }
    private void SetArmyItem(bool bActive,G_Army armyBase)
    {
        if (bActive != m_armyItem.gameObject.activeSelf)
        {
            m_armyItem.gameObject.SetActive(bActive);
        }

        if (bActive)
        {
            m_armyItem.Init(armyBase);
        }
    }
}
