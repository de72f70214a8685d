/*
 * Fills a building header with its grade and with its name, read from building-type data as UTF-8
 * bytes and stripped of trailing NUL padding.
 */
using UnityEngine;

public class PanelHeadItem : MonoBehaviour {

    public UILabel m_lbName;
    public Number m_numLevel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetHeadInfo(int iBuildingType, int iBuildingGrade)
    {
        m_numLevel.SetValue(iBuildingGrade.ToString());

    
		Debug.Log ((E_BuildingType)iBuildingType);

        G_BuildingType data = new G_BuildingType();
        ScriptInfo.GetBuildingTypeData(iBuildingType, ref data);
        m_lbName.text = System.Text.Encoding.UTF8.GetString(data.strName).TrimEnd('\0');
    }


}
