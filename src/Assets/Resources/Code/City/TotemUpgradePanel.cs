/*
 * Fills the totem part of the upgrade panel with the grade that opens the next sacrifice type, or
 * a note that all are open, and shows or hides the sacrifice name to match.
 */
using UnityEngine;

public class TotemUpgradePanel : BuildingUpgradePanel
{

    public UILabel m_lbGradeGet;
    public UILabel m_lbSacrificeName;
    public UISprite m_spIcon;

    protected override void InitOthers()
    {
        int iGrade = m_buildingData.iBuildingGrade;

		int iOpenGrade = 0;
		G_WorshipType workType = new G_WorshipType();
        // Walks the sacrifice types in order and stops at the first whose level exceeds the
        // building grade; if none does, iOpenGrade stays 0, meaning all are open.
        for (int i = (int)BuildingDefine.E_SACRIFY.E_MONEY; i <= (int)BuildingDefine.E_SACRIFY.E_HIGH_SPLENDID; i++)
		{ 
            ScriptInfo.GetWorshipType(i, ref workType);

            if (iGrade < workType.iLevel)
			{
				iOpenGrade = workType.iLevel;
				break;
			}
		}
        if (iOpenGrade == 0)
		{
			m_lbGradeGet.text = "已开启所有祭祀";
			SetSacrificeName(false);
		}
		else
		{
			m_lbGradeGet.text = iOpenGrade + "级开放：";
			SetSacrificeName(true, Converter.RealTrim(System.Text.Encoding.UTF8.GetString(workType.cName)) + "祭祀模式");
		}


		GlobalMethod.AdjustIconSize(m_spIcon, 73, 73, false);
    }

	void SetSacrificeName(bool bActive, string strName="")
	{
		GameObject parent = m_lbSacrificeName.transform.parent.gameObject;
		// The parent's active state is changed only when it differs.
		if (bActive != parent.activeSelf)
		{
			parent.SetActive(bActive);
		}
		if (bActive)
		{
			m_lbSacrificeName.text = strName;
		}
	}
}
