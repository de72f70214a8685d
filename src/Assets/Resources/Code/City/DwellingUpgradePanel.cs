/*
 * Fills the dwelling part of the building upgrade panel: the production cap per base interval and,
 * when a higher grade still adds workers, that grade and the worker gain.
 */
using UnityEngine;

public class DwellingUpgradePanel : BuildingUpgradePanel
{

    public PropItem m_PropGet;
    public PropItem m_PropWorker;
    public UILabel  m_lbGradeGet;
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
        G_NomalValue nomalValue = new G_NomalValue();
        nomalValue.iType = 1;
        nomalValue.iID = 10;
        nomalValue.iCount = m_buildingData.GetProductMax();
        m_PropGet.SetInfoNew(nomalValue, 0, 0, "+", false);

        G_ValueRange range = new G_ValueRange();
        ScriptInfo.GetValueRange((int)BuildingDefine.E_VALUE_RANGE_BUILDDING.E_PRODUCE_BASE ,ref range);
        // The base interval is divided by 60 with integer division, so 300 shows 5 and 90 shows 1.
        m_PropGet.m_labelNum.text += "/每" + ((int)range.fMinVal)/60 + "分钟";
        int iGrade = 0;
        int iAddWorker = 0;
        // When GetWorkerAdd returns false, the worker item is hidden and the label states the
        // worker cap.
        if (m_buildingData.GetWorkerAdd(ref iGrade, ref iAddWorker))
        {
            m_lbGradeGet.text = "升级到LV" + iGrade;

            nomalValue.iType = 1;
            nomalValue.iID = 3;
            nomalValue.iCount = iAddWorker;

            m_PropWorker.SetInfoNew(nomalValue, 30, 30, "+", false);
        }
        else
        {
            m_lbGradeGet.text = "工人达到上限";
            m_PropWorker.gameObject.SetActive(false);
        }
    }
}
