/*
 * Upgrade panel for one building. Create loads the prefab, attaches the building's data, then runs
 * UpdateData and InitOthers. UpdateData lists the upgrade costs from InfoBuildingUpgrade in the
 * m_cost slots in a fixed order (gold, diamond, worker, food, then props 1 to 4), marks a cost red
 * when the player holds too little, and hides the slots left over. UpdateDisplay refreshes while
 * the building is eFree and closes the panel otherwise. ClickUpgrade sends the upgrade only if
 * MasterData.CalcLackResource approves a nine-entry requirement list. The class also carries
 * copies of BaseBuildingPanel's three static creators.
 */
using UnityEngine;

//=======================升级界面
public class BuildingUpgradePanel : MasterWnd
{
    public GameObject m_btUpgrade;                          //升级按钮
    /// <summary>
    /// Up to eight cost types compete for six slots; each branch checks i against Length, so costs
    /// past the last slot are not shown.
    /// </summary>
    public PropItem[] m_cost = new PropItem[6];             //花费模版
    public UILabel m_lbName;                                //建筑名字
    public UILabel m_lbTime;                                //花费时间
    public UILabel m_lbNameGrade;                           //名字、等级
    public UISprite m_spBuildingIcon;                       //建筑图片

    /// <summary>
    /// Set by Create before UpdateData runs; UpdateDisplay reads its mainState.
    /// </summary>
    protected BuildingDataInfo m_buildingData;              //存档

    /// <summary>
    /// Hook run after UpdateData, both on creation and on every refresh while the building is
    /// eFree.
    /// </summary>
    protected virtual void InitOthers() { }

    //刷新数据
    public override void UpdateDisplay(object obj)
    {
        //如果是个不动的建筑
        if (m_buildingData.mainState == BuildingMainState.eFree)
        {
            UpdateData();
            InitOthers();
        }
        else
        {
            // Any state other than eFree closes the panel instead of refreshing it.
            OnClose();
        }
    }

    //展示物品信息
    public override void ShowItemTip(object obj)
    {
        base.ShowItemTip(obj);
    }

    //创建面板,后期拆分文件调用
    public static void Create(int iBuildingID, string strPath = "BuildingPanel/BuildingUpgradePanel")
    {
        CreateNew(strPath, null, (GameObject go) =>
        {
            //预置体上的脚本当大面板
            go.name = "BuildingUpgradePanel";
            // GetComponent<T> also returns a subclass, so a prefab passed through strPath with a
            // derived script gets that script's InitOthers override.
            BuildingUpgradePanel BuildingUpgradePanel = go.GetComponent<BuildingUpgradePanel>();
            //遍历建筑物信息
            BuildingUpgradePanel.m_buildingData = BuildingManager.GetBuildingData(iBuildingID);
            BuildingUpgradePanel.UpdateData();

            BuildingUpgradePanel.InitOthers();
        });
    }
    //========================================================更新信息
    void UpdateData()
    {
        // Wires the button's click to ClickUpgrade on this object by method name; UpdateData runs
        // again on each eFree refresh.
        if(m_btUpgrade != null)
            GlobalMethod.RegistObjectMessage(
                    m_btUpgrade, gameObject, "ClickUpgrade", UIButtonMessage.Trigger.OnClick);

        G_BuildingUpgrade upgradeInfo = m_buildingData.InfoBuildingUpgrade;
        // Grade 0 hides the button and the whole cost row, which is the parent of the first slot.
        if (upgradeInfo.iGrade == 0)
        {
            m_btUpgrade.SetActive(false);
            m_cost[0].transform.parent.gameObject.SetActive(false);
        }
        CMD_G_MasterData master = TownMain.GetMasterInfo();
        //资源不足
        int i = 0;
        bool bCanUpgrade = true;
        //等级限制
        if (m_buildingData.iBuildingGrade == 1)
        {
            if (m_buildingData.iBuildingGrade >= master.iGrade)
                bCanUpgrade = false;
        }
        else if (m_buildingData.iBuildingGrade >= BuildingManager.GetBuildingData(1).iBuildingGrade)
        {
            bCanUpgrade = false;
        }
        //所有资源全部变成棕色
        foreach (PropItem tem in m_cost)
        {
            // All counts are reset to brown (102, 46, 0) first, so only costs found short this
            // time end up red.
            tem.SetNumColor(new Color32(102, 46, 0, 255));
        }

        // One G_NomalValue is refilled for each slot before SetInfoNew.
        G_NomalValue friendData_1 = new G_NomalValue();
        // Costs are stored as negatives. With iGold = -500 the slot shows 500, and it turns red
        // when master.iGold - 500 < 0, that is, with less than 500 gold. i advances even for a
        // null slot, so a null slot drops that cost instead of shifting the later ones.
        if (upgradeInfo.iGold < 0 && i < m_cost.Length)
        {
            if (m_cost[i] != null)
            {
                friendData_1.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES;
                friendData_1.iID = ScriptInfo.VALUE_TYPE_GOLD;
                friendData_1.iCount = -upgradeInfo.iGold;
                m_cost[i].SetInfoNew(friendData_1);
                if (master.iGold + upgradeInfo.iGold < 0)
                {
                    m_cost[i].SetItemColor(Color.red);
                    bCanUpgrade = false;
                }
            }
            i++;
        }
        if (upgradeInfo.iDiamond < 0 && i < m_cost.Length)
        {
            if (m_cost[i] != null)
            {
                friendData_1.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES;
                friendData_1.iID = ScriptInfo.VALUE_TYPE_DIAMOND;
                friendData_1.iCount = -upgradeInfo.iDiamond;
                m_cost[i].SetInfoNew(friendData_1);
                if (master.iDiamond + upgradeInfo.iDiamond < 0)
                {
                    m_cost[i].SetItemColor(Color.red);
                    bCanUpgrade = false;
                }
            }
            i++;
        }
        if (upgradeInfo.iWorker < 0 && i < m_cost.Length)
        {
            if (m_cost[i] != null)
            {
                friendData_1.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES;
                friendData_1.iID = ScriptInfo.VALUE_TYPE_WORKER;
                friendData_1.iCount = -upgradeInfo.iWorker;
                m_cost[i].SetInfoNew(friendData_1);
                if (master.iWorker + upgradeInfo.iWorker < 0)
                {
                    m_cost[i].SetItemColor(Color.red);
                    bCanUpgrade = false;
                }
            }
            i++;
        }
        // Slots fill in order of the costs present; with only food -20 and prop1 -3, slot 0 shows
        // food and slot 1 shows prop1.
        if (upgradeInfo.iFood < 0 && i < m_cost.Length)
        {
            if (m_cost[i] != null)
            {
                friendData_1.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES;
                friendData_1.iID = ScriptInfo.VALUE_TYPE_FOOD;
                friendData_1.iCount = -upgradeInfo.iFood;
                m_cost[i].SetInfoNew(friendData_1);
                if (master.iFood + upgradeInfo.iFood < 0)
                {
                    m_cost[i].SetItemColor(Color.red);
                    bCanUpgrade = false;
                }
            }
            i++;
        }
        if (upgradeInfo.iPropNum1 < 0 && i < m_cost.Length)
        {
            if (m_cost[i] != null)
            {
                friendData_1.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM;
                friendData_1.iID = upgradeInfo.iProp1;
                friendData_1.iCount = -upgradeInfo.iPropNum1;
                // Item costs pass extra display arguments that resource costs leave at their
                // defaults.
                m_cost[i].SetInfoNew(friendData_1, 30, 30, "", false);
                // An item cost is short when the owned count from MasterItem is below the required
                // count.
                if (MasterItem.GetItemCount(upgradeInfo.iProp1) + upgradeInfo.iPropNum1 < 0)
                {
                    m_cost[i].SetItemColor(Color.red);
                    bCanUpgrade = false;
                }
            }
            i++;
        }
        if (upgradeInfo.iPropNum2 < 0 && i < m_cost.Length)
        {
            if (m_cost[i] != null)
            {
                friendData_1.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM;
                friendData_1.iID = upgradeInfo.iProp2;
                friendData_1.iCount = -upgradeInfo.iPropNum2;
                m_cost[i].SetInfoNew(friendData_1, 30, 30, "", false);
                if (MasterItem.GetItemCount(upgradeInfo.iProp2) + upgradeInfo.iPropNum2 < 0)
                {
                    m_cost[i].SetItemColor(Color.red);
                    bCanUpgrade = false;
                }
            }
            i++;
        }
        if (upgradeInfo.iPropNum3 < 0 && i < m_cost.Length)
        {
            if (m_cost[i] != null)
            {
                friendData_1.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM;
                friendData_1.iID = upgradeInfo.iProp3;
                friendData_1.iCount = -upgradeInfo.iPropNum3;
                m_cost[i].SetInfoNew(friendData_1, 30, 30, "", false);
                if (MasterItem.GetItemCount(upgradeInfo.iProp3) + upgradeInfo.iPropNum3 < 0)
                {
                    m_cost[i].SetItemColor(Color.red);
                    bCanUpgrade = false;
                }
            }
            i++;
        }
        if (upgradeInfo.iPropNum4 < 0 && i < m_cost.Length)
        {
            if (m_cost[i] != null)
            {
                friendData_1.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM;
                friendData_1.iID = upgradeInfo.iProp4;
                friendData_1.iCount = -upgradeInfo.iPropNum4;
                m_cost[i].SetInfoNew(friendData_1, 30, 30, "", false);
                if (MasterItem.GetItemCount(upgradeInfo.iProp4) + upgradeInfo.iPropNum4 < 0)
                {
                    m_cost[i].SetItemColor(Color.red);
                    bCanUpgrade = false;
                }
            }
            i++;
        }

        // Slots after the last listed cost are hidden.
        for (; i < m_cost.Length; i++)
        {
            if (m_cost[i] != null)
            {
                m_cost[i].gameObject.SetActive(false);
            }
        }

        if (m_lbTime != null)
        {
            // Upgrade time in seconds, shown as hh:mm:ss.
            m_lbTime.text = ToolString.TimeToString(m_buildingData.InfoBuildingUpgrade.iNeedTime, "hh:mm:ss");
        }

        string strName = m_buildingData.strBuildingName;
        m_lbName.text = strName;
        // NGUI color markup: [087300] sets the color and [-] ends it.
        m_lbNameGrade.text = "[087300]" + strName + " LV" + m_buildingData.iBuildingGrade + "[-]";

        // The atlas is set in a callback, which may run after the icon is resized below.
        m_buildingData.GetBuildingAtlas(
            (object atlas) =>
            {
                m_spBuildingIcon.atlas = (UIAtlas)atlas;
            }, -1);

        GlobalMethod.AdjustIconSize(m_spBuildingIcon, 100, 100, false);
    }

    //升级按钮
    void ClickUpgrade()
    {
        // Entry 0 is the prerequisite: building ID 1 uses ELT_ARMY, others ELT_BUILD, both with ID
        // 1 and count grade + 1 (grade 3 gives 4). Entries 1 to 8 hold the costs negated to
        // positive counts; a cost of zero stays 0.
        LackRes[] lackRes = new LackRes[9];
        if (m_buildingData.iBuildingID == 1)
        {
            lackRes[0].iType = (int)GuideLack.ELackType.ELT_ARMY;
            lackRes[0].iID = 1;
            lackRes[0].iCount = m_buildingData.iBuildingGrade + 1;
        }
        else
        {
            lackRes[0].iType = (int)GuideLack.ELackType.ELT_BUILD;
            lackRes[0].iID = 1;
            lackRes[0].iCount = m_buildingData.iBuildingGrade + 1;
        }
        G_BuildingUpgrade upgradeInfo = m_buildingData.InfoBuildingUpgrade;
        lackRes[1].iType = (int)GuideLack.ELackType.ELT_RES;
        lackRes[1].iID = ScriptInfo.VALUE_TYPE_GOLD;
        lackRes[1].iCount = -upgradeInfo.iGold;

        lackRes[2].iType = (int)GuideLack.ELackType.ELT_RES;
        lackRes[2].iID = ScriptInfo.VALUE_TYPE_DIAMOND;
        lackRes[2].iCount = -upgradeInfo.iDiamond;

        lackRes[3].iType = (int)GuideLack.ELackType.ELT_RES;
        lackRes[3].iID = ScriptInfo.VALUE_TYPE_WORKER;
        lackRes[3].iCount = -upgradeInfo.iWorker;

        lackRes[4].iType = (int)GuideLack.ELackType.ELT_RES;
        lackRes[4].iID = ScriptInfo.VALUE_TYPE_FOOD;
        lackRes[4].iCount = -upgradeInfo.iFood;

        lackRes[5].iType = (int)GuideLack.ELackType.ELT_ITEM;
        lackRes[5].iID = upgradeInfo.iProp1;
        lackRes[5].iCount = -upgradeInfo.iPropNum1;

        lackRes[6].iType = (int)GuideLack.ELackType.ELT_ITEM;
        lackRes[6].iID = upgradeInfo.iProp2;
        lackRes[6].iCount = -upgradeInfo.iPropNum2;

        lackRes[7].iType = (int)GuideLack.ELackType.ELT_ITEM;
        lackRes[7].iID = upgradeInfo.iProp3;
        lackRes[7].iCount = -upgradeInfo.iPropNum3;

        lackRes[8].iType = (int)GuideLack.ELackType.ELT_ITEM;
        lackRes[8].iID = upgradeInfo.iProp4;
        lackRes[8].iCount = -upgradeInfo.iPropNum4;

        // Passed by ref to CalcLackResource; the upgrade message is sent and OnButtonExit called
        // only when it returns true.
        if (MasterData.CalcLackResource(ref lackRes, true))
        {
            BuildingManager.SendUpGradeMsg(m_buildingData.iBuildingID);
            OnButtonExit(null);
        }

    }

    //===========================================================面板创建
    //功能：建筑生产信息加速
    public static void CreateProductPanel(SpeedStructParam param)
    {
        // Same creators as in BaseBuildingPanel, built on its path prefix; each sends InitBaseInfo
        // to the loaded object.
        AssetBundleLoader.AddChild(
            GameObject.Find(strRoot),
            BaseBuildingPanel.m_strPanelPath + "ProductSpeed",
            null,
            (GameObject go) =>
            {
                go.name = "ProductSpeed";
                go.SendMessage("InitBaseInfo", param);
            });
    }

    //功能：建筑信息面板
    public static void CreateBuilding(int iBuildingID)
    {
        AssetBundleLoader.AddChild(
            GameObject.Find(strRoot),
            BaseBuildingPanel.m_strPanelPath + "CreateBuildingPanel",
            null,
            (GameObject go) =>
            {
                go.name = "CreateBuildingPanel";
                go.SendMessage("InitBaseInfo", iBuildingID);
            });
    }

    //功能：建筑升级信息
    public static void CreateUpgradePanel(SpeedStructParam param)
    {
        AssetBundleLoader.AddChild(
            GameObject.Find(strRoot),
            BaseBuildingPanel.m_strPanelPath + "UpgradeSpeedPanel",
            null,
            (GameObject go) =>
            {
                go.name = "UpgradeSpeedPanel";
                go.SendMessage("InitBaseInfo", param);
            });
    }
}
