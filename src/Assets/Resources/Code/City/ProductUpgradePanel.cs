/*
 * Fills the upgrade panel's text with the grade that opens the next production mode, or a note
 * that all are open, followed by a fixed line about output.
 */
using UnityEngine;

public class ProductUpgradePanel : BuildingUpgradePanel
{
    public UILabel m_lbUpgradeGet;

    
    
	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    protected override void InitOthers()
    { 
        int iGrade = 0;
        if (m_buildingData.GetProductOpenGrade(ref iGrade))
        {
            m_lbUpgradeGet.text = "升级到LV" + iGrade + "\n开启新的生产模式";
        }
        else
        {
            m_lbUpgradeGet.text = "所有生产模式已开启";
        }
		m_lbUpgradeGet.text += "\n\n提升建筑等级可增加产量";
    }
    
}
