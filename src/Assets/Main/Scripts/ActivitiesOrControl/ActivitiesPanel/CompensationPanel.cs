/*
 * Lists pending compensation presents, one CompensationItem per entry. Check and Create both
 * return without opening a window when the data is null or empty. The creation callback stores the
 * map and draws the list.
 */
using UnityEngine;

public class CompensationPanel : MasterWnd
{
    public GameObject m_itemList;
    private XMap<int, object> m_data;

    public static void Check()
    {
        XMap<int, object> data = ActivitiesData.GetPresentsData();
        if (data == null || data.Count == 0)
            return;

        Create(data);
    }

    public static void Create(XMap<int, object> presents)
    {
        if (presents == null || presents.Count == 0)
            return;
        MasterWnd.Create("Activities/CompensationPanel", null, delegate(GameObject go)
        {
            CompensationPanel cpp = go.GetComponent<CompensationPanel>();
            cpp.InitPanel(presents);
        });
    }
	void Start () {
	
	}
	
	void Update () {
	
	}

    void InitPanel(XMap<int, object> presents)
    {
        m_data = presents;
        UpdateDisplay(null);
    }

    public override void UpdateDisplay(object obj)
    {
        GlobalMethod.DestroyChildren(m_itemList.transform);
        // Every value in the map is cast to CMD_G_Present, so a value of any other type throws
        // here. The list is cleared first, so each refresh rebuilds it from the stored map.
        foreach (CMD_G_Present itemData in m_data.Values)
        {
            CompensationItem.Create(m_itemList, itemData);
        }
    }
}
