/*
 * Shows the speed-up offer for one building's upgrade: a progress bar, the remaining time, the
 * diamond cost and an accelerate button. Create loads the panel, and UpdateData fills it from the
 * building's data. Update then refreshes the cost, the button state and the progress every two
 * seconds. ClickSpeed checks the player's diamonds and asks for confirmation, leaving the actual
 * request to CityMain. UpdateDisplay closes the panel once the building is no longer upgrading.
 */
using UnityEngine;

public class UpgradeSpeedPanel : MasterWnd {

    public GameObject m_btSpeed;

    public CityTime m_time;

    public UISlider m_slider;

    public PropItem m_propDiamond;

    public UILabel m_lbNameGrade;

    float m_fCurPrograss;          // 当前进度
    float m_fTotalPrograss;          // 总进度

    BuildingDataInfo m_buildingData;

    private float fTotalTime = 2.0f;
    private float fIndexTime = 0.0f;

	void Start () 
    {

	}
	
	void Update () 
    {
        fIndexTime += Time.deltaTime;

        // 当时间累计一定时间的时候做事
        if (fIndexTime > fTotalTime)
        {
            // 消耗钻石数
            int iDiamond = -m_buildingData.iUpgradeSpeedDiamond;
            fIndexTime = 0;

            G_NomalValue stValue = new G_NomalValue();
            stValue.iType = 1;
            stValue.iID = ScriptInfo.VALUE_TYPE_DIAMOND;
            stValue.iCount = iDiamond;
            m_propDiamond.SetInfoNew(stValue, 0, 0, string.Empty, true);

            CMD_G_MasterData stMasterData = TownMain.GetMasterInfo();
            // iUpgradeSpeedDiamond is used as a signed change: it is negated for display and for
            // this comparison, and ClickSpeed adds it to the balance unchanged.
            if (iDiamond > stMasterData.iDiamond)
            {
                m_btSpeed.collider.enabled = false;
            }
            else
            {
                m_btSpeed.collider.enabled = true;
            }

            // Progress advances by the fixed two seconds rather than by the real elapsed time.
            // Example: an upgrade needing 100 s with 60 s left starts at 40/100 = 0.4, and the
            // first tick shows 42/100.
            m_fCurPrograss += fTotalTime;
            m_slider.sliderValue = m_fCurPrograss / m_fTotalPrograss;
        }
	}

    public static void Create(int iBuildingID)
    {
        MasterWnd.Create("BuildingPanel/UpgradeSpeedPanel", null, (go) =>
        {
            UpgradeSpeedPanel panel = go.GetComponent<UpgradeSpeedPanel>();
            panel.m_buildingData = BuildingManager.GetBuildingData(iBuildingID);
            panel.UpdateData();
        });
    }

    void UpdateData()
    {
        GlobalMethod.RegistObjectMessage(m_btSpeed, this.gameObject, "ClickSpeed", UIButtonMessage.Trigger.OnClick, true);

        G_BuildingUpgrade data = m_buildingData.InfoBuildingUpgrade;
        m_slider.sliderValue = (float)(data.iNeedTime - m_buildingData.iUpGradeTimeLeft) / (float)data.iNeedTime;

        m_fCurPrograss = data.iNeedTime - m_buildingData.iUpGradeTimeLeft;
        m_fTotalPrograss = data.iNeedTime;

        // 时间
        m_time.SetTime(m_buildingData.iUpGradeTimeLeft, false, null);

        G_NomalValue stValue = new G_NomalValue();
        stValue.iType = 1;
        stValue.iID = ScriptInfo.VALUE_TYPE_DIAMOND;
        stValue.iCount = -m_buildingData.iUpgradeSpeedDiamond;

        m_propDiamond.SetInfoNew(stValue, 0, 0, string.Empty, true);
        m_lbNameGrade.text = m_buildingData.strBuildingName + " LV" + m_buildingData.iBuildingGrade;
    }

    void ClickSpeed()
    {
        CMD_G_MasterData stMasterData = TownMain.GetMasterInfo();

        int iDiamondCost = m_buildingData.iUpgradeSpeedDiamond;
        // Example: a stored cost of -30 against 20 diamonds gives -10, so the lack dialog is told
        // 10 are missing. Otherwise a yes/no box is given SendUpgradeSpeedEx, CityMain's object
        // and this building's ID, with the cost shown in NGUI color markup.
        int iNewDiamond = stMasterData.iDiamond + iDiamondCost;
        if (iNewDiamond < 0)
        {
            MessageBox.ShosLackDiamond(-iNewDiamond);
            return;
        }

        string szMsg = "升级加速\0该次升级加速需消耗钻石: ";
        szMsg += "[ff0000]" + -iDiamondCost;
        MessageBox.Show(MessageBox.MB.YN, szMsg, CityMain.Instance.gameObject, "SendUpgradeSpeedEx", m_buildingData.iBuildingID);
    }

    protected override void OnOpenSound()
    {
    }

    public override void UpdateDisplay(object obj)
    {
        // While the building is still upgrading the panel stays open; any other state closes it.
        if (m_buildingData.mainState == BuildingMainState.eUpGrading)
        {
            return;
        }

        this.OnButtonExit(null);
    }
}
