/*
 * Shows the build window for one building. Create loads the prefab, hands the component its
 * building data, then calls UpdateData. UpdateData fills the names, description, icon, build time
 * and cost row, and marks in red any cost the player cannot pay. A click on the build button runs
 * ClickBuild, which lists every requirement for the resource check. Only when that check passes
 * does it send the upgrade request and close the window.
 */
using UnityEngine;

public class BuildingBuildPanel : MasterWnd {

    public UILabel m_lbName0;
    public UILabel m_lbName;
    public UILabel m_lbName1;
    public UILabel m_lbDesc;
    public UISprite m_spBuildingIcon;

    public CityTime m_time;

    public GameObject m_btBuild;
    /// <summary>
    /// Only Create sets this, before UpdateData runs. UpdateData and ClickBuild both read it, so
    /// the panel has to be opened through Create.
    /// </summary>
    BuildingDataInfo m_buildingData;

    /// <summary>
    /// The cost row fills these slots in order, and the filling code tolerates null entries.
    /// </summary>
    public PropItem[] m_cost = new PropItem[6];

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

  
    public static void Create(int iBuildingID)
    {
        MasterWnd.Create("BuildingPanel/BuildingBuildPanel", null,
                (GameObject go) =>
                {
                    BuildingBuildPanel com = go.GetComponent<BuildingBuildPanel>();
                    // The data has to be assigned first because UpdateData reads it straight away.
                    com.m_buildingData = BuildingManager.GetBuildingData(iBuildingID);
                    com.UpdateData();
                });
    }

    private void UpdateData()
    {
        G_BuildingUpgrade info = m_buildingData.InfoBuildingUpgrade;
        string strBuildingName = m_buildingData.strBuildingName;
        m_lbName.text = strBuildingName;
        m_lbName1.text = strBuildingName;
        m_lbName0.text = strBuildingName;
        m_lbDesc.text = m_buildingData.strBuildingDes;
        // The atlas reaches the callback as an object and is assigned to the icon only there, cast
        // to UIAtlas.
        m_buildingData.GetBuildingAtlas(new CallBackFun((object atlas) =>
        {
            m_spBuildingIcon.atlas = (UIAtlas)atlas;
        }), -1);

        GlobalMethod.AdjustIconSize(m_spBuildingIcon, 100, 100);
        m_time.SetTime(info.iNeedTime, true, null);
        // Registers ClickBuild on this object as the build button's click handler.
        GlobalMethod.RegistObjectMessage(m_btBuild, gameObject, "ClickBuild", UIButtonMessage.Trigger.OnClick, true);

        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
        bool isEnougth = true;

        // One value is reused for every slot, and each block overwrites its type, id and count
        // before passing it to SetInfoNew.
        G_NomalValue oValue = new G_NomalValue();
        // Shared write index. Each cost that is present takes the next slot, even when that slot
        // is null, so the order stays gold, diamond, worker, food, then the four items. Costs past
        // the end of the array are not shown.
        int iPropIndex = 0;
        // Upgrade costs are stored as negative numbers. Zero or positive means no cost, so the
        // block is skipped and takes no slot.
        if (info.iGold < 0 && iPropIndex < m_cost.Length)
        {
            if (null != m_cost[iPropIndex])
            {
                oValue.iType = 1;
                oValue.iID = 1;
                oValue.iCount = -info.iGold;                
                m_cost[iPropIndex].SetInfoNew(oValue, 30, 30, string.Empty, true);
                // Adding the negative cost to the held amount tests whether it can be paid. For
                // example, 300 gold against iGold -500 gives -200, so the slot turns red.
                if (masterInfo.iGold + info.iGold < 0)
                {
                    m_cost[iPropIndex].SetItemColor(Color.red);
                    isEnougth = false;
                }
            }
            iPropIndex++;
        }
        
        if (info.iDiamond < 0 && iPropIndex < m_cost.Length)
        {
            if (null != m_cost[iPropIndex])
            {
                oValue.iType = 1;
                oValue.iID = 2;
                oValue.iCount = -info.iDiamond;                
                m_cost[iPropIndex].SetInfoNew(oValue, 30, 30, string.Empty, true);
                if (masterInfo.iDiamond + info.iDiamond < 0)
                {
                    m_cost[iPropIndex].SetItemColor(Color.red);
                    isEnougth = false;
                }
            }
            iPropIndex++;
        }
        
        if (info.iWorker < 0 && iPropIndex < m_cost.Length)
        {
            if (null != m_cost[iPropIndex])
            {
                oValue.iType = 1;
                oValue.iID = 3;
                oValue.iCount = -info.iWorker;
                m_cost[iPropIndex].SetInfoNew(oValue, 30, 30, string.Empty, true);
                if (masterInfo.iWorker + info.iWorker < 0)
                {
                    m_cost[iPropIndex].SetItemColor(Color.red);
                    isEnougth = false;
                }
            }
            iPropIndex++;
        }
        if (info.iFood < 0 && iPropIndex < m_cost.Length)
        {
            if (null != m_cost[iPropIndex])
            {
                oValue.iType = 1;
                oValue.iID = 4;
                oValue.iCount = -info.iFood;
                m_cost[iPropIndex].SetInfoNew(oValue, 30, 30, string.Empty, true);
                if (masterInfo.iFood + info.iFood < 0)
                {
                    m_cost[iPropIndex].SetItemColor(Color.red);
                    isEnougth = false;
                }
            }
            iPropIndex++;
        }
        if (info.iPropNum1 < 0 && iPropIndex < m_cost.Length)
        {
            if (null != m_cost[iPropIndex])
            {
                oValue.iType = 2;
                oValue.iID = info.iProp1;
                oValue.iCount = -info.iPropNum1;
                m_cost[iPropIndex].SetInfoNew(oValue, 30, 30, string.Empty, false);
                // Item costs check the held count of that item id. Unlike the four resources, they
                // use display type 2 and pass false as the last SetInfoNew argument.
                if (MasterItem.GetItemCount(info.iProp1) + info.iPropNum1 < 0)
                {
                    m_cost[iPropIndex].SetItemColor(Color.red);
                    isEnougth = false;
                }
            }
            iPropIndex++;
        }
        if (info.iPropNum2 < 0 && iPropIndex < m_cost.Length)
        {
            if (null != m_cost[iPropIndex])
            {
                oValue.iType = 2;
                oValue.iID = info.iProp2;
                oValue.iCount = -info.iPropNum2;
                m_cost[iPropIndex].SetInfoNew(oValue, 30, 30, string.Empty, false);
                if (MasterItem.GetItemCount(info.iProp2) + info.iPropNum2 < 0)
                {
                    m_cost[iPropIndex].SetItemColor(Color.red);
                    isEnougth = false;
                }
            }
            iPropIndex++;
        }
        if (info.iPropNum3 < 0 && iPropIndex < m_cost.Length)
        {
            if (null != m_cost[iPropIndex])
            {
                oValue.iType = 2;
                oValue.iID = info.iProp3;
                oValue.iCount = -info.iPropNum3;
                m_cost[iPropIndex].SetInfoNew(oValue, 30, 30, string.Empty, false);
                if (MasterItem.GetItemCount(info.iProp3) + info.iPropNum3 < 0)
                {
                    m_cost[iPropIndex].SetItemColor(Color.red);
                    isEnougth = false;
                }
            }
            iPropIndex++;
        }
        if (info.iPropNum4 < 0 && iPropIndex < m_cost.Length)
        {
            if (null != m_cost[iPropIndex])
            {
                oValue.iType = 2;
                oValue.iID = info.iProp4;
                oValue.iCount = -info.iPropNum4;
                m_cost[iPropIndex].SetInfoNew(oValue, 30, 30, string.Empty, false);
                if (MasterItem.GetItemCount(info.iProp4) + info.iPropNum4 < 0)
                {
                    m_cost[iPropIndex].SetItemColor(Color.red);
                    isEnougth = false;
                }
            }
            iPropIndex++;
        }

        // Slots after the last filled one are hidden, so a building with two costs leaves four
        // slots inactive.
        for (; iPropIndex < m_cost.Length; iPropIndex++)
        {
            if (null != m_cost[iPropIndex])
            {
                m_cost[iPropIndex].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Collects all nine requirements, zero ones included, and lets MasterData.CalcLackResource
    /// judge them. Only on a true result is the upgrade message sent and the window closed.
    /// </summary>
    void ClickBuild()
    {
        // Entry 0 is a building requirement, entries 1 to 4 are the resources and entries 5 to 8
        // are the items. The type numbers used here (2, 0, 3) differ from the display types in
        // UpdateData.
        LackRes[] ores = new LackRes[9];
        ores[0].iType = 2;
        ores[0].iID = 1;//大本营ID = 1
        // The count is this building's grade when its id is 1, and one more than its grade
        // otherwise, so a grade 3 building gives 4.
        if (m_buildingData.iBuildingID == ores[0].iID)
        {
            ores[0].iCount = m_buildingData.iBuildingGrade;
        }
        else
        {
            ores[0].iCount = m_buildingData.iBuildingGrade + 1;
        }
        G_BuildingUpgrade gUpGrade = m_buildingData.InfoBuildingUpgrade;
        ores[1].iType = 0;
        ores[1].iID = 1;
        // Each cost is negated into a positive required amount.
        ores[1].iCount = -gUpGrade.iGold;

        ores[2].iType = 0;
        ores[2].iID = 2;
        ores[2].iCount = -gUpGrade.iDiamond;

        ores[3].iType = 0;
        ores[3].iID = 3;
        ores[3].iCount = -gUpGrade.iWorker;

        ores[4].iType = 0;
        ores[4].iID = 4;
        ores[4].iCount = -gUpGrade.iFood;
        
        ores[5].iType = 3;
        ores[5].iID = gUpGrade.iProp1;
        ores[5].iCount = -gUpGrade.iPropNum1;
        ores[6].iType = 3;
        ores[6].iID = gUpGrade.iProp2;
        ores[6].iCount = -gUpGrade.iPropNum2;
        ores[7].iType = 3;
        ores[7].iID = gUpGrade.iProp3;
        ores[7].iCount = -gUpGrade.iPropNum3;
        ores[8].iType = 3;
        ores[8].iID = gUpGrade.iProp4;
        ores[8].iCount = -gUpGrade.iPropNum4;
        if (MasterData.CalcLackResource(ref ores, true))
        {
            
            BuildingManager.SendUpGradeMsg(m_buildingData.iBuildingID);
            OnButtonExit(null);
        }
    }
}
