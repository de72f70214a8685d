/*
 * One button in the region list. Create loads it through AssetBundleLoader with its region data,
 * which comes back through Ready into Init. Init names the object by opening grade, shows a star
 * when the region holds the player's own spot, prints the name and level range, and shows a closed
 * mark when IsMinOpen fails. A click enters the region's first scene if the team leader's grade
 * reaches the region's minimum level; otherwise a toast shows the level range.
 */
using UnityEngine;

public class RegionItem : MonoBehaviour
{
	//拥有自己的战队
	public GameObject m_objStar;
    public UILabel m_lbNameGrade;
    public GameObject m_objClose;
    ResourceRegionData m_regionData;

    public static void Create(ResourceRegionData regionData, GameObject parent)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ResourceGrab/RegionItem", regionData, null);
    }

	void Ready (System.Object param) {
        Init((ResourceRegionData)param);
	}

	// Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}
    void Init(ResourceRegionData regionData)
    {
        m_regionData = regionData;
        // The name is the opening grade padded to two digits, e.g. grade 5 becomes 05, so sorting
        // siblings by name follows grade.
        name = m_regionData.GetOpenGrade().ToString().PadLeft(2, '0');
        if (m_regionData.HasMySpot())
        {
            m_objStar.SetActive(true);
        }
        else
        {
            m_objStar.SetActive(false);
        }
        G_ResourceArea areaData = m_regionData.GetAreaData();
        m_lbNameGrade.text = m_regionData.GetName() + "\n(LV." + areaData.iLevel + "--" + areaData.iMaxLevel + ")";
        // The closed mark is only turned on here.
        if( !m_regionData.IsMinOpen() ){
            m_objClose.SetActive(true);
        }
    }

    void OnClick()
    {
        G_ResourceArea areaData = m_regionData.GetAreaData();
        CMD_G_FightTeamMember leaderInfo = new CMD_G_FightTeamMember();
        bool bHasLeader = ResourceSpotData.GetLeaderData(ref leaderInfo);
        // Needs a leader record and a leader grade of at least iLevel. iMaxLevel is shown in the
        // toast but not checked. Example: a leader at grade 30 enters a region whose iLevel is 30.
        if (bHasLeader && leaderInfo.iGrade >= areaData.iLevel)
        {
            // Switches to or opens the scene panel, then exits the current window.
            ResourceScencePanel.ReCreate(m_regionData.GetFirstScence());
            MasterWnd2.InstanceEx.OnButtonExit(null);
        }
        else{
            Toast.Show("队长等级 ["+"ff0000]"+ areaData.iLevel + "--" + areaData.iMaxLevel+"[-]级可进入",
                null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    public ResourceRegionData GetRegionData(){
        return m_regionData;
    }
}
