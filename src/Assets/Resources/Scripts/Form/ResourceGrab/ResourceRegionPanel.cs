/*
 * Window listing every resource region. Create opens it through MasterWnd2, and Ready then adds
 * one RegionItem for each region value under m_panelRegionsList.
 */
using UnityEngine;

public class ResourceRegionPanel : MasterWnd2
{
    public GameObject m_panelRegionsList;

    public static void Create()
    {
        MasterWnd2.Create("ResourceGrab/ResourceRegionPanel", null, 0, EventBlocker.EventBlockType.Cancel);
    }
    // Use this for initialization
    void Start () {
		
	}
	void Ready (System.Object param) {
        Init();
	}	
	// Update is called once per frame
	void Update () {
		
	}

    void Init()
    {
        XMap<int, object> regionsData = ResourceRegionData.GetRegionsData();
        foreach(ResourceRegionData regionData in regionsData.Values){
            RegionItem.Create(regionData, m_panelRegionsList);
        }
    }
    void ClickClose()
    {
        OnClose();
    }
}
